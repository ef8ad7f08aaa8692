/*
 * An exception with a message and inner cause; serializable, and the protected constructor
 * rebuilds it on deserialization.
 */
using System;
using System.Runtime.Serialization;


namespace ElvoTor.CommonTools.Xml
{
    [Serializable]
    public class XmlValidationException : Exception
    {
        public XmlValidationException(string message, Exception inner) : base(message, inner) { }
        protected XmlValidationException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
