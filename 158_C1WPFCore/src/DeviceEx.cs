/*
 * Reports platform and display facts for a WPF host. The platform name, device type and
 * orientation are fixed constants, and the density values come from the DPI that WPF reports for a
 * given element or for the main window.
 */
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal class DeviceEx
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string WinUI = "WinUI";
        public const string WPF = "WPF";
        public const string BLAZOR = "BLAZOR";

        private FrameworkElement _context;

        private DeviceEx(FrameworkElement context)
        {
            _context = context;
        }

        public static string RuntimePlatform => WPF;

        public static DeviceEx ForContext(FrameworkElement context)
        {
            return new DeviceEx(context);
        }

        public static DeviceType DeviceType { get => DeviceType.Desktop; }

        public static DeviceOrientation DeviceOrientation { get => DeviceOrientation.Landscape; }

        /// <summary>
        /// Measures the element passed to ForContext; PixelsPerDip is 1.0 at 96 DPI and 1.5 at 144
        /// DPI.
        /// </summary>
        public double ScreenDensity { get => VisualTreeHelper.GetDpi(_context).PixelsPerDip; }

        /// <summary>
        /// Falls back to 1 when there is no main window yet.
        /// </summary>
        public static double ScreenDensityCommon { get => Application.Current.MainWindow == null ?
                1d :
                VisualTreeHelper.GetDpi(Application.Current.MainWindow).PixelsPerDip; }

        public float ScreenPPI { get => (float) VisualTreeHelper.GetDpi(_context).PixelsPerInchX; }        
    }
}
