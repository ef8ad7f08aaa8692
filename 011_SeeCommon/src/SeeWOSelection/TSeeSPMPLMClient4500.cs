/*
 * Wraps a COM-based PLM client behind the ISeeSPMPLMClient and IPlmWorkOrderService contracts,
 * reducing each wrapper error code or exception to a bool result. A session starts with Connect
 * for a known client app ID, or with LoginToAS or LoginToASEx, which log in, optionally with a
 * user name and password, and hand back a new ID. Each opening path caches the business-object and
 * change managers. Later calls depend on those managers, while the XML manager is fetched by
 * whichever import runs first. A successful Disconnect drops every cached object and the stored
 * ID, which allows a fresh session.
 */
using System;

namespace SeeWOSelection
{
    public class TSeeSPMPLMClient4500 : ISeeSPMPLMClient, IPlmWorkOrderService
    {
        /// <summary>
        /// Session object set by Connect or a login call; the managers below come from it, and
        /// Disconnect and GetReportLog call it directly.
        /// </summary>
        private SeeSPMPLMClientWrapper_4500.ISeeSessionManager _Session;
        /// <summary>
        /// Business-object manager behind ExecuteEQLQuery; it may remain set if opening a session
        /// fails at the change-manager step.
        /// </summary>
        private SeeSPMPLMClientWrapper_4500.TPLMBObjectsManager _PLMObjectManager;
        /// <summary>
        /// Change manager used by the in-use check and by promote, demote and activate.
        /// </summary>
        private SeeSPMPLMClientWrapper_4500.ISeeChangeManager _ChangeManager;
        /// <summary>
        /// XML import manager, created on demand by the import methods and kept until a successful
        /// Disconnect.
        /// </summary>
        private SeeSPMPLMClientWrapper_4500.TPLM_XMLManager _plmXmlManager;
        /// <summary>
        /// Nonzero only after a session has fully opened; Connect checks it to refuse a second
        /// session, and Disconnect clears it.
        /// </summary>
        private int _ClientAppID;

        /// <summary>
        /// True when the wrapper's client class can be constructed; a throwing constructor is
        /// swallowed and yields false, and the instance is discarded.
        /// </summary>
        public bool IsVersionInstalled()
        {
            SeeSPMPLMClientWrapper_4500.ISeeSessionManager sessionManager = null;
            try
            {
                sessionManager = new SeeSPMPLMClientWrapper_4500.TSeeSPMPLMClientClass();
            }
            catch { }

            if (sessionManager != null)
            {
                return true;
            }

            return false;
        }

