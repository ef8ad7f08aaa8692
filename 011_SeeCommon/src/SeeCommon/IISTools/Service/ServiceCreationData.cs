/*
 * Input to ServiceRepository.CreateService. ServiceName becomes the folder under the root,
 * CreationMode chooses which of the two groups below is read, and the flags decide whether a
 * folder copy and an IIS application are made.
 */
namespace SeeCommon.IISTools.Service
{
    public class ServiceCreationData
    {
        public bool CreateServiceFolder { get; set; }
        public ServiceCreationMode CreationMode { get; set; }
        public bool ConfigureAfterCreate { get; set; }
        public bool CreateIISApplication { get; set; }
        public string ServiceName { get; set; }

        //for existing site
        public long SelectedWebsiteID { get; set; }
        
        //for new website
        public string WebsiteName { get; set; }
        /// <summary>
        /// Read only in CreateNewWebSite mode; it and the fields down to CertificateHash go to
        /// IISManager.CreateWebsite.
        /// </summary>
        public string WebsitePhysicalPath { get; set; }
        public string IPAddress { get; set; }
        public int PortNumber { get; set; }
        public string CertificateStoreName { get; set; }
        public byte[] CertificateHash { get; set; }
    }
}
