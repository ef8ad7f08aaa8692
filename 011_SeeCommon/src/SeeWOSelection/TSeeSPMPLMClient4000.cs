/*
 * Wraps a COM session client behind ISeeSPMPLMClient and IPlmWorkOrderService. Connect or
 * LoginToAS creates the session, logs in and fetches the objects and change managers. A non-zero
 * _ClientAppID marks a live connection and blocks a second login until Disconnect clears it. Query
 * and work-order calls need the matching manager and return false without it, while the XML import
 * calls fetch their manager from the session on first use. Most calls turn exceptions into a
 * failed result code and report success as a bool.
 */
using System.Runtime.InteropServices;
using System;
using SeeSPMPLMClientWrapper_4000;
using System.Security.Cryptography.X509Certificates;

namespace SeeWOSelection
{
    public class TSeeSPMPLMClient4000 : ISeeSPMPLMClient, IPlmWorkOrderService
    {
        /// <summary>
        /// Live session; set by Connect or LoginToAS and cleared only after a successful Logout.
        /// </summary>
        private ISeeSessionManager _Session;
        private TPLMBObjectsManager _PLMObjectManager;
        private ISeeChangeManager _ChangeManager;
        /// <summary>
        /// Fetched on first use by the import methods and dropped by Disconnect.
        /// </summary>
        private TPLM_XMLManager _plmXmlManager;
        /// <summary>
        /// Client ID returned by Login; non-zero only after a full successful login.
        /// </summary>
        private int _ClientAppID;

        /// <summary>
        /// Checks for the client by trying to create the COM class; any exception during creation
        /// gives false.
        /// </summary>
        public bool IsVersionInstalled()
        {
            ISeeSessionManager vObject = null;
            try
            {
                vObject = new TSeeSPMPLMClientClass();
            }
            catch { }
            if (vObject != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Logs in with clientAppID and fetches both managers, each step running only if the
        /// previous one returned epceOK. Login overwrites clientAppID with the ID it returns, and
        /// only that ID is stored. The call returns false at once when already connected.
        /// versionRegistered becomes false for the COM error code tested below and for any other
        /// exception.
        /// </summary>
        public bool Connect(int clientAppID, out bool versionRegistered)
        {
            versionRegistered = true;
            ESPMPLMClientError errorCode = ESPMPLMClientError.epceFailed;
            if (_ClientAppID != 0)
                return false;
            try
            {
                _Session = new TSeeSPMPLMClientClass();
                if (_Session != null)
                {
                    _Session.SetClientAppID(clientAppID);
                    errorCode = _Session.Login(out clientAppID);
                }
                if (errorCode == ESPMPLMClientError.epceOK)
                {
                    errorCode = _Session.GetPLMBObjectsManager(out _PLMObjectManager);
                }
                if (errorCode == ESPMPLMClientError.epceOK)
                {
                    errorCode = _Session.GetCMManager(out _ChangeManager);
                }
                if (errorCode == ESPMPLMClientError.epceOK)
                {
                    _ClientAppID = clientAppID;
                }
            }
            catch (COMException exce)
            {
                errorCode = ESPMPLMClientError.epceFailed;
                if (exce.ErrorCode == -2147221164)
                {
                    versionRegistered = false;
                }
            }
            catch (Exception)
            {
                errorCode = ESPMPLMClientError.epceFailed;
                versionRegistered = false;
            }


            return ((_PLMObjectManager != null)
                   && (_ChangeManager != null)
                   && (errorCode == ESPMPLMClientError.epceOK));
        }

        /// <summary>
        /// Runs the query through the objects manager; when not connected, eqlData is empty and the
        /// result is false.
        /// </summary>
        public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
        {
            ESPMPLMClientError result = ESPMPLMClientError.epceOK;
            eqlData = "";
            if (_PLMObjectManager != null)
            {
                try
                {
                    result = _PLMObjectManager.ExecuteEQLQuery(eqlQuery, domain, out eqlData);
                }
                catch (Exception)
                {
                    result = ESPMPLMClientError.epceFailed;
                }
            }
            else
                return false;
            return (result == ESPMPLMClientError.epceOK);
        }

        /// <summary>
        /// isInUse is meaningful only when the result is true. Without a change manager it stays
        /// true, and after a throwing call refCount is still 0, so it reads false. A reference
        /// count of 2 gives true.
        /// </summary>
        public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse)
        {
            ESPMPLMClientError result = ESPMPLMClientError.epceOK;
            isInUse = true;
            int refCount = 0;
            if (_ChangeManager != null)
            {
                try
                {
                    result = _ChangeManager.IsWOInUse(woIdentifier, ref refCount);
                }
                catch (Exception)
                {
                    result = ESPMPLMClientError.epceFailed;
                }
            }
            else
                return false;
            isInUse = (refCount != 0);
            return (result == ESPMPLMClientError.epceOK);
        }

        /// <summary>
        /// Passes the identifier straight to the change manager, and any exception counts as a
        /// failure.
        /// </summary>
        public bool DemoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError result = ESPMPLMClientError.epceOK;
            if (_ChangeManager != null)
            {
                try
                {
                    result = _ChangeManager.DemoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    result = ESPMPLMClientError.epceFailed;
                }
            }
            else
                return false;
            return (result == ESPMPLMClientError.epceOK);
        }

