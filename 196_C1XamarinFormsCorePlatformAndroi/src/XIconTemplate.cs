using System;

using Android.Graphics;
using Xamarin.Forms.Platform.Android;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	internal static class XIconTemplate
	{
		/// <summary>
		/// Returns null for a null template. Otherwise the factory builds a fresh native icon on
		/// each call and returns null when CreateIcon returns null.
		/// </summary>
		public static C1.Android.Core.C1IconTemplate ToNative(this C1IconTemplate iconTemplate)
		{
			//Note: We create a new native element each time the factory function is called beacause the SourceIcon will be attached
			//to the element as a visual child, so using a property would not be the right choice since XElement properties
			//can be only attached to 1 native element
			return iconTemplate == null ? null : new global::C1.Android.Core.C1IconTemplate(() =>
			{
				C1Icon xIcon = iconTemplate.CreateIcon();

				return xIcon == null ? null : xIcon.ToNative();
			});
		}

		/// <summary>
		/// Symbol icons are tested first. Any icon type not listed here throws
		/// NotImplementedException.
		/// </summary>
		public static C1.Android.Core.C1Icon ToNative(this C1Icon icon)
		{
			if (icon is C1SymbolIcon symbolIcon)
			{
				return symbolIcon.ToNative();
			}

			else if (icon is C1FontIcon fontIcon)
			{
				return new C1FontIconWrapper(fontIcon);
			}
			else if (icon is C1PolygonIcon polygonIcon)
			{
				return new C1PolygonIconWrapper(polygonIcon);
			}
			else if (icon is C1BitmapIcon bitmapIcon)
			{
				return new C1BitmapIconWrapper(bitmapIcon);
			}
			else if (icon is C1PathIcon pathIcon)
			{
				return new C1PathIconWrapper(pathIcon);
			}
			else if (icon is C1CompositeIcon compositeIcon)
			{
				return new C1CompositeIconWrapper(compositeIcon);
			}

			throw new NotImplementedException();
		}

		/// <summary>
		/// Looks up a static property on the native template type whose name equals the symbol's
		/// enum name. A symbol with no matching property fails at the GetValue call.
		/// </summary>
		public static C1.Android.Core.C1Icon ToNative(this C1SymbolIcon icon)
		{
			//We cannot create natively a C1SymbolIcon since it requires a Xamarin.Forms.Application.Current.Resources resource dictionary to get the path coordinates, so if Xamarin.Forms is not initialized we cannot get those resources, so we use C1.Android symbol icons generated at compile time
			return ((global::C1.Android.Core.C1IconTemplate)typeof(global::C1.Android.Core.C1IconTemplate).GetProperty(icon.Symbol.ToString()).GetValue(null, null)).CreateIcon();
		}

		//Workaround for image generation with a font icon
		internal static string ToNativeFontFamily(string familyName)
		{
			return familyName;
		}
	}
}
