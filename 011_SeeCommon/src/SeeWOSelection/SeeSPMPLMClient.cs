/*
 * Wraps two versions of a COM-based PLM client library behind the same interfaces,
 * ISeeSPMPLMClient and IPlmWorkOrderService, with one class for each wrapper namespace. Each class
 * first gets a session, either through Connect with an existing client application ID or through
 * LoginToAS/LoginToASEx. From that session it fetches an objects manager and a change manager, and
 * work-order calls and EQL queries then go through those held references. The XML manager, and in
 * the 4700 class also an export manager, is fetched from the session on first use. Disconnect logs
 * out and clears all held state, and most library calls sit inside try blocks so that error codes
 * and exceptions become a bool result.
 */
using System;
using System.Runtime.InteropServices;
namespace SeeWOSelection
{
    using SeeSPMPLMClientWrapper_4600;

    /// <summary>
    /// The using directive inside this namespace block makes TSeeSPMPLMClientClass,
    /// ISeeSessionManager and the manager types resolve to the 4600 wrapper. The 4700 class below
    /// repeats the same flow against the other wrapper.
    /// </summary>
    public class TSeeSPMPLMClient4600 : ISeeSPMPLMClient, IPlmWorkOrderService
    {             
        /// <summary>
        /// Created by Connect or LoginToASEx. Every manager below is obtained from it, and
        /// Disconnect sets it back to null only after a successful Logout.
        /// </summary>
        private ISeeSessionManager _Session;
        private TPLMBObjectsManager _PLMObjectManager;
        private ISeeChangeManager _ChangeManager;
        private TPLM_XMLManager _plmXmlManager;
        /// <summary>
        /// Nonzero only after Connect or a login has obtained both managers. Connect uses it to
        /// refuse a second connection while one is held, and Disconnect resets it to 0.
        /// </summary>
        private int _ClientAppID;
        /// <summary>
        /// Checks only whether the wrapper's COM class can be created. Any exception from the
        /// constructor is swallowed and leaves localSession null, so the result is false. The
        /// object created here is a probe and is not stored in _Session.
        /// </summary>
        public bool IsVersionInstalled()
        {

            TSeeSPMPLMClientClass localSession = null;
            try
            {
                localSession = new TSeeSPMPLMClientClass();
            }
            catch { }

            if (localSession != null)
                return true;

            return false;
        }

        /// <summary>
        /// Attaches to an existing client application ID instead of logging in. It returns false at
        /// once when a connection is already held (_ClientAppID nonzero) or the ID is 0 or
        /// negative. Each later step runs only while res is OK, so the first failing step stops the
        /// chain.
        /// </summary>
        public bool Connect(int clientAppID, out bool versionRegistered)
        {
            versionRegistered = true;
            // Starts as an error code, so if the cast to ISeeSessionManager yields null, none of
            // the later steps run and the method returns false.
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;

            if ((_ClientAppID != 0) || (clientAppID <= 0))
                return false;

            try
            {
                _Session = new TSeeSPMPLMClientClass() as ISeeSessionManager;
                if (_Session != null)
                {
                    _Session.SetClientAppID(clientAppID);
                    res = ESPMPLMClientError.SPMPLMClientError_OK;
                }

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetCMManager(out _ChangeManager);

                // _ClientAppID is set last. If GetCMManager fails, _Session and _PLMObjectManager
                // stay set but _ClientAppID stays 0, so Connect can be called again.
                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    _ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                // Only this one COM error code reports versionRegistered as false. Any other COM
                // error leaves it true and just fails the call.
                if (ex.ErrorCode == -2147221164)
                    versionRegistered = false;
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }
            // A manager handed back as null with an OK code still gives false. Example:
            // GetPLMBObjectsManager returns OK with a null manager and GetCMManager succeeds.
            // _ClientAppID is then already set, so the result is false and a later Connect also
            // returns false until Disconnect.
            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (res == ESPMPLMClientError.SPMPLMClientError_OK));
        }

