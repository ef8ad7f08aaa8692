/*
 * Result codes returned by the sac procedures: NoError is zero, and every other member is
 * negative.
 */
namespace SeeCommon.SACWrapper
{
    /// <summary>
    /// Enum values are returned by sac procedures
    /// </summary>
    public enum SACProcResult
    {
        ErrInvalidXML = -1,
        ErrOpenADOConnection = -2,
        ErrInvalidConnStr = -3,
        ErrOpenLDAPConnection = -4,
        ErrLDAPOptionSet = -5,
        ErrLDAPInvalidCredentials = -6,
        ErrPassEncryption = -7,
        ErrInvalidUserOrPass = -8,
        ErrDBDataRead = -9,
        ErrNewRecordCreation = -10,
        ErrInvalidDBData = -11,
        ErrAppDBData = -12,
        ErrDBUserData = -13,
        ErrDBLanguageData = -14,
        ErrDBRolesData = -15,
        ErrDBSubjectsData = -16,
        ErrDBAppRightGroupData = -17,
        ErrDBAppRights = -18,
        ErrDBCaptionsData = -19,
        ErrDBTranslations = -20,
        /// <summary>
        /// Cancellation shares the negative range with the errors, so a check such as result &lt; 0
        /// treats a cancel as a failure.
        /// </summary>
        CancelPressed = -21,
        ErrAppNotExist = -22,
        ErrUserMngDlg = -23,
        ErrXmlModNoRights = -24,
        ErrWrongDBModuleVer = -25,
        ErrWrongSACStatusVal = -26,
        ErrUserNotExists = -27,
        IncompatibleSACVersion = -28,
        /// <summary>
        /// Values -100 and -101 form a band separate from -1 through -28.
        /// </summary>
        NotLoggedIn = -100,
        ComAccessDenied = -101,
        UnknownErr = -200, //this should be decreased from SAC_ERR_MAX define value 
        /// <summary>
        /// Although declared last, NoError is 0, so it is still the value of
        /// default(SACProcResult).
        /// </summary>
        NoError = 0
    }
}
