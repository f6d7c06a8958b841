/*
 * Wraps TextBox members as extension methods, so callers read and set text, foreground, padding,
 * alignment and selection through method calls. Each method simply forwards to the matching
 * TextBox property or method.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace C1.WPF.Core
{
	/// <summary>
	/// EntryEx allows you to give you advanced control over <see cref="TextBox"/> controls.
	/// </summary>
	internal static class EntryEx
	{
		public static string GetText(this TextBox entry)
		{
			return entry.Text;
		}
		public static void SetText(this TextBox entry, string text)
		{
			entry.Text = text;
		}

		public static void SetForeground(this TextBox entry, Brush color)
		{
			entry.Foreground = color;
		}

		internal static void SetPadding(this TextBox entry, Thickness padding)
		{
			entry.Padding = padding;
		}

		public static void SetTextAlignment(this TextBox entry, TextAlignment textAlignment)
		{
			entry.TextAlignment = textAlignment;
		}

		/// <summary>
		/// Selects the whole current text; on an empty box there is nothing to select.
		/// </summary>
		public static void SelectAll(this TextBox entry)
		{
			entry.SelectAll();
		}
	}
}
