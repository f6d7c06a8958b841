/*
 * Extension helpers that set an icon's foreground or stroke brush, treating null as a request to
 * clear the local value instead of storing null.
 */
#nullable enable
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal static class C1IconEx
    {
        public static Brush? GetForeground(this C1Icon icon)
        {
            return icon.Foreground;
        }

        public static void SetForeground(this C1Icon icon, Brush? brush)
        {
            if (brush != null)
            {
                icon.Foreground = brush;
            }
            else
            {
                // ClearValue removes the local value, so the property falls back to its style,
                // inherited or default value.
                icon.ClearValue(Control.ForegroundProperty);
            }
        }

        public static void SetStrokeColor(this C1VectorIcon icon, Brush? brush)
        {
            if (brush != null)
            {
                icon.StrokeBrush = brush;
            }
            else
            {
                icon.ClearValue(C1VectorIcon.StrokeBrushProperty);
            }
        }
    }
}
