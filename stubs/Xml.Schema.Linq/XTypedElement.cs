// Stand-in for the LinqToXsd runtime (Xml.Schema.Linq): the base of generated typed classes,
// working over an XElement. A typed wrapper is kept as an annotation on its XElement, so the same
// element read twice gives the same wrapper; children are placed in schema (content model) order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Xml.Schema.Linq
{
    public abstract class XTypedElement : IXMetaData, IXTyped
    {
        private static readonly Dictionary<XName, Type> EmptyElementsDictionary = new Dictionary<XName, Type>();

        private XElement xElement;

        protected XTypedElement()
        {
        }

        protected XTypedElement(XElement xelement)
        {
            Untyped = xelement;
        }

        /// <summary>
        /// The XML this object reads and writes. A new typed object starts with an empty element
        /// named by its schema name.
        /// </summary>
        public XElement Untyped
        {
            get
            {
                if (xElement == null)
                {
                    Untyped = new XElement(((IXMetaData)this).SchemaName ?? XName.Get(GetType().Name, ""));
                }
                return xElement;
            }
            set
            {
                if (xElement != null)
                {
                    xElement.RemoveAnnotations<XTypedElement>();
                }
                xElement = value;
                if (value != null)
                {
                    value.RemoveAnnotations<XTypedElement>();
                    value.AddAnnotation(this);
                }
            }
        }

        public virtual XTypedElement Clone()
        {
            var clone = (XTypedElement)Activator.CreateInstance(GetType());
            clone.Untyped = new XElement(Untyped);
            return clone;
        }

        public override string ToString()
        {
            return Untyped.ToString();
        }

        protected XTypedElement GetElement(XName name)
        {
            XElement child = Untyped.Element(name);
            if (child == null)
            {
                return null;
            }
            Type type = ElementType(name);
            return type == null ? null : XTypedServices.ToXTypedElement(child, type);
        }

        protected void SetElement(XName name, XTypedElement typedElement)
        {
            XElement existing = Untyped.Element(name);
            if (typedElement == null)
            {
                existing?.Remove();
                return;
            }
            if (existing != null && existing == typedElement.Untyped)
            {
                return;
            }
            XElement node = Detached(typedElement, name);
            if (existing != null)
            {
                existing.ReplaceWith(node);
            }
            else
            {
                InsertInSchemaOrder(node);
            }
        }

        protected XAttribute Attribute(XName name)
        {
            return Untyped.Attribute(name);
        }

        protected void SetAttribute(XName name, object value, XmlSchemaDatatype datatype)
        {
            Untyped.SetAttributeValue(name, value == null ? null : XTypedServices.ToXmlString(value, datatype));
        }

        /// <summary>
        /// The element of a typed object ready to be added under this one with the given name; an
        /// element that already sits in another tree is copied.
        /// </summary>
        internal static XElement Detached(XTypedElement typedElement, XName name)
        {
            XElement node = typedElement.Untyped;
            if (node.Parent != null)
            {
                node = new XElement(node);
            }
            node.Name = name;
            return node;
        }

        /// <summary>Adds a child before the first child that comes later in the content model.</summary>
        internal void InsertInSchemaOrder(XElement node)
        {
            List<XName> order = (((IXMetaData)this).GetContentModel() ?? ContentModelEntity.Default).ElementNames.ToList();
            int position = order.IndexOf(node.Name);
            XElement before = position < 0 ? null
                : Untyped.Elements().FirstOrDefault(e => order.IndexOf(e.Name) > position);
            if (before != null)
            {
                before.AddBeforeSelf(node);
            }
            else
            {
                Untyped.Add(node);
            }
        }

        internal Type ElementType(XName name)
        {
            var metaData = (IXMetaData)this;
            Type type;
            if (metaData.LocalElementsDictionary != null && metaData.LocalElementsDictionary.TryGetValue(name, out type))
            {
                return type;
            }
            if (metaData.TypeManager?.GlobalElementDictionary != null && metaData.TypeManager.GlobalElementDictionary.TryGetValue(name, out type))
            {
                return type;
            }
            return null;
        }

        Dictionary<XName, Type> IXMetaData.LocalElementsDictionary => EmptyElementsDictionary;

        XName IXMetaData.SchemaName => XName.Get(GetType().Name, "");

        SchemaOrigin IXMetaData.TypeOrigin => SchemaOrigin.None;

        ILinqToXsdTypeManager IXMetaData.TypeManager => null;

        ContentModelEntity IXMetaData.GetContentModel()
        {
            return ContentModelEntity.Default;
        }
    }
}
