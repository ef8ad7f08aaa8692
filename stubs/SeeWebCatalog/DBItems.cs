// Stand-in for the web catalogue component's result collections (DBEquipments, DBEquipment,
// DBEquipmentField, DBSymbols, DBSymbol), filled from the catalogue file.
using System.Collections.Generic;

namespace SeeWebCatalog
{
    public class DBEquipments
    {
        private readonly List<DBEquipment> _items;
        internal DBEquipments(List<DBEquipment> items) { _items = items; }
        public int Count => _items.Count;
        public DBEquipment this[int index] => _items[index];
    }

    public class DBEquipment
    {
        private readonly List<DBEquipmentField> _fields;
        internal DBEquipment(string className, List<DBEquipmentField> fields)
        {
            Class = className;
            _fields = fields;
        }
        public object Class { get; }
        public int FieldsCount => _fields.Count;
        public DBEquipmentField this[int index] => _fields[index];
    }

    public class DBEquipmentField
    {
        internal DBEquipmentField(string name, object value)
        {
            Name = name;
            Value = value;
        }
        public string Name { get; }
        public object Value { get; }
    }

    public class DBSymbols
    {
        private readonly List<DBSymbol> _items;
        internal DBSymbols(List<DBSymbol> items) { _items = items; }
        public int Count => _items.Count;
        public object this[int index] => _items[index];
    }

    public class DBSymbol
    {
        internal DBSymbol(string name, string family, byte[] data, string additionalDataXml)
        {
            Name = name;
            Family = family;
            Data = data;
            AdditionalDataXml = additionalDataXml;
        }
        public string Name { get; }
        public string Family { get; }
        public byte[] Data { get; }
        public string AdditionalDataXml { get; }
    }
}
