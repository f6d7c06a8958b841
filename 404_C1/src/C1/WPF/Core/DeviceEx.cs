using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
	/// <summary>
	/// Class containing device-specific values
	/// </summary>
	internal static class DeviceEx
	{
		#region static elements
		/// <summary>
		/// A string constant representing the iOS runtime platform
		/// </summary>
		public const string iOS = "iOS";

		/// <summary>
		/// A string constant representing the Android runtime platform
		/// </summary>
		public const string Android = "Android";

		/// <summary>
		/// A string constant representing the UWP runtime platform
		/// </summary>
		public const string UWP = "UWP";

		/// <summary>
		/// A string constant representing the WinUI runtime platform
		/// </summary>
		public const string WinUI = "WinUI";

		/// <summary>
		/// A string constant representing the WPF runtime platform
		/// </summary>
		public const string WPF = "WPF";

		/// <summary>
		/// A string constant representing the BLAZOR runtime platform
		/// </summary>
		public const string BLAZOR = "BLAZOR";

		/// <summary>
		/// Gets the runtime platform name. 
		/// </summary>
		public static string RuntimePlatform
		{
			get
			{
				return WPF;
			}
		}

		/// <summary>
		/// Gets the device type.
		/// </summary>
		public static DeviceType DeviceType
		{
			get
			{
				return DeviceType.Desktop;
			}
		}

		/// <summary>
		/// Gets the device orientation.
		/// </summary>
		public static DeviceOrientation DeviceOrientation
		{
			get
			{
				return DeviceOrientation.Landscape;
			}
		}

		/// <summary>
		/// Gets the screen's pixel density, as reported by the system.
		/// </summary>
		public static double ScreenDensity
		{
			get
			{
				// Falls back to 1.0 when there is no main window yet, such as during startup or in
				// a designer.
				return Application.Current.MainWindow == null ? 1.0f : VisualTreeHelper.GetDpi(Application.Current.MainWindow).PixelsPerDip;
			}
		}

		/// <summary>
		/// Gets the screen PPI (pixel per inch)
		/// </summary>
		public static float ScreenPPI
		{
			get
			{
				// Falls back to 96 PPI, WPF's baseline, when there is no main window.
				return Application.Current.MainWindow == null ? 96f : (float)VisualTreeHelper.GetDpi(Application.Current.MainWindow).PixelsPerInchX;
			}
		}


		#endregion static elements
	}
}
