/*
 * Serializes Text entities for symbol data. Write emits basic properties (insertion point, string,
 * height, alignment, style, plane), then flags and width factor, then the entity data shared by
 * all entity types. Read uses a fixed legacy layout for version 40 and below, and the split
 * property readers above that, finishing with the shared data in both cases. The property helpers
 * are internal, and ReadCommonProperties also accepts MultilineText instances.
 */
using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using devDept.Eyeshot;
using See3DBaseModel;


namespace SolneVik
{
    public partial class SeeTextWriter
    {
        public SeeTextWriter()
        {
        }

        public static void Write(Text text, BinaryWriter writer)
        {
            if (writer == null || text == null)
            {
                return;
            }

            WriteProperties(text, writer);

            SeeEntityWriter.WriteCommonData(writer, text);
        }

        public static Text Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            Text text = null;

            // Legacy layout: alignment is an Int32, and the backward flag sits between alignment
            // and style name. WriteBasicProperties instead writes alignment as a byte and puts
            // every flag after the plane.
            if (dataVersion <= 40)
            {
                Point3D ip = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
                string t = reader.ReadString();
                double h = reader.ReadDouble();
                Text.alignmentType a = (Text.alignmentType)reader.ReadInt32();
                bool backward = reader.ReadBoolean();
                string styleName = reader.ReadString();
                Plane p = SeeEntityWriter.ReadPlane(reader, dataVersion);
                text = new Text(p, ip, t, h, a, styleName);
                text.Backward = backward;
            }
            else
            {
                text = ReadProperties(reader, dataVersion);
            }

            SeeEntityWriter.ReadCommonData(reader, dataVersion, text);

            return text;
        }
        
        internal static void WriteProperties(Text text, BinaryWriter writer)
        {
            WriteBasicProperties(text, writer);
            WriteCommonProperties(text, writer);
        }
        /// <summary>
        /// A null StyleName is replaced with "Default" on the Text itself before writing, so
        /// writing changes the entity.
        /// </summary>
        internal static void WriteBasicProperties(Text text, BinaryWriter writer)
        {
            SeeEntityWriter.WritePoint3D(writer, text.InsertionPoint);
            WriteStringValue(writer, text.TextString);
            writer.Write(text.Height);
            writer.Write((byte)text.Alignment);
            if (text.StyleName == null)
            {
                text.StyleName = "Default";
            }
            WriteStringValue(writer, text.StyleName);
            SeeEntityWriter.WritePlane(writer, text.Plane);
        }
        
        internal static void WriteCommonProperties(Text text, BinaryWriter writer)
        {
            writer.Write(text.Backward);
            writer.Write(text.Simplify);
            writer.Write(text.WidthFactor);
            writer.Write(text.UpsideDown);
            writer.Write(text.Billboard);
        }

        internal static void ReadCommonProperties(Text _text, BinaryReader _reader, int _dataVersion)
        {
            _text.Backward = _reader.ReadBoolean();
            _text.Simplify = _reader.ReadBoolean();

            double widthFactor = _reader.ReadDouble();
            // The width factor is always consumed to keep the stream aligned, but applied only to
            // non-MultilineText objects; for a MultilineText it is read and discarded.
            if (!(_text is MultilineText))
            {
                _text.WidthFactor = widthFactor;
            }

            _text.UpsideDown = _reader.ReadBoolean();
            _text.Billboard = _reader.ReadBoolean();
        }

        /// <summary>
        /// BinaryWriter rejects null strings, so null becomes an empty string, and reading back
        /// yields "" rather than null.
        /// </summary>
        internal static void WriteStringValue(BinaryWriter _writer, string _value)
        {
            if (_value == null)
            {
                _writer.Write("");
            }
            else
            {
                _writer.Write(_value);
            }
        }

        /// <summary>
        /// The locals get defaults only because they are out arguments that ReadBasicProperties
        /// sets. The Text must exist before ReadCommonProperties can apply the flags and width
        /// factor.
        /// </summary>
        private static Text ReadProperties(BinaryReader _reader, int _dataVersion)
        {
            Plane plane = null;
            Point3D ip = null;
            string t = "";
            double h = 0;
            Text.alignmentType a = default(Text.alignmentType);
            string styleName = "";

            ReadBasicProperties(_reader, _dataVersion, out plane, out ip, out t, out h, out a, out styleName);

            Text text = new Text(plane, ip, t, h, a, styleName);

            ReadCommonProperties(text, _reader, _dataVersion);

            return text;
        }
    }
}
