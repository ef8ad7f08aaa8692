using System;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using devDept.Serialization;
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;

namespace SolneVik
{
	/// <summary>
	/// Payload of a custom property. It is stored as its type name plus its byte length, so a
	/// reader can step over types it does not know.
	/// </summary>
	public class SeeCustomProperty
	{
		#region Public Methods (static/public)
		/// <summary>
		/// Reads any custom property type, uses reflection to determine type
		/// </summary>
		/// <param name="reader">BinaryReader object</param>
		/// <param name="dataVersion">Version number of the data file</param>
		/// <returns>custom property object</returns>
		public static SeeCustomProperty Read(BinaryReader reader, int dataVersion)
		{
			if (reader == null)
			{
				return null;
			}
			string str = reader.ReadString();
			if (dataVersion < 47)
			{
				// Files before version 47 store type names under the older assembly name. The name
				// is rewritten so that the type lookup can resolve it.
				str = str.Replace("SeeCADBaseModel", "SolneVik");
			}
			SeeCustomProperty obj = null;
			Type type = null;
			// Before version 23 there is no length prefix, so a payload whose type is not found
			// cannot be skipped.
			if (dataVersion < 23)
			{
				type = PelvaVel.SeeCoreUtility.GetType(str);
				if (type != null && typeof(SeeCustomProperty).IsAssignableFrom(type))
				{
					obj = (SeeCustomProperty)Activator.CreateInstance(type);
					if (obj != null)
					{
						obj.ReadCustom(reader, dataVersion);
					}
				}
			}
			else
			{
				long nByteCount = reader.ReadInt64();
				// A zero length means no payload was written, and null is returned.
				if (nByteCount > 0)
				{
					long nCurrent = reader.BaseStream.Position;

					type = PelvaVel.SeeCoreUtility.GetType(str);
					if (type != null && typeof(SeeCustomProperty).IsAssignableFrom(type))
					{
						obj = (SeeCustomProperty)Activator.CreateInstance(type);
						if (obj != null)
						{
							obj.ReadCustom(reader, dataVersion);
						}
					}
					// Jumps to the end of the recorded section, however much ReadCustom consumed
					// or whether the type was found. The next item then starts at its own
					// position.
					reader.BaseStream.Seek(nCurrent + nByteCount, SeekOrigin.Begin);
				}
			}
			return obj;
		}

		/// <summary>
		/// Writes the Custom Property, marking the size in bytes
		/// </summary>
		/// <param name="writer">BinaryWriter object</param>
		public virtual void Write(BinaryWriter writer)
		{
			if (writer == null)
			{
				return;
			}
			writer.Write(PelvaVel.SeeCoreUtility.GetAssemblyQualifiedName(this.GetType()));

			// Always directly write size of written section because the grouping might not be read.
			Int64 nByteCount = 0;
			// An 8-byte placeholder, filled in after WriteCustom once the size is known. The
			// stream must be seekable.
			long nCountPos = writer.BaseStream.Position;
			writer.Write(nByteCount);

			long nStart = writer.BaseStream.Position;

			WriteCustom(writer);

			nByteCount = writer.BaseStream.Position - nStart;
			// If WriteCustom wrote nothing, the placeholder stays 0 and Read returns null for this
			// property.
			if (nByteCount > 0)
			{
				writer.BaseStream.Seek(nCountPos, SeekOrigin.Begin);
				writer.Write(nByteCount);

				writer.BaseStream.Seek(nStart + nByteCount, SeekOrigin.Begin);
			}
		}
		#endregion

		#region Public Methods (Protected virtual)
		/// <summary>
		/// abstract functgion for writing custom data
		/// </summary>
		/// <param name="writer">BinaryWriter object</param>
		protected virtual void WriteCustom(BinaryWriter writer)
		{

		}

		/// <summary>
		/// abstract functgion for reading custom data
		/// </summary>
		/// <param name="reader">BinaryReader object</param>
		/// <param name="dataVersion">Version number of the data file</param>
		protected virtual void ReadCustom(BinaryReader reader, int dataVersion)
		{

		}
		#endregion
	}
}
