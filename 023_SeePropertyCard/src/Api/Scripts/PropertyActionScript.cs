/*
 * Keeps the python action scripts attached to one property, saves them to XML and loads them back,
 * and runs them when the matching event occurs. Each PropertyActionScript holds an event type and
 * source text. The collection writes one ActionScript child per script that has text, and reads
 * back every child element with that name. ExecuteScripts first asks the property whether it
 * handles the type, then runs the matching scripts in list order. Each run builds a fresh scope
 * holding the property, the document, the message box provider and the event args. Success and
 * failure go to the document's trace, when one is set, and to its callbacks, and an exception
 * never leaves Execute.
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
    /// A python script run for one property on the given event (value changed, button clicked).
    /// Scripts see CurrentProperty, OwnerObject (the document), MessageBox and EventArgs.
    /// </summary>
    public class PropertyActionScript
    {
        /// <summary>
        /// Both OnSerialize and OnDeserialize use these names, so saved documents are read back
        /// only while the names stay as they are.
        /// </summary>
        internal static class XmlDefinition
        {
            public static readonly string ElementName = "ActionScript";
            public static readonly string Attribute_Type = "Type";
        }

        /// <summary>
        /// The collection's OnDeserialize uses this constructor, then fills Type and Script from
        /// the element.
        /// </summary>
        public PropertyActionScript()
        {
        }

        public PropertyActionScript(PropertyScriptType type, string script)
        {
            Type = type;
            Script = script;
        }

        public PropertyScriptType Type { get; set; }

        public string Script { get; set; }

        /// <summary>
        /// A null or empty script is left out when saving, so it does not survive a save and load.
        /// A script of only spaces is saved, but Execute skips it.
        /// </summary>
        public bool CanBeSerialized { get { return !string.IsNullOrEmpty(Script); } }

        internal void OnSerialize(ref XmlElement element)
        {
            element.XSetAttribute(XmlDefinition.Attribute_Type, Type.ToString());
            // The text goes into a CDATA section, so python code containing < or & needs no
            // escaping. OnDeserialize gets it back through InnerText.
            element.AppendChild(element.OwnerDocument.CreateCDataSection(Script));
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            PropertyScriptType type;
            // A missing or unparseable Type attribute falls back to AfterValueChanged instead of
            // failing the load.
            if (!Enum.TryParse(element.XGetAttribute(XmlDefinition.Attribute_Type), out type))
                type = PropertyScriptType.AfterValueChanged;
            Type = type;
            Script = element.InnerText;
        }

        /// <summary>
        /// Runs the script; a failure is reported to the document (PropertyScriptError) and the
        /// trace, not thrown.
        /// </summary>
        internal bool Execute(PropertyBase property, object eventArgs)
        {
            // A script of only whitespace counts as a success without being run, traced or
            // reported to the document.
            ApiDocument document = property.Document;
            if (string.IsNullOrWhiteSpace(Script))
                return true;
            try
            {
                // Leading whitespace is trimmed because python rejects an indented first line.
                // Statements mode runs the text as code and returns no value.
                ScriptSource source = ScriptSupport.CreateStatements(Script.TrimStart());
                // Variables assigned by a script live only in this scope and are gone after the
                // run.
                ScriptScope scope = ScriptSupport.Engine.CreateScope();
                scope.SetVariable("CurrentProperty", property);
                scope.SetVariable("OwnerObject", document);
                scope.SetVariable("MessageBox", document.ScriptMessageBoxProvider);
                scope.SetVariable("EventArgs", eventArgs);
                source.Execute(scope);

                if (document.EventTrace != null)
                    document.EventTrace.ReportScript(property, Type, false, "Script executed");
                // The document is told of every successful run, whether or not a trace is
                // attached.
                document.OnPropertyScriptExecuted(property, this);
                return true;
            }
            catch (Exception e)
            {
                if (document.EventTrace != null)
                {
                    document.EventTrace.ReportScript(property, Type, true, "Script failed: {0}", e.Message);
                    document.EventTrace.ReportException(e);
                }
                // The false result is ignored by ExecuteScripts, so the scripts after a failed one
                // still run.
                document.OnPropertyScriptError(property, this, e.Message);
                return false;
            }
        }
    }

    public class PropertyActionScriptCollection : List<PropertyActionScript>
    {
        internal static class XmlDefinition
        {
            public static readonly string ElementName = "ActionScripts";
        }

        private readonly PropertyBase _Owner;

        internal PropertyActionScriptCollection(PropertyBase owner)
        {
            _Owner = owner;
        }

        public PropertyBase Owner { get { return _Owner; } }

        /// <summary>
        /// True if at least one script has text. An empty collection gives false.
        /// </summary>
        public bool CanBeSerialized { get { return this.Any(s => s.CanBeSerialized); } }

        public void Add(PropertyScriptType type, string script)
        {
            Add(new PropertyActionScript(type, script));
        }

        internal void OnSerialize(ref XmlElement element)
        {
            foreach (PropertyActionScript script in this)
            {
                // Scripts without text are skipped, and the rest are written in list order.
                if (script.CanBeSerialized)
                {
                    XmlElement serialized = element.CreateSerialized(PropertyActionScript.XmlDefinition.ElementName);
                    script.OnSerialize(ref serialized);
                }
            }
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            // Child nodes that are not elements, such as text or comments, are skipped, as are
            // elements with other names. Loaded scripts are added after any already in the list,
            // which is not cleared first.
            foreach (object child in element)
            {
                XmlElement childElement = child as XmlElement;
                if (childElement == null || childElement.Name != PropertyActionScript.XmlDefinition.ElementName)
                    continue;
                PropertyActionScript script = new PropertyActionScript();
                script.OnDeserialize(ref childElement);
                Add(script);
            }
        }

        /// <summary>
        /// Runs, in order, the scripts of the given type that the property can handle.
        /// </summary>
        internal void ExecuteScripts(PropertyBase property, PropertyScriptType type, object eventArgs = null)
        {
            // If the property does not handle this type, no script runs, not even one of a
            // matching type.
            if (!property.CanHandlePropertyScript(type))
                return;
            // ToList takes a copy first, so a script that adds to or removes from this collection
            // does not break the loop.
            foreach (PropertyActionScript script in this.Where(s => s.Type == type).ToList())
                script.Execute(property, eventArgs);
        }
    }
}
