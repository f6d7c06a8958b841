/*
 * Declares the User32 calls needed to open, empty, fill and close the Windows clipboard, plus the
 * format number this code names for enhanced metafiles.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase
{
	internal class ClipboardNative
	{
		[DllImport("User32.dll")]
		public static extern IntPtr SetClipboardData(int format, IntPtr handle);

		[DllImport("User32.dll")]
		public static extern bool OpenClipboard(IntPtr hWndNewOwner);

		[DllImport("User32.dll")]
		public static extern bool CloseClipboard();

		[DllImport("User32.dll")]
		public static extern bool EmptyClipboard();

		public const int EnhMetafileFormat = 14;

		public ClipboardNative()
		{
		}
	}
}
