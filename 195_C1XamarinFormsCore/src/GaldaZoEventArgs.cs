/*
 * Wraps a platform-native pointer event object and exposes its pointer type, handled flag,
 * modifier keys and position to shared Xamarin.Forms code. Apart from the native object and the
 * pointer type read at construction, nothing is stored. The platform-aware members branch on
 * Device.RuntimePlatform, load the matching platform type by assembly-qualified name, and read or
 * write the native member through reflection. Those names embed this assembly's own version, so
 * the platform assemblies must carry exactly the same version. Outside iOS, Android and "UWP",
 * these members fall back to false, Touch or an empty Point.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
	public class GaldaZoEventArgs : EventArgs
	{
		// device-dependent pointer threshold in pixels
		const double MOUSE_THRESHOLD = 3;
		const double PEN_THRESHOLD = 6;
		const double TOUCH_THRESHOLD = 12;


		/// <summary>
		/// Being internal, the constructor is reached from this assembly, for example through the
		/// C1TappedEventArgs base call. The pointer type is resolved once here and cached, while
		/// Handled, IsShiftPressed and IsCtrlPressed query the native object on every access.
		/// </summary>
		internal GaldaZoEventArgs(object originalArgs)
		{
			OriginalEventArgs = originalArgs;
			PointerDeviceType = GetPointerType(originalArgs);
		}

		public object OriginalEventArgs { get; private set; }

		/// <summary>
		/// There is no backing field: reads and writes go straight to the native object's Handled
		/// property, so a change made here is seen by platform code holding the same native args.
		/// </summary>
		public bool Handled
		{
			get { return GetIsHandled(OriginalEventArgs); }
			set { SetIsHandled(OriginalEventArgs, value); }
		}

		public C1PointerDeviceType PointerDeviceType { get; private set; }

		/// <summary>
		/// Passes the wrapped native args to the static overload; a null relativeTo reaches the
		/// native GetPosition as a null view.
		/// </summary>
		public Point GetPosition(View relativeTo)
		{
			return GetPosition(OriginalEventArgs, relativeTo);
		}


		public bool IsShiftPressed
		{
			get
			{
				var assembly = typeof(GaldaZoEventArgs).GetTypeInfo().Assembly;
				if (Device.RuntimePlatform == Device.iOS)
				{
#pragma warning disable 618
					Type t = Type.GetType("C1.iOS.Core.GaldaZoEventArgs, C1.iOS.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
					var pi = t.GetTypeInfo().GetDeclaredProperty("IsShiftPressed");
#pragma warning restore 618
					// GetValue needs OriginalEventArgs to be an instance of the resolved type, and
					// the result is unboxed directly to bool.
					return (bool)pi.GetValue(OriginalEventArgs);
				}
				if (Device.RuntimePlatform == Device.Android)
				{
#pragma warning disable 618
					Type t = Type.GetType("C1.Android.Core.GaldaZoEventArgs, C1.Android.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
					var pi = t.GetTypeInfo().GetDeclaredProperty("IsShiftPressed");
#pragma warning restore 618
					return (bool)pi.GetValue(OriginalEventArgs);
				}
				if (Device.RuntimePlatform == "UWP")
				{
#pragma warning disable 618
					Type t = Type.GetType("C1.UWP.Core.GaldaZoEventArgs, C1.UWP.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
					var pi = t.GetTypeInfo().GetDeclaredProperty("IsShiftPressed");
#pragma warning restore 618
					return (bool)pi.GetValue(OriginalEventArgs);
				}
				return false;

			}
		}

		public bool IsCtrlPressed
		{
			get
			{
				// Same lookup scheme as IsShiftPressed, reading the native IsCtrlPressed property
				// instead.
				var assembly = typeof(GaldaZoEventArgs).GetTypeInfo().Assembly;
				if (Device.RuntimePlatform == Device.iOS)
				{
#pragma warning disable 618
					Type t = Type.GetType("C1.iOS.Core.GaldaZoEventArgs, C1.iOS.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
					var pi = t.GetTypeInfo().GetDeclaredProperty("IsCtrlPressed");
#pragma warning restore 618
					return (bool)pi.GetValue(OriginalEventArgs);
				}
				if (Device.RuntimePlatform == Device.Android)
				{
#pragma warning disable 618
					Type t = Type.GetType("C1.Android.Core.GaldaZoEventArgs, C1.Android.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
					var pi = t.GetTypeInfo().GetDeclaredProperty("IsCtrlPressed");
#pragma warning restore 618
					return (bool)pi.GetValue(OriginalEventArgs);
				}
				if (Device.RuntimePlatform == "UWP")
				{
#pragma warning disable 618
					Type t = Type.GetType("C1.UWP.Core.GaldaZoEventArgs, C1.UWP.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
					var pi = t.GetTypeInfo().GetDeclaredProperty("IsCtrlPressed");
#pragma warning restore 618
					return (bool)pi.GetValue(OriginalEventArgs);
				}
				return false;
      }
		}

		// platform specific members
		public static Point GetPosition(object args, View relativeTo)
		{
			// Each platform branch takes four reflective steps. It finds the native args type and
			// its GetPosition overload that takes the native view type, then gets the renderer for
			// relativeTo through the Forms Platform class's static GetRenderer. It calls
			// GetPosition on args with that renderer and converts the native point into a Forms
			// Point with the platform XPoint.FromNative.
			var assembly = typeof(GaldaZoEventArgs).GetTypeInfo().Assembly;
			if (Device.RuntimePlatform == Device.iOS)
			{
#pragma warning disable 618
				Type t1 = Type.GetType("C1.iOS.Core.GaldaZoEventArgs, C1.iOS.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				Type t2 = Type.GetType("Xamarin.Forms.Platform.iOS.Platform, Xamarin.Forms.Platform.iOS");
				Type t3 = Type.GetType("UIKit.UIView, Xamarin.iOS, Version=0.0.0.0, Culture=neutral, PublicKeyToken=84e04ff9cfb79065");
				// GetRuntimeMethod matches by parameter types, so t3 must resolve; the renderer
				// obtained below is then passed in that native view parameter.
				var miGetPosition = t1.GetRuntimeMethod("GetPosition", new Type[] { t3 });
#pragma warning restore 618
				var miGetRenderer = t2.GetTypeInfo().GetDeclaredMethod("GetRenderer");
				// A null relativeTo skips the renderer lookup, and null is passed to the native
				// method.
				var renderer = relativeTo != null ? miGetRenderer.Invoke(null, new object[] { relativeTo }) : null;
				var nativePos = miGetPosition.Invoke(args, new object[] { renderer });
#pragma warning disable 618
				Type t = Type.GetType("C1.Xamarin.Forms.Core.Platform.iOS.XPoint, C1.Xamarin.Forms.Core.Platform.iOS, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var miConvert = t.GetTypeInfo().GetDeclaredMethod("FromNative");
				// FromNative is static, hence the null target; its boxed result is unboxed
				// straight to Point.
				return (Point)miConvert.Invoke(null, new object[] { nativePos });
#pragma warning restore 618
			}
			if (Device.RuntimePlatform == Device.Android)
			{
#pragma warning disable 618
				Type t1 = Type.GetType("C1.Android.Core.GaldaZoEventArgs, C1.Android.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				Type t2 = Type.GetType("Xamarin.Forms.Platform.Android.Platform, Xamarin.Forms.Platform.Android");
				Type t3 = Type.GetType("Android.Views.View, Mono.Android, Version=0.0.0.0, Culture=neutral, PublicKeyToken=84e04ff9cfb79065");
				var miGetPosition = t1.GetRuntimeMethod("GetPosition", new Type[] { t3 });
#pragma warning restore 618
				var miGetRenderer = t2.GetTypeInfo().GetDeclaredMethod("GetRenderer");
				var renderer = relativeTo != null ? miGetRenderer.Invoke(null, new object[] { relativeTo }) : null;
				var nativePos = miGetPosition.Invoke(args, new object[] { renderer });
#pragma warning disable 618
				Type t = Type.GetType("C1.Xamarin.Forms.Core.Platform.Android.XPoint, C1.Xamarin.Forms.Core.Platform.Android, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var miConvert = t.GetTypeInfo().GetDeclaredMethod("FromNative");
				return (Point)miConvert.Invoke(null, new object[] { nativePos });
#pragma warning restore 618
			}
			if (Device.RuntimePlatform == "UWP")
			{
#pragma warning disable 618
				Type t1 = Type.GetType("C1.UWP.Core.GaldaZoEventArgs, C1.UWP.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				Type t2 = Type.GetType("Xamarin.Forms.Platform.UWP.Platform, Xamarin.Forms.Platform.UAP");
				Type t3 = Type.GetType("Windows.UI.Xaml.UIElement, Windows, Version=255.255.255.255, Culture=neutral, PublicKeyToken=null, ContentType=WindowsRuntime");
				var miGetPosition = t1.GetRuntimeMethod("GetPosition", new Type[] { t3 });
#pragma warning restore 618
				var miGetRenderer = t2.GetTypeInfo().GetDeclaredMethod("GetRenderer");
				var renderer = relativeTo != null ? miGetRenderer.Invoke(null, new object[] { relativeTo }) : null;
				var nativePos = miGetPosition.Invoke(args, new object[] { renderer });
#pragma warning disable 618
				Type t = Type.GetType("C1.Xamarin.Forms.Core.Platform.UWP.XPoint, C1.Xamarin.Forms.Core.Platform.UWP, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var miConvert = t.GetTypeInfo().GetDeclaredMethod("FromNative");
				return (Point)miConvert.Invoke(null, new object[] { nativePos });
#pragma warning restore 618
			}
			// Unrecognised platforms get Point(0,0).
			return new Point();
		}

    /// <summary>
    /// The constructor calls this. A missing platform assembly or a version mismatch therefore
    /// makes creating any GaldaZoEventArgs throw.
    /// </summary>
    public static C1PointerDeviceType GetPointerType(object originalArgs)
    {
			// Reads the native PointerDeviceType value, whose type belongs to the platform, and
			// maps it with the platform XPointerDeviceType.FromNative before unboxing to
			// C1PointerDeviceType.
			var assembly = typeof(GaldaZoEventArgs).GetTypeInfo().Assembly;
			if (Device.RuntimePlatform == Device.iOS)
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.iOS.Core.GaldaZoEventArgs, C1.iOS.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("PointerDeviceType");
#pragma warning restore 618
				// GetValue runs on originalArgs, so the constructor argument must be an instance
				// of the platform args type; null or any other object makes reflection throw.
				var nativeType = pi.GetValue(originalArgs);
#pragma warning disable 618
				Type t2 = Type.GetType("C1.Xamarin.Forms.Core.Platform.iOS.XPointerDeviceType, C1.Xamarin.Forms.Core.Platform.iOS, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var miConvert = t2.GetTypeInfo().GetDeclaredMethod("FromNative");
#pragma warning restore 618
				return (C1PointerDeviceType)miConvert.Invoke(null, new object[] { nativeType });
			}
			if (Device.RuntimePlatform == Device.Android)
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.Android.Core.GaldaZoEventArgs, C1.Android.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("PointerDeviceType");
#pragma warning restore 618
				var nativeType = pi.GetValue(originalArgs);
#pragma warning disable 618
				Type t2 = Type.GetType("C1.Xamarin.Forms.Core.Platform.Android.XPointerDeviceType, C1.Xamarin.Forms.Core.Platform.Android, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var miConvert = t2.GetTypeInfo().GetDeclaredMethod("FromNative");
#pragma warning restore 618
				return (C1PointerDeviceType)miConvert.Invoke(null, new object[] { nativeType });
			}
			if (Device.RuntimePlatform == "UWP")
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.UWP.Core.GaldaZoEventArgs, C1.UWP.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("PointerDeviceType");
#pragma warning restore 618
				var nativeType = pi.GetValue(originalArgs);
#pragma warning disable 618
				Type t2 = Type.GetType("C1.Xamarin.Forms.Core.Platform.UWP.XPointerDeviceType, C1.Xamarin.Forms.Core.Platform.UWP, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var miConvert = t2.GetTypeInfo().GetDeclaredMethod("FromNative");
#pragma warning restore 618
				return (C1PointerDeviceType)miConvert.Invoke(null, new object[] { nativeType });
			}
			// Other platforms fall back to Touch, which GetDefaultThreshold maps to the widest
			// threshold, 12.
			return C1PointerDeviceType.Touch;
    }

		public static bool GetIsHandled(object e)
		{
			// Static form of the Handled getter that works on a native args object without
			// wrapping it; outside the three platforms it reports false.
			var assembly = typeof(GaldaZoEventArgs).GetTypeInfo().Assembly;
			if (Device.RuntimePlatform == Device.iOS)
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.iOS.Core.GaldaZoEventArgs, C1.iOS.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("Handled");
#pragma warning restore 618
				return (bool)pi.GetValue(e);
			}
			if (Device.RuntimePlatform == Device.Android)
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.Android.Core.GaldaZoEventArgs, C1.Android.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("Handled");
#pragma warning restore 618
				return (bool)pi.GetValue(e);
			}
			if (Device.RuntimePlatform == "UWP")
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.UWP.Core.GaldaZoEventArgs, C1.UWP.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("Handled");
#pragma warning restore 618
				return (bool)pi.GetValue(e);
			}
			return false;
		}

		internal static Point GetDeltaTranslation(object e)
		{
			return new Point();
		}

		internal static Point GetDeltaScale(object e)
		{
			throw new InvalidOperationException();
		}

		internal static Point GetCumulativeScale(object e)
		{
			throw new InvalidOperationException();
		}

		public static void SetIsHandled(object e, bool handled)
		{
			// Mirror of GetIsHandled. On an unrecognised platform the call does nothing, so a
			// later GetIsHandled still returns false.
			var assembly = typeof(GaldaZoEventArgs).GetTypeInfo().Assembly;
			if (Device.RuntimePlatform == Device.iOS)
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.iOS.Core.GaldaZoEventArgs, C1.iOS.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("Handled");
#pragma warning restore 618
				pi.SetValue(e, handled);
				return;
			}
			if (Device.RuntimePlatform == Device.Android)
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.Android.Core.GaldaZoEventArgs, C1.Android.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("Handled");
#pragma warning restore 618
				pi.SetValue(e, handled);
				return;
			}
			if (Device.RuntimePlatform == "UWP")
			{
#pragma warning disable 618
				Type t = Type.GetType("C1.UWP.Core.GaldaZoEventArgs, C1.UWP.Core, Version=" + assembly.GetName().Version.ToString() + ", Culture=neutral, PublicKeyToken=null");
				var pi = t.GetTypeInfo().GetDeclaredProperty("Handled");
#pragma warning restore 618
				pi.SetValue(e, handled);
			}
		}

		internal static Point GetVelocity(object e)
		{
			return new Point();
		}

		internal static bool GetIsInertial(object e)
		{
			return false;
		}

		// get platform-dependent pointer threshold value
		internal static double GetDefaultThreshold(C1PointerDeviceType deviceType)
		{
			// Maps Mouse to 3, Pen to 6 and Touch to 12. A value outside the named members, such
			// as (C1PointerDeviceType)7, falls past the switch and gets the mouse value.
			switch (deviceType)
			{
				case C1PointerDeviceType.Mouse:
					return MOUSE_THRESHOLD;
				case C1PointerDeviceType.Touch:
					return TOUCH_THRESHOLD;
				case C1PointerDeviceType.Pen:
					return PEN_THRESHOLD;
			}
			return MOUSE_THRESHOLD;
		}

		internal static bool IsRightButtonDown(object e)
		{
			return false;
		}

		internal static bool GetIsBarrelButtonDown(object e)
		{
			return false;
		}
	}
}
