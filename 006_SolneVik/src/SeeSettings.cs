using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace SolneVik
{
    /// <summary>
    /// Settings keyed by uint id. Each value is kept as a SeeProperty, whose tag follows the value's
    /// type; a colour is kept as its ARGB integer. Write and Read store the count, then each
    /// property in key order.
    /// </summary>
    public class SeeSettings
    {
        private readonly SortedDictionary<uint, SeeProperty> properties = new SortedDictionary<uint, SeeProperty>();

        public SeeSettings()
        {
        }

        public int Count
        {
            get { return properties.Count; }
        }

        public void SetProperty(uint _id, object _value)
        {
            SeePropertyObjectType objectType = GetObjectType(ref _value);
            SeeProperty property;
            if (properties.TryGetValue(_id, out property))
                property.UpdateValue(objectType, _value);
            else
                properties[_id] = new SeeProperty(_id, objectType, _value);
        }

        public void SetProperty(SeeSettingsIniEnum _id, object _value)
        {
            SetProperty((uint)_id, _value);
        }

        public bool Contains(uint _id)
        {
            return properties.ContainsKey(_id);
        }

        public object GetProperty(uint _id)
        {
            SeeProperty property;
            return properties.TryGetValue(_id, out property) ? property.Value : null;
        }

        /// <summary>
        /// A missing or non-numeric value gives 0.
        /// </summary>
        public double GetPropertyDouble(uint _id)
        {
            object value = GetProperty(_id);
            if (value == null || value is string || value is SeeCustomProperty)
                return 0.0;
            return Convert.ToDouble(value);
        }

        public int GetPropertyInteger(uint _id)
        {
            object value = GetProperty(_id);
            if (value == null || value is string || value is SeeCustomProperty)
                return 0;
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// A missing value gives false.
        /// </summary>
        public bool GetPropertyBoolean(uint _id)
        {
            object value = GetProperty(_id);
            return value is bool && (bool)value;
        }

        public string GetPropertyString(uint _id)
        {
            object value = GetProperty(_id);
            return value == null ? "" : value.ToString();
        }

        public Color GetPropertyColor(uint _id)
        {
            object value = GetProperty(_id);
            return value is int ? Color.FromArgb((int)value) : Color.Empty;
        }

        public object GetPropertyCustom(uint _id)
        {
            return GetProperty(_id);
        }

        public object GetPropertyCustom(SeeSettingsIniEnum _id)
        {
            return GetProperty((uint)_id);
        }

        public void Write(BinaryWriter _writer)
        {
            if (_writer == null)
                return;
            _writer.Write(properties.Count);
            foreach (SeeProperty property in properties.Values)
                property.Write(_writer);
        }

        /// <summary>
        /// Stored values replace the ones in memory; keys not stored keep their value.
        /// </summary>
        public void Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
                return;
            int count = _reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                SeeProperty property = new SeeProperty();
                property.Read(_reader, _dataVersion);
                properties[property.Id] = property;
            }
        }

        private static SeePropertyObjectType GetObjectType(ref object _value)
        {
            if (_value is Color)
            {
                _value = ((Color)_value).ToArgb();
                return SeePropertyObjectType.Integer;
            }
            if (_value is bool) return SeePropertyObjectType.Boolean;
            if (_value is byte) return SeePropertyObjectType.Byte;
            if (_value is byte[]) return SeePropertyObjectType.ByteArray;
            if (_value is char) return SeePropertyObjectType.Char;
            if (_value is char[]) return SeePropertyObjectType.CharArray;
            if (_value is decimal) return SeePropertyObjectType.Decimal;
            if (_value is double) return SeePropertyObjectType.Double;
            if (_value is short) return SeePropertyObjectType.Short;
            if (_value is int) return SeePropertyObjectType.Integer;
            if (_value is long) return SeePropertyObjectType.Long;
            if (_value is sbyte) return SeePropertyObjectType.SByte;
            if (_value is float) return SeePropertyObjectType.Float;
            if (_value is string) return SeePropertyObjectType.String;
            if (_value is ushort) return SeePropertyObjectType.UnsignedShort;
            if (_value is uint) return SeePropertyObjectType.UnsignedInteger;
            if (_value is ulong) return SeePropertyObjectType.UnsignedLong;
            return SeePropertyObjectType.Custom;
        }
    }

    /// <summary>
    /// Ids of the settings the code names. The others are set by number in
    /// SeeBasePaper.InitializeSettings; these take the free numbers in the same order.
    /// </summary>
    public static class SeeSettingsConstant
    {
        public const uint SheetSizeX = 59u;
        public const uint SheetSizeY = 60u;
        public const uint SheetSizeZ = 61u;
        public const uint OptimizeForPerformance = 64u;
        public const uint LineWeightList = 67u;
        public const uint UseRelationsForSelection = 69u;
        public const uint ShowOriginSymbol = 70u;
    }

    /// <summary>
    /// Ids of settings the host keeps in its ini file and hands to the paper.
    /// </summary>
    public enum SeeSettingsIniEnum : uint
    {
        MachiningLineWeightIndex = 101u,
    }
}
