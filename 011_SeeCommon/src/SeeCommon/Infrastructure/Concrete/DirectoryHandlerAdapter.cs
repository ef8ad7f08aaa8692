/*
 * Forwards file listing to Directory.GetFiles so callers can depend on IDirectoryHandler instead
 * of the file system.
 */
using System.IO;
using SeeCommon.Infrastructure.Abstract;

namespace SeeCommon.Infrastructure.Concrete
{
    class DirectoryHandlerAdapter : IDirectoryHandler
    {
        public string[] GetFiles(string path, string searchPattern)
        {
            return Directory.GetFiles(path, searchPattern);
        }
    }
}
