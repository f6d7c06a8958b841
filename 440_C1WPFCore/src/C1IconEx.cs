/*
 * Extension helpers for icon brushes; passing a null brush clears the local value, so the icon
 * goes back to its styled, inherited or default brush rather than holding null.
 */
namespace C1.WPF.Core
{ 
    internal static class C1IconEx
    {
        public static System.Windows.Media.Brush GetForeground(this C1Icon icon)
            => icon.Foreground;
        public static void SetForeground(this C1Icon icon, System.Windows.Media.Brush brush)
        {
            if (brush != null)
                icon.Foreground = brush;
            else
                icon.ClearValue(System.Windows.Controls.Control.ForegroundProperty);
        }

        /// <summary>
        /// Same null rule as SetForeground, applied to the vector icon's stroke brush.
        /// </summary>
        public static void SetStrokeColor(this C1VectorIcon icon, System.Windows.Media.Brush brush)
        {
            if (brush != null)
                icon.StrokeBrush = brush;
            else
                icon.ClearValue(C1VectorIcon.StrokeBrushProperty);
        }
    }
}
