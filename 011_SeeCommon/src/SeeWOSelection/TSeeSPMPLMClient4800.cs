/*
 * Wraps a COM session object and the business-object, change, XML-import and export managers it
 * hands out, exposing them as calls that return true or false and fold exceptions into false. A
 * session starts either through Connect, which attaches to a client application ID the caller
 * supplies, or through LoginToAS/LoginToASEx, which log in and receive one. Both then fetch the
 * object and change managers that the query and work-order methods need. The XML and export
 * managers are requested lazily on first use and cached. Disconnect logs out and clears every
 * cached reference, which lets Connect run again.
 */
using SeeSPMPLMClientWrapper_4800;
namespace SeeWOSelection
{
  /// <summary>
  /// Interface module for the PLM components up to version 4.8.0.0
  /// </summary>
  public class TSeeSPMPLMClient4800 : ISeeSPMPLMClient, IPlmWorkOrderService
  {
    /// <summary>
    /// The COM session that every manager is obtained from; null before any connect or login and
    /// after a successful Disconnect.
    /// </summary>
    private ISeeSessionManager _Session = null;
    private TPLMBObjectsManager _PLMObjectManager = null;
    private ISeeChangeManager _ChangeManager = null;
    /// <summary>
    /// Fetched lazily by the import methods on first use and kept until a successful Disconnect.
    /// </summary>
    private TPLM_XMLManager _plmXmlManager = null;
    /// <summary>
    /// Fetched lazily by ExportAllEQLObjectsMetacommands, with the same lifetime as _plmXmlManager.
    /// </summary>
    private TPLMExportManager _plmExportManager = null;
    /// <summary>
    /// Set only once a connect or login has obtained both managers; Connect refuses to run while it
    /// is non-zero, and Disconnect resets it to 0.
    /// </summary>
    private int _ClientAppID = 0;

    #region ISeeSPMPLMClient(ISeeSPMOrderService) Members
    /// <summary>
    /// Whether SPMPLM Client is installed
    /// </summary>
    /// <returns> bool - yes / no</returns>
    public bool IsVersionInstalled()
    {
      // Probes by constructing the COM object: if construction throws, PLMClient stays null and
      // false is returned; the created instance is not kept.
      ISeeSessionManager PLMClient = null;
      try
      {
        PLMClient = new TSeeSPMPLMClientClass();
      }
      catch { } // dummy, just for the case of a COM instatiation exception
      if (PLMClient != null)
        return true;
      return false;
    }

