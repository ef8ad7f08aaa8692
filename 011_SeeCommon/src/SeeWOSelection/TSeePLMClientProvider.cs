/*
 * Two near-identical adapters drive a COM PLM client, one bound to the 4100 wrapper types and one
 * to the 4200 types, behind the same ISeeSPMPLMClient and IPlmWorkOrderService interfaces. A
 * caller opens a session first, either with Connect, which reuses a known client id, or with
 * LoginToAS, which obtains a new id. Both create the COM session object and fetch an objects
 * manager and a change manager from it, and the query and work-order calls later depend on those
 * managers. An XML manager is fetched from the session on the first import and cached. Most
 * operations turn the wrapper's error enum into a bool and exceptions into false, and a successful
 * Disconnect or LogoutFromAS clears all cached state.
 */
using System.Runtime.InteropServices;
using SeePLMInterfaceCOM;
using System;

namespace SeeWOSelection
{
    /// <summary>
    /// Adapter over the 4100 wrapper that holds at most one recorded connection at a time, tracked
    /// by _ClientAppID. Its query, work-order and import methods only act once Connect or LoginToAS
    /// has populated the manager fields.
    /// </summary>
    public class TSeeSPMPLMClient4100 : ISeeSPMPLMClient, IPlmWorkOrderService
    {
        /// <summary>
        /// COM session object, created anew by Connect and LoginToAS; the managers below are all
        /// obtained from it.
        /// </summary>
        private SeeSPMPLMClientWrapper_4100.ISeeSessionManager _Session = null;
        /// <summary>
        /// Used only by ExecuteEQLQuery; it must be non-null for Connect or LoginToAS to report
        /// success.
        /// </summary>
        private SeeSPMPLMClientWrapper_4100.TPLMBObjectsManager _PLMObjectManager = null;
        /// <summary>
        /// Backs the work-order methods; while it is null they return false without calling into
        /// COM.
        /// </summary>
        private SeeSPMPLMClientWrapper_4100.ISeeChangeManager _ChangeManager = null;
        /// <summary>
        /// Fetched by the first import call that finds it null, and reused by later imports until
        /// Disconnect clears it.
        /// </summary>
        private SeeSPMPLMClientWrapper_4100.TPLM_XMLManager _plmXmlManager = null;
        /// <summary>
        /// Nonzero only after a fully successful Connect or LoginToAS; while it is set those
        /// methods return false at once, and a successful Disconnect resets it to 0.
        /// </summary>
        private int _ClientAppID = 0;

        /// <summary>
        /// Probes whether the 4100 COM class can be instantiated. Any exception, including a class
        /// that is not registered, is swallowed and reported as false. The probe object is not
        /// stored, so no session is opened.
        /// </summary>
        public bool IsVersionInstalled()
        {
            SeeSPMPLMClientWrapper_4100.ISeeSessionManager session = null;
            try
            {
                session = new SeeSPMPLMClientWrapper_4100.TSeeSPMPLMClientClass();
            }
            catch { }
            if (session != null)
                return true;

            return false;
        }