        public bool Connect(int clientAppID, out bool versionRegistered)
        {
            versionRegistered = true;
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errUnkownErr;
            // Guards run before any COM work: a stored nonzero ID or an ID of 0 or less returns
            // false at once, e.g. Connect(0) or a second Connect while connected.
            if (_ClientAppID != 0 || clientAppID <= 0)
            {
                return false;
            }

            try
            {
                _Session = new SeeSPMPLMClientWrapper_4500.TSeeSPMPLMClientClass();
                if (_Session != null)
                {
                    // The SetClientAppID result is ignored; reaching this point is treated as
                    // success so the manager requests follow.
                    _Session.SetClientAppID(clientAppID);
                    error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
                }

                // The chain stops at the first non-errNoError code, and that code decides the
                // final result.
                if (error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
                {
                    error = _Session.GetPLMBObjectsManager(out _PLMObjectManager);
                }

                if (error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
                {
                    error = _Session.GetCMManager(out _ChangeManager);
                }

                if (error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
                {
                    // Storing the ID last means any earlier failure leaves _ClientAppID at 0, so a
                    // later Connect is not blocked.
                    _ClientAppID = clientAppID;
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
                // Only this exact COM error code clears versionRegistered; other COM failures
                // still return false but leave it true.
                if (e.ErrorCode == -2147221164)
                {
                    versionRegistered = false;
                }
            }
            catch (System.Exception)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
            }

            // Both managers must be non-null in addition to errNoError for the session to count as
            // open.
            if (_PLMObjectManager != null && _ChangeManager != null && error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Executes an EQL query via the IPLMBObjectsManager interface of the cached manager.
        /// eqlData starts empty, and a missing manager, an error code or a thrown exception all
        /// give false.
        /// </summary>
        public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            eqlData = "";
            if (_PLMObjectManager != null)
            {
                try
                {
                    error = ((SeeSPMPLMClientWrapper_4500.IPLMBObjectsManager)_PLMObjectManager).ExecuteEQLQuery(eqlQuery, domain, out eqlData);
                }
                catch (System.Exception)
                {
                    error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
                }
            }
            else
            {
                return false;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            // Defaults to in use, which is what the caller sees when the change manager is
            // missing.
            isInUse = true;
            int isInUseInt = 0;
            if (_ChangeManager != null)
            {
                try
                {
                    error = _ChangeManager.IsWOInUse(woIdentifier, ref isInUseInt);
                }
                catch (System.Exception)
                {
                    error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
                }
            }
            else
            {
                return false;
            }

            // Set from the wrapper's integer after any attempted call, successful or not, with
            // nonzero meaning in use; its value is meaningful only when true is returned.
            isInUse = isInUseInt != 0;
            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the change manager to demote the work order; false without a change manager, on an
        /// error code, or on an exception.
        /// </summary>
        public bool DemoteWorkOrder(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            if (_ChangeManager != null)
            {
                try
                {
                    error = _ChangeManager.DemoteWorkOrder(woIdentifier);
                }
                catch (System.Exception)
                {
                    error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
                }
            }
            else
            {
                return false;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Promotion counterpart of DemoteWorkOrder with identical null checks and error mapping.
        /// </summary>
        public bool PromoteWorkOrder(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            if (_ChangeManager != null)
            {
                try
                {
                    error = _ChangeManager.PromoteWorkOrder(woIdentifier);
                }
                catch (System.Exception)
                {
                    error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
                }
            }
            else
            {
                return false;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// References are cleared only when Logout succeeds. _ClientAppID is reset with them, so
        /// Connect can run again.
        /// </summary>
        public bool Disconnect()
        {
            // Disconnecting without a session reports failure.
            if (_Session == null)
            {
                return false;
            }

            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error;
            try
            {
                error = _Session.Logout();
            }
            catch (System.Exception)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
            }
            if (error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                _Session = null;
                _ClientAppID = 0;
                _ChangeManager = null;
                _PLMObjectManager = null;
                _plmXmlManager = null;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs in without credentials by passing empty strings for user name and password to
        /// LoginToASEx.
        /// </summary>
        public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
        {
            return LoginToASEx(appType, appName, string.Empty, string.Empty, out clientAppID, out versionRegistered);
        }

        /// <summary>
        /// No check for an open session is made: a new client object replaces _Session before
        /// LoginEx runs with the given credentials. clientAppID holds whatever LoginEx returned
        /// even if a later manager step fails, and _ClientAppID is set only when all steps succeed.
        /// </summary>
        public bool LoginToASEx(int appType, string appName, string userName, string userPassword, out int clientAppID, out bool versionRegistered)
        {
            clientAppID = 0;
            versionRegistered = true;
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errUnkownErr;
            try
            {
                _Session = new SeeSPMPLMClientWrapper_4500.TSeeSPMPLMClientClass();
                if (_Session != null)
                {
                    string errorMsg;
                    // Only the error code from LoginEx drives the chain; errorMsg is not passed
                    // back to the caller.
                    error = _Session.LoginEx(out clientAppID, appType, appName, userName, userPassword, out errorMsg);
                }

                if (error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
                {
                    error = _Session.GetPLMBObjectsManager(out _PLMObjectManager);
                }

                if (error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
                {
                    error = _Session.GetCMManager(out _ChangeManager);
                }

                if (error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
                {
                    _ClientAppID = clientAppID;
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
                // This specific COM error code is surfaced as versionRegistered = false; other
                // exceptions leave that flag true.
                if (e.ErrorCode == -2147221164)
                {
                    versionRegistered = false;
                }
            }
            catch (System.Exception)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
            }

            if (_PLMObjectManager != null && _ChangeManager != null && error == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Delegates to Disconnect and shares its rules.
        /// </summary>
        public bool LogoutFromAS()
        {
            return Disconnect();
        }

        /// <summary>
        /// Fetches the report log for reportType from the session's error manager. When the error
        /// manager itself can't be obtained, the result is still true with an empty log; false
        /// comes from a missing session, a failing GetReportLog call or an exception.
        /// </summary>
        public bool GetReportLog(int reportType, out string reportLog)
        {
            reportLog = string.Empty;
            if (_Session == null)
            {
                return false;
            }

            try
            {
                SeeSPMPLMClientWrapper_4500.TPLMErrorManager errorManager = null;
                if (_Session.GetErrorManager(out errorManager) == SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError && errorManager != null)
                {
                    // Passes reportType together with two true flags to the wrapper's
                    // GetReportLog.
                    if (errorManager.GetReportLog(out reportLog, reportType, true, true) != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects a missing change manager up front, then converts the ActivateWO result or any
        /// exception into a bool.
        /// </summary>
        public bool ActivateWO(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            if (_ChangeManager == null)
            {
                return false;
            }

            try
            {
                error = _ChangeManager.ActivateWO(woIdentifier);
            }
            catch (System.Exception)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        public bool ImportChangeManagement(string cmXmldata)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            // First import call with a live session asks it for the XML manager; later imports
            // reuse the cached one.
            if (_plmXmlManager == null && _Session != null)
            {
                error = _Session.GetPLM_XMLManager(out _plmXmlManager);
            }

            // A missing session, a failed fetch or a still-null manager returns false without
            // trying the import.
            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError || _plmXmlManager == null)
            {
                return false;
            }

            try
            {
                error = _plmXmlManager.ImportChangeManagement(cmXmldata);
            }
            catch (System.Exception)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// withPublish selects ImportDL, the default, or ImportDLWithoutPublish, both behind the
        /// same lazy XML-manager fetch as the other imports.
        /// </summary>
        public bool ImportDeviceList(string dlXmldata, bool withPublish = true)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            if (_plmXmlManager == null && _Session != null)
            {
                error = _Session.GetPLM_XMLManager(out _plmXmlManager);
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError || _plmXmlManager == null)
            {
                return false;
            }

            try
            {
                if (withPublish)
                {
                    error = _plmXmlManager.ImportDL(dlXmldata);
                }
                else
                {
                    error = _plmXmlManager.ImportDLWithoutPublish(dlXmldata);
                }
            }
            catch (System.Exception)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Imports connective-device XML using the shared lazy XML-manager setup and the same
        /// error-to-bool mapping.
        /// </summary>
        public bool ImportPNConnectiveDevices(string cdXmlData)
        {
            SeeSPMPLMClientWrapper_4500.ESPMPLMClientError error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError;
            if (_plmXmlManager == null && _Session != null)
            {
                error = _Session.GetPLM_XMLManager(out _plmXmlManager);
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError || _plmXmlManager == null)
            {
                return false;
            }

            try
            {
                error = _plmXmlManager.ImportPNConnectiveDevices(cdXmlData);
            }
            catch (System.Exception)
            {
                error = SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errWrapper;
            }

            if (error != SeeSPMPLMClientWrapper_4500.ESPMPLMClientError.errNoError)
            {
                return false;
            }

            return true;
        }
    }
}
