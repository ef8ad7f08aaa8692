using SeeProductsFinder.Properties;

namespace SeeProductsFinder
{
  /// <summary>
  /// Settings interface implementation
  /// </summary>
  class Settings : ISettings
  {
    /// <summary>
    /// Path to products finder configuration file path inside repository
    /// </summary>
    public string ConfigurationFilePath
    {
      get 
      {
        // Path relative to the common application data folder, appended directly to it, so it must
        // begin with a separator.
        return Properties.Settings.Default.ConfigurationFilePath;
      }
      set
      {
        // Changes only the in-memory setting; nothing here saves it.
        Properties.Settings.Default.ConfigurationFilePath = value;
      }
    }
  }
}
