/*
 * Wraps the PLM client's COM session component behind ISeeSPMPLMClient and IPlmWorkOrderService,
 * turning each native error code into a bool result. Connect or LoginToAS must run first: it
 * creates the session and fetches the object and change managers into fields that the query and
 * work-order calls read. The XML manager is fetched lazily by the first import call and then
 * cached for all three imports. Disconnect, or LogoutFromAS, logs out and clears the cached state
 * so a new connection can be made. Most calls into the component sit in a try block, so an
 * exception from them becomes a false result.
 */
using System;
using SeeSPMPLMClientWrapper_4400;
using SeeWOSelection.BSP;


namespace SeeWOSelection
{
    /// <summary>
    /// 4.4.0
    /// </summary>
    public class TSeeSPMPLMClient4400 : ISeeSPMPLMClient, IPlmWorkOrderService
    {
        /// <summary>
        /// Session component created by Connect or LoginToAS. It is null before that and after a
        /// successful Disconnect. GetReportLog and the lazy XML-manager fetch depend on it.
        /// </summary>
        private ISeeSessionManager _Session = null;
        /// <summary>
        /// Filled through an out parameter of the session while connecting. ExecuteEQLQuery returns
        /// false while it is null.
        /// </summary>
        private TPLMBObjectsManager _PLMObjectManager = null;
        /// <summary>
        /// Change manager used by the work-order calls. Each of them returns false without calling
        /// the component while it is null.
        /// </summary>
        private ISeeChangeManager _ChangeManager = null;
        /// <summary>
        /// Cached on first use by one of the import methods and reused by the others until a
        /// successful Disconnect clears it.
        /// </summary>
        private TPLM_XMLManager _plmXmlManager = null;
        /// <summary>
        /// Zero means not connected. Connect refuses to run while it is nonzero, and it is set only
        /// after both managers were obtained.
        /// </summary>
        private int _ClientAppID = 0;

        /// <summary>
        /// Tests installation by creating the COM class. Any failure to create it is swallowed and
        /// reported as false, and the created instance is not kept.
        /// </summary>
        public bool IsVersionInstalled()
        {  // it's active-x!!
            ISeeSessionManager sessMngr = null;
            try
            {
                sessMngr = new TSeeSPMPLMClientClass();
            }
            catch
            {
            }

            if (sessMngr != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Attaches to an existing client application ID instead of logging in. It returns false at
        /// once if already connected or the ID is not positive. For example, Connect(0, out v)
        /// fails with v left true.
        /// </summary>
        public bool Connect(int clientAppID, out bool versionRegistered)
        {
            versionRegistered = true;
            // Starts as a failure code so that, if the session object were null, the later steps
            // are skipped and false is returned.
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_CANNOT_CREATE_COMPONENT;
            if (this._ClientAppID != 0 || clientAppID <= 0)
            {
                return false;
            }
            try
            {
                //Session創造
                this._Session = new TSeeSPMPLMClientClass();
                if (this._Session != null)
                {
                    this._Session.SetClientAppID(clientAppID);
                    retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
                }

                //PLMObjectManager
                if (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                {
                    // Each step runs only if the previous one succeeded, so the first failing code
                    // is the one kept.
                    retVal = this._Session.GetPLMBObjectsManager(out this._PLMObjectManager);
                }
                
                //ChangeManager
                if (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                {
                    retVal = this._Session.GetCMManager(out this._ChangeManager);
                }

                if (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                {
                    // Recorded only after both managers were fetched. On a partial failure the
                    // fields may still hold the session and a manager while _ClientAppID stays 0.
                    _ClientAppID = clientAppID;
                }

            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                // Only this COM error code clears versionRegistered. Other COM errors just yield
                // false.
                if (ex.ErrorCode == -2147221164)
                {
                    versionRegistered = false;
                }
            }
            catch (System.Exception ex)
            {
                retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
            }

            // Success needs both managers and no error code, so a step that reported success but
            // left a manager null still counts as failure.
            return (this._PLMObjectManager != null && this._ChangeManager != null && retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR);
        }

        /// <summary>
        /// Runs the query through the object manager. eqlData stays empty unless the component
        /// fills it, and the method returns false without any call when not connected.
        /// </summary>
        public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
            eqlData = "";

            if (this._PLMObjectManager != null)
            {
                try
                {
                    retVal = this._PLMObjectManager.ExecuteEQLQuery(eqlQuery, domain, out eqlData);
                }
                catch (System.Exception ex)
                {
                    retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                }
            }
            else
            {
                return false;
            }

            return (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR);
        }

        /// <summary>
        /// The return value says whether the call succeeded. The answer itself is in isInUse,
        /// derived from the integer the component writes back, where any nonzero value means in
        /// use.
        /// </summary>
        public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse) 
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
            // Defaults to in use, so the early false return for a missing change manager reports
            // the work order as busy.
            isInUse = true;
            int ret = 0;

            if (this._ChangeManager != null)
            {
                try
                {
                    retVal = this._ChangeManager.IsWOInUse(woIdentifier, ref ret);
                }
                catch (System.Exception ex)
                {
                    retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                }
            }
            else
            {
                return false;
            }


            // Also runs after a caught exception, where ret is still 0, so isInUse becomes false
            // even though the method returns false.
            isInUse = (ret != 0);
            return (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR);
        }

        /// <summary>
        /// Passes the work-order identifier to the change manager. It returns false when not
        /// connected, on an error code or on an exception.
        /// </summary>
        public bool DemoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;

            if (this._ChangeManager != null)
            {
                try
                {
                    retVal = this._ChangeManager.DemoteWorkOrder(woIdentifier);
                }
                catch (System.Exception ex)
                {
                    retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                }
            }
            else
            {
                return false;
            }

            return (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR);
        }

        /// <summary>
        /// Same shape as DemoteWorkOrder, calling the promote operation instead.
        /// </summary>
        public bool PromoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;

            if (this._ChangeManager != null)
            {
                try
                {
                    retVal = this._ChangeManager.PromoteWorkOrder(woIdentifier);
                }
                catch (System.Exception ex)
                {
                    retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                }
            }
            else
            {
                return false;
            }

            return (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR);
        }

