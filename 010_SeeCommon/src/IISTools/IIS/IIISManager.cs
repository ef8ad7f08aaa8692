/*
 * Declares IIS management over websites, application pools and applications, together with the
 * enums that the service code shares. Websites are addressed by a long website ID. Pools and
 * applications are addressed by an application's physical path, so a caller that holds only a path
 * can reach its pool without knowing the pool's name. CreateWebsite returns the ID that every
 * other website method takes.
 */
using System.Collections.Generic;

namespace SeeCommon.IISTools.IIS
{
    /// <summary>
    /// Names IIS features; many of them appear twice, once as the feature and once as a matching
    /// Binaries entry.
    /// </summary>
    public enum IISComponent
    {
	    AnonymousAuthentication,
        AnonymousAuthenticationBinaries,
        ASP,
        ASPBinaries,
        ASPNET,
        BasicAuthentication,
        BasicAuthenticationBinaries,
        Caching,
        CachingBase,
        CachingBaseBinaries,
        CGI,
        CGIBinaries,
        CompressionBinaries,
        CoreWebEngine,
        CustomLogging,
        CustomLoggingBinaries,
        DefaultDocument,
        DefaultDocumentBinaries,
        DirectoryBrowse,
        DirectoryBrowseBinaries,
        FastCgi,
        FastCgiBinaries,
        HttpCache,
        HttpCacheBinaries,
        HttpCompressionStatic,
        HttpCompressionStaticBinaries,
        HttpErrors,
        HttpErrorsBinaries,
        HttpLogging,
        HttpLoggingBinaries,
        HttpProtocol,
        HttpProtocolBinaries,
        HttpTracing,
        HttpTracingBinaries,
        ISAPIExtensions,
        ISAPIExtensionsBinaries,
        ISAPIFilter,
        ISAPIFilterBinaries,
        LoggingLibraries,
        ManagementConsole,
        ManagementScriptingTools,
        NetFxEnvironment,
        NetFxExtensibility,
        ODBCLogging,
        ODBCLoggingBinaries,
        PowerShellProvider,
        ProcessModel,
        ProcessModelLibraries,
        RequestFiltering,
        RequestFilteringBinaries,
        RequestMonitor,
        RequestMonitorBinaries,
        SharedLibraries,
        StaticContent,
        StaticContentBinaries,          
        W3SVC,
        WASConfigurationAPI,
        WindowsAuthentication,
        WindowsAuthenticationBinaries
    }

    /// <summary>
    /// Implicit values run from Starting at 0 to NoConnection at 5. Inserting a member shifts every
    /// later value, which matters wherever states are stored or passed as numbers.
    /// </summary>
    public enum IISObjectState
    {
        Starting,
        Started,
        Stopping,
        Stopped,
        Unknown, // required by remote scenario
        NoConnection
    }

    public enum AspNetVersion
    {
        v20,
        v40
    }

    /// <summary>
    /// Authentication modes set on a website or an application. It is distinct from the database
    /// AuthenticationType in SeeCommon.DatabaseCreation.ViewModels.Abstract.
    /// </summary>
    public enum AuthenticationType
    {
        Anonymous,
        Basic,
        Windows
    }


    public interface IIISManager
    {
        #region Read Only methods
        /// <summary>
        /// The nullable result allows an answer of no state at all, separate from the Unknown and
        /// NoConnection values.
        /// </summary>
        IISObjectState? GetApplicationState(string applicationPhysicalPath);

        IISObjectState? GetWebsiteState(long websiteID);

        List<IISWebsiteInfo> GetWebsitesList();

        IISWebsiteInfo GetWebsiteInfo(long websiteID);

        List<string> GetConnectedApplicationsNames(string applicationPhysicalPath);

        #endregion

        #region Website create/update methods

        void StartWebsite(long websiteID);

        void StopWebsite(long websiteID);

        void RestartWebsite(long websiteID);

        #endregion

        #region Application pool create/update methods

        void StartApplicationPool(string applicationPhysicalPath);

        void StopApplicationPool(string applicationPhysicalPath);
        
        void RecycleApplicationPool(string applicationPhysicalPath);
        
        #endregion

        #region Application create/update/remove methods

        void AddApplicationToWebsite(long websiteID, string applicationPhysicalPath);

        void DeleteApplicationFromWebsite(long websiteID, string applicationPhysicalPath);

        #endregion

        #region Website Settings create/update methods

        /// <summary>
        /// Binds the new site to an IP address and port, with a certificate store name and hash for
        /// a certificate binding. It returns the site ID that the other website methods use.
        /// </summary>
        long CreateWebsite(string siteName, string physicalPath, string IPAddress, int portNumber,
                           string certificateStoreName, byte[] certificateHash);

        void SetWebsiteAuthenticationType(long websiteID, AuthenticationType authenticationType);

        /// <summary>
        /// Unlike SetWebsiteAuthenticationType, this targets one application, identified by its
        /// physical path within the given website.
        /// </summary>
        void SetApplicationAuthenticationType(long websiteID, string applicationPhysicalPath, AuthenticationType authenticationType);

        /// <summary>
        /// Switches the SSL requirement on or off for the whole website.
        /// </summary>
        void SetSSLRequirement(long websiteID, bool enableSSL);
        
        #endregion
    }
}
