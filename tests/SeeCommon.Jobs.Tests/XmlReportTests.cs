/*
 * Exercises the XML report writer: writing nested messages, tables and metadata, appending another
 * report, saving, and reading the result back. Appending, from another report, a string or a file,
 * goes through schema validation, so malformed input throws an XmlSchemaException and adds
 * nothing. The summary counts are checked as messages are added, both directly and by appending. A
 * separate test checks that the script built for the report page holds the dialog's switches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SeeCommon.XmlReport;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// XML report job: a report is written (messages, nesting, a table, metadata, summary), another
    /// report is appended into it through the schema-validating reader, it is saved as XML and as a
    /// string, and read back.
    /// </summary>
    public class XmlReportTests
    {
        [Fact]
        public void Report_WritesAppendsSavesAndReadsBack()
        {
            // Source report for appending: one warning and an indented error with debug text. It
            // is closed before use.
            var other = new XmlReport.XmlReport(new MemoryStream(), XmlReportMode.Write);
            other.WriteWarning("Other warning");
            other.Indent();
            other.WriteError("Nested error", "debug text");
            other.Unindent();
            other.Close();

            // The "N" GUID format gives 32 hex digits with no dashes, so concurrent runs get
            // distinct file names.
            string path = Path.Combine(Path.GetTempPath(), "xmlreport_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                using (var report = new XmlReport.XmlReport(new MemoryStream(), XmlReportMode.Write))
                {
                    report.AutoSummary = true;
                    // {PN} in the text is replaced by the metadata item of that name, which gives
                    // "Part 4711 placed".
                    report.WriteInformation("Part {PN} placed", new List<IMetadataItem> { new MetadataItem { Name = "PN", Value = "4711", Type = MetadataItemType.String } }, "");
                    report.Indent();
                    report.WriteWarning("Child");
                    report.Unindent();
                    report.WriteStartTable(XmlReportMessageType.Information, "Wires");
                    report.WriteTableHeader("Name", "Gauge");
                    report.WriteTableRow("W1", "0.5");
                    report.WriteEndTable();
                    report.AppendReport(other);
                    // A placeholder with no matching metadata throws, and nothing is counted:
                    // Errors stays 1 (the appended nested error).
                    Assert.Throws<ArgumentException>(() => report.WriteError("Missing {XX}", new List<IMetadataItem>(), ""));

                    // Warnings 2 = "Child" plus the appended "Other warning". Informations 2 = the
                    // placed-part message plus the information table.
                    Assert.Equal(1, report.Summary.Errors);
                    Assert.Equal(2, report.Summary.Warnings);
                    Assert.Equal(2, report.Summary.Informations);

                    // Closed before saving, so the saved text has its full structure.
                    report.Close();
                    string text = report.SaveAsString(true);
                    report.SaveAsXml(path);

                    var root = XElement.Parse(text);
                    Assert.Equal("ELVOTOR_REPORT_LOG", root.Name.LocalName);
                    Assert.Equal("Part 4711 placed", root.Element("Message").Attribute("Text").Value);
                    Assert.Equal("Child", root.Element("Message").Element("Message").Attribute("Text").Value);
                    Assert.Equal("W1", root.Descendants("Row").Single().Elements("Cell").First().Value);
                    Assert.Equal("debug text", root.Descendants("Message").Single(m => (string)m.Attribute("Text") == "Nested error").Attribute("Debug").Value);
                    Assert.StartsWith("Report contains 2 information message(s), 2 warning message(s), 1 error", root.Element("Summary").Attribute("Text").Value);

                    // The message types are flags and can be combined: 2 warnings + 1 error = 3.
                    Assert.Equal(3, XmlReportHelper.GetMessageCount(text, XmlReportMessageType.Warning | XmlReportMessageType.Error));
                    Assert.Equal(new[] { "PN" }, report.GetMetadataNames());
                    // The second call checks that asking again gives the same single name.
                    Assert.Equal(new[] { "PN" }, report.GetMetadataNames());
                }

                // Loaded back from the file it validates against the report schema: appending it
                // into a new report copies its messages.
                using (var view = XmlReport.XmlReport.CreateViewFromFile(path))
                using (var copy = new XmlReport.XmlReport(new MemoryStream(), XmlReportMode.Write))
                {
                    copy.AppendReport(view);
                    copy.Close();
                    // Five Message elements, matching the 2 + 2 + 1 messages counted by the
                    // summary above.
                    Assert.Equal(5, XElement.Parse(copy.SaveAsString()).Descendants("Message").Count());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A document that breaks the report schema is refused by the appending reader.
        /// </summary>
        [Fact]
        public void AppendReportString_RefusesWhatTheSchemaRejects()
        {
            using (var report = new XmlReport.XmlReport(new MemoryStream(), XmlReportMode.Write))
            {
                // ThrowsAny also accepts derived types such as XmlSchemaValidationException.
                Assert.ThrowsAny<System.Xml.Schema.XmlSchemaException>(() =>
                    report.AppendReportString("<ELVOTOR_REPORT_LOG XSDversion=\"1.01\"><Unknown /></ELVOTOR_REPORT_LOG>"));
            }
        }

        /// <summary>
        /// Appending a report file, whether it is read or refused, leaves the file free again.
        /// </summary>
        [Fact]
        public void AppendReportFile_ReleasesTheFile()
        {
            string path = Path.GetTempFileName();
            try
            {
                using (var report = new XmlReport.XmlReport(new MemoryStream(), XmlReportMode.Write))
                {
                    File.WriteAllText(path, "<ELVOTOR_REPORT_LOG XSDversion=\"1.01\"><Message Text=\"A\" Type=\"1\" /></ELVOTOR_REPORT_LOG>");
                    report.AppendReportFile(path);
                    // Opening with FileShare.None throws an IOException if the report still holds
                    // the file. Dispose releases it at once.
                    File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();

                    File.WriteAllText(path, "<ELVOTOR_REPORT_LOG XSDversion=\"1.01\"><Unknown /></ELVOTOR_REPORT_LOG>");
                    // The refused file must also be released, and it adds nothing: Informations
                    // stays 1, from the single Type="1" message read earlier.
                    Assert.ThrowsAny<System.Xml.Schema.XmlSchemaException>(() => report.AppendReportFile(path));
                    File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                    Assert.Equal(1, report.Summary.Informations);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The report page's script carries the five switches the dialog's check boxes set.
        /// </summary>
        [Fact]
        public void ScriptPreparer_SetsTheDialogSwitchesInTheReportScript()
        {
            // Five switches in the dialog's order. The test checks three of them by the variable
            // names in the script, and checks the report data path.
            string script = new ScriptPreparer().Prepare(true, false, true, false, true);
            Assert.Contains("var expand = true;", script);
            Assert.Contains("var hierarhy = false;", script);
            Assert.Contains("var warningFilter = false;", script);
            Assert.Contains("report_files/report.xml", script);
        }
    }
}
