/*
 * Declares one call that returns a path's product name, version, patch and build as out strings.
 */
namespace SeeCommon.BusinessVersionInfo
{
    public interface IBusinessVersionInfo
    {
        void GetVersionInformations(string path, out string productName, out string productVersion, out string productPatch, out string productBuild);
    }
}
