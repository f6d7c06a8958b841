using System;
#if WINDOWS_UWP
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
namespace C1.UWP.Grid
#else
using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Special row in the end of data that is used for new item creation.
    /// </summary>
    public class GridNewRow : GridRow
    {
        private object _dataItem;
        private string _placeholder;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridNewRow"/> class.
        /// </summary>
        internal GridNewRow()
        {
        }

        /// <summary>
        /// Gets underlying data item bound to the <see cref="GridRow"/>.
        /// </summary>
        public override object DataItem
        {
            get
            {
                return _dataItem;
            }
        }

        /// <summary>
        /// Gets or sets the placeholder text that is shown grayed at the Grid's new row cells until editing starts.
        /// </summary>
        public string Placeholder
        {
            get
            {
                return _placeholder;
            }
            set
            {
                _placeholder = value;
            }
        }

        /// <summary>
        /// Generated content of the <see cref="GridCellView"/> based on value of
        /// the "Style", "ImageBinding" and "ImageAlign" property.
        /// </summary>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
            if (cellType == GridCellType.Cell && !Grid.NewRowBackground.IsDefaultColor())
            {
                cell.Background = Grid.NewRowBackground;
            }
        }

        /// <summary>
        /// Returns content type for a cell for element virtualization. Row will reuse
        /// content only with the same type. This method is called for each content request.
        /// </summary>
        /// <returns>Type of element returned from <see cref="GridRow.CreateCellContent"/>.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                // The placeholder text replaces the normal editors only while no edit is under
                // way; the same test is repeated in CreateCellContent and BindCellContent, and
                // they must stay in step.
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.GetCellContentType(cellType, col);
                }
                return typeof(TextBlock);
            }

            // Outside editing, the row header shows an edit glyph instead of its usual content.
            if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                return typeof(TextBlock);
            }

            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates content for the cell.
        /// </summary>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="col">Column index.</param>
        /// <param name="cellContentType">This parameter is obsolete. Value from <see cref="GetCellContentType"/> should be used to create a proper element.</param>
        /// <returns>Generated content.</returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.CreateCellContent(cellType, col, cellContentType);
                }
                return new TextBlock();
            }

            if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                return new TextBlock();
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds the cell content (created in <see cref="CreateCellContent"/>)
        /// with data from corresponding <see cref="GridCellView"/>.
        /// </summary>
        /// <param name="cellContent">Content of <see cref="GridCellView"/>.</param>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="col">Column object.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var tb = cellContent as TextBlock;
            if (cellType == GridCellType.Cell)
            {
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    base.BindCellContent(cellContent, cellType, col);
                }
                else
                {
                    // Shown in italics to set the placeholder apart from real values.
                    tb.SetText(Placeholder ?? "");
                    tb.SetFont(C1Font.Create(null, null, null, true));
                    tb.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
                    tb.SetForegroundColor(Grid.ActualForeground);
                    tb.SetMargin(Grid.CellPadding);
                }
            }
            else if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                if (tb != null)
                {
                    // editing icon
                    if (DeviceEx.RuntimePlatform == "UWP")
                    {
                        // A Segoe MDL2 Assets glyph; other platforms get a plain asterisk instead.
                        tb.SetText("\xEA38"); // editing symbol
                        tb.SetFont(C1Font.Create(null, "Segoe MDL2 Assets", null, null));
                    }
                    else
                    {
                        tb.SetText("*");
                    }
                    tb.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    tb.SetForegroundColor(Grid.ActualForeground);
                    tb.SetMargin(ThicknessEx.Create(0));
                }
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }

            if (tb != null && cellType == GridCellType.Cell)
            {
                // Applied after the branches above, so the new row foreground overrides the color
                // set for the placeholder.
                var foreground = !Grid.NewRowForeground.IsDefaultColor() ? Grid.NewRowForeground : Grid.Foreground;
                tb.SetForegroundColor(foreground);
            }
        }

        /// <summary>
        /// Expands a given cell range to include all cells merged starting with a cell in the row and column.
        /// </summary>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="range"><see cref="GridCellRange"/> object.</param>
        /// <returns><see cref="GridCellRange"/> containing merged cells.</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.Cell && !string.IsNullOrWhiteSpace(Placeholder))
            {
                // The whole row is one merged cell only before editing starts, so the placeholder
                // reads across all columns; once editing the cells split back into columns.
                if (EditingState == GridRowEditingState.Normal || EditingState == GridRowEditingState.Beginning)
                {
                    return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
                }
            }
            return base.GetMergedRange(cellType, range);
        }

        /// <summary>
        /// Gets a value determining whether the cell in the <see cref="GridColumn"/>
        /// can be edited.
        /// </summary>
        /// <param name="column">Target <see cref="GridColumn"/>.</param>
        /// <returns>True if the column is not read-only, otherwise false.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // The new row ignores its own IsReadOnly, but a read-only column stays read-only.
            return column.AllowEditing(this);
        }

        /// <summary>
        /// Set by the grid for the item being added; DataItem stays null until then.
        /// </summary>
        internal void SetDataItem(object dataItem)
        {
            _dataItem = dataItem;
        }
    }
}
