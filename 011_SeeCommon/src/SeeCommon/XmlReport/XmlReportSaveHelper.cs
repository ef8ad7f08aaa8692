/*
 * An extension method that picks the format from the exact, case-sensitive file extension: XML for
 * the report extension and ".xml", MHT content for ".html", and an XmlReportException otherwise.
 */
using System.IO;
using SeeCommon.Properties;

namespace SeeCommon.XmlReport
{
    public static class XmlReportSaveHelper
    {
        public static void Save(this XmlReport report, string path)
        {
            // For example, "report.XML" matches no case and throws.
            switch (Path.GetExtension(path))
            {
                case ".igexaoreport":
                case ".xml":
                    report.SaveAsXml(path);
                    break;

                case ".html":
                    XmlReportToMhtConverter.SaveAsMht(report, path);
                    break;

                default:
                    throw new XmlReportException(Resources.XmlReportDialog_WrongFileExt);
            }
        }
    }
}
