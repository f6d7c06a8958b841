/*
 * Declares the User32 clipboard entry points and the enhanced-metafile format code used to hand a
 * metafile handle to the Windows clipboard.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
namespace C1.Win.DorviRoBase
{
	internal class ClipboardNative
	{	
		public const int ClipboardFormatEnhMetafile = 14;

		/// <summary>
		/// Win32 accepts this call only between OpenClipboard and CloseClipboard.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern System.IntPtr SetClipboardData(int uFormat, System.IntPtr hMem);

		[DllImport("User32.dll")]
		public static extern bool OpenClipboard(System.IntPtr hWndNewOwner);

		[DllImport("User32.dll")]
		public static extern bool CloseClipboard();

		[DllImport("User32.dll")]
		public static extern bool EmptyClipboard();
	}
}
