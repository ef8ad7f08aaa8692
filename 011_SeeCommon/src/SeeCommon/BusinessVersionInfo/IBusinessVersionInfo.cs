/*
 * Reads product name, version, patch and build from the given path into four out strings.
 */
namespace SeeCommon.BusinessVersionInfo
{
    public interface IBusinessVersionInfo
    {
        void GetVersionInformations(string path, out string productName, out string productVersion, out string productPatch, out string productBuild);
    }
}
