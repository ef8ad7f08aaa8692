namespace SolneVik
{
    /// <summary>
    /// <para>Manage the symbol display type, see <see cref="SeeDbSymbol.DisplayTextType"/>.</para>
    /// </summary>
    public enum SymbolDisplayTextType
    {
        /// <summary>Name</summary>
        Name,
        /// <summary>Description</summary>
        Description,
        /// <summary>Name then Description</summary>        
        NameThenDescription,
        /// <summary>Description then Name</summary>        
        DescriptionThenName

    }

}
