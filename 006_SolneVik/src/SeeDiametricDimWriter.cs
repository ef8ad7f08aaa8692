/*
 * Round-trips a DiametricDim through a binary stream. Write stores the dimension line position,
 * radius, a main arrowhead kind, the centre-mark and leader settings and the left and right
 * arrowheads. It then calls the shared text, dimension and entity writers. Read takes these fields
 * back in the same sequence and rebuilds the measured circle from the plane in the basic text
 * block and the stored radius. It constructs the dimension and only then calls the shared readers
 * that fill the existing object.
 */
using System.IO;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using PelvaVel;

namespace SolneVik
{
	public class SeeDiametricDimWriter
	{
		public SeeDiametricDimWriter()
		{
		}

		public static void Write(DiametricDim _diametricDim, BinaryWriter _writer)
		{
			// Null arguments make this a no-op, so nothing is written for them.
			if (_writer == null || _diametricDim == null)
				return;

			SeeEntityWriter.WritePoint3D(_writer, _diametricDim.DimLinePosition);
			// Only the circle's radius is stored here. Its plane travels inside the basic text
			// properties and is combined with this radius on read.
			_writer.Write(_diametricDim.Radius);
			// The single Arrowhead byte is kept apart from the left and right arrowhead bytes
			// written below; all three are restored independently.
			_writer.Write((byte) _diametricDim.Arrowhead);
			_writer.Write(_diametricDim.CenterMarkSize);
			_writer.Write(_diametricDim.ShowCenterMark);
			_writer.Write(_diametricDim.TrimLeader);
			_writer.Write((byte) _diametricDim.LeftArrowhead);
			_writer.Write((byte) _diametricDim.RightArrowhead);
			SeeTextWriter.WriteBasicProperties(_diametricDim, _writer);
			SeeTextWriter.WriteCommonProperties(_diametricDim, _writer);
			SeeDimensionWriter.WriteCommonProperties(_diametricDim, _writer);
			SeeEntityWriter.WriteCommonData(_writer, _diametricDim);
		}

		public static DiametricDim Read(BinaryReader _reader, int _dataVersion)
		{
			// A null reader yields null without consuming anything.
			if (_reader == null)
				return null;

			Point3D point = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
			double radius = _reader.ReadDouble();
			devDept.Eyeshot.Entities.arrowheadType arrowhead = (devDept.Eyeshot.Entities.arrowheadType) _reader.ReadByte();
			double centerMarkSize = _reader.ReadDouble();
			bool showCenterMark = _reader.ReadBoolean();
			bool trimLeader = _reader.ReadBoolean();
			devDept.Eyeshot.Entities.arrowheadType leftArrowhead = (devDept.Eyeshot.Entities.arrowheadType) _reader.ReadByte();
			devDept.Eyeshot.Entities.arrowheadType rightArrowhead = (devDept.Eyeshot.Entities.arrowheadType) _reader.ReadByte();
			Plane plane = null;
			Point3D point1 = null;
			string textString = "";
			double textHeight = 0;
			devDept.Eyeshot.Entities.Text.alignmentType textAlignment = default(devDept.Eyeshot.Entities.Text.alignmentType);
			string strTextStyleName = "";
			SeeTextWriter.ReadBasicProperties(_reader, _dataVersion, out plane, out point1, out textString, out textHeight, out textAlignment, out strTextStyleName);
			// The measured circle is recreated from the text block's plane and the stored radius,
			// and the dimension line position read first becomes the constructor's point argument.
			DiametricDim diametricDim = new DiametricDim(new Circle(plane, radius), point, textHeight);
			diametricDim.TextString = textString;
			diametricDim.Alignment = textAlignment;
			diametricDim.StyleName = strTextStyleName;
			diametricDim.Arrowhead = arrowhead;
			diametricDim.CenterMarkSize = centerMarkSize;
			diametricDim.ShowCenterMark = showCenterMark;
			diametricDim.TrimLeader = trimLeader;
			diametricDim.LeftArrowhead = leftArrowhead;
			diametricDim.RightArrowhead = rightArrowhead;
			// Shared blocks follow in write order (text common, dimension common, entity common)
			// and are applied to the already built object.
			SeeTextWriter.ReadCommonProperties(diametricDim, _reader, _dataVersion);
			SeeDimensionWriter.ReadCommonProperties(diametricDim, _reader, _dataVersion);
			SeeEntityWriter.ReadCommonData(_reader, _dataVersion, diametricDim);
			return diametricDim;
		}
	}
}
