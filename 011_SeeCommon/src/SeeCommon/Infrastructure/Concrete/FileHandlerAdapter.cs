/*
 * Passes attribute reads and whole-file text reads straight to System.IO.File, so callers depend
 * on IFileHandler rather than the static File class.
 */
using System.IO;
using SeeCommon.Infrastructure.Abstract;

namespace SeeCommon.Infrastructure.Concrete
{
    class FileHandlerAdapter : IFileHandler
    {
        public FileAttributes GetAttributes(string path)
        {
            return File.GetAttributes(path);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
