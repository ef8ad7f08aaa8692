/*
 * Holds one connection point: an id, a text, a 3D position, a route direction and user properties,
 * with change tracking and a binary form. Setters raise the modified flag only when tracking is on
 * and the value differs, and IsModified also consults the user properties. Write and ReadData
 * share one fixed field order with no version gates of their own; only the user properties receive
 * dataVersion.
 */
using System;
using System.IO;

namespace PelvaVel
{
    public class SeeDbConnection : SeeDbData, ISeeKeyData<long>
    {
        /// <summary>
        /// Stays 0 unless a constructor, the setter or ReadData gives another value.
        /// </summary>
        private long id = 0;
        private String text = "";
        private double posX = 0;
        private double posY = 0;
        private double posZ = 0;
        private double routeDirectionX = 0;
        private double routeDirectionY = 0;
        private double routeDirectionZ = 0;
        private SeeDbUserProperties userProperties = new SeeDbUserProperties();
        /// <summary>
        /// ReadData turns this off while loading so read values don't mark the connection changed,
        /// then restores the earlier value.
        /// </summary>
        private bool useModifyFlag = true;
        private bool modified = false;

        public SeeDbConnection()
        {
        }
        public SeeDbConnection(String _text)
        {
            text = _text;
        }
        public SeeDbConnection(long _id, String _text)
        {
            id = _id;
            text = _text;
        }
        /// <summary>
        /// Chains to the text-and-position constructor and then sets the id; constructors assign
        /// fields directly, so a new connection starts unmodified.
        /// </summary>
        public SeeDbConnection(long _id, String _text, double _posX, double _posY, double _posZ)
            : this(_text, _posX, _posY, _posZ)
        {
            id = _id;
        }
        public SeeDbConnection(String _text, double _posX, double _posY, double _posZ)
        {
            text = _text;
            posX = _posX;
            posY = _posY;
            posZ = _posZ;
        }
        /// <summary>
        /// Same pattern, chaining to the constructor that also takes the route direction.
        /// </summary>
        public SeeDbConnection(long _id, String _text, double _posX, double _posY, double _posZ, double _routeDirX, double _routeDirY, double _routeDirZ)
            : this(_text, _posX, _posY, _posZ, _routeDirX, _routeDirY, _routeDirZ)
        {
            id = _id;
        }
        public SeeDbConnection(String _text, double _posX, double _posY, double _posZ, double _routeDirX, double _routeDirY, double _routeDirZ)
        {
            text = _text;
            posX = _posX;
            posY = _posY;
            posZ = _posZ;
            routeDirectionX = _routeDirX;
            routeDirectionY = _routeDirY;
            routeDirectionZ = _routeDirZ;
        }

        public long Id
        {
            get { return id; }
            set
            {
                if (useModifyFlag)
                {
                    if (id != value) modified = true;
                }
                id = value;
            }
        }
        public String Text
        {
            get { return text; }
            set
            {
                if (useModifyFlag)
                {
                    if (text != value) modified = true;
                }
                text = value;
            }
        }
        public double PosX
        {
            get { return posX; }
            set
            {
                if (useModifyFlag)
                {
                    if (posX != value) modified = true;
                }
                posX = value;
            }
        }
        public double PosY
        {
            get { return posY; }
            set
            {
                if (useModifyFlag)
                {
                    if (posY != value) modified = true;
                }
                posY = value;
            }
        }
        public double PosZ
        {
            get { return posZ; }
            set
            {
                if (useModifyFlag)
                {
                    if (posZ != value) modified = true;
                }
                posZ = value;
            }
        }
        public double RouteDirectionX
        {
            get { return routeDirectionX; }
            set
            {
                if (useModifyFlag)
                {
                    if (routeDirectionX != value) modified = true;
                }
                routeDirectionX = value;
            }
        }
        public double RouteDirectionY
        {
            get { return routeDirectionY; }
            set
            {
                if (useModifyFlag)
                {
                    if (routeDirectionY != value) modified = true;
                }
                routeDirectionY = value;
            }
        }
        public double RouteDirectionZ
        {
            get { return routeDirectionZ; }
            set
            {
                if (useModifyFlag)
                {
                    if (routeDirectionZ != value) modified = true;
                }
                routeDirectionZ = value;
            }
        }
        public SeeDbUserProperties UserProperties
        {
            get { return userProperties; }
        }
        /// <summary>
        /// Field order must match ReadData: the id as a 64-bit integer, the text, six doubles for
        /// position then direction, then the user properties.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            writer.Write(id);
            writer.Write(text);
            writer.Write(posX);
            writer.Write(posY);
            writer.Write(posZ);
            writer.Write(routeDirectionX);
            writer.Write(routeDirectionY);
            writer.Write(routeDirectionZ);
            this.UserProperties.Write(writer);
        }
        public static SeeDbConnection Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // Built with an empty text; every field is then replaced from the stream.
            SeeDbConnection item = new SeeDbConnection("");
            item.ReadData(reader, dataVersion);
            return item;
        }
        /// <summary>
        /// True if a setter raised the connection's own flag or the user properties report a
        /// change.
        /// </summary>
        public bool IsModified()
        {
            if (modified)
            {
                return true;
            }
            if (this.userProperties.IsModified())
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Clears both flags that IsModified checks.
        /// </summary>
        public void ResetModifiedFlag()
        {
            modified = false;
            this.userProperties.ResetModifiedFlag();
        }
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }
            bool oldModifyFlag = useModifyFlag;
            useModifyFlag = false;

            // Assigned straight to the field; with tracking off the setter would not raise the
            // flag either.
            id = reader.ReadInt64();
            this.Text = reader.ReadString();
            this.PosX = reader.ReadDouble();
            this.PosY = reader.ReadDouble();
            this.PosZ = reader.ReadDouble();
            this.RouteDirectionX = reader.ReadDouble();
            this.RouteDirectionY = reader.ReadDouble();
            this.RouteDirectionZ = reader.ReadDouble();
            // The user properties follow the route direction directly and read their own part of
            // the stream, using dataVersion for any format differences.
            this.UserProperties.Read(reader, dataVersion);

            useModifyFlag = oldModifyFlag;
        }
        protected override SeeDbData CreateDbData()
        {
            return new SeeDbConnection("");
        }
    }
}
