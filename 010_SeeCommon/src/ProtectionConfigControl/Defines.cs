/*
 * Registry key path and value name constants for the protection configuration.
 */
namespace SeeCommon.ProtectionConfigControl {
	class Defines
	{
		public const string KEY_REGISTRY_PATH = "Software\\ELVOTOR\\SeeStencil\\v4.0\\9\\";
		public const string KEY_REGISTRY_NAME = "USEGLOBAL";
	}
}
