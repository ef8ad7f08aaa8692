/*
 * Saves and restores a FastPointCloud as raw arrays. Write emits the float point array and the
 * byte colour array through SeeEntityWriter's array helpers, then the drawing style as one byte,
 * the zoom-fit speed and the common entity data. Read takes them back in that order. It builds the
 * cloud from the two arrays before setting the style, speed and common data.
 */
using System.IO;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;
using PelvaVel;

namespace SolneVik
{
	public class SeeFastPointCloudWriter
	{
		public SeeFastPointCloudWriter()
		{
		}

		public static void Write(FastPointCloud _point, BinaryWriter _writer)
		{
			if (_writer == null || _point == null)
				return;

			SeeEntityWriter.WriteArray(_writer, _point.PointArray);
			SeeEntityWriter.WriteArray(_writer, _point.ColorArray);
			// The drawing style is stored as one byte and cast back to PointCloud.drawingStyleType
			// on read.
			_writer.Write((byte) _point.DrawingStyle);
			_writer.Write(_point.ZoomFitSpeed);
			SeeEntityWriter.WriteCommonData(_writer, _point);
		}

		public static FastPointCloud Read(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return null;

			float[] pointArray = SeeEntityWriter.ReadArrayFloat(_reader, _dataVersion);
			byte[] colorArray = SeeEntityWriter.ReadArrayByte(_reader, _dataVersion);
			// Both arrays go straight into the constructor, so the colour array must match what
			// the cloud expects for the given points.
			FastPointCloud point = new FastPointCloud(pointArray, colorArray);
			point.DrawingStyle = (PointCloud.drawingStyleType) _reader.ReadByte();
			point.ZoomFitSpeed = _reader.ReadInt32();
			SeeEntityWriter.ReadCommonData(_reader, _dataVersion, point);
			return point;
		}
	}
}
