/*
 * Serializes a LinearDim to a binary stream and reads it back. Write emits the dimension line
 * position, both extension points, extension settings, arrowheads and line flags, then the text,
 * dimension and shared entity data through the other writers. Read follows that order for streams
 * after version 40. Older streams go to ReadOldData, which has a different layout and ends with
 * the plane before the shared data.
 */
using System.IO;
using PelvaVel;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeLinearDimWriter
    {
        public SeeLinearDimWriter()
        { }

        public static void Write(LinearDim linearDim, BinaryWriter writer)
        {
            if (writer == null || linearDim == null)
                return;

            SeeEntityWriter.WritePoint3D(writer, linearDim.DimLinePosition);

            SeeEntityWriter.WritePoint3D(writer, linearDim.ExtLine1);
            SeeEntityWriter.WritePoint3D(writer, linearDim.ExtLine2);

            writer.Write(linearDim.ExtLineExt);
            writer.Write(linearDim.ExtLineOffset);
            // Arrowhead kinds are stored as one byte each and cast back to arrowheadType on
            // reading.
            writer.Write((byte)linearDim.LeftArrowhead);
            writer.Write((byte)linearDim.RightArrowhead);
            writer.Write(linearDim.ShowExtLine1);
            writer.Write(linearDim.ShowExtLine2);

            SeeTextWriter.WriteBasicProperties(linearDim, writer);
            SeeTextWriter.WriteCommonProperties(linearDim, writer);
            SeeDimensionWriter.WriteCommonProperties(linearDim, writer);

            SeeEntityWriter.WriteCommonData(writer, linearDim);
        }

        public static LinearDim Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // Version 40 or older uses the old layout.
            if (dataVersion <= 40)
                return ReadOldData(reader, dataVersion);

            Point3D dimLinePos = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            Point3D ExtLine1P1 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            Point3D ExtLine1P2 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            // Read in Write's order: ExtLineExt, then ExtLineOffset.
            double twoExLineExt = reader.ReadDouble();
            double twoExtLineOffset = reader.ReadDouble();

            arrowheadType leftArrowType = (arrowheadType)(reader.ReadByte());
            arrowheadType rightArrowType = (arrowheadType)(reader.ReadByte());
            bool leftExtLineEnabled = reader.ReadBoolean();
            bool rightExtLineEnabled = reader.ReadBoolean();

            Plane _plane = null;
            Point3D _rp = null;
            string _txt = "";
            double _sz = 0;
            devDept.Eyeshot.Entities.Text.alignmentType _algn = (devDept.Eyeshot.Entities.Text.alignmentType)0;
            string _st = "";
            // These out values come from the basic text block. The plane and size are needed by
            // the constructor, so this block is read before the dimension is created.
            SeeTextWriter.ReadBasicProperties(reader, dataVersion, out _plane, out _rp, out _txt, out _sz, out _algn, out _st);

            // The remaining text and extension settings are applied after construction.
            LinearDim linearDim = new LinearDim(_plane, ExtLine1P1, ExtLine1P2, dimLinePos, _sz);
            linearDim.TextString = _txt;
            linearDim.Alignment = _algn;
            linearDim.StyleName = _st;
            linearDim.ExtLineExt = twoExLineExt;
            linearDim.ExtLineOffset = twoExtLineOffset;
            linearDim.LeftArrowhead = leftArrowType;
            linearDim.RightArrowhead = rightArrowType;
            linearDim.ShowExtLine1 = leftExtLineEnabled;
            linearDim.ShowExtLine2 = rightExtLineEnabled;

            // The text block comes first, then the dimension block, then the shared data, matching
            // Write.
            SeeTextWriter.ReadCommonProperties(linearDim, reader, dataVersion);
            SeeDimensionWriter.ReadCommonProperties(linearDim, reader, dataVersion);

            SeeEntityWriter.ReadCommonData(reader, dataVersion, linearDim);

            return linearDim;
        }

        /// <summary>
        /// Old layout: three points and an ignored fourth, six doubles, four Int32 enum codes,
        /// precision, prefix, suffix, style name, plane, then the shared data.
        /// </summary>
        private static LinearDim ReadOldData(BinaryReader reader, int dataVersion)
        {
            Point3D dimLinePos = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            Point3D ExtLine1P1 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            Point3D ExtLine1P2 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            // The fourth point is read only to advance past it; its value is discarded.
            SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            double _ArrowheadSize = reader.ReadDouble();
            double _TextGap = reader.ReadDouble();
            double twoExtLineOffset = reader.ReadDouble();
            double _linearScale = reader.ReadDouble();
            double twoExLineExt = reader.ReadDouble();
            double _textHeight = reader.ReadDouble();

            // The old format stored these enums as Int32; they are narrowed to byte before the
            // cast.
            arrowheadType leftArrowType = (arrowheadType)(byte)reader.ReadInt32();
            arrowheadType rightArrowType = (arrowheadType)(byte)reader.ReadInt32();
            elementPositionType arrowsLoc = (elementPositionType)(byte)reader.ReadInt32();
            elementPositionType txtLoc = (elementPositionType)(byte)reader.ReadInt32();
            int _precision = reader.ReadInt32();

            string _txtPrefix = reader.ReadString();
            string _txtSuffix = reader.ReadString();
            string _stName = reader.ReadString();

            Plane _plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            LinearDim linearDim = new LinearDim(_plane, ExtLine1P1, ExtLine1P2, dimLinePos, _textHeight);
            // The shared data is the last block in the stream, so the assignments below only
            // change the object and not the stream position.
            SeeEntityWriter.ReadCommonData(reader, dataVersion, linearDim);

            linearDim.ArrowheadSize = _ArrowheadSize;
            // Height gets the same text height that was already passed to the constructor.
            linearDim.Height = _textHeight;
            linearDim.ExtLineOffset = twoExtLineOffset;
            linearDim.ExtLineExt = twoExLineExt;
            linearDim.StyleName = _stName;
            linearDim.TextLocation = txtLoc;
            linearDim.TextGap = _TextGap;
            linearDim.TextPrefix = _txtPrefix;
            linearDim.TextSuffix = _txtSuffix;
            linearDim.LeftArrowhead = leftArrowType;
            linearDim.RightArrowhead = rightArrowType;
            linearDim.ArrowsLocation = arrowsLoc;
            linearDim.Precision = _precision;

            linearDim.LinearScale = _linearScale;

            return linearDim;
        }
    }
}
