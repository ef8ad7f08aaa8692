/*
 * Serializes a Joint to a binary stream and rebuilds it: position, radius and subdivision level,
 * then the shared entity data through SeeEntityWriter. Read must take the fields in the same order
 * Write put them. It uses the data version to skip the subdivision byte that older streams lack.
 */
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using System.IO;

namespace SolneVik
{
    public class SeeJointWriter
    {
        public SeeJointWriter()
        { }

        public static void Write(Joint joint, BinaryWriter writer)
        {
            if (writer == null || joint == null)
                return;

            SeeEntityWriter.WritePoint3D(writer, joint.Position);

            writer.Write(joint.Radius);

            writer.Write(joint.SubdivisionLevel);

            SeeEntityWriter.WriteCommonData(writer, joint);
        }

        public static Joint Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            Point3D pos = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            double radius = reader.ReadDouble();
            // Streams at version 40 or below carry no subdivision byte, so 2 is used for them;
            // reading a byte anyway would shift every later field.
            byte subdivision = 2;

            if (dataVersion > 40)
            {
                subdivision = reader.ReadByte();
            }

            Joint joint = new Joint(pos, radius, subdivision);

            SeeEntityWriter.ReadCommonData(reader, dataVersion, joint);

            return joint;
        }
    }
}
