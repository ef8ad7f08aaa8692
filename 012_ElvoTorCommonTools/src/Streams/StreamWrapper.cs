/*
 * Lets .NET code use a COM IStream as a Stream by forwarding reads, writes, seeks, resizing and
 * flushing to it. IStream methods take no buffer offset, so Read and Write copy through a
 * temporary array when offset is non-zero. IStream returns counts through pointers, so Read and
 * Seek allocate COM memory for the out-value and free it in a finally block.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace ElvoTor.CommonTools.Streams
{
    /// <summary>
    /// Shows a COM IStream as a .NET stream.
    /// </summary>
    public class StreamWrapper : Stream
    {
        private readonly IStream stream;

        public StreamWrapper(IStream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            this.stream = stream;
        }

        public override bool CanRead => true;

        public override bool CanSeek => true;

        public override bool CanWrite => true;

        public override long Length
        {
            get
            {
                STATSTG stat;
                // Only cbSize is read from the result. The flag keeps Stat from returning a name
                // that would then need freeing.
                stream.Stat(out stat, 1 /* STATFLAG_NONAME */);
                return stat.cbSize;
            }
        }

        public override long Position
        {
            // A seek of 0 from the current place returns the position without moving it.
            get { return Seek(0, SeekOrigin.Current); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // For example, with offset 10 and count 100, a new 100-byte array takes the read, and
            // the bytes read, say 60, are copied into buffer[10..69]. With offset 0 the caller's
            // buffer is filled directly.
            byte[] target = offset == 0 ? buffer : new byte[count];
            IntPtr pcbRead = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                stream.Read(target, count, pcbRead);
                int read = Marshal.ReadInt32(pcbRead);
                if (offset != 0)
                {
                    Array.Copy(target, 0, buffer, offset, read);
                }
                return read;
            }
            finally
            {
                Marshal.FreeCoTaskMem(pcbRead);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] source = buffer;
            if (offset != 0)
            {
                source = new byte[count];
                Array.Copy(buffer, offset, source, 0, count);
            }
            stream.Write(source, count, IntPtr.Zero);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            IntPtr plibNewPosition = Marshal.AllocCoTaskMem(sizeof(long));
            try
            {
                stream.Seek(offset, (int)origin, plibNewPosition);
                return Marshal.ReadInt64(plibNewPosition);
            }
            finally
            {
                Marshal.FreeCoTaskMem(plibNewPosition);
            }
        }

        public override void SetLength(long value)
        {
            stream.SetSize(value);
        }

        public override void Flush()
        {
            // Flag value 0 asks IStream.Commit for its default commit behaviour.
            stream.Commit(0);
        }
    }
}
