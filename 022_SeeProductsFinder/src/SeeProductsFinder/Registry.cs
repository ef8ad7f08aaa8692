using Microsoft.Win32;

namespace SeeProductsFinder
{
  /// <summary>
  /// Registry interface implementation
  /// </summary>
  class Registry : IRegistry
  {
    /// <summary>
    /// Open a registry local machine node
    /// </summary>
    /// <param name="registryKey">Registry path</param>
    /// <returns>Registry node</returns>
    public RegistryKey OpenLocalMachineSubKey(string registryKey)
    {
      // Returns null when the key is missing; the caller must dispose the returned key.
      return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryKey);
    }
  }
}
