/*
 * Converts a text style to and from its binary form inside symbol data. Write always emits name,
 * font family, style byte, width factor and file name, while Read takes a data version and skips
 * fields that older data lacks.
 */
using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Geometry;
using System.Drawing;

using devDept.Eyeshot;
using See3DBaseModel;


namespace SolneVik
{
    public class SeeTextStyleWriter
    {
        public SeeTextStyleWriter()
        {
        }

        public static void Write(TextStyle textStyle, BinaryWriter writer)
        {
            if (writer == null || textStyle == null)
            {
                return;
            }

            writer.Write(textStyle.Name);
            writer.Write(textStyle.FontFamilyName);
            writer.Write((byte)textStyle.Style);
            writer.Write(textStyle.WidthFactor);
            // A null file name is written as an empty string, since BinaryWriter.Write(string)
            // throws on null.
            if (textStyle.FileName == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(textStyle.FileName);
            }
        }

        /// <summary>
        /// The name is present only from version 38, and width factor and file name only above 40.
        /// Older data gets an empty name and the TextStyle defaults for the rest.
        /// </summary>
        public static TextStyle Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            string _name = "";
            if (dataVersion > 37)
            {
                _name = reader.ReadString();
            }

            string fontFamilyName = reader.ReadString();
            FontStyle fontStyle = (FontStyle)SeeEntityWriter.ReadEnumValue(reader, dataVersion);
            TextStyle textStyle = new TextStyle(_name, fontFamilyName, fontStyle);
            if (dataVersion > 40)
            {
                textStyle.WidthFactor = reader.ReadDouble();
                textStyle.FileName = reader.ReadString();
            }

            return textStyle;
        }
    }
}
