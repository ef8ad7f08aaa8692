namespace SeeProductsFinder
{
  /// <summary>
  /// Architecture filter of a search; Empty searches every architecture.
  /// </summary>
  public enum ECPUArchitecture
  {
    Empty,
    x86,
    x64,
    any
  }
}
