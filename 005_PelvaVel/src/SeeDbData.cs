/*
 * Base class for database records that can be saved to a binary stream and deep-copied. Subclasses
 * override Write, ReadData and CreateDbData; Clone then writes the record to a memory stream and
 * reads it back into either a fresh instance of the subclass or an existing target, so any field
 * left out of Write or ReadData is also left out of copies. ReadEnumValue lets subclasses read
 * enum values whose width depends on the data version.
 */
using System;
using System.IO;

namespace PelvaVel
{
    //----------------------------------------------------------------------------
    public class SeeDbData : ICloneable
    {
        //------------------------------------------------------------
        public SeeDbData()
        {
        }

        #region Clone implementations
        public object Clone()
        {
            // ICloneable entry: a null target makes Clone build a new object of the runtime type
            // through CreateDbData.
            return Clone(null);
        }

        public void CopyPropertiesTo(SeeDbData _dbTargetData)
        {
            // Reads this record's serialized fields into the given target, overwriting its values;
            // the target must be of a type whose ReadData matches this record's Write.
            Clone(_dbTargetData);
        }
        #endregion

        #region Methodes
        //------------------------------------------------------------
        public virtual void Write(BinaryWriter writer)
        {
        }

        //------------------------------------------------------------
        protected virtual void ReadData(BinaryReader reader, int dataVersion)
        {
        }

        //------------------------------------------------------------
        protected virtual SeeDbData CreateDbData()
        {
            return new SeeDbData();
        }

        //------------------------------------------------------------
        protected SeeDbData Clone(SeeDbData _dbTargetData)
        {
            SeeDbData newDbData = null;

            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    Write(writer);
                    writer.Flush();

                    stream.Seek(0, SeekOrigin.Begin);

                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        newDbData = GetTargetDbData(_dbTargetData);
                        // The bytes are read back with data version 51, which is above 40, so
                        // ReadEnumValue reads single bytes here.
                        newDbData.ReadData(reader, 51);
                        reader.Close();
                    }

                    writer.Close();
                }

                stream.Close();                
            }

            return newDbData;
        }

        //------------------------------------------------------------
        protected SeeDbData GetTargetDbData(SeeDbData _dbTargetData)
        {
            if (_dbTargetData == null)
            {
                // CreateDbData is virtual, so the new object has the subclass's type.
                return CreateDbData();
            }

            return _dbTargetData;
        }

        /// <summary>
        /// from version 2.1, we use 1 byte only to indicate enum values.
        /// </summary>
        //------------------------------------------------------------
        protected byte ReadEnumValue(BinaryReader _reader, int _dataVersion, bool _isInt16 = false)
        {
            // Versions up to 40 stored enums as Int16 or Int32 and keep only the low byte after
            // the cast, e.g. a stored 300 becomes 44; later versions store one byte.
            if (_dataVersion <= 40)
            {
                if (_isInt16)
                {
                    return (byte)_reader.ReadInt16();
                }
                else
                {
                    return (byte)_reader.ReadInt32();
                }
            }
            else
            {
                return _reader.ReadByte();
            }
        }
        //------------------------------------------------------------
        #endregion
    }
}
