using System;
using System.Collections.Generic;
using System.IO;

using PelvaVel;


namespace SolneVik
{
  /// <summary>
  ///   List of MachiningDefinitionData objects.
  /// </summary>
  [Serializable]
  public class MachiningDefinitionDataList : List<MachiningDefinitionData>, ICloneable
  {

    // *******
    // ICloneable interface implementation
    // *******
    #region ICloneable interface implementation

    public object Clone()
    {
      // Copies the list by writing it to memory and reading it back, so the copy holds exactly
      // what Write stores.
      MachiningDefinitionDataList obj = null;

      using( MemoryStream stream = new MemoryStream() )
      {
        using( BinaryWriter writer = new BinaryWriter( stream ) )
        {
          Write( writer );
          writer.Flush();

          // Rewind so the reader starts at the count written first.
          stream.Seek( 0, SeekOrigin.Begin );

          // Read
          using( BinaryReader reader = new BinaryReader( stream ) )
          {
            obj = new MachiningDefinitionDataList();
            obj.Read( reader, 51 );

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





    // *******
    // Public Methods
    // *******
    #region Public Methods

    /// <summary>
    ///   This function reads in a list of <see cref="MachiningDefinitionData"/> from a stream.
    /// </summary>
    /// <param name="_reader">
    ///   This is the reader object that is associated with the stream that will be read.
    /// </param>
    public void Read( System.IO.BinaryReader _reader, int _dataVersion )
    {
      if( _reader == null ) return;
      // A null reader leaves the list untouched. Otherwise the old items are dropped before
      // reading.
      Clear();

      Int32 cnt = _reader.ReadInt32();

      MachiningDefinitionData obj = null;
      for( Int32 i = 0; i < cnt; i++ )
      {
        obj = CustomData.Read( _reader, _dataVersion ) as MachiningDefinitionData;
        // Entries that do not read back as MachiningDefinitionData are skipped, so Count can end
        // up below the stored count.
        if( obj != null ) Add( obj );
      }
    }


    /// <summary>
    ///   This function writes the list of MachiningDefinitionDatas to a stream
    /// </summary>
    /// <param name="_writer">
    ///   This is the writer object that is associated with the stream that will be written.
    /// </param>
    public void Write( BinaryWriter _writer )
    {
      if( _writer == null ) return;

      // The count goes first, as an Int32, because Read needs it before the items.
      _writer.Write( Count );
      for( Int32 i = 0; i < Count; i++ )
        this[i].Write( _writer );
    }


    /// <summary>
    ///   Finds <see cref="MachiningDefinitionData"/> by its name
    /// </summary>
    /// <param name="_name">
    ///   name to find.
    /// </param>
    /// <returns>
    ///   found MachiningDefinitionData, or null
    /// </returns>
    public MachiningDefinitionData FindData( string _name )
    {
      // The first match wins and case is ignored. A null name matches nothing, so null is
      // returned.
      foreach( MachiningDefinitionData data in this )
      {
        if( data.Name.Equals( _name, StringComparison.OrdinalIgnoreCase ) )
          return data;
      }
      return null;
    }

    /// <summary>
    /// True if any entry has planes. An empty list gives false.
    /// </summary>
    public bool HasPlanes
    {
      get
      {
        foreach( MachiningDefinitionData data in this )
        {
          if( data.HasPlanes )
            return true;
        }
        return false;
      }
    }
    #endregion // Public Methods

  } // MachiningDefinitionDataList
}
