using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;

namespace SolneVik
{
	/// <summary>
	/// Layout: seam plane, radius, generatrix flag and optional generatrix, surface data, then
	/// common data. Read consumes these in the same order.
	/// </summary>
	public class SeeSphericalSurfaceWriter : SeeSurfaceWriter
	{
		public SeeSphericalSurfaceWriter()
		{
		}

		/// <summary>
		/// Writes a surface to the given stream
		/// </summary>
		/// <param name="surface"></param>
		/// <param name="writer"></param>
		public static void Write(SphericalSurface surface, BinaryWriter writer)
		{
			if (writer == null || surface == null)
				return;

			// Write the SeamPlane
			SeeEntityWriter.WritePlane(writer, surface.SeamPlane);

			// Write the radius
			writer.Write((double)surface.Radius);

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
		}  //end of write

		
		public static SphericalSurface Read(BinaryReader reader, int dataVersion)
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

			// Read radius
			double radius = (double)reader.ReadDouble();
		   
			// Read the Generatrix
			if (reader.ReadBoolean())
				generatrix = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

			// read trimming and control points
			SeeSurfaceWriter.ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU,
					out degreeV, out knotsV, out controlPoints, out trimming);

			// Use the data above to create the surface
			SphericalSurface surface = new SphericalSurface(
				degreeU, knotsU, degreeV, knotsV, controlPoints,
				generatrix, radius, seamPlane);

			// Trimming is assigned only when the file stores one. Surfaces without trimming skip
			// the conversion for every version.
			if (trimming != null)
			{
				// For files before version 47, ConvertOldSurfaceData runs after Trimming has been
				// assigned. It is passed the trimming region and the raw degrees, knots and
				// control points.
				surface.Trimming = trimming;

				// this is for old data file version
				if(dataVersion < 47)
				{
					// convert!!
					SeeSurfaceWriter.ConvertOldSurfaceData(surface, degreeU, knotsU, degreeV,
									knotsV, controlPoints, trimming as Region);
				}
			}

			// Read common entity data
			SeeEntityWriter.ReadCommonData(reader, dataVersion, surface);

			return surface;

		}  //end of read

	} // end of SeeSphericalSurfaceWriter class
} // end of namespace
