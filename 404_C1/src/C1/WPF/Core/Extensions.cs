/*
 * Helpers for WPF code: turning a relative URI string into an absolute one, mapping a horizontal
 * alignment to a text alignment, small sequence utilities, and finding the panel that lays out an
 * ItemsControl's items. The types share no state and none calls another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using FontStyle = System.Windows.FontStyle;

#nullable enable

namespace C1.WPF.Core
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Extensions
	{
		public static Uri GetAbsoluteUri(string uriString)
		{
			if (!uriString.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
				!uriString.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				if (uriString.StartsWith("/"))
				{
					// Dropping the leading slash stops a double slash when the string is added
					// after the folder's trailing slash.
					uriString = uriString.Substring(1);
				}

				var sourceUri = BrowserInteropHelper.IsBrowserHosted
					? BrowserInteropHelper.Source
					: new Uri(System.Reflection.Assembly.GetEntryAssembly().Location);

				// The fragment is cut off first, so a '/' inside it can't be taken as the folder
				// boundary.
				var pageUri = sourceUri.AbsoluteUri.Split(new[] { '#' })[0];

				// remove test web page
				var ret = pageUri.LastIndexOf('/');
				// If there is no '/', ret is -1 and the prefix is empty, so the string is left as
				// it was.
				uriString = pageUri.Substring(0, ret + 1) + uriString;
			}

			return new Uri(uriString, UriKind.Absolute);
		}
	}

	class FontStyleEx
	{
		public static FontStyle Normal
		{
			get { return System.Windows.FontStyles.Normal; }
		}

		public static FontStyle Italic
		{
			get { return System.Windows.FontStyles.Italic; }
		}
	}

	static class HorizontalAlignmentEx
	{
		public static HorizontalAlignment Center = HorizontalAlignment.Center;
		public static HorizontalAlignment Right = HorizontalAlignment.Right;
		public static HorizontalAlignment Left = HorizontalAlignment.Left;
		public static HorizontalAlignment Stretch = HorizontalAlignment.Stretch;

		/// <summary>
		/// Stretch maps to Justify; Left and any other value map to Left.
		/// </summary>
		internal static TextAlignment ToTextAlignment(this HorizontalAlignment alignment)
		{
			switch (alignment)
			{
				case HorizontalAlignment.Center:
					return TextAlignment.Center;
				case HorizontalAlignment.Right:
					return TextAlignment.Right;
				case HorizontalAlignment.Stretch:
					return TextAlignment.Justify;
				default:
					return TextAlignment.Left;
			}
		}
	}

	static class IEnumerableEx
	{
		public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
		{
			foreach (var item in enumeration)
			{
				action.Invoke(item);
			}
		}

		public static double MaxOrDefault<T>(this IEnumerable<T> enumeration, Func<T, double> selector)
		{
			// Max throws on an empty sequence, so Any guards it and empty input gives 0. The
			// source is enumerated twice.
			return enumeration.Any() ? enumeration.Max(selector) : 0;
		}

		public static int MaxOrDefault<T>(this IEnumerable<T> enumeration, Func<T, int> selector)
		{
			return enumeration.Any() ? enumeration.Max(selector) : 0;
		}

		/// <summary>
		/// Stops at the first value the collection contains; no values gives false.
		/// </summary>
		public static bool ContainsAny<T>(this ICollection<T> list, params T[] values)
		{
			foreach (var value in values)
			{
				if (list.Contains(value))
				{
					return true;
				}
			}

			return false;
		}
	}

	static class ItemsControlEx
	{
		/// <summary>
		/// Tries the parent of the first item container, then the first child of the template's
		/// ItemsPresenter. Returns null if neither is found.
		/// </summary>
		public static Panel? GetItemsHost(this ItemsControl control, bool useFirstChildContainer = true)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}

			if (useFirstChildContainer)
			{
				// This is null when index 0 has no generated container, for example when there are
				// no items.
				var firstChild = control.ItemContainerGenerator.ContainerFromIndex(0);

				if (firstChild != null)
				{
					return VisualTreeHelper.GetParent(firstChild) as Panel;
				}
			}

			var templateRoot = control
				.GetChildren(true, true)
				.OfType<FrameworkElement>()
				.FirstOrDefault();

			if (templateRoot != null)
			{
				var itemsHostContainer = templateRoot
					.GetChildren(true, true)
					.OfType<ItemsPresenter>()
					.FirstOrDefault();

				if (itemsHostContainer != null && VisualTreeHelper.GetChildrenCount(itemsHostContainer) > 0)
				{
					return VisualTreeHelper.GetChild(itemsHostContainer, 0) as Panel;
				}
			}

			return null;
		}
	}

	// KeyboardEx, KeyboardTypeEx and LabelEx stood here too: their fuller copies (507_C1WPFCore's KeyboardEx.cs,
	// KeyboardTypeEx.cs, LabelEx.cs) are built.
}
