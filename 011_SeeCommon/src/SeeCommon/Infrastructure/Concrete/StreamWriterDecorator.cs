/*
 * Writes a string to a file through a StreamWriter, which replaces any existing file and encodes
 * as UTF-8 by default.
 */
using System.IO;
using SeeCommon.Infrastructure.Abstract;

namespace SeeCommon.Infrastructure.Concrete
{
    public class StreamWriterDecorator : IStreamWriterDecorator
    {
        public void Write(string path, string content)
        {
            using (var sw = new StreamWriter(path))
            {
                sw.Write(content);
            }
        }
    }
}
