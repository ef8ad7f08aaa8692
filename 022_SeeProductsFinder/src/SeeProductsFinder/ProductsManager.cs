namespace SeeProductsFinder
{
  /// <summary>
  /// Class for retrieving an instance of the Products finder service
  /// </summary>
  public static class ProductsManager
  {
    /// <summary>
    /// Get an instance of the Products Finder service
    /// </summary>
    /// <returns>Products finder service</returns>
    public static IProductsFinder GetFinderService()
    {
      // Each call builds a new finder, which loads and validates the catalogue again.
      return new TProductsFinder();
    }
  }
}
