using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

#nullable disable

/// <summary>
/// Represents a wrapper of <see cref="Stream"/> object. 
/// Exposes the stream as a byte array object for structured storage.
/// This is class is used internally, in purpose to load and save Excel files.
/// </summary>
internal class StreamBytes : IRandomAccessBytes
{
    private Stream _str;

    #region Ctor ..........................................

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamBytes"/> class.
    /// </summary>
    /// <param name="str">The <see cref="Stream"/> object.</param>
    internal StreamBytes(Stream str)
    {
        // The stream is kept as given and this class never disposes it; the caller keeps
        // ownership.
        _str = str;
    }

    #endregion
    #region Implementation of IRandomAccessBytes .....................................................

    /// <summary>
    /// Reads up to cb bytes from the stream, starting at position ulOffset,
    /// and copies them to the memory at pv.
    /// </summary>
    /// <param name="ulOffset">Offset from the start of the stream.</param>
    /// <param name="pv">Location where the read data is placed.</param>
    /// <param name="cb">Number of bytes to read.</param>
    /// <param name="pcbWritten">Receives the actual number of bytes read.</param>
    void IRandomAccessBytes.ReadAt(long ulOffset, IntPtr pv, int cb, out int pcbWritten)
    {
        // Setting Position requires a seekable stream; every call re-seeks because the storage
        // layer may read at arbitrary offsets.
        _str.Position = ulOffset;
        // A temporary managed buffer is needed because Stream works on arrays, not native
        // pointers; cb of zero yields an empty read.
        byte[] arr = new byte[cb];
        // Stream.Read may return fewer than cb bytes, and returns 0 at or past the end, so only
        // the bytes actually read are copied and reported; memory at pv beyond that is left
        // untouched.
        pcbWritten = _str.Read(arr, 0, cb);
        Marshal.Copy(arr, 0, pv, pcbWritten);
    }

    /// <summary>
    /// Writes cb bytes from the memory at pv to the stream, starting at position ulOffset.
    /// </summary>
    /// <param name="ulOffset">Offset from the start of the stream.</param>
    /// <param name="pv">Starting location of the data to write.</param>
    /// <param name="cb">Number of bytes to write.</param>
    /// <param name="pcbWritten">Receives the actual number of bytes written.</param>
    void IRandomAccessBytes.WriteAt(Int64 ulOffset, IntPtr pv, Int32 cb, out Int32 pcbWritten)
    {
        // Seeking past the end and writing extends the stream for streams that allow it.
        _str.Position = ulOffset;
        byte[] arr = new byte[cb];
        Marshal.Copy(pv, arr, 0, cb);
        _str.Write(arr, 0, cb);
        // Stream.Write either writes all cb bytes or throws, so the full count is reported.
        pcbWritten = cb;
    }

    /// <summary>
    /// Normally, flushes the buffer.
    /// </summary>
    void IRandomAccessBytes.Flush()
    {
        _str.Flush();
    }

    /// <summary>
    /// Set the size of the underlying stream. 
    /// </summary>
    /// <param name="cb">Size of a new stream.</param>
    void IRandomAccessBytes.SetSize(long cb)
    {
        // A smaller length truncates the stream; the stream must support both writing and seeking.
        _str.SetLength(cb);
    }

    /// <summary>
    /// Locking is not supported; this method does nothing.
    /// </summary>
    /// <param name="libOffset">The offset, in bytes, from the beginning of the stream to the position where the lock should begin.</param>
    /// <param name="cb">The number of bytes to lock.</param>
    /// <param name="dwLockType">Specifies the type of locking requested.</param>
    void IRandomAccessBytes.LockRegion(long libOffset, long cb, int dwLockType)
    {
    }

    /// <summary>
    /// Unlocking is not supported; this method does nothing.
    /// </summary>
    /// <param name="libOffset">The offset, in bytes, from the beginning of the stream where the unlocking should begin.</param>
    /// <param name="cb">The number of bytes to unlock.</param>
    /// <param name="dwLockType">Specifies the type of lock to be unlocked.</param>
    void IRandomAccessBytes.UnlockRegion(long libOffset, long cb, int dwLockType)
    {
    }

    /// <summary>
    /// Returns an empty STATSTG structure with only its size field set.
    /// </summary>
    /// <param name="pstatstg">Receives the STATSTG structure.</param>
    /// <param name="grfStatFlag">Values taken from the STATFLAG enumeration; ignored.</param>
    void IRandomAccessBytes.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
    {
        pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
        pstatstg.cbSize = _str.Length;
    }
    #endregion
}
