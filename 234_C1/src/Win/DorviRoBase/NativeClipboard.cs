/*
 * Declares User32 clipboard functions for direct calls, along with the standard Windows clipboard
 * format number for an enhanced metafile.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
namespace C1.Win.DorviRoBase
{
	internal class NativeClipboard
	{
		/// <summary>
		/// Returns the handle of the placed data, or zero on failure; the clipboard must be opened
		/// first.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr SetClipboardData(int uFormat, IntPtr hMem);
		[DllImport("User32.dll")]
		public static extern bool OpenClipboard(IntPtr hWndNewOwner);
		[DllImport("User32.dll")]
		public static extern bool CloseClipboard();
		[DllImport("User32.dll")]
		public static extern bool EmptyClipboard();
		[DllImport("User32.dll")]
		public static extern IntPtr GetClipboardOwner();
		public const int ClipboardFormatEnhMetafile = 14;
	}
}
