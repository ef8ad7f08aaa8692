/*
 * Wraps a COM access-control service behind methods that report a SACProcResult code instead of
 * throwing. DesktopAppSACWrapper keeps one session per instance. LoginNoGUI or LoginGUI creates
 * the controller from its class id once, opens the session and records the application name,
 * rights version, language and user name that later lookups reuse. Most query methods need that
 * session and return NotLoggedIn without it. The admin flag and the parsed rights are cached until
 * Logout, and ShowUserManagement also drops the rights cache. ServiceAppSACWrapper is a stateless
 * helper that fetches a named user's rights XML, checking the local source first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Linq;
using SeeCommon.Properties;

namespace SeeCommon.SACWrapper
{
    public class DesktopAppSACWrapper
    {
        /// <summary>
        /// Non-null means logged in. A successful login sets it, an error code from a login or a
        /// call to Logout sets it back to null, and the query methods test it before calling COM.
        /// </summary>
        private SEE_AC_ServicesLib.ISAC_Session _sacSession;
        /// <summary>
        /// Created by the first login attempt and kept across Logout, so later logins reuse it;
        /// GetUserInfo and GetAccessToken also require it.
        /// </summary>
        private SEE_AC_ServicesLib.ISAC_Controller _sacController;
        /// <summary>
        /// Parsed rights built on demand by IsFunctionalityAllowed and reused afterwards. Logout
        /// and a successful ShowUserManagement set it back to null, so the next check reloads the
        /// XML.
        /// </summary>
        private SACTools.SACUserRightsHolder _rightsHolder;
        /// <summary>
        /// Cached answer of the session user's isAdministrator call; null means not yet asked, and
        /// only a successful call fills it.
        /// </summary>
        private bool? _isAdministrator;
        /// <summary>
        /// Login context, written only after a successful login and passed on by the rights and
        /// user lookups; Logout resets the name and version but leaves language and user name.
        /// </summary>
        private string _appName = String.Empty;
        private string _language = String.Empty;
        private int _appRightsVersion = 0;
        private string _userName = String.Empty;

        private SeeCommon.Infrastructure.Abstract.ILogger logger = new Infrastructure.Concrete.SeeLogWrapper();
        /// <summary>
        /// When false, calls made without a session return NotLoggedIn without writing to the log;
        /// the default is false.
        /// </summary>
        public bool LogUserNotLoggedInError { get; set; }

        public DesktopAppSACWrapper()
        {

        }

        #region Login, Logout and Session related methods
        /// <summary>
        /// Logs in with a user name and password. If a session already exists, nothing happens and
        /// NoError is returned, so switching users needs Logout first. The COM error code becomes
        /// the result, and any exception is logged as UnknownErr with no session kept.
        /// </summary>
        public SACProcResult LoginNoGUI(string registryAppName, string appName, string language, int appRightsVersion, string userName, string userPassword)
        {
            var sacRes = SACProcResult.NoError;
            if (_sacSession == null)
            {
                try
                {
                    int errCode = 0;

                    if (_sacController == null)
                    {
                        // Activates the COM class by its fixed class id and stores the controller
                        // so that later logins and the user and token lookups reuse it.
                        _sacController = (SEE_AC_ServicesLib.SAC_Controller)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("3877D717-7B0E-4C24-967A-E7C163CBC0C6")));
                    }
                    _sacSession = _sacController.LoginNoGuiEx(registryAppName, appName, appRightsVersion, userName, userPassword, language, out errCode);

                    // The COM error code is cast straight to SACProcResult, so the enum values
                    // must equal the codes the service returns.
                    sacRes = (SACProcResult)errCode;
                    if (sacRes != SACProcResult.NoError)
                    {
                        // A session returned together with an error code is discarded, so a failed
                        // login never leaves the wrapper half logged in.
                        _sacSession = null;
                        logger.Log("SAC login failed: unable to create SAC session");
                    }

                    if (_sacSession != null)
                    {
                        _appName = appName;
                        _appRightsVersion = appRightsVersion;
                        _language = language;
                        _userName = userName;
                    }
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }

                // Covers a null session returned with error code 0, which would otherwise be
                // reported as success while the wrapper stays logged out.
                if (sacRes == SACProcResult.NoError && _sacSession == null)
                {
                    sacRes = SACProcResult.UnknownErr;
                    logger.Log("SAC login failed: unable to create SAC session");
                }
            }
            return sacRes;
        }

        /// <summary>
        /// Same flow as LoginNoGUI, but LoginEx2 takes a user name hint and a parent window handle
        /// instead of a password. The hint is what gets stored as the user name for later local
        /// rights lookups.
        /// </summary>
        public SACProcResult LoginGUI(string registryAppName, string appName, string language, int appRightsVersion, string userNameHint, int parentWindow)
        {
            var sacRes = SACProcResult.NoError;
            if (_sacSession == null)
            {
                try
                {
                    int errCode = 0;

                    if (_sacController == null)
                    {
                        _sacController = (SEE_AC_ServicesLib.SAC_Controller)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("3877D717-7B0E-4C24-967A-E7C163CBC0C6")));
                    }

                    _sacSession = _sacController.LoginEx2(registryAppName, appName, appRightsVersion, userNameHint, language, parentWindow, out errCode);

                    sacRes = (SACProcResult)errCode;
                    if (sacRes != SACProcResult.NoError)
                    {
                        _sacSession = null;
                        logger.Log("SAC login failed: unable to create SAC session");
                    }
                    if (_sacSession != null)
                    {
                        _appName = appName;
                        _appRightsVersion = appRightsVersion;
                        _language = language;
                        _userName = userNameHint;
                    }
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }

                if (sacRes == SACProcResult.NoError && _sacSession == null)
                {
                    sacRes = SACProcResult.UnknownErr;
                    logger.Log("SAC login failed: unable to create SAC session");
                }
            }
            return sacRes;
        }

        /// <summary>
        /// If the session's user object is null, the name stays empty and the result is still
        /// NoError.
        /// </summary>
        public SACProcResult GetLoggedUser(out string userName)
        {
            var sacRes = SACProcResult.NoError;
            userName = string.Empty;
            if (_sacSession != null)
            {
                try
                {
                    var sacUser = _sacSession.User;
                    if (sacUser != null)
                        userName = sacUser.Name;
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }
            }
            else
            {
                sacRes = SACProcResult.NotLoggedIn;
                if (LogUserNotLoggedInError)
                    logger.Log("User not logged in SAC");
            }
            return sacRes;
        }

        /// <summary>
        /// Returns the cached flag first, without touching the session. Otherwise it asks the
        /// session user and caches the answer only on success. A missing user object or an
        /// exception yields UnknownErr with isAdmin false and nothing cached, so the next call asks
        /// again.
        /// </summary>
        public SACProcResult IsAdministrator(out bool isAdmin)
        {
            var sacRes = SACProcResult.NoError;

            if (_isAdministrator.HasValue)
                isAdmin = _isAdministrator.Value;
            else if (_sacSession != null)
            {
                isAdmin = false;
                try
                {
                    var sacUser = _sacSession.User;
                    if (sacUser != null)
                    {
                        isAdmin = sacUser.isAdministrator();
                        _isAdministrator = isAdmin;
                    }
                    else
                        sacRes = SACProcResult.UnknownErr;
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }
            }
            else
            {
                isAdmin = false;
                sacRes = SACProcResult.NotLoggedIn;
                if (LogUserNotLoggedInError)
                    logger.Log("User not logged in SAC");
            }
            return sacRes;
        }

        /// <summary>
        /// Decides whether the session user holds the right whose numeric id is given as text.
        /// Administrators get true at once. For other users the rights XML is loaded and parsed
        /// once into _rightsHolder and then queried. For example "42" is checked as 42, while "abc"
        /// yields UnknownErr with isAllowed false.
        /// </summary>
        public SACProcResult IsFunctionalityAllowed(string applicationRightID, out bool isAllowed)
        {
            var sacRes = SACProcResult.NoError;

            isAllowed = false;
            if (_sacSession != null)
            {
                try
                {
                    bool isAdmin = false;
                    // The result code is ignored: if the admin check fails, isAdmin stays false
                    // and the normal rights lookup runs.
                    IsAdministrator(out isAdmin);
                    
                    if (isAdmin)
                    {
                        isAllowed = true;
                        return sacRes;
                    }                    

                    if (_rightsHolder == null)
                    {
                        int errorCode = 0;
                        string xmlData = "";
                        // Local rights take precedence, and errorCode then stays 0 so the local
                        // XML goes straight to parsing. Only on a local miss is the session asked
                        // to export the current user's rights.
                        if (!SACTools.SACUserRightsHolder.GetLocalUserRights(_appName, _appRightsVersion, _language, _userName, ref xmlData))
                            _sacSession.Export_RolesRigths_CurrentUser_Product(out errorCode, out xmlData);
                        if (errorCode == 0)
                        {
                            SACTools.SACUserRightsHolder rh = new SACTools.SACUserRightsHolder();
                            // The holder is cached only when the XML parses, so after an invalid
                            // document every later call loads and parses again.
                            if (rh.Initialize(xmlData))
                                _rightsHolder = rh;
                            else
                            {
                                sacRes = SACProcResult.ErrInvalidXML;
                                logger.Log("Unable to check if functionality is allowed: Invalid user rights xml");
                            }
                        }
                        else
                            sacRes = SACProcResult.UnknownErr;
                    }

                    // Still null if loading or parsing failed above; isAllowed then stays false
                    // and the earlier error code is returned.
                    if (_rightsHolder != null)
                    {
                        int rightID = -1;
                        if (int.TryParse(applicationRightID, out rightID))
                            isAllowed = _rightsHolder.IsAllowed(rightID);
                        else
                            sacRes = SACProcResult.UnknownErr;
                    }

                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }
            }
            else
            {
                sacRes = SACProcResult.NotLoggedIn;
                if (LogUserNotLoggedInError)
                    logger.Log("Unable to check if functionality is allowed: User not logged in SAC");
            }
            return sacRes;
        }

        /// <summary>
        /// Returns the session's error code. On success the cached rights are set to null so the
        /// next IsFunctionalityAllowed call rebuilds them, while the cached admin flag is kept.
        /// </summary>
        public SACProcResult ShowUserManagement()
        {
            var sacRes = SACProcResult.NoError;
            if (_sacSession != null)
            {
                try
                {
                    int errorCode = 0;
                    _sacSession.ShowUserManagement(out errorCode);
                    if (errorCode == 0)
                        _rightsHolder = null;
                    sacRes = (SACProcResult)errorCode;
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }
            }
            else
            {
                sacRes = SACProcResult.NotLoggedIn;
                if (LogUserNotLoggedInError)
                    logger.Log("Unable to show user management: User not logged in SAC");
            }
            return sacRes;
        }

        /// <summary>
        /// Tries the local source first, which works even without a session. An export error code
        /// or an exception leaves xmlData empty but still returns NoError. Only a local miss
        /// without a session gives NotLoggedIn.
        /// </summary>
        public SACProcResult ExportCurrentUserRolesRigths(out string xmlData)
        {
            var sacRes = SACProcResult.NoError;
            xmlData = string.Empty;

            if (!SeeCommon.SACTools.SACUserRightsHolder.GetLocalUserRights(_appName, _appRightsVersion, _language, _userName, ref xmlData))
            {
                if (_sacSession != null)
                {
                    try
                    {
                        int errorCode = 0;
                        string str;
                        _sacSession.Export_RolesRigths_CurrentUser_Product(out errorCode, out str);
                        if (errorCode == 0)
                            xmlData = str;
                    }
                    catch (Exception ex)
                    {
                        logger.Log(ex);
                    }
                }
                else
                {
                    sacRes = SACProcResult.NotLoggedIn;
                    if (LogUserNotLoggedInError)
                        logger.Log("Unable to export current user roles rights: User not logged in SAC");
                }
            }

            return sacRes;
        }

        /// <summary>
        /// Only checks that the COM class can be activated: a throwaway controller is created and
        /// dropped, and an exception becomes UnknownErr. With a session open, it returns NoError
        /// without trying.
        /// </summary>
        public SACProcResult CheckCreationSacComponent()
        {
            var sacRes = SACProcResult.NoError;
            if (_sacSession == null)
            {
                try
                {
                    SEE_AC_ServicesLib.ISAC_Controller controller = (SEE_AC_ServicesLib.SAC_Controller)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("3877D717-7B0E-4C24-967A-E7C163CBC0C6")));
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }
            }
            return sacRes;
        }

        /// <summary>
        /// Drops the session reference and both caches so the next login starts fresh; the
        /// controller is kept.
        /// </summary>
        public SACProcResult Logout()
        {
            if (_sacSession != null)
            {
                _sacSession = null;
                _appRightsVersion = 0;
                _appName = string.Empty;
                _isAdministrator = null;
                _rightsHolder = null;
            }
            else
            {
                if (LogUserNotLoggedInError)
                    logger.Log("Unable to logout: User not logged in SAC");
                return SACProcResult.NotLoggedIn;
            }

            return SACProcResult.NoError;
        }
        #endregion

        #region SAC methods

        /// <summary>
        /// Collects the names of the session user's parent subjects and skips null entries. A null
        /// user gives UnknownErr, but an exception only logs and empties the list, leaving the
        /// result NoError.
        /// </summary>
        public SACProcResult GetLoggedUserGroups(out List<string> groups)
        {
            var sacRes = SACProcResult.NoError;

            groups = new List<string>();

            if (_sacSession != null)
            {
                try
                {
                    var sacUser = _sacSession.User;
                    if (sacUser != null)
                    {
                        SEE_AC_ServicesLib.SAC_Subjects parentSubjects = sacUser.ParentSubjectsList;
                        if (parentSubjects != null)
                        {
                            long userGrCnt = parentSubjects.GetCount();
                            for (int i = 0; i < userGrCnt; i++)
                            {
                                SEE_AC_ServicesLib.SAC_Subject userGroup = parentSubjects.GetSubjectByIndex(i);
                                if (userGroup != null)
                                    groups.Add(userGroup.Name);
                            }
                        }
                    }
                    else
                        sacRes = SACProcResult.UnknownErr;
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    groups = new List<string>();
                }
            }
            else
            {
                sacRes = SACProcResult.NotLoggedIn;
                if (LogUserNotLoggedInError)
                    logger.Log("Unable to get logged user groups: User not logged in SAC");
            }


            return sacRes;
        }

        /// <summary>
        /// Looks up a user's description, e-mail and communicator in the user list for the
        /// logged-in application and rights version. A login not in the list leaves all three empty
        /// with NoError. A null or empty list is reported as ErrInvalidUserOrPass, and the errCode
        /// from GetListOfUsers is not checked.
        /// </summary>
        public SACProcResult GetUserInfo(string userLogin, out string userDescription, out string email, out string communicator)
        {
            var sacRes = SACProcResult.NoError;
            userDescription = string.Empty;
            email = string.Empty;
            communicator = string.Empty;

            if (_sacSession != null && _sacController != null)
            {
                try
                {
                    int errCode = 0;
                    SEE_AC_ServicesLib.SAC_ListOfUsers users = _sacController.GetListOfUsers(_appName, _appRightsVersion, out errCode);
                    if (users != null && users.Count > 0)
                    {
                        int userIdx = users.GetIndexByName(userLogin);
                        // Only an index inside the list is used; anything else, such as a negative
                        // one, leaves the outputs empty.
                        if (userIdx >= 0 && userIdx < users.Count)
                        {
                            userDescription = users.GetDescriptionByIndex(userIdx);
                            email = users.GetEMailAddressByIndex(userIdx);
                            communicator = users.GetCommunicatorByIndex(userIdx);
                        }
                    }
                    else
                    {
                        sacRes = SACProcResult.ErrInvalidUserOrPass;
                        logger.Log("Unable to get user info: Invalid user or password");
                    }
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }
            }
            else
            {
                sacRes = SACProcResult.NotLoggedIn;
                if (LogUserNotLoggedInError)
                    logger.Log("Unable to get user info: User not logged in SAC");
            }


            return sacRes;
        }

        /// <summary>
        /// The attribute lets the catch blocks below receive corrupted-state exceptions raised in
        /// native code. The request sends the session user's name and encrypted password. An
        /// SEHException is reported as IncompatibleSACVersion, and because errCode is not checked,
        /// NoError can come back with whatever token the call set.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public SACProcResult GetAccessToken(string companyName, out string token)
        {
            var sacRes = SACProcResult.NoError;
            token = string.Empty;

            if (_sacSession != null && _sacController != null)
            {
                try
                {
                    int errCode = 0;
                    _sacController.GetTokenAccess(companyName, _sacSession.User.Name, _sacSession.User.EncryptedPassword, out errCode, out token);
                }
                catch (SEHException ex)
                {
                    string errDescription = "Unable to get token: Incompatible SAC version in use";
                    logger.Log(errDescription, ex);
                    sacRes = SACProcResult.IncompatibleSACVersion;
                }
                catch (Exception ex)
                {
                    logger.Log(ex);
                    sacRes = SACProcResult.UnknownErr;
                }
            }
            else
            {
                sacRes = SACProcResult.NotLoggedIn;
                if (LogUserNotLoggedInError)
                    logger.Log("Unable to get token access: User not logged in SAC");
            }

            return sacRes;
        }

        #endregion
    }

    public static class ServiceAppSACWrapper
    {
        /// <summary>
        /// Looks up the rights XML in the local source first, keyed by appName, version, language
        /// and userName. On a miss, a new controller exports the rights with userName, userPassword
        /// and user, and its error code becomes the result; a local hit returns NoError. Access
        /// denial maps to ComAccessDenied, any other exception maps to UnknownErr, and nothing is
        /// logged.
        /// </summary>
        public static SACProcResult GetUserRights(string appName, string language, int appRightsVersion, string userName, string userPassword, string user, out string rigthsXML)
        {
            var sacRes = SACProcResult.NoError;
            rigthsXML = string.Empty;
            try
            {
                int errorCode = 0;
                string str;

                if (!SeeCommon.SACTools.SACUserRightsHolder.GetLocalUserRights(appName, appRightsVersion, language, userName, ref rigthsXML))
                {
                    SEE_AC_ServicesLib.SAC_Controller controller = new SEE_AC_ServicesLib.SAC_Controller();
                    controller.Export_RolesRigths_User_Product(appName, appRightsVersion, language, userName, userPassword, user, out errorCode, out str);
                    rigthsXML = str;
                }
                
                sacRes = (SACProcResult)errorCode;
            }
            catch (UnauthorizedAccessException)
            {
                sacRes = SACProcResult.ComAccessDenied;
            }
            catch (Exception)
            {
                sacRes = SACProcResult.UnknownErr;
            }

            return sacRes;
        }
    }
}
