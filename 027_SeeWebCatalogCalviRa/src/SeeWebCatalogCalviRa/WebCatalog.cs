/*
 * Exposes the catalog downloads as public static entry points whose string parameters are
 * marshaled as null-terminated UTF-16 strings for interop callers. Each download method forwards
 * its arguments to WebService and returns that call's result code unchanged. The equipment-only
 * and combined calls share one WebService method and differ only in the symbol path, which the
 * equipment-only call passes as null.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace SeeWebCatalogCalviRa
{
    public static class WebCatalog
    {
        /// <summary>
        /// Downloads the equipments from the web catalog passing access, interface language and equipment xml file path
        /// </summary>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <param name="webInterfaceLanguage"></param>
        /// <param name="xmlFilePath"></param>
        /// <returns>the result code of the web service</returns>
        public static int GetEquipments([MarshalAs(UnmanagedType.LPWStr)] string login, [MarshalAs(UnmanagedType.LPWStr)] string password, int webInterfaceLanguage, [MarshalAs(UnmanagedType.LPWStr)] string xmlFilePath)
        {
            return WebService.StartWebCatalogEquipments(login, password, webInterfaceLanguage, xmlFilePath, null);
        }

        public static int GetEquipmentsAndSymbols([MarshalAs(UnmanagedType.LPWStr)] string login, [MarshalAs(UnmanagedType.LPWStr)] string password, int webInterfaceLanguage, [MarshalAs(UnmanagedType.LPWStr)] string xmlFilePathForEquipments, [MarshalAs(UnmanagedType.LPWStr)] string xmlFilePathForSymbols)
        {
            return WebService.StartWebCatalogEquipments(login, password, webInterfaceLanguage, xmlFilePathForEquipments, xmlFilePathForSymbols);
        }

        public static int GetSymbols([MarshalAs(UnmanagedType.LPWStr)] string login, [MarshalAs(UnmanagedType.LPWStr)] string password, int webInterfaceLanguage, [MarshalAs(UnmanagedType.LPWStr)] string xmlFilePathForSymbols)
        {
            return WebService.StartWebCatalogSymbols(login, password, webInterfaceLanguage, xmlFilePathForSymbols);
        }

        /// <summary>
        /// The folder is stored in a static property of WebService, so it is shared by every later
        /// call in the process until it is set again.
        /// </summary>
        public static void SetConfigFolder([MarshalAs(UnmanagedType.LPWStr)] string configFolderPath)
        {
            WebService.MapFolder = configFolderPath;
        }
    }
}
