/*
 * Internal contract with a Read call and three read-only key strings: update, package and product.
 */
namespace SeeCommon.IISTools.Files
{
    internal interface IAssemblyInfoFile
    {
        void Read();

        string UpdateKey { get; }

        string PackageKey { get; }

        string ProductKey { get; }
    }
}
