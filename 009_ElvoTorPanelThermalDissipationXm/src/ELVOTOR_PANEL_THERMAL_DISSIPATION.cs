namespace ElvoTor.PanelThermalDissipation.XmlModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using Xml.Schema.Linq;
    
    
    /// <summary>
    /// Class corresponding to 'ELVOTOR_PANEL_THERMAL_DISSIPATION' element
    /// </summary>
    public class ELVOTOR_PANEL_THERMAL_DISSIPATION : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Element-name-to-type map, shared by every instance and filled once by the static
        /// constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<XName, Type> localElementDictionary = new Dictionary<XName, Type>();
        
        /// <summary>
        /// Child order InputData then OutputData, built once in the static constructor and returned
        /// by GetContentModel.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static ContentModelEntity contentModel;
        
        /// <summary>
        /// Explicitly converts the XElement instance to a strongly typed ELVOTOR_PANEL_THERMAL_DISSIPATION instance 
        /// </summary>
        /// <param name="xe">The XElement instance to convert</param>
        public static explicit operator ELVOTOR_PANEL_THERMAL_DISSIPATION(XElement xe)
        {
            // Wraps the given XElement rather than parsing text, so the typed object reads and
            // writes that same element tree.
            return XTypedServices.ToXTypedElement<ELVOTOR_PANEL_THERMAL_DISSIPATION>(xe, LinqToXsdTypeManager.Instance as ILinqToXsdTypeManager);
        }
        
        /// <summary>
        /// Runs once per application domain. Because of that, the Dictionary.Add calls in
        /// BuildElementDictionary cannot meet a duplicate key, which would make them throw.
        /// </summary>
        static ELVOTOR_PANEL_THERMAL_DISSIPATION()
        {
            // The dictionary is filled before the content model is built. Both must exist before
            // any instance asks for its metadata.
            BuildElementDictionary();
            // The sequence order is the schema order: InputData must come before OutputData. Keep
            // it in step with the schema when adding children.
            contentModel = new SequenceContentModelEntity(new ContentModelEntity[] {
                        new NamedContentModelEntity(XName.Get("InputData", "")),
                        new NamedContentModelEntity(XName.Get("OutputData", ""))});
        }
        
        /// <summary>
        /// Initializes a new instance of the ELVOTOR_PANEL_THERMAL_DISSIPATION class
        /// </summary>
        public ELVOTOR_PANEL_THERMAL_DISSIPATION()
        {
        }
        
        /// <summary>
        /// Gets or sets the InputData child element
        /// </summary>
        public ctInputData InputData
        {
            get
            {
                // Returns null when the file has no InputData child.
                return ((ctInputData)(this.GetElement(XName.Get("InputData", ""))));
            }
            set
            {
                // The setter stores the child under the InputData name, so the content model below
                // decides where it sits.
                this.SetElement(XName.Get("InputData", ""), value);
            }
        }
        
        /// <summary>
        /// Gets or sets the OutputData child element
        /// </summary>
        public ctOutputData OutputData
        {
            get
            {
                // Returns null when the file holds no OutputData child, for example before any
                // result has been written.
                return ((ctOutputData)(this.GetElement(XName.Get("OutputData", ""))));
            }
            set
            {
                this.SetElement(XName.Get("OutputData", ""), value);
            }
        }
        
        /// <summary>
        /// Gets or sets the XSDversion attribute
        /// </summary>
        public decimal XSDversion
        {
            get
            {
                // There is no null check here, unlike the nullable attributes in ctOutputData, so
                // callers should treat XSDversion as a required attribute.
                return XTypedServices.ParseValue<decimal>(this.Attribute(XName.Get("XSDversion", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Decimal).Datatype);
            }
            set
            {
                // Written through the xs:decimal datatype, so it round-trips as an exact decimal,
                // not a binary floating value.
                this.SetAttribute(XName.Get("XSDversion", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Decimal).Datatype);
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
                return XName.Get("ELVOTOR_PANEL_THERMAL_DISSIPATION", "");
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
                return SchemaOrigin.Element;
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
        /// Builds the local element type dictionary
        /// </summary>
        private static void BuildElementDictionary()
        {
            // Each child name maps to the typed class used to wrap it. A name missing here would
            // not come back as its typed class.
            localElementDictionary.Add(XName.Get("InputData", ""), typeof(ctInputData));
            localElementDictionary.Add(XName.Get("OutputData", ""), typeof(ctOutputData));
        }
        
        /// <summary>
        ///Saves the current object instance to a specified file
        /// </summary>
        /// <param name="xmlFile">The file where to save the current object instance</param>
        public void Save(string xmlFile)
        {
            // All Save overloads write the underlying untyped XElement, so what is saved is
            // exactly the current tree.
            XTypedServices.Save(xmlFile, this.Untyped);
        }
        
        /// <summary>
        ///Saves the current object instance to a specified text writer
        /// </summary>
        /// <param name="tw">The text writer where to save the current object</param>
        public void Save(TextWriter tw)
        {
            XTypedServices.Save(tw, this.Untyped);
        }
        
        /// <summary>
        ///Saves the current object instance to a specified xml writer
        /// </summary>
        /// <param name="xmlWriter">The xml writer where to save the current object</param>
        public void Save(XmlWriter xmlWriter)
        {
            XTypedServices.Save(xmlWriter, this.Untyped);
        }
        
        /// <summary>
        ///Loads an instance of ELVOTOR_PANEL_THERMAL_DISSIPATION from a specified inputUri
        /// </summary>
        /// <param name="xmlFile">InputUri referencing the file from where to load the ELVOTOR_PANEL_THERMAL_DISSIPATION instance</param>
        public static ELVOTOR_PANEL_THERMAL_DISSIPATION Load(string xmlFile)
        {
            // Load and Parse return the typed root. Input that is not well-formed XML makes the
            // underlying XML reader fail.
            return XTypedServices.Load<ELVOTOR_PANEL_THERMAL_DISSIPATION>(xmlFile);
        }
        
        /// <summary>
        ///Loads an instance of ELVOTOR_PANEL_THERMAL_DISSIPATION from a specified text reader
        /// </summary>
        /// <param name="xmlFile">TextReader that references the data to use when loading the ELVOTOR_PANEL_THERMAL_DISSIPATION instance</param>
        public static ELVOTOR_PANEL_THERMAL_DISSIPATION Load(TextReader xmlFile)
        {
            return XTypedServices.Load<ELVOTOR_PANEL_THERMAL_DISSIPATION>(xmlFile);
        }
        
        /// <summary>
        ///Parses an instance of ELVOTOR_PANEL_THERMAL_DISSIPATION from a specified xml string
        /// </summary>
        /// <param name="xml">Xml text holding the ELVOTOR_PANEL_THERMAL_DISSIPATION instance</param>
        public static ELVOTOR_PANEL_THERMAL_DISSIPATION Parse(string xml)
        {
            return XTypedServices.Parse<ELVOTOR_PANEL_THERMAL_DISSIPATION>(xml);
        }
        
        /// <summary>
        /// Performs a deep cloning of the current ELVOTOR_PANEL_THERMAL_DISSIPATION instance
        /// </summary>
        public override XTypedElement Clone()
        {
            // Deep copy. Changes to the clone never touch this instance's XML tree.
            return XTypedServices.CloneXTypedElement(this);
        }
        
        /// <summary>
        /// Gets the content model of the current object
        /// </summary>
        ContentModelEntity IXMetaData.GetContentModel()
        {
            // Static and shared by all instances, so it must not be changed per object.
            return contentModel;
        }
    }
}
