/*
 * Serializes a Ghost entity to a binary stream and rebuilds one from it. Write stores the
 * description and then the shared entity data through SeeEntityWriter, and Read reads them back in
 * that same order, so the two methods must change together.
 */
using System.IO;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
    public class SeeGhostWriter
    {
        public SeeGhostWriter()
        {
        }

        public static void Write(Ghost _ghost, BinaryWriter _writer)
        {
            if (_writer == null || _ghost == null)
            {
                return;
            }

            // 1. Write base class data
            if (_ghost.Description == null)
            {
                // BinaryWriter.Write(string) does not accept null, so a missing description is
                // stored as an empty string and comes back from Read as "" rather than null.
                _writer.Write("");
            }
            else
            {
                _writer.Write(_ghost.Description);
            }
            SeeEntityWriter.WriteCommonData(_writer, _ghost);
        }

        public static Ghost Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return null;
            }

            // 1. Read base class data
            Ghost ghost = new Ghost(_reader.ReadString());
            SeeEntityWriter.ReadCommonData(_reader, _dataVersion, ghost);

            return ghost;
        }
    }
}
