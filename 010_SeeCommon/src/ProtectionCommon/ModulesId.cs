namespace SeeCommon.ProtectionCommon
{
    /// <summary>
    /// Internal module identifiers with explicit values that are not contiguous.
    /// </summary>
    internal enum ModulesId
    {
        eMODULE_KERNEL = 0,
        eMODULE_LAYOUT = 10,
        eMODULE_DEVELOPER = 23
    }
}
