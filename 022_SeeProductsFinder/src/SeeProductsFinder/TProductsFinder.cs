namespace SeeProductsFinder
{
  /// <summary>
  /// Products finder service implementation
  /// </summary>
  class TProductsFinder : IProductsFinder
  {
    private IFinderManager m_finderManager;

    /// <summary>
    /// Class constructor; the catalogue is loaded and validated here
    /// </summary>
    public TProductsFinder()
    {
      m_finderManager = new TFinderManager();
    }

    /// <summary>
    /// Get the installation parameters of the products matching the search criteria
    /// </summary>
    public EResult GetInfo3(string A_strFamily, string A_strProductVersion, ECPUArchitecture A_eArchitecture, EProdNumberComparison A_eProdNumberComparison,
                            ref string A_strResultXml, string A_ProductNumber = null)
    {
      return m_finderManager.GetInstallationParameters(A_strFamily, A_strProductVersion, A_eArchitecture, A_eProdNumberComparison, ref A_strResultXml, A_ProductNumber);
    }
  }
}
