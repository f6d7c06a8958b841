/*
 * Imports an IUnknown-based COM interface by GUID for a language front end: open and close it,
 * query its conversion mode caps, and get phonetic readings or conversions of a substring, with
 * strings marshalled as BSTR. Only GetJMorphResult returns its HRESULT directly; the other methods
 * surface failing HRESULTs as exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Win.GaldaZo.GrapeCity.Core
{
	[ComImport(),
Guid("019F7152-E6DB-11d0-83C3-00C04FDDB82E"),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IFELanguage
	{
		int Open();
		int Close();
		[PreserveSig]
		int GetJMorphResult(
		  int dwRequest,
		  int dwCMode,
		  int cwchInput,
		  IntPtr pwchInput,
		  IntPtr pfCInfo,
		  out IntPtr ppResult);

		int GetConversionModeCaps(out int caps);
		int GetPhonetic(
						[MarshalAs(UnmanagedType.BStr)] string str, int start, int length,
						[MarshalAs(UnmanagedType.BStr)] out string phonetic
		);

		int GetConversion(
						  [MarshalAs(UnmanagedType.BStr)] string str,
						  int start,
						  int length,
						  [MarshalAs(UnmanagedType.BStr)] out string result
		);
	}
}
