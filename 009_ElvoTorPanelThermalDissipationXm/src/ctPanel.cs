namespace ElvoTor.PanelThermalDissipation.XmlModel
{
    using System;
    using System.Diagnostics;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using Xml.Schema.Linq;
    
    
    /// <summary>
    /// Class corresponding to 'ctPanel' element
    /// </summary>
    public class ctPanel : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Explicitly converts the XElement instance to a strongly typed ctPanel instance 
        /// </summary>
        /// <param name="xe">The XElement instance to convert</param>
        public static explicit operator ctPanel(XElement xe)
        {
            // Wraps the element in place, so property writes change the source tree.
            return XTypedServices.ToXTypedElement<ctPanel>(xe, LinqToXsdTypeManager.Instance as ILinqToXsdTypeManager);
        }
        
        /// <summary>
        /// Initializes a new instance of the ctPanel class
        /// </summary>
        public ctPanel()
        {
        }
        
        /// <summary>
        /// Gets or sets the PartNumber attribute
        /// </summary>
        public string PartNumber
        {
            get
            {
                // The text attributes PartNumber, PlacingType and Material are plain xs:string,
                // with no value list enforced here.
                return XTypedServices.ParseValue<string>(this.Attribute(XName.Get("PartNumber", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("PartNumber", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the PlacingType attribute
        /// </summary>
        public string PlacingType
        {
            get
            {
                return XTypedServices.ParseValue<string>(this.Attribute(XName.Get("PlacingType", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("PlacingType", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the Material attribute
        /// </summary>
        public string Material
        {
            get
            {
                return XTypedServices.ParseValue<string>(this.Attribute(XName.Get("Material", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("Material", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the Width attribute
        /// </summary>
        public double Width
        {
            get
            {
                // Width, Height and Depth are xs:double and read without a null check, so all
                // three are expected present. For example, "600" reads as 600.0.
                return XTypedServices.ParseValue<double>(this.Attribute(XName.Get("Width", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
            set
            {
                // Written as given; this class does not check for zero or negative sizes.
                this.SetAttribute(XName.Get("Width", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the Height attribute
        /// </summary>
        public double Height
        {
            get
            {
                return XTypedServices.ParseValue<double>(this.Attribute(XName.Get("Height", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("Height", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the Depth attribute
        /// </summary>
        public double Depth
        {
            get
            {
                return XTypedServices.ParseValue<double>(this.Attribute(XName.Get("Depth", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("Depth", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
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
                // Schema type name; the element itself is named Panel in ctInputData.
                return XName.Get("ctPanel", "");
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
        /// Performs a deep cloning of the current ctPanel instance
        /// </summary>
        public override XTypedElement Clone()
        {
            // Deep copy; the clone shares no nodes with this panel.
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
