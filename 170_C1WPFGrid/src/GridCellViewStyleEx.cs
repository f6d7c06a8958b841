/*
 * Extension methods read and write a style's selected-cell brush through
 * GridControlCellView.SelectedBrushProperty.
 */
using C1.WPF.Core;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Grid
{
    internal static class GridCellViewStyleEx
    {
        public static Brush GetSelectedBackground(this Style style)
        {
            // The as cast yields null rather than throwing when the stored value is not a Brush.
            return style.GetValue(GridControlCellView.SelectedBrushProperty) as Brush;
        }

        public static void SetSelectedBackground(this Style style, Brush brush)
        {
            style.AddSetter(GridControlCellView.SelectedBrushProperty, brush, true);
        }
    }
}
