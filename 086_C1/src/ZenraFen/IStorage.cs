/*
 * Declares a managed view of the COM IStorage interface, found by its standard IID, so that
 * structured-storage objects got through COM can be called directly. Because the interface is
 * ComImport and IUnknown-based, each method is bound to a vtable slot by its place in the
 * declaration, and reordering or inserting methods would call the wrong native entry. Every method
 * uses PreserveSig, so a failure comes back as a returned HRESULT rather than an exception.
 * Callers must check that value before using any out interface.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.ZenraFen
{
	using System.Runtime.CompilerServices;


	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000000b-0000-0000-C000-000000000046")]
	[ComImport]
	internal interface IStorage
    {
	    /// <summary>
	    /// A negative return is a failure HRESULT, and the out stream should not be used in that
	    /// case.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.I4)]
	    [PreserveSig]
	    int CreateStream([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.U4)] [In] int mode, [MarshalAs(UnmanagedType.U4)] [In] int reserved1, [MarshalAs(UnmanagedType.U4)] [In] int reserved2, [MarshalAs(UnmanagedType.Interface)] [Out] out System.Runtime.InteropServices.ComTypes.IStream stream);

	    [return: MarshalAs(UnmanagedType.I4)]
	    [PreserveSig]
	    int OpenStream([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.SysInt)] [In] IntPtr reserved1, [MarshalAs(UnmanagedType.U4)] [In] int mode, [MarshalAs(UnmanagedType.U4)] [In] int reserved2, [MarshalAs(UnmanagedType.Interface)] [Out] out System.Runtime.InteropServices.ComTypes.IStream stream);

	    [PreserveSig]
	    [return: MarshalAs(UnmanagedType.I4)]
	    int CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.U4)] [In] int mode, [MarshalAs(UnmanagedType.U4)] [In] int reserved1, [MarshalAs(UnmanagedType.U4)] [In] int reserved2, [MarshalAs(UnmanagedType.Interface)] [Out] out IStorage storage);

	    /// <summary>
	    /// priority and exclude are marshalled as raw pointer values rather than interfaces, so the
	    /// marshaller does no reference counting on them.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.I4)]
	    [PreserveSig]
	    int OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.SysInt)] [In] IntPtr priority, [MarshalAs(UnmanagedType.U4)] [In] int mode, [MarshalAs(UnmanagedType.SysInt)] [In] IntPtr exclude, [MarshalAs(UnmanagedType.U4)] [In] int reserved, [MarshalAs(UnmanagedType.Interface)] [Out] out IStorage storage);

	    [return: MarshalAs(UnmanagedType.I4)]
	    [PreserveSig]
	    int CopyTo([MarshalAs(UnmanagedType.U4)] [In] int excludeCount, [MarshalAs(UnmanagedType.SysInt)] [In] IntPtr excludeIds, [MarshalAs(UnmanagedType.SysInt)] [In] IntPtr exclude, [MarshalAs(UnmanagedType.Interface)] [In] IStorage destination);

	    [PreserveSig]
	    [return: MarshalAs(UnmanagedType.I4)]
	    int MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.SysInt)] [In] IntPtr destination, [MarshalAs(UnmanagedType.LPWStr)] string newName, [MarshalAs(UnmanagedType.U4)] [In] int flags);

	    /// <summary>
	    /// For a storage opened in transacted mode, Commit writes the pending changes through;
	    /// without it those changes are not kept.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.I4)]
	    [PreserveSig]
	    int Commit([MarshalAs(UnmanagedType.U4)] [In] int commitFlags);
    }
}
