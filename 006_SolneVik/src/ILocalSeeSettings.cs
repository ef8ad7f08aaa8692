/*
 * Declares saving settings to a binary writer and reading them back with a data version.
 */
using devDept.Graphics;
using System.IO;

namespace SolneVik
{
    public interface ILocalSeeSettings
    {
        void Write(BinaryWriter _writer);
        void Read(BinaryReader _reader, int _dataVersion);
    }
}
