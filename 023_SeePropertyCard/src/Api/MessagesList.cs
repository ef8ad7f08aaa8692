/*
 * Holds a document's Messages entries and moves them to and from XML. OnSerialize writes one child
 * element for each entry that reports CanBeSerialized. OnDeserialize rebuilds entries from child
 * elements named Messages.XmlDefinition.ElementName and gives each one the list's Document before
 * it reads its own content.
 */
using System.Collections.Generic;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public class MessagesList : List<Messages>
    {
        #region Declarations

        internal static class XmlDefinition
        {
            public static readonly string ElementName = "Messages";
        }
    
        private ApiDocument _Document;

        public ApiDocument Document
        {
            get { return _Document; }
            internal set { _Document = value; }
        }

        #endregion Declarations

        #region Constructors

        internal MessagesList()
        {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// True for any non-empty list, even if OnSerialize would skip every entry in it.
        /// </summary>
        internal bool CanBeSerialized
        {
            get { return this.Count > 0; }
        }

        #endregion Properties

        #region Methods
        internal void OnSerialize(ref XmlElement element)
        {
            foreach (Messages message in this)
            {
                // Entries whose CanBeSerialized is false produce no element, so a save and reload
                // drops them.
                if (message.CanBeSerialized)
                {
                    XmlElement node = element.CreateSerialized(Messages.XmlDefinition.ElementName);
                    message.OnSerialize(ref node);
                }
            }
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            foreach (object child in element)
            {
                XmlElement childElement = child as XmlElement;
                // Text nodes, comments and elements with other names are skipped, so unrelated
                // siblings do not stop loading.
                if ((childElement == null) ||
                    (childElement.Name != Messages.XmlDefinition.ElementName))
                    continue;

                // Document is assigned before OnDeserialize runs, so the entry already has its
                // owner while it reads.
                Messages message = new Messages { Document = this.Document };
                message.OnDeserialize(ref childElement);
                Add(message);
            }
        }
        #endregion Methods
    }
}
