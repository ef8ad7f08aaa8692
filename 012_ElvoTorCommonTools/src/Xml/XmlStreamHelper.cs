/*
 * Converts an XElement into a COM IStream through an in-memory copy, and loads an XElement back
 * from such a stream.
 */
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using ElvoTor.CommonTools.Streams;
using System.Xml.Linq;

namespace ElvoTor.CommonTools.Xml
{
    public static class XmlStreamHelper
    {
        static public IStream ToStream(this XElement source)
        {
            if (source == null)
            {
                // Null input gives InvalidOperationException rather than ArgumentNullException.
                throw new System.InvalidOperationException();
            }
            
            var ms = new MemoryStream();
            var tw = new StreamWriter(ms);
            source.Save(tw);
            ms.Seek(0, SeekOrigin.Begin);

            return new IStreamWrapper(ms);
        }

        static public XElement ToXElement(this IStream source)
        {
            // Disposing the reader also disposes the StreamWrapper it reads from.
            using (var sr = new StreamReader(new StreamWrapper(source)))
            {
                return XElement.Load(sr);
            }
        }
    }
}
