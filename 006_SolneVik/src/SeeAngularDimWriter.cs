/*
 * Serializes an AngularDim to a binary stream and rebuilds one from it. Write emits three geometry
 * points, the extension-line extension and offset, and both arrowhead kinds, then hands off to
 * SeeTextWriter, SeeDimensionWriter and SeeEntityWriter for the text, dimension and generic entity
 * blocks. Read takes its fixed fields first, then the basic text block, because that block
 * supplies the plane and text height the AngularDim constructor needs. The remaining shared
 * readers run only after construction, since they fill in an existing object.
 */
using System.IO;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;
using PelvaVel;

namespace SolneVik
{
	public class SeeAngularDimWriter
	{
		public SeeAngularDimWriter()
		{
		}

		/// <summary>
		/// If either argument is null, nothing at all is written, so the stream carries no marker
		/// for a skipped dimension.
		/// </summary>
		public static void Write(AngularDim _angularDim, BinaryWriter _writer)
		{
			if (_writer == null || _angularDim == null)
				return;

			SeeEntityWriter.WritePoint3D(_writer, _angularDim.DimLinePosition);
			SeeEntityWriter.WritePoint3D(_writer, _angularDim.ExtLine1);
			SeeEntityWriter.WritePoint3D(_writer, _angularDim.ExtLine2);
			_writer.Write(_angularDim.ExtLineExt);
			_writer.Write(_angularDim.ExtLineOffset);
			// Each arrowhead enum is narrowed to one byte and cast back from a byte in Read, so
			// its values must fit in 0–255.
			_writer.Write((byte) _angularDim.LeftArrowhead);
			_writer.Write((byte) _angularDim.RightArrowhead);
			SeeTextWriter.WriteBasicProperties(_angularDim, _writer);
			SeeTextWriter.WriteCommonProperties(_angularDim, _writer);
			SeeDimensionWriter.WriteCommonProperties(_angularDim, _writer);
			SeeEntityWriter.WriteCommonData(_writer, _angularDim);
		}

		/// <summary>
		/// The fixed fields here are read the same way for every _dataVersion; the version is only
		/// passed on to the shared readers.
		/// </summary>
		public static AngularDim Read(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return null;

			Point3D extLine1 = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
			Point3D extLine2 = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
			Point3D dimLinePosition = SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);
			double extLineExt = _reader.ReadDouble();
			double extLineOffset = _reader.ReadDouble();
			devDept.Eyeshot.Entities.arrowheadType leftArrowhead = (devDept.Eyeshot.Entities.arrowheadType) _reader.ReadByte();
			devDept.Eyeshot.Entities.arrowheadType rightArrowhead = (devDept.Eyeshot.Entities.arrowheadType) _reader.ReadByte();
			// These are placeholders for the out values of ReadBasicProperties. The plane and text
			// height it returns feed the constructor, and the text string, alignment and style
			// name are copied onto the new object.
			Plane plane = null;
			Point3D point = null;
			string textString = "";
			double textHeight = 0;
			devDept.Eyeshot.Entities.Text.alignmentType textAlignment = default(devDept.Eyeshot.Entities.Text.alignmentType);
			string strTextStyleName = "";
			SeeTextWriter.ReadBasicProperties(_reader, _dataVersion, out plane, out point, out textString, out textHeight, out textAlignment, out strTextStyleName);
			AngularDim angularDim = new AngularDim(plane, extLine2, dimLinePosition, extLine1, textHeight);
			angularDim.TextString = textString;
			angularDim.Alignment = textAlignment;
			angularDim.StyleName = strTextStyleName;
			angularDim.ExtLineExt = extLineExt;
			angularDim.ExtLineOffset = extLineOffset;
			angularDim.LeftArrowhead = leftArrowhead;
			angularDim.RightArrowhead = rightArrowhead;
			// The last three blocks are read into the constructed dimension in the order Write
			// emits them: text common, then dimension common, then entity common data.
			SeeTextWriter.ReadCommonProperties(angularDim, _reader, _dataVersion);
			SeeDimensionWriter.ReadCommonProperties(angularDim, _reader, _dataVersion);
			SeeEntityWriter.ReadCommonData(_reader, _dataVersion, angularDim);
			return angularDim;
		}
	}
}
