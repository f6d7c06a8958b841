/*
 * Reports fixed platform facts for WPF (platform name, desktop device, landscape orientation) and
 * reads display scaling from WPF's DPI APIs. Static members need no element, while an instance
 * from ForContext reads the DPI of the element it wraps.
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

        FrameworkElement _context;
        private DeviceEx(FrameworkElement context)
        {
            _context = context;
        }

        public static string RuntimePlatform
        {
            get
            {
                return WPF;
            }
        }

        public static DeviceEx ForContext(FrameworkElement context)
        {
            return new DeviceEx(context);
        }

        public static DeviceType DeviceType
        {
            get
            {
                return DeviceType.Desktop;
            }
        }

        public static DeviceOrientation DeviceOrientation
        {
            get
            {
                return DeviceOrientation.Landscape;
            }
        }

        /// <summary>
        /// PixelsPerDip is 1 at 96 DPI and 1.5 at 144 DPI.
        /// </summary>
        public double ScreenDensity
        {
            get
            {
                return VisualTreeHelper.GetDpi(_context).PixelsPerDip;
            }
        }

        public static double ScreenDensityCommon
        {
            get
            {
                // Falls back to a density of 1, the 96 DPI value, while no main window exists.
                if (Application.Current.MainWindow == null)
                {
                    return 1;
                }
                return VisualTreeHelper.GetDpi(Application.Current.MainWindow).PixelsPerDip;
            }
        }

        public float ScreenPPI
        {
            get
            {
                // PixelsPerInchX is 96 at standard scaling.
                return (float)VisualTreeHelper.GetDpi(_context).PixelsPerInchX;
            }
        }

    }
}
