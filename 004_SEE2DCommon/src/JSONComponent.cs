/*
 * Defines the component and part records of the drawing data: each carries a name, a list of
 * name/value attributes and a command flag that is left out of both JSON and XML output. The
 * setters for the attribute list, part number and component type call setUpdateFlag. That method
 * turns the flag into Update unless it already reads Add, so an object created for adding keeps
 * Add however often it is edited. SetAttribute sends the key "name", in any letter case, to the
 * name property and upserts every other key into the attribute list, without touching the command
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Runtime = System.Runtime;
using Ser = System.Xml.Serialization;
using System.Web.Script.Serialization;

namespace SEE2DCommon
{
    /// <summary>
    /// Class for a Component
    /// </summary>
    public class JsonComponent : IDisposable
    {
        /// <summary>
        /// Backing store for command; neither constructor sets it.
        /// </summary>
        protected Command cmd { get; set; }
        /// <summary>
        /// Starts as an empty list so SetAttribute can append without a null check; replacing it
        /// through the attributes setter marks the component for update.
        /// </summary>
        protected List<JsonAttribute> _attributes = new List<JsonAttribute>();
        protected String _partnumber = String.Empty;
        /// <summary>
        /// Device is kept whenever the constructor receives a null type.
        /// </summary>
        protected ComponentType _type = ComponentType.Device;

        /// <summary>
        /// Command flag
        /// </summary>
        [Browsable(false)]
        [Description("Command flag")]
        [ScriptIgnoreAttribute]
        [Ser.XmlIgnore]
        public Command command { get { return cmd; } set { cmd = value; } }

        /// <summary>
        /// Component Name
        /// </summary>
        [DisplayName("Name")]
        [Description("Name of Component")]
        [Ser.XmlAttribute("Name")]
        public String name { get; set; }

        /// <summary>
        /// List of JsonAttribute objects
        /// </summary>
        [DisplayName("Attributes")]
        [Browsable(false)]
        [Description("List of JsonAttribute objects")]
        [Ser.XmlArray("Attributes"), Ser.XmlArrayItem("Attribute", typeof(JsonAttribute))]
        public List<JsonAttribute> attributes { get { return _attributes; } set { _attributes = value; setUpdateFlag(); } }

        /// <summary>
        /// Name of referenced Part
        /// </summary>
        [DisplayName("Part Number")]
        [Description("Name of reference JsonPart object")]
        [Ser.XmlAttribute("PartNumber")]
        [DefaultValue("")]
        public String partnumber { get { return _partnumber; } set { _partnumber = value; setUpdateFlag();} }

        /// <summary>
        /// Type of Component
        /// </summary>
        [DisplayName("Component Type")]
        [Description("Name of reference Component")]
        [Ser.XmlAttribute("ComponentType")]
        [DefaultValue(ComponentType.Device)]
        public ComponentType type { get { return _type; } set { _type = value; setUpdateFlag(); } }


        public JsonComponent()
        {
        }

        /// <summary>
        /// Writes the backing fields directly instead of going through the property setters, so
        /// construction never changes the command flag.
        /// </summary>
        public JsonComponent(String name, String partnumber, ComponentType? Type)
        {
            this.name = name;
            _partnumber = partnumber;
            // A null Type keeps the Device default; otherwise the nullable value is unwrapped into
            // the field.
            if (Type != null)
            {
                _type = (ComponentType)Type;
            }
        }

        // Methods

        public void SetAttribute(String name, String value)
        {
            // The key "name" is matched ignoring case, so "Name" or "NAME" renames the component
            // instead of creating an attribute; name must not be null, since ToLower is called on
            // it.
            if (name.ToLower() == "name")
            {
                this.name = value;
            }
            else
            {
                // Other keys are matched case-sensitively: with an attribute "Color" present,
                // SetAttribute("Color", "red") overwrites its value, while "color" appends a
                // second entry. If duplicates exist, only the first match is updated.
                var at = _attributes.FirstOrDefault(a => a.name == name);
                if (at != null)
                {
                    at.value = value;
                }
                else
                {
                    // No match was found, so a new attribute is appended at the end of the list.
                    _attributes.Add(new JsonAttribute(name, value));
                }
            }
        }

        protected void setUpdateFlag()
        {
            // Add takes precedence over Update: an object queued for adding stays Add after edits,
            // while any other state, including the unset default, becomes Update.
            if (cmd != Command.Add)
            {
                cmd = Command.Update;
            }
        }

        /// <summary>
        /// Holds no resources, so disposing does nothing.
        /// </summary>
        public void Dispose()
        {
            return;
        }
    }

    /// <summary>
    /// Class for a Part
    /// </summary>
    public class JsonPart : IDisposable
    {
        /// <summary>
        /// Same command flag as in JsonComponent; no JsonPart constructor sets it.
        /// </summary>
        protected Command cmd { get; set; }
        protected List<JsonAttribute> _attributes = new List<JsonAttribute>();

        /// <summary>
        /// Command flag
        /// </summary>
        [Browsable(false)]
        [Description("Command flag")]
        [ScriptIgnoreAttribute]
        [Ser.XmlIgnore]
        public Command command { get { return cmd; } set { cmd = value; } }

        /// <summary>
        /// Part Number
        /// </summary>
        [DisplayName("Name")]
        [Description("Name of Part")]
        [Ser.XmlAttribute("Name")]
        public String name { get; set; }

        /// <summary>
        /// List of JsonAttribute objects
        /// </summary>
        [DisplayName("Attributes")]
        [Browsable(false)]
        [Description("List of JsonAttribute objects")]
        [Ser.XmlArray("Attributes"), Ser.XmlArrayItem("Attribute", typeof(JsonAttribute))]
        public List<JsonAttribute> attributes { get { return _attributes; } set { _attributes = value; setUpdateFlag(); } }


        public JsonPart()
        {
        }

        /// <summary>
        /// Only the name is set; attributes start empty and the command flag is untouched.
        /// </summary>
        public JsonPart(String name)
        {
            this.name = name;
        }

        // Methods

        public void SetAttribute(String name, String value)
        {
            // Same rule as JsonComponent.SetAttribute: "name" in any case renames the part, and
            // other keys are upserted into the attribute list by exact match.
            if (name.ToLower() == "name")
            {
                this.name = value;
            }
            else
            {
                var at = _attributes.FirstOrDefault(a => a.name == name);
                if (at != null)
                {
                    at.value = value;
                }
                else
                {
                    _attributes.Add(new JsonAttribute(name, value));
                }
            }
        }

        protected void setUpdateFlag()
        {
            if (cmd != Command.Add)
            {
                cmd = Command.Update;
            }
        }

        public void Dispose()
        {
            return;
        }
    }
}
