/*
 * Reads name, version, patch and build through a VersionInfoHandler; both shorter overloads end in
 * the five-value one, and the ref form simply overwrites its caller's strings with the results.
 */
using System;

namespace SeeCommon.BusinessVersionInfoEx
{
    /// <summary>
    /// Reads the product name and revisions from a Business_Version_Info.xml file. The values are
    /// trusted only when the file's signature matches its computed checksum; otherwise the file is
    /// reported as corrupted.
    /// </summary>
    public class BusinessVersionInfo : IBusinessVersionInfo
    {
        public void GetInformation(string Path, ref string ProductName, ref string ProductVersion, ref string ProductBuild)
        {
            this.GetVersionInformations(Path, out ProductName, out ProductVersion, out ProductBuild);
        }

        public void GetVersionInformations(string path, out string productName, out string productVersion, out string productBuild)
        {
            string productPatch;
            // The patch is read but dropped by this overload.
            this.GetVersionInformations(path, out productName, out productVersion, out productPatch, out productBuild);
        }

        public void GetVersionInformations(string path, out string productName, out string productVersion, out string productPatch, out string productBuild)
        {
            VersionInfoHandler versionHandler = new VersionInfoHandler(true);

            // The out values start empty and are only replaced after the signature check passes.
            productName = productVersion = productPatch = productBuild = String.Empty;

            versionHandler.Load(path);

            // On a mismatch the caller gets no values, only a plain Exception, so every overload
            // throws it too and callers must catch it.
            if (versionHandler.ComputeCheckSum() == versionHandler.Signature)
            {
                productName = versionHandler.Name;
                productVersion = versionHandler.Version;
                productPatch = versionHandler.Patch;
                productBuild = versionHandler.Build;
            }
            else
            {
                throw new Exception("Business_Version_Info.xml file is corrupted");
            }
        }
    }
}
