/*
 * Reports whether the foreground window belongs to the current process, by comparing the process
 * id that owns that window with this process's own id.
 */
namespace C1.Util.Design.Floaties
{
	using System;
	using System.Windows.Forms;
	using C1.Util.Win;

	class Util
	{
		public static bool InActiveApplication
		{
			get
			{
				int currentPid = Win32.GetCurrentProcessId();
				IntPtr hwndOfActiveWindow = Win32.GetForegroundWindow();
				int pidOfActiveWindow = 0;
				Win32.GetWindowThreadProcessId(hwndOfActiveWindow, ref pidOfActiveWindow);
				return currentPid == pidOfActiveWindow;
			}
		}
	}
}
