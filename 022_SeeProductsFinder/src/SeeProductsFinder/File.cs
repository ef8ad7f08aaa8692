using System;
using System.IO;

namespace SeeProductsFinder
{
  /// <summary>
  /// File interface implementation
  /// </summary>
  class File : IFile
  {
    /// <summary>
    /// Check if file exists
    /// </summary>
    /// <param name="pathToFile">Path to file</param>
    /// <returns>True or false</returns>
    public bool FileExists(string pathToFile)
    {
      // Returns false rather than throwing for a null, empty or unreachable path.
      return System.IO.File.Exists(pathToFile);
    }

    /// <summary>
    /// Get special folder path
    /// </summary>
    /// <param name="folder">Folder</param>
    /// <returns>Path to folder</returns>
    public string GetEnvironmentFolderPath(Environment.SpecialFolder folder)
    {
      // May return an empty string when the folder is unavailable, which callers must treat as no
      // path.
      return Environment.GetFolderPath(folder);
    }
  }
}
