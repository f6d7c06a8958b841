/*
 * Declares a COM byte store addressed by absolute offsets and read or written through unmanaged
 * buffers, with size, flush, region-lock and stat operations. Being ComImport with an IUnknown
 * layout, its members must stay in this order to match the native vtable.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

#pragma warning disable
namespace C1.Win.C1DynamicHelp.Providers
{
	[ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000000a-0000-0000-C000-000000000046")]
    internal interface IByteStream
    {
        /// <summary>
        /// byteBuffer must point to at least bufferSize bytes of unmanaged memory.
        /// </summary>
        int ReadAt(long offset, IntPtr byteBuffer, int bufferSize);

        int WriteAt(long offset, IntPtr byteBuffer, int bufferSize);

        void Flush();

        void SetSize(long value);

        void LockRegion(long position, long cb, int lockType);

        void UnlockRegion(long position, long cb, int lockType);

        void Stat(ref System.Runtime.InteropServices.ComTypes.STATSTG ststg, int flags);
    }
}
