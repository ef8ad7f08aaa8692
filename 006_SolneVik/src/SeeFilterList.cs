using System;
using System.IO;
using PelvaVel;


namespace SolneVik
{
  [Serializable]
  public class SeeFilterList : SeeList<SeeFilter>
  {
    /// <summary>
    ///   This function writes the current array of active filters to a binary stream.
    /// </summary>
    /// <param name="writer">
    ///   This is the writer object that is associated with the stream. If this is null
    ///   then this function will just do nothing.
    /// </param>
    public void Write( System.IO.BinaryWriter writer )
    {
      if( writer == null ) return;

      // Count first, then each filter. Read relies on this order.
      writer.Write( Count );

      for( int i = 0; i < Count; i++ )
        this[i].Write( writer );
    }

    public void Read( System.IO.BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return;

      // The old filters are dropped only when a reader is given.
      Clear();

      Int32 cnt = reader.ReadInt32();

      for( Int32 i = 0; i < cnt; i++ )
        Add( SeeFilter.Read( reader, dataVersion ) );
    }

    public SeeFilter FindFilter( string _filterName )
    {
      // A null or empty name returns null. Otherwise the first case-insensitive match is returned.
      if( String.IsNullOrEmpty( _filterName ) )
        return null;

      SeeFilter foundFilter = null;

      for( int i = 0; i < Count; i++ )
      {
        if( this[i].Name.Equals( _filterName, StringComparison.OrdinalIgnoreCase ) )
        {
          foundFilter = this[i];
          break;
        }
      }
      return foundFilter;
    }

    public bool IsModified()
    {
      // True if the list itself or any of its filters changed.
      if( base.IsModified() )
        return true;
      for( int i = 0; i < Count; i++ )
      {
        if( this[i].IsModified() )
          return true;
      }
      return false;
    }

    public void ResetModifiedFlag()
    {
      // Clears the list's own flag and each filter's flag.
      modified = false;
      for( int i = 0; i < Count; i++ )
        this[i].ResetModifiedFlag();
    }
  }
}