        /// <summary>
        /// Same pattern as DemoteWorkOrder, calling PromoteWorkOrder instead.
        /// </summary>
        public bool PromoteWorkOrder(string woIdentifier)
        {
            ESPMPLMClientError result = ESPMPLMClientError.epceOK;
            if (_ChangeManager != null)
            {
                try
                {
                    result = _ChangeManager.PromoteWorkOrder(woIdentifier);
                }
                catch (Exception)
                {
                    result = ESPMPLMClientError.epceFailed;
                }
            }
            else
                return false;
            return (result == ESPMPLMClientError.epceOK);
        }

        /// <summary>
        /// Returns false when no session exists. The session and all managers are released, and
        /// _ClientAppID is reset so a new login is allowed, only when Logout succeeds. After a
        /// failed logout everything stays as it was and the call can be repeated.
        /// </summary>
        public bool Disconnect()
        {
            if (_Session == null)
                return false;
            ESPMPLMClientError errorCode;
            try
            {
                errorCode = _Session.Logout();
            }
            catch (Exception)
            {
                errorCode = ESPMPLMClientError.epceFailed;
            }
            if (errorCode == ESPMPLMClientError.epceOK)
            {
                _Session = null;
                _ChangeManager = null;
                _PLMObjectManager = null;
				_plmXmlManager = null;
                _ClientAppID = 0;
            }
            return (errorCode == ESPMPLMClientError.epceOK);
        }

        /// <summary>
        /// Same login sequence as Connect, except that no client app ID is set before Login. Only
        /// the COM error code below clears versionRegistered; other exceptions leave it true.
        /// </summary>
        public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
        {
            clientAppID = 0;
            versionRegistered = true;
            ESPMPLMClientError errorCode = ESPMPLMClientError.epceFailed;
            if (_ClientAppID != 0)
                return false;
            try
            {
                _Session = new TSeeSPMPLMClientClass();
                if (_Session != null)
                {
                    errorCode = _Session.Login(out clientAppID);
                }
                if (errorCode == ESPMPLMClientError.epceOK)
                {
                    errorCode = _Session.GetPLMBObjectsManager(out _PLMObjectManager);
                }
                if (errorCode == ESPMPLMClientError.epceOK)
                {
                    errorCode = _Session.GetCMManager(out _ChangeManager);
                }
                if (errorCode == ESPMPLMClientError.epceOK)
                {
                    _ClientAppID = clientAppID;
                }
            }
            catch (COMException exce)
            {
                errorCode = ESPMPLMClientError.epceFailed;
                if (exce.ErrorCode == -2147221164)
                    versionRegistered = false;
            }
            catch (Exception)
            {
                errorCode = ESPMPLMClientError.epceFailed;
            }

            return ((_PLMObjectManager != null)
                   && (_ChangeManager != null)
                   && (errorCode == ESPMPLMClientError.epceOK));
        }

        /// <summary>
        /// Logging out is the same operation as Disconnect.
        /// </summary>
        public bool LogoutFromAS()
        {
            return Disconnect();
        }

		public bool ImportChangeManagement (string cmXmldata)
		{
			ESPMPLMClientError result = ESPMPLMClientError.epceOK;

			// The XML manager is fetched lazily on first import and reused until Disconnect.
			// Without a session the manager stays null and the call returns false.
			if (_plmXmlManager == null && _Session != null)
			{
				result = _Session.GetPLM_XMLManager(out _plmXmlManager);
			}
			if (result != ESPMPLMClientError.epceOK || _plmXmlManager == null)
				return false;
			try
			{
				result = _plmXmlManager.ImportChangeManagement(cmXmldata);
			}
			catch (Exception)
			{
				result = ESPMPLMClientError.epceFailed;
			}
			return (result == ESPMPLMClientError.epceOK);
		}

		/// <summary>
		/// withPublish picks ImportDL or ImportDLWithoutPublish; the XML manager is fetched on
		/// first use as in ImportChangeManagement.
		/// </summary>
		public bool ImportDeviceList(string dlXmldata, bool withPublish = true)
		{
			ESPMPLMClientError result = ESPMPLMClientError.epceOK;

            if (_plmXmlManager == null && _Session != null)
			{
				result = _Session.GetPLM_XMLManager(out _plmXmlManager);
			}
			if (result != ESPMPLMClientError.epceOK || _plmXmlManager == null)
				return false;
			try
			{
                if (withPublish)
                    result = _plmXmlManager.ImportDL(dlXmldata);
                else
                    result = _plmXmlManager.ImportDLWithoutPublish(dlXmldata);
			}
			catch (Exception)
			{
				result = ESPMPLMClientError.epceFailed;
			}
			return (result == ESPMPLMClientError.epceOK);
		}

        /// <summary>
        /// Imports connective device data through the same lazily fetched XML manager, returning
        /// false when no session or manager is available.
        /// </summary>
        public bool ImportPNConnectiveDevices(string cdXmlData)
        {
            ESPMPLMClientError result = ESPMPLMClientError.epceOK;

            if (_plmXmlManager == null && _Session != null)
            {
                result = _Session.GetPLM_XMLManager(out _plmXmlManager);
            }
            if (result != ESPMPLMClientError.epceOK || _plmXmlManager == null)
                return false;
            try
            {
                result = _plmXmlManager.ImportPNConnectiveDevices(cdXmlData);
            }
            catch (Exception)
            {
                result = ESPMPLMClientError.epceFailed;
            }
            return (result == ESPMPLMClientError.epceOK);

        }
    }
}
