#if (WINFORMS || WPF)
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace C1.ZenraFen
{
    /// <summary>
	/// Handles I/O to and from an OLE storage.
	/// </summary>
	internal class C1OleStream : System.IO.Stream, System.IDisposable
    {
        private const int STREAM_SEEK_SET = 0;
        private const int STREAM_SEEK_CUR = 1;
        private const int STREAM_SEEK_END = 2;

        System.Runtime.InteropServices.ComTypes.IStream _stream;
        private long _position;

        internal C1OleStream(System.Runtime.InteropServices.ComTypes.IStream stream)
        {
            _stream = stream;
        }

        #region IDisposable Members

        public new void Dispose()
        {
            base.Dispose();
            Marshal.FinalReleaseComObject(_stream);
            _stream = null;
        }

        #endregion

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override void Flush()
        {
        }

        public override long Length
        {
            get { return -1; }
        }

        public override long Position
        {
            get { return _position; }
            set
            {
                _position = value;
                _stream.Seek(_position, STREAM_SEEK_SET, IntPtr.Zero);
            }
        }

        public override int Read(byte[] buf, int offset, int count)
        {
            if (offset == 0)
            {
                return ReadCore(buf, count);
            }
            else
            {
                byte[] buf2 = new byte[count];
                int read = ReadCore(buf2, count);
                for (int i = 0; i < read; i++)
                {
                    buf[i + offset] = buf2[i];
                }
                return read;
            }
        }

        public override void Write(byte[] buf, int offset, int count)
        {
            if (offset == 0)
            {
                Write(buf, count);
            }
            else
            {
                byte[] buf2 = new byte[count];
                for (int i = 0; i < count; i++)
                {
                    buf2[i] = buf[i + offset];
                }
                Write(buf2, count);
            }
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    Position = offset;
                    break;
                case System.IO.SeekOrigin.Current:
                    Position = Position + offset;
                    break;
                case System.IO.SeekOrigin.End:
                    throw new NotSupportedException(Strings.CannotSeekToEndOfStream);
            }
            return Position;
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException(Strings.CannotSetStreamLength);
        }

        internal void Read(byte[] buf, int count)
        {
            ReadCore(buf, count);
        }

        private int ReadCore(byte[] buf, int count)
        {
            IntPtr pcbRead = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                Marshal.WriteInt32(pcbRead, 0);
                _stream.Read(buf, count, pcbRead);
                int read = Marshal.ReadInt32(pcbRead);
                _position += read;
                return read;
            }
            finally
            {
                Marshal.FreeCoTaskMem(pcbRead);
            }
        }

        internal void Write(byte[] buf, int count)
        {
            _stream.Write(buf, count, IntPtr.Zero);
            _position += count;
        }
    }
}
#endif
