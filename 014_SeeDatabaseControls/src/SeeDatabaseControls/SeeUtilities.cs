using Microsoft.Win32;

namespace SeeDatabaseControls
{
    public static class SeeUtilities
    {
        /// <summary>
        /// A string value under HKEY_CURRENT_USER (where the code keeps its settings) (e.g. "SOFTWARE\\...\\Folders", "ProjectPath"),
        /// or "" when the key or the value is missing.
        /// </summary>
        public static string GetRegistryKey(string keyPath, string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                if (key == null) return "";
                object value = key.GetValue(valueName);
                return value == null ? "" : value.ToString();
            }
        }
    }
}
