namespace System.Reflection
{
  /// <summary>
  /// Applies only to assemblies; the build time string is stored as given and never parsed or
  /// checked here.
  /// </summary>
  [AttributeUsage(System.AttributeTargets.Assembly)]
  /// <summary>
  /// Internal Class used to obtain assembly meta-data
  /// </summary>
  class AssemblyBuildTime : Attribute
  {
    /// <summary>
    /// Holds the raw constructor argument unchanged; null stays null.
    /// </summary>
    private string _bulidTime;

    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="BuildTime">Assembly build time static attribute</param>
    public AssemblyBuildTime(string BuildTime)
    {
      _bulidTime = BuildTime;
    }

    /// <summary>
    /// Assembly build time property
    /// </summary>
    public string BuildTime
    {
      get { return _bulidTime; }
    }
  }
}
