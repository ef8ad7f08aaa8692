using System.IO;

namespace SolneVik
{
    public static class SeeFileUtility
    {
        /// <summary>
        /// True when the file exists and carries the read-only attribute.
        /// </summary>
        public static bool IsReadOnlyFile(string _filePath)
        {
            if (string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
                return false;
            return (File.GetAttributes(_filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }
    }
}
