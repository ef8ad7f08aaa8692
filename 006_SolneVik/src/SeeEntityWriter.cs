using System.IO;
using System.Drawing;
using System.Collections.Generic;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using Point = devDept.Eyeshot.Entities.Point;
using Region = devDept.Eyeshot.Entities.Region;

namespace SolneVik
{
	/// <summary>
	/// Write an entity to data stream.
	/// Read an entity from data stream.
	/// Clone an entity
	/// </summary>
	public class SeeEntityWriter
	{
		// used only to convert curve length in the linetypes to drawing units
		private static SeeLineTypeList oldLineTypeList;
		// used to read back old layer names by index
		private static List<string> oldLayerList;

		/// <summary>
		/// Constructor
		/// </summary>
		public SeeEntityWriter()
		{
			// no code here - all function are static
		}

		/// <summary>
		/// Write the eyeshot entity to the file
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="entity"></param>
		public static void Write(BinaryWriter writer, Entity entity)
		{
			// Returns before the type name is written, so a null entity leaves nothing in the
			// stream.
			if (writer == null || entity == null) return;

			// mapping between eyeshot entity and cadbasemodel entity
			string entityTypeName = entity.GetType().FullName;

			// Imported translator subclasses are stored under their base Eyeshot type name, so the
			// switch below and Read handle them as that type. Names not in the mapping pass
			// through unchanged.
			ConvertAutoCADObjectTypeToEyeshot(ref entityTypeName);

			// write the name of the type as string
			writer.Write(entityTypeName);
			// The type name is the record tag that Read switches on. The string literals here and
			// in Read must stay identical, and the body each writer emits must be exactly what the
			// matching reader consumes, because the stream has no other framing.
			switch (entityTypeName)
			{
				case "devDept.Eyeshot.Entities.Line":
					SeeLineWriter.Write((Line)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Circle":
					SeeCircleWriter.Write((Circle)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Arc":
					SeeArcWriter.Write((Arc)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Text":
					SeeTextWriter.Write((Text)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.MultilineText":
					SeeMultilineTextWriter.Write((MultilineText)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Solid":
					SeeSolidWriter.Write((Solid)entity, writer);
					break;

				// Both names share one writer and Read accepts both, so a record loads under
				// either name.
				case "devDept.Eyeshot.Entities.Solid3D":
				case "devDept.Eyeshot.Entities.Brep":
					SeeBrepWriter.Write((Brep)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Quad":
					SeeQuadWriter.Write((Quad)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Point":
					SeePointWriter.Write((Point)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.BlockReference":
					SeeBlockReferenceWriter.Write((BlockReference)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Attribute":
					SeeAttributeWriter.Write((Attribute)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Mesh":
					SeeMeshWriter.Write((Mesh)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Surface":
					SeeSurfaceWriter.Write((Surface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.PlanarSurface":
					SeePlanarSurfaceWriter.Write((PlanarSurface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.CylindricalSurface":
					SeeCylindricalSurfaceWriter.Write((CylindricalSurface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.RevolvedSurface":
					SeeRevolvedSurfaceWriter.Write((RevolvedSurface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.TabulatedSurface":
					SeeTabulatedSurfaceWriter.Write((TabulatedSurface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.ConicalSurface":
					SeeConicalSurfaceWriter.Write((ConicalSurface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.SphericalSurface":
					SeeSphericalSurfaceWriter.Write((SphericalSurface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.ToroidalSurface":
					SeeToroidalSurfaceWriter.Write((ToroidalSurface)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Curve":
					SeeCurveWriter.Write((Curve)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.CompositeCurve":
					SeeCompositeCurveWriter.Write((CompositeCurve)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.TrimCurve":
					SeeTrimCurveWriter.Write((TrimCurve)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.EllipticalArc":
					SeeEllipticalArcWriter.Write((EllipticalArc)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Ellipse":
					SeeEllipseWriter.Write((Ellipse)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.ConicalBar":
					SeeConicalBarWriter.Write((ConicalBar)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Bar":
					SeeBarWriter.Write((Bar)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.LinearPath":
					SeeLinearPathWriter.Write((LinearPath)entity, writer);
					break;

				// Both names go through the region writer, which casts to Region.
				case "devDept.Eyeshot.Entities.PolygonalRegion":
				case "devDept.Eyeshot.Entities.Region":
					SeeRegionWriter.Write((Region)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Joint":
					SeeJointWriter.Write((Joint)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.LinearDim":
					SeeLinearDimWriter.Write((LinearDim)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.RadialDim":
					SeeRadialDimWriter.Write((RadialDim)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.AngularDim":
					SeeAngularDimWriter.Write((AngularDim)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.OrdinateDim":
					SeeOrdinateDimWriter.Write((OrdinateDim)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.DiametricDim":
					SeeDiametricDimWriter.Write((DiametricDim)entity, writer);
					break;


				case "devDept.Eyeshot.Entities.Triangle":
					SeeTriangleWriter.Write((Triangle)entity, writer);
					break;

				// Project types are tagged with their own namespace, so renaming the namespace
				// changes the tag written to the file.
				case "SolneVik.SeeCurveMesh":
					SeeCurveMesh.Write((SeeCurveMesh)entity, writer);
					break;

				case "SolneVik.SeePicture":
					SeePicture.Write((SeePicture)entity, writer);
					break;

				// Plain pictures and imported OLE frames are written in the SeePicture layout, which
				// Read takes for this tag.
				case "devDept.Eyeshot.Entities.Picture":
					SeePicture.Write(new SeePicture((Picture)entity), writer);
					break;

				case "devDept.Eyeshot.Entities.PlanarEntity":
					SeePlanarEntityWriter.Write((PlanarEntity)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.FastPointCloud":
					SeeFastPointCloudWriter.Write((FastPointCloud)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.PointCloud":
					SeePointCloudWriter.Write((PointCloud)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Ghost":
					SeeGhostWriter.Write((Ghost)entity, writer);
					break;

				case "devDept.Eyeshot.Entities.Leader":
					SeeLeaderWriter.Write((Leader)entity, writer);
					break;

				// For a name with no case here only the name is written, with no body after it.
				default:
					// not supported
					break;
			}
		}

		/// <summary>
		/// Read the entity from the file
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Entity Read(BinaryReader reader, int dataVersion)
		{
			Entity entity = null;
			// A null reader yields null without touching any stream.
			if (reader == null) return entity;

			// read the name of the type as string
			string entityTypeName = reader.ReadString();
			// Returns null for unknown names and for types older than the version gates below, so
			// callers must handle a null entity.
			switch (entityTypeName)
			{
				case "devDept.Eyeshot.Entities.Line":
					entity = SeeLineWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Circle":
					entity = SeeCircleWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Arc":
					entity = SeeArcWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Text":
					entity = SeeTextWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.MultilineText":
					entity = SeeMultilineTextWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Solid":
					entity = SeeSolidWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Solid3D":
				case "devDept.Eyeshot.Entities.Brep":
					entity = SeeBrepWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Quad":
					entity = SeeQuadWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Point":
					entity = SeePointWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.BlockReference":
					entity = SeeBlockReferenceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Attribute":
					entity = SeeAttributeWriter.Read(reader, dataVersion);
					break;

				case "devDept.Eyeshot.Entities.Mesh":
					entity = SeeMeshWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Surface":
					entity = SeeSurfaceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.PlanarSurface":
					// In files of version 5 or lower this type, and each surface and curve type
					// gated the same way below, yields null instead of an entity.
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeePlanarSurfaceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.CylindricalSurface":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeeCylindricalSurfaceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.RevolvedSurface":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeeRevolvedSurfaceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.TabulatedSurface":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeeTabulatedSurfaceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.ConicalSurface":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeeConicalSurfaceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.SphericalSurface":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeeSphericalSurfaceWriter.Read(reader, dataVersion);
					break;
				// Toroidal records changed layout at version 47. Versions 6 to 46 go through
				// ReadOldData, 47 onward through Read.
				case "devDept.Eyeshot.Entities.ToroidalSurface":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					else if (dataVersion < 47)
						entity = SeeToroidalSurfaceWriter.ReadOldData(reader, dataVersion);
					else
						entity = SeeToroidalSurfaceWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Curve":
					entity = SeeCurveWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.CompositeCurve":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeeCompositeCurveWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.TrimCurve":
					if (dataVersion <= 5)
						break; // previous versions - not supported
					entity = SeeTrimCurveWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.EllipticalArc":
					entity = SeeEllipticalArcWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Ellipse":
					entity = SeeEllipseWriter.Read(reader, dataVersion);
					break;
				// Files of version 40 or lower yield null for this type. The same gate recurs on
				// the dimension, planar entity, point cloud, ghost and leader types below.
				case "devDept.Eyeshot.Entities.ConicalBar":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeConicalBarWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Bar":
					entity = SeeBarWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.LinearPath":
					entity = SeeLinearPathWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.PolygonalRegion":
				case "devDept.Eyeshot.Entities.Region":
					entity = SeeRegionWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Joint":
					entity = SeeJointWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.LinearDim":
					entity = SeeLinearDimWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.RadialDim":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeRadialDimWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.AngularDim":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeAngularDimWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.OrdinateDim":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeOrdinateDimWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.DiametricDim":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeDiametricDimWriter.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.Triangle":
					entity = SeeTriangleWriter.Read(reader, dataVersion);
					break;
				// Picture records tagged with the Eyeshot namespace, the current namespace or the
				// older SeeCADBaseModel namespace all load as SeePicture.
				case "devDept.Eyeshot.Entities.Picture":
				case "SolneVik.SeePicture":
				case "SeeCADBaseModel.SeePicture":
					entity = SeePicture.Read(reader, dataVersion);
					break;
				// Older files tagged this type with the SeeCADBaseModel namespace, so both tags
				// must stay accepted.
				case "SolneVik.SeeCurveMesh":
				case "SeeCADBaseModel.SeeCurveMesh":
					entity = SeeCurveMesh.Read(reader, dataVersion);
					break;
				case "devDept.Eyeshot.Entities.PlanarEntity":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeePlanarEntityWriter.Read(reader, dataVersion);
					break;

				case "devDept.Eyeshot.Entities.FastPointCloud":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeFastPointCloudWriter.Read(reader, dataVersion);
					break;

				case "devDept.Eyeshot.Entities.PointCloud":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeePointCloudWriter.Read(reader, dataVersion);
					break;

				case "devDept.Eyeshot.Entities.Ghost":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeGhostWriter.Read(reader, dataVersion);
					break;

				case "devDept.Eyeshot.Entities.Leader":
					if (dataVersion <= 40)
						break; // previous versions - not supported
					entity = SeeLeaderWriter.Read(reader, dataVersion);
					break;

				default:
					// not supported
					break;
			}

			return entity;
		}

		/// <summary>
		/// AutoCAD classes derived from original CADBaseModel library.
		/// They are in the devDept.Eyeshot.Translators name space, different from Eyeshot entities classes.
		/// Map the AutoCAD class name to eyeshot class name.
		/// </summary>
		/// <param name="_typeName">Eyeshot class name</param>
		public static void ConvertAutoCADObjectTypeToEyeshot( ref string _typeName )
		{
			// AutoCAD class is in the translation name space, different from Eyeshot entities class
			switch( _typeName )
			{
				// The mapped name is what ends up in the file, so changing a target here changes
				// which case in Write handles that type.
				case "devDept.Eyeshot.Translators.BlockReferenceEx":
					_typeName = "devDept.Eyeshot.Entities.BlockReference";
					break;

				case "devDept.Eyeshot.Translators.CurveEx":
					_typeName = "devDept.Eyeshot.Entities.Curve";
					break;

				case "devDept.Eyeshot.Translators.LinearPathEx":
					_typeName = "devDept.Eyeshot.Entities.LinearPath";
					break;

				case "devDept.Eyeshot.Translators.Ole2Frame":
					_typeName = "devDept.Eyeshot.Entities.Picture";
					break;

				case "devDept.Eyeshot.Translators.Xline":
					_typeName = "devDept.Eyeshot.Entities.Point";
					break;

				case "devDept.Eyeshot.Translators.HatchRegion":
					_typeName = "devDept.Eyeshot.Entities.Region";
					break;

				// The following targets name non-entity types; Write has no case for them, so only
				// the name is written.
				case "devDept.Eyeshot.Translators.BlockEx":
					_typeName = "devDept.Eyeshot.Block";
					break;

				case "devDept.Eyeshot.LayerEx":
					_typeName = "devDept.Eyeshot.Layer";
					break;

				case "devDept.Eyeshot.TextStyleEx":
					_typeName = "devDept.Eyeshot.TextStyle";
					break;

				case "devDept.Eyeshot.LinePatternEx":
					_typeName = "devDept.Eyeshot.LinePattern";
					break;

				case "devDept.Eyeshot.Translators.SheetEx":
					_typeName = "devDept.Eyeshot.Sheet";
					break;
			}
		}

		/// <summary>
		/// Write entity settings not specific to the entity type
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="entity"></param>
		public static void WriteCommonData(BinaryWriter writer, Entity entity)
		{
			// Field order here must match ReadCommonData exactly, since the format stores no field
			// tags.
			if (writer == null || entity == null) return;

			// material is 200
			if (entity.MaterialName == null)
				writer.Write("");
			else
				writer.Write(entity.MaterialName);

			// color is 420,430,440,450
			// colorMethodType is an enum with base int (int32)
			writer.Write((byte)entity.ColorMethod);
			// Enum methods are written as one byte each. Colour is stored as a 32-bit ARGB value,
			// alpha included, and restored with Color.FromArgb.
			writer.Write(entity.Color.ToArgb());

			// it's new in 2016 - fix appended
			writer.Write((byte)entity.LineWeightMethod);
			// ReadCommonData reads this back with ReadSingle, so it must stay a 4-byte float.
			writer.Write(entity.LineWeight);

			// 2016 - linetypeMethod is int32 and linetypeName is string
			writer.Write((byte)entity.LineTypeMethod);
			// A null line type name is stored as empty, and ReadCommonData replaces an empty name
			// with the continuous style.
			if (entity.LineTypeName == null)
				writer.Write("");
			else
				writer.Write(entity.LineTypeName);

			// it's new in 2016 - fix appended
			writer.Write(entity.LineTypeScale);

			// Read back in this order: two booleans of one byte each, then the group index as
			// int32.
			writer.Write(entity.Visible);
			writer.Write(entity.Selectable);
			writer.Write(entity.GroupIndex); // fix appended
			writer.Write(entity.LayerName);  // fix appended

			// ! must be called at the end of WriteCommonData
			WriteCustomData(writer, entity);
		}

		/// <summary>
		/// Reads what WriteCommonData wrote, adjusted for older layouts. Before version 41 enums
		/// are wider, before 19 the line type is a pattern array, and before 38 the layer is an
		/// index.
		/// </summary>
		public static void ReadCommonData(BinaryReader reader, int dataVersion, Entity entity)
		{
			if (reader == null || entity == null) return;

			// A null material name was written as an empty string, so after a round trip it comes
			// back empty, not null.
			entity.MaterialName = reader.ReadString();

			// colorMethodType is an enum with base int (int32)
			entity.ColorMethod = (colorMethodType)ReadEnumValue(reader, dataVersion);
			entity.Color = Color.FromArgb(reader.ReadInt32());

			// This member refers to line weight in printed objects. Valid values are the same as for ColorMethod.
			// It's new in 2016 - Fix appended
			entity.LineWeightMethod = (colorMethodType)ReadEnumValue(reader, dataVersion);
			entity.LineWeight = reader.ReadSingle();

			// LineTypeMethod is read before the version split, so it is present in every layout.
			entity.LineTypeMethod = (colorMethodType)ReadEnumValue(reader, dataVersion);

			// Versions 18 and lower stored the line pattern values rather than a name. The
			// matching name and scale come from the list set up by InitOldLineTypeList; without it
			// the name stays empty and the scale 1.
			if (dataVersion < 19)
			{
				// scale factor
				float scale = 1.0f;
				string name = "";

				// line pattern - read pattern values and find the matching line type
				ReadOldLineType(reader, out scale, out name);
				entity.LineTypeName = name;
				entity.LineTypeScale = scale;
			}
			else
			{
				// linetypeMethod is int32 and linetypeName is string
				entity.LineTypeName = reader.ReadString();
				entity.LineTypeScale = reader.ReadSingle();
			}
			// Guarantees a non-empty line type name after loading, whichever branch ran.
			if (string.IsNullOrEmpty(entity.LineTypeName))
				entity.LineTypeName = SeeLineTypeList.GetLineStyleName(PelvaVel.SeeLineStyle.Continuous);

			entity.Visible = reader.ReadBoolean();
			entity.Selectable = reader.ReadBoolean();
			entity.GroupIndex = reader.ReadInt32();

			// Versions before 38 stored an int32 index into the layer names captured by
			// InitOldLayerList; an unknown index gives "Default".
			if (dataVersion < 38)
			{
				// new in 2016 - no layer in previous version
				entity.LayerName = ReadOldLayerName(reader.ReadInt32());
			}
			else
				entity.LayerName = reader.ReadString();

			// Custom data is the last block of the common data, matching WriteCustomData being
			// called last in WriteCommonData.
			ReadCustomData(reader, dataVersion, entity);
		}

		/// <summary>
		/// Write user data connected to entity
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="entity"></param>
		public static void WriteCustomData(BinaryWriter writer, Entity entity)
		{
			if (writer == null || entity == null) return;

			bool haveData = false;
			CustomData data = null;

			if (entity.EntityData != null && entity.EntityData is CustomData)
			{
				data = entity.EntityData as CustomData;

				if (data != null)
					haveData = true;
			}
			// The flag is written even when there is no data, so the reader always consumes one
			// byte here.
			writer.Write(haveData);

			if (haveData)
			{
				// new in 2016 - memory stream not used
				long nbytes = 0;
				// Layout is a bool flag, then an int64 byte length, then the data. The length is
				// only known after data.Write, so a zero placeholder is written first and patched
				// afterwards; this needs a seekable stream.
				long startPos = writer.BaseStream.Position;

				// placeholder for data len
				writer.Write(nbytes);
				long startData = writer.BaseStream.Position;

				// write the data
				data.Write(writer);
				// Example: the placeholder sits at position 100, the data starts at 108 and
				// data.Write ends at 140. That gives nbytes 32, which is written at 100, and the
				// position returns to 140.
				nbytes = writer.BaseStream.Position - startData;
				// If data.Write wrote nothing, the placeholder stays 0 and ReadCustomData then
				// skips CustomData.Read.
				if (nbytes > 0)
				{
					// update the placeholder data len
					writer.BaseStream.Seek(startPos, SeekOrigin.Begin);
					writer.Write(nbytes);
					// Returns the position to the end of the data so later writes append instead
					// of overwriting it.
					writer.BaseStream.Seek(startData + nbytes, SeekOrigin.Begin);
				}
			}
		}

		/// <summary>
		/// Read user data connected to the entity
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <param name="entity"></param>
		public static void ReadCustomData(BinaryReader reader, int dataVersion, Entity entity)
		{
			if (reader == null || entity == null) return;

			bool haveData = reader.ReadBoolean();
			if (haveData)
			{
				long length = reader.ReadInt64();
				// A zero length leaves EntityData unchanged even though the flag was true.
				if (length > 0)
				{
					long startData = reader.BaseStream.Position;
					entity.EntityData = CustomData.Read(reader, dataVersion);
					// Seeking to start plus stored length leaves the stream at the next field,
					// however many bytes CustomData.Read itself consumed.
					reader.BaseStream.Seek(startData + length, SeekOrigin.Begin);
				}
			}
		}


		/// <summary>
		/// Write matrix 4x4 object
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="transformation"></param>
		static public void WriteTransformation(BinaryWriter writer, Transformation transformation)
		{
			if (writer == null || transformation == null) return;

			// Sixteen doubles, 128 bytes, written row by row: [0,0], [0,1] and so on.
			// ReadTransformation fills the matrix in the same order.
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					writer.Write(transformation.Matrix[i, j]);
				}
			}
		}

		/// <summary>
		/// Read matrix 4x4 object
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Transformation ReadTransformation(BinaryReader reader, int dataVersion)
		{
			if (reader == null) return null;

			Transformation transform = new Transformation();

			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					transform.Matrix[i, j] = reader.ReadDouble();
				}
			}

			return transform;
		}

		/// <summary>
		/// Write plane object
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="plane"></param>
		static public void WritePlane(BinaryWriter writer, Plane plane)
		{
			if (writer == null || plane == null) return;

			// Only the origin and the two in-plane axes are stored; ReadPlane rebuilds the plane
			// from these three.
			WritePoint3D(writer, plane.Origin);
			WriteVector3D(writer, plane.AxisX);
			WriteVector3D(writer, plane.AxisY);
		}

		/// <summary>
		/// Read plane object
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Plane ReadPlane(BinaryReader reader, int dataVersion)
		{
			if (reader == null) return null;

			Point3D origin = ReadPoint3D(reader, dataVersion);
			Vector3D axisX = ReadVector3D(reader, dataVersion);
			Vector3D axisY = ReadVector3D(reader, dataVersion);

			return new Plane(origin, axisX, axisY);
		}

		/// <summary>
		/// Write interval object
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="interval"></param>
		static public void WriteInterval(BinaryWriter writer, Interval interval)
		{
			// t0 is written before t1, and ReadInterval reads them in that order.
			if (writer == null) return;

			writer.Write(interval.t0); // minimum
			writer.Write(interval.t1); // maximum
		}

		/// <summary>
		/// Read interval object
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Interval ReadInterval(BinaryReader reader, int dataVersion)
		{
			double min = reader.ReadDouble();
			double max = reader.ReadDouble();

			return new Interval(min, max);
		}

		/// <summary>
		/// Write quaternion object. new in 2016
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="quat"></param>
		static public void WriteQuaternion(BinaryWriter writer, Quaternion quat)
		{
			if (writer == null) return;

			writer.Write(quat.X);
			writer.Write(quat.Y);
			writer.Write(quat.Z);
			writer.Write(quat.W);
		}

		/// <summary>
		/// Read quaternion object. new in 2016
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Quaternion ReadQuaternion(BinaryReader reader, int dataVersion)
		{
			double x = reader.ReadDouble();
			double y = reader.ReadDouble();
			double z = reader.ReadDouble();
			double w = reader.ReadDouble();

			return new Quaternion(x, y, z, w);
		}

		/// <summary>
		/// Write point in homogonous coordinates
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="point"></param>
		static public void WritePoint4D(BinaryWriter writer, Point4D point)
		{
			if (writer == null) return;

			writer.Write(point.X);
			writer.Write(point.Y);
			writer.Write(point.Z);
			writer.Write(point.W);
		}

		/// <summary>
		/// Read point in homogonous coordinates
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Point4D ReadPoint4D(BinaryReader reader, int dataVersion)
		{
			Point4D point = new Point4D();

			point.X = reader.ReadDouble();
			point.Y = reader.ReadDouble();
			point.Z = reader.ReadDouble();
			point.W = reader.ReadDouble();

			return point;
		}

		/// <summary>
		/// Write 3d coordinate on 3d space.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="point"></param>
		public static void WritePoint3D(BinaryWriter writer, Point3D point)
		{
			if (writer == null) return;

			writer.Write(point.X);
			writer.Write(point.Y);
			writer.Write(point.Z);
		} // WritePoint3D

		/// <summary>
		/// Read 3d coordinate on 3d space.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		public static Point3D ReadPoint3D(BinaryReader reader, int dataVersion)
		{
			Point3D point = new Point3D();

			point.X = reader.ReadDouble();
			point.Y = reader.ReadDouble();
			point.Z = reader.ReadDouble();

			return point;
		} // ReadPoint3D

		/// <summary>
		/// Write 2d coordinate on a plane.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="point"></param>
		public static void WritePoint2D(BinaryWriter writer, Point2D point)
		{
			if (writer == null) return;

			writer.Write(point.X);
			writer.Write(point.Y);
		} // WritePoint2D

		/// <summary>
		/// Read 2d coordinate on a plane.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		public static Point2D ReadPoint2D(BinaryReader reader, int dataVersion)
		{
			Point2D point = new Point2D();

			point.X = reader.ReadDouble();
			point.Y = reader.ReadDouble();

			return point;
		} // ReadPoint2D

		/// <summary>
		/// Write 2d vector for a plane
		/// </summary>
		/// <param name="_writer"></param>
		/// <param name="_vector"></param>
		public static void WriteVector2D( BinaryWriter _writer, Vector2D _vector )
		{
			if( _writer == null ) return;

			_writer.Write(_vector.X);
			_writer.Write(_vector.Y);
		} // WriteVector2D

		/// <summary>
		/// Read 2d vector on a plane
		/// </summary>
		/// <param name="_reader"></param>
		/// <param name="_dataVersion"></param>
		/// <returns></returns>
		public static Vector2D ReadVector2D( BinaryReader _reader, int _dataVersion )
		{
			Vector2D vector = new Vector2D();

			vector.X = _reader.ReadDouble();
			vector.Y = _reader.ReadDouble();

			return vector;
		} // ReadVector2D

		/// <summary>
		/// Write 3d vector in 3d space
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="vector"></param>
		public static void WriteVector3D(BinaryWriter writer, Vector3D vector)
		{
			if (writer == null) return;

			writer.Write(vector.X);
			writer.Write(vector.Y);
			writer.Write(vector.Z);
		}// WriteVector3D

		/// <summary>
		/// Read 3d vector in 3d space 
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Vector3D ReadVector3D(BinaryReader reader, int dataVersion)
		{
			Vector3D vector = new Vector3D();

			vector.X = reader.ReadDouble();
			vector.Y = reader.ReadDouble();
			vector.Z = reader.ReadDouble();

			return vector;
		} // ReadVector3D

		/// <summary>
		/// Write an array of 3d coordinate
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="vertices"></param>
		public static void WriteVertices(BinaryWriter writer, Point3D[] vertices)
		{
			// The count is an int32 followed by the items. A null array and an empty array both
			// write a count of 0.
			int size = 0;

			if (vertices != null)
				size = vertices.Length;

			// number of vertices
			writer.Write(size);
			for (int i = 0; i < size; i++)
			{
				WritePoint3D(writer, vertices[i]);
			}
		} // WriteVertices

		/// <summary>
		/// Read an array of 3d coordinate
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Point3D[] ReadVertices(BinaryReader reader, int dataVersion)
		{
			// A count of zero or less returns null rather than an empty array, so an empty array
			// written out comes back as null. The same holds for the other array readers here.
			int size = reader.ReadInt32();

			if (size > 0)
			{
				List<Point3D> list = new List<Point3D>();
				for (int i = 0; i < size; i++)
				{
					Point3D point = ReadPoint3D(reader, dataVersion);
					list.Add(point);
				}

				return list.ToArray();
			}

			return null;
		} // ReadVertices

		/// <summary>
		/// Write an array of 3d vectors on 3d space
		/// </summary>
		/// <param name="_writer"></param>
		/// <param name="_vectors"></param>
		public static void WriteVectors( BinaryWriter _writer, Vector3D[] _vectors )
		{
			int size = 0;
			if( _vectors != null )
				size = _vectors.Length;

			// number of vectors
			_writer.Write( size );
			for( int i = 0; i < size; i++ )
				WriteVector3D( _writer, _vectors[i] );
		} // WriteVectors

		/// <summary>
		/// Read an array of 3d vectors on 3d space
		/// </summary>
		/// <param name="_reader"></param>
		/// <param name="_dataVersion"></param>
		/// <returns></returns>
		public static Vector3D[] ReadVectors( BinaryReader _reader, int _dataVersion )
		{
			int size = _reader.ReadInt32();

			if( size > 0 )
			{
				List<Vector3D> list = new List<Vector3D>();
				for( int i = 0; i < size; i++ )
					list.Add( ReadVector3D( _reader, _dataVersion ) );
				return list.ToArray();
			}

			return null;
		} // ReadVectors

		/// <summary>
		/// Write an array of 3d coordinates
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="ctrlPoints"></param>
		public static void WriteControlPoints(BinaryWriter writer, Point4D[] ctrlPoints)
		{
			int size = 0;

			if (ctrlPoints != null)
				size = ctrlPoints.Length;

			// number of point
			writer.Write(size);
			for (int i = 0; i < size; i++)
			{
				WritePoint4D(writer, ctrlPoints[i]);
			}
		} // WriteControlPoints

		/// <summary>
		/// Read an array of 3d coordinates
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static Point4D[] ReadControlPoints(BinaryReader reader, int dataVersion)
		{
			int size = reader.ReadInt32();

			if (size > 0)
			{
				List<Point4D> list = new List<Point4D>();
				for (int i = 0; i < size; i++)
				{
					Point4D point = ReadPoint4D(reader, dataVersion);
					list.Add(point);
				}

				return list.ToArray();
			}

			return null;
		} // readControlPoints

		/// <summary>
		/// Write an array of double numbers
		/// </summary>
		/// <param name="_writer"></param>
		/// <param name="_array"></param>
		public static void WriteArray( BinaryWriter _writer, double[] _array )
		{
			int size = 0;
			if( _array != null )
				size = _array.Length;

			// number of items
			_writer.Write( size );
			for( int i = 0; i < size; i++ )
				_writer.Write( _array[i] );
		} // WriteArray

		/// <summary>
		/// Read an array of double numbers
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static double[] ReadArrayDouble(BinaryReader reader, int dataVersion)
		{
			int size = reader.ReadInt32();

			if (size > 0)
			{
				// Rejects a count larger than the bytes left before allocating, so a damaged count
				// fails with EndOfStreamException rather than a huge allocation.
				EnsureAvailable(reader, size, sizeof(double));
				double[] array = new double[size];
				for (int i = 0; i < size; i++)
					array[i] = reader.ReadDouble();

				return array;
			}

			return null;
		} // ReadArrayDouble

		/// <summary>
		/// Write an array of float numbers - new in 2016
		/// </summary>
		/// <param name="_writer"></param>
		/// <param name="_array"></param>
		public static void WriteArray( BinaryWriter _writer, float[] _array )
		{
			int size = 0;
			if( _array != null )
				size = _array.Length;

			// number of items
			_writer.Write( size );
			for( int i = 0; i < size; i++ )
				_writer.Write( _array[i] );
		} // WriteArray

		/// <summary>
		/// Read an array of float numbers - new in 2016
		/// </summary>
		/// <param name="_reader"></param>
		/// <param name="_dataVersion"></param>
		/// <returns></returns>
		public static float[] ReadArrayFloat( BinaryReader _reader, int _dataVersion )
		{
			int size = _reader.ReadInt32();

			if( size > 0 )
			{
				EnsureAvailable( _reader, size, sizeof( float ) );
				float[] array = new float[size];
				for( int i = 0; i < size; i++ )
					array[i] = _reader.ReadSingle();

				return array;
			}

			return null;
		} // ReadArrayFloat

		/// <summary>
		/// Write an array of byte - new in 2016
		/// </summary>
		/// <param name="_writer"></param>
		/// <param name="_array"></param>
		public static void WriteArray( BinaryWriter _writer, byte[] _array )
		{
			int size = 0;
			if( _array != null )
				size = _array.Length;

			// number of items
			_writer.Write( size );
			for( int i = 0; i < size; i++ )
				_writer.Write( _array[i] );
		} // WriteArray

		/// <summary>
		/// Read an array of byte - new in 2016
		/// </summary>
		/// <param name="_reader"></param>
		/// <param name="_dataVersion"></param>
		/// <returns></returns>
		public static byte[] ReadArrayByte( BinaryReader _reader, int _dataVersion )
		{
			int size = _reader.ReadInt32();

			if( size > 0 )
			{
				EnsureAvailable( _reader, size, sizeof( byte ) );
				byte[] array = new byte[size];
				for( int i = 0; i < size; i++ )
					array[i] = _reader.ReadByte();

				return array;
			}

			return null;
		} // ReadArrayByte

		/// <summary>
		/// Write an array of integer numbers
		/// </summary>
		/// <param name="_writer"></param>
		/// <param name="_array"></param>
		public static void WriteArray( BinaryWriter _writer, int[] _array )
		{
			int size = 0;
			if( _array != null )
				size = _array.Length;

			// number of items
			_writer.Write( size );
			for( int i = 0; i < size; i++ )
				_writer.Write( _array[i] );
		} // WriteArray

		/// <summary>
		/// Read an array of Integer numbers - new in 2016
		/// </summary>
		/// <param name="_reader"></param>
		/// <param name="_dataVersion"></param>
		/// <returns></returns>
		public static int[] ReadArrayInt( BinaryReader _reader, int _dataVersion )
		{
			int size = _reader.ReadInt32();

			if( size > 0 )
			{
				EnsureAvailable( _reader, size, sizeof( int ) );
				int[] array = new int[size];
				for( int i = 0; i < size; i++ )
					array[i] = _reader.ReadInt32();

				return array;
			}

			return null;
		} // ReadArrayInt

		/// <summary>
		/// Write texture coordinates array.
		/// Coordinates coordinates are expressed in PointF elements
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="txtCoords"></param>
		public static void WriteTextureCoords(BinaryWriter writer, PointF[] txtCoords)
		{
			int size = 0;

			if (txtCoords != null)
				size = txtCoords.Length;

			// number of point
			writer.Write(size);
			if (size > 0)
			{
				for (int i = 0; i < txtCoords.Length; i++)
				{
					writer.Write(txtCoords[i].X);
					writer.Write(txtCoords[i].Y);
				}
			}
		}

		/// <summary>
		/// read texture coordinates array.
		/// Coordinates are read in PointF elements
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="dataVersion"></param>
		/// <returns></returns>
		public static PointF[] ReadTextureCoords(BinaryReader reader, int dataVersion)
		{
			PointF[] textureCoords = null;
			int size = reader.ReadInt32();

			if (size > 0)
			{
				// Each coordinate is two floats, 8 bytes.
				EnsureAvailable(reader, size, 2 * sizeof(float));
				textureCoords = new PointF[size];
				float x = 0;
				float y = 0;

				for (int i = 0; i < size; i++)
				{
					x = reader.ReadSingle();
					y = reader.ReadSingle();
					textureCoords[i] = new PointF(x, y);
				}
			}

			return textureCoords;
		}


		/// <summary>
		/// Clone the original entity into a new entity.
		/// Not all entities have Clone method, as CreateShallowCopy is present.
		/// </summary>
		/// <param name="entitySource"></param>
		/// <returns></returns>
		public static object Clone(Entity entitySource)
		{
			if (entitySource == null) return null;

			Entity entity = null;
			// Block references are cloned through their own writer, everything else through
			// Entity.Clone. A clone that is not an Entity becomes null.
			if (entitySource is BlockReference)
				entity = SeeBlockReferenceWriter.Clone(entitySource as BlockReference);
			else
				entity = entitySource.Clone() as Entity;

			return entity;
		}

		/// <summary>
		/// no direct access to dataformat in reader. need to initialize it manually.
		/// only to be used to convert curve length in the linetypes to drawing units
		/// </summary>
		public static void InitOldLineTypeList()
		{
			// Built only once and held in a static field, so every later read shares the same
			// list.
			if (oldLineTypeList == null)
			{
				oldLineTypeList = new SeeLineTypeList();
				oldLineTypeList.FillDefaultValues();
			}
		}

		public static void InitOldLayerList(SeeLayerList _layerList)
		{
			// Only the first call captures names. Later calls with a different layer list are
			// ignored, so the names stay those of the first list passed.
			if (oldLayerList == null)
			{
				oldLayerList = new List<string>();
				foreach (SeeLayer layer in _layerList)
					oldLayerList.Add(layer.Name);
			}
		}

		/// <summary>
		/// Reads the pre-19 pattern as an int32 count followed by that many floats. A count of zero
		/// passes a null array to FindLineType.
		/// </summary>
		public static void ReadOldLineType(BinaryReader _reader, out float _scaleFactor, out string _name)
		{
			_scaleFactor = 1.0f;
			_name = "";
			int size = _reader.ReadInt32();
			float[] array = null;

			if (size > 0)
			{
				EnsureAvailable(_reader, size, sizeof(float));
				array = new float[size];
				for (int i = 0; i < size; i++)
					array[i] = _reader.ReadSingle();
			}

			// Without InitOldLineTypeList the pattern is still consumed, but the empty name and
			// scale 1 remain.
			if (oldLineTypeList != null)
				oldLineTypeList.FindLineType(array, out _scaleFactor, out _name);
		} // ReadOldLineType

		//! Write tessellated vertices - new in 2016
		public static void WriteTessVertices(BinaryWriter writer, Point3D[] vertices)
		{
			int size = 0;

			if (vertices != null)
				size = vertices.Length;

			// number of vertices
			writer.Write(size);
			for (int i = 0; i < size; i++)
			{
				// write point with normal and uv
				WritePointNormalUv(writer, vertices[i]);
			}
		} // WriteTessVertices

		//! Read tessellated vertices - new in 2016
		public static Point3D[] ReadTessVertices(BinaryReader reader, int dataVersion)
		{
			int size = reader.ReadInt32();

			if (size > 0)
			{
				List<Point3D> list = new List<Point3D>();
				for (int i = 0; i < size; i++)
				{
					Point3D point = ReadPointNormalUv(reader, dataVersion);
					list.Add(point);
				}

				return list.ToArray();
			}

			return null;
		} // ReadTessVertices

		//! Write tessellated vertex including normal and texture mapping - new in 2016
		public static void WritePointNormalUv(BinaryWriter writer, Point3D point)
		{
			if (writer == null) return;

			writer.Write(point.X);
			writer.Write(point.Y);
			writer.Write(point.Z);

			// The cast throws InvalidCastException unless the vertex is a PointNormalUv, so
			// callers must pass tessellated vertices.
			PointNormalUv tpoint = (PointNormalUv)point;
			writer.Write(tpoint.Nx);
			writer.Write(tpoint.Ny);
			writer.Write(tpoint.Nz);
			writer.Write(tpoint.U);
			writer.Write(tpoint.V);
		} // WritePointNormalUv

		//! Read tessellated vertex including normal and texture mapping - new in 2016
		public static Point3D ReadPointNormalUv(BinaryReader reader, int dataVersion)
		{
			// Each vertex is 8 doubles, 64 bytes: position, normal, then U and V, in the same
			// order as WritePointNormalUv.
			double px = reader.ReadDouble();
			double py = reader.ReadDouble();
			double pz = reader.ReadDouble();

			double nx = reader.ReadDouble();
			double ny = reader.ReadDouble();
			double nz = reader.ReadDouble();

			double u = reader.ReadDouble();
			double v = reader.ReadDouble();

			PointNormalUv point = new PointNormalUv(px, py, pz, nx, ny, nz);
			point.U = u;
			point.V = v;

			return point;
		} // ReadPointNormalUv

		/// <summary>
		/// Indices outside the captured list, or no captured list at all, map to "Default".
		/// </summary>
		public static string ReadOldLayerName(int _layerIndex)
		{
			string _name = "Default";
			if (oldLayerList != null && _layerIndex >= 0 && _layerIndex < oldLayerList.Count)
				_name = oldLayerList[_layerIndex];
			return _name;
		} // ReadOldLayerName

		/// <summary>
		/// Write linear path as base for polyline - new since 2016
		/// </summary>
		/// <param name="_writer"></param>
		/// <param name="_linearPath"></param>
		public static void WriteLinearPath( BinaryWriter _writer, LinearPath _linearPath )
		{
			// Writes the vertex count and the points only; no other LinearPath property is stored
			// here.
			_writer.Write( _linearPath.Vertices.Length );

			for( int i = 0; i < _linearPath.Vertices.Length; i++ )
				WritePoint3D( _writer, _linearPath.Vertices[i] );
		} // WriteLinearPath

		/// <summary>
		/// Read linear path as base for polyline - new since 2016
		/// </summary>
		/// <param name="_reader"></param>
		/// <param name="_dataVersion"></param>
		/// <returns></returns>
		public static LinearPath ReadLinearPath( BinaryReader _reader, int _dataVersion )
		{
			int vertCount = _reader.ReadInt32();
			// Each vertex takes 24 bytes, three doubles. A zero count gives a path with an empty
			// vertex array, not null.
			EnsureAvailable( _reader, vertCount, 3 * sizeof( double ) );
			Point3D[] vertices = new Point3D[vertCount];
			for( int i = 0; i < vertCount; i++ )
				vertices[i] = ReadPoint3D( _reader, _dataVersion );

			return new LinearPath( vertices );
		} // ReadLinearPath

		/// <summary>
		/// Some enum values changed from int16 to int32 or byte.
		/// We need to know the correct format read, in case of data file written in previous version format
		/// </summary>
		/// <param name="_reader"></param>
		/// <param name="_dataVersion"></param>
		/// <returns></returns>
		public static byte ReadEnumValue( BinaryReader _reader, int _dataVersion, bool _isInt16 = false )
		{
			// Versions 40 and lower stored enums as int32, or int16 when the caller says so. The
			// value is cut to a byte, so only values 0 to 255 come back unchanged.
			if( _dataVersion <= 40 )
			{
				if( _isInt16 )
					return (byte)_reader.ReadInt16();
				return (byte)_reader.ReadInt32();
			}
			// Version 41 onward stores each enum as a single byte, matching the byte casts in
			// WriteCommonData.
			return _reader.ReadByte();
		} // ReadEnumValue

		/// <summary>
		/// Make sure the stream still holds enough bytes for the given number of items
		/// </summary>
		private static void EnsureAvailable( BinaryReader _reader, int _count, int _itemSize )
		{
			Stream stream = _reader.BaseStream;
			// The product is taken in long so a large count cannot overflow int. For example,
			// 300,000,000 doubles need 2,400,000,000 bytes, beyond int.MaxValue. A count of zero
			// or less, or a stream that cannot seek, skips the check.
			if( _count > 0 && stream.CanSeek && (long)_count * _itemSize > stream.Length - stream.Position )
				throw new EndOfStreamException();
		} // EnsureAvailable
	}
}
