/*
 * Holds a plane and a distance as a custom property and stores them in binary form after the base
 * class's own data. On disk the plane is optional: a boolean flag before it tells the reader
 * whether plane data follows, so WriteCustom and ReadCustom must keep the same field order.
 */
using System.IO;

using SolneVik;

namespace SolneVik
{
    public class SeeClippingViewSettings : SeeCustomProperty
    {
        private SeePlane plane;
        private double distance;

        public SeeClippingViewSettings()
        {
        }

        public SeeClippingViewSettings(SeePlane _plane, double _distance)
        {
            plane = _plane;
            distance = _distance;
        }

        #region Properties
        public SeePlane Plane
        {
            get { return plane; }
            set { plane = value; }
        }

        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }
        #endregion

        #region SeeCustomProperty Implementation

        protected override void WriteCustom(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            base.WriteCustom(writer);

            writer.Write(distance);

            bool writePlane = false;
            if (plane != null)
            {
                writePlane = true;
            }
            // The flag is true only when a plane is set. A null plane produces just this flag and
            // no plane data.
            writer.Write(writePlane);
            if (writePlane)
            {
                plane.Write(writer);
            }
        }

        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            base.ReadCustom(reader, dataVersion);

            distance = reader.ReadDouble();

            // When the flag is false the plane field is left untouched, so it keeps whatever value
            // it held before the read.
            bool readPlane = reader.ReadBoolean();
            if (readPlane)
            {
                plane = SeePlane.Read(reader, dataVersion);
            }
        }

        #endregion
    }
}
