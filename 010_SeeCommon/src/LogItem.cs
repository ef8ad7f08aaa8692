/*
 * Reads one XML log file when the object is constructed and turns its root attributes and its ITEM
 * level counts into a one-line label and a highlight brush. The file is parsed once in the
 * constructor, and nothing is reread later, so the label reflects the file as it was at that
 * moment.
 */
using System.Linq;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace SeeCommon.Data
{
    public class LogItem
    {
        public string DisplayName { get; set; }

        public string Path { get; set; }

        public Brush Background { get; set; }

        public LogItem(string A_Path)
        {
            Path = A_Path;

            // DTDs are skipped and no resolver is set, so a DOCTYPE in the log is neither fetched
            // nor expanded while parsing.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };
            XDocument doc;
            using (XmlReader reader = XmlReader.Create(Path, settings))
            {
                doc = XDocument.Load(reader);
            }

            XAttribute appName = doc.Root.Attribute("APPLICATION_NAME");
            XAttribute appVersion = doc.Root.Attribute("APPLICATION_VERSION");
            XAttribute creationDate = doc.Root.Attribute("CREATION_DATE");
            XAttribute creationTime = doc.Root.Attribute("CREATION_TIME");

            // Every ITEM must carry a LEVEL attribute, because a missing one makes Attribute
            // return null and reading Value then throws.
            int warningCount = doc.Root.Elements("ITEM").Count(item => item.Attribute("LEVEL").Value == "WARNING");
            int errorCount = doc.Root.Elements("ITEM").Count(item => item.Attribute("LEVEL").Value == "ERROR");

            // All four root attributes must exist, for the same reason.
            DisplayName = string.Format("{0} v{1} created: {2} {3}", appName.Value, appVersion.Value, creationDate.Value, creationTime.Value);

            if (warningCount > 0)
            {
                DisplayName += string.Format(" ({0} warning(s))", warningCount);
                Background = Brushes.Yellow;
            }

            // Errors are checked after warnings so that red overrides yellow: 2 warnings and 1
            // error give "... (2 warning(s)) (1 errors(s))" on red. With neither, Background stays
            // null.
            if (errorCount > 0)
            {
                DisplayName += string.Format(" ({0} errors(s))", errorCount);
                Background = Brushes.Red;
            }
        }
    }
}
