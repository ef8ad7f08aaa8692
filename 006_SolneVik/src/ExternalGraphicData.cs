/*
 * Links a drawing item to an external graphic by a string identifier. Write emits that identifier
 * as a length-prefixed string, ReadCustom restores it after the base fields, and Clone copies the
 * object through a memory-stream round trip of these methods.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using devDept.Geometry;
using SolneVik;

namespace SolneVik {
/// <summary>
/// See data from a CustomData representing an external graphic
/// </summary>
[Serializable]
public class ExternalGraphicData : CustomData {

		#region  Fields
// The identifier of the external graphic
private string id = "";
    #endregion


    #region  Properties
/// <summary>
/// Backed by id, which starts as an empty string; the setter accepts any value, including null.
/// </summary>
public string Id {
get { return id; } 
set { id = value; }}
    #endregion


    #region  Methods

    public override object Clone()
    {
        ExternalGraphicData result = null;

        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                this.Write(writer);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // Null if the bytes rebuild as something other than ExternalGraphicData.
                    result = CustomData.Read(reader, 51) as ExternalGraphicData;
                    reader.Close();
                }

                writer.Close();
            }

            stream.Close();
        }

        return result;
    }

    # region Read-Write
    public override void Write(BinaryWriter writer)
		{
        if (writer == null) return;
        
        // BinaryWriter rejects a null string, so Id must not be null when the object is written.
        writer.Write(id);
		}
		
    protected override void ReadCustom(BinaryReader reader, int dataVersion)
		{
			if (reader == null)
				return;
			
        base.ReadCustom(reader, dataVersion);
        // Reads the length-prefixed string that Write stores.
        id = reader.ReadString();

		}
    #endregion
    #endregion
    #region  Constructors
    public ExternalGraphicData() { }
    /// <summary>
    /// Sets the identifier through the Id property.
    /// </summary>
    public ExternalGraphicData(string _id)
    {
    Id = _id;
    }
    #endregion

}
}
