using System.IO;

namespace SolneVik
{
  /// <summary>
  /// A named filter that records whether any property changed since the last ResetModifiedFlag.
  /// </summary>
  [System.Serializable]
  public class SeeFilter
  {
    // *******
    // Private fields
    // *******
    #region Private fields

    private string name = "";
    private string filterText = "";
    private string filterDisplayText = "";
    private SeeFilterItemsType filterItemsMode;
    private bool modified;
    #endregion // Private fields





    // *******
    // Interface
    // *******
    #region Interface

    public string Name
    {
      get { return name; }
      set
      {
        // Only a real change sets the flag. Assigning the same value leaves it as it is.
        if( name != value )
          modified = true;
        name = value;
      }
    }

    public string FilterText
    {
      get { return filterText; }
      set
      {
        if( filterText != value )
          modified = true;
        filterText = value;
      }
    }

    public string FilterDisplayText
    {
      get { return filterDisplayText; }
      set
      {
        if( filterDisplayText != value )
          modified = true;
        filterDisplayText = value;
      }
    }

    public SeeFilterItemsType FilterItemsMode
    {
      get { return filterItemsMode; }
      set
      {
        if( filterItemsMode != value )
          modified = true;
        filterItemsMode = value;
      }
    }
    #endregion // Interface



    // *********
    // Serialization
    // *********
    #region Serialization

    /// <summary>
    ///   This function writes the current data to a binary stream.
    /// </summary>
    /// <param name="writer">
    ///   This is the writer object that is associated with the stream. If this is null
    ///   then this function will just do nothing.
    /// </param>
    public void Write( BinaryWriter writer )
    {
      if( writer == null ) return;

      writer.Write( name );
      writer.Write( filterText );
      writer.Write( filterDisplayText );
      // The mode is stored as one byte and read back with ReadByte in ReadData.
      writer.Write( ( byte )filterItemsMode );
    }

    /// <summary>
    /// Returns null for a null reader. Otherwise ReadData fills a new filter.
    /// </summary>
    public static SeeFilter Read( BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return null;

      SeeFilter data = new SeeFilter();
      data.ReadData( reader, dataVersion );

      return data;
    }
    #endregion // Serialization



    #region Unsaved Data Helpers

    /// <summary>
    ///   This function returns true if this object has unsaved changes
    /// </summary>
    public bool IsModified()
    {
      return modified;
    }

    /// <summary>
    ///   This function resets the modified flag for this object.
    /// </summary>
    public void ResetModifiedFlag()
    {
      modified = false;
    }

    #endregion





    /// <summary>
    /// Assigns the fields directly, bypassing the setters, so a freshly read filter is not marked
    /// modified. The order matches Write.
    /// </summary>
    private void ReadData( BinaryReader reader, int dataVersion )
    {
      name = reader.ReadString();
      filterText = reader.ReadString();
      filterDisplayText = reader.ReadString();
      filterItemsMode = ( SeeFilterItemsType )reader.ReadByte();
    }

  }
}
