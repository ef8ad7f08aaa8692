using System;
using System.Collections.Generic;
using System.IO;


namespace SolneVik
{
  /// <summary>
  ///   This class stores protection device data and the branches the device belongs to.
  /// </summary>
  [Serializable]
  public class ProtectionDeviceData : UniqueIdentifiedData
  {
    #region Life cycle

    /// <summary>
    ///   Default constructor
    /// </summary>
    public ProtectionDeviceData() : base() { }

    /// <summary>
    ///   Secondary constructor, allowing specifying Id
    /// </summary>
    /// <param name="_id">
    ///   Initial value for Id property
    /// </param>
    public ProtectionDeviceData( string _id ) : base( _id ) { }

    #endregion


    /// <summary>
    /// Branches is the inherited parents list itself, so edits through Branches and through Parents
    /// change the same list.
    /// </summary>
    public List<string> Branches { get { return parents; } }

    /// <summary>
    /// Null or empty ids are ignored. An id already present is added again only when
    /// _allowDuplicate is true.
    /// </summary>
    public void AddBranch( string _branchId, bool _allowDuplicate = false )
    {
      AddParent( _branchId, _allowDuplicate );
    }

    public bool HasBranch( string _branchId )
    {
      // Null, empty or no branches gives false without searching.
      if( string.IsNullOrEmpty( _branchId ) || Branches.Count == 0 )
        return false;
      if( Branches.IndexOf( _branchId ) != -1 )
        return true;
      return false;
    }


    #region ICloneable interface implementation

    public override object Clone()
    {
      ProtectionDeviceData obj = null;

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
            // The as cast gives null if the data read back is not a ProtectionDeviceData.
            obj = CustomData.Read( reader, 51 ) as ProtectionDeviceData;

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

      // Adds no fields of its own, so the stream layout is the base layout only.
      base.Write( _writer );
    }

    protected override void ReadCustom( BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return;

      base.ReadCustom( reader, dataVersion );
    }

    #endregion // UniqueIdentifiedData override
  } // ProtectionDeviceData
}
