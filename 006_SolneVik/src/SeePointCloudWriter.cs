/*
 * Stores a PointCloud as its vertex list, a one-byte drawing style and the common entity data.
 * Read rebuilds the cloud from the vertices, then sets the style and shared data in that order.
 */
using System.Collections.Generic;
using System.IO;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;
using PelvaVel;

namespace SolneVik
{
	public class SeePointCloudWriter
	{
		public SeePointCloudWriter()
		{
		}

		public static void Write(PointCloud _point, BinaryWriter _writer)
		{
			if (_writer == null || _point == null)
				return;

			SeeEntityWriter.WriteVertices(_writer, _point.Vertices);
			_writer.Write((byte) _point.DrawingStyle);
			SeeEntityWriter.WriteCommonData(_writer, _point);
		}

		public static PointCloud Read(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return null;

			Point3D[] lstVertices = SeeEntityWriter.ReadVertices(_reader, _dataVersion);
			PointCloud point = new PointCloud(lstVertices);
			// The constructor takes only the vertices, so the style byte is applied afterwards.
			point.DrawingStyle = (PointCloud.drawingStyleType) _reader.ReadByte();
			SeeEntityWriter.ReadCommonData(_reader, _dataVersion, point);
			return point;
		}
	}
}
