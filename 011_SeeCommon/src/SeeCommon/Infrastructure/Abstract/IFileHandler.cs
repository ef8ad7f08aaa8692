using System.IO;

namespace SeeCommon.Infrastructure.Abstract
{
    /// <summary>
    /// The file reads the about dialog makes, behind an interface so they can be replaced.
    /// </summary>
    public interface IFileHandler
    {
        FileAttributes GetAttributes(string path);

        string ReadAllText(string path);
    }

    /// <summary>
    /// The directory listing the code makes, behind an interface so it can be replaced.
    /// </summary>
    public interface IDirectoryHandler
    {
        string[] GetFiles(string path, string searchPattern);
    }
}