        /// <summary>
        /// Attaches to an existing client id instead of logging in. The steps run in order: create
        /// the session, set the id, fetch the objects manager, then fetch the change manager. Each
        /// step runs only while rc is still espmErrorNO, and the id is recorded last, only when
        /// every step has succeeded.
        /// </summary>
        public bool Connect(int clientAppID, out bool versionRegistered)
        {
            // Stays true unless the class-not-registered COM error below occurs, so callers can
            // tell a missing registration apart from other failures.
            versionRegistered = true;

            // Starting from espmDefaultValue rather than espmErrorNO means the manager steps run
            // only if the session step explicitly marks success.
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmDefaultValue;

            if (this._ClientAppID != 0)
                return false;

            // Zero and negative ids are rejected; for example, Connect(0, out r) returns false at
            // once with r still true.
            if (clientAppID <= 0)
                return false;

            try
            {
                _Session = new SeeSPMPLMClientWrapper_4100.TSeeSPMPLMClientClass();

                if (_Session != null)
                {
                    _Session.SetClientAppID(clientAppID);
                    // rc is set to success directly after SetClientAppID, not taken from that
                    // call's result.
                    rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;
                }

                if (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                if (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetCMManager(out _ChangeManager);

                // If an earlier step failed, _Session and any manager already fetched stay
                // assigned while _ClientAppID stays 0. A later Connect or LoginToAS is therefore
                // still allowed and overwrites them.
                if (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                    this._ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;

                if (ex.ErrorCode == -2147221164) //REGDB_E_CLASSNOTREG - 80040154
                    versionRegistered = false;
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
            }

            // The manager references are checked besides rc, so a success code that comes with a
            // null manager out-parameter still yields false.
            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO));
        }

        /// <summary>
        /// Runs an EQL query through the objects manager and returns the raw result text in
        /// eqlData. eqlData stays empty when there is no objects manager, and it is passed straight
        /// through as the call's out value otherwise.
        /// </summary>
        public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            eqlData = "";

            if (_PLMObjectManager != null)
            {
                try
                {
                    // The domain is converted by numeric value, so SeeSPMPLMDomain and
                    // EPLMBODomainTypes must use matching numbers. For example, a domain whose
                    // value is 3 arrives as wrapper value 3, whatever its name.
                    rc = ((SeeSPMPLMClientWrapper_4100.IPLMBObjectsManager)_PLMObjectManager).ExecuteEQLQuery(eqlQuery, (SeeSPMPLMClientWrapper_4100.EPLMBODomainTypes)((int)domain), out eqlData);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Asks the change manager whether a work order is in use. The return value reports whether
        /// the query itself worked, and isInUse carries the answer.
        /// </summary>
        public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            // Defaults to in use, so when no change manager exists the caller gets false from the
            // method and isInUse set to true.
            isInUse = true;
            int isWOInUse = 0;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.IsWOInUse(woIdentifier, ref isWOInUse);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            // The COM flag is an int: 0 maps to false and any other value, such as 1 or -1, maps
            // to true. If the call threw, the flag is still 0, so isInUse becomes false while the
            // method returns false.
            isInUse = (isWOInUse == 0) ? false : true;

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Forwards a demote request for the work order to the change manager. It returns false
        /// when there is no change manager, when the call throws, or when the call returns any code
        /// other than espmErrorNO.
        /// </summary>
        public bool DemoteWorkOrder(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.DemoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Promotes the work order, with the same null, exception and result-code handling as
        /// DemoteWorkOrder.
        /// </summary>
        public bool PromoteWorkOrder(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.PromoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Logs out of the session. The fields are cleared only when Logout succeeds; otherwise
        /// they stay set and _ClientAppID stays nonzero, so Connect and LoginToAS keep returning
        /// false until a later Disconnect succeeds.
        /// </summary>
        public bool Disconnect()
        {
            if (_Session == null)
                return false;

            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = _Session.Logout();

            if (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
            {
                _Session = null;
                _ChangeManager = null;
                _PLMObjectManager = null;
                // Clearing the cached XML manager makes the first import after reconnecting fetch
                // a new one from the new session.
                _plmXmlManager = null;
                this._ClientAppID = 0;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Opens a new session by logging in with an application type and name. The id that Login
        /// returns in clientAppID is recorded only after both managers have been fetched. The step
        /// chain, the COM error handling and the success test match Connect.
        /// </summary>
        public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
        {
            clientAppID = 0;
            versionRegistered = true;

            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmDefaultValue;

            if (this._ClientAppID != 0)
                return false;

            try
            {
                _Session = new SeeSPMPLMClientWrapper_4100.TSeeSPMPLMClientClass();

                if (_Session != null)
                    rc = _Session.Login(out clientAppID, appType, appName);

                if (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                if (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetCMManager(out _ChangeManager);

                if (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                    this._ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;

                if (ex.ErrorCode == -2147221164) //REGDB_E_CLASSNOTREG - 80040154
                    versionRegistered = false;
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
            }

            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO));
        }

        /// <summary>
        /// Delegates to Disconnect, so the same logout-then-clear rule applies.
        /// </summary>
        public bool LogoutFromAS()
        {
            return Disconnect();
        }

        /// <summary>
        /// Reads a report log of the given type from the session's error manager. reportType is
        /// cast straight to EReportTypes, so callers must use that enum's numbering.
        /// </summary>
        public bool GetReportLog(int reportType, out string reportLog)
        {
            reportLog = string.Empty;

            if (_Session == null)
                return false;

            try
            {
                SeeSPMPLMClientWrapper_4100.TPLMErrorManager errManager = null;
                // If the error manager cannot be obtained or comes back null, nothing is read and
                // the method still returns true with reportLog empty. Only a failing GetReportLog
                // call or an exception returns false.
                if (_Session.GetErrorManager(out errManager) == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                {
                    if (errManager != null)
                        if (((SeeSPMPLMClientWrapper_4100.IPLMErrorManager)errManager).GetReportLog(out reportLog,
                            (SeeSPMPLMClientWrapper_4100.EReportTypes)reportType, true) != SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO)
                            return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Activates a work order through the change manager, with the same null and exception
        /// handling as the promote and demote calls.
        /// </summary>
        public bool ActivateWO(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.ActivateWO(woIdentifier);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Imports change-management XML. A new XML manager is requested from the session only when
        /// none is cached, and a failed request or a null result returns false before any import is
        /// attempted.
        /// </summary>
        public bool ImportChangeManagement(string cmXmldata)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            if (_plmXmlManager == null)
                rc = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if ((rc != SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO) || (_plmXmlManager == null))
            {
                return false;
            }

            try
            {
                rc = ((SeeSPMPLMClientWrapper_4100.IPLM_XMLManager)_plmXmlManager).ImportChangeManagement(cmXmldata);
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Imports device-list XML through the XML manager, which is obtained the same way as in
        /// ImportChangeManagement.
        /// </summary>
        public bool ImportDeviceList(string dlXmldata, bool withPublish = true)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            if (_plmXmlManager == null)
                rc = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if ((rc != SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO) || (_plmXmlManager == null))
            {
                return false;
            }

            // Import DeviceList to PLMServer
            try
            {
                // withPublish defaults to true and selects ImportDL; passing false selects
                // ImportDLWithoutPublish instead.
                if (withPublish == true)
                {
                    rc = ((SeeSPMPLMClientWrapper_4100.IPLM_XMLManager)_plmXmlManager).ImportDL(dlXmldata);
                }
                else
                {
                    rc = ((SeeSPMPLMClientWrapper_4100.IPLM_XMLManager)_plmXmlManager).ImportDLWithoutPublish(dlXmldata);
                }
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Imports connective-device XML through the cached XML manager, using the same setup and
        /// result mapping as the other import methods.
        /// </summary>
        public bool ImportPNConnectiveDevices(string cdXmlData)
        {
            SeeSPMPLMClientWrapper_4100.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO;

            if (_plmXmlManager == null)
                rc = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if ((rc != SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO) || (_plmXmlManager == null))
            {
                return false;
            }

            try
            {
                rc = ((SeeSPMPLMClientWrapper_4100.IPLM_XMLManager)_plmXmlManager).ImportPNConnectiveDevices(cdXmlData);
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorUnknown;
            }

            return (rc == SeeSPMPLMClientWrapper_4100.ESPMPLMClientError.espmErrorNO);
        }
    }


    /// <summary>
    /// Adapter over the 4200 wrapper with the same fields and methods as the 4100 class. The one
    /// difference in behaviour is in LoginToAS, noted there.
    /// </summary>
    public class TSeeSPMPLMClient4200 : ISeeSPMPLMClient, IPlmWorkOrderService
    {
        /// <summary>
        /// Session object that every 4200 manager is obtained from; it is replaced on each Connect
        /// or LoginToAS that gets past its guards.
        /// </summary>
        private SeeSPMPLMClientWrapper_4200.ISeeSessionManager _Session = null;
        private SeeSPMPLMClientWrapper_4200.TPLMBObjectsManager _PLMObjectManager = null;
        private SeeSPMPLMClientWrapper_4200.ISeeChangeManager _ChangeManager = null;
        /// <summary>
        /// XML manager fetched by the first import call that finds it null and cleared by a
        /// successful Disconnect.
        /// </summary>
        private SeeSPMPLMClientWrapper_4200.TPLM_XMLManager _plmXmlManager = null;
        /// <summary>
        /// Zero means no connection is recorded; Connect checks it before doing anything.
        /// </summary>
        private int _ClientAppID = 0;


        /// <summary>
        /// Reports whether the 4200 COM class can be created. Every exception is caught, and the
        /// probe instance is discarded.
        /// </summary>
        public bool IsVersionInstalled()
        {
            SeeSPMPLMClientWrapper_4200.ISeeSessionManager session = null;
            try
            {
                session = new SeeSPMPLMClientWrapper_4200.TSeeSPMPLMClientClass();
            }
            catch { }
            if (session != null)
                return true;

            return false;
        }

        /// <summary>
        /// Attaches to an existing positive client id. It checks the current id, creates the
        /// session, sets the id, fetches the objects manager and then the change manager, and
        /// records the id only if all steps succeed.
        /// </summary>
        public bool Connect(int clientAppID, out bool versionRegistered)
        {
            versionRegistered = true;

            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmDefaultValue;

            if (this._ClientAppID != 0)
                return false;

            if (clientAppID <= 0)
                return false;

            try
            {
                _Session = new SeeSPMPLMClientWrapper_4200.TSeeSPMPLMClientClass();

                if (_Session != null)
                {
                    _Session.SetClientAppID(clientAppID);
                    rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;
                }

                if (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                // The change manager is fetched only after the objects manager succeeds, so a
                // failure there leaves _ChangeManager untouched.
                if (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetCMManager(out _ChangeManager);

                if (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                    this._ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;

                // versionRegistered becomes false only for this COM error; every other exception
                // leaves it true and just makes the method return false.
                if (ex.ErrorCode == -2147221164) //REGDB_E_CLASSNOTREG - 80040154
                    versionRegistered = false;
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
            }

            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO));
        }

        /// <summary>
        /// Runs an EQL query against the 4200 objects manager; eqlData is empty when there is no
        /// manager or the call throws.
        /// </summary>
        public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            eqlData = "";

            if (_PLMObjectManager != null)
            {
                try
                {
                    // The domain enums are mapped by number, for example value 1 to value 1, so
                    // both must keep the same numbering.
                    rc = ((SeeSPMPLMClientWrapper_4200.IPLMBObjectsManager)_PLMObjectManager).ExecuteEQLQuery(eqlQuery, (SeeSPMPLMClientWrapper_4200.EPLMBODomainTypes)((int)domain), out eqlData);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Reports the in-use state of a work order; the bool result covers only whether the COM
        /// query succeeded.
        /// </summary>
        public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            isInUse = true;
            int isWOInUse = 0;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.IsWOInUse(woIdentifier, ref isWOInUse);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            // Any nonzero flag counts as in use, and a flag left at 0 by an exception reads as not
            // in use.
            isInUse = (isWOInUse == 0) ? false : true;

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Demotes the work order through the change manager and maps exceptions and non-success
        /// codes to false.
        /// </summary>
        public bool DemoteWorkOrder(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.DemoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Promotes the work order, with the same failure mapping as DemoteWorkOrder.
        /// </summary>
        public bool PromoteWorkOrder(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.PromoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Logs out and clears every cached reference and the id, but only when Logout reports
        /// espmErrorNO.
        /// </summary>
        public bool Disconnect()
        {
            if (_Session == null)
                return false;

            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = _Session.Logout();

            if (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
            {
                _Session = null;
                _ChangeManager = null;
                _PLMObjectManager = null;
                _plmXmlManager = null;
                this._ClientAppID = 0;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Unlike the 4100 version, this method does not check _ClientAppID first, so every call
        /// creates a fresh session object and replaces the fields, even while a connection is
        /// recorded.
        /// </summary>
        public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
        {
            clientAppID = 0;
            versionRegistered = true;

            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmDefaultValue;

            try
            {
                _Session = new SeeSPMPLMClientWrapper_4200.TSeeSPMPLMClientClass();

                if (_Session != null)
                    rc = _Session.Login(out clientAppID, appType, appName);

                if (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetPLMBObjectsManager(out _PLMObjectManager);

                if (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                    rc = _Session.GetCMManager(out _ChangeManager);

                // The id is recorded only after both managers have been obtained; clientAppID
                // itself already holds the value from Login.
                if (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                    this._ClientAppID = clientAppID;
            }
            catch (COMException ex)
            {
                rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;

                if (ex.ErrorCode == -2147221164) //REGDB_E_CLASSNOTREG - 80040154
                    versionRegistered = false;
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
            }

            return ((_PLMObjectManager != null) && (_ChangeManager != null) && (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO));
        }

        public bool LogoutFromAS()
        {
            return Disconnect();
        }

        /// <summary>
        /// Returns the session's report log of the given type. The int is cast directly to the
        /// wrapper's EReportTypes.
        /// </summary>
        public bool GetReportLog(int reportType, out string reportLog)
        {
            reportLog = string.Empty;

            if (_Session == null)
                return false;

            try
            {
                SeeSPMPLMClientWrapper_4200.TPLMErrorManager errManager = null;
                if (_Session.GetErrorManager(out errManager) == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                {
                    // A null error manager is not treated as a failure; control falls through to
                    // return true with reportLog empty.
                    if (errManager != null)
                        if (((SeeSPMPLMClientWrapper_4200.IPLMErrorManager)errManager).GetReportLog(out reportLog,
                            (SeeSPMPLMClientWrapper_4200.EReportTypes)reportType, true) !=
                            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO)
                            return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Activates the work order through the 4200 change manager and returns false when there is
        /// no manager, when the call throws, or when it returns a non-success code.
        /// </summary>
        public bool ActivateWO(string woIdentifier)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            if (_ChangeManager != null)
            {
                try
                {
                    rc = _ChangeManager.ActivateWO(woIdentifier);
                }
                catch (Exception)
                {
                    rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
                }
            }
            else
            {
                return false;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Imports change-management XML after making sure an XML manager is cached on this
        /// instance.
        /// </summary>
        public bool ImportChangeManagement(string cmXmldata)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            // Skipped once a manager is cached, so the request to the session happens at most once
            // per connection unless it fails.
            if (_plmXmlManager == null)
                rc = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if ((rc != SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO) || (_plmXmlManager == null))
            {
                return false;
            }

            try
            {
                rc = ((SeeSPMPLMClientWrapper_4200.IPLM_XMLManager)_plmXmlManager).ImportChangeManagement(cmXmldata);
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Imports a device list, publishing it by default; withPublish set to false calls
        /// ImportDLWithoutPublish instead.
        /// </summary>
        public bool ImportDeviceList(string dlXmldata, bool withPublish = true)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            if (_plmXmlManager == null)
                rc = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if ((rc != SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO) || (_plmXmlManager == null))
            {
                return false;
            }

            // Import DeviceList to PLMServer
            try
            {
                if (withPublish == true)
                {
                    rc = ((SeeSPMPLMClientWrapper_4200.IPLM_XMLManager)_plmXmlManager).ImportDL(dlXmldata);
                }
                else
                {
                    rc = ((SeeSPMPLMClientWrapper_4200.IPLM_XMLManager)_plmXmlManager).ImportDLWithoutPublish(dlXmldata);
                }
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }

        /// <summary>
        /// Imports connective-device XML through the lazily obtained 4200 XML manager and maps the
        /// result code to a bool.
        /// </summary>
        public bool ImportPNConnectiveDevices(string cdXmlData)
        {
            SeeSPMPLMClientWrapper_4200.ESPMPLMClientError rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO;

            if (_plmXmlManager == null)
                rc = _Session.GetPLM_XMLManager(out _plmXmlManager);

            if ((rc != SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO) || (_plmXmlManager == null))
            {
                return false;
            }

            try
            {
                rc = ((SeeSPMPLMClientWrapper_4200.IPLM_XMLManager)_plmXmlManager).ImportPNConnectiveDevices(cdXmlData);
            }
            catch (Exception)
            {
                rc = SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorUnknown;
            }

            return (rc == SeeSPMPLMClientWrapper_4200.ESPMPLMClientError.espmErrorNO);
        }
    }
}
