/*
 * Declares a serializable exception type that adds no members of its own; each constructor passes
 * its message, inner exception or serialization data to Exception.
 */
using System;
using System.Runtime.Serialization;


namespace ElvoTor.CommonTools.Xml
{
    [Serializable]
    public class XmlAttributesDataException : Exception
    {
        public XmlAttributesDataException() { }
        public XmlAttributesDataException(string message) : base(message) { }
        public XmlAttributesDataException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Runtime serialization calls this protected constructor to rebuild a serialized instance.
        /// </summary>
        protected XmlAttributesDataException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
