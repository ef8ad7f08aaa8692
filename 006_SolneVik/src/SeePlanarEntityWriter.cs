/*
 * Writes a PlanarEntity as its plane, symbol size and common entity data, and reads them back in
 * that order. Read constructs a new entity from the plane and size before SeeEntityWriter restores
 * the shared data onto it.
 */
using System.IO;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;
using PelvaVel;

namespace SolneVik
{
	public class SeePlanarEntityWriter
	{
		public SeePlanarEntityWriter()
		{
		}
		
		public static void Write(PlanarEntity _planarEntity, BinaryWriter _writer)
		{
			if (_writer == null || _planarEntity == null)
				return;

			SeeEntityWriter.WritePlane(_writer, _planarEntity.Plane);
			_writer.Write(_planarEntity.SymbolSize);
			SeeEntityWriter.WriteCommonData(_writer, _planarEntity);
		}

		public static PlanarEntity Read(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return null;

			Plane plane = SeeEntityWriter.ReadPlane(_reader, _dataVersion);
			float symbolSize = _reader.ReadSingle();
			// The entity must exist before ReadCommonData, which fills an object rather than
			// creating one.
			PlanarEntity planarEntity = new PlanarEntity(plane, symbolSize);
			SeeEntityWriter.ReadCommonData(_reader, _dataVersion, planarEntity);
			return planarEntity;
		}
	}
}
