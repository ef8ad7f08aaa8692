using System;
using System.IO;

namespace SolneVik
{
  /// <summary>
  ///   This class stores customData for the connection members like circuits, wires, busbar.
  /// </summary>
  [Serializable]
  public class BranchData : UniqueIdentifiedData
  {
    #region Life cycle

    /// <summary>
    ///   Default constructor
    /// </summary>
    public BranchData() : base() { }

    /// <summary>
    ///   Secondary constructor, allowing specifying Id
    /// </summary>
    /// <param name="_id">
    ///   Initial value for Id property
    /// </param>
    public BranchData( string _id ) : base( _id ) { }

    #endregion


    // *******
    // Private fields
    // *******
    #region Private fields

    private string tag = "";

    private bool sensible = false;

    private double length = 0;

    private double cuttingLength = 0;

    private bool loopOfBranch = false;

    private bool useComposedCables = false;

    private int cc_MaxNumber = 0;

    private double cc_MaxSpare = 0;

    private double bendRadius = 0; // negative for outside and positive for inside

    private string segregationCode = "";

    #endregion // Private fields





    // *******
    // Interface
    // *******
    #region Interface

    public string Tag
    {
      get { return tag; }
      set { tag = value; }
    }

    public string SegregationCode
    {
      get { return segregationCode; }
      set { segregationCode = value; }
    }

    public bool Sensible
    {
      get { return sensible; }
      set { sensible = value; }
    }

    public double Length
    {
      get { return length; }
      set { length = value; }
    }

    public double CuttingLength
    {
      get { return cuttingLength; }
      set { cuttingLength = value; }
    }

    public bool LoopOfBranch
    {
      get { return loopOfBranch; }
      set { loopOfBranch = value; }
    }

    public bool UseComposedCables
    {
      get { return useComposedCables; }
      set { useComposedCables = value; }
    }

    /// <summary>
    /// Max number of circuits will comprise 1 composed cable
    /// </summary>
    public int CC_MaxNumber
    {
      get { return cc_MaxNumber; }
      set { cc_MaxNumber = value; }
    }

    /// <summary>
    /// Max spare capacity of circuits will comprise 1 composed cable
    /// </summary>
    public double CC_MaxSpare
    {
      get { return cc_MaxSpare; }
      set { cc_MaxSpare = value; }
    }

    /// <summary>
    /// Bend radius value
    /// 0 for free selection
    /// negative for outside
    /// positive for inside
    /// </summary>
    public double BendRadius { get { return bendRadius; } set { bendRadius = value; } }

    /// <summary>
    /// Copy for a new branch: a fresh Guid id, no parent or child links and Length reset to 0.
    /// Every other setting, CuttingLength included, is kept from the source.
    /// </summary>
    public BranchData CreateNewWithSameProperties()
    {
      BranchData data = (BranchData)Clone();
      data.Id = Guid.NewGuid().ToString();
      data.Parents.Clear();
      data.Children.Clear();
      data.Length = 0;

      return data;
    }

    #endregion // Interface





    #region ICloneable interface implementation

    public override object Clone()
    {
      BranchData obj = null;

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
            // Version 51 is above the 23 threshold in ReadCustom, so BendRadius is read back and
            // the copy keeps it.
            obj = CustomData.Read( reader, 51 ) as BranchData;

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





    #region UniqueIdentifiedData implementation

    /// <summary>
    ///   This function writes the current CustomData to a stream
    /// </summary>
    /// <param name="_writer">
    ///   This is the writer object that is associated with the stream that will be written.
    /// </param>
    public override void Write( BinaryWriter _writer )
    {
      if( _writer == null ) return;

      // Field order here must match ReadCustom exactly. The format has no tags, so a reordered or
      // inserted field shifts every later read.
      base.Write( _writer );

      _writer.Write( tag );

      _writer.Write( segregationCode );

      _writer.Write( sensible );

      _writer.Write( length );

      _writer.Write( cuttingLength );

      _writer.Write( loopOfBranch );

      _writer.Write( useComposedCables );

      _writer.Write( cc_MaxNumber );

      _writer.Write( cc_MaxSpare );

      _writer.Write( bendRadius );
    }

    protected override void ReadCustom( BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return;

      base.ReadCustom( reader, dataVersion );

      // The strings are length-prefixed BinaryWriter strings, read in the order Write stores them.
      tag = reader.ReadString();

      segregationCode = reader.ReadString();

      sensible = reader.ReadBoolean();

      length = reader.ReadDouble();

      cuttingLength = reader.ReadDouble();

      loopOfBranch = reader.ReadBoolean();

      useComposedCables = reader.ReadBoolean();

      cc_MaxNumber = reader.ReadInt32();

      cc_MaxSpare = reader.ReadDouble();
      // Only data above version 23 carries BendRadius. For older data bendRadius keeps its prior
      // value, which is 0 (free selection) on a new object. Write always emits it, so an added
      // field goes after it behind its own version check.
      if( dataVersion > 23 )
        bendRadius = reader.ReadDouble();
    }

    #endregion // UniqueIdentifiedData override
  } // BranchData
}
