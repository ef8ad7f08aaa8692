/*
 * Declares the search TProductsFinder.GetInfo3 forwards to, which fills a ref string with result
 * XML and returns an EResult, plus two XML getters.
 */
namespace SeeProductsFinder
{
  /// <summary>
  /// Finder manager interface
  /// </summary>
  interface IFinderManager
  {
    void GetXMLAsString(ref string A_strResutlXML);

    string GetXMLAsString();

    EResult GetInstallationParameters(string A_strFamily, string A_strProductVersion, ECPUArchitecture A_eArchitecture, EProdNumberComparison A_eProdNumberComparison,
                                      ref string A_strResultXml, string A_ProductNumber = null);
  }
}
