/*
 * Extension helpers for icon brushes. Passing null clears the local value rather than storing
 * null, so the property falls back to its styled, inherited or default brush.
 */
using C1.WPF.Core;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
    internal static class C1IconEx
    {
        public static Brush GetForeground(this C1Icon icon)
        {
            return icon.Foreground;
        }
        public static void SetForeground(this C1Icon icon, Brush color)
        {
            // After ClearValue, a later style or theme change can set Foreground again; assigning
            // null would block that.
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