    /// <summary>
    /// Connect to PLM
    /// </summary>
    /// <param name="clientAppID">ClientAppID</param>
    /// <param name="versionRegistered">Out-Parameter: True if the version is registered</param>
    /// <returns>bool</returns>
    public bool Connect(int clientAppID, out bool versionRegistered)
    {
      // Starts as true; only the single COM error code checked below turns it false, so other
      // failures still report the version as registered.
      versionRegistered = true;
      ESPMPLMClientError _retValue = ESPMPLMClientError.Error;
      // Refuses a second Connect while a client ID is held, so Disconnect must come first, and
      // rejects non-positive IDs; Connect(0, ...) returns false without touching the COM layer.
      if (_ClientAppID != 0 || clientAppID <= 0)
        return false;
      try
      {
        // Each step below runs only if the previous one returned OK, so the first failing call
        // skips the rest and its code becomes the result.
        _Session = (ISeeSessionManager)new TSeeSPMPLMClientClass();
        if (_Session != null)
        {
          _Session.SetClientAppID(clientAppID);
          _retValue = ESPMPLMClientError.OK;
        }

        if (_retValue == ESPMPLMClientError.OK)
          _retValue = _Session.GetPLMBObjectsManager(out _PLMObjectManager);
        if (_retValue == ESPMPLMClientError.OK)
          _retValue = _Session.GetCMManager(out _ChangeManager);

        // The client ID is stored only when both managers were obtained, so after a failure the
        // guard above still lets a retry through.
        if (_retValue == ESPMPLMClientError.OK)
          _ClientAppID = clientAppID;
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        _retValue = ESPMPLMClientError.Error;
        // This one error code is the only case that clears versionRegistered, letting callers tell
        // it apart from other COM failures.
        if (e.ErrorCode == unchecked((int)0x80040154))
          versionRegistered = false;
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      // An OK code alone is not enough; a null manager from an OK call still counts as failure.
      if (_PLMObjectManager != null && _ChangeManager != null && _retValue == ESPMPLMClientError.OK)
        return true;

      return false;
    }

    /// <summary>
    /// ExecuteEQLQuery
    /// </summary>
    /// <param name="eqlQuery">Query to execute</param>
    /// <param name="domain">EQLdomain</param>
    /// <param name="eqlData">ResultData of the EQL-Query</param>
    /// <returns>bool</returns>
    public bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlData)
    {
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      eqlData = "";
      // _PLMObjectManager is null before a connect or login obtains it and after Disconnect; in
      // that case eqlData stays an empty string and false is returned.
      if (_PLMObjectManager != null)
      {
        try
        {
          _retValue = _PLMObjectManager.ExecuteEQLQuery(eqlQuery, domain, out eqlData);
        }
        catch (System.Exception)
        {
          _retValue = ESPMPLMClientError.Error;
        }
      }
      else
        return false;

      if (_retValue == ESPMPLMClientError.OK)
        return true;

      return false;
    }

    /// <summary>
    /// Whether work order is currently in use
    /// </summary>
    /// <param name="woIdentifier">work order identifier</param>
    /// <param name="isInUse">true if WO is in use, false otherwise</param>
    /// <returns>bool</returns>
    public bool IsWorkOrderInUse(string woIdentifier, out bool isInUse)
    {
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      // Defaults to true, so a caller reading only isInUse treats the work order as in use when
      // the change manager is missing.
      isInUse = true;
      if (_ChangeManager != null)
      {
        try
        {
          _retValue = _ChangeManager.IsWOInUse(woIdentifier, out isInUse);
        }
        catch (System.Exception)
        {
          _retValue = ESPMPLMClientError.Error;
        }
      }
      else
        return false;

      if (_retValue == ESPMPLMClientError.OK)
        return true;

      return false;
    }

    /// <summary>
    /// Demote Work Order 
    /// </summary>
    /// <param name="woIdentifier">work order identifier</param>
    /// <returns>bool -- successful</returns>
    public bool DemoteWorkOrder(string woIdentifier)
    {
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      // Like the other work-order calls, returns false instead of throwing when no change manager
      // is held, and turns exceptions from the COM call into false.
      if (_ChangeManager != null)
      {
        try
        {
          _retValue = _ChangeManager.DemoteWorkOrder(woIdentifier);
        }
        catch (System.Exception)
        {
          _retValue = ESPMPLMClientError.Error;
        }
      }
      else
        return false;

      if (_retValue == ESPMPLMClientError.OK)
        return true;

      return false;
    }
    /// <summary>
    /// Promote Work Order
    /// </summary>
    /// <param name="woIdentifier">work order identifier</param>
    /// <returns>bool -- successful</returns>
    public bool PromoteWorkOrder(string woIdentifier)
    {
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      if (_ChangeManager != null)
      {
        try
        {
          _retValue = _ChangeManager.PromoteWorkOrder(woIdentifier);
        }
        catch (System.Exception)
        {
          _retValue = ESPMPLMClientError.Error;
        }
      }
      else
        return false;

      if (_retValue == ESPMPLMClientError.OK)
        return true;

      return false;
    }

