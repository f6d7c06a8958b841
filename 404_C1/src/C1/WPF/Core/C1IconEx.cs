/*
 * Extension helpers that read an icon's foreground and set its foreground or its vector stroke
 * brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
    static class C1IconEx
    {
        public static Brush GetForeground(this C1Icon icon)
        {
            return icon.Foreground;
        }

        public static void SetForeground(this C1Icon icon, Brush color)
        {
            // A null brush clears the local value, so a style or inherited value shows again
            // instead of nothing.
            if (color != null) icon.Foreground = color;
            else icon.ClearValue(Control.ForegroundProperty);
        }

        public static void SetStrokeColor(this C1VectorIcon icon, Brush color)
        {
            if (color != null) icon.StrokeBrush = color;
            else icon.ClearValue(C1VectorIcon.StrokeBrushProperty);
        }
    }
}
