namespace SeeProductsFinder
{
  /// <summary>
  /// Result of a products finder call. eOK is 0, as the native callers of SeeNativeManagedExchange
  /// get the value as an integer.
  /// </summary>
  public enum EResult
  {
    eOK = 0,
    eUndefined,
    eConfigurationFileMissing,
    eXsdValidationFailed,
    eProductNotFoundInConfigFile,
    eProductNotFoundInRegistry
  }
}
