/*
 * Stores and restores the shared display and tolerance settings of a Dimension as a flat binary
 * record. WriteCommonProperties emits the values in a fixed order with no names or tags, so
 * ReadCommonProperties must consume them in exactly the same order and with the same types. Enums
 * travel as single bytes, and strings go through SeeTextWriter on write and
 * BinaryReader.ReadString on read.
 */
using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeDimensionWriter
    {
        public SeeDimensionWriter()
        {

        }

        /// <summary>
        /// Writes 22 values in sequence. Any field added, removed or moved here must change at the
        /// same position in ReadCommonProperties, or every later value is read from the wrong
        /// bytes.
        /// </summary>
        internal static void WriteCommonProperties(Dimension _dimension, BinaryWriter _writer)
        {
            _writer.Write(_dimension.ArrowheadSize);
            // The enum is truncated to one byte, and the reader casts that byte straight back, so
            // enum values above 255 would not survive the round trip.
            _writer.Write((byte)_dimension.ArrowsLocation);
            SeeEntityWriter.WritePoint3D(_writer, _dimension.DimLinePosition);
            _writer.Write(_dimension.Precision);
            _writer.Write(_dimension.SuppressLeadingZeros);
            _writer.Write(_dimension.SuppressTrailingZeros);
            _writer.Write(_dimension.TextGap);
            _writer.Write((byte)(_dimension.TextLocation));
            // The reader uses BinaryReader.ReadString for these fields, so WriteStringValue's
            // output must stay readable by it.
            SeeTextWriter.WriteStringValue(_writer, _dimension.TextPrefix);
            SeeTextWriter.WriteStringValue(_writer, _dimension.TextOverride);
            SeeTextWriter.WriteStringValue(_writer, _dimension.TextSuffix);
            _writer.Write(_dimension.LinearScale);
            _writer.Write(_dimension.ScaleOverall);
            _writer.Write((byte)_dimension.LinearDimensionUnits);
            SeeTextWriter.WriteStringValue(_writer, _dimension.DimStyle);
            _writer.Write((byte)_dimension.ToleranceMode);
            _writer.Write(_dimension.UpperValue);
            _writer.Write(_dimension.LowerValue);
            _writer.Write(_dimension.ScalingForHeight);
            _writer.Write(_dimension.ToleranceSuppressLeadingZeros);
            _writer.Write(_dimension.ToleranceSuppressTralingZeros);
            _writer.Write(_dimension.TolerancePrecision);
        }

        /// <summary>
        /// The version is only forwarded to ReadPoint3D. There is no version branch here, so every
        /// stream is expected to hold all 22 values.
        /// </summary>
        internal static void ReadCommonProperties(Dimension _dimension, BinaryReader _reader, int _dataVersion)
        {
            _dimension.ArrowheadSize        = _reader.ReadDouble();
            // The byte is cast back without range checking, so an unknown byte yields an undefined
            // enum value rather than an error.
            _dimension.ArrowsLocation       = (elementPositionType)_reader.ReadByte();
            _dimension.DimLinePosition      = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
            _dimension.Precision            = _reader.ReadInt32();
            _dimension.SuppressLeadingZeros = _reader.ReadBoolean();
            _dimension.SuppressTrailingZeros = _reader.ReadBoolean();
            _dimension.TextGap              = _reader.ReadDouble();
            _dimension.TextLocation         = (elementPositionType)_reader.ReadByte();
            _dimension.TextPrefix           = _reader.ReadString();
            _dimension.TextOverride         = _reader.ReadString();
            _dimension.TextSuffix           = _reader.ReadString();
            _dimension.LinearScale          = _reader.ReadDouble();
            _dimension.ScaleOverall         = _reader.ReadDouble();
            _dimension.LinearDimensionUnits = (linearDimensionUnitsType)_reader.ReadByte();
            // This is read in the same slot where DimStyle was written, between the units byte and
            // the tolerance mode byte.
            _dimension.DimStyle             = _reader.ReadString();
            _dimension.ToleranceMode        = (toleranceType)_reader.ReadByte();
            _dimension.UpperValue           = _reader.ReadDouble();
            _dimension.LowerValue           = _reader.ReadDouble();
            _dimension.ScalingForHeight     = _reader.ReadDouble();
            _dimension.ToleranceSuppressLeadingZeros = _reader.ReadBoolean();
            _dimension.ToleranceSuppressTralingZeros = _reader.ReadBoolean();
            _dimension.TolerancePrecision = _reader.ReadInt32();
        }
    }

}
