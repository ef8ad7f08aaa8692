using System;
using System.IO;

using devDept.Geometry;


namespace SolneVik
{
  /// <summary>
  ///   Class designed for storing data connected with SnapPoints.
  /// </summary>
  [Serializable]
  public class SnapPointData : CustomData
  {
    #region Life cycle

    /// <summary>
    ///   Default constructor
    /// </summary>
    public SnapPointData() { }

    /// <summary>
    ///   Secondary constructor, allowing specifying points
    /// </summary>
    /// <param name="_pt">
    ///   Initial value for Origin property
    /// </param>
    /// <param name="_name">
    ///   Initial value for Name property
    /// </param>
    public SnapPointData( Point3D _pt, string _name )
    {
      origin = _pt;
      name = _name;
    }

    #endregion




    // *******
    // Private fields
    // *******
    #region Private fields

    /// <summary>
    ///   absolute point
    /// </summary>
    private Point3D origin;

    /// <summary>
    ///   Name of referenced block
    /// </summary>
    private string name = "";
    #endregion // Private fields





    // *******
    // Interface
    // *******
    #region Interface

    /// <summary>
    ///   Origin of snap point
    /// </summary>
    public Point3D Origin
    {
      get { return origin; }
      set { origin = value; }
    }

    /// <summary>
    ///   Name of block which is referenced by snap point
    /// </summary>
    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    #endregion // Interface





    #region ICloneable interface implementation

    public override object Clone()
    {
      // Copy by a round trip through Write and CustomData.Read with version 51. The result is null
      // if the data read back is not a SnapPointData.
      SnapPointData obj = null;

      using( MemoryStream stream = new MemoryStream() )
      {
        using( BinaryWriter writer = new BinaryWriter( stream ) )
        {
          Write( writer );
          writer.Flush();

          stream.Seek( 0, SeekOrigin.Begin );

          // Read
          using( BinaryReader reader = new BinaryReader( stream ) )
          {
            obj = CustomData.Read( reader, 51 ) as SnapPointData;

            // Close the reader.
            reader.Close();
          }

          // Close the writer.
          writer.Close();
        }

        // Close the stream.
        stream.Close();
      }

      return obj;
    }

    #endregion // ICloneable interface implementation





    #region CustomData implementation

    /// <summary>
    ///   This function writes the current CustomData to a stream
    /// </summary>
    /// <param name="writer">
    ///   This is the writer object that is associated with the stream that will be written.
    /// </param>
    public override void Write( BinaryWriter writer )
    {
      if( writer == null ) return;

      base.Write( writer );

      // The origin goes through SeeEntityWriter, then the name. ReadCustom reads them in this
      // order.
      SeeEntityWriter.WritePoint3D( writer, origin );
      // Name must not be null here, because BinaryWriter.Write(string) throws on null.
      writer.Write( name );
    }

    protected override void ReadCustom( BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return;

      base.ReadCustom( reader, dataVersion );

      // Reads the point stored by WritePoint3D, which is passed the data version.
      origin = SeeEntityWriter.ReadPoint3D( reader, dataVersion );
      name = reader.ReadString();
    }
    #endregion // CustomData implementation
  } // SnapPointData
}
