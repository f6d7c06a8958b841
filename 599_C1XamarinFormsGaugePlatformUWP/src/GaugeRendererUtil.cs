/*
 * Converts Xamarin.Forms gauge types to their UWP counterparts. Ranges and animations are
 * converted by building a new native object and copying all properties into it, and the same copy
 * methods later apply a single changed property when given its name. Show-text modes and linear
 * directions are mapped member by member, each with a fallback for values no case matches.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using C1.UWP.Gauge;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1.UWP.Core;

namespace C1.Xamarin.Forms.Gauge.Platform.UWP
{
#pragma warning disable CS1591, CS1573, CS1571, CS1570
	internal static class RangeExtensions
	{
		public static C1.UWP.Gauge.GaugeRange ToNative(this GaugeRange gaugeRange)
		{
			C1.UWP.Gauge.GaugeRange nativeRange = new C1.UWP.Gauge.GaugeRange();
			// A null property name makes RangePropertyChanged copy all eight properties into the
			// new range.
			nativeRange.RangePropertyChanged(gaugeRange, null);
			return nativeRange;
		}

		/// <summary>
		/// With null every property is copied; otherwise only the one whose name equals
		/// propertyName, e.g. "Max" sets just range.Max. A name that matches none of the eight
		/// checks leaves the range unchanged.
		/// </summary>
		public static void RangePropertyChanged(this C1.UWP.Gauge.GaugeRange range, GaugeRange gaugeRange, string propertyName)
		{
			if (propertyName == null || propertyName == nameof(gaugeRange.BorderColor))
			{
				range.BorderColor = gaugeRange.BorderColor.ToNative();
			}
			if (propertyName == null || propertyName == nameof(gaugeRange.BorderWidth))
			{
				range.BorderWidth = gaugeRange.BorderWidth;
			}
			if (propertyName == null || propertyName == nameof(gaugeRange.Color))
			{
				range.Color = gaugeRange.Color.ToNative();
			}
			if (propertyName == null || propertyName == nameof(gaugeRange.Max))
			{
				range.Max = gaugeRange.Max;
			}
			if (propertyName == null || propertyName == nameof(gaugeRange.Min))
			{
				range.Min = gaugeRange.Min;
			}
			if (propertyName == null || propertyName == nameof(gaugeRange.Name))
			{
				range.Name = gaugeRange.Name;
			}
			if (propertyName == null || propertyName == nameof(gaugeRange.Thickness))
			{
				range.Thickness = gaugeRange.Thickness;
			}
			if (propertyName == null || propertyName == nameof(gaugeRange.BorderDashes))
			{
				range.BorderDashes = gaugeRange.BorderDashes;
			}
		}
	}

	static class C1FontExtensions
	{
		/// <summary>
		/// This only passes the font on to the core ToNative conversion under the name ToPlatform.
		/// </summary>
		public static C1.UWP.Core.C1Font ToPlatform(this Xamarin.Forms.Core.C1Font font)
		{
			return font.ToNative();
		}
	}

	static class AnimationExtensions
	{
		public static C1.UWP.Core.C1Animation ToNative(this Xamarin.Forms.Core.C1Animation animation)
		{
			var nativeAnimation = new C1.UWP.Core.C1Animation();
			// Null copies StartDelay, Duration and Easing together, as with ranges.
			nativeAnimation.AnimationPropertyChanged(animation, null);
			return nativeAnimation;
		}

		/// <summary>
		/// propertyName is compared with nameof the Forms property, so only the three listed names
		/// take effect.
		/// </summary>
		public static void AnimationPropertyChanged(this C1.UWP.Core.C1Animation nativeAnimation, Xamarin.Forms.Core.C1Animation animation, string propertyName)
		{
			if (propertyName == null || propertyName == nameof(animation.StartDelay))
			{
				nativeAnimation.StartDelay = animation.StartDelay;
			}
			if (propertyName == null || propertyName == nameof(animation.Duration))
			{
				nativeAnimation.Duration = animation.Duration;
			}
			if (propertyName == null || propertyName == nameof(animation.Easing))
			{
				// Easing is converted to its native form, not assigned directly.
				nativeAnimation.Easing = animation.Easing.ToNative();
			}
		}
	}

	static class C1GaugeShowTextExtensions
	{
		public static C1.UWP.Gauge.GaugeShowText ToNative(this GaugeShowText showText)
		{
			// None is the starting value, so an input matching none of the four cases returns
			// None.
			C1.UWP.Gauge.GaugeShowText native = C1.UWP.Gauge.GaugeShowText.None;
			switch (showText)
			{
				case GaugeShowText.All:
					native = C1.UWP.Gauge.GaugeShowText.All;
					break;
				case GaugeShowText.None:
					native = C1.UWP.Gauge.GaugeShowText.None;
					break;
				case GaugeShowText.Value:
					native = C1.UWP.Gauge.GaugeShowText.Value;
					break;
				case GaugeShowText.MinMax:
					native = C1.UWP.Gauge.GaugeShowText.MinMax;
					break;
			}
			return native;
		}
	}

	static class C1LinearGaugeDirectionExtensions
	{
		public static C1.UWP.Gauge.LinearGaugeDirection ToNative(this LinearGaugeDirection direction)
		{
			// Up is returned for any direction that matches none of the four cases.
			C1.UWP.Gauge.LinearGaugeDirection nativeDirection = C1.UWP.Gauge.LinearGaugeDirection.Up;
			switch (direction)
			{
				case LinearGaugeDirection.Left:
					nativeDirection = C1.UWP.Gauge.LinearGaugeDirection.Left;
					break;
				case LinearGaugeDirection.Right:
					nativeDirection = C1.UWP.Gauge.LinearGaugeDirection.Right;
					break;
				case LinearGaugeDirection.Up:
					nativeDirection = C1.UWP.Gauge.LinearGaugeDirection.Up;
					break;
				case LinearGaugeDirection.Down:
					nativeDirection = C1.UWP.Gauge.LinearGaugeDirection.Down;
					break;
			}

			return nativeDirection;
		}

	}
	#pragma warning restore CS1591,CS1573,CS1571,CS1570
}
