/*
 * Declares two COM interop interfaces: a container interface whose methods hand back raw HRESULT
 * codes, and a dispatch interface that reads a browser's active document and its ready state.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace C1.Win.LandeRoChecker.Interfaces
{
	[ComImport]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000011B-0000-0000-C000-000000000046")]
	internal interface IOleContainer
	{
		/// <summary>
		/// PreserveSig returns the HRESULT as this int instead of throwing on failure, so callers
		/// must check it.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I4)]
		int ParseDisplayName([In, MarshalAs(UnmanagedType.Interface)] object bindContext, [In, MarshalAs(UnmanagedType.BStr)] String displayName, [Out, MarshalAs(UnmanagedType.LPArray)] Int32[] eaten, [Out, MarshalAs(UnmanagedType.LPArray)] Object[] moniker);

		/// <summary>
		/// The OleConstants values are single bits and may be combined, e.g. Embeddings |
		/// OnlyIfRunning = 17.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I4)]
		int EnumObjects([In, MarshalAs(UnmanagedType.U4)] OleConstants flags, out IEnumUnknown enumerator);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I4)]
		int LockContainer([In, MarshalAs(UnmanagedType.Bool)] Boolean lockContainer);
	}

	/// <summary>
	/// Calls go through IDispatch, so each member is reached by its DispId, not by its position in
	/// the interface.
	/// </summary>
	[ComImport]
	[SuppressUnmanagedCodeSecurity]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
	internal interface IWebBrowser2
	{
		/// <summary>
		/// A reference to the active document.
		/// </summary>
		[DispId(0x000000cb)]
		object Document {
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// The ready state of the control.
		/// </summary>
		[DispId(-525)]
		ReadyState ReadyState {
			// The returned number maps onto ReadyState, where 4 means Complete.
			get;
		}
	}
}