        /// <summary>
        /// Ends the session by logging out, and returns false when there is no session.
        /// </summary>
        public bool Disconnect()
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_CANNOT_CREATE_COMPONENT;
            if (this._Session == null)
            {
                return false;
            }
            else
            {
                // Logout is wrapped in a try, so a COM exception here becomes a false result.
                try
                {
                    retVal = this._Session.Logout();
                }
                catch (Exception ex)
                {
                    retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                }
                // References are cleared only on a successful logout; after a failed one the
                // session stays usable. _ClientAppID is reset too, so Connect can run again after
                // this.
                if (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                {
                    // 接続情報のみクリア
                    _Session = null;
                    _ClientAppID = 0;
                    _ChangeManager = null;
                    _PLMObjectManager = null;
                    _plmXmlManager = null;
                }
            }

            return (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR);
        }

        /// <summary>
        /// Logs in with an application type and name and receives a new client application ID, then
        /// fetches the managers in the same order as Connect. Unlike Connect, it does not check for
        /// an existing connection before overwriting the session field.
        /// </summary>
        public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
        {
            // The component's ID still reaches the caller when a later manager fetch fails, while
            // _ClientAppID is set only on full success.
            clientAppID = 0;
            versionRegistered = true;
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_CANNOT_CREATE_COMPONENT;
            try
            {
                //Session創造
                this._Session = new TSeeSPMPLMClientClass();
                if (this._Session != null)
                {
                    retVal = this._Session.Login(out clientAppID, appType, appName);                    
                }

                //PLMObjectManager
                if (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                {
                    retVal = this._Session.GetPLMBObjectsManager(out this._PLMObjectManager);
                }

                //ChangeManager
                if (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                {
                    retVal = this._Session.GetCMManager(out this._ChangeManager);
                }

                if (retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                {
                    _ClientAppID = clientAppID;
                }

            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                if (ex.ErrorCode == -2147221164)
                {
                    versionRegistered = false;
                }
            }
            catch (System.Exception ex)
            {
                retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;                
            }

            return (this._PLMObjectManager != null && 
                    this._ChangeManager != null && 
                    retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR);
        }

        /// <summary>
        /// Same result and side effects as Disconnect.
        /// </summary>
        public bool LogoutFromAS()
        {
            return Disconnect();
        }

        /// <summary>
        /// Reads a report log through the session's error manager. If the error manager cannot be
        /// obtained it still returns true with an empty log; only a failing GetReportLog call or an
        /// exception yields false.
        /// </summary>
        public bool GetReportLog(int reportType, out string reportLog)
        {
            reportLog = string.Empty;
            if (this._Session == null)
            {
                return false;
            }
            else
            {
                try
                {
                    TPLMErrorManager ErrorManager = null;
                    if (this._Session.GetErrorManager(out ErrorManager) == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR &&
                        ErrorManager != null)
                    {
                        if (ErrorManager.GetReportLog(out reportLog, reportType, true, true) != ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR)
                        {
                            return false;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Activates a work order through the change manager, returning false in the same cases as
        /// the other work-order calls.
        /// </summary>
        public bool ActivateWO(string woIdentifier)
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;

            if (this._ChangeManager == null)
            {
                return false;
            }
            else
            {
                try
                {
                    retVal = this._ChangeManager.ActivateWO(woIdentifier);
                }
                catch (Exception ex)
                {
                    retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
                }
            }

            return retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
        }


        /// <summary>
        /// Imports change-management XML through the lazily fetched XML manager.
        /// </summary>
        public bool ImportChangeManagement(string cmXmldata)
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
            if (this._plmXmlManager == null && this._Session != null)
            {
                // This runs outside the try and needs a session; with none the manager stays null
                // and the call returns false.
                retVal = this._Session.GetPLM_XMLManager(out this._plmXmlManager);
            }

            // A fetch that returned an error code stops here, before any import is tried.
            if (retVal != ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR || this._plmXmlManager == null)
            {
                return false;
            }
            try
            {
                retVal = this._plmXmlManager.ImportChangeManagement(cmXmldata);
            }
            catch (Exception ex)
            {
                retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
            }

            return retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
        }

        /// <summary>
        /// withPublish chooses between ImportDL and ImportDLWithoutPublish. Callers that omit it
        /// get the publishing variant.
        /// </summary>
        public bool ImportDeviceList(string dlXmldata, bool withPublish=true)
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
            // Same lazy fetch as ImportChangeManagement. The shared field may already be set by an
            // earlier import of another kind, in which case no fetch happens.
            if (this._plmXmlManager == null && this._Session != null)
            {
                retVal = this._Session.GetPLM_XMLManager(out this._plmXmlManager);
            }

            if (retVal != ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR || this._plmXmlManager == null)
            {
                return false;
            }
            try
            {
                if (withPublish)
                {
                    retVal = this._plmXmlManager.ImportDL(dlXmldata);
                }
                else
                {
                    retVal = this._plmXmlManager.ImportDLWithoutPublish(dlXmldata);
                }
            }
            catch (Exception ex)
            {
                retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
            }

            return retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
        }

        /// <summary>
        /// Imports connective-device XML with the same lazy manager fetch and error mapping as the
        /// other imports.
        /// </summary>
        public bool ImportPNConnectiveDevices(string cdXmlData)
        {
            ESPMPLMClientError retVal = ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
            if (this._plmXmlManager == null && this._Session != null)
            {
                retVal = this._Session.GetPLM_XMLManager(out this._plmXmlManager);
            }

            if (retVal != ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR || this._plmXmlManager == null)
            {
                return false;
            }
            try
            {
                retVal = this._plmXmlManager.ImportPNConnectiveDevices(cdXmlData);
            }
            catch (Exception ex)
            {
                retVal = ESPMPLMClientError.erSPMPLM_CLIENT_UNKNOWN_ERROR;
            }

            return retVal == ESPMPLMClientError.erSPMPLM_CLIENT_NO_ERROR;
        }
    }
}
