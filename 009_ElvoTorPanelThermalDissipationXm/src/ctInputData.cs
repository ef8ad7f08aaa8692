namespace ElvoTor.PanelThermalDissipation.XmlModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using Xml.Schema.Linq;
    
    
    /// <summary>
    /// Class corresponding to 'ctInputData' element
    /// </summary>
    public class ctInputData : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Built lazily by the UserAttribute getter and bound to this element, so list edits go
        /// straight into the XML.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTypedList<ctUserAttribute> UserAttributeField;
        
        /// <summary>
        /// Shared by all ctInputData instances and filled once in the static constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<XName, Type> localElementDictionary = new Dictionary<XName, Type>();
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static ContentModelEntity contentModel;
        
        /// <summary>
        /// Explicitly converts the XElement instance to a strongly typed ctInputData instance 
        /// </summary>
        /// <param name="xe">The XElement instance to convert</param>
        public static explicit operator ctInputData(XElement xe)
        {
            // Wraps the existing element in place; no copy is made.
            return XTypedServices.ToXTypedElement<ctInputData>(xe, LinqToXsdTypeManager.Instance as ILinqToXsdTypeManager);
        }
        
        /// <summary>
        /// Runs once, so each name is added to the dictionary exactly once.
        /// </summary>
        static ctInputData()
        {
            BuildElementDictionary();
            // This is the schema order of the children. UserAttribute comes last and may repeat.
            contentModel = new SequenceContentModelEntity(new ContentModelEntity[] {
                        new NamedContentModelEntity(XName.Get("Equipments", "")),
                        new NamedContentModelEntity(XName.Get("Busbar", "")),
                        new NamedContentModelEntity(XName.Get("Panel", "")),
                        new NamedContentModelEntity(XName.Get("Temperature", "")),
                        new NamedContentModelEntity(XName.Get("UserAttribute", ""))});
        }
        
        /// <summary>
        /// Initializes a new instance of the ctInputData class
        /// </summary>
        public ctInputData()
        {
        }
        
        /// <summary>
        /// Gets or sets the Equipments child element
        /// </summary>
        public ctEquipments Equipments
        {
            get
            {
                // Each single-child getter returns null when that child is absent.
                return ((ctEquipments)(this.GetElement(XName.Get("Equipments", ""))));
            }
            set
            {
                this.SetElement(XName.Get("Equipments", ""), value);
            }
        }
        
        /// <summary>
        /// Gets or sets the Busbar child element
        /// </summary>
        public ctBusbar Busbar
        {
            get
            {
                return ((ctBusbar)(this.GetElement(XName.Get("Busbar", ""))));
            }
            set
            {
                this.SetElement(XName.Get("Busbar", ""), value);
            }
        }
        
        /// <summary>
        /// Gets or sets the Panel child element
        /// </summary>
        public ctPanel Panel
        {
            get
            {
                return ((ctPanel)(this.GetElement(XName.Get("Panel", ""))));
            }
            set
            {
                this.SetElement(XName.Get("Panel", ""), value);
            }
        }
        
        /// <summary>
        /// Gets or sets the Temperature child element
        /// </summary>
        public ctTemperature Temperature
        {
            get
            {
                return ((ctTemperature)(this.GetElement(XName.Get("Temperature", ""))));
            }
            set
            {
                this.SetElement(XName.Get("Temperature", ""), value);
            }
        }
        
        /// <summary>
        /// Gets the list of UserAttribute child elements
        /// </summary>
        public IList<ctUserAttribute> UserAttribute
        {
            get
            {
                if ((this.UserAttributeField == null))
                {
                    // Created on first read. An input with no UserAttribute children therefore
                    // gives an empty list, never null.
                    this.UserAttributeField = new XTypedList<ctUserAttribute>(this, LinqToXsdTypeManager.Instance, XName.Get("UserAttribute", ""));
                }
                return this.UserAttributeField;
            }
            set
            {
                // Null only drops the cached wrapper. The next get builds a fresh list over
                // whatever UserAttribute elements the tree then holds.
                if ((value == null))
                {
                    this.UserAttributeField = null;
                }
                else
                {
                    if ((this.UserAttributeField == null))
                    {
                        // On the first assignment, a list is built from the given items.
                        this.UserAttributeField = XTypedList<ctUserAttribute>.Initialize(this, LinqToXsdTypeManager.Instance, value, XName.Get("UserAttribute", ""));
                    }
                    else
                    {
                        // Once a list exists, its contents are replaced in place, so the same list
                        // object stays valid for earlier callers.
                        XTypedServices.SetList(this.UserAttributeField, value);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the typed members dictionary
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<XName, Type> IXMetaData.LocalElementsDictionary
        {
            get
            {
                return localElementDictionary;
            }
        }
        
        /// <summary>
        /// Gets the expanded name of the schema element that corresponds to the current object
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XName IXMetaData.SchemaName
        {
            get
            {
                return XName.Get("ctInputData", "");
            }
        }
        
        /// <summary>
        /// Gets the schema type origin of the current object
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SchemaOrigin IXMetaData.TypeOrigin
        {
            get
            {
                return SchemaOrigin.Type;
            }
        }
        
        /// <summary>
        /// Gets the System.Type manager that provides a mapping between XSD built-in data type and Clt. datatypes
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ILinqToXsdTypeManager IXMetaData.TypeManager
        {
            get
            {
                return LinqToXsdTypeManager.Instance;
            }
        }
        
        /// <summary>
        /// Performs a deep cloning of the current ctInputData instance
        /// </summary>
        public override XTypedElement Clone()
        {
            return XTypedServices.CloneXTypedElement(this);
        }
        
        /// <summary>
        /// Builds the local element type dictionary
        /// </summary>
        private static void BuildElementDictionary()
        {
            // One entry per child in the content model. Keep both lists in step when the schema
            // changes.
            localElementDictionary.Add(XName.Get("Equipments", ""), typeof(ctEquipments));
            localElementDictionary.Add(XName.Get("Busbar", ""), typeof(ctBusbar));
            localElementDictionary.Add(XName.Get("Panel", ""), typeof(ctPanel));
            localElementDictionary.Add(XName.Get("Temperature", ""), typeof(ctTemperature));
            localElementDictionary.Add(XName.Get("UserAttribute", ""), typeof(ctUserAttribute));
        }
        
        /// <summary>
        /// Gets the content model of the current object
        /// </summary>
        ContentModelEntity IXMetaData.GetContentModel()
        {
            return contentModel;
        }
    }
}
