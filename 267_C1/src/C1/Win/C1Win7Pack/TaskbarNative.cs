using System;

namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// The progress and overlay calls on a window's taskbar button, made through the process-wide
	/// taskbar list.
	/// </summary>
	internal static class TaskbarNative
	{
		internal static class NativeProgressApi
		{
			/// <summary>
			/// The Mode values are the taskbar's progress flags (0 hides the indicator).
			/// </summary>
			internal static void SetProgressState(IntPtr hwnd, Mode state)
			{
				TaskbarList.Instance.SetProgressState(hwnd, (TaskbarProgressState)state);
			}

			internal static void SetProgressValue(IntPtr hwnd, uint completed, uint total)
			{
				TaskbarList.Instance.SetProgressValue(hwnd, completed, total);
			}

			internal static void SetOverlayIcon(IntPtr hwnd, IntPtr icon, string description)
			{
				TaskbarList.Instance.SetOverlayIcon(hwnd, icon, description);
			}
		}
	}
}
