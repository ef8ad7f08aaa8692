using System; 
using System.IO;


namespace SolneVik
{
  /// <summary>
  ///   This class holds information about parts of electrical connection, that connect circuits to enclosures and enclosures to enclosures.
  /// </summary>
  [Serializable]
  public class PortData : UniqueIdentifiedData
  {
    #region Life cycle

    /// <summary>
    ///   Default constructor
    /// </summary>
    public PortData() : base() { }

    /// <summary>
    ///   Secondary constructor, allowing specifying Id
    /// </summary>
    /// <param name="_id">
    ///   Initial value for Id property
    /// </param>
    public PortData( string _id ) : base( _id ) { }

    #endregion



    // *******
    // Private fields
    // *******
    #region Private fields

    private SeePortType portType;
    #endregion // Private fields





    // *******
    // Interface
    // *******
    #region Interface

    public SeePortType PortType
    {
      get { return portType; }
      set { portType = value; }
    }

    #endregion



    #region ICloneable interface implementation

    public override object Clone()
    {
      PortData obj = null;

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
            // The as cast gives null if the data read back is not a PortData.
            obj = CustomData.Read( reader, 51 ) as PortData;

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





    #region Overrided UniqueIdentifiedData methods

    /// <summary>
    ///   This function writes the current PortData to a stream
    /// </summary>
    /// <param name="writer">
    ///   This is the writer object that is associated with the stream that will be written.
    /// </param>
    public override void Write( BinaryWriter writer )
    {
      if( writer == null ) return;

      base.Write( writer );

      // Stored as one byte, so only SeePortType values 0 to 255 keep their value through a save
      // and load.
      writer.Write( ( byte )portType );
    }

    protected override void ReadCustom( BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return;

      base.ReadCustom( reader, dataVersion );

      // Decoding is left to SeeEntityWriter.ReadEnumValue, which is given the data version. It has
      // to consume what the single byte written above represents.
      portType = ( SeePortType )SeeEntityWriter.ReadEnumValue( reader, dataVersion, true );
    }
    #endregion // Overrided UniqueIdentifiedData methods
  } // PortData
}
