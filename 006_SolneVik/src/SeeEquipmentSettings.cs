/*
 * A custom property that wraps one SeeDbEquipment record and stores it in binary after the base
 * data.
 */
using System.IO;
using devDept.Eyeshot.Entities;
using PelvaVel;

namespace SolneVik
{
    public class SeeEquipmentSettings : SeeCustomProperty
    {
        /// <summary>
        /// Starts as a new record, so Equipment is non-null before any read. There is no setter, so
        /// callers edit the returned object in place.
        /// </summary>
        private SeeDbEquipment equipment = new SeeDbEquipment();
        public SeeEquipmentSettings()
            : base()
        {
        }

        #region Properties
        public SeeDbEquipment Equipment { get { return equipment; } }
        #endregion

        #region SeeCustomProperty Implementation
        protected override void WriteCustom(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            base.WriteCustom(writer);

            equipment.Write(writer);
        }

        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            base.ReadCustom(reader, dataVersion);

            // Replaces the whole record, so a reference taken from Equipment earlier no longer
            // points at the stored one.
            equipment = SeeDbEquipment.Read(reader, dataVersion);
        }
        #endregion
    }
}
