// Stand-in for the LinqToXsd runtime (Xml.Schema.Linq): simple type validators and their facets,
// holding the schema type and restriction facets the generated classes declare.
using System;
using System.Xml.Schema;

namespace Xml.Schema.Linq
{
    public enum XmlSchemaWhiteSpace
    {
        Preserve,
        Replace,
        Collapse
    }

    [Flags]
    public enum RestrictionFlags
    {
        Length = 0x0001,
        MinLength = 0x0002,
        MaxLength = 0x0004,
        Pattern = 0x0008,
        Enumeration = 0x0010,
        WhiteSpace = 0x0020,
        MaxInclusive = 0x0040,
        MaxExclusive = 0x0080,
        MinInclusive = 0x0100,
        MinExclusive = 0x0200,
        TotalDigits = 0x0400,
        FractionDigits = 0x0800
    }

    public class RestrictionFacets
    {
        public RestrictionFacets(RestrictionFlags flags, object[] enumeration, int fractionDigits, int length,
            object maxExclusive, object maxInclusive, int maxLength, object minExclusive, object minInclusive,
            int minLength, string[] patterns, int totalDigits, XmlSchemaWhiteSpace whiteSpace)
        {
            Flags = flags;
            Enumeration = enumeration;
            FractionDigits = fractionDigits;
            Length = length;
            MaxExclusive = maxExclusive;
            MaxInclusive = maxInclusive;
            MaxLength = maxLength;
            MinExclusive = minExclusive;
            MinInclusive = minInclusive;
            MinLength = minLength;
            Patterns = patterns;
            TotalDigits = totalDigits;
            WhiteSpace = whiteSpace;
        }

        public RestrictionFlags Flags { get; }
        public object[] Enumeration { get; }
        public int FractionDigits { get; }
        public int Length { get; }
        public object MaxExclusive { get; }
        public object MaxInclusive { get; }
        public int MaxLength { get; }
        public object MinExclusive { get; }
        public object MinInclusive { get; }
        public int MinLength { get; }
        public string[] Patterns { get; }
        public int TotalDigits { get; }
        public XmlSchemaWhiteSpace WhiteSpace { get; }
    }

    public abstract class SimpleTypeValidator
    {
        protected SimpleTypeValidator(XmlSchemaSimpleType type, RestrictionFacets facets)
        {
            DataType = type;
            RestrictionFacets = facets;
        }

        public XmlSchemaSimpleType DataType { get; }
        public RestrictionFacets RestrictionFacets { get; }
    }

    /// <summary>
    /// Holds the type and facets only: unlike the library's validator it has no TryParseValue, so
    /// no value is ever checked against the facets.
    /// </summary>
    public class AtomicSimpleTypeValidator : SimpleTypeValidator
    {
        public AtomicSimpleTypeValidator(XmlSchemaSimpleType type, RestrictionFacets facets)
            : base(type, facets)
        {
        }
    }
}
