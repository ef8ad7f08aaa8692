using System;
using System.Linq;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Scripts;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public class SymbolProperty : Property<string>
    {
        #region Constructor

        /// <summary>
        /// Instantiates a new Property of type SymbolProperty
        /// </summary>
        internal SymbolProperty(ApiDocument document)
          : base(document)
        {
           // The collection gets this property's Document so that new definitions created through
           // AddDefinition share it.
           this._SymbolDefinitions = new SymbolDefinitionCollection() { Document = this.Document };
        }

        #endregion Constructor

        #region Xml definitions

        /// <summary>
        /// Defines a collection of attributes for serializing and deserializing
        /// </summary>
        internal static class SymbolPropertyDefinitionXML
        {
            public static readonly string Attribute_SymbolSelection = "SymbolSelection";
        }

        #endregion Xml definitions

        #region Properties

        /// <summary>
        /// field for SymbolDefinitions
        /// </summary>
        private SymbolDefinitionCollection _SymbolDefinitions = null;

        /// <summary>
        /// field for SymbolSelection
        /// </summary>
        private SymbolSelection _SymbolSelection = SymbolSelection.Palette;

        /// <summary>
        /// gets or sets the symbol selection
        /// </summary>
        public SymbolSelection SymbolSelection
        {
            get { return _SymbolSelection; }
            set { _SymbolSelection = value; }
        }

        /// <summary>
        /// gets or sets the symbol definitions
        /// </summary>
        public SymbolDefinitionCollection SymbolDefinitions
        {
          get
          {
            return _SymbolDefinitions;
          }
          set
          {
            _SymbolDefinitions = value;
          }
        }

        /// <summary>
        /// Returns the type of this property as enumeration.
        /// </summary>
        public override PropertyType PropertyType
        {
          get { return PropertyType.SymbolProperty; }
        }

        #endregion Properties

        #region PropertyBase methods

        /// <summary>
        /// Specifies that in UI framework not Focus loss (e.g. after selection of a value from combobox)
        /// should cause a commit of the vale, but a PropertyChanged event will do the commit
        /// </summary>
        public override bool IsEditorValueImmediateCommitRequired
        {
            // Returning true makes a PropertyChanged event commit the choice at once instead of
            // waiting for focus loss.
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Gets or sets the selected symbol definition.
        /// The property value stores the Id of the symbol definition.
        /// </summary>
        public override object BindingProxyValue
        {
            // Setting from the UI stores only the Id of the chosen SymbolDefinition; anything else
            // clears the value to null.
            set
            {
                if ((value as SymbolDefinition) != null)
                {
                    base.BindingProxyValue = (value as SymbolDefinition).Id;
                }
                else
                {
                    base.BindingProxyValue = null;
                }
            }

            get
            {
                // Returns the first definition whose Id equals Value, or null when no definition
                // matches or the list is empty.
                if (this.Value != null && this.SymbolDefinitions.Count > 0)
                {
                  return this.SymbolDefinitions.Find(delegate(SymbolDefinition x)
                  {
                    return x.Id == this.Value;
                  });
                }
                else
                {
                  return null;
                }
            }
        }

        #endregion

        #region content methods

        /// <summary>
        /// Each definition becomes its own SymbolDefinition child element of the property's
        /// definition element.
        /// </summary>
        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);

             foreach (SymbolDefinition symbolDefinition in _SymbolDefinitions)
            {
              XmlElement symbolElement = element.CreateSerialized(SymbolDefinition.XmlDefinition.ElementName);
              symbolDefinition.OnSerialize(ref symbolElement);
            }   
        }

        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            base.OnDeserializeDefinition(ref element);

            // Only child elements named SymbolDefinition are read; other nodes are skipped. Loaded
            // ones are appended to existing definitions, not replacing them.
            foreach (object childNode in element.ChildNodes)
            {
                XmlElement symbolElement = childNode as XmlElement;
                if (symbolElement != null && symbolElement.Name == SymbolDefinition.XmlDefinition.ElementName)
                {
                    SymbolDefinition definition = new SymbolDefinition();
                    definition.Document = this.Document;
                    definition.OnDeserialize(ref symbolElement);
                    _SymbolDefinitions.Add(definition);
                }
            }
        }

        /// <summary>
        /// Indicates if the content of this property can be serialized using IXmlSerializable
        /// </summary>
        internal override bool CanSerializeDefinitionSettings
        {
            get { return true; }

        }

        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            // A missing or unknown SymbolSelection falls back to Palette, matching the field's
            // initial value.
            string val_string = element.XGetAttribute(SymbolPropertyDefinitionXML.Attribute_SymbolSelection);
            SymbolSelection newValue;
            if (!Enum.TryParse<SymbolSelection>(val_string, out newValue))
                newValue = SymbolSelection.Palette;
            _SymbolSelection = newValue;
        }

        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            element.XSetAttribute(SymbolPropertyDefinitionXML.Attribute_SymbolSelection, _SymbolSelection.ToString());
        }
        #endregion content methods
 

        #region Implementation of Property<string>

        protected override string ConvertValueFromString(string value)
        {
            return value;
        }

        protected override string ConvertValueToString(string value)
        {
            return value;
        }

        #endregion
    }
}
