/*
 * Path data for a route that carries cables. It adds no fields of its own, so all stored state
 * lives in RoutePathData. Write and ReadCustom only pass through to the base class, so the stream
 * holds just the base's content under this type's name. Clone writes the object to memory and
 * reads it back with data version 51.
 */
using System;
using System.Linq;

namespace SolneVik
{
    /// <summary>
    /// Manage path data for cabling info (wires content)
    /// </summary>

    [Serializable]
    public class CablingRoutePathData : RoutePathData
    {
        #region Constructor

        public CablingRoutePathData()
        {
        }

        /// <summary>
        /// Passes the segregation code straight to the base constructor.
        /// </summary>
        public CablingRoutePathData(string _segregationCode)
            : base(_segregationCode)
        {
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Create a copy of the instance
        /// </summary>
        public override object Clone()
        {
            CablingRoutePathData clone = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(ms))
                    {
                        // CustomData.Read rebuilds the object from the type name written by Write.
                        // "as" gives null if the result is some other type.
                        clone = CustomData.Read(reader, 51) as CablingRoutePathData;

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

        public override void Write(System.IO.BinaryWriter writer)
        {
            if (writer == null)
                return;
            // There is nothing to add after the base, so the stored data matches RoutePathData's,
            // except for the type name.
            base.Write(writer);
        }

        /// <summary>
        /// Read data from the reader
        /// </summary>
        protected override void ReadCustom(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;
            // Must consume exactly what Write wrote. Here that is only the base's fields.
            base.ReadCustom(reader, dataVersion);
        }

        #endregion
    }
}
