/*
 * Declares log levels from fatal to trace, and the log rotation modes.
 */
namespace SeeCommon.SeeLogSettingsCtrl
{
	public enum ElogLevel
	{
		eFatal,
		eError,
		eWarning,
		eInformation,
		eDebug,
		eTrace
	};

	public enum ElogRotation
	{
		Disable,
		BySize,
		ByDays
	};
}
