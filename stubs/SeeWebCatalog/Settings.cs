// Stand-in for the web catalogue component's Settings: the catalogue server address, kept in the
// registry (HKCU\Software\SeeWebCatalog, value DatabaseServerURI). Here the address is the path or
// file URI of the stand-in's catalogue file.
using Microsoft.Win32;

namespace SeeWebCatalog
{
    public class Settings
    {
        public const string RegistryKey = @"Software\SeeWebCatalog";

        public string DatabaseServerURI { get; set; } = string.Empty;

        public void Load()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKey))
            {
                DatabaseServerURI = key?.GetValue("DatabaseServerURI") as string ?? string.Empty;
            }
        }
    }
}
