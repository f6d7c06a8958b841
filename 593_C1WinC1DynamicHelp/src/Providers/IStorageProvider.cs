/*
 * Declares a COM interface that creates, opens and tests structured storages either by file name
 * or on top of an IByteStream, and also sets file times, control data and compaction. Its
 * marshaling attributes pass names as BSTRs, storages as COM interfaces and the open modes as
 * unsigned 32-bit values, and its member order must match the native vtable.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace C1.Win.C1DynamicHelp.Providers
{
	[ComImport]
	[Guid("88CC31DE-27AB-11D0-9DF9-00A0C922E6EC")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStorageProvider
	{
		[return: MarshalAs(UnmanagedType.Interface)]
		IStorage CreateDocFile([MarshalAs(UnmanagedType.BStr)] string name, int mode, int reserved);

		[return: MarshalAs(UnmanagedType.Interface)]
		IStorage CreateDocFileOnBytes(IByteStream bytes, int mode, int reserved);

		int IsStorageFile([MarshalAs(UnmanagedType.BStr)] string name);

		int IsStorageOnBytes(IByteStream bytes);

		/// <summary>
		/// priority and exclude are raw pointers here, unlike the typed IStorage priority in
		/// OpenStorageOnBytes.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IStorage OpenStorage([MarshalAs(UnmanagedType.BStr)] string name, IntPtr priority, [MarshalAs(UnmanagedType.U4)] int mode, IntPtr exclude, [MarshalAs(UnmanagedType.U4)] int reserved);

		[return: MarshalAs(UnmanagedType.Interface)]
		IStorage OpenStorageOnBytes(IByteStream bytes, IStorage priority, int mode, IntPtr exclude, int reserved);

		int SetTimes([MarshalAs(UnmanagedType.BStr)] string name, System.Runtime.InteropServices.ComTypes.FILETIME created, System.Runtime.InteropServices.ComTypes.FILETIME accessed, System.Runtime.InteropServices.ComTypes.FILETIME modified);

		/// <summary>
		/// IntPair goes by value as two consecutive ints.
		/// </summary>
		int SetControlData(IntPair data);

		int ClearMode(IntPair data);

		int Compact([MarshalAs(UnmanagedType.BStr)] string name, int level);
	}
}
