/*
 * Marks a block as a bus bar connector guide without adding data of its own. Write and ReadCustom
 * only delegate to BlockData, and Clone copies the object through a memory-stream round trip of
 * those inherited fields.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using devDept.Geometry;
using SolneVik;

namespace SolneVik {
/// <summary>
/// See data from a CustomData representing a bus bar connector guide
/// </summary>
[Serializable]
public class BusBarConnectorGuideData : BlockData {

    #region Constructors

    public BusBarConnectorGuideData()
    {
    }
    #endregion


    #region  Methods

    public override object Clone()
    {
        BusBarConnectorGuideData result = null;

        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                this.Write(writer);
                writer.Flush();
                // Rewinding is required; without it the reader would start at the end of the
                // stream and run out of bytes.
                stream.Seek(0, SeekOrigin.Begin);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // The as cast gives null if the rebuilt object is not a
                    // BusBarConnectorGuideData.
                    result = CustomData.Read(reader, 51) as BusBarConnectorGuideData;
                    reader.Close();
                }

                writer.Close();
            }

            stream.Close();
        }

        return result;
    }

    # region Read-Write
    public override void Write(BinaryWriter _writer)
		{
			if (_writer == null)
				return;
			
			// No extra fields, so the byte layout is exactly the one BlockData writes.
			base.Write(_writer);
		}
		
		protected override void ReadCustom(BinaryReader _reader, int _dataVersion)
		{
			if (_reader == null)
				return;
			
			base.ReadCustom(_reader, _dataVersion);
		}
    #endregion
    #endregion
}
}
