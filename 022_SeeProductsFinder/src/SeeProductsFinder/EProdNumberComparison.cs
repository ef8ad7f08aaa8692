namespace SeeProductsFinder
{
  /// <summary>
  /// How a search compares the product numbers of the catalogue
  /// </summary>
  public enum EProdNumberComparison
  {
    eIsEqual,
    eLowerThan,
    eLowerThanOrEqual,
    eHigherThan,
    eHigherThanOrEqual,
    eHighest,
    eLowest
  }
}
