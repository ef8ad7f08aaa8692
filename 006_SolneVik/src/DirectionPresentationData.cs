using System;
using System.IO;

namespace SolneVik
{
  /// <summary>
  ///   This class is designed for holding data about the presentation of lines, which are used to show the direction of laying of electrical cables for example.
  /// </summary>
  [Serializable]
  public class DirectionPresentationData : CustomData
  {
    #region Life cycle

    /// <summary>
    ///   Default constructor
    /// </summary>
    public DirectionPresentationData() { }

    /// <summary>
    ///    Secondary constructor, allowing specifying Passthrough property value
    /// </summary>
    /// <param name="_passthrough"></param>
    public DirectionPresentationData( bool _passthrough )
    {
      // The default constructor leaves passthrough false.
      passthrough = _passthrough;
    }

    #endregion




    // *******
    // Private fields
    // *******
    #region Private fields

    /// <summary>
    ///   This flag determines the presentation of lines, which are used to show the direction of cable laying.<br/>
    ///   If True, then they will be continuous and seamless, otherwise they will have missing segments.
    /// </summary>
    private bool passthrough;

    #endregion // Private fields





    // *******
    // Interface
    // *******
    #region Interface


    /// <summary>
    ///   This flag determines the presentation of lines, which are used to show the direction of cable laying.<br/>
    ///   If True, then they will be continuous and seamless, otherwise they will have missing segments.
    /// </summary>
    public bool Passthrough
    {
      get { return passthrough; }
      set { passthrough = value; }
    }



    #endregion // Interface





    #region ICloneable interface implementation

    public override object Clone()
    {
      DirectionPresentationData obj = null;

      // Copy by a round trip through Write and CustomData.Read with data version 51.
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
            // The as cast gives null if the data read back is not a DirectionPresentationData.
            obj = CustomData.Read( reader, 51 ) as DirectionPresentationData;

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





    #region overrided methods

    /// <summary>
    ///   This function writes the current DirectionPresentationData to a stream
    /// </summary>
    /// <param name="writer">
    ///   This is the writer object that is associated with the stream that will be written.
    /// </param>
    public override void Write( BinaryWriter writer )
    {
      if( writer == null ) return;

      // Base data first, then the single flag. ReadCustom reads in the same order.
      base.Write( writer );

      writer.Write( passthrough );
    }

    protected override void ReadCustom( BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return;

      base.ReadCustom( reader, dataVersion );

      // Read for every data version with no version check, so every stored record must contain
      // this byte.
      passthrough = reader.ReadBoolean();
    }

    #endregion // overrided methods
  } // DirectionPresentationData
}
