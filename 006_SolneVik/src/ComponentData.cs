/*
 * Describes one component: its numeric id, its parent's id, the ids of its children, the ids of
 * linked components, a symbol path and its connection points. Children and links are stored as
 * ids, not object references. AddChild and RemoveChild also update the child's ParentId, and
 * AddLink and RemoveLink update both sides of a link. Write saves the fields after BlockData's
 * data, with each connection saved through its own Write. ReadCustom reads them back in the same
 * order and reads the links section only for data versions above 6.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SolneVik
{
    /// <summary>
    /// Manage CustomData used for elements
    /// </summary>

    [Serializable]
    public class ComponentData : BlockData
    {
        #region Private data members

        /// <summary>
        /// Both ids default to 0. A parentId of 0 means "no parent", as IsChild and RemoveChild
        /// show.
        /// </summary>
        private Int64 id = new Int64();
        private Int64 parentId = new Int64();
        private List<ConnectionData> connections = new List<ConnectionData>();
        /// <summary>
        /// Holds child ids. Resolving an id to a ComponentData happens outside this class.
        /// </summary>
        private List<Int64> children = new List<Int64>();
        private List<Int64> links = new List<Int64>();
        private string symbolPath = "";

        #endregion

        #region Constructor

        public ComponentData()
        {
        }

        public ComponentData(Int64 _id)
        {
            id = _id;
        }

        public ComponentData(Int64 _id, Int64 _parentId)
        {
            this.id = _id;
            this.parentId = _parentId;
        }

        #endregion

        #region Public methods

        public Int64 Id
        {
            get { return id; }
            set { id = value; }
        }

        public Int64 ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        public List<ConnectionData> Connections
        {
            get { return connections; }
        }

        public List<Int64> Children
        {
            get { return children; }
        }

        public List<Int64> Links
        {
            get { return links; }
        }

        public string SymbolPath
        {
            get { return symbolPath; }
            set { symbolPath = value; }
        }

        public bool HasChildren
        {
            get
            {
                // Also returns false if the list is null.
                if (this.children != null && this.children.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public bool IsChild
        {
            get
            {
                // A component counts as a child whenever its ParentId is not 0, whatever that id
                // refers to.
                if (this.parentId != 0)
                    return true;
                else
                    return false;
            }
        }

        public bool HasLinks
        {
            get
            {
                if (this.links != null && this.links.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public void AddChild(ComponentData child)
        {
            // Skips null and any child id already in the list. For a new child it records the id
            // and makes this component its parent.
            if (child != null && children.IndexOf(child.Id) == -1)
            {
                children.Add(child.Id);
                child.ParentId = this.id;
            }
        }

        public void RemoveChild(ComponentData child)
        {
            // Acts only if this component is the child's current parent. Otherwise the call does
            // nothing.
            if (child != null && child.ParentId == this.Id)
            {
                child.ParentId = 0;
                this.Children.Remove(child.Id);
            }
        }

        public void AddLink(ComponentData _link)
        {
            if (_link != null)
            {
                // Links are two-way, so each side adds the other's id, and each side checks for
                // duplicates on its own.
                if (this.links.IndexOf(_link.Id) == -1)
                    this.links.Add(_link.Id);
                if(_link.Links.IndexOf(this.id) == -1)
                    _link.Links.Add(this.id);
            }
        }

        public void RemoveLink(ComponentData _link)
        {
            if (_link != null)
            {
                // Removes the id from both sides. List.Remove drops only the first occurrence on
                // each side.
                this.Links.Remove(_link.Id);
                _link.Links.Remove(this.id);
            }
        }

        public ConnectionData FindConnection(Int64 _connectionId)
        {
            // Ids of 0 or below never match and return null straight away. Otherwise the first
            // connection with that id is returned.
            if (_connectionId <= 0) return null;
            foreach (ConnectionData conn in connections)
            {
                if (conn.Id == _connectionId)
                    return conn;
            }
            return null;
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Create a copy of the instance
        /// </summary>
        public override object Clone()
        {
            ComponentData clone = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        // Reads with version 51, which is above 6, so the links are read back into
                        // the copy.
                        clone = CustomData.Read(reader, 51) as ComponentData;

                        reader.Close();
                    }
                    writer.Close();
                }
                ms.Close();
            }
            return clone;
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Save data to the writer
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;
            base.Write(writer);

            // The order here (ids, symbol path, connections, children, links) must match
            // ReadCustom exactly.
            writer.Write(this.id);
            writer.Write(this.parentId);
            writer.Write(this.symbolPath);
            writer.Write(this.connections.Count);
            foreach (ConnectionData connection in this.connections)
            {
                connection.Write(writer);
            }
            writer.Write(this.children.Count);
            for (int i = 0; i < this.children.Count; i++)
                writer.Write(this.children[i]);
            writer.Write(this.links.Count);
            for (int i = 0; i < this.links.Count; i++)
                writer.Write(this.links[i]);
        }

        /// <summary>
        /// Read data from the reader
        /// </summary>
        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;
            base.ReadCustom(reader, dataVersion);

            // The lists are cleared before they are filled, so reading into an object that already
            // holds data replaces that data.
            this.Id = reader.ReadInt64();
            this.ParentId = reader.ReadInt64();
            this.SymbolPath = reader.ReadString();
            this.Connections.Clear();
            int iCount = reader.ReadInt32();
            for (int i = 0; i < iCount; i++)
            {
                // Each connection is read with its own type header. Any that does not come back as
                // a ConnectionData is dropped.
                ConnectionData _conn = CustomData.Read(reader, dataVersion) as ConnectionData;
                if (_conn != null)
                {
                    this.Connections.Add(_conn);
                }
            }
            long lValue;
            this.children.Clear();
            iCount = reader.ReadInt32();
            lValue = 0;
            for (int i = 0; i < iCount; i++)
            {
                lValue = reader.ReadInt64();
                this.children.Add(lValue);
            }

            // Streams of version 6 or lower have no links section, so the links list keeps what it
            // held before, which is empty for a new instance.
            if (dataVersion > 6)
            {
                // Links
                this.links.Clear();
                iCount = reader.ReadInt32();
                for (int i = 0; i < iCount; i++)
                    this.links.Add(reader.ReadInt64());
            }
        }
        #endregion
    }
}
