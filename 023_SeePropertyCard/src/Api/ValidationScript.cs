using System;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Internals;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The <see cref="ValidationScript"/> class.
    /// </summary>
    public class ValidationScript
    {
        internal ValidationScript()
        {
            
        }

        private Messages _Messages;
        /// <summary>
        /// Gets the associated <see cref="Messages"/>
        /// </summary>
        public Messages Messages
        {
            // Created lazily and registered once in the document's message list, so a script with
            // no messages adds nothing to the document.
            get {
                if (_Messages == null)
                {
                    _Messages = new Messages() { Document = Document };
                    if (Document != null)
                    {
                        Document.Messages.Add(_Messages);
                    }
                }
                return _Messages; 
            }
        }

        private string _Script;
        /// <summary>
        /// Gets or sets the script content.
        /// </summary>
        public string Script
        {
            get { return _Script; }
            set { _Script = value; }
        }

        private ValidationType _Type;
        /// <summary>
        /// Gets or sets the type of the script.
        /// </summary>
        public ValidationType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private ApiDocument _Document;
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <value>The document.</value>
        internal ApiDocument Document
        {
            get { return _Document; }
            set { _Document = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the script can be serialized.
        /// </summary>
        public bool CanBeSerialized
        {
            get
            {
                return !string.IsNullOrEmpty(Script);
            }
        }

        /// <summary>
        /// Called when serializing routine.
        /// </summary>
        /// <param name="element">The current element.</param>
        internal void OnSerialize(ref XmlElement element)
        {
            element.XSetAttribute(XmlDefinition.Attribute_Type, _Type.ToString());
            // The message id is written only when messages exist, which keeps empty message sets
            // out of the XML.
            if (_Messages != null && _Messages.Count > 0)
            {
                element.XSetAttribute(XmlDefinition.Attribute_MessageId, _Messages.Id);
            }
            // The script goes into a CDATA section so characters such as angle brackets need no
            // escaping.
            element.AppendChild(element.OwnerDocument.CreateCDataSection(_Script));
        }

        /// <summary>
        /// Called when de-serializing routine.
        /// </summary>
        /// <param name="element">The current element.</param>
        internal void OnDeserialize(ref XmlElement element)
        {
            // A missing or unrecognised type attribute falls back to Error rather than failing the
            // load.
            if (!Enum.TryParse(element.XGetAttribute(XmlDefinition.Attribute_Type), out _Type))
            {
                _Type = ValidationType.Error;
            }
            _Script = element.InnerText;

            if (element.Attributes[XmlDefinition.Attribute_MessageId] != null)
            {
                // The document must be set before deserializing; an id with no matching message
                // leaves the messages null.
                int id = element.XGetAttribute(XmlDefinition.Attribute_MessageId, -1);

                if (_Document.Messages == null )
                {
                    // Thrown explicitly so the failing id appears in the message instead of a bare
                    // null dereference.
                    throw new NullReferenceException(string.Format("Cannot find document message id: '{0}'", id));
                }
                _Messages = _Document.Messages.FirstOrDefault(m => m.Id == id);
            }
        }

        /// <summary>
        /// The <see cref="ValidationScript"/> XmlDefinition.
        /// </summary>
        internal static class XmlDefinition
        {
            /// <summary>
            /// The Element name.
            /// </summary>
            public static readonly string ElementName = @"ValidationScript";

            /// <summary>
            /// Attribute to specify the type.
            /// </summary>
            public static readonly string Attribute_Type = @"Type";

            public static readonly string Attribute_MessageId = @"MessageId";
        }
    }
}
