/*
 * Device and screen queries for Android. The platform name is always "Android". The device type
 * comes from the physical diagonal of the screen, and the orientation from the default display's
 * rotation. The density and PPI values are read from the system display metrics.
 */
using Android.Content;
using Android.Hardware.Display;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

namespace C1.Android.Core
{
    internal static class DeviceEx
    {
		public const string iOS = "iOS";
		public const string Android = "Android";
		public const string UWP = "UWP";
		public const string WPF = "WPF";
		public const string BLAZOR = "BLAZOR";

		public static string RuntimePlatform
		{
			get
			{
				return Android;
			}
		}

		public static DeviceType DeviceType
		{
			get
			{
				// Falls back to ThemeEx's stored context while the application context is
				// unavailable.
				var context = global::Android.App.Application.Context ?? ThemeEx.BackupContext;

				if (context != null)
				{
					var metrics = context.Resources.DisplayMetrics;
					// Both divisions are floating point, so sizes keep fractional inches. E.g.
					// 1080x2340 px at 420 dpi gives about 2.57 and 5.57, a diagonal of about 6.1, so Other.
					var widthDpi = (double)metrics.WidthPixels / (int)(metrics.DensityDpi);
					var heightDpi = (double)metrics.HeightPixels / (int)(metrics.DensityDpi);

					// A diagonal under 6 inches counts as a phone.
					return Math.Sqrt(Math.Pow(widthDpi, 2) + Math.Pow(heightDpi, 2)) < 6 ?
						DeviceType.Phone : DeviceType.Other;
                }

				// With no context at all, the device is assumed to be a phone.
				return DeviceType.Phone;
			}
		}

		public static DeviceOrientation DeviceOrientation
		{
			get
			{
				var orientation = global::Android.App.Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Rotation;
				
				// Rotation is measured from the display's natural orientation, so 90 and 270
				// degrees count as landscape.
				return orientation == SurfaceOrientation.Rotation90 || orientation == SurfaceOrientation.Rotation270 ?
					DeviceOrientation.Landscape : DeviceOrientation.Portrait;
			}
		}

		public static double ScreenDensity
		{
			get
			{
				// Density is the scale from dp to pixels, for example 2.625 at 420 dpi, because
				// 420 / 160 = 2.625.
				return global::Android.Content.Res.Resources.System.DisplayMetrics.Density;
			}
		}

		public static float ScreenPPI
		{
			get
			{
				// Xdpi is the number of physical pixels per inch along the screen's X axis.
				return global::Android.Content.Res.Resources.System.DisplayMetrics.Xdpi;
            }
		}
    }
}
