/*
 * Wraps one access-control session for a desktop application and reports outcomes as SACProcResult
 * values instead of exceptions. A login must succeed first: LoginNoGUI takes credentials and
 * LoginGUI takes a parent window. Either one creates the controller if needed, stores the session
 * and remembers the app name, rights version, language and user name. Later queries use that
 * state. The administrator flag is cached after its first successful read. The rights holder is
 * built once, from a local rights file or else from the session's export, and reused until
 * ShowUserManagement succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeeCommon.SACWrapper
{
    public class DesktopAppSACWrapper
    {
        /// <summary>
        /// Null means there is no active session; most methods return NotLoggedIn in that case.
        /// </summary>
        SEE_AC_ServicesLib.ISAC_Session _sacSession;
        /// <summary>
        /// Created by the first login and kept afterwards, so later logins and GetUserInfo reuse
        /// the same controller.
        /// </summary>
        SEE_AC_ServicesLib.ISAC_Controller _sacController;

        /// <summary>
        /// Built by the first rights check and cleared after a successful ShowUserManagement, so
        /// the next check reloads the rights.
        /// </summary>
        SACTools.SACUserRightsHolder _rightsHolder;

        string _appName = string.Empty;
        int _appRightsVersion;
        string _language = string.Empty;
        string _userName = string.Empty;

        /// <summary>
        /// Null until the administrator flag has been read once; after that IsAdministrator answers
        /// from here without calling the session.
        /// </summary>
        bool? _isAdministrator;

        /// <summary>
        /// When a session already exists, returns NoError without logging in again, so the first
        /// session stays in use.
        /// </summary>
        public SACProcResult LoginNoGUI(string registryAppName, string appName,
            string language, int appRightsVersion, string userName, string userPassword)
        {
            SACProcResult ret = SACProcResult.NoError;
            if (_sacSession == null)
            {
                try
                {
                    int ExtendError;
                    if (_sacController == null)
                        _sacController = new SEE_AC_ServicesLib.SAC_Controller();

                    // The library reports its status through ExtendError, which is cast straight
                    // to SACProcResult; any status other than NoError discards the returned
                    // session.
                    _sacSession = _sacController.LoginNoGuiEx(registryAppName, appName, appRightsVersion,
                        userName, userPassword, language, out ExtendError);
                    ret = (SACProcResult)ExtendError;
                    if (ret != SACProcResult.NoError)
                        _sacSession = null;

                    if (_sacSession != null)
                    {
                        _appName = appName;
                        _appRightsVersion = appRightsVersion;
                        _language = language;
                        _userName = userName;
                    }
                }
                catch (Exception)
                {
                    ret = SACProcResult.UnknownErr;
                }

                // Covers a library call that reports success but returns no session, so a NoError
                // result from a fresh login comes with a stored session.
                if (ret == SACProcResult.NoError && _sacSession == null)
                    ret = SACProcResult.UnknownErr;
            }
            return ret;
        }

        /// <summary>
        /// Follows the same steps as LoginNoGUI, but the login is interactive under parentWindow,
        /// and userNameHint is stored as the user name later used to find the local rights file.
        /// </summary>
        public SACProcResult LoginGUI(string registryAppName, string appName,
            string language, int appRightsVersion, string userNameHint, int parentWindow)
        {
            SACProcResult ret = SACProcResult.NoError;

            if (_sacSession == null)
            {
                try
                {
                    int ExtendError;
                    if (_sacController == null)
                        _sacController = new SEE_AC_ServicesLib.SAC_Controller();
                    _sacSession = _sacController.LoginEx2(registryAppName, appName, appRightsVersion,
                        userNameHint, language, parentWindow, out ExtendError);
                    ret = (SACProcResult)ExtendError;
                    if (ret != SACProcResult.NoError)
                        _sacSession = null;

                    if (_sacSession != null)
                    {
                        _appName = appName;
                        _appRightsVersion = appRightsVersion;
                        _language = language;
                        _userName = userNameHint;
                    }
                }
                catch (Exception)
                {
                    ret = SACProcResult.UnknownErr;
                }

                if (ret == SACProcResult.NoError && _sacSession == null)
                    ret = SACProcResult.UnknownErr;
            }
            return ret;
        }

        /// <summary>
        /// Returns NoError with an empty name when the session has no User.
        /// </summary>
        public SACProcResult GetLoggedUser(out string userName)
        {
            SACProcResult ret = SACProcResult.NoError;
            userName = string.Empty;

            if (_sacSession != null)
            {
                try
                {
                    SEE_AC_ServicesLib.ISAC_Subject user = _sacSession.User;
                    if (user != null)
                    {
                        userName = user.Name;
                    }

                }
                catch (Exception)
                {
                    ret = SACProcResult.UnknownErr;
                }

            }
            else
            {
                ret = SACProcResult.NotLoggedIn;
            }
            return ret;
        }

        public SACProcResult IsAdministrator(out bool isAdmin)
        {
            SACProcResult ret = SACProcResult.NoError;

            // A cached value is returned with NoError without checking the session.
            if (_isAdministrator != null)
                isAdmin = (bool)_isAdministrator;
            else
            {
                isAdmin = false;

                if (_sacSession != null)
                {
                    try
                    {
                        SEE_AC_ServicesLib.ISAC_Subject user = _sacSession.User;
                        if (user != null)
                        {
                            isAdmin = user.isAdministrator();
                            // Only a successful read is cached; on failure the cache stays null,
                            // so the next call tries again.
                            _isAdministrator = isAdmin;
                        }
                        else
                        {
                            ret = SACProcResult.UnknownErr;
                        }

                    }
                    catch (Exception)
                    {
                        ret = SACProcResult.UnknownErr;
                    }

                }
                else
                {
                    ret = SACProcResult.NotLoggedIn;
                }
            }

            return ret;
        }

        public SACProcResult IsFunctionalityAllowed(string applicationRightID, out bool isAllowed)
        {
            SACProcResult ret = SACProcResult.NoError;
            isAllowed = false;

            if (_sacSession != null)
            {
                try
                {
                    bool boTmp;
                    // The status is ignored; on any failure boTmp stays false and the normal
                    // rights check follows.
                    IsAdministrator(out boTmp);
                    if (boTmp)
                    {
                        isAllowed = true;
                        return ret;
                    }

                    // Rights are loaded once. A local file read by GetLocalUserRights takes
                    // priority, and the session export is used only when that returns false.
                    if (_rightsHolder == null)
                    {
                        int extendError = 0;
                        string xmlRights = @"";
                        if (!SeeCommon.SACTools.SACUserRightsHolder.GetLocalUserRights(_appName, _appRightsVersion, _language,
                            _userName, ref xmlRights))
                            _sacSession.Export_RolesRigths_CurrentUser_Product(out extendError, out xmlRights);

                        // When the local file was used, extendError still holds its initial 0
                        // here.
                        if (extendError == (int)SACProcResult.NoError)
                        {
                            SACTools.SACUserRightsHolder rightsHolder = new SACTools.SACUserRightsHolder();

                            if (rightsHolder.Initialize(xmlRights))
                            {
                                // Stored only after Initialize succeeds, so a failed parse leaves
                                // _rightsHolder null and the next call tries to load again.
                                _rightsHolder = rightsHolder;
                            }
                            else
                            {
                                ret = SACProcResult.ErrInvalidXML;
                            }
                        }
                        else
                        {
                            ret = SACProcResult.UnknownErr;
                        }
                    }

                    // Still null after a failed load, in which case isAllowed stays false and the
                    // error code set above is returned.
                    if (_rightsHolder != null)
                    {
                        int appRightId = -1;
                        // The id must parse as an Int32: "12" checks right 12, while "abc" gives
                        // UnknownErr with isAllowed false.
                        if (Int32.TryParse(applicationRightID, out appRightId))
                            isAllowed = _rightsHolder.IsAllowed(appRightId);
                        else
                            ret = SACProcResult.UnknownErr;
                    }

                }
                catch (Exception)
                {
                    ret = SACProcResult.UnknownErr;
                }
            }
            else
            {
                ret = SACProcResult.NotLoggedIn;
            }
            return ret;
        }

        public SACProcResult ShowUserManagement()
        {
            SACProcResult ret = SACProcResult.NoError;

            if (_sacSession != null)
            {
                try
                {
                    int extendError;
                    // A successful return drops the cached rights holder, so the next
                    // IsFunctionalityAllowed loads the rights again.
                    _sacSession.ShowUserManagement(out extendError);
                    if (extendError == (int)SACProcResult.NoError)
                    {
                        _rightsHolder = null;
                    }
                    ret = (SACProcResult)extendError;
                }
                catch (Exception)
                {
                    ret = SACProcResult.UnknownErr;
                }
            }
            else
            {
                ret = SACProcResult.NotLoggedIn;
            }
            return ret;
        }

        public SACProcResult ExportCurrentUserRolesRigths(out string xmlData)
        {
            SACProcResult ret = SACProcResult.NoError;
            xmlData = string.Empty;

            // The local file is tried first, even with no session; a session is needed only when
            // that lookup returns false.
            if (!SeeCommon.SACTools.SACUserRightsHolder.GetLocalUserRights(_appName, _appRightsVersion, _language,
                    _userName, ref xmlData))
            {
                if (_sacSession != null)
                {
                    try
                    {
                        int extendError;
                        string xmlDataTmp;
                        _sacSession.Export_RolesRigths_CurrentUser_Product(out extendError, out xmlDataTmp);
                        if (extendError == (int)SACProcResult.NoError)
                        {
                            xmlData = xmlDataTmp;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    ret = SACProcResult.NotLoggedIn;
                }
            }

            return ret;
        }

        /// <summary>
        /// Only checks that a controller can be created, then discards it and stores nothing; when
        /// a session already exists it returns NoError without trying.
        /// </summary>
        public SACProcResult CheckCreationSacComponent()
        {
            SACProcResult ret = SACProcResult.NoError;

            if (_sacSession == null)
            {
                try
                {
                    SEE_AC_ServicesLib.SAC_Controller sacController 
                        = new SEE_AC_ServicesLib.SAC_Controller();
                }
                catch (Exception)
                {
                    ret = SACProcResult.UnknownErr;
                }
            }
            return ret;
        }

        /// <summary>
        /// Drops the session reference, so a second Logout returns NotLoggedIn and a new login can
        /// proceed.
        /// </summary>
        public SACProcResult Logout()
        {
            if( _sacSession != null )
            {
                _sacSession = null;
                _appRightsVersion = 0;
                _appName = string.Empty;
            }
            else
            {
                return SACProcResult.NotLoggedIn;
            }

            return SACProcResult.NoError;
        }


        public SACProcResult GetLoggedUserGroups(out List<string> groups)
        {
            SACProcResult ret = SACProcResult.NoError;
            groups = new List<string>();

            if (_sacSession != null)
            {
                try
                {
                    SEE_AC_ServicesLib.ISAC_Subject user = _sacSession.User;
                    if (user != null)
                    {
                        // Each non-null entry of ParentSubjectsList adds its Name, in index order.
                        SEE_AC_ServicesLib.SAC_Subjects subjects = user.ParentSubjectsList;
                        if (subjects != null)
                        {
                            long iCount = subjects.GetCount();
                            for (int i = 0; i < iCount; i++)
                            {
                                SEE_AC_ServicesLib.SAC_Subject subject = subjects.GetSubjectByIndex(i);
                                if (subject != null)
                                {
                                    groups.Add(subject.Name);
                                }
                            }
                        }
                    }
                    else
                    {
                        ret = SACProcResult.UnknownErr;
                    }

                }
                catch (Exception)
                {
                    // An exception discards any names collected so far, leaving an empty list.
                    groups = new List<string>();
                }

            }
            else
            {
                ret = SACProcResult.NotLoggedIn;
            }
            return ret;
        }

        public SACProcResult GetUserInfo(string userLogin, out string userDescription, out string email, out string communicator)
        {
            SACProcResult ret = SACProcResult.NoError;
            userDescription = string.Empty;
            email = string.Empty;
            communicator = string.Empty;

            // Needs both a session and the controller; the user list is fetched again on each call
            // for the remembered app name and rights version.
            if (_sacSession != null && _sacController != null)
            {
                try
                {
                    int extendError = 0;
                    SEE_AC_ServicesLib.SAC_ListOfUsers sacLoU = _sacController.GetListOfUsers(_appName, _appRightsVersion, out extendError);
                    // A missing or empty list is reported as ErrInvalidUserOrPass, while a login
                    // not found in a non-empty list returns NoError with empty strings.
                    if (sacLoU != null && sacLoU.Count > 0)
                    {
                        int index = sacLoU.GetIndexByName(userLogin);
                        // Any index outside 0 to Count-1, such as a negative one, counts as no
                        // match and leaves the outputs empty.
                        if (index >= 0 && index < sacLoU.Count)
                        {
                            userDescription = sacLoU.GetDescriptionByIndex(index);
                            email = sacLoU.GetEMailAddressByIndex(index);
                            communicator = sacLoU.GetCommunicatorByIndex(index);
                        }
                    }
                    else
                    {
                        ret = SACProcResult.ErrInvalidUserOrPass;
                    }
                }
                catch (Exception)
                {
                    ret = SACProcResult.UnknownErr;
                }
            }
            else
            {
                ret = SACProcResult.NotLoggedIn;
            }
            return ret;
        }
    }
}
