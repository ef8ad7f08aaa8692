/*
 * Stores document-level scripts with the DocumentScriptType that triggers them, writes them to and
 * reads them from XML, and runs them. Each script is written as its own element whose Type
 * attribute names the event and whose body is a CDATA section. ExecuteScripts runs the scripts of
 * one type in list order against the owning document, each in a fresh scope. Each run is reported
 * to the document's EventTrace when one is set, and to the document's executed or error callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Microsoft.Scripting.Hosting;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api.Scripts
{
    /// <summary>
    /// A python script run for the whole document (after values are loaded). Scripts see
    /// OwnerObject (the document) and MessageBox.
    /// </summary>
    public class DocumentActionScript
    {
        internal static class XmlDefinition
        {
            public static readonly string ElementName = "ActionScript";
            public static readonly string Attribute_Type = "Type";
        }

        public DocumentActionScript()
        {
        }

        public DocumentActionScript(DocumentScriptType type, string script)
        {
            Type = type;
            Script = script;
        }

        public DocumentScriptType Type { get; set; }

        public string Script { get; set; }

        /// <summary>
        /// A null or empty script is skipped by the collection's OnSerialize.
        /// </summary>
        public bool CanBeSerialized { get { return !string.IsNullOrEmpty(Script); } }

        internal void OnSerialize(ref XmlElement element)
        {
            element.XSetAttribute(XmlDefinition.Attribute_Type, Type.ToString());
            // CDATA keeps characters such as < and & in the script without escaping.
            element.AppendChild(element.OwnerDocument.CreateCDataSection(Script));
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            DocumentScriptType type;
            // A missing or unknown Type falls back to AfterValuesLoaded.
            if (!Enum.TryParse(element.XGetAttribute(XmlDefinition.Attribute_Type), out type))
                type = DocumentScriptType.AfterValuesLoaded;
            Type = type;
            Script = element.InnerText;
        }

        internal bool Execute(ApiDocument document)
        {
            // A blank script counts as success without creating a scope.
            if (string.IsNullOrWhiteSpace(Script))
                return true;
            try
            {
                // Leading whitespace and blank lines are removed before the text is compiled.
                ScriptSource source = ScriptSupport.CreateStatements(Script.TrimStart());
                // A new scope per run keeps variables from leaking between scripts or runs.
                ScriptScope scope = ScriptSupport.Engine.CreateScope();
                scope.SetVariable("OwnerObject", document);
                scope.SetVariable("MessageBox", document.ScriptMessageBoxProvider);
                source.Execute(scope);

                if (document.EventTrace != null)
                    document.EventTrace.ReportScript(document, Type, false, "Script executed");
                document.OnDocumentScriptExecuted(this);
                return true;
            }
            catch (Exception e)
            {
                // Compile and run errors are caught here, so one failing script does not stop the
                // others in ExecuteScripts.
                if (document.EventTrace != null)
                {
                    document.EventTrace.ReportScript(document, Type, true, "Script failed: {0}", e.Message);
                    document.EventTrace.ReportException(e);
                }
                document.OnDocumentScriptError(this, e.Message);
                return false;
            }
        }
    }

    public class DocumentActionScriptCollection : List<DocumentActionScript>
    {
        internal static class XmlDefinition
        {
            public static readonly string ElementName = "ActionScripts";
        }

        private readonly ApiDocument _Document;

        internal DocumentActionScriptCollection(ApiDocument document)
        {
            _Document = document;
        }

        public ApiDocument Document { get { return _Document; } }

        /// <summary>
        /// True when at least one script has text; blank scripts alone do not need an element.
        /// </summary>
        public bool CanBeSerialized { get { return this.Any(s => s.CanBeSerialized); } }

        public void Add(DocumentScriptType type, string script)
        {
            Add(new DocumentActionScript(type, script));
        }

        internal void OnSerialize(ref XmlElement element)
        {
            foreach (DocumentActionScript script in this)
            {
                if (script.CanBeSerialized)
                {
                    XmlElement serialized = element.CreateSerialized(DocumentActionScript.XmlDefinition.ElementName);
                    script.OnSerialize(ref serialized);
                }
            }
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            // Only ActionScript elements become scripts; each is appended without clearing the
            // list.
            foreach (object child in element)
            {
                XmlElement childElement = child as XmlElement;
                if (childElement == null || childElement.Name != DocumentActionScript.XmlDefinition.ElementName)
                    continue;
                DocumentActionScript script = new DocumentActionScript();
                script.OnDeserialize(ref childElement);
                Add(script);
            }
        }

        internal void ExecuteScripts(DocumentScriptType type)
        {
            // ToList takes a snapshot, so a script that changes this collection while running does
            // not break the loop.
            foreach (DocumentActionScript script in this.Where(s => s.Type == type).ToList())
                script.Execute(_Document);
        }
    }
}
