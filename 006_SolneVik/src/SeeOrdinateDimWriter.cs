/*
 * Writes an Eyeshot OrdinateDim to a binary stream and rebuilds it. The stream holds the dimension
 * line position, the defining point, the vertical flag and the extension line offset. Text data
 * from SeeTextWriter follows, then dimension data from SeeDimensionWriter, and finally common
 * entity data. Read mirrors each step in the same order, and reads the basic text properties
 * before calling the constructor because the constructor needs the plane and the text height.
 */
using System;
using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using SolneVik;

namespace SolneVik
{
    public class SeeOrdinateDimWriter
    {
        public static void Write(OrdinateDim _ordinateDim, BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }
            if (_ordinateDim == null)
            {
                return;
            }

            SeeEntityWriter.WritePoint3D(_writer, _ordinateDim.DimLinePosition);
            SeeEntityWriter.WritePoint3D(_writer, _ordinateDim.DefiningPoint);
            _writer.Write(_ordinateDim.IsVertical);
            _writer.Write(_ordinateDim.ExtLineOffset);
            SeeTextWriter.WriteBasicProperties(_ordinateDim, _writer);
            SeeTextWriter.WriteCommonProperties(_ordinateDim, _writer);
            SeeDimensionWriter.WriteCommonProperties(_ordinateDim, _writer);
            SeeEntityWriter.WriteCommonData(_writer, _ordinateDim);
        }

        public static OrdinateDim Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return null;
            }

            // The points are read dimension line position first, as written, but the constructor
            // takes the defining point before it.
            Point3D dimLinePosition = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
            Point3D definingPoint = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
            Boolean isVertical = _reader.ReadBoolean();
            Double extLineOffset = _reader.ReadDouble();

            Plane plane = null;
            Point3D location = null;
            String textString = "";
            Double textHeight = 0.0;
            devDept.Eyeshot.Entities.Text.alignmentType alignment = new devDept.Eyeshot.Entities.Text.alignmentType();
            String styleName = "";
            SeeTextWriter.ReadBasicProperties(_reader, _dataVersion, out plane, out location, out textString, out textHeight, out alignment, out styleName);

            // Text string, alignment and style come from the basic text block and are set after
            // construction. The remaining text and dimension properties are then read straight
            // into the new object.
            OrdinateDim dim = new OrdinateDim(plane, definingPoint, dimLinePosition, isVertical, textHeight);
            dim.TextString = textString;
            dim.Alignment = alignment;
            dim.StyleName = styleName;
            dim.ExtLineOffset = extLineOffset;
            SeeTextWriter.ReadCommonProperties(dim, _reader, _dataVersion);
            SeeDimensionWriter.ReadCommonProperties(dim, _reader, _dataVersion);

            SeeEntityWriter.ReadCommonData(_reader, _dataVersion, dim);

            return dim;
        }
    }
}
