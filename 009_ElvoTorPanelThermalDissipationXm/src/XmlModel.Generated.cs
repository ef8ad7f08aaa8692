/*
 * Gives typed access to the XML of a panel heat-dissipation file. Busbar power, groups of
 * equipment organised by part number with a concurrency factor, and name/value user attributes are
 * each read and written as attributes and child elements of an underlying XElement. A caller
 * usually casts an XElement to ctEquipments, then walks its PartNumber list of ctPartNumber
 * wrappers and each one's Equipment list of ctEquipment wrappers. No values are copied into
 * fields, so the XML tree is the only shared state, and the static dictionaries and content models
 * are filled once per type. The sealed t* classes hold only static validators that carry the
 * simple-type facets (lengths, ranges, allowed words), and this disable/restore pair silences the
 * missing-documentation warning over the whole file.
 */
#pragma warning disable 1591

namespace ElvoTor.PanelThermalDissipation.XmlModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Schema;
    using System.Xml.Linq;
    using System.Xml;
    using Xml.Schema.Linq;
    
    
    /// <summary>
    /// ctBusbar
    /// </summary>
    public class ctBusbar : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Wraps an existing XElement in a ctBusbar through the shared type manager, so attribute
        /// reads and writes go straight to that element.
        /// </summary>
        public static explicit operator ctBusbar(XElement xe) => XTypedServices.ToXTypedElement<ctBusbar>(xe, (ILinqToXsdTypeManager) LinqToXsdTypeManager.Instance);
        
        public ctBusbar()
        {
        }
        
        public double PowerDissipation
        {
            get
            {
                // Reads the unqualified PowerDissipation attribute as xs:double. Unlike
                // ConcurrencyFactor, this call passes no default value.
                return XTypedServices.ParseValue<double>(base.Attribute(XName.Get("PowerDissipation", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double).Datatype);
            }
            set
            {
                // Formats the value with the plain xs:double datatype. This setter does not
                // consult tPower.TypeDefinition, so its non-negative rule is not applied on this
                // path.
                base.SetAttribute(XName.Get("PowerDissipation", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double).Datatype);
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XName IXMetaData.SchemaName
        {
            get
            {
                // Names the schema type in the empty namespace, matching the unqualified attribute
                // and element names used throughout this file.
                return XName.Get("ctBusbar", "");
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SchemaOrigin IXMetaData.TypeOrigin
        {
            get
            {
                // Every complex type here reports SchemaOrigin.Fragment in the same way.
                return SchemaOrigin.Fragment;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ILinqToXsdTypeManager IXMetaData.TypeManager
        {
            get
            {
                // Returns the same singleton manager that the explicit cast uses, so wrappers
                // created either way resolve types identically.
                return LinqToXsdTypeManager.Instance;
            }
        }
        
        public override XTypedElement Clone()
        {
            // Produces a new ctBusbar over a cloned element, so edits to the copy do not reach
            // this instance's XML.
            return XTypedServices.CloneXTypedElement<ctBusbar>(this);
        }
        
        ContentModelEntity IXMetaData.GetContentModel()
        {
            // Uses the default content model because ctBusbar declares no child elements, only the
            // PowerDissipation attribute.
            return global::Xml.Schema.Linq.ContentModelEntity.Default;
        }
    }
    
    /// <summary>
    /// ctEquipments
    /// </summary>
    public class ctEquipments : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Caches the list wrapper over the PartNumber children. It stays null until the PartNumber
        /// getter first runs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTypedList<ctPartNumber> PartNumberField;
        
        /// <summary>
        /// Holds 80, parsed with XmlConvert so it follows XML number rules. This is what
        /// ConcurrencyFactor returns when the attribute is absent, and it sits inside the 0 to 100
        /// range of tConcurrencyFactor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static double ConcurrencyFactorDefaultValue = System.Xml.XmlConvert.ToDouble("80");
        
        /// <summary>
        /// Static and shared by all instances. It maps child element names to wrapper types, so a
        /// PartNumber child is materialised as a ctPartNumber.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<XName, Type> localElementDictionary = new Dictionary<XName, Type>();
        
        /// <summary>
        /// Describes the children as a sequence of PartNumber elements. The same object is returned
        /// by GetContentModel for every instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static ContentModelEntity contentModel = new SequenceContentModelEntity(new ContentModelEntity[] {
                    new NamedContentModelEntity(XName.Get("PartNumber", ""))});
        
        public static explicit operator ctEquipments(XElement xe) => XTypedServices.ToXTypedElement<ctEquipments>(xe, (ILinqToXsdTypeManager) LinqToXsdTypeManager.Instance);
        
        /// <summary>
        /// Static field initializers run before this body, so localElementDictionary already exists
        /// when BuildElementDictionary adds to it.
        /// </summary>
        static ctEquipments()
        {
            BuildElementDictionary();
        }
        
        public ctEquipments()
        {
        }
        
        public IList<ctPartNumber> PartNumber
        {
            get
            {
                // Creates the list lazily on first access and binds it to this element and the
                // PartNumber name, so adding to it adds XML children.
                if ((PartNumberField == null))
                {
                    PartNumberField = new XTypedList<ctPartNumber>(this, LinqToXsdTypeManager.Instance, XName.Get("PartNumber", ""));
                }
                return PartNumberField;
            }
            set
            {
                // A null assignment only drops the cached wrapper. The next get builds a fresh
                // list bound to the same element name.
                if ((value == null))
                {
                    PartNumberField = null;
                }
                else
                {
                    if ((PartNumberField == null))
                    {
                        // With no cached list yet, Initialize builds one bound to this element and
                        // fills it from the supplied items.
                        PartNumberField = XTypedList<ctPartNumber>.Initialize(this, LinqToXsdTypeManager.Instance, value, XName.Get("PartNumber", ""));
                    }
                    else
                    {
                        // With a list already cached, SetList replaces its contents with the given
                        // items and keeps the same wrapper instance.
                        XTypedServices.SetList<ctPartNumber>(PartNumberField, value);
                    }
                }
            }
        }
        
        public double ConcurrencyFactor
        {
            get
            {
                // Passing the default makes a missing ConcurrencyFactor attribute read as 80
                // instead of falling through to whatever ParseValue does without one.
                return XTypedServices.ParseValue<double>(base.Attribute(XName.Get("ConcurrencyFactor", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double).Datatype, ctEquipments.ConcurrencyFactorDefaultValue);
            }
            set
            {
                // Writes the attribute even when the value equals the default of 80. The 0 to 100
                // bounds from tConcurrencyFactor are not referenced here.
                base.SetAttribute(XName.Get("ConcurrencyFactor", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double).Datatype);
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<XName, Type> IXMetaData.LocalElementsDictionary
        {
            get
            {
                // Lets the type manager look up the child element types from the static dictionary
                // without creating an instance.
                return ctEquipments.localElementDictionary;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XName IXMetaData.SchemaName
        {
            get
            {
                return XName.Get("ctEquipments", "");
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SchemaOrigin IXMetaData.TypeOrigin
        {
            get
            {
                return SchemaOrigin.Fragment;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ILinqToXsdTypeManager IXMetaData.TypeManager
        {
            get
            {
                return LinqToXsdTypeManager.Instance;
            }
        }
        
        public override XTypedElement Clone()
        {
            return XTypedServices.CloneXTypedElement<ctEquipments>(this);
        }
        
        private static void BuildElementDictionary()
        {
            // Dictionary.Add throws on a duplicate key, but this runs only once, from the static
            // constructor.
            ctEquipments.localElementDictionary.Add(XName.Get("PartNumber", ""), typeof(ctPartNumber));
        }
        
        ContentModelEntity IXMetaData.GetContentModel()
        {
            // Returns the shared sequence-of-PartNumber model built in the static field
            // initializer.
            return ctEquipments.contentModel;
        }
    }
    
    /// <summary>
    /// ctPartNumber
    /// </summary>
    public class ctPartNumber : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Caches the wrapper over the Equipment children, created lazily by the Equipment getter
        /// in the same way as PartNumberField in ctEquipments.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTypedList<ctEquipment> EquipmentField;
        
        /// <summary>
        /// Returned by Modified when the attribute is missing. "No" is one of the two values tYesNo
        /// allows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string ModifiedDefaultValue = "No";
        
        /// <summary>
        /// Maps the Equipment child name to ctEquipment, and the static constructor fills it once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<XName, Type> localElementDictionary = new Dictionary<XName, Type>();
        
        /// <summary>
        /// Declares the children as a sequence of Equipment elements.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static ContentModelEntity contentModel = new SequenceContentModelEntity(new ContentModelEntity[] {
                    new NamedContentModelEntity(XName.Get("Equipment", ""))});
        
        public static explicit operator ctPartNumber(XElement xe) => XTypedServices.ToXTypedElement<ctPartNumber>(xe, (ILinqToXsdTypeManager) LinqToXsdTypeManager.Instance);
        
        /// <summary>
        /// Runs after the static field initializers, so the dictionary is ready before Equipment is
        /// registered.
        /// </summary>
        static ctPartNumber()
        {
            BuildElementDictionary();
        }
        
        public ctPartNumber()
        {
        }
        
        public IList<ctEquipment> Equipment
        {
            get
            {
                if ((EquipmentField == null))
                {
                    // Builds the list on first use and binds it to this element, so changes to it
                    // edit the Equipment child elements.
                    EquipmentField = new XTypedList<ctEquipment>(this, LinqToXsdTypeManager.Instance, XName.Get("Equipment", ""));
                }
                return EquipmentField;
            }
            set
            {
                if ((value == null))
                {
                    // Clears only the cached wrapper, the same as the PartNumber setter of
                    // ctEquipments.
                    EquipmentField = null;
                }
                else
                {
                    if ((EquipmentField == null))
                    {
                        // Initializes a new bound list from the supplied items when none is
                        // cached. Otherwise SetList below replaces the contents of the existing
                        // list.
                        EquipmentField = XTypedList<ctEquipment>.Initialize(this, LinqToXsdTypeManager.Instance, value, XName.Get("Equipment", ""));
                    }
                    else
                    {
                        XTypedServices.SetList<ctEquipment>(EquipmentField, value);
                    }
                }
            }
        }
        
        public string PartNumber
        {
            get
            {
                // Here PartNumber is a string attribute of this element, distinct from the
                // PartNumber child list on ctEquipments. tPartNumber allows 0 to 255 characters,
                // but this getter parses with plain xs:string.
                return XTypedServices.ParseValue<string>(base.Attribute(XName.Get("PartNumber", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
            set
            {
                base.SetAttribute(XName.Get("PartNumber", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
        }
        
        public double PowerDissipation
        {
            get
            {
                // Reads the part's PowerDissipation attribute as xs:double with no default, the
                // same way as ctBusbar.
                return XTypedServices.ParseValue<double>(base.Attribute(XName.Get("PowerDissipation", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double).Datatype);
            }
            set
            {
                base.SetAttribute(XName.Get("PowerDissipation", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double).Datatype);
            }
        }
        
        public string Modified
        {
            get
            {
                // A missing Modified attribute reads as "No". Any string present is returned as
                // is, because the value is parsed as plain xs:string and not checked against
                // tYesNo.
                return XTypedServices.ParseValue<string>(base.Attribute(XName.Get("Modified", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype, ctPartNumber.ModifiedDefaultValue);
            }
            set
            {
                // Stores the string unchanged. Writing "yes" in lower case would not match the
                // tYesNo enumeration, which is case-sensitive.
                base.SetAttribute(XName.Get("Modified", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<XName, Type> IXMetaData.LocalElementsDictionary
        {
            get
            {
                return ctPartNumber.localElementDictionary;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XName IXMetaData.SchemaName
        {
            get
            {
                return XName.Get("ctPartNumber", "");
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SchemaOrigin IXMetaData.TypeOrigin
        {
            get
            {
                return SchemaOrigin.Fragment;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ILinqToXsdTypeManager IXMetaData.TypeManager
        {
            get
            {
                return LinqToXsdTypeManager.Instance;
            }
        }
        
        public override XTypedElement Clone()
        {
            return XTypedServices.CloneXTypedElement<ctPartNumber>(this);
        }
        
        private static void BuildElementDictionary()
        {
            // Registers the only child element name. Adding a second child kind would need an
            // entry here and in contentModel.
            ctPartNumber.localElementDictionary.Add(XName.Get("Equipment", ""), typeof(ctEquipment));
        }
        
        ContentModelEntity IXMetaData.GetContentModel()
        {
            return ctPartNumber.contentModel;
        }
    }
    
    /// <summary>
    /// ctEquipment
    /// </summary>
    public class ctEquipment : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Casts an XElement to a ctEquipment wrapper. ctEquipment carries only a Tag attribute and
        /// no children.
        /// </summary>
        public static explicit operator ctEquipment(XElement xe) => XTypedServices.ToXTypedElement<ctEquipment>(xe, (ILinqToXsdTypeManager) LinqToXsdTypeManager.Instance);
        
        public ctEquipment()
        {
        }
        
        public string Tag
        {
            get
            {
                // Reads the Tag attribute as a plain string. tTag caps it at 128 characters, but
                // that validator is not used here.
                return XTypedServices.ParseValue<string>(base.Attribute(XName.Get("Tag", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
            set
            {
                base.SetAttribute(XName.Get("Tag", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XName IXMetaData.SchemaName
        {
            get
            {
                return XName.Get("ctEquipment", "");
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SchemaOrigin IXMetaData.TypeOrigin
        {
            get
            {
                return SchemaOrigin.Fragment;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ILinqToXsdTypeManager IXMetaData.TypeManager
        {
            get
            {
                return LinqToXsdTypeManager.Instance;
            }
        }
        
        public override XTypedElement Clone()
        {
            return XTypedServices.CloneXTypedElement<ctEquipment>(this);
        }
        
        /// <summary>
        /// Uses the default model because ctEquipment has no child elements.
        /// </summary>
        ContentModelEntity IXMetaData.GetContentModel()
        {
            return global::Xml.Schema.Linq.ContentModelEntity.Default;
        }
    }
    
    /// <summary>
    /// ctUserAttribute
    /// </summary>
    public class ctUserAttribute : XTypedElement, IXMetaData
    {
        
        /// <summary>
        /// Wraps an XElement holding one user-defined name/value pair.
        /// </summary>
        public static explicit operator ctUserAttribute(XElement xe) => XTypedServices.ToXTypedElement<ctUserAttribute>(xe, (ILinqToXsdTypeManager) LinqToXsdTypeManager.Instance);
        
        public ctUserAttribute()
        {
        }
        
        public string AttributeName
        {
            get
            {
                // Reads AttributeName as xs:string. tAttributeName allows 0 to 255 characters.
                return XTypedServices.ParseValue<string>(base.Attribute(XName.Get("AttributeName", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
            set
            {
                base.SetAttribute(XName.Get("AttributeName", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
        }
        
        public string AttributeValue
        {
            get
            {
                // Reads AttributeValue in the same way, with tAttributeValue limits of 0 to 255
                // characters.
                return XTypedServices.ParseValue<string>(base.Attribute(XName.Get("AttributeValue", "")), global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
            set
            {
                base.SetAttribute(XName.Get("AttributeValue", ""), value, global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String).Datatype);
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XName IXMetaData.SchemaName
        {
            get
            {
                return XName.Get("ctUserAttribute", "");
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SchemaOrigin IXMetaData.TypeOrigin
        {
            get
            {
                return SchemaOrigin.Fragment;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ILinqToXsdTypeManager IXMetaData.TypeManager
        {
            get
            {
                return LinqToXsdTypeManager.Instance;
            }
        }
        
        public override XTypedElement Clone()
        {
            // Returns an independent copy of the pair, backed by a cloned element.
            return XTypedServices.CloneXTypedElement<ctUserAttribute>(this);
        }
        
        ContentModelEntity IXMetaData.GetContentModel()
        {
            return global::Xml.Schema.Linq.ContentModelEntity.Default;
        }
    }

    /// <summary>
    /// tPartNumber
    /// </summary>
    public sealed class tPartNumber
    {
        
        /// <summary>
        /// Accepts strings of 0 to 255 characters with whitespace preserved. The MinLength flag is
        /// set with a value of 0, so the empty string passes, while a 256-character string fails.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String), new RestrictionFacets(RestrictionFlags.MinLength | RestrictionFlags.MaxLength, null, 0, 0, null, null, 255, null, null, 0, null, 0, XmlSchemaWhiteSpace.Preserve));
        /// <summary>
        /// The private constructor prevents instances, because the class exists only to carry the
        /// static validator.
        /// </summary>
        private tPartNumber()
        {
        }
    }

    /// <summary>
    /// tDouble
    /// </summary>
    public sealed class tDouble
    {
        
        /// <summary>
        /// Plain xs:double with no facets, so any double literal is accepted, including negatives.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double), null);
        private tDouble()
        {
        }
    }

    /// <summary>
    /// tPower
    /// </summary>
    public sealed class tPower
    {
        
        /// <summary>
        /// Double with an inclusive minimum of 0 and whitespace collapsed. For example " 0 " passes
        /// as 0, while -0.5 fails.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double), new RestrictionFacets(RestrictionFlags.MinInclusive, null, 0, 0, null, null, 0, null, 0d, 0, null, 0, XmlSchemaWhiteSpace.Collapse));
        private tPower()
        {
        }
    }

    /// <summary>
    /// tPanelSurface
    /// </summary>
    public sealed class tPanelSurface
    {
        
        /// <summary>
        /// Uses the same facets as tPower, so a surface of 0 is valid and anything below it is not.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double), new RestrictionFacets(RestrictionFlags.MinInclusive, null, 0, 0, null, null, 0, null, 0d, 0, null, 0, XmlSchemaWhiteSpace.Collapse));
        private tPanelSurface()
        {
        }
    }

    /// <summary>
    /// tTemperature
    /// </summary>
    public sealed class tTemperature
    {
        
        /// <summary>
        /// xs:int with no facets, so any value in the 32-bit signed range is valid, including
        /// negative temperatures.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Int), null);
        private tTemperature()
        {
        }
    }

    /// <summary>
    /// tPlacingType
    /// </summary>
    public sealed class tPlacingType
    {
        
        /// <summary>
        /// Placing must match one of the twelve single capital letters A through M, without I, exactly
        /// (the types the calculation and the placing pictures know). Lower case and padded values
        /// fail because whitespace is preserved.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String), new RestrictionFacets(RestrictionFlags.Enumeration, new object[] {
                        "A",
                        "B",
                        "C",
                        "D",
                        "E",
                        "F",
                        "G",
                        "H",
                        "J",
                        "K",
                        "L",
                        "M"}, 0, 0, null, null, 0, null, null, 0, null, 0, XmlSchemaWhiteSpace.Preserve));
        private tPlacingType()
        {
        }
    }

    /// <summary>
    /// tMaterial
    /// </summary>
    public sealed class tMaterial
    {
        
        /// <summary>
        /// Matching is exact and case-sensitive with whitespace preserved. "Stainless Steel" needs
        /// its single inner space, and "steel" or "Aluminum" fail.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String), new RestrictionFacets(RestrictionFlags.Enumeration, new object[] {
                        "Steel",
                        "Plastic",
                        "Stainless Steel",
                        "Aluminium"}, 0, 0, null, null, 0, null, null, 0, null, 0, XmlSchemaWhiteSpace.Preserve));
        private tMaterial()
        {
        }
    }

    /// <summary>
    /// tDimension
    /// </summary>
    public sealed class tDimension
    {
        
        /// <summary>
        /// Requires a non-negative double, the same as tPower and tPanelSurface, so a dimension of
        /// 0 is allowed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double), new RestrictionFacets(RestrictionFlags.MinInclusive, null, 0, 0, null, null, 0, null, 0d, 0, null, 0, XmlSchemaWhiteSpace.Collapse));
        private tDimension()
        {
        }
    }

    /// <summary>
    /// tConcurrencyFactor
    /// </summary>
    public sealed class tConcurrencyFactor
    {
        
        /// <summary>
        /// Requires a double from 0 to 100 inclusive. For example 100 passes and 100.1 fails, and
        /// the ctEquipments default of 80 lies inside the range.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Double), new RestrictionFacets(RestrictionFlags.MaxInclusive | RestrictionFlags.MinInclusive, null, 0, 0, null, 100d, 0, null, 0d, 0, null, 0, XmlSchemaWhiteSpace.Collapse));
        private tConcurrencyFactor()
        {
        }
    }

    /// <summary>
    /// tYesNo
    /// </summary>
    public sealed class tYesNo
    {
        
        /// <summary>
        /// Only the exact strings "Yes" and "No" are allowed. Case and surrounding spaces both
        /// count, since whitespace is preserved.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String), new RestrictionFacets(RestrictionFlags.Enumeration, new object[] {
                        "Yes",
                        "No"}, 0, 0, null, null, 0, null, null, 0, null, 0, XmlSchemaWhiteSpace.Preserve));
        private tYesNo()
        {
        }
    }

    /// <summary>
    /// tTag
    /// </summary>
    public sealed class tTag
    {
        
        /// <summary>
        /// Accepts 0 to 128 characters with whitespace preserved, half the 255 limit of the other
        /// string types.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String), new RestrictionFacets(RestrictionFlags.MinLength | RestrictionFlags.MaxLength, null, 0, 0, null, null, 128, null, null, 0, null, 0, XmlSchemaWhiteSpace.Preserve));
        private tTag()
        {
        }
    }

    /// <summary>
    /// tXSDVersion
    /// </summary>
    public sealed class tXSDVersion
    {
        
        /// <summary>
        /// Decimal bounds built as 199 and 100 with a scale of 2 give 1.99 and 1.00, with at most
        /// two fraction digits. So "1.5" passes, while "1.505" and "2.00" fail.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.Decimal), new RestrictionFacets(RestrictionFlags.FractionDigits | RestrictionFlags.MaxInclusive | RestrictionFlags.MinInclusive, null, 2, 0, null, new decimal(199, 0, 0, false, 2), 0, null, new decimal(100, 0, 0, false, 2), 0, null, 0, XmlSchemaWhiteSpace.Collapse));
        private tXSDVersion()
        {
        }
    }

    /// <summary>
    /// tAttributeValue
    /// </summary>
    public sealed class tAttributeValue
    {
        
        /// <summary>
        /// Accepts values of 0 to 255 characters, the same facets as tPartNumber and
        /// tAttributeName.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String), new RestrictionFacets(RestrictionFlags.MinLength | RestrictionFlags.MaxLength, null, 0, 0, null, null, 255, null, null, 0, null, 0, XmlSchemaWhiteSpace.Preserve));
        private tAttributeValue()
        {
        }
    }

    /// <summary>
    /// tAttributeName
    /// </summary>
    public sealed class tAttributeName
    {
        
        /// <summary>
        /// Uses the same 0 to 255 character rule as tAttributeValue, with whitespace preserved.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static SimpleTypeValidator TypeDefinition = new AtomicSimpleTypeValidator(global::System.Xml.Schema.XmlSchemaType.GetBuiltInSimpleType(global::System.Xml.Schema.XmlTypeCode.String), new RestrictionFacets(RestrictionFlags.MinLength | RestrictionFlags.MaxLength, null, 0, 0, null, null, 255, null, null, 0, null, 0, XmlSchemaWhiteSpace.Preserve));
        private tAttributeName()
        {
        }
    }
}
#pragma warning restore 1591
