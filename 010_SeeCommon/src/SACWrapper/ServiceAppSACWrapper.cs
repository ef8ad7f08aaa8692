/*
 * Gets a user's rights XML for a service application without keeping any session. A local rights
 * file is used when one is found; otherwise a new controller exports the rights using the given
 * name, password and user arguments.
 */
using System;

namespace SeeCommon.SACWrapper
{
    public static class ServiceAppSACWrapper
    {
        public static SACProcResult GetUserRights(
           string appName, string language, int appRightsVersion,
           string userName, string userPassword, string user,
           out string rigthsXML)
        {
            SACProcResult ret = SACProcResult.NoError;
            rigthsXML = string.Empty;
            try
            {
                int ExtendError = 0;

                if (!SeeCommon.SACTools.SACUserRightsHolder.GetLocalUserRights(appName, appRightsVersion, language,
                   userName, ref rigthsXML)
                   )
                {
                    SEE_AC_ServicesLib.SAC_Controller sacController = new SEE_AC_ServicesLib.SAC_Controller();
                    sacController.Export_RolesRigths_User_Product(
                            appName, appRightsVersion, language, userName, userPassword,
                            user, out ExtendError, out rigthsXML
                    );
                }
                // ExtendError stays 0 when the local file was used; otherwise it holds the
                // export's status, cast to SACProcResult.
                ret = (SACProcResult)ExtendError ;
            }
            catch(UnauthorizedAccessException )
            {
                // Access-denied failures from creating or calling the controller map to
                // ComAccessDenied instead of UnknownErr.
                ret = SACProcResult.ComAccessDenied;
            }
            catch (Exception)
            {
                ret = SACProcResult.UnknownErr;
            }
            return ret;
        }

    }
}
