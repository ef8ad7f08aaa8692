/*
 * Holds the HKLM registry key path and value name for the global-use flag.
 */
namespace SeeCommon.ProtectionSettingsCtrl
{
    class Defines
    {
        public const string KEY_REGISTRY_PATH = @"Software\ELVOTOR\SeeStencil\v4.0\9\"; // HKLM
        public const string KEY_REGISTRY_NAME = "USEGLOBAL";
    }
}
