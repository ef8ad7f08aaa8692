using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    /// <summary>
    ///     Provides support for saving <see cref="Entity" /> objects to a persistent media using a specified file format.
    /// </summary>
    public class SeeBarWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a <see cref="Bar" /> to a binary stream.
        /// </summary>
        /// <param name="_bar"> <see cref="Bar" /> entity to be serialized.</param>
        /// <param name="_writer">Binary writer object.</param>
        public static void Write(Bar _bar, BinaryWriter _writer)
        {
            // A null writer or bar writes nothing.
            if (_writer == null || _bar == null)
                return;

            SeeEntityWriter.WritePoint3D(_writer, _bar.StartPoint);
            SeeEntityWriter.WritePoint3D(_writer, _bar.EndPoint);

            // Radius is a double and Slices is read back as Int32. Changing either width shifts
            // every later field.
            _writer.Write(_bar.Radius);
            _writer.Write(_bar.Slices);

            // entity data
            SeeEntityWriter.WriteCommonData(_writer, _bar);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a <see cref="Bar" />.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>A <see cref="Bar" />.</returns>
        public static Bar Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var startPoint = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            var endPoint = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            var radius = reader.ReadDouble();
            var subd = reader.ReadInt32();

            // subd is the stored Slices value, passed as the fourth constructor argument.
            var bar = new Bar(startPoint, endPoint, radius, subd);
            SeeEntityWriter.ReadCommonData(reader, dataVersion, bar);
            return bar;
        }

        #endregion
    }
}
