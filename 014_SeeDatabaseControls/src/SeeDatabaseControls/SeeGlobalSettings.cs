/*
 * Holds one process-wide flag, initially false, that the equipment dialog sets and the editor
 * reads.
 */
namespace SeeDatabaseControls
{
  internal static class SeeGlobalSettings
  {
    static SeeGlobalSettings()
    {
      isZallanex = false;
    }

    public static bool ZallanexVersion
    {
      get { return isZallanex; }
      set { isZallanex = value; }
    }

    public static bool isZallanex;
  }
}
