namespace SolneVik
{
    /// <summary>
    /// <para>Manage the different type of filter item</para>
    /// </summary>
    public enum SeeFilterItemsType
    {
        /// <summary>
        /// <para>Select the items.</para>
        /// </summary>
        Select,
        /// <summary>
        /// <para>Show or hide the items.</para>
        /// </summary>
        ShowHide
    }
}
