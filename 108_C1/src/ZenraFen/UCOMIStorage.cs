/*
 * Declares an IUnknown-based COM interface identified by the given GUID, with methods to open
 * streams and storages, rename elements and commit, each returning an int status.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.ZenraFen
{
	/// <summary>
	/// With InterfaceIsIUnknown, member order fixes the vtable slots that follow the three IUnknown
	/// methods, so reordering, removing or inserting a member shifts every later call.
	/// </summary>
	[Guid("0000000b-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface UCOMIStorage
	{
		/// <summary>
		/// The two OpenStream overloads take separate slots and differ in where the mode and
		/// reserved arguments sit; names are marshaled as null-terminated UTF-16 strings.
		/// </summary>
		int OpenStream([MarshalAs(UnmanagedType.LPWStr)] string name, int mode, int reserved1, int reserved2, out UCOMIStream stream);
		int OpenStream([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr reserved1, int mode, int reserved2, out UCOMIStream stream);
		int OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string name, int mode, int reserved1, int reserved2, out UCOMIStorage storage);
		int OpenStorageEx([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr priority, int mode, IntPtr exclude, int reserved, out UCOMIStorage storage);
		int OpenStorageById(int count, IntPtr ids, IntPtr exclude, UCOMIStorage storage);
		int RenameElement([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr destination, [MarshalAs(UnmanagedType.LPWStr)] string newName, int flags);
		int Commit(int flags);
	}
}
