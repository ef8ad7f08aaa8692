/*
 * Base class for data objects that can be written to a binary stream and rebuilt from it by type
 * name. Write saves the object's type name, a flag, and, when user data is attached, the user
 * data's type name, byte length and contents. Subclasses then append their own fields. The static
 * Read reverses this: it creates the user data and the data object by type name, then calls the
 * object's ReadCustom to read the subclass fields. Subclass Clone methods copy objects through
 * this write-then-read path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
using PelvaVel;

namespace SolneVik
{
    /// <summary>
    /// Manage all custom data to be used in Hide/FindByData or user info
    /// </summary>

    [Serializable]
    public class CustomData : ICloneable
    {
        #region Private data members
        /// <summary>
        /// Optional user data. When set, Write saves it and Read restores it.
        /// </summary>
        private UserData _UserData;
        #endregion

        #region Constructor
        public CustomData()
        {
        }
        #endregion

        #region Serialization
        public static CustomData Read(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // The type name comes first, so Read can choose which class to create before reading
            // that class's fields.
            string customDataType = reader.ReadString();
            // Before version 47, stored type names used the old namespace "SeeCADBaseModel".
            // Replacing it lets GetType find the current types.
            if (dataVersion < 47)
                customDataType = customDataType.Replace("SeeCADBaseModel", "SolneVik");

            bool bHideInfo = reader.ReadBoolean();
            UserData userData = null;
            CustomData customData = null;
            Type dataType = null;
            if (bHideInfo)
            {
                string iHideInfoType = reader.ReadString();
                if (dataVersion < 47)
                    iHideInfoType = iHideInfoType.Replace("SeeCADBaseModel", "SolneVik");

                // This is the byte length of the user data that Write saved after it.
                Int64 hideInfoStreamHandle = reader.ReadInt64();
                if (hideInfoStreamHandle > 0)
                {
                    Int64 auxPosition = reader.BaseStream.Position;
                    dataType = SeeCoreUtility.GetType(iHideInfoType);
                    if (dataType != null && typeof(UserData).IsAssignableFrom(dataType))
                    {
                        userData = (UserData)System.Activator.CreateInstance(dataType);
                        if (userData != null)
                            userData.ReadData(reader, dataVersion);
                    }
                    // Seeks to the end of the user data whatever ReadData consumed. Even if the
                    // type is unknown or not a UserData, the user data bytes are skipped.
                    reader.BaseStream.Seek(auxPosition + hideInfoStreamHandle, System.IO.SeekOrigin.Begin);
                }
            }
            dataType = SeeCoreUtility.GetType(customDataType);
            if (dataType != null && typeof(CustomData).IsAssignableFrom(dataType))
            {
                // Activator.CreateInstance needs a public parameterless constructor, which is why
                // each subclass has one.
                customData = (CustomData)System.Activator.CreateInstance(dataType);
                if (customData != null)
                {
                    // If the type cannot be resolved, the object's own fields are not read and
                    // null is returned.
                    customData.ReadCustom(reader, dataVersion);
                    customData.UserData = userData;
                }
            }
            return customData;
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Create a copy of the instance
        /// </summary>
        public virtual object Clone()
        {
            // The base class returns a new empty instance without its UserData. Subclasses
            // override this to make a full copy.
            return new CustomData();
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Save data to the writer
        /// </summary>
        public virtual void Write(System.IO.BinaryWriter writer)
        {
            if (writer == null)
                return;

            // This type name is what Read uses to create the object again.
            writer.Write(SeeCoreUtility.GetAssemblyQualifiedName(this.GetType()));

            bool bHideInfo = false;
            if (this._UserData != null)
                bHideInfo = true;
            writer.Write(bHideInfo);
            if (bHideInfo)
            {
                writer.Write(SeeCoreUtility.GetAssemblyQualifiedName(this.UserData.GetType()));
                Int64 hideInfoStreamHandle = 0;
                Int64 writerHideInfoEndPosition = 0;
                Int64 writerHideInfoStartPosition = 0;
                writerHideInfoEndPosition = writer.BaseStream.Position;
                // An Int64 placeholder is written here and filled in after the user data has been
                // written.
                writer.Write(hideInfoStreamHandle);
                writerHideInfoStartPosition = writer.BaseStream.Position;

                this.UserData.WriteData(writer);

                // Example: if the placeholder starts at position 100 and WriteData writes 24
                // bytes, the length is 132 minus 108, which is 24. Write then seeks to 100, writes
                // 24, and seeks back to 132.
                hideInfoStreamHandle = writer.BaseStream.Position - writerHideInfoStartPosition;
                if (hideInfoStreamHandle > 0)
                {
                    writer.BaseStream.Seek(writerHideInfoEndPosition, System.IO.SeekOrigin.Begin);
                    writer.Write(hideInfoStreamHandle);
                    writer.BaseStream.Seek(writerHideInfoStartPosition + hideInfoStreamHandle, System.IO.SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Empty in the base class. Subclasses override it to read their fields in the same order
        /// their Write writes them.
        /// </summary>
        protected virtual void ReadCustom(System.IO.BinaryReader reader, int dataVersion)
        {

        }
        #endregion

        #region Public methods
        /// <summary>
        /// Get/set UserData
        /// </summary>
        public UserData UserData
        {
            get
            {
                return _UserData;
            }
            set 
            {
                _UserData = value;
            }
        }
        #endregion
    }
}
