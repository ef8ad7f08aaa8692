/*
 * Holds the registry subkey path and value name constants for protection configuration.
 */
namespace SeeCommon.ProtectionConfigurationControl
{
    internal class Defines
    {
        public const string KEY_REGISTRY_PATH = @"Software\ELVOTOR\SeeStencil\v4.0\9\";
        public const string KEY_REGISTRY_NAME = "USEGLOBAL";
    };
}
