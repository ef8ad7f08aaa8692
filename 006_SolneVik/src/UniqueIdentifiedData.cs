using System;
using System.Collections.Generic;
using System.IO;



namespace SolneVik
{
  /// <summary>
  ///   This class is designed to simply assisting in establishing a binary serialized tree data structure.
  /// </summary>
  /// <remarks>
  ///   Inheritants may use Children and Parents directly if they need.
  /// </remarks>
  public class UniqueIdentifiedData : CustomData
  {
    #region Life cycle

    /// <summary>
    ///   Default constructor
    /// </summary>
    public UniqueIdentifiedData()
      : base()
    {
      // Each default-constructed object gets a fresh Guid string as its id, so separately created
      // objects get distinct ids.
      id = System.Guid.NewGuid().ToString();
    }

    /// <summary>
    ///   Secondary constructor, allowing specifying Id
    /// </summary>
    /// <param name="_id">
    ///   Initial value for Id property
    /// </param>
    public UniqueIdentifiedData( string _id )
    {
      // The id is taken as given. Write later needs it to be non-null.
      id = _id;
    }

    #endregion




    // *******
    // Private fields
    // *******
    #region Private fields

    private string id = "";

    /// <summary>
    ///   List of <see cref="UniqueIdentifiedData.Id"/>s of all connected children, if any.
    /// </summary>
    protected List<string> children = new List<string>();

    /// <summary>
    ///   List of <see cref="UniqueIdentifiedData.Id"/>s of all connected parents, if any.
    /// </summary>
    protected List<string> parents = new List<string>();
    #endregion // Private fields





    // *******
    // Interface
    // *******
    #region Interface

    /// <summary>
    ///   This property Id of See3dCAD or See3dMini System object.
    /// </summary>
    public string Id
    {
      get { return id; }
      set { id = value; }
    }

    /// <summary>
    ///   List of <see cref="UniqueIdentifiedData.Id"/>s of all connected children, if any.
    /// </summary>
    public List<string> Children { get { return children; } }

    /// <summary>
    ///   List of <see cref="UniqueIdentifiedData.Id"/>s of all connected parents, if any.
    /// </summary>
    public List<string> Parents { get { return parents; } }

    /// <summary>
    ///   Add <see cref="UniqueIdentifiedData.Id"/> of a child to the <see cref="Children"/> list.
    /// </summary>
    /// <param name="_childId">
    ///   <see cref="UniqueIdentifiedData.Id"/>
    ///   of child to add.
    /// </param>
    /// <param name="_allowDuplicate">
    ///   If <see see="true" /> then allows duplication. Default is <see see="false" />.
    /// </param>
    public void AddChild( string _childId, bool _allowDuplicate = false )
    {
      // Null or empty ids are ignored. Without _allowDuplicate an id already in the list is not
      // added again, so repeated calls keep one entry.
      if( String.IsNullOrEmpty( _childId ) )
        return;

      if( !_allowDuplicate && children.IndexOf( _childId ) != -1 )
        return;

      children.Add( _childId );
    }

    /// <summary>
    ///   Add <see cref="UniqueIdentifiedData.Id"/> of a parent to the <see cref="Parents"/> list.
    /// </summary>
    /// <param name="_parentId">
    ///   <see cref="UniqueIdentifiedData.Id"/>
    ///   of parent to add.
    /// </param>
    /// <param name="_allowDuplicate">
    ///   If <see see="true" /> then allows duplication. Default is <see see="false" />.
    /// </param>
    public void AddParent( string _parentId, bool _allowDuplicate = false )
    {
      // Same rules as AddChild, applied to the parents list.
      if( String.IsNullOrEmpty( _parentId ) )
        return;

      if( !_allowDuplicate && parents.IndexOf( _parentId ) != -1 )
        return;

      parents.Add( _parentId );
    }

    /// <summary>
    ///   Check if there is child with given <see cref="UniqueIdentifiedData.Id"/>.
    /// </summary>
    /// <param name="_childId">
    ///   <see cref="UniqueIdentifiedData.Id"/>
    ///   of child to check.
    /// </param>
    /// <returns>
    ///   <see see="true" /> if wanted child is connected, and <see see="false" /> otherwise.
    /// </returns>
    public bool HasChild( string _childId )
    {
      // Null, empty or no children gives false without searching.
      if( String.IsNullOrEmpty( _childId ) || children.Count == 0 )
        return false;

      if( children.IndexOf( _childId ) != -1 )
        return true;

      return false;
    }

    /// <summary>
    ///   Check if there is parent with given <see cref="UniqueIdentifiedData.Id"/>.
    /// </summary>
    /// <param name="_parentId">
    ///   <see cref="UniqueIdentifiedData.Id"/>
    ///   of parent to check.
    /// </param>
    /// <returns>
    ///   <see see="true" /> if wanted parent is connected, and <see see="false" /> otherwise.
    /// </returns>
    public bool HasParent( string _parentId )
    {
      if( String.IsNullOrEmpty( _parentId ) || parents.Count == 0 )
        return false;

      if( parents.IndexOf( _parentId ) != -1 )
        return true;

      return false;
    }

    #endregion // Interface





    #region ICloneable interface implementation

    public override object Clone()
    {
      UniqueIdentifiedData obj = null;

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
            // Read back with data version 51. The as cast gives null for any other type.
            obj = CustomData.Read( reader, 51 ) as UniqueIdentifiedData;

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
    // Overrided CustomData methods
    // *******
    #region Overrided CustomData methods

    /// <summary>
    ///   This function writes the current data to a binary stream.
    /// </summary>
    /// <remarks>
    ///   Any inheritant should override this function to also store inheritant's specific data.
    /// </remarks>
    /// <param name="writer">
    ///   This is the writer object that is associated with the stream. If this is null
    ///   then this function will just do nothing.
    /// </param>
    public override void Write( BinaryWriter writer )
    {
      if( writer == null ) return;

      // Layout after the base data is the id, the child count, the child ids, the parent count and
      // then the parent ids. ReadCustom reads in this order, and subclasses append their own
      // fields after it.
      base.Write( writer );

      writer.Write( id );

      // Each count precedes its ids so the reader knows how many strings follow. For example, two
      // children are stored as 2, id, id.
      writer.Write( children.Count );
      for( int i = 0; i < children.Count; i++ )
        writer.Write( children[i] );

      writer.Write( parents.Count );
      for( int i = 0; i < parents.Count; i++ )
        writer.Write( parents[i] );
    }

    protected override void ReadCustom( BinaryReader reader, int dataVersion )
    {
      if( reader == null ) return;

      base.ReadCustom( reader, dataVersion );

      id = reader.ReadString();

      int cnt = reader.ReadInt32();
      // Cleared before reading, so the ids read replace any held before. Duplicates in the stream
      // are kept as stored, since AddChild's check is bypassed.
      children.Clear();
      for( int i = 0; i < cnt; i++ )
        children.Add( reader.ReadString() );

      cnt = reader.ReadInt32();
      // Parents are replaced the same way as children.
      parents.Clear();
      for( int i = 0; i < cnt; i++ )
        parents.Add( reader.ReadString() );
    }

    #endregion // Overrided CustomData methods
  } // UniqueIdentifiedData
}
