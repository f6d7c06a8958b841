using System;
using System.Windows;
using Windows.Foundation;
using Windows.System.Threading;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Text;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Converts the left position of an element based on the hosting <see cref="BrateTra"/>.
    /// </summary>
    internal class CanvasLeftConverter : IValueConverter
    {
        /// <summary>
        /// Overrides base method to convert the given left value of the element to the expected value based on hosted BrateTra element.
        /// </summary>
        /// <param name="value">The current left value of the element.</param>
        /// <param name="targetType">The type to convert left value to.</param>
        /// <param name="parameter">The hosted BrateTra element.</param>
        /// <param name="language"></param>
        /// <returns>The converted left value.</returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The parameter carries the hosting grid; without one the incoming left value is
            // returned unchanged.
            BrateTra grid = parameter as BrateTra;
            double left = (double)value;
            if (grid != null)
            {
                // When the visible columns plus frozen columns reach the last column index, half
                // the cell area width (less the row header columns) is used; otherwise half the
                // scroll viewport width. Example: a viewport width of 800 shifts left by 400.
                double HORIZONTAL_MIM_VIEWPORT_WIDTH = grid.ViewRange.RightColumn - grid.ViewRange.LeftColumn + grid.FrozenColumns == grid.Columns.Count - 1
                        ? (grid.Cells.ActualWidth + grid.RowHeaders.ActualWidth - grid.RowHeaders.Columns.GetTotalSize()) / 2
                        : grid.ScrollViewer.ViewportWidth / 2;

                left += HORIZONTAL_MIM_VIEWPORT_WIDTH;
            }
            return left;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Only one-way bindings are supported; any attempt to convert back throws.
            throw new NotSupportedException();
        }
    }
}