        /// <summary>
        /// Needs a prior Connect or login. Without the objects manager it returns false and eqlData
        /// stays empty. The query goes through the IPLMBObjectsManager interface of the held
        /// manager, and an exception becomes a false result.
        /// </summary>
        public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;
            eqlData = "";

            if (_PLMObjectManager != null)
            {
                try
                {
                    res = ((IPLMBObjectsManager)_PLMObjectManager).ExecuteEQLQuery(eqlQuery, domain, out eqlData);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        /// <summary>
        /// The 4600 library reports the flag as an int through a ref parameter, where nonzero means
        /// in use. Without a change manager the method returns false and isInUse is left true.
        /// </summary>
        public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;
            isInUse = true;
            int inUse = 0;

            if (_ChangeManager != null)
            {
                try
                {
                    res = _ChangeManager.IsWOInUse(woIdentifier, ref inUse);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            // If IsWOInUse throws, inUse is still 0 here, so isInUse becomes false while the
            // method returns false. isInUse carries the library's answer only when the method
            // returns true.
            isInUse = inUse != 0;
            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        /// <summary>
        /// Passes the identifier unchanged to the change manager. It returns false before any
        /// connection, when the library returns any code other than OK, or when the call throws.
        /// </summary>
        public bool DemoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_ChangeManager != null)
            {
                try
                {
                    res = _ChangeManager.DemoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        /// <summary>
        /// Same shape as DemoteWorkOrder: false without a change manager, on a non-OK code, or on
        /// an exception.
        /// </summary>
        public bool PromoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_ChangeManager != null)
            {
                try
                {
                    res = _ChangeManager.PromoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        /// <summary>
        /// The references are cleared only when Logout succeeds. If it fails, the session and
        /// managers stay, so the call can be tried again. _ClientAppID is reset with them, so
        /// Connect can run again after a logout.
        /// </summary>
        public bool Disconnect()
        {
            // Without a session there is nothing to log out, so a second Disconnect after a
            // successful one returns false.
            if (_Session == null)
                return false;

            // Logout is inside a try, so an exception here becomes a false result, as in the
            // other methods.
            ESPMPLMClientError res;
            try
            {
                res = _Session.Logout();
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            if (res == ESPMPLMClientError.SPMPLMClientError_OK)
            {
                _Session = null;
                _ClientAppID = 0;
                _ChangeManager = null;
                _PLMObjectManager = null;
                _plmXmlManager = null;
            }

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        /// <summary>
        /// Logs in with an empty user name and password by delegating to LoginToASEx, so both share
        /// one code path and the same out values.
        /// </summary>
        public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
        {
            return LoginToASEx(appType, appName, String.Empty, String.Empty, out clientAppID, out versionRegistered);
        }

        /// <summary>
        /// Creates a new session, logs in and receives the client application ID from the library,
        /// then fetches the two managers in order, each step only while res is OK. Unlike Connect
        /// it does not check _ClientAppID, so calling it while connected replaces _Session with the
        /// new one.
        /// </summary>
        public bool LoginToASEx(int appType, string appName, string userName, string userPassword, out int clientAppID, out bool versionRegistered)
        {
            clientAppID = 0;
            versionRegistered = true;
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;

            try
            {
                _Session = new TSeeSPMPLMClientClass() as ISeeSessionManager;

                if (_Session != null)
                {
                    string errMsg;
                    // errMsg is not used after the call; only the returned code decides the
                    // outcome.
                    res = _Session.LoginEx(out clientAppID, appType, appName, userName, userPassword, out errMsg);
                }

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetCMManager(out _ChangeManager);

                // clientAppID keeps whatever LoginEx returned even when a later manager fetch
                // fails. _ClientAppID takes that value only after both managers were obtained.
                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    _ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                // As in Connect, only this COM error code marks the version as not registered.
                if (ex.ErrorCode == -2147221164)
                    versionRegistered = false;
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }
            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (res == ESPMPLMClientError.SPMPLMClientError_OK));
        }

        /// <summary>
        /// Alias for Disconnect, so its result follows the same rules.
        /// </summary>
        public bool LogoutFromAS()
        {
            return Disconnect();
        }

        /// <summary>
        /// Returns false only when there is no session, when the library's GetReportLog returns an
        /// error code, or when an exception is thrown. If GetErrorManager fails or yields null, the
        /// method still returns true with reportLog empty.
        /// </summary>
        public bool GetReportLog(int reportType, out string reportLog)
        {
            reportLog = String.Empty;

            if (_Session == null)
                return false;

            try
            {
                TPLMErrorManager localErrManager = null;

                if (_Session.GetErrorManager(out localErrManager) == ESPMPLMClientError.SPMPLMClientError_OK)
                {
                    if (localErrManager != null)
                    {
                        ESPMPLMClientError opResult = localErrManager.GetReportLog(out reportLog, reportType, true, true);
                        if (opResult != ESPMPLMClientError.SPMPLMClientError_OK)
                            return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern as the other work-order calls: false without a change manager, on a non-OK
        /// code, or on an exception.
        /// </summary>
        public bool ActivateWO(string woIdentifier)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_ChangeManager == null)
                return false;

            try
            {
                res = _ChangeManager.ActivateWO(woIdentifier);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }

        public bool ImportChangeManagement(string cmXmldata)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            // The XML manager is fetched lazily once and then reused until Disconnect clears it.
            // Before login there is no session, so the manager stays null and the call returns
            // false.
            if (_plmXmlManager == null && _Session != null)
                res = _Session.GetPLM_XMLManager(out _plmXmlManager);

            // A non-OK code from the fetch or a null manager ends the call with false before any
            // import. The fetch sits outside the try, so an exception from GetPLM_XMLManager is
            // not turned into false.
            if (res != ESPMPLMClientError.SPMPLMClientError_OK || _plmXmlManager == null)
                return false;
           try
            {
                res = _plmXmlManager.ImportChangeManagement(cmXmldata);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }

        /// <summary>
        /// The 4600 library has two separate import calls. withPublish selects ImportDL when true,
        /// which is the default, and ImportDLWithoutPublish when false. This method uses the same
        /// lazily fetched XML manager as the other import methods.
        /// </summary>
        public bool ImportDeviceList(string dlXmldata, bool withPublish = true)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_plmXmlManager == null && _Session != null)
                res = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if (res != ESPMPLMClientError.SPMPLMClientError_OK || _plmXmlManager == null)
                return false;

            try
            {
                if (withPublish)
                    res = _plmXmlManager.ImportDL(dlXmldata);
                else
                    res = _plmXmlManager.ImportDLWithoutPublish(dlXmldata);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }

        /// <summary>
        /// Uses the same lazily fetched XML manager and passes the XML text to it unchanged. Any
        /// non-OK code or exception gives false.
        /// </summary>
        public bool ImportPNConnectiveDevices(string cdXmlData)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_plmXmlManager == null && _Session != null)
                res = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if (res != ESPMPLMClientError.SPMPLMClientError_OK || _plmXmlManager == null)
                return false;

            try
            {
                res = _plmXmlManager.ImportPNConnectiveDevices(cdXmlData);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }
    }  
}

namespace SeeWOSelection
{
    using SeeSPMPLMClientWrapper_4700;

    /// <summary>
    /// Same session flow as the 4600 class, resolved against the 4700 wrapper. The differences:
    /// IsWOInUse writes a bool directly, ImportDL and ImportChangeManagement take an extra
    /// argument, and an export manager has its own lazy fetch.
    /// </summary>
    public class TSeeSPMPLMClient4700 : ISeeSPMPLMClient, IPlmWorkOrderService
    {
        private ISeeSessionManager _Session;
        private TPLMBObjectsManager _PLMObjectManager;
        private ISeeChangeManager _ChangeManager;
        private TPLM_XMLManager _plmXmlManager;
        /// <summary>
        /// Fetched on the first call to ExportAllEQLObjectsMetacommands and cleared on Disconnect
        /// together with the other managers.
        /// </summary>
        private TPLMExportManager _plmExportManager;
        /// <summary>
        /// As in the 4600 class, a nonzero value marks a completed connection and blocks a second
        /// Connect.
        /// </summary>
        private int _ClientAppID;
        /// <summary>
        /// Probes the 4700 COM class. The result shows only whether this version's class can be
        /// created, separately from the 4600 check.
        /// </summary>
        public bool IsVersionInstalled()
        {
            TSeeSPMPLMClientClass localSession = null;
            try
            {
                localSession = new TSeeSPMPLMClientClass();
            }
            catch { }

            if (localSession != null)
                return true;

            return false;
        }

        /// <summary>
        /// Same checks and step order as the 4600 Connect. A failing step stops the chain and
        /// leaves _ClientAppID at 0.
        /// </summary>
        public bool Connect(int clientAppID, out bool versionRegistered)
        {
            versionRegistered = true;
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;

            if ((_ClientAppID != 0) || (clientAppID <= 0))
                return false;

            try
            {
                _Session = new TSeeSPMPLMClientClass() as ISeeSessionManager;
                if (_Session != null)
                {
                    _Session.SetClientAppID(clientAppID);
                    res = ESPMPLMClientError.SPMPLMClientError_OK;
                }

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetCMManager(out _ChangeManager);

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    _ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                // Only this COM error code clears versionRegistered; other COM errors just fail
                // the call.
                if (ex.ErrorCode == -2147221164)
                    versionRegistered = false;
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }
            // Both managers must be non-null and res OK. An OK code with a null manager still
            // yields false.
            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (res == ESPMPLMClientError.SPMPLMClientError_OK));
        }

        public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;
            eqlData = "";

            if (_PLMObjectManager != null)
            {
                try
                {
                    res = ((IPLMBObjectsManager)_PLMObjectManager).ExecuteEQLQuery(eqlQuery, domain, out eqlData);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        /// <summary>
        /// The 4700 library writes the flag straight into isInUse through an out parameter, so no
        /// int conversion is needed. isInUse is preset to true and stays true when there is no
        /// change manager.
        /// </summary>
        public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;
            isInUse = true;

            if (_ChangeManager != null)
            {
                try
                {
                    res = _ChangeManager.IsWOInUse(woIdentifier, out isInUse);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        public bool DemoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_ChangeManager != null)
            {
                try
                {
                    res = _ChangeManager.DemoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        public bool PromoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_ChangeManager != null)
            {
                try
                {
                    res = _ChangeManager.PromoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                }
            }
            else
                return false;

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        /// <summary>
        /// Follows the same rules as the 4600 Disconnect, and also drops the export manager after a
        /// successful Logout.
        /// </summary>
        public bool Disconnect()
        {
            if (_Session == null)
                return false;

            ESPMPLMClientError res;
            try
            {
                res = _Session.Logout();
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            if (res == ESPMPLMClientError.SPMPLMClientError_OK)
            {
                _Session = null;
                _ClientAppID = 0;
                _ChangeManager = null;
                _PLMObjectManager = null;
                _plmXmlManager = null;
                _plmExportManager = null;
            }

            return res == ESPMPLMClientError.SPMPLMClientError_OK;
        }

        public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
        {
            return LoginToASEx(appType, appName, String.Empty, String.Empty, out clientAppID, out versionRegistered);
        }

        /// <summary>
        /// Same sequence as the 4600 version. The XML and export managers are not fetched here but
        /// on first use.
        /// </summary>
        public bool LoginToASEx(int appType, string appName, string userName, string userPassword, out int clientAppID, out bool versionRegistered)
        {
            clientAppID = 0;
            versionRegistered = true;
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;

            try
            {
                _Session = new TSeeSPMPLMClientClass() as ISeeSessionManager;

                if (_Session != null)
                {
                    string errMsg;
                    res = _Session.LoginEx(out clientAppID, appType, appName, userName, userPassword, out errMsg);
                }

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    res = _Session.GetCMManager(out _ChangeManager);

                if (res == ESPMPLMClientError.SPMPLMClientError_OK)
                    _ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
                if (ex.ErrorCode == -2147221164)
                    versionRegistered = false;
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }
            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (res == ESPMPLMClientError.SPMPLMClientError_OK));
        }

        public bool LogoutFromAS()
        {
            return Disconnect();
        }

        /// <summary>
        /// Returns true also when the error manager cannot be obtained, leaving reportLog empty. It
        /// returns false only without a session, on an error code from GetReportLog, or on an
        /// exception.
        /// </summary>
        public bool GetReportLog(int reportType, out string reportLog)
        {
            reportLog = String.Empty;

            if (_Session == null)
                return false;
            try
            {
                TPLMErrorManager localErrManager = null;

                if (_Session.GetErrorManager(out localErrManager) == ESPMPLMClientError.SPMPLMClientError_OK)
                {
                    if (localErrManager != null)
                    {
                        ESPMPLMClientError opResult = localErrManager.GetReportLog(out reportLog, reportType, true, true);
                        if (opResult != ESPMPLMClientError.SPMPLMClientError_OK)
                            return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false before any connection, on a non-OK code from ActivateWO, or when the call
        /// throws.
        /// </summary>
        public bool ActivateWO(string woIdentifier)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_ChangeManager == null)
                return false;
            try
            {
                res = _ChangeManager.ActivateWO(woIdentifier);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }

        /// <summary>
        /// The 4700 import takes a second argument, passed here as false. The lazy XML manager
        /// fetch and the mapping of the result to bool match the 4600 version.
        /// </summary>
        public bool ImportChangeManagement(string cmXmldata)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_plmXmlManager == null && _Session != null)
                res = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if (res != ESPMPLMClientError.SPMPLMClientError_OK || _plmXmlManager == null)
                return false;
            try
            {
                res = _plmXmlManager.ImportChangeManagement(cmXmldata, false);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }

        /// <summary>
        /// In this version the single ImportDL call takes the flag itself, so withPublish is passed
        /// straight through.
        /// </summary>
        public bool ImportDeviceList(string dlXmldata, bool withPublish = true)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_plmXmlManager == null && _Session != null)
                res = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if (res != ESPMPLMClientError.SPMPLMClientError_OK || _plmXmlManager == null)
                return false;

            try
            {
                res = _plmXmlManager.ImportDL(dlXmldata, withPublish);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }

        /// <summary>
        /// Same lazy XML manager fetch and result mapping as the other imports in this class.
        /// </summary>
        public bool ImportPNConnectiveDevices(string cdXmlData)
        {
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_plmXmlManager == null && _Session != null)
                res = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if (res != ESPMPLMClientError.SPMPLMClientError_OK || _plmXmlManager == null)
                return false;

            try
            {
                res = _plmXmlManager.ImportPNConnectiveDevices(cdXmlData);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }

        /// <summary>
        /// Only the 4700 client offers this call. The export manager is fetched lazily from
        /// _Session and dropped on Disconnect. Before login it returns false.
        /// </summary>
        public bool ExportAllEQLObjectsMetacommands(out string objectsMetacommandsXml)
        {

            objectsMetacommandsXml = String.Empty;
            ESPMPLMClientError res = ESPMPLMClientError.SPMPLMClientError_OK;

            if (_plmExportManager == null && _Session != null)
                res = _Session.GetPLMExportManager(out _plmExportManager);

            // If GetPLMExportManager returns an error code or a null manager, the method returns
            // false with the XML empty. That fetch sits outside the try, so an exception from it
            // is not turned into false.
            if (res != ESPMPLMClientError.SPMPLMClientError_OK || _plmExportManager == null)
                return false;

            try
            {
                // The out string is whatever the export manager produces; this method does not
                // inspect it.
                res = _plmExportManager.ExportAllEQLObjectsMetacommands(out objectsMetacommandsXml);
            }
            catch (Exception)
            {
                res = ESPMPLMClientError.SPMPLMClientError_ObjectNotFound3;
            }

            return (res == ESPMPLMClientError.SPMPLMClientError_OK);
        }
    }
}
