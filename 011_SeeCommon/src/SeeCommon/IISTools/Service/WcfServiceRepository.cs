/*
 * Specializes ServiceRepository for WCF services: addresses get an extra trailing SvcName segment,
 * and updates that keep settings also keep one file under bin.
 */
using SeeCommon.IISTools.Files;
using SeeCommon.IISTools.IIS;
using System;
using System.Collections.Generic;
using DevExpress.Mvvm.DataAnnotations;

namespace SeeCommon.IISTools.Service
{
    public sealed class WcfServiceRepository : ServiceRepository
    {
        /// <summary>
        /// File name, kept during settings-preserving updates at its place under the service
        /// folder's bin directory.
        /// </summary>
        private const string ProtectionXml = "SeeStencil4.xml";

        public WcfServiceRepository(IFilesManager filesManager, IServiceItemFactory serviceItemFactory)
            : base(filesManager, serviceItemFactory)
        {
            SvcName = string.Empty;
        }

        /// <summary>
        /// In the IIS deployment this is the last part of the service URL.
        /// </summary>
        public string SvcName
        {
            get;
            set;
        }

        protected override string ComputeApplicationURL(string appPath, IISBindingInfo bindingInfo)
        {
            // SvcName is appended even when the base returns an empty address, which gives "/"
            // followed by the name.
            return base.ComputeApplicationURL(appPath, bindingInfo) + "/" + SvcName;
        }

        public override void UpdateService(IServiceItem service, bool preserveSettings)
        {
            HashSet<string> exceptions = null;
            if (preserveSettings)
            {
                exceptions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                exceptions.Add("Web.config");
                // Also matched ignoring case; RepairService reaches this override as well, because
                // its call to UpdateService is virtual.
                exceptions.Add(@"bin\" + ProtectionXml);
            }
            _filesManager.UpdateFolder(service.FolderName, exceptions, true);
        }
    }
}
