/*
 * Stores one property as an id, a type tag and a boxed value, and moves it to and from a binary
 * stream. Write emits the id, the tag as one byte, a flag telling whether a value follows, and
 * then the value in a layout chosen by the tag. Read consumes the same fields in the same order,
 * so any change to one switch must be mirrored in the other. Custom values are handed to
 * SeeCustomProperty, which adds its own type name and byte-count header.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using devDept.Serialization;
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
namespace SolneVik
{
    public class SeeProperty
    {
        private uint id;
        private object value;
        /// <summary>
        /// Defaults to Custom, so an instance made with the parameterless constructor has a null
        /// value and writes only its id, tag and a false flag.
        /// </summary>
        private SeePropertyObjectType objectType = SeePropertyObjectType.Custom;

        /// <summary>
        /// Constructor
        /// </summary>
        public SeeProperty()
        {

        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="_id">Property Id</param>
        /// <param name="_objectType">Property Type</param>
        /// <param name="_value">Property Value</param>
        public SeeProperty(uint _id, SeePropertyObjectType _objectType, object _value)
        {
            id = _id;
            objectType = _objectType;
            value = _value;
        }

        /// <summary>
        /// Property Id
        /// </summary>
        public uint Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Property Value
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// Property Type
        /// </summary>
        public SeePropertyObjectType PropertyType
        {
            get
            {
                return objectType;
            }
        }

        /// <summary>
        /// Write to the end of the file
        /// </summary>
        /// <param name="_writer">BinaryWriter object</param>
        public void Write(BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }
            _writer.Write(id);
            // The tag goes out as a single byte; Read gets it back through
            // SeeEntityWriter.ReadEnumValue with the file's data version.
            _writer.Write((byte)objectType);
            // The presence flag lets a null value be stored without a type-specific payload; Read
            // stops right after it when it is false.
            bool saveValue = false;
            if (value != null)
            {
                saveValue = true;
            }
            _writer.Write(saveValue);
            if (!saveValue)
            {
                return;
            }
            switch (objectType)
            {
                case SeePropertyObjectType.Boolean:
                    // Each case unboxes to exactly the tagged type, so the stored object must
                    // match the tag: an int boxed under Short throws InvalidCastException here.
                    _writer.Write((bool)value);
                    break;
                case SeePropertyObjectType.Byte:
                    _writer.Write((byte)value);
                    break;
                case SeePropertyObjectType.ByteArray:
                    {
                        // The value is already known to be non-null, so the length comes from the
                        // array itself; an empty array writes just the Int32 count of 0.
                        byte[] arr = (byte[])value;
                        int count = 0;
                        if (arr != null)
                        {
                            count = arr.Length;
                        }
                        _writer.Write(count);
                        if (count > 0)
                        {
                            _writer.Write(arr);
                        }
                        break;
                    }
                case SeePropertyObjectType.Char:
                    _writer.Write((char)value);
                    break;
                case SeePropertyObjectType.CharArray:
                    {
                        char[] arr = (char[])value;
                        int count = 0;
                        if (arr != null)
                        {
                            count = arr.Length;
                        }
                        _writer.Write(count);
                        if (count > 0)
                        {
                            // Chars are encoded with the writer's encoding, so the count is in
                            // characters rather than bytes, matching ReadChars on the way back.
                            _writer.Write(arr);
                        }
                        break;
                    }
                case SeePropertyObjectType.Decimal:
                    // A decimal takes a fixed 16 bytes, unlike the length-prefixed string case
                    // below.
                    _writer.Write((Decimal)value);
                    break;
                case SeePropertyObjectType.Double:
                    _writer.Write((double)value);
                    break;
                case SeePropertyObjectType.Short:
                    _writer.Write((Int16)value);
                    break;
                case SeePropertyObjectType.Integer:
                    _writer.Write((Int32)value);
                    break;
                case SeePropertyObjectType.Long:
                    _writer.Write((Int64)value);
                    break;
                case SeePropertyObjectType.SByte:
                    _writer.Write((SByte)value);
                    break;
                case SeePropertyObjectType.Float:
                    _writer.Write((float)value);
                    break;
                case SeePropertyObjectType.String:
                    // BinaryWriter prefixes the string with its length, so no separate count is
                    // written here.
                    _writer.Write((string)value);
                    break;
                case SeePropertyObjectType.UnsignedShort:
                    _writer.Write((UInt16)value);
                    break;
                case SeePropertyObjectType.UnsignedInteger:
                    _writer.Write((UInt32)value);
                    break;
                case SeePropertyObjectType.UnsignedLong:
                    _writer.Write((UInt64)value);
                    break;
                case SeePropertyObjectType.Custom:
                    {
                        // SeeCustomProperty.Write emits the concrete type's name and a byte count
                        // before the body, which lets Read skip a section whose type cannot be
                        // created.
                        SeeCustomProperty custom = (SeeCustomProperty)value;
                        custom.Write(_writer);
                        break;
                    }
            }
        }

        /// <summary>
        /// Read from current stream position
        /// </summary>
        /// <param name="_reader">BinaryReader object</param>
        /// <param name="_dataVersion">Version number of the data file</param>
        public void Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return;
            }
            // Fields are read in exactly the order Write produced them: id, tag, presence flag,
            // payload.
            id = _reader.ReadUInt32();
            objectType = (SeePropertyObjectType)SeeEntityWriter.ReadEnumValue(_reader, _dataVersion, true);
            // Cleared first so a reused instance never keeps an earlier value when the flag is
            // false or an array count is zero.
            value = null;
            bool valueSaved = _reader.ReadBoolean();
            if (!valueSaved)
            {
                return;
            }
            switch (objectType)
            {
                case SeePropertyObjectType.Boolean:
                    value = _reader.ReadBoolean();
                    break;
                case SeePropertyObjectType.Byte:
                    value = _reader.ReadByte();
                    break;
                case SeePropertyObjectType.ByteArray:
                    {
                        int count = _reader.ReadInt32();
                        // A count of 0 leaves value null, so an empty array written by Write comes
                        // back as null rather than as a zero-length array.
                        if (count > 0)
                        {
                            this.value = _reader.ReadBytes(count);
                        }
                        break;
                    }
                case SeePropertyObjectType.Char:
                    value = _reader.ReadChar();
                    break;
                case SeePropertyObjectType.CharArray:
                    {
                        int count = _reader.ReadInt32();
                        if (count > 0)
                        {
                            // ReadChars decodes with the reader's encoding, which must match the
                            // writer's for the count to line up.
                            this.value = _reader.ReadChars(count);
                        }
                        break;
                    }
                case SeePropertyObjectType.Decimal:
                    value = _reader.ReadDecimal();
                    break;
                case SeePropertyObjectType.Double:
                    value = _reader.ReadDouble();
                    break;
                case SeePropertyObjectType.Short:
                    value = _reader.ReadInt16();
                    break;
                case SeePropertyObjectType.Integer:
                    value = _reader.ReadInt32();
                    break;
                case SeePropertyObjectType.Long:
                    value = _reader.ReadInt64();
                    break;
                case SeePropertyObjectType.SByte:
                    value = _reader.ReadSByte();
                    break;
                case SeePropertyObjectType.Float:
                    value = _reader.ReadSingle();
                    break;
                case SeePropertyObjectType.String:
                    value = _reader.ReadString();
                    break;
                case SeePropertyObjectType.UnsignedShort:
                    value = _reader.ReadUInt16();
                    break;
                case SeePropertyObjectType.UnsignedInteger:
                    value = _reader.ReadUInt32();
                    break;
                case SeePropertyObjectType.UnsignedLong:
                    value = _reader.ReadUInt64();
                    break;
                case SeePropertyObjectType.Custom:
                    // Returns null when the stored type name cannot be resolved to a
                    // SeeCustomProperty subtype; for data version 23 and later the stream is still
                    // moved past the section's recorded byte count, so the next property starts in
                    // the right place.
                    value = SeeCustomProperty.Read(_reader, _dataVersion);
                    break;
            }
        }

        /// <summary>
        /// Update the property object type and value
        /// </summary>
        /// <param name="_objectType">Property Type</param>
        /// <param name="_value">Property Value</param>
        public void UpdateValue(SeePropertyObjectType _objectType, object _value)
        {
            // No check ties the value to the new type; a mismatch only shows up later as a cast
            // failure in Write. The id is left unchanged.
            objectType = _objectType;
            value = _value;
        }
    }
}
