/*
 * Serves an in-memory font file to DirectWrite: the constructor copies the bytes into an unmanaged
 * DataStream, and fragment reads return pointers straight into that buffer.
 */
using C1.Util.DX;
using System;

namespace GrapeCity.Documents.Imaging.Windows
{
    internal class FontFileStream : CallbackBase, C1.Util.DX.DirectWrite.FontFileStream
    {
        DataStream _stream;

        public FontFileStream(byte[] data)
        {
            _stream = new DataStream(data.Length, true, true);
            _stream.Write(data, 0, data.Length);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }

        void C1.Util.DX.DirectWrite.FontFileStream.ReadFileFragment(out IntPtr fragmentStart, long fileOffset, long fragmentSize, out IntPtr fragmentContext)
        {
            // The shared stream position is set and read as one step, so concurrent fragment
            // requests cannot get each other's pointers.
            lock (this)
            {
                fragmentContext = IntPtr.Zero;
                _stream.Position = fileOffset;
                fragmentStart = _stream.PositionPointer;
            }
        }

        /// <summary>
        /// Fragments point into the buffer owned by this object and the context is always zero, so
        /// there is nothing to free per fragment.
        /// </summary>
        void C1.Util.DX.DirectWrite.FontFileStream.ReleaseFileFragment(IntPtr fragmentContext)
        {
        }

        long C1.Util.DX.DirectWrite.FontFileStream.GetFileSize()
        {
            return _stream.Length;
        }

        long C1.Util.DX.DirectWrite.FontFileStream.GetLastWriteTime()
        {
            return 0;
        }
    }

}
