// Stand-in for the LinqToXsd runtime (Xml.Schema.Linq): the metadata interfaces and content models
// that generated typed classes implement. Content models list child names in schema order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Xml.Schema.Linq
{
    public enum SchemaOrigin
    {
        None,
        Element,
        Fragment,
        Type
    }

    public interface IXTyped
    {
        XElement Untyped { get; set; }
    }

    public interface ILinqToXsdTypeManager
    {
        Dictionary<XName, Type> GlobalTypeDictionary { get; }
        Dictionary<XName, Type> GlobalElementDictionary { get; }
    }

    public interface IXMetaData
    {
        Dictionary<XName, Type> LocalElementsDictionary { get; }
        XName SchemaName { get; }
        SchemaOrigin TypeOrigin { get; }
        ILinqToXsdTypeManager TypeManager { get; }
        ContentModelEntity GetContentModel();
    }

    public class ContentModelEntity
    {
        /// <summary>The empty content model of attribute-only types.</summary>
        public static readonly ContentModelEntity Default = new ContentModelEntity();

        /// <summary>Child element names in schema order.</summary>
        internal virtual IEnumerable<XName> ElementNames => Enumerable.Empty<XName>();
    }

    public class NamedContentModelEntity : ContentModelEntity
    {
        public NamedContentModelEntity(XName name)
        {
            Name = name;
        }

        public XName Name { get; }

        internal override IEnumerable<XName> ElementNames => new[] { Name };
    }

    public class SequenceContentModelEntity : ContentModelEntity
    {
        private readonly ContentModelEntity[] items;

        public SequenceContentModelEntity(params ContentModelEntity[] items)
        {
            this.items = items ?? new ContentModelEntity[0];
        }

        internal override IEnumerable<XName> ElementNames => items.SelectMany(i => i.ElementNames);
    }
}
