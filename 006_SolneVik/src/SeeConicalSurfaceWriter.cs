using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;


namespace SolneVik
{
	/// <summary>
	/// Layout: seam plane, radius, half angle, tip, generatrix flag and optional generatrix,
	/// surface data, then common data. Read consumes these in the same order.
	/// </summary>
	public class SeeConicalSurfaceWriter : SeeSurfaceWriter
	{
		public SeeConicalSurfaceWriter()
		{
		}

		/// <summary>
		/// Writes a surface to the given stream
		/// </summary>
		/// <param name="surface"></param>
		/// <param name="writer"></param>
		public static void Write(ConicalSurface surface, BinaryWriter writer)
		{
			if (writer == null || surface == null)
				return;

			// Write the SeamPlane
			SeeEntityWriter.WritePlane(writer, surface.SeamPlane);

			// Write the radius, the half angle and the tip
			writer.Write((double)surface.Radius);
			writer.Write((double)surface.HalfAngle);
			// The tip follows the two doubles, and Read reads it right after the half angle.
			SeeEntityWriter.WritePoint3D(writer, surface.Tip);

			// Write a boolean indicating whether to save the Generatrix
			// or not.
			bool saveGeneratrix = false;
			// The generatrix is saved only when it is an Entity. Otherwise Read passes a null
			// generatrix to the constructor.
			if (surface.Generatrix != null && surface.Generatrix is Entity)
				saveGeneratrix = true;
			writer.Write(saveGeneratrix);

			// Save the Generatrix only if needed
			if (saveGeneratrix)
				SeeEntityWriter.Write(writer, surface.Generatrix as Entity);

			// Write surface specific data
			WriteSurfaceData(writer,
				surface.DegreeU, surface.KnotVectorU,
				surface.DegreeV, surface.KnotVectorV,
				surface.ControlPoints, surface.Trimming);
		  
			// Write common entity data
			SeeEntityWriter.WriteCommonData(writer, surface);

		}
		
		public static ConicalSurface Read(BinaryReader reader, int dataVersion)
		{
			if (reader == null)
				return null;

			// Read surface specific data
			double[] knotsU = null;
			double[] knotsV = null;
			Point4D[,] controlPoints = null;
			int degreeU = 0, degreeV = 0;
			ICurve generatrix = null;
			Region trimming = null;

			// Read SeamPlane
			Plane seamPlane = SeeEntityWriter.ReadPlane(reader, dataVersion);

			// Read the radius, the half angle and the tip
			double radius = (double)reader.ReadDouble();
			double halfAngle = (double)reader.ReadDouble();
			Point3D tip = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

			// Read the Generatrix
			if (reader.ReadBoolean())
				generatrix = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

			// read knotvectors
			SeeSurfaceWriter.ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU,
					out degreeV, out knotsV, out controlPoints, out trimming);

			// Use the data above to create the surface
			ConicalSurface surface = new ConicalSurface(
				degreeU, knotsU, degreeV, knotsV, controlPoints,
				generatrix, radius, seamPlane, halfAngle, tip);

			// read trimming
			if (trimming != null)
			{
				// Trimming is assigned only when the file stores one. Surfaces without trimming
				// skip the conversion for every version.
				surface.Trimming = trimming;
				// Files before version 47 need ConvertOldSurfaceData, which runs after Trimming is
				// assigned, as in the spherical reader.
				if (dataVersion < 47)
				{
					// convert!!
					SeeSurfaceWriter.ConvertOldSurfaceData(surface, degreeU, knotsU, degreeV,
									knotsV, controlPoints, trimming as Region);
				}
			}

			// Read common entity data
			SeeEntityWriter.ReadCommonData(reader, dataVersion, surface);

			return surface;

		}  //end of Read

	}  //end of SeeConicalSurfaceWriter class

}  //end of namespace
