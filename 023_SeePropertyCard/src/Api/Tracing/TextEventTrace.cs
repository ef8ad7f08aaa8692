/*
 * Writes the document's event trace to a TextWriter as lines of the form "indent kind [source]
 * text". RegionBegin and RegionEnd move a depth counter that every later line uses for its indent.
 * Indentation therefore stays right only while each begin has a matching end.
 */
using System;
using System.IO;

namespace SeePropertyCard.Api.Tracing
{
    /// <summary>
    /// Writes the document's event trace as text lines, one per report, indented by region.
    /// </summary>
    public class TextEventTrace : IPropertyCardEventTrace
    {
        private readonly TextWriter _Writer;
        /// <summary>
        /// The number of regions now open. Each level indents by two spaces.
        /// </summary>
        private int _Depth;

        public TextEventTrace(TextWriter writer)
        {
            _Writer = writer;
        }

        private void Write(string kind, string source, string format, object[] args)
        {
            // The format is applied only when args are given, so braces in a text without args are
            // written as they stand. For example, "set {0}" with args {5} at depth 1 gives "
            // Message [P] set 5".
            string text = (args != null && args.Length > 0) ? string.Format(format, args) : format;
            _Writer.WriteLine("{0}{1} [{2}] {3}", new string(' ', _Depth * 2), kind, source, text);
        }

        private static string Name(PropertyBase property)
        {
            if (property == null)
                return string.Empty;
            // Gives "G1-P2" for group "G1" and id "P2", gives just the id when there is no group,
            // and gives an empty source for a null property.
            return string.IsNullOrEmpty(property.GroupId) ? property.Id : string.Format("{0}-{1}", property.GroupId, property.Id);
        }

        public void ReportMessage(PropertyBase property, string format, params object[] args) { Write("Message", Name(property), format, args); }
        public void ReportMessage(ApiDocument document, string format, params object[] args) { Write("Message", "document", format, args); }
        public void ReportMessage(string format, params object[] args) { Write("Message", string.Empty, format, args); }
        public void ReportScript(ApiDocument document, Scripts.DocumentScriptType type, bool failed, string format, params object[] args) { Write(failed ? "ScriptFailed" : "Script", "document " + type, format, args); }
        public void ReportScript(PropertyBase property, Scripts.PropertyScriptType type, bool failed, string format, params object[] args) { Write(failed ? "ScriptFailed" : "Script", Name(property) + " " + type, format, args); }
        public void ReportEvent(ApiDocument document, string eventName, string format, params object[] args) { Write("Event", "document " + eventName, format, args); }
        public void ReportEvent(PropertyBase property, string eventName, string format, params object[] args) { Write("Event", Name(property) + " " + eventName, format, args); }
        /// <summary>
        /// Passing null args writes the exception message as it stands, even if it contains braces.
        /// </summary>
        public void ReportException(Exception exception) { Write("Exception", exception.GetType().Name, exception.Message, null); }

        public void RegionBegin(object sender, string eventName, string format, params object[] args)
        {
            Write("Begin", eventName, format, args);
            // Depth rises after the Begin line is written, so that line sits at the outer level
            // and the lines inside the region are indented.
            _Depth++;
        }

        public void RegionEnd(object sender, string eventName, string format, params object[] args)
        {
            // An unmatched End leaves depth at zero instead of going negative, which would make
            // the indent string's constructor throw.
            if (_Depth > 0)
                _Depth--;
            // The End line is written after the decrement, so it lines up with its Begin.
            Write("End", eventName, format, args);
        }
    }
}
