using System;
using VersionInfoTools;


namespace SeeCommon.BusinessVersionInfo
{
    public class BusinessVersionInfo : IBusinessVersionInfo
    {
        /// <summary>
        /// Get name and software versions from xml file
        /// </summary>
        /// <param name="Path">full path and filename of xml file</param>
        /// <param name="ProductName">retrieved product name from xml file</param>
        /// <param name="ProductVersion">retrieved product version from xml file</param>
        /// <param name="ProductPatch">retrieved product patch from xml file</param>
        /// <param name="ProductBuild">retrieved product build from xml file</param>
        public void GetInformation( string Path, ref string ProductName, ref string ProductVersion, ref string ProductPatch, ref string ProductBuild )
        {
            // The ref arguments are overwritten in every case, and on a checksum mismatch they are
            // left empty before the exception.
            this.GetVersionInformations( Path, out ProductName, out ProductVersion, out ProductPatch, out ProductBuild );
        }


        /// <summary>
        /// Get name and software versions from xml file
        /// </summary>
        /// <param name="path">full path and filename of xml file</param>
        /// <param name="productName">retrieved product name from xml file</param>
        /// <param name="productVersion">retrieved product version from xml file</param>
        /// <param name="productPatch">retrieved product patch from xml file</param>
        /// <param name="productBuild">retrieved product build from xml file</param>
        public  void GetVersionInformations( String path, out String productName, out String productVersion, out String productPatch, out String productBuild )
        {
            // The file contents are trusted only when the computed checksum equals the stored
            // signature.
            VersionInfoHandler versionHandler = new VersionInfoHandler( true );

            // Empty strings are set first so that every out parameter is assigned before Load can
            // throw.
            productName = productVersion = productPatch = productBuild = String.Empty;


            versionHandler.Load( path );

            if ( versionHandler.ComputeCheckSum() == versionHandler.Signature )
            {
                // name and revisions
                productName = versionHandler.Name;
                productVersion = versionHandler.Version;
                productPatch = versionHandler.Patch;
                productBuild = versionHandler.Build;
            }
            else
            {
                // Any edit to the file without re-signing ends up here.
                throw new Exception( "Version.xml file is corrupted" );
            }
        }
    }
}
