/*
 * Tags a component as bolt/nut data with no fields of its own, so its stored bytes are exactly
 * what ComponentData writes. Clone copies it by writing to a memory stream and reading the bytes
 * back.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using devDept.Geometry;
using SolneVik;

namespace SolneVik {
/// <summary>
/// See data from a CustomData representing an bolt/nut in an double-side cooper junction box
/// </summary>
public class CopperBoltNutData : ComponentData {

  #region Constructors

  public CopperBoltNutData()
  {
  }

  /// <summary>
  /// Hands the identifier to ComponentData, which keeps it.
  /// </summary>
  public CopperBoltNutData(long _id) : base(_id)
  {
  }
  #endregion


  #region  Methods

  public override object Clone()
    {
        CopperBoltNutData result = null;

        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                this.Write(writer);
                writer.Flush();
                // Rewinding to the start lets the reader see the bytes just written; without it
                // reading would hit end of stream.
                stream.Seek(0, SeekOrigin.Begin);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // Yields null if the bytes rebuild as a type other than CopperBoltNutData.
                    result = CustomData.Read(reader, 51) as CopperBoltNutData;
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
