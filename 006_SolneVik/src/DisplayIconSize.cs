namespace SolneVik
{
    /// <summary>
    /// <para>Manage the size of the displayed icons.</para>
    /// </summary>
    public enum DisplayIconSize
    {
        /// <summary>16x16</summary>
        Size16x16,
        /// <summary>24x24</summary>
        Size24x24,
        /// <summary>32x32</summary>
        Size32x32
    }
}
