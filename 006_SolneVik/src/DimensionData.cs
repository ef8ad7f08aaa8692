using System;
using System.IO;


namespace SolneVik
{
  /// <summary>
  /// Block data with dimension line settings. The numeric settings start at -1 and the arrow block
  /// names start empty. These are also the values that remain when older data is read.
  /// </summary>
  [Serializable]
  public class DimensionData : BlockData
  {
    #region Fields

    private double arrowWidth = -1;
    private double arrowHeight = -1;
    private double dimensionLineOverhang = -1;

    private string firstArrowBlockName = "";
    private string secondArrowBlockName = "";

    private double dimensionLineLength = -1;
    #endregion



    #region Properties

    /// <summary>
    ///   Arrow width
    /// </summary>
    public double ArrowWidth
    {
      get { return arrowWidth; }
      set { arrowWidth = value; }
    }

    /// <summary>
    ///   Arrow height
    /// </summary>
    public double ArrowHeight
    {
      get { return arrowHeight; }
      set { arrowHeight = value; }
    }

    /// <summary>
    ///   Dimension line overhang
    /// </summary>
    public double DimensionLineOverhang 
    { 
      get { return dimensionLineOverhang; }
      set { dimensionLineOverhang = value; }
    }

    /// <summary>
    ///   Name of the block that will be present instead of first dimension line arrow
    /// </summary>
    public string FirstArrowBlockName
    {
      get { return firstArrowBlockName; }
      set { firstArrowBlockName = value; }
    }

    /// <summary>
    ///   Name of the block that will be present instead of second dimension line arrow
    /// </summary>
    public string SecondArrowBlockName
    {
      get { return secondArrowBlockName; }
      set { secondArrowBlockName = value; }
    }

    public double DimensionLineLength
    {
      get { return dimensionLineLength; }
      set { dimensionLineLength = value; }
    }

    /// <summary>
    /// True if either arrow block name is set. Null and empty both count as unset.
    /// </summary>
    public bool ContainsArrowDefinitions { get { return !String.IsNullOrEmpty( firstArrowBlockName ) || !String.IsNullOrEmpty( secondArrowBlockName ); } }

    #endregion





    // *********
    // ICloneable interface implementation
    // *********
    #region ICloneable interface implementation

    public override object Clone()
    {
      DimensionData obj = null;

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
            // Version 51 passes the > 29 check in ReadCustom, so all six fields written below are
            // read back.
            obj = CustomData.Read( reader, 51 ) as DimensionData;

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





    // *********
    // Overriden See3dCAD methods
    // *********
    #region Overriden See3dCAD methods

    public override void Write( BinaryWriter _writer )
    {
      if( _writer == null )
        return;

      // The six fields follow the base data in this order, and ReadCustom reads them in the same
      // order.
      base.Write( _writer );

      // Arrow size
      _writer.Write( arrowWidth );
      _writer.Write( arrowHeight );

      // Dimension line overhang
      _writer.Write( dimensionLineOverhang );

      // Arrow blocks
      _writer.Write( firstArrowBlockName );
      _writer.Write( secondArrowBlockName );

      _writer.Write( dimensionLineLength );
    }

    protected override void ReadCustom( BinaryReader _reader, int _dataVersion )
    {
      if( _reader == null )
        return;

      // Only data of version 30 or later carries these fields. For version 29 and earlier they
      // keep -1 and empty names.
      base.ReadCustom( _reader, _dataVersion );

      // Since version: 29
      if( _dataVersion > 29 )
      {
        // Arrow size
        arrowWidth = _reader.ReadDouble();
        arrowHeight = _reader.ReadDouble();

        // Dimension line overhang
        dimensionLineOverhang = _reader.ReadDouble();

        // Arrow blocks
        firstArrowBlockName = _reader.ReadString();
        secondArrowBlockName = _reader.ReadString();

        dimensionLineLength = _reader.ReadDouble();
      }
    }

    #endregion // Overriden See3dCAD methods

  } // DimensionData
}
