namespace SolneVik
{
    /// <summary>
    /// <para>Manage the symbol link type.</para>	
    /// </summary>
    public enum SeeSymbolLinkType
    {
        /// <summary>
        /// <para>Normal</para>	
        /// </summary>
        Normal,
        /// <summary>
        /// <para>Shortcut</para>	
        /// </summary>
        Shortcut,
        /// <summary>
        /// <para>ExternalShortcut</para>	
        /// </summary>
        ExternalShortcut,
        /// <summary>
        /// <para>Link</para>	
        /// </summary>
        Link,
    }
}
