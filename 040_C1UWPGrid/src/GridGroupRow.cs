using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#if WINDOWS_UWP
using C1.CollectionView;
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using CollectionViewGroupOfObjects = C1.CollectionView.ICollectionViewGroup<object, object>;
namespace C1.UWP.Grid
#else
using C1.DataCollection;
using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CollectionViewGroupOfObjects = C1.DataCollection.IDataCollectionGroup<object, object>;
using LineBreakModeEx = C1.WPF.Core.C1LineBreakMode;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Special row that indicates the beginning of a data group.
    /// </summary>
    public class GridGroupRow : GridRow
    {
        /// <summary>
        /// Null for a row made by the parameterless constructor; the members below then fall back
        /// to the base row's data and show no group caption.
        /// </summary>
        private CollectionViewGroupOfObjects _group;
        private bool _isCollapsed;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class for a data group.
        /// </summary>
        /// <param name="group">The data group represented by the row.</param>
        /// <param name="index">Index in underlying DataView.</param>
        public GridGroupRow(CollectionViewGroupOfObjects group, int index)
        {
            _group = group;
            DataIndex = index;
        }

        /// <summary>
        /// Gets underlying data item bound to the <see cref="GridRow"/>.
        /// </summary>
        public override object DataItem
        {
            get
            {
                // Group rows report the group itself as their data item, so converters and
                // templates receive the group rather than a member item.
                return _group ?? base.DataItem;
            }
        }

        /// <summary>
        /// Gets index in underlying DataView.
        /// </summary>
        public int DataIndex { get; internal set; }

        /// <summary>
        /// Gets a value that represents the path of data grouping description of the <see cref="GridGroupRow"/>.
        /// </summary>
        internal string GroupPath
        {
            get
            {
                // Level indexes the group descriptions, so a group row at level 1 reads the second
                // description's path; rows deeper than the description list get null.
                var groupDescriptions = Grid.CollectionView.GetGroupDescriptions();
                if (Level < groupDescriptions.Count)
                {
                    return groupDescriptions[Level].GroupPath;
                }
                return null;
            }
        }

        internal GridColumn AssociatedColumn
        {
            get
            {
                if (_group != null)
                {
                    // Matches by exact binding string, so a column bound to a longer path than the
                    // group path is not found and the group path is shown as the name.
                    return Grid.Columns.FirstOrDefault(c => c.Binding == GroupPath);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a value representing the name of the <see cref="GridGroupRow"/>.
        /// </summary>
        public string GroupName
        {
            get
            {
                var col = AssociatedColumn;
                // Prefers the column's visible header over the raw property path when a column for
                // the grouped property exists.
                return col == null ? GroupPath : col.ActualHeader;
            }
        }

        /// <summary>
        /// Gets a value representing the unformatted text of a group row in first column or <see cref="GroupItem"/> results.
        /// </summary>
        public string GroupText
        {
            get
            {
                // The first column of a group row holds the group key (see GetCellValue), so this
                // is the formatted key, not an aggregate.
                var firstValue = GetCellValue(GridCellType.Cell, Grid.Columns[0]);
                var col = AssociatedColumn;
                return col == null ? (firstValue ?? "").ToString() : AssociatedColumn.GetFormattedString(firstValue);
            }
        }

        /// <summary>
        /// Gets the number of level 1 children row (excluding subgroups) belonging to the <see cref="GridGroupRow"/>.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // Subgroup rows are skipped, but all rows between this header and the next header
                // of the same or higher level are counted, including rows nested inside subgroups.
                return GetChildrenRows(false).Count();
            }
        }

        internal string GroupContent
        {
            get
            {
                return Grid.ActualGroupHeaderConverter.Convert(_group, typeof(string), this, null) as string;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="GridGroupRow"/> is
        /// collapsed or not. Default value for this property is <c>false</c>, meaning all
        /// <see cref="GridGroupRow"/> are expanded by default.
        /// </summary>
        public bool IsCollapsed
        {
            get
            {
                return _isCollapsed;
            }
            set
            {
                // Setting the same value is a no-op, so no collapse events are raised and no rows
                // are relaid.
                if (_isCollapsed != value)
                {
                    SetCollapsed(value);
                }
            }
        }

        /// <summary>
        /// Generated content of the <see cref="GridCellView"/> based on value of
        /// the "Style", "ImageBinding" and "ImageAlign" property.
        /// </summary>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
            if (cellType == GridCellType.Cell)
            {
                // Falls back to the column header background when no group row background is set,
                // so group rows look like headers by default.
                cell.Background = Grid.GroupRowBackground ?? Grid.ColumnHeaderBackground;
                // Only right and bottom grid lines are drawn, so adjacent cells do not double the
                // line width.
                cell.BorderThickness = ThicknessEx.Create(0, 0, Grid.ActualGridLinesWidth, Grid.ActualGridLinesWidth);
            }
        }

        /// <summary>
        /// Returns content type for a cell for element virtualization. Row will reuse
        /// content only with the same type. This method is called for each content request.
        /// </summary>
        /// <returns>Type of element returned from <see cref="GridRow.CreateCellContent"/>.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // Column 0 always gets the expand/collapse cell, even when that column has an
            // aggregate.
            if (cellType == GridCellType.Cell && col.Index == 0)
            {
                return typeof(GridGroupRowCell);
            }
            // Non-aggregate cells get a distinct content type so they are never reused as
            // aggregate text blocks; CreateCellContent returns no element for them.
            if (col.Aggregate == GridAggregate.None)
            {
                return typeof(object);
            }

            return typeof(TextBlock);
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
            if (cellContentType == typeof(GridGroupRowCell))
            {
                // The expander glyph points down when members sit below the header and up when the
                // header sits below its members.
                return new GridGroupRowCell()
                {
                    ExpandDown = Grid.GroupRowPosition == GridGroupRowPosition.AboveData
                };
            }

            if (col.Aggregate == GridAggregate.None)
            {
                // Empty cells merge into one span through GetMergedRange, so no element is needed.
                return null;
            }

            var tb = new TextBlock();
            tb.SetMargin(Grid.CellPadding);
            return tb;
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
            if (tb != null)
            {
                var value = GetCellValue(cellType, col);
                tb.SetText(GetFormattedString(col, value));
                tb.SetLineBreakMode(LineBreakModeEx.NoWrap);
                tb.SetAlignments(col.HorizontalAlignment, VerticalAlignmentEx.Center);
                tb.SetMargin(Grid.CellPadding);

                // A default-colored group row foreground means unset, so the grid's foreground is
                // used instead.
                var foreground = !Grid.GroupRowForeground.IsDefaultColor() ? Grid.GroupRowForeground : Grid.Foreground;
                tb.SetForegroundColor(foreground);
                tb.FontFamily = Grid.FontFamily;
                // A non-finite grid font size is passed as NaN so the text block keeps its own
                // default size.
                tb.FontSize = Grid.FontSize.IsFinite() ? Grid.FontSize : double.NaN;
                tb.FontWeight = Grid.FontWeight;
                tb.FontStyle = Grid.FontStyle;
            }

            var content = cellContent as GridGroupRowCell;
            if (content != null)
            {                
                content.GroupText = GroupContent;
                var foreground = !Grid.GroupRowForeground.IsDefaultColor() ? Grid.GroupRowForeground : Grid.Foreground;
                content.GroupTextColor = foreground;
                content.IsCollapsed = IsCollapsed;
                // Paired with the removal in UnbindCellContent; a reused cell left subscribed
                // would toggle the wrong group row.
                content.IsCollapsedChanged += OnGroupToggled;
            }
        }

        /// <summary>
        /// Only value aggregates take the column format; Count and the variance/deviation
        /// aggregates would otherwise be shown in, for example, a currency or date format that does
        /// not fit them.
        /// </summary>
        private string GetFormattedString(GridColumn col, object aggValue)
        {
            // return col.Format aggregate value only for numeric aggregates
            // and simple converters for Count and None
            if (col.Aggregate == GridAggregate.Average ||
                col.Aggregate == GridAggregate.Maximum ||
                col.Aggregate == GridAggregate.Minimum ||
                col.Aggregate == GridAggregate.Range ||
                col.Aggregate == GridAggregate.Sum)
            {
                return col.GetFormattedString(aggValue);
            }
            else
            {
                if (aggValue == null)
                {
                    return null;
                }
                return aggValue.ToString();
            }
        }

        /// <summary>
        /// Prepares the cell content for future reuse by performing any required cleanup.
        /// </summary>
        /// <param name="cellContent">Content of <see cref="GridCellView"/>.</param>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="col">Column object.</param>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var content = cellContent as GridGroupRowCell;
            if (content != null)
            {
                content.IsCollapsedChanged -= OnGroupToggled;
            }
        }

        private void OnGroupToggled(object sender, EventArgs e)
        {
            var currentGroup = sender as GridGroupRowCell;
            // The setter ignores equal values, so echoing back a state that already matches raises
            // nothing.
            IsCollapsed = currentGroup.IsCollapsed;
        }

        /// <summary>
        /// Gets a value determining whether the cell in the <see cref="GridColumn"/>
        /// can be edited.
        /// </summary>
        /// <param name="column">Target <see cref="GridColumn"/>.</param>
        /// <returns>True if the column is not read-only, otherwise false.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // Group rows are never editable, whatever the column's read-only setting.
            return false;
        }

        internal IEnumerable<GridRow> ChildrenRows
        {
            get
            {
                return GetChildrenRows();
            }
        }

        internal IEnumerable<GridRow> GetChildrenRows(bool includeSubGroups = true)
        {
            // With no grid attached, the walk assumes members follow the header; with headers
            // below data it walks upward.
            var down = Grid == null || Grid.GroupRowPosition == GridGroupRowPosition.AboveData;
            for (var i = Index + (down ? 1 : -1); i >= 0 && i < Grid.Rows.Count; i += (down ? 1 : -1))
            {
                var currentRow = Grid.Rows[i];
                var gr = currentRow as GridGroupRow;
                // Stops at the next header of the same or shallower level, which ends this group;
                // deeper headers are nested subgroups.
                if (gr != null && gr.Level <= Level)
                {
                    yield break;
                }

                if (!includeSubGroups && gr != null)
                {
                    continue;
                }

                yield return currentRow;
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
            // Runs of adjacent non-aggregate columns merge into one cell so the group caption can
            // span them; aggregate columns stay separate.
            if (cellType == GridCellType.Cell && Grid.Columns[range.Column].Aggregate == GridAggregate.None)
            {
                while (range.Column > 0 && Grid.Columns[range.Column - 1].Aggregate == GridAggregate.None)
                {
                    range.Column--;
                }
                // Column2 grows only while both the current and next columns have no aggregate, so
                // the span never takes in an aggregate column.
                while (range.Column2 < Grid.Columns.Count - 1 &&
                    Grid.Columns[range.Column2].Aggregate == GridAggregate.None &&
                    Grid.Columns[range.Column2 + 1].Aggregate == GridAggregate.None)
                {
                    range.Column2++;
                }
            }
            return range;
        }

        /// <summary>
        /// Gets a value from <see cref="GridRow.DataItem"/> according to
        /// the <see cref="GridCellType"/> and <see cref="GridColumn"/>.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/>, the default value is
        /// <see cref="GridCellType.Cell"/>.</param>
        /// <param name="column"><see cref="GridColumn"/> object.</param>
        /// <exception cref="InvalidOperationException">The column is bound to a data property.</exception>
        /// <returns>The cell's value.</returns>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            if (cellType == GridCellType.Cell &&
                column.Index == 0 &&
                _group != null)
            {
                // Column 0 shows the group key itself, ahead of any aggregate set on that column.
                return _group.Group;
            }

            if (column.Aggregate != GridAggregate.None)
            {
                // Aggregates cover only the member data rows, skipping subgroup headers so their
                // totals are not counted twice.
                return Tally.GetValue(column, GetChildrenRows(false));                
            }

            return base.GetCellValue(cellType, column);
        }

        internal override GridLength ActualDefaultHeight
        {
            get
            {
                // An explicit row height wins; otherwise the grid-wide default group row size
                // applies.
                return Height ?? Rows.ActualDefaultGroupSize;
            }
        }

        private void SetCollapsed(bool collapsed)
        {
            var args = new GridCellRangeEventArgs(true, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanging(args);

            // A cancelled event or an edit that cannot be committed leaves the collapsed state
            // unchanged, and the "changed" event is not raised.
            if (args.Cancel || !Grid.FinishEditing(false)) { return; }
            int startRow, count;

            // Positions are taken before the flag changes so the same member rows are hidden or
            // shown.
            GetChildrenPositions(out count, out startRow);
            _isCollapsed = collapsed;
            OnPropertyChanged(nameof(IsCollapsed));
            Grid.AfterChangingRowsVisibility(false, startRow, count, !this._isCollapsed);

            var argsDone = new GridCellRangeEventArgs(false, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanged(argsDone);
        }

        internal void GetChildrenPositions(out int count, out int startingRow)
        {
            var firstChild = ChildrenRows.FirstOrDefault();
            count = ChildrenRows.Count();
            // With headers below data the members lie above, so the first child found is the
            // nearest one and the block starts count - 1 rows earlier; for example a header at row
            // 10 with 3 children starts at row 7.
            startingRow = firstChild == null ? 0 : Grid.GroupRowPosition != GridGroupRowPosition.BelowData ? firstChild.Index : (firstChild.Index - count + 1);
        }

        /// <summary>
        /// Notifies an element that a property, whose name is given, has been changed and not been coerced.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsCollapsed))
            {
                // Redraws only column 0, where the expander glyph lives.
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0));
            }
        }

        internal void OnDataItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            foreach (GridColumn c in Grid.Columns)
            {
                // Count is skipped because editing a value does not change how many rows there
                // are.
                if (c.Aggregate != GridAggregate.None && c.Aggregate != GridAggregate.Count && c.Binding == e.PropertyName)
                {
                    Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, c.Index));
                }
            }
            var parent = Parent;
            if (parent != null)
            {
                // Passes the change up so each enclosing group's totals are refreshed too.
                parent.OnDataItemPropertyChanged(sender, e);
            }
        }
    }
}
