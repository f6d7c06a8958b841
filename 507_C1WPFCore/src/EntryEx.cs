/*
 * Wraps WPF TextBox members for text, read-only state, foreground, padding, alignment and
 * selection; most calls go straight to the TextBox property or method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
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

        public static void SetIsReadOnly(this TextBox entry, bool isReadOnly)
        {
            entry.IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// Builds a new SolidColorBrush on each call instead of changing the current brush, so a
        /// brush shared with other controls is left as it was.
        /// </summary>
        public static void SetForeground(this TextBox entry, Color color)
        {
            entry.Foreground = new SolidColorBrush(color);
        }

        public static void SetForeground(this TextBox entry, Brush brush)
        {
            // The brush overload hands off to ViewEx.SetForeground instead of setting Foreground
            // here.
            ViewEx.SetForeground(entry, brush);
        }

        internal static void SetPadding(this TextBox entry, Thickness padding)
        {
            entry.Padding = padding;
        }

        public static void SetTextAlignment(this TextBox entry, TextAlignment textAlignment)
        {
            entry.TextAlignment = textAlignment;
        }

        public static void SelectAll(this TextBox entry)
        {
            entry.SelectAll();
        }
    }
}
