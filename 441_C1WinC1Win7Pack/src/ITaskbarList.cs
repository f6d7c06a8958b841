/*
 * COM interop declarations for the Windows shell taskbar object. CTaskbarList is the creatable
 * coclass, and ITaskbarList through ITaskbarList4 are successive interface versions that an
 * instance can be cast to. Each interface repeats every method of its predecessors in the same
 * order, because .NET builds the COM vtable from the declared order; reordering, dropping or
 * inserting a method would call the wrong native slot. The methods return void, so a failing
 * HRESULT surfaces as a COMException.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// Creating this with new instantiates the shell's taskbar list object; cast the result to one
	/// of the interfaces below to call it.
	/// </summary>
	[ComImport]
	[Guid("56FDF344-FD6D-11d0-958A-006097C9A090")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	internal class CTaskbarList { }

	[ComImport]
	[Guid("56FDF342-FD6D-11d0-958A-006097C9A090")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskbarList
	{
		/// <summary>
		/// Must be called once on a new instance before any other method.
		/// </summary>
		void HrInit();
		void AddTab([In] IntPtr hwnd);
		void DeleteTab([In] IntPtr hwnd);
		void ActivateTab([In] IntPtr hwnd);
		void SetActiveAlt([In] IntPtr hwnd);
	}

	[ComImport]
	[Guid("602D4995-B13A-429b-A66E-1935E44F4317")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskbarList2
	{
		//#ITaskbarList
		void HrInit();
		void AddTab([In] IntPtr hwnd);
		void DeleteTab([In] IntPtr hwnd);
		void ActivateTab([In] IntPtr hwnd);
		void SetActiveAlt([In] IntPtr hwnd);
		//#ITaskbarList2
		void MarkFullscreenWindow([In] IntPtr hwnd,
								  [In, MarshalAs(UnmanagedType.Bool)] bool fFullscreen);
	}

	[ComImport]
	[Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskbarList3
	{
		//#ITaskbarList
		void HrInit();
		void AddTab([In] IntPtr hwnd);
		void DeleteTab([In] IntPtr hwnd);
		void ActivateTab([In] IntPtr hwnd);
		void SetActiveAlt([In] IntPtr hwnd);
		//#ITaskbarList2
		void MarkFullscreenWindow([In] IntPtr hwnd,
								  [In, MarshalAs(UnmanagedType.Bool)] bool fFullscreen);
		//#ITaskbarList3
		void SetProgressValue([In] IntPtr hwnd,
							  [In, MarshalAs(UnmanagedType.U8)] UInt64 ullCompleted,
							  [In, MarshalAs(UnmanagedType.U8)] UInt64 ullTotal);
		
		/// <summary>
		/// The state is passed as a 32-bit integer, so TaskbarProgressState members must match the
		/// native flag values.
		/// </summary>
		void SetProgressState([In] IntPtr hwnd,
							  [MarshalAs(UnmanagedType.I4)] TaskbarProgressState tbpFlags);
		
		/// <summary>
		/// The tab methods tie a separate window (hwndTab) to a main window (hwndMDI) so that it
		/// gets its own taskbar thumbnail.
		/// </summary>
		void RegisterTab([In] IntPtr hwndTab,
						 [In] IntPtr hwndMDI);
		void UnregisterTab([In] IntPtr hwndTab);
		void SetTabOrder([In] IntPtr hwndTab,
						 [In] IntPtr hwndInsertBefore);
		void SetTabActive([In] IntPtr hwndTab,
						  [In] IntPtr hwndMDI,
						  [In, MarshalAs(UnmanagedType.U4)] TaskbarTabActiveState dwReserved);
		
		/// <summary>
		/// cButtons is the number of entries in pButtons, which is marshaled as a pointer to a
		/// native array of structures, so ThumbButtonInternal must match the native button layout
		/// field for field.
		/// </summary>
		void ThumbBarAddButtons([In] IntPtr hwnd,
								[In, MarshalAs(UnmanagedType.U4)] int cButtons,
								[In, MarshalAs(UnmanagedType.LPArray)] ThumbButtonInternal[] pButtons);
		
		void ThumbBarUpdateButtons([In] IntPtr hwnd,
								   [In, MarshalAs(UnmanagedType.U4)] int cButtons,
								   [In, MarshalAs(UnmanagedType.LPArray)] ThumbButtonInternal[] pButtons);
		
		void ThumbBarSetImageList([In] IntPtr hwnd,
								  [In] IntPtr himl);
		
		/// <summary>
		/// A zero hIcon removes the overlay; pszDescription is its accessibility text.
		/// </summary>
		void SetOverlayIcon([In] IntPtr hwnd,
							[In] IntPtr hIcon,
							[In, MarshalAs(UnmanagedType.LPWStr)] string pszDescription);
		
		void SetThumbnailTooltip([In] IntPtr hwnd,
								 [In, MarshalAs(UnmanagedType.LPWStr)] string pszTip);
		
		/// <summary>
		/// prcClip points to a native rectangle; IntPtr.Zero restores the full-window thumbnail.
		/// </summary>
		void SetThumbnailClip([In] IntPtr hwnd,
							  [In] IntPtr prcClip);
	}

	/// <summary>
	/// Newest version; after the ITaskbarList3 methods it adds only SetTabProperties.
	/// </summary>
	[ComImport]
	[Guid("c43dc798-95d1-4bea-9030-bb99e2983a1a")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskbarList4
	{
		//#ITaskbarList
		void HrInit();
		void AddTab([In] IntPtr hwnd);
		void DeleteTab([In] IntPtr hwnd);
		void ActivateTab([In] IntPtr hwnd);
		void SetActiveAlt([In] IntPtr hwnd);
		//#ITaskbarList2
		void MarkFullscreenWindow([In] IntPtr hwnd,
								  [In, MarshalAs(UnmanagedType.Bool)] bool fFullscreen);
		//#ITaskbarList3
		void SetProgressValue([In] IntPtr hwnd,
							  [In, MarshalAs(UnmanagedType.U8)] UInt64 ullCompleted,
							  [In, MarshalAs(UnmanagedType.U8)] UInt64 ullTotal);
		
		void SetProgressState([In] IntPtr hwnd,
							  [MarshalAs(UnmanagedType.I4)] TaskbarProgressState tbpFlags);
		
		void RegisterTab([In] IntPtr hwndTab,
						 [In] IntPtr hwndMDI);
		void UnregisterTab([In] IntPtr hwndTab);
		void SetTabOrder([In] IntPtr hwndTab,
						 [In] IntPtr hwndInsertBefore);
		void SetTabActive([In] IntPtr hwndTab,
						  [In] IntPtr hwndMDI,
						  [In, MarshalAs(UnmanagedType.U4)] TaskbarTabActiveState dwReserved);
		
		void ThumbBarAddButtons([In] IntPtr hwnd,
								[In, MarshalAs(UnmanagedType.U4)] int cButtons,
								[In, MarshalAs(UnmanagedType.LPArray)] ThumbButtonInternal[] pButtons);
		
		void ThumbBarUpdateButtons([In] IntPtr hwnd,
								   [In, MarshalAs(UnmanagedType.U4)] int cButtons,
								   [In, MarshalAs(UnmanagedType.LPArray)] ThumbButtonInternal[] pButtons);
		
		void ThumbBarSetImageList([In] IntPtr hwnd,
								  [In] IntPtr himl);
		
		void SetOverlayIcon([In] IntPtr hwnd,
							[In] IntPtr hIcon,
							[In, MarshalAs(UnmanagedType.LPWStr)] string pszDescription);
		
		void SetThumbnailTooltip([In] IntPtr hwnd,
								 [In, MarshalAs(UnmanagedType.LPWStr)] string pszTip);
		
		void SetThumbnailClip([In] IntPtr hwnd,
							  [In] IntPtr prcClip);
		//#ITaskbarList4
		void SetTabProperties([In] IntPtr hwndTab,
							  [In] TaskbarTabProperty stpFlags);
	}
}
