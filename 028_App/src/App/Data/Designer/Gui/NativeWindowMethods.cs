using System;
using System.Runtime.InteropServices;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// The Win32 window call the tool windows use to pass editing keys to a tree's label edit
	/// box (only on Windows, as ToolWindowBaseCtrl.ProcessAccelerator checks). Written from that
	/// caller; no part of this product declares it.
	/// </summary>
	internal sealed class NativeWindowMethods
	{
		private NativeWindowMethods()
		{
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
