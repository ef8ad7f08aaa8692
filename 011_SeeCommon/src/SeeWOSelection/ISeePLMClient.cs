using System;

namespace SeeWOSelection
{
    /// <summary>
    /// Represents the SeeSPMPLM API which interacts with SeeSPMPLM database.
    /// </summary>
    public interface ISeeSPMPLMClient : IPlmWorkOrderService
    {
        /// <summary>
        /// Determines whether SeeSPMPLM Api Client is installed properly.
        /// </summary>
        /// <returns>true if SeeSPMPLM Api Client is installed properly; otherwise false.</returns>
        bool IsVersionInstalled();

        /// <summary>
        /// Logins to the Access server using parameters passes to the method.
        /// </summary>
        /// <param name="appType">Type of the application requesting Login. Supported values: 
        /// ePLMCA_P4 ==0, ePLMCA_Refine == 1, ePLMCA_Forecast==2, ePLMCA_Fido == 4, 
        /// ePLMCA_Studio == 8 , ePLMCA_RAM == 13.
        /// </param>
        /// <param name="appName">The application name. This parameter is used only for logging purposes.</param>
        /// <param name="clientAppID">The id of the client application.</param>
        /// <param name="versionRegistered">Returns the registered version of the api.</param>
        /// <returns>true if Login was successful; otherwise false.</returns>
        bool LoginToAS(int appType, string appName, out int clientAppID, out bool versionRegistered);

        /// <summary>
        /// Logs out from the Access Server.
        /// </summary>
        /// <returns>true if the Logoff operation was successful; otherwise false.</returns>
        bool LogoutFromAS();

        /// <summary>
        /// Imports Change Managementdata from an XML Document
        /// </summary>
        /// <param name="cmXmldata">Xml representation</param>
        /// <returns></returns>
        bool ImportChangeManagement(string cmXmldata);

        /// <summary>
        /// Imports Device List data from an XML Document
        /// </summary>
        /// <param name="dlXmldata">Xml representation</param>
        /// <param name="withPublish">withPublish</param>
        /// <returns></returns>
        bool ImportDeviceList(string dlXmldata, bool withPublish = true);

        /// <summary>
        /// Imports PN Connective Devices data from an XML Document
        /// </summary>
        /// <param name="cdXmlData">Xml representation</param>
        /// <returns></returns>
        bool ImportPNConnectiveDevices(string cdXmlData);

    }

    /// <summary>
    /// Exposes APIs to retrieve and manage Work Orders.
    /// </summary>
    public interface IPlmWorkOrderService
    {
        /// <summary>
        /// Connects to the AS and get the work order list
        /// </summary>
        /// <param name="clientAppID">Client application Id.</param>
        /// <param name="versionRegistered">Api registered version.</param>
        /// <returns>true if the Connect operation was successful; otherwise false.</returns>
        bool Connect(int clientAppID, out bool versionRegistered);

        /// <summary>
        /// Disconnects from the AS.
        /// </summary>
        /// <returns>true if the Disonnect operation was successful; otherwise false.</returns>
        bool Disconnect();

        /// <summary>
        /// Executes the EQL query for the Metadata.
        /// </summary>
        /// <param name="eqlQuery">The eql query string.</param>
        /// <param name="domain">The query passed domain.</param>
        /// <param name="eqlQueryResult">Out parameter contains query result.</param>
        /// <returns>true if the execute operation was successful; otherwise false.</returns>
        bool ExecuteEQLQuery(string eqlQuery, SeeSPMPLMDomain domain, out string eqlQueryResult);

        /// <summary>
        /// Determines whether work order is currently in use.
        /// </summary>
        /// <param name="woIdentifier">The work order identifier.</param>
        /// <param name="isInUse">Out parameter indicate work order is in use status.</param>
        /// <returns>true if work order currently used; otherwise false.</returns>
        bool IsWorkOrderInUse(string woIdentifier, out bool isInUse);

        /// <summary>
        ///  Promotes the work order.
        /// </summary>
        /// <param name="woIdentifier">Work order identifier</param>
        /// <returns>true if the Promote Work Order operation was successful; otherwise false.</returns>
        bool PromoteWorkOrder(string woIdentifier);

        /// <summary>
        ///  Demotes the work order.
        /// </summary>
        /// <param name="woIdentifier">Work order identifier.</param>
        /// <returns>true if the Demote Work Order operation was successful; otherwise false.</returns>
        bool DemoteWorkOrder(string woIdentifier);
    }
}
