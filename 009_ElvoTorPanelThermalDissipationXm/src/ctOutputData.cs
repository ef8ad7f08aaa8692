namespace ElvoTor.PanelThermalDissipation.XmlModel
{
    using System;
    using System.Diagnostics;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using Xml.Schema.Linq;
    
    
    /// <summary>
    /// Class corresponding to 'ctOutputData' element
    /// </summary>
    public class ctOutputData : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Explicitly converts the XElement instance to a strongly typed ctOutputData instance 
        /// </summary>
        /// <param name="xe">The XElement instance to convert</param>
        public static explicit operator ctOutputData(XElement xe)
        {
            // Wraps the element in place, so writing results through this object edits the loaded
            // document.
            return XTypedServices.ToXTypedElement<ctOutputData>(xe, LinqToXsdTypeManager.Instance as ILinqToXsdTypeManager);
        }
        
        /// <summary>
        /// Initializes a new instance of the ctOutputData class
        /// </summary>
        public ctOutputData()
        {
        }
        
        /// <summary>
        /// Gets or sets the AirConditionerPower attribute
        /// </summary>
        public System.Nullable<double> AirConditionerPower
        {
            // Each nullable getter returns null when the attribute is absent, not 0. This lets an
            // unset result be told apart from a computed zero.
            get
            {
                XAttribute attr = this.Attribute(XName.Get("AirConditionerPower", ""));
                if ((attr == null))
                {
                    return new Nullable<double>();
                }
                else
                {
                    // A value that is present is parsed as xs:double, for example "1250.5" becomes
                    // 1250.5.
                    return new Nullable<double>(XTypedServices.ParseValue<double>(attr, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype));
                }
            }
            set
            {
                // The same Nullable value is passed to SetAttribute as read. The null case is left
                // to the library.
                this.SetAttribute(XName.Get("AirConditionerPower", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the FanAirflow attribute
        /// </summary>
        public System.Nullable<double> FanAirflow
        {
            get
            {
                XAttribute attr = this.Attribute(XName.Get("FanAirflow", ""));
                if ((attr == null))
                {
                    return new Nullable<double>();
                }
                else
                {
                    return new Nullable<double>(XTypedServices.ParseValue<double>(attr, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype));
                }
            }
            set
            {
                this.SetAttribute(XName.Get("FanAirflow", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the HeaterResistorPower attribute
        /// </summary>
        public System.Nullable<double> HeaterResistorPower
        {
            get
            {
                XAttribute attr = this.Attribute(XName.Get("HeaterResistorPower", ""));
                if ((attr == null))
                {
                    return new Nullable<double>();
                }
                else
                {
                    return new Nullable<double>(XTypedServices.ParseValue<double>(attr, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype));
                }
            }
            set
            {
                this.SetAttribute(XName.Get("HeaterResistorPower", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the PanelSurface attribute
        /// </summary>
        public System.Nullable<double> PanelSurface
        {
            get
            {
                XAttribute attr = this.Attribute(XName.Get("PanelSurface", ""));
                if ((attr == null))
                {
                    return new Nullable<double>();
                }
                else
                {
                    return new Nullable<double>(XTypedServices.ParseValue<double>(attr, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype));
                }
            }
            set
            {
                this.SetAttribute(XName.Get("PanelSurface", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the TemperatureMinInside attribute
        /// </summary>
        public System.Nullable<int> TemperatureMinInside
        {
            get
            {
                XAttribute attr = this.Attribute(XName.Get("TemperatureMinInside", ""));
                if ((attr == null))
                {
                    return new Nullable<int>();
                }
                else
                {
                    // Inside temperatures are whole numbers typed xs:int, unlike the power and
                    // surface results, which are doubles.
                    return new Nullable<int>(XTypedServices.ParseValue<int>(attr, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype));
                }
            }
            set
            {
                this.SetAttribute(XName.Get("TemperatureMinInside", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the TemperatureMaxInside attribute
        /// </summary>
        public System.Nullable<int> TemperatureMaxInside
        {
            get
            {
                XAttribute attr = this.Attribute(XName.Get("TemperatureMaxInside", ""));
                if ((attr == null))
                {
                    return new Nullable<int>();
                }
                else
                {
                    return new Nullable<int>(XTypedServices.ParseValue<int>(attr, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype));
                }
            }
            set
            {
                this.SetAttribute(XName.Get("TemperatureMaxInside", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Int).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the TotalPowerDissipation attribute
        /// </summary>
        public double TotalPowerDissipation
        {
            get
            {
                // Not nullable and with no null check, unlike the attributes above, so this result
                // is expected to be present whenever it is read.
                return XTypedServices.ParseValue<double>(this.Attribute(XName.Get("TotalPowerDissipation", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("TotalPowerDissipation", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.Double).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the CoolingSolutionRequired attribute
        /// </summary>
        public string CoolingSolutionRequired
        {
            get
            {
                // Both required-flag attributes are free strings; this code sets no allowed
                // values.
                return XTypedServices.ParseValue<string>(this.Attribute(XName.Get("CoolingSolutionRequired", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("CoolingSolutionRequired", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
        }
        
        /// <summary>
        /// Gets or sets the HeaterResistorRequired attribute
        /// </summary>
        public string HeaterResistorRequired
        {
            get
            {
                return XTypedServices.ParseValue<string>(this.Attribute(XName.Get("HeaterResistorRequired", "")), XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
            }
            set
            {
                this.SetAttribute(XName.Get("HeaterResistorRequired", ""), value, XmlSchemaType.GetBuiltInSimpleType(XmlTypeCode.String).Datatype);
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
                // Names the schema type, not an element, which matches SchemaOrigin.Type below.
                return XName.Get("ctOutputData", "");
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
        /// Performs a deep cloning of the current ctOutputData instance
        /// </summary>
        public override XTypedElement Clone()
        {
            // Deep copy of the results, so editing the copy leaves the source document unchanged.
            return XTypedServices.CloneXTypedElement(this);
        }
        
        /// <summary>
        /// Gets the content model of the current object
        /// </summary>
        ContentModelEntity IXMetaData.GetContentModel()
        {
            // Attribute-only type, so there is no child order to keep and the default model is
            // used.
            return ContentModelEntity.Default;
        }
    }
}
