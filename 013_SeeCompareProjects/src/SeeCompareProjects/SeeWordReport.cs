/*
 * Opens a .docx as a zip archive in update mode, parses its word/document.xml part, adds one
 * paragraph per input line to the body and writes the part back. The archive saves these changes
 * when it is disposed at the end of the using block.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace SeeCompareProjects
{
    /// <summary>
    /// Appends lines as paragraphs to the body of a .docx (a copy of the report template), before
    /// the body's section properties.
    /// </summary>
    internal static class SeeWordReport
    {
        private static readonly XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static void AppendLines(string docxPath, IEnumerable<string> lines)
        {
            using (ZipArchive archive = ZipFile.Open(docxPath, ZipArchiveMode.Update))
            {
                ZipArchiveEntry entry = archive.GetEntry("word/document.xml");
                XDocument document;
                using (Stream stream = entry.Open())
                {
                    document = XDocument.Load(stream);
                }
                XElement body = document.Root.Element(w + "body");
                // Select is deferred, so the paragraphs are built only when they are inserted
                // below. xml:space="preserve" keeps the leading and trailing spaces of each line
                // in the Word text.
                IEnumerable<XElement> paragraphs = lines.Select(line => new XElement(w + "p", new XElement(w + "r", new XElement(w + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), line))));
                // The body's section properties stay its last child, so the new paragraphs go in
                // front of the last sectPr. They are appended only when the body has none.
                XElement section = body.Elements(w + "sectPr").LastOrDefault();
                if (section != null)
                {
                    section.AddBeforeSelf(paragraphs);
                }
                else
                {
                    body.Add(paragraphs);
                }
                // The entry is deleted and created again so that the saved XML goes into a new,
                // empty entry.
                entry.Delete();
                entry = archive.CreateEntry("word/document.xml");
                using (Stream stream = entry.Open())
                {
                    document.Save(stream);
                }
            }
        }
    }
}
