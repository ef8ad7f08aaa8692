/*
 * Round-trips a RadialDim through a binary stream. Write stores the dimension line position,
 * radius, arrowhead kind and centre-mark and leader settings, then calls the shared text,
 * dimension and entity writers. Read takes the fixed fields back in that sequence and reads the
 * basic text block for the plane and text height. It rebuilds the measured circle from that plane
 * and the radius, constructs the dimension and then lets the shared readers fill it.
 */
using System.IO;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
	public class SeeRadialDimWriter
	{
		public SeeRadialDimWriter()
		{
		}
		
		public static void Write(RadialDim _radialDim, BinaryWriter _writer)
		{
			// Null arguments write nothing.
			if (_writer == null || _radialDim == null)
				return;

			SeeEntityWriter.WritePoint3D(_writer, _radialDim.DimLinePosition);
			// Only the radius is stored; the circle's plane comes from the basic text block and is
			// paired with this radius on read.
			_writer.Write(_radialDim.Radius);
			_writer.Write((byte) _radialDim.Arrowhead);
			_writer.Write(_radialDim.CenterMarkSize);
			_writer.Write(_radialDim.ShowCenterMark);
			_writer.Write(_radialDim.TrimLeader);
			SeeTextWriter.WriteBasicProperties(_radialDim, _writer);
			SeeTextWriter.WriteCommonProperties(_radialDim, _writer);
			SeeDimensionWriter.WriteCommonProperties(_radialDim, _writer);
			SeeEntityWriter.WriteCommonData(_writer, _radialDim);
		}

		public static RadialDim Read(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return null;

			Point3D point = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
			double radius = _reader.ReadDouble();
			devDept.Eyeshot.Entities.arrowheadType arrowhead = (devDept.Eyeshot.Entities.arrowheadType) _reader.ReadByte();
			double centerMarkSize = _reader.ReadDouble();
			bool showCenterMark = _reader.ReadBoolean();
			bool trimLeader = _reader.ReadBoolean();
			devDept.Geometry.Plane plane = null;
			Point3D point1 = null;
			string textString = "";
			double textHeight = 0;
			devDept.Eyeshot.Entities.Text.alignmentType textAlignment = default(devDept.Eyeshot.Entities.Text.alignmentType);
			string strTextStyleName = "";
			SeeTextWriter.ReadBasicProperties(_reader, _dataVersion, out plane, out point1, out textString, out textHeight, out textAlignment, out strTextStyleName);
			// The dimension line position read first is passed as the constructor's point, with a
			// circle built from the text plane and stored radius.
			RadialDim radialDim = new RadialDim(new Circle(plane, radius), point, textHeight);
			radialDim.TextString = textString;
			radialDim.Alignment = textAlignment;
			radialDim.StyleName = strTextStyleName;
			radialDim.Arrowhead = arrowhead;
			radialDim.CenterMarkSize = centerMarkSize;
			radialDim.ShowCenterMark = showCenterMark;
			radialDim.TrimLeader = trimLeader;
			// The shared blocks are read in the order Write emits them and applied to the
			// constructed dimension.
			SeeTextWriter.ReadCommonProperties(radialDim, _reader, _dataVersion);
			SeeDimensionWriter.ReadCommonProperties(radialDim, _reader, _dataVersion);
			SeeEntityWriter.ReadCommonData(_reader, _dataVersion, radialDim);
			return radialDim;
		}
	}
}
