namespace SolneVik
{
    /// <summary>
    /// <para>Manage the view display, see <see cref="SeeView.DisplayType"/>.</para>
    /// </summary>
    public enum SeeDisplayType
    {
        /// <summary>
        /// <para>Wireframe display</para>
        /// </summary>
        Wireframe,

        /// <summary>
        /// <para>Shaded display</para>
        /// </summary>
        Shaded,

        /// <summary>
        /// <para>Rendered display</para>
        /// </summary>
        Rendered,

        /// <summary>
        /// <para>Flat display</para>
        /// </summary>
        Flat,

        /// <summary>
        /// <para>Hidden lines display</para>
        /// </summary>
        HiddenLines,

        /// <summary>
        /// <para>Vector display</para>
        /// </summary>
        Vectors,

        /// <summary>
        /// <para>Drill holes display</para>
        /// </summary>
        DrillHoles
    }
}
