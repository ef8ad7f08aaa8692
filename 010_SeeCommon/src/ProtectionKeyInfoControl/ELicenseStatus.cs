namespace SeeCommon.ProtectionKeyInfoControl
{
    /// <summary>
    /// Select License Status
    /// </summary>
    internal enum ELicenseStatus
    {
        /// <summary>
        /// License is OK
        /// </summary>
        eOK,
        /// <summary>
        /// License is almost expired
        /// </summary>
        eAlmostExpired,
        /// <summary>
        /// License has expired
        /// </summary>
        eExpired
    }
}
