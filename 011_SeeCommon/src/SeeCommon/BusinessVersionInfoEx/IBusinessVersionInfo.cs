/*
 * Declared without an access modifier, so it is internal. It reads version details from a path,
 * with one overload that omits the patch.
 */
namespace SeeCommon.BusinessVersionInfoEx
{
    interface IBusinessVersionInfo
    {
        void GetVersionInformations(string path, out string productName, out string productVersion, out string productBuild);
        void GetVersionInformations(string path, out string productName, out string productVersion, out string productPatch, out string productBuild);
    }
}
