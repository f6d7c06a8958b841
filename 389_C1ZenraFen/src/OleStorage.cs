/*
 * Declares two COM interfaces through which managed code calls OLE structured storage: ILockBytes,
 * a byte array read and written at 64-bit offsets, and a storage interface for creating, opening,
 * copying, moving and committing streams and sub-storages. Both derive from IUnknown, so calls
 * dispatch by vtable slot.
 */
using System;
using System.Runtime.InteropServices;
using LPVOID = global::System.IntPtr;
using REFIID = global::System.IntPtr;
using STATSTG = global::System.Runtime.InteropServices.ComTypes.STATSTG;

namespace C1.ZenraFen
{
	/// <summary>
	/// Methods are declared void, so failing HRESULTs surface as exceptions rather than return
	/// codes.
	/// </summary>
	[ ComImport(), Guid("0000000a-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown) ]
	internal interface ILockBytes
	{
		/// <summary>
		/// Copies up to cb bytes from ulOffset into the unmanaged buffer pv; pcbRead reports how
		/// many were actually read.
		/// </summary>
		void ReadAt(
			[ In, MarshalAs(UnmanagedType.U8) ] System.Int64 ulOffset,
			[ Out ] IntPtr pv, [ In, MarshalAs(UnmanagedType.U4) ] int cb, out int pcbRead );
		void WriteAt(
			[ In, MarshalAs(UnmanagedType.U8) ] System.Int64 ulOffset,
			IntPtr pv, [ In, MarshalAs(UnmanagedType.U4) ] int cb, out int pcbWritten );
		void Flush();
		void SetSize( [ In, MarshalAs(UnmanagedType.U8) ] System.Int64 cb );
		void LockRegion([In, MarshalAs(UnmanagedType.U8 )] Int64 libOffset, [In, MarshalAs(UnmanagedType.U8 )] Int64 cb, [In, MarshalAs(UnmanagedType.U4 )] int dwLockType);
		void UnlockRegion([In, MarshalAs(UnmanagedType.U8 )] Int64 libOffset, [In, MarshalAs(UnmanagedType.U8 )] Int64 cb, [In, MarshalAs(UnmanagedType.U4 )] int dwLockType);
		void Stat( out
			System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, [ In, MarshalAs(UnmanagedType.U4) ] int grfStatFlag );
	}

	/// <summary>
	/// Method order must stay as declared, since each call is bound to its vtable slot.
	/// </summary>
	[ ComImport(), Guid("0000000b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown) ]
	internal interface UCOMIStorage
	{
		// Methods:
		int CreateStream(
			[ MarshalAs(UnmanagedType.LPWStr) ] string pwcsName,
			int grfMode, int reserved1, int reserved2, out
				System.Runtime.InteropServices.ComTypes.IStream ppstm );

		int OpenStream(
			[ MarshalAs(UnmanagedType.LPWStr) ] string pwcsName,
			IntPtr reserved1, int grfMode, int reserved2, out
				System.Runtime.InteropServices.ComTypes.IStream ppstm );

		int CreateStorage(
			[ MarshalAs(UnmanagedType.LPWStr) ] string pwcsName,
			int grfMode, int reserved1, int reserved2, out
				UCOMIStorage ppstg );

		int OpenStorage(
			[ MarshalAs(UnmanagedType.LPWStr) ] string pwcsName,
			IntPtr pstgPriority, int grfMode, IntPtr snbExclude, int reserved, out
				UCOMIStorage ppstg );

		int CopyTo(
			int ciidExclude, IntPtr rgiidExclude,
			IntPtr snbExclude, UCOMIStorage pstgDest );

		int MoveElementTo(
			[ MarshalAs(UnmanagedType.LPWStr) ] string pwcsName,
			IntPtr pstgDest,
			[ MarshalAs(UnmanagedType.LPWStr) ] string pwcsNewName, int grfFlags );

		int Commit(
			int grfCommitFlags );
	}
}
