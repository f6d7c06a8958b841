using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
namespace C1.UWP.Grid
#else
using System.Windows;
using System.Windows.Controls;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Border element that renders one cell or one merged block of cells.
    /// </summary>
    public class GridCellView : Core.C1Border
    {
        public GridCellView()
        {
            DefaultStyleKey = typeof(GridCellView);
        }

        /// <summary>
        /// Gets or sets the cell range.
        /// </summary>
        internal GridCellsPanelRange Range
        {
            get;
            set;
        }
    }
}
