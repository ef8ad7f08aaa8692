using System;
using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;

namespace SolneVik
{
	/// <summary>
	/// Layout: seam plane, major radius, minor radius, generatrix flag and optional generatrix,
	/// surface data, then common data. Read and ReadOldData both read in this order.
	/// </summary>
	public class SeeToroidalSurfaceWriter : SeeSurfaceWriter
	{
		public SeeToroidalSurfaceWriter()
		{
		}

		/// <summary>
		/// Writes a surface to the given stream
		/// </summary>
		/// <param name="surface"></param>
		/// <param name="writer"></param>
		public static void Write(ToroidalSurface surface, BinaryWriter writer)
		{
			if (writer == null || surface == null)
				return;

			// Write the SeamPlane
			SeeEntityWriter.WritePlane(writer, surface.SeamPlane);

			// Write the major and minor radius
			writer.Write((double)surface.MajorRadius);
			writer.Write((double)surface.MinorRadius);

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

		
		/// <summary>
		/// Reads data from the given stream
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static ToroidalSurface Read(BinaryReader reader, int dataVersion)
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

			// Read Major and minor radius
			double majorRadius = (double)reader.ReadDouble();
			double minorRadius = (double)reader.ReadDouble();
		   
			// Read the Generatrix
			if (reader.ReadBoolean())
				generatrix = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

			// read trimming and control points
			SeeSurfaceWriter.ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU,
					out degreeV, out knotsV, out controlPoints, out trimming);

			// Use the data above to create the surface
			ToroidalSurface surface = new ToroidalSurface(
				degreeU, knotsU, degreeV, knotsV, controlPoints,
				generatrix, majorRadius, minorRadius, seamPlane);

			// Trimming is assigned after construction, and only when the file stores one. Unlike
			// ReadOldData, no ConvertOldSurfaceData step is applied here for any version.
			if (trimming != null)
				surface.Trimming = trimming;

			// Read common entity data
			SeeEntityWriter.ReadCommonData(reader, dataVersion, surface);

			return surface;

		}
		
		/// <summary>
		/// Reads the same layout as Read but may return a plain RevolvedSurface. When trimming is
		/// present, it is always converted with ConvertOldSurfaceData.
		/// </summary>
		public static RevolvedSurface ReadOldData(BinaryReader reader, int dataVersion)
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

			// Read Major and minor radius
			double majorRadius = (double)reader.ReadDouble();
			double minorRadius = (double)reader.ReadDouble();
		   
			// Read the Generatrix
			if (reader.ReadBoolean())
				generatrix = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

			// read knotvectors
			SeeSurfaceWriter.ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU,
					out degreeV, out knotsV, out controlPoints, out trimming);

			// Use the data above to create the surface
			RevolvedSurface surface = new ToroidalSurface(
				degreeU, knotsU, degreeV, knotsV, controlPoints,
				generatrix, majorRadius, minorRadius, seamPlane);

			// Anything other than a full torus with a stored generatrix is rebuilt as a
			// RevolvedSurface from the generatrix's NURBS form. This needs a stored generatrix,
			// because GetNurbsForm is called on it.
			if (generatrix != null && ((ToroidalSurface)surface).Type != torusType.FullTorus)
				surface = new RevolvedSurface(degreeU, knotsU, degreeV, knotsV, controlPoints, (ICurve)generatrix.GetNurbsForm(), seamPlane);

			// read trimming
			if (trimming != null)
			{
				// Trimming is assigned before the conversion, which receives it again together
				// with the raw surface data.
				surface.Trimming = trimming;

				// convert!!
				SeeSurfaceWriter.ConvertOldSurfaceData(surface, degreeU, knotsU, degreeV, 
								knotsV, controlPoints, trimming as Region);
			}
			// read common entity data
			SeeEntityWriter.ReadCommonData(reader, dataVersion, surface);

			return surface;

		}

	} // end of SeeToroidalSurfaceWriter class
} // end of namespace
