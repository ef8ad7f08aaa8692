using System.Xml;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Definition of a symbol data
    /// </summary>
    public class SymbolDefinition
    {
        #region XML definition

        /// <summary>
        /// XML definition
        /// </summary>
        internal static class XmlDefinition
        {
            /// <summary>
            /// name of xml element (node) which is send to ttr to define a symbol property
            /// </summary>
            public static readonly string ElementName = "SymbolDefinition";

            /// <summary>
            /// name of the 'Id' attribute
            /// </summary>
            public static readonly string Attribute_Id = "Id";

            /// <summary>
            /// name of the 'Family' attribute
            /// </summary>
            public static readonly string Attribute_Family = "Family";

            /// <summary>
            /// name of the 'Name' attribute
            /// </summary>
            public static readonly string Attribute_Name = "Name";

            /// <summary>
            /// name of the 'ShortName' attribute
            /// </summary>
            public static readonly string Attribute_ShortName = "ShortName";

            /// <summary>
            /// name of the 'Orientation' attribute
            /// </summary>
            public static readonly string Attribute_Orientation = "Orientation";
        }

        #endregion XML definition

        #region Properties

        /// <summary>
        /// field for property Id
        /// </summary>
        private string _Id = null;

        /// <summary>
        /// gets or sets the Id of the symbol
        /// </summary>
        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// field for property Family
        /// </summary>
        private string _Family = null;

        /// <summary>
        /// gets or sets the family of the symbol
        /// </summary>
        public string Family
        {
            get { return _Family; }
            set { _Family = value; }
        }

        /// <summary>
        /// field for property Name
        /// </summary>
        private string _Name = null;

        /// <summary>
        /// gets or sets the name of the symbol
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// field for property ShortName
        /// </summary>
        private string _ShortName = null;

        /// <summary>
        /// gets or sets the short name of the symbol
        /// </summary>
        public string ShortName
        {
            get { return _ShortName; }
            set { _ShortName = value; }
        }

        /// <summary>
        /// field for property Orientation
        /// </summary>
        private int _Orientation;

        /// <summary>
        /// gets or sets the orientation of the symbol
        /// </summary>
        public int Orientation
        {
            get { return _Orientation; }
            set { _Orientation = value; }
        }

        /// <summary>
        /// field for property Definition
        /// </summary>
        private string _Definition = null;

        /// <summary>
        /// gets or sets the inner xml of the symbol
        /// no parsing takes places
        /// </summary>
        public string Definition
        {
            get { return _Definition; }
            set { _Definition = value; }
        }
        #endregion Properties

        /// <summary>
        /// field for property Document
        /// </summary>
        private ApiDocument _Document = null;

        /// <summary>
        /// gets the document (for access to event trace)
        /// </summary>
        internal ApiDocument Document
        {
            get { return _Document; }
            set { _Document = value; }
        }


        #region methods

        /// <summary>
        /// Returns a string representation of this entry.
        /// </summary>
        /// <returns>A string representation of this entry.</returns>
        public override string ToString()
        {
            return this.Id;
        }

        /// <summary>
        /// Writes the scalar fields as attributes and, when Definition holds XML, imports it as a
        /// child element of the element.
        /// </summary>
        internal void OnSerialize(ref XmlElement element)
        {
            element.XSetAttribute(XmlDefinition.Attribute_Id, _Id);
            element.XSetAttribute(XmlDefinition.Attribute_Family, _Family);
            element.XSetAttribute(XmlDefinition.Attribute_Name, _Name);
            element.XSetAttribute(XmlDefinition.Attribute_ShortName, _ShortName);
            element.XSetAttribute(XmlDefinition.Attribute_Orientation, _Orientation);

            if (!string.IsNullOrEmpty(this._Definition))
            {
                XmlDocument innerDocument = new XmlDocument();
                // Clearing XmlResolver keeps LoadXml from resolving external entities or DTDs
                // referenced by the definition text.
                innerDocument.XmlResolver = null;
                // Definition must be a single well-formed XML element; other text makes LoadXml
                // throw here.
                innerDocument.LoadXml(this._Definition);
                XmlNode n = element.OwnerDocument.ImportNode(innerDocument.DocumentElement, true);
                element.AppendChild(n);
            }
        }

        /// <summary>
        /// Missing attributes become Id "-1", empty strings and orientation 1; Definition takes all
        /// inner XML unparsed.
        /// </summary>
        internal void OnDeserialize(ref XmlElement element)
        {
            _Id = element.XGetAttribute(XmlDefinition.Attribute_Id, "-1");
            _Family = element.XGetAttribute(XmlDefinition.Attribute_Family, string.Empty);
            _Name = element.XGetAttribute(XmlDefinition.Attribute_Name, string.Empty);
            _ShortName = element.XGetAttribute(XmlDefinition.Attribute_ShortName, string.Empty);
            _Orientation = element.XGetAttribute(XmlDefinition.Attribute_Orientation, 1);
            // Because OnSerialize appends the definition as a child, InnerXml reads it back as the
            // same text after a round trip.
            _Definition = element.InnerXml;
        }



        #endregion methods
    }
}
