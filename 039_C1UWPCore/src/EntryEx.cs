/*
 * Gives TextBox text, color, padding, alignment and selection named accessors that forward
 * straight to the control.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Media = Windows.UI.Xaml.Media;

namespace C1.UWP.Core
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
        public static void SetForegroundColor(this TextBox entry, Media.Brush color)
        {
            // A null brush is assigned as is; unlike the TextBlock version, this does not clear
            // the local value.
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
        public static void SelectAll(this TextBox entry)
        {
            entry.SelectAll();
        }
    }
}
