/*
 * Keeps a property's symbol definitions as a list and builds new entries through AddDefinition.
 * The shorter overloads fill in orientation 1 and an empty definition. Each new entry gets the
 * collection's document and an Id taken from the count before it is added.
 */
using System.Collections.Generic;
using System.Globalization;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Collection of symbol definition objects.
    /// </summary>
    public class SymbolDefinitionCollection : List<SymbolDefinition>
    {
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




        public SymbolDefinition AddDefinition(string family, string name, string shortName)
        {
            return AddDefinition(family, name, shortName, 1, string.Empty);
        }

        public SymbolDefinition AddDefinition(string family, string name, string shortName, int orientation)
        {
            return AddDefinition(family, name, shortName, orientation, string.Empty);
        }
  
        public SymbolDefinition AddDefinition(string family, string name, string shortName, int orientation, string definition)
        {
            // Id is Count + 1 in invariant culture, so appending to a list of two entries gives Id
            // "3".
            SymbolDefinition rv = new SymbolDefinition()
            {
                Document = _Document,
                Id = (Count + 1).ToString(CultureInfo.InvariantCulture), 
                Family = family,
                Name = name,
                ShortName = shortName,
                Orientation = orientation,
                Definition = definition
            };

            // The entry keeps the Document reference it was given here, even if the collection's
            // Document is changed later.
            this.Add(rv);

            return rv;
        }

    }
}
