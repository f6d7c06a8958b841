/*
 * Declares a COM interface reached by its GUID through an IUnknown vtable, so member order here
 * must match the native layout; strings pass as BSTRs.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Win.GaldaZo.GrapeCity.Core
{
	[ComImport()]
	[Guid("019F7152-E6DB-11d0-83C3-00C04FDDB82E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IFELanguage
	{
		int Open();
		int Close();
		/// <summary>
		/// PreserveSig returns the raw HRESULT to the caller instead of raising an exception, and
		/// ppResult comes back as an unmanaged pointer.
		/// </summary>
		[PreserveSig]
		int GetJMorphResult(
		[In] int dwRequest,
		[In] int dwCMode,
		[In] int cwchInput,
		[In] IntPtr pwchInput,
		[In] IntPtr pfCInfo,
		[Out] out IntPtr ppResult);
		int GetConversionModeCaps(out int caps);
		int GetPhonetic(
		[In][MarshalAs(UnmanagedType.BStr)] String str,
		[In] int start,
		[In] int length,
		[Out][MarshalAs(UnmanagedType.BStr)] out String phonetic);
		int GetConversion(
		[In][MarshalAs(UnmanagedType.BStr)] String str,
		[In] int start,
		[In] int length,
		[Out][MarshalAs(UnmanagedType.BStr)] out String result);
	}
}
