namespace SeeProductsFinder
{
  /// <summary>
  /// Products finder service, obtained from ProductsManager.GetFinderService()
  /// </summary>
  public interface IProductsFinder
  {
    /// <summary>
    /// Get the installation parameters of the products matching the search criteria
    /// </summary>
    /// <param name="A_strFamily">Product family</param>
    /// <param name="A_strProductVersion">Product version</param>
    /// <param name="A_eArchitecture">Product architecture</param>
    /// <param name="A_eProdNumberComparison">Type of comparison on the product number</param>
    /// <param name="A_strResultXml">An output XML which contains the properties of the found products</param>
    /// <param name="A_ProductNumber">Product number to compare with</param>
    /// <returns>EResult</returns>
    EResult GetInfo3(string A_strFamily, string A_strProductVersion, ECPUArchitecture A_eArchitecture, EProdNumberComparison A_eProdNumberComparison,
                     ref string A_strResultXml, string A_ProductNumber = null);
  }
}
