/*
 * Exercises the IIS tools end to end against a throwaway root folder in the temp directory.
 * MakeRoot lays down the template folder with a bin folder, a minimal web.config and an assembly
 * XML that carries a package key. The single test creates a service instance from that template,
 * then drives the repository and the IIS manager proxy through listing, pool control, update and
 * deletion. WriteAssemblyXml is called again mid-test to change the template's package key, which
 * turns the instance's status to needing an update.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Web.Administration;
using SeeCommon.IISTools.Files;
using SeeCommon.IISTools.IIS;
using SeeCommon.IISTools.Service;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// IIS tools job, under the web service manager's view model (whose message boxes are WPF): a
    /// service instance is created from the root folder's _default template with a new https site,
    /// listed, stopped/started/recycled through the IIS manager proxy, updated after the template
    /// changes, and deleted.
    /// </summary>
    public class IisToolsTests
    {
        /// <summary>
        /// Returns a fresh root under the temp path, named with a GUID in N format (32 hex digits,
        /// no dashes) so repeated runs do not share a folder; the caller owns the folder and must
        /// delete it.
        /// </summary>
        internal static string MakeRoot(string packageKey)
        {
            string root = Path.Combine(Path.GetTempPath(), "iisroot_" + Guid.NewGuid().ToString("N"));
            string template = Path.Combine(root, FilesDefines.DefaultFolderName);
            // CreateDirectory builds every missing parent, so this one call also creates the root
            // and the template folder.
            Directory.CreateDirectory(Path.Combine(template, FilesDefines.BinFolderName));
            File.WriteAllText(Path.Combine(template, FilesDefines.WebConfig), "<configuration />");
            WriteAssemblyXml(template, packageKey);
            return root;
        }

        /// <summary>
        /// Writes or overwrites the assembly XML in the given folder; the update and product keys
        /// stay fixed, so two folders written by it differ only in PACKAGE_KEY.
        /// </summary>
        internal static void WriteAssemblyXml(string folder, string packageKey)
        {
            File.WriteAllText(Path.Combine(folder, FilesDefines.AssemblyXml),
                "<ELVOTOR_ASSEMBLY_UPDATE><INSTALLATION UPDATE_KEY=\"U1\" PACKAGE_KEY=\"" + packageKey + "\" PRODUCT_KEY=\"R1\" /></ELVOTOR_ASSEMBLY_UPDATE>");
        }

        [Fact]
        public void ServiceInstance_CreatedListedControlledUpdatedAndDeleted()
        {
            // Reset runs here and again in finally, bracketing the run whether or not an assertion
            // fails.
            ServerManager.Reset();
            string root = MakeRoot("P1");
            try
            {
                var repository = new ServiceRepository(new FilesManager(root), new ServiceItemFactory());
                var iis = new IISManagerProxy();
                // The returned path is the new service's folder, kept to check later that deletion
                // removes it.
                string folder = repository.CreateService(new ServiceCreationData
                {
                    ServiceName = "Svc1", CreateServiceFolder = true, CreateIISApplication = true,
                    CreationMode = ServiceCreationMode.CreateNewWebSite, WebsiteName = "Site1",
                    WebsitePhysicalPath = root, IPAddress = "*", PortNumber = 8443
                });
                Assert.True(File.Exists(Path.Combine(folder, FilesDefines.WebConfig)));

                IServiceItem item = repository.GetServicesList().Single();
                Assert.Equal("Svc1", item.FolderName);
                Assert.True(item.HasIISApplication);
                Assert.Equal(ServiceStatus.Ok, item.Status);
                // The address is checked by suffix only, so the host part before :8443 is not
                // pinned.
                Assert.EndsWith(":8443/Svc1", item.Address);

                // Pool control is keyed by the item's physical path, not by its name.
                iis.StopApplicationPool(item.PhysicalPath);
                Assert.Equal(IISObjectState.Stopped, iis.GetApplicationState(item.PhysicalPath));
                iis.StartApplicationPool(item.PhysicalPath);
                iis.RecycleApplicationPool(item.PhysicalPath);
                Assert.Equal(IISObjectState.Started, iis.GetApplicationState(item.PhysicalPath));

                // A newer package in the template: the instance needs an update, which copies the
                // template over it.
                WriteAssemblyXml(Path.Combine(root, FilesDefines.DefaultFolderName), "P2");
                // The list is read again so that the status reflects the changed template.
                item = repository.GetServicesList().Single();
                Assert.Equal(ServiceStatus.NeedsUpdate, item.Status);
                repository.UpdateService(item, false);
                Assert.Equal(ServiceStatus.Ok, repository.GetServicesList().Single().Status);

                // With true the IIS application goes too: the last assertion finds no application
                // of Site1 at the folder, while Site1 itself is still listed.
                repository.DeleteService(item, true);
                Assert.False(Directory.Exists(folder));
                Assert.Empty(repository.GetServicesList());
                Assert.Empty(iis.GetWebsitesList().Single(s => s.Name == "Site1").Applications.Where(a => a.PhysicalPath == folder));
            }
            finally
            {
                // The recursive delete removes the template and anything still left under root.
                Directory.Delete(root, true);
                ServerManager.Reset();
            }
        }
    }
}
