/*
 * Extension methods that map text entry calls onto Android EditText. They get and set text, color,
 * padding and alignment.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace C1.Android.Core
{
    internal static class EntryEx
    {
		public static string GetText(this EditText entry)
		{
			return entry.Text;
		}

		public static void SetText(this EditText entry, string text)
		{
			entry.Text = text;
		}

		public static void SetForeground(this EditText entry, global::Android.Graphics.Color? color)
		{
			// The color must not be null, because casting a null nullable color throws.
			entry.SetTextColor((global::Android.Graphics.Color)color);
		}
    
		internal static void SetPadding(this EditText entry, C1Thickness padding)
		{
			// The padding is relative, so Left and Right act as start and end and swap in
			// right-to-left layouts. Fractional values are truncated.
			entry.SetPaddingRelative((int)(padding.Left), (int)(padding.Top), (int)(padding.Right), (int)(padding.Bottom));
        }

		public static void SetTextAlignment(this EditText entry, TextAlignment textAlignment)
		{
			entry.TextAlignment = textAlignment;
		}

		public static void SelectAll(this EditText entry)
		{
		}
    }
}
