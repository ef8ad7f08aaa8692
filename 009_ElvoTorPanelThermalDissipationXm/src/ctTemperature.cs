namespace ElvoTor.PanelThermalDissipation.XmlModel
{
    using System;
    using System.Diagnostics;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using Xml.Schema.Linq;
    
    
    /// <summary>
    /// Class corresponding to 'ctTemperature' element
    /// </summary>
    public class ctTemperature : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Explicitly converts the XElement instance to a strongly typed ctTemperature instance 
        /// </summary>
        /// <param name="xe">The XElement instance to convert</param>
        public static explicit operator ctTemperature(XElement xe)
        {
            // Wraps the element in place; setters write straight into that element.
            return XTypedServices.ToXTypedElement<ctTemperature>(xe, LinqToXsdTypeManager.Instance as ILinqToXsdTypeManager);
        }
        
        /// <summary>
        /// Initializes a new instance of the ctTemperature class
        /// </summary>
        public ctTemperature()
        {
        }
        
        /// <summary>
        /// Gets or sets the MinInside attribute
        /// </summary>
        public int MinInside
        {
            get
            {
                // All four limits are plain int with no null check, so every one is expected on
                // the element. Values are whole degrees typed xs:int, for example "-5" reads as
                // -5.
                return XTypedServices.ParseValue<int>(this.Attribute(XName.Get("MinInside", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
            set
            {
                // Stored as given; this class does not check that the minimum stays at or below
                // the maximum.
                this.SetAttribute(XName.Get("MinInside", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the MaxInside attribute
        /// </summary>
        public int MaxInside
        {
            get
            {
                return XTypedServices.ParseValue<int>(this.Attribute(XName.Get("MaxInside", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("MaxInside", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the MinOutside attribute
        /// </summary>
        public int MinOutside
        {
            get
            {
                return XTypedServices.ParseValue<int>(this.Attribute(XName.Get("MinOutside", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("MinOutside", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the MaxOutside attribute
        /// </summary>
        public int MaxOutside
        {
            get
            {
                return XTypedServices.ParseValue<int>(this.Attribute(XName.Get("MaxOutside", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("MaxOutside", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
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
                // Schema type name; the element itself is named Temperature in ctInputData.
                return XName.Get("ctTemperature", "");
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
        /// Performs a deep cloning of the current ctTemperature instance
        /// </summary>
        public override XTypedElement Clone()
        {
            // Deep copy of the limits element.
            return XTypedServices.CloneXTypedElement(this);
        }
        
        /// <summary>
        /// Gets the content model of the current object
        /// </summary>
        ContentModelEntity IXMetaData.GetContentModel()
        {
            // Attribute-only type, so the default content model applies.
            return ContentModelEntity.Default;
        }
    }
}
