using System;
using System.IO;
using System.Net;
using System.Text;

namespace SeeCommon.XmlReport
{
    /// <summary>
    /// Saves a report as a single-file web page (MHT): one MIME part holding an HTML page with the
    /// report's XML text.
    /// </summary>
    internal static class XmlReportToMhtConverter
    {
        private const string Boundary = "----=_NextPart_XmlReport";

        public static void SaveAsMht(XmlReport report, string path)
        {
            string html = "<html><head><meta charset=\"utf-8\"/></head><body><pre>" +
                          WebUtility.HtmlEncode(report.SaveAsString()) +
                          "</pre></body></html>";
            StringBuilder mht = new StringBuilder();
            mht.AppendLine("MIME-Version: 1.0");
            mht.AppendLine("Content-Type: multipart/related; boundary=\"" + Boundary + "\"; type=\"text/html\"");
            mht.AppendLine();
            mht.AppendLine("--" + Boundary);
            mht.AppendLine("Content-Type: text/html; charset=\"utf-8\"");
            mht.AppendLine("Content-Transfer-Encoding: base64");
            mht.AppendLine("Content-Location: file:///report.html");
            mht.AppendLine();
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(html));
            for (int i = 0; i < encoded.Length; i += 76)
                mht.AppendLine(encoded.Substring(i, Math.Min(76, encoded.Length - i)));
            mht.AppendLine();
            mht.AppendLine("--" + Boundary + "--");
            File.WriteAllText(path, mht.ToString(), Encoding.ASCII);
        }
    }

    /// <summary>
    /// Hands a report to the user's mail program: the report is saved under the temporary folder as
    /// &lt;title&gt;&lt;extension&gt; and a new mail is opened with the title as subject and the file's
    /// path in the body, for the user to attach.
    /// </summary>
    internal static class XmlReportSender
    {
        public static void CreateMailReport(XmlReport report, string title, string extension)
        {
            string name = string.IsNullOrEmpty(title) ? "Report" : title;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            string path = Path.Combine(Path.GetTempPath(), name + extension);
            report.SaveAsXml(path);
            System.Diagnostics.Process.Start("mailto:?subject=" + Uri.EscapeDataString(title ?? string.Empty) +
                                             "&body=" + Uri.EscapeDataString(path));
        }
    }
}
