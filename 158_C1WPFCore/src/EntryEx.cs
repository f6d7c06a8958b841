/*
 * Thin wrappers over WPF TextBox members, each forwarding one text, state or appearance call.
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

        public static void SetForeground(this TextBox entry, Color color)
        {
            // A new SolidColorBrush is created on every call.
            entry.Foreground = new SolidColorBrush(color);
        }

        public static void SetForeground(this TextBox entry, Brush brush)
        {
            // Brush values go through the shared ViewEx helper rather than being assigned here.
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
            // This resolves to TextBox's own SelectAll, because instance methods take precedence
            // over extension methods, so it does not call itself.
            entry.SelectAll();
        }
    }
}
