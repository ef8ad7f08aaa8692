// Stand-in for the LinqToXsd runtime (Xml.Schema.Linq): services the generated classes call to
// parse and write values through the schema datatype, wrap, clone, load, parse and save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Xml.Schema.Linq
{
    public static class XTypedServices
    {
        public static T ParseValue<T>(XAttribute attribute, XmlSchemaDatatype datatype)
        {
            return attribute == null ? default(T) : ParseValue<T>(attribute.Value, datatype);
        }

        public static T ParseValue<T>(XAttribute attribute, XmlSchemaDatatype datatype, T defaultValue)
        {
            return attribute == null ? defaultValue : ParseValue<T>(attribute.Value, datatype);
        }

        private static T ParseValue<T>(string text, XmlSchemaDatatype datatype)
        {
            object value = datatype.ParseValue(text, new NameTable(), null);
            if (value is T typed)
            {
                return typed;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        internal static string ToXmlString(object value, XmlSchemaDatatype datatype)
        {
            switch (value)
            {
                case string s: return s;
                case double d: return XmlConvert.ToString(d);
                case float f: return XmlConvert.ToString(f);
                case decimal m: return XmlConvert.ToString(m);
                case int i: return XmlConvert.ToString(i);
                case long l: return XmlConvert.ToString(l);
                case bool b: return XmlConvert.ToString(b);
                case DateTime t: return XmlConvert.ToString(t, XmlDateTimeSerializationMode.RoundtripKind);
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// In this stub the type manager is never consulted and no annotation is added to the
        /// element, so each call without an existing T annotation wraps the element in a new T;
        /// LinqToXsd stores the wrapper on the element so later calls return the same object.
        /// </summary>
        public static T ToXTypedElement<T>(XElement xe, ILinqToXsdTypeManager typeManager) where T : XTypedElement, new()
        {
            if (xe == null)
            {
                return null;
            }
            T typed = xe.Annotation<T>();
            return typed ?? new T { Untyped = xe };
        }

        internal static XTypedElement ToXTypedElement(XElement xe, Type type)
        {
            XTypedElement typed = xe.Annotation<XTypedElement>();
            if (typed != null && type.IsInstanceOfType(typed))
            {
                return typed;
            }
            typed = (XTypedElement)Activator.CreateInstance(type);
            typed.Untyped = xe;
            return typed;
        }

        public static T CloneXTypedElement<T>(T source) where T : XTypedElement, new()
        {
            return new T { Untyped = new XElement(source.Untyped) };
        }

        public static T Load<T>(string xmlFile) where T : XTypedElement, new()
        {
            return ToXTypedElement<T>(XElement.Load(xmlFile), null);
        }

        public static T Load<T>(TextReader reader) where T : XTypedElement, new()
        {
            return ToXTypedElement<T>(XElement.Load(reader), null);
        }

        public static T Parse<T>(string xml) where T : XTypedElement, new()
        {
            return ToXTypedElement<T>(XElement.Parse(xml), null);
        }

        public static void Save(string xmlFile, XElement xe)
        {
            xe.Save(xmlFile);
        }

        public static void Save(TextWriter tw, XElement xe)
        {
            xe.Save(tw);
        }

        public static void Save(XmlWriter xmlWriter, XElement xe)
        {
            xe.Save(xmlWriter);
        }

        public static void SetList<T>(XTypedList<T> list, IEnumerable<T> value) where T : XTypedElement
        {
            List<T> items = value.ToList();
            list.Clear();
            foreach (T item in items)
            {
                list.Add(item);
            }
        }
    }
}