    /// <summary>
    /// Disconnect From PLM
    /// </summary>
    /// <returns>bool</returns>
    public bool Disconnect()
    {
      // With no session there is nothing to log out of; after a successful Disconnect a second
      // call returns false.
      if (_Session == null)
        return false;
      ESPMPLMClientError _retValue;
      try
      {
        _retValue = _Session.Logout();
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      // State is cleared only when Logout returns OK; if it fails or throws, the session, managers
      // and client ID are kept, so Connect keeps refusing until a Disconnect succeeds.
      if (_retValue == ESPMPLMClientError.OK)
      {
        _Session = null;
        _ClientAppID = 0;
        _ChangeManager = null;
        _PLMObjectManager = null;
        _plmXmlManager = null;
        _plmExportManager = null;
      }
      if (_retValue == ESPMPLMClientError.OK)
        return true;
      return false;
    }

    // Non interface methods (to be called explicitly)
    public bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered)
    {
      // Logs in with empty user name and password strings and otherwise behaves as LoginToASEx.
      return LoginToASEx(appType, appName, string.Empty, string.Empty, out clientAppID, out versionRegistered );
    }

    /// <summary>
    /// Unlike Connect, this does not check for an existing client ID: _Session is replaced and the
    /// client ID comes back from Login rather than being supplied.
    /// </summary>
    public bool LoginToASEx(int appType, string appName, string userName, string userPassword, out int clientAppID, out bool versionRegistered)
    {
      // Out values start as 0 and true so they are defined even when the COM object cannot be
      // created.
      clientAppID = 0;
      versionRegistered = true;
      ESPMPLMClientError _retValue = ESPMPLMClientError.Error;
      try
      {
        _Session = (ISeeSessionManager)new TSeeSPMPLMClientClass();
        if (_Session != null)
        {
          string userID;
          // Login returns the client application ID through clientAppID; the user ID it also
          // returns is not used.
          _retValue = _Session.Login(out clientAppID, appType, appName, userName, userPassword, out userID);
        }

        // Manager retrieval mirrors Connect: each call runs only after the previous one returned
        // OK.
        if (_retValue == ESPMPLMClientError.OK)
          _retValue = _Session.GetPLMBObjectsManager(out _PLMObjectManager);
        if (_retValue == ESPMPLMClientError.OK)
          _retValue = _Session.GetCMManager(out _ChangeManager);


        if (_retValue == ESPMPLMClientError.OK)
          _ClientAppID = clientAppID;
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        _retValue = ESPMPLMClientError.Error;
        // The same registration check as in Connect.
        if (e.ErrorCode == unchecked((int)0x80040154))
          versionRegistered = false;
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      if (_PLMObjectManager != null && _ChangeManager != null && _retValue == ESPMPLMClientError.OK)
        return true;

      return false;
    }

    /// <summary>
    /// LogoutFromAS
    /// </summary>
    /// <returns></returns>
    public bool LogoutFromAS()
    {
      // Logout here is the same operation as Disconnect, which logs out of the session and clears
      // all cached state.
      return Disconnect();
    }

    /// <summary>
    /// Fetch Log of TPLMErrorManager
    /// </summary>
    /// <returns></returns>
    public bool GetReportLog(int reportType, out string reportLog)
    {
      reportLog = string.Empty;
      if (_Session == null)
        return false;
      try
      {
        TPLMErrorManager slErrorManager = null;
        // If the error manager cannot be obtained or comes back null, no log is read and the
        // method still returns true with an empty reportLog; only a failing GetReportLog call or
        // an exception yields false.
        if (_Session.GetErrorManager(out slErrorManager) == ESPMPLMClientError.OK)
        {
          if (slErrorManager != null)
          {
            if (slErrorManager.GetReportLog(out reportLog, reportType, true, true) != ESPMPLMClientError.OK)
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
    /// Activate work order
    /// </summary>
    /// <param name="woIdentifier">WO-Identifier</param>
    /// <returns></returns>
    public bool ActivateWO(string woIdentifier)
    {
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      // Needs the change manager from a connect or login; without it the method returns false.
      if (_ChangeManager == null)
        return false;
      try
      {
        _retValue = _ChangeManager.ActivateWO(woIdentifier);
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      return (_retValue == ESPMPLMClientError.OK);
    }

    /// <summary>
    /// Imports a CM from given xml data in the Shape of the CM-Xml-Schema
    /// </summary>
    /// <param name="cmXmldata">Xml-Data of the CM</param>
    /// <returns></returns>
    public bool ImportChangeManagement(string cmXmldata)
    {
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      // The XML manager is requested from the session only the first time and then reused; without
      // a session it stays null and the method returns false.
      if (_plmXmlManager == null && _Session != null)
        _retValue = _Session.GetPLM_XMLManager(out _plmXmlManager);
      if (_retValue != ESPMPLMClientError.OK || (_plmXmlManager == null))
        return false;

      try
      {
        // The second argument is fixed to false here, while ImportDeviceList forwards its
        // withPublish flag in that position.
        _retValue = _plmXmlManager.ImportChangeManagement(cmXmldata, false);
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      return (_retValue == ESPMPLMClientError.OK);
    }

    /// <summary>
    /// Imports a DL from given xml data in the Shape of the DL-Xml-Schema
    /// </summary>
    /// <param name="dlXmldata">Xml-Data of the DL</param>
    /// <param name="withPublish">Whether PublishingSupport should be triggered afterwards </param>
    /// <returns></returns>
    public bool ImportDeviceList(string dlXmldata, bool withPublish=true)
    {
      // withPublish defaults to true and is passed unchanged to ImportDL.
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      if (_plmXmlManager == null && _Session != null)
        _retValue = _Session.GetPLM_XMLManager(out _plmXmlManager);
      if (_retValue != ESPMPLMClientError.OK || (_plmXmlManager == null))
        return false;

      try
      {
        _retValue = _plmXmlManager.ImportDL(dlXmldata, withPublish);
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      return (_retValue == ESPMPLMClientError.OK);
    }

    /// <summary>
    /// Imports a PN_Connective_Device List from given xml data in the Shape of the ConnectiveDevice-Xml-Schema
    /// </summary>
    /// <param name="cdXmlData">Xml-Data of the Connective_Device List</param>
    /// <returns></returns>
    public bool ImportPNConnectiveDevices(string cdXmlData)
    {
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      // Shares the cached XML manager with the other import methods, so whichever import runs
      // first obtains it for all of them.
      if (_plmXmlManager == null && _Session != null)
        _retValue = _Session.GetPLM_XMLManager(out _plmXmlManager);
      if (_retValue != ESPMPLMClientError.OK || (_plmXmlManager == null))
        return false;

      try
      {
        _retValue = _plmXmlManager.ImportPNConnectiveDevices(cdXmlData);
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      return (_retValue == ESPMPLMClientError.OK);
    }

    /// <summary>
    /// Exports Metacommands for EQL-Queries
    /// </summary>
    /// <param name="objectsMetacommandsXml">Xml-Data of the Metacommands</param>
    /// <returns></returns>
    public bool ExportAllEQLObjectsMetacommands(out string objectsMetacommandsXml)
    {
      objectsMetacommandsXml = string.Empty;
      ESPMPLMClientError _retValue = ESPMPLMClientError.OK;
      // The export manager is fetched and cached the same way as the XML manager.
      if (_plmExportManager == null && _Session != null)
        _retValue = _Session.GetPLMExportManager(out _plmExportManager);
      if (_retValue != ESPMPLMClientError.OK || (_plmExportManager == null))
        return false;

      try
      {
        // objectsMetacommandsXml stays empty when no manager could be obtained; an error code or
        // exception from the export makes the method return false.
        _retValue = _plmExportManager.ExportAllEQLObjectsMetacommands(out objectsMetacommandsXml);
      }
      catch (System.Exception)
      {
        _retValue = ESPMPLMClientError.Error;
      }
      return (_retValue == ESPMPLMClientError.OK);
    }

    #endregion
  }
}
