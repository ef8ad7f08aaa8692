using System;
using System.IO;
using SeePropertyCard.Api;

namespace SeePropertyCard.Tests
{
    internal static class TestSupport
    {
        public static string DataPath(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(TestSupport).Assembly.Location), "Data", name);
        }

        public static string DefinitionXml { get { return File.ReadAllText(DataPath("Definition.xml")); } }

        /// <summary>
        /// The definition loaded, then switched to run time as the grid does when it shows it.
        /// </summary>
        public static ApiDocument LoadRunTime()
        {
            ApiDocument document = new ApiDocument();
            document.LoadDefinition(DefinitionXml);
            document.EnterMode(DocumentMode.RunTime);
            document.OnDocumentAttached();
            return document;
        }
    }
}
