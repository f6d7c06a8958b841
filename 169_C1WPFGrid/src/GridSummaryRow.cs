using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.Menu;
using C1.WPF.GridControl;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a row that provides column summary features.
    /// </summary>
    public class GridSummaryRow : GridRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridSummaryRow"/> class.
        /// </summary>
        public GridSummaryRow() : this(null)
        {
        }

        private GridColumnOptionsMenuVisibility _optionsMenuVisibility;

        #region send notification
        private string _separator = ", ";

        private bool _showIcon = true;

        /// <summary>
        /// Gets or sets the separator.
        /// </summary>
        /// <value>
        /// The separator string.
        /// </value>
        public string Separator
        {
            get { return _separator; }
            set
            {
                if (_separator != value)
                {
                    _separator = value;
                    // Separator changes only the summary text, so data cells alone are refreshed.
                    Refresh(GridRowColType.Cell);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show icon.
        /// </summary>
        public bool ShowIcon
        {
            get
            {
                return _showIcon;
            }
            set
            {
                if (_showIcon != value)
                {
                    _showIcon = value;
                    // The icon lives in the row header, so only the header is refreshed.
                    Refresh(GridRowColType.Header);
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility of aggregate function menu.
        /// </summary>
        public GridColumnOptionsMenuVisibility OptionsMenuVisibility
        {
            get
            {
                return _optionsMenuVisibility;
            }
            set
            {
                if (_optionsMenuVisibility != value)
                {
                    _optionsMenuVisibility = value;
                    // Menu visibility decides whether cells are TextBlocks or GridSummaryCells, so
                    // the cells must be rebuilt.
                    Refresh(GridRowColType.Cell);
                }
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GridSummaryRow"/> class.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        public GridSummaryRow(object dataItem = null) : base(dataItem)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridSummaryRow"/> class.
        /// </summary>
        /// <param name="collection">The collection which provide assess to data item according to <paramref name="dataIndex"/>.</param>
        /// <param name="dataIndex">The row index in data collection.</param>
        public GridSummaryRow(C1.DataCollection.IDataCollection<object> collection, int dataIndex) : base(collection, dataIndex)
        {
        }

        #region properties & events

        /// <summary>
        /// Gets the rows before which this row should be bound.
        /// </summary>
        protected internal virtual IEnumerable<GridRow> BoundRows
        {
            get
            {
                // The summary covers every other data row at the same Level in the whole grid.
                // With no such rows, the aggregates receive an empty sequence.
                return Grid.Rows.Where(r => r != this && r.IsDataRow() && r.Level == this.Level);
            }
        }
        #endregion
        #region implementation

        /// <inheritdoc/>
        protected override void OnAttached()
        {
            // Any change to the rows, or to a row's DataItem, can change the aggregates, so both
            // events redraw the cells. These handlers are removed in OnDetached while Grid is
            // still reachable.
            Grid.Rows.CollectionChanged += OnRowsCollectionChanged;
            Grid.Rows.ItemPropertyChanged += OnDataItemPropertyChanged;

            base.OnAttached();
        }

        /// <inheritdoc/>
        protected override void OnDetached()
        {
            // The base runs first and Grid is used afterwards, so the base detach must not clear
            // Grid.
            base.OnDetached();

            Grid.Rows.CollectionChanged -= OnRowsCollectionChanged;
            Grid.Rows.ItemPropertyChanged -= OnDataItemPropertyChanged;
        }

        /// <inheritdoc/>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // Cells that show a summary are computed, so they are read-only whatever the base
            // allows.
            return !HasSummary(column) && base.AllowEditing(column);
        }

        /// <inheritdoc/>
        private void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a replaced DataItem triggers a refresh here; changes to other properties raised
            // through ItemPropertyChanged do not.
            if (e.PropertyName == "DataItem")
            {
                Refresh(GridRowColType.Cell);
            }
        }

        /// <inheritdoc/>
        private void OnRowsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh(GridRowColType.Cell);
        }

        /// <summary>
        /// Determines whether the column has summary.
        /// </summary>
        /// <param name="col">The column.</param>
        /// <returns>
        ///   <c>true</c> if [has summary] [the specified col]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool HasSummary(GridColumn col)
        {
            return col.AggregateFunctions.Count > 0;
        }

        /// <summary>
        /// Gets the type of the cell content.
        /// </summary>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="col">The column.</param>
        /// <returns>
        /// The type of cell content.
        /// </returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // b is true when the options menu is collapsed. A collapsed menu leaves a plain
            // TextBlock for columns that have summaries. With the menu visible, every data cell
            // becomes a GridSummaryCell, even with no function yet, so the user can add the first
            // one.
            bool b = true;
            b = OptionsMenuVisibility == GridColumnOptionsMenuVisibility.Collapsed;
            if (cellType.GetColumnType() == GridRowColType.Header)
            {
                if (ShowIcon)
                    return Grid?.SummaryIconTemplate;
            }
            if (cellType.GetColumnType() == GridRowColType.Cell)
            {
                if (HasSummary(col) || !b)
                {
                    if (b)
                        return typeof(TextBlock);
                    else
                        return typeof(GridSummaryCell);
                }
            }
            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates the content of the cell.
        /// </summary>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="col">The column.</param>
        /// <param name="cellContentType">Type of the cell content.</param>
        /// <returns>
        /// The cell content.
        /// </returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellContentType as System.Type == typeof(GridSummaryCell))
            {
                return new GridSummaryCell();
            }
            // This compares by reference, and it matches only because GetCellContentType returned
            // this same template object for header cells.
            if (cellContentType == Grid?.SummaryIconTemplate)
            {
                var i = Grid?.SummaryIconTemplate.CreateContent<C1Icon>();
                i.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
                return i;
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds the content of the cell.
        /// </summary>
        /// <param name="cellContent">Content of the cell.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="col">The column.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridSummaryCell sCell)
            {
                var sText = GetCellText(cellType, col);
                var sTitlePadding = Grid.CellPadding;
                var sOVisi = OptionsMenuVisibility;

                sCell.Column = col;
                sCell.Title = sText;
                sCell.TitlePadding = sTitlePadding;
                sCell.OptionsMenuVisibility = sOVisi;
                // This subscription is paired with the unsubscription in UnbindCellContent.
                // Without it, a recycled cell would invoke the handler once more for each bind.
                sCell.IsOptionsDropDownOpenChanged += OnOptionsDropDownOpenChanged;
            }
            else if (cellContent is TextBlock tb)
            {
                var text = GetCellText(cellType, col);

                tb.Text = text;
                tb.SetLineBreakMode(LineBreakModeEx.WordWrap);
                tb.SetAlignments(col.HorizontalAlignment, VerticalAlignmentEx.Stretch);
                tb.SetMargin(Grid.CellPadding);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Unbinds the content of the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="col">The column.</param>
        protected internal override void UnbindCellContent(FrameworkElement cell, GridCellType cellType, GridColumn col)
        {
            if (cell is GridSummaryCell sCell)
            {
                sCell.Column = null;
                sCell.IsOptionsDropDownOpenChanged -= OnOptionsDropDownOpenChanged;
            }
            else if (cell is TextBlock tb)
            {
                // Restores the default wrapping, because the TextBlock may be reused by a row that
                // expects NoWrap.
                tb.SetLineBreakMode(LineBreakModeEx.NoWrap);
            }
            else
            {
                base.UnbindCellContent(cell, cellType, col);
            }
        }

        /// <summary>
        /// Gets the cell text.
        /// </summary>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="column">The column.</param>
        /// <returns>
        /// The text of cell.
        /// </returns>
        protected internal override string GetCellText(GridCellType cellType, GridColumn column)
        {
            if (cellType.GetColumnType() == GridRowColType.Cell && HasSummary(column))
            {
                // Each function gives its own text, joined by Separator. For example, Sum and
                // Count give "150, 3" with the default ", ".
                return string.Join(Separator, column.AggregateFunctions
                        .Select(f => f.GetText(column, BoundRows)));
            }

            return base.GetCellText(cellType, column);
        }

        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            if (cellType.GetColumnType() == GridRowColType.Cell)
            {
                if (HasSummary(column))
                {
                    // One function yields its value directly. Several yield a List in the same
                    // order as AggregateFunctions, so callers must handle both shapes.
                    if (column.AggregateFunctions.Count == 1)
                    {
                        return column.AggregateFunctions[0].GetValue(column, BoundRows);
                    }
                    else
                    {
                        return column.AggregateFunctions
                            .Select(f => f.GetValue(column, BoundRows)).ToList();
                    }
                }
            }
            return base.GetCellValue(cellType, column);
        }
        #endregion

        /// <summary>
        /// Runs each time the drop-down open state changes, open or close alike, and replaces the
        /// cell's menu with a new one. The menu lists every public static GridAggregateFunction
        /// property of GridAggregateFunction, found by reflection, so a function is offered once it
        /// is exposed that way.
        /// </summary>
        private void OnOptionsDropDownOpenChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            var cell = sender as GridSummaryCell;
            var col = cell.Column;
            var popup = new C1MenuList();

            foreach (GridAggregateFunction function in typeof(GridAggregateFunction).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Select(p => p.GetValue(null)).OfType<GridAggregateFunction>())
            {
                // Non-numeric functions are always offered. Numeric ones are offered only when the
                // column's data type is numeric and it has no DataMap, because a mapped column
                // shows display values rather than the raw numbers.
                if (!function.IsNumeric || (col.DataType.IsNumeric() && col.DataMap == null))
                {
                    var item = new C1MenuItem()
                    {
                        Header = function.Aggregate,
                        IsCheckable = true,
                        IsChecked = col.AggregateFunctions.Contains(function),
                    };
                    // IsCheckable has already toggled IsChecked when Click fires, so the new state
                    // decides whether the function is added or removed. Setting this collection is
                    // expected to make the row refresh, since the row itself does not refresh
                    // here.
                    item.Click += (s, args) =>
                    {
                        if (item.IsChecked)
                            col.AggregateFunctions.Add(function);
                        else
                            col.AggregateFunctions.Remove(function);
                        // Closing the drop-down raises the open-changed event again, which
                        // rebuilds the menu from the updated AggregateFunctions.
                        cell.IsOptionsDropDownOpen = false;
                    };
                    popup.Items.Add(item);
                }
            }
            cell.OptionsDropDownContent = popup;
        }
    }
}
