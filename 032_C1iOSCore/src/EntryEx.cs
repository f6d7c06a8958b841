/*
 * Extension methods that expose UITextField text, text color, alignment and selection under shared
 * accessor names. Each one maps directly onto the matching UIKit property or action.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.Core
{
	internal static class EntryEx
	{
		public static string GetText(this UITextField entry)
		{
			return entry.Text;
		}

		public static void SetText(this UITextField entry, string text)
		{
			entry.Text = text;
		}

		public static void SetForegroundColor(this UITextField entry, UIColor color)
		{
			entry.TextColor = color;
		}

		internal static void SetPadding(this UITextField entry, UIEdgeInsets padding)
		{
		}

		public static void SetTextAlignment(this UITextField entry, UITextAlignment textAlignment)
		{
			entry.TextAlignment = textAlignment;
		}

		public static void SelectAll(this UITextField entry)
		{
			// Passes null as the sender to the UIKit SelectAll action.
			entry.SelectAll(null);
		}
	}
}
