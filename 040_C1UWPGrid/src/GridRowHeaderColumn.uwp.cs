using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Automation.Peers;
using C1.UWP.Core;
namespace C1.UWP.Grid
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using C1.WPF.Core;
using ProgressRing = System.Windows.Controls.ProgressBar;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Defines a column that displays row headers.
    /// </summary>
    public class GridRowHeaderColumn : GridColumn
    {
        /// <summary>
        /// Width in device-independent pixels applied to every new row header column; it is static,
        /// so changing it affects only columns created afterwards.
        /// </summary>
        private static double DefaultRowHeaderColumnWidth = 38d;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridRowHeaderColumn"/> class.
        /// </summary>
        public GridRowHeaderColumn()
            : base()
        {
            Width = new GridLength(DefaultRowHeaderColumnWidth);
            // Header columns keep a fixed width and position; users can neither resize nor drag
            // them.
            AllowResizing = false;
            AllowDragging = false;
        }

        #region Content management methods

        /// <summary>
        /// Gets the type of the content.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="row">The row.</param>
        /// <returns>The type of the content.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            // Idle and editing rows get a text cell, while Beginning and Finishing get a progress
            // ring, so content type changes as the edit moves through its states.
            if (row.EditingState == GridRowEditingState.Normal || row.EditingState == GridRowEditingState.Editing)
                return typeof(TextBlock);
            return typeof(ProgressRing);
        }

        /// <summary>
        /// Initializes the content of the cell.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="cellContentType">Cell content type.</param>
        /// <param name="row">The row.</param>
        /// <returns>
        /// The cell element.
        /// </returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            // The type passed in is the one GetCellContentType returned, so anything other than
            // TextBlock is treated as a ring.
            if (typeof(TextBlock).Equals(cellContentType))
            {
                TextBlock label = new TextBlock();
                LabelEx.SetMargin(label, Grid.CellPadding);
                return label;
            }
            else
            {
                return new ProgressRing();
            }
        }

        /// <summary>
        /// Binds the cell content.
        /// </summary>
        /// <param name="cellContent">The cell content.</param>
        /// <param name="cellType">The cell type.</param>
        /// <param name="row">The row.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (row.EditingState == GridRowEditingState.Beginning || row.EditingState == GridRowEditingState.Finishing)
            {
                var ring = cellContent as ProgressRing;
                if (ring != null)
                {
#if WINDOWS_UWP
                    ring.IsActive = true;
#else
                    ring.IsIndeterminate = true;
#endif
                }
            }
            else if (row.EditingState == GridRowEditingState.Editing)
            {
                var label = cellContent as TextBlock;
                if (label != null)
                {
                    // On UWP the pencil glyph comes from an icon font and needs that font set;
                    // other platforms use a plain Unicode pencil in the default font.
                    if (DeviceEx.RuntimePlatform == "UWP")
                    {
                        LabelEx.SetText(label, '\uE104'.ToString());
                        LabelEx.SetFont(label, C1Font.Create(null, "Segoe MDL2 Assets", null, null));
                    }
                    else
                    {
                        LabelEx.SetText(label, "✎");
                    }

                    LabelEx.SetAlignments(label, HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
#if WINDOWS_UWP
                    LabelEx.SetForegroundColor(label, Grid.ActualForeground);
#else
                    label.Foreground = Grid.ActualForeground;
#endif
                }
            }
            else
            {
                // Idle rows fall through to the base binding, leaving any edit glyph to be
                // replaced there.
                base.BindCellContent(cellContent, cellType, row);
            }
        }

        /// <summary>
        /// Unbinds the cell content.
        /// </summary>
        /// <param name="cellContent">The cell content.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="row">The row.</param>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            base.UnbindCellContent(cellContent, cellType, row);
            var label = cellContent as TextBlock;
            // The font set for the edit glyph stays on a recycled label, so unbinding resets it
            // with a NaN size and null family.
            if (label != null && DeviceEx.RuntimePlatform == "UWP")
            {
                LabelEx.SetFont(label, C1Font.Create(double.NaN, null, null, null));
            }
        }

        #endregion
    }
}
