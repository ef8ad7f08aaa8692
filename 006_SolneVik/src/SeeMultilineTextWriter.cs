/*
 * Writes MultilineText entities to a binary stream and reads them back, sharing the text
 * properties with SeeTextWriter and the common entity data with SeeEntityWriter. Read picks its
 * layout by data version. Streams at version 40 or lower use an older fixed sequence of fields.
 * Later ones start with two doubles and hand the text properties to SeeTextWriter.
 */
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using System.IO;

namespace SolneVik
{
    public class SeeMultilineTextWriter
    {
        public SeeMultilineTextWriter() { }

        /// <summary>
        /// Read's branch for versions above 40 consumes two doubles, the text properties, a double,
        /// the width factors, a flag and a string in this same order before the common data.
        /// </summary>
        public static void Write(MultilineText text, BinaryWriter writer)
        {
            if (writer == null || text == null)
                return;

            writer.Write(text.LineSpaceDistance);
            writer.Write(text.RectWidth);
            SeeTextWriter.WriteProperties(text, writer);

            writer.Write(text.RectHeight);
            SeeEntityWriter.WriteArray(writer, text.WidthFactors);
            writer.Write(text.Wrap);
            SeeTextWriter.WriteStringValue(writer, text.Contents);
            SeeEntityWriter.WriteCommonData(writer, text);
        }

        public static MultilineText Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
                return null;

            MultilineText multi_label = null;
            // The older layout holds the origin, contents, line distance, alignment, backward
            // flag, font name, plane, width, one more double, width factors and wrap flag.
            if(_dataVersion <= 40)
            {
                Point3D origin = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
                string contents = _reader.ReadString();
                double distance = _reader.ReadDouble();
                // Alignment is stored as an Int32 and narrowed to byte before the enum cast.
                Text.alignmentType alignment = (Text.alignmentType)((byte)_reader.ReadInt32());
                bool backward = _reader.ReadBoolean();
                string fontname = _reader.ReadString();
                Plane zAxis = SeeEntityWriter.ReadPlane(_reader, _dataVersion);
                double w = _reader.ReadDouble();
                // This double is read and discarded only so that the width factors that follow
                // start at the right position.
                _reader.ReadDouble();
                double[] widthFactors = SeeEntityWriter.ReadArrayDouble(_reader, _dataVersion);
                bool wrap = _reader.ReadBoolean();

                multi_label = new MultilineText(zAxis, origin, contents, 0, distance, w, alignment, fontname);
                multi_label.WidthFactors = widthFactors;
                multi_label.Wrap = wrap;
                multi_label.Backward = backward;
            }
            else
            {
                double rW = _reader.ReadDouble();
                double rH = _reader.ReadDouble();

                Plane zAxis = null;
                Point3D origin = null;
                string text_string = "";
                double height = 0;
                Text.alignmentType alignment = 0;
                string fontname = "";
                // ReadBasicProperties must assign all six out values, which the constructor needs
                // before ReadCommonProperties applies further text settings to the new object.
                SeeTextWriter.ReadBasicProperties(_reader, _dataVersion, out zAxis, out origin, out text_string, out height, out alignment, out fontname);
                multi_label = new MultilineText(zAxis, origin, text_string, rH, height, rW, alignment, fontname);
                SeeTextWriter.ReadCommonProperties(multi_label, _reader, _dataVersion);

                multi_label.RectWidth = rH;
                multi_label.RectHeight = _reader.ReadDouble();
                multi_label.WidthFactors = SeeEntityWriter.ReadArrayDouble(_reader, _dataVersion);
                multi_label.Wrap = _reader.ReadBoolean();
                multi_label.Contents = _reader.ReadString();
            }

            SeeEntityWriter.ReadCommonData(_reader, _dataVersion, multi_label);
            return multi_label;
        }        
    }
}
