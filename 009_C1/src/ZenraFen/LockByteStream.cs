#if (WINFORMS || WPF)
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;

namespace C1.ZenraFen
{
    /// <summary>
    /// Wraps a .NET stream so that it can be used by the C1OleStorage class.
    /// </summary>
    internal class LockByteStream : ILockBytes
    {
        System.IO.Stream _s;

        internal LockByteStream(System.IO.Stream stream)
        {
            _s = stream;
        }

        #region ILockBytes Members

        void ILockBytes.ReadAt(long ulOffset, IntPtr pv, int cb, out int pcbRead)
        {
            _s.Position = ulOffset;
            byte[] b = new byte[cb];
            pcbRead = _s.Read(b, 0, cb);
            Marshal.Copy(b, 0, pv, pcbRead);
        }

        void ILockBytes.WriteAt(long ulOffset, IntPtr pv, int cb, out int pcbWritten)
        {
            _s.Position = ulOffset;
            byte[] b = new byte[cb];
            Marshal.Copy(pv, b, 0, cb);
            _s.Write(b, 0, cb);
            pcbWritten = cb;
        }

        void ILockBytes.Flush()
        {
            _s.Flush();
        }

        void ILockBytes.SetSize(long cb)
        {
            _s.SetLength(cb);
        }

        void ILockBytes.LockRegion(long libOffset,long cb,int dwLockType)
        {}

        void ILockBytes.UnlockRegion(long libOffset,long cb,int dwLockType)
        {}

        void ILockBytes.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statstg, int grfStatFlag)
        {
            statstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
            statstg.cbSize = _s.Length;
        }

        #endregion
    }
}
#endif
