/*
 * Holds one downloaded symbol as read-only data: the constructor stores the name, family, raw
 * bytes and property markup, and only getters expose them. SymbolData base64-encodes the bytes on
 * every read, so a null array throws there. DebuggerStepThrough makes the debugger step over these
 * members.
 */
using System;
using System.Diagnostics;

namespace SeeWebCatalogCalviRa
{
    [DebuggerStepThrough]
    internal class WebSymbol
    {
        private string _name;
        private string _family;
        private byte[] _data;
        private string _properties;

        public WebSymbol(string symbolName, string familyName, byte[] symbolData, string symbolProperties)
        {
            _name = symbolName;
            _family = familyName;
            _data = symbolData;
            _properties = symbolProperties;
        }

        public string SymbolName
        {
            get
            {
                return _name;
            }
        }

        public string Family
        {
            get
            {
                return _family;
            }
        }

        public string SymbolData
        {
            get
            {
                return Convert.ToBase64String(_data);
            }
        }

        public string SymbolProperties
        {
            get
            {
                return _properties;
            }
        }
    }
}
