using System;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents row which is used for adding new items to the data source in inline editing mode.
    /// </summary>
    public class GridNewRow : GridRow
    {
        /// <summary>
        /// Null until SetDataItem is called, unlike GridRow's DataItem, which creates a dictionary
        /// on first read.
        /// </summary>
        private object _dataItem;
        private string _placeholder;

        internal GridNewRow()
        {
        }

        /// <summary>
        /// Gets the data item bound to <see cref="GridNewRow"/>.
        /// </summary>
        public override object DataItem
        {
            get
            {
                return _dataItem;
            }
        }

        /// <summary>
        /// Gets or sets the placeholder text for the new row.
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
        /// Prepares the cell applying styles.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="cell"><see cref="GridCellView"/></param>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
            if (cellType == GridCellType.Cell &&
                !(ColorEx.IsDefaultColor(Grid.NewRowBackgroundColor)))
            {
                cell.BackgroundColor = Grid.NewRowBackgroundColor;
            }
        }

        /// <summary>
        /// Gets the content type of the cell content.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <returns>Type of the cell.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                // The placeholder label is shown only while a placeholder is set and the row is
                // not being edited or finished; otherwise the column's normal content is used.
                if (String.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.GetCellContentType(cellType, col);
                }
                else
                {
                    return typeof(C1Label);
                }
            }
            else if(cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.None)
            {
                return typeof(C1Label);
            }
            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates a cell content based on the cell type, column definition and the cell content type.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="cellContentType">Type of the cell.</param>
        /// <returns>
        /// Cell content that represents a cell in the view.
        /// </returns>
        protected internal override UIView CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                // Must match the choice in GetCellContentType, or the created content will not be
                // what binding expects.
                if (String.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.CreateCellContent(cellType, col, cellContentType);
                }
                else
                {
                    return new C1Label();
                }
            }
            else if(cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.None)
            {
                return new C1Label();
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds the cell content to the data item of the row, based on the information provided by the cell type
        /// and the column definition.
        /// </summary>
        /// <param name="cellContent">Content of the cell.</param>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        protected internal override void BindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
        {
            var label = cellContent as C1Label;

            if(cellType == GridCellType.Cell)
            {
                if (String.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    base.BindCellContent(cellContent, cellType, col);
                }
                else
                {
                    // Label is assumed non-null here because content was created as a C1Label for
                    // this same state.
                    label.SetText(Placeholder ?? "");
                    label.SetFont(C1Font.Create(isItalic: true));
                    label.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
                    label.SetForegroundColor(Grid.ActualForeground);
                    label.SetMargin(Grid.CellPadding);
                }
            }
            else if(cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.None)
            {
                if (label != null)
                {
                    // UWP shows a glyph from the Segoe MDL2 Assets font; other platforms show an
                    // asterisk.
                    if (DeviceEx.RuntimePlatform == "UWP")
                    {
                        label.SetText(((char)0xEA38).ToString());
                        label.SetFont(C1Font.Create(fontFamily: "Segoe MDL2 Assets"));
                    }
                    else
                    {
                        label.SetText("*"); 
                    }
                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    label.SetForegroundColor(Grid.ActualForeground);
                    label.SetMargin(ThicknessEx.Create(0));
                }
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }

            if(label != null && cellType == GridCellType.Cell)
            {
                // Applied after the branches above, so the new-row text colour, or the grid text
                // colour when unset, overrides the placeholder colour set earlier.
                var textColor = !ColorEx.IsDefaultColor(Grid.NewRowTextColor) ? Grid.NewRowTextColor : Grid.TextColor;
                label.SetForegroundColor(textColor);
            }
        }

        /// <summary>
        /// Gets the whole span of range for current new row.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="range">Range of the merged cells.</param>
        /// <returns>Range of the current row.</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            if(cellType == GridCellType.Cell && !String.IsNullOrWhiteSpace(Placeholder))
            {
                // The placeholder spans all columns only before editing is under way; once editing
                // begins each column gets its own editor.
                if (EditingState == GridRowEditingState.None || EditingState == GridRowEditingState.Beginning)
                {
                    return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
                }
            }

            return base.GetMergedRange(cellType, range);
        }

        /// <summary>
        /// Defines whether the <see cref="GridCell"/> can be editable or not.
        /// </summary>
        /// <param name="column"/>
        /// <returns></returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // The new row ignores its own IsReadOnly, but a read-only column stays read-only.
            return column.AllowEditing(this);
        }

        internal void SetDataItem(object dataItem)
        {
            _dataItem = dataItem;
        }
    }
}
