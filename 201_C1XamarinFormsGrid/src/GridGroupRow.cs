/*
 * Models a group row in a grouped grid, which sits either above or below its data. Each row is
 * tied to a collection-view group and a nesting Level. Its children are not stored: they are found
 * by walking the grid's rows away from it until a group row at the same or a shallower level
 * appears. The first column shows the group header in an expand/collapse cell, and columns with an
 * aggregate show a value that Tally computes from the non-group child rows. Collapsing raises a
 * changing event that can cancel it, finishes any editing, and surrounds the flag change with
 * row-visibility notifications to the cell factory. When a data item's property changes, the
 * matching aggregate cells are refreshed and the change is forwarded to Parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.CollectionView;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a horizontal <see cref="GridRow"/> that groups a set of contiguous rows together in a <see cref="BrateTra"/>.
    /// </summary>
    public class GridGroupRow : GridRow
    {
        /// <summary>
        /// The collection-view group this row represents. It is null for rows made with the
        /// parameterless constructor; then DataItem falls back to the base value and GetCellValue
        /// returns no group key.
        /// </summary>
        private ICollectionViewGroup<object, object> _group;
        private bool _isCollapsed;
        /// <summary>
        /// Decides which way GetChildrenRows walks, how far back GetChildrenPositions moves the
        /// start, and which way the expand glyph points.
        /// </summary>
        private GridGroupRowPosition _groupRowPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        /// <param name="group">The collection group containing the items in the group.</param>
        /// <param name="index">The index of the <see cref="GridRow"/> in its parent.</param>
        public GridGroupRow(ICollectionViewGroup<object, object> group, int index)
        {
            _group = group;
            // This index is the row's position in its parent, as supplied by the caller. It is not
            // an item index in the collection view.
            DataIndex = index;
        }

        /// <summary>
        /// Gets the object that this <see cref="GridGroupRow"/> is bound to.
        /// </summary>
        public override object DataItem
        {
            get { return _group ?? base.DataItem; }
        }

        /// <summary>
        /// Gets the numeric index of the group that this <see cref="GridGroupRow"/> represents.
        /// </summary>
        public int DataIndex { get; internal set; }

        internal string GroupPath
        {
            get
            {
                // The group description at this row's Level names the property the group is keyed
                // on. If Level is past the last description, the result is null. For example, with
                // descriptions [Country, City], a Level 1 row returns City's path.
                var groupDescriptions = Grid.CollectionView.GetGroupDescriptions();
                return Level < groupDescriptions.Count ? groupDescriptions[Level].GroupPath : null;
            }
        }

        /// <summary>
        /// Gets a value that represents the associated <see cref="GridColumn"/>.
        /// </summary>
        internal GridColumn AssociatedColumn
        {
            get
            {
                // The first column whose Binding equals GroupPath. It is null when no column shows
                // that property or the row has no group.
                return _group != null ? Grid.Columns.FirstOrDefault(c => c.Binding == GroupPath) : null;
            }
        }

        /// <summary>
        /// Gets the string representation of the group's name. 
        /// </summary>
        public string GroupName
        {
            get
            {
                // The column's header is preferred for display; the raw group path is used when no
                // column matches.
                if (AssociatedColumn != null)
                    return AssociatedColumn.ActualHeader;
                return GroupPath;                
            }
        }

        /// <summary>
        /// Gets the string representation of the group data.
        /// </summary>
        public string GroupText
        {
            get
            {
                // For a row with a group, GetCellValue on column 0 returns the group key. That key
                // is formatted like the associated column's values when such a column exists.
                var value = GetCellValue(GridCellType.Cell, Grid.Columns[0]);
                if (AssociatedColumn != null)
                    return AssociatedColumn.GetFormattedString(value);
                else
                    return (value ?? "").ToString();
            }
        }

        /// <summary>
        /// Gets the number of <em>direct</em> descendants of the row group.
        /// </summary>
        public int ItemsCount => GetChildrenRows(includeSubGroups: false).Count();

        /// <summary>
        /// Asks the grid's group header converter for the header text, passing the group, this row
        /// as the parameter, and the current UI culture. A result that is not a string becomes
        /// null.
        /// </summary>
        internal string GroupContent => Grid.ActualGroupHeaderConverter.Convert(_group, typeof(string), this, CultureInfo.CurrentUICulture) as string;
        /// <summary>
        /// Gets or sets a value that determines whether this group is
        /// collapsed (hidden) or expanded (visible).
        /// </summary>
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                // Assigning the current value does nothing, so no collapse events are raised.
                if (_isCollapsed != value)
                {
                    SetCollapsed(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the row group should be above or below the group's data.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get { return _groupRowPosition; }
            set
            {
                if (_groupRowPosition != value)
                {
                    _groupRowPosition = value;
                    // Refreshes this row's cells across every column, from 0 to CellsColumnsCount,
                    // because the expand direction and the set of child rows depend on the
                    // position.
                    Grid?.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
                }
            }
        }

        ///<inheritdoc/>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);

            if (cellType == GridCellType.Cell)
            {
                var hasLines = Grid.ShowVerticalGridLines || Grid.ShowHorizontalGridLines;

                // Left and right borders follow the vertical grid-line setting. Top and bottom
                // borders are drawn whenever either kind of grid line is shown, so the group row
                // stays visibly separated from data rows even when only vertical lines are on.
                cell.BorderThickness = new Thickness(Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, hasLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, hasLines ? Grid.ActualGridLinesWidth : 0);
                cell.SetBackground(Grid.GroupRowBackgroundColor);
            }
        }

        ///<inheritdoc/>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // Column 0 of a Cell holds the expand/collapse cell. Columns without an aggregate get
            // typeof(object), for which CreateCellContent returns null, so they have no content.
            // Aggregate columns get a Label.
            if (cellType == GridCellType.Cell && col.Index == 0)
                return typeof(GridGroupRowCell);
            else if (col.Aggregate == GridAggregate.None)
                return typeof(object);
            else
                return typeof(Label);
        }

        ///<inheritdoc/>
        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellContentType == typeof(GridGroupRowCell))
            {
                var cell = new GridGroupRowCell();
                // ExpandDown is true when the group row sits above its data.
                cell.ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData;
                return cell;
            }
            else if (col.Aggregate == GridAggregate.None)
            {
                return null;
            }
            else
            {
                var label = new Label();
                label.SetMargin(Grid.CellPadding);
                return label;
            }
        }

        ///<inheritdoc/>
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is Label label)
            {
                var val = GetCellValue(cellType, col);
                label.SetText(GetFormattedString(col, val));
                label.SetLineBreakMode(LineBreakModeEx.NoWrap);
                label.SetAlignments(col.HorizontalAlignment, VerticalAlignmentEx.Center);
                label.SetMargin(Grid.CellPadding);
                var color = ColorEx.Cascade(() => Grid.GroupRowTextColor, () => Grid.TextColor);
                label.SetForeground(color);
                label.FontFamily = Grid.GroupRowFontFamily;
                // Font size falls back from GroupRowFontSize to the grid's FontSize, and becomes
                // NaN when neither is finite. Text color likewise cascades from GroupRowTextColor
                // to TextColor.
                label.FontSize = Grid.GroupRowFontSize.IsFinite() ? Grid.GroupRowFontSize : Grid.FontSize.IsFinite() ? Grid.FontSize : double.NaN;
                label.FontAttributes = Grid.GroupRowFontAttributes;
            }
            if (cellContent is GridGroupRowCell groupRowCell)
            {
                groupRowCell.GroupText = GroupContent;
                var color = ColorEx.Cascade(() => Grid.GroupRowTextColor, () => Grid.TextColor);
                groupRowCell.GroupFontSize = Grid.GroupRowFontSize.IsFinite() ? Grid.GroupRowFontSize : Grid.FontSize.IsFinite() ? Grid.FontSize : double.NaN;
                groupRowCell.GroupFontFamily = Grid.GroupRowFontFamily;
                groupRowCell.GroupFontAttributes = Grid.GroupRowFontAttributes;
                groupRowCell.ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData;
                groupRowCell.GroupTextColor = color;
                groupRowCell.IsCollapsed = IsCollapsed;
                // IsCollapsed is copied into the cell before this handler is attached, so setting
                // the cell's state does not call back into this row. The handler is removed in
                // UnbindCellContent.
                groupRowCell.IsCollapsedChanged += OnGroupToggled;
                groupRowCell.GroupExpandedIconTemplate = Grid.GroupExpandedIconTemplate;
                groupRowCell.GroupCollapsedIconTemplate = Grid.GroupCollapsedIconTemplate;

            }
        }

        private string GetFormattedString(GridColumn col, object aggValue)
        {
            // Average, Maximum, Minimum, Range and Sum are in the column's own units, so they use
            // the column's format. Other aggregates, such as Count or variance, are shown with
            // plain ToString; a null value shows as null.
            if (col.Aggregate == GridAggregate.Average || col.Aggregate == GridAggregate.Maximum || col.Aggregate == GridAggregate.Minimum
                        || col.Aggregate == GridAggregate.Range || col.Aggregate == GridAggregate.Sum)
            {
                return col.GetFormattedString(aggValue);
            }
            else if (aggValue == null)
                return null;
            else
                return aggValue.ToString();
        }

        ///<inheritdoc/>
        protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridGroupRowCell groupRow)
            {
                groupRow.IsCollapsedChanged -= OnGroupToggled;
            }
        }

        private void OnGroupToggled(object sender, EventArgs e)
        {
            var content = sender as GridGroupRowCell;
            // Copies the cell's toggled state into IsCollapsed, which runs SetCollapsed only when
            // the state actually differs.
            IsCollapsed = content.IsCollapsed;
        }

        ///<inheritdoc/>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // Readonly row
            return false;
        }

        /// <summary>
        /// Gets an enumerable with all of its children <see cref="GridRow"/> objects, including other <see cref="GridGroupRow"/> and <see cref="GridBoundRow"/> objects.
        /// </summary>
        internal IEnumerable<GridRow> ChildrenRows
        {
            get
            {
                return GetChildrenRows(true);
            }
        }

        /// <summary>
        /// Gets an enumerable of all the child <see cref="GridRow"/> objects within this <see cref="GridGroupRow"/>.
        /// </summary>
        internal IEnumerable<GridRow> GetChildrenRows(bool includeSubGroups = true)
        {
            // Walks forward from this row when the group is above its data, and backward when it
            // is below.
            var above = Grid == null || GroupRowPosition == GridGroupRowPosition.AboveData;
            var i = Index + (above ? 1 : -1);
            while (i >= 0 && i < Grid.Rows.Count)
            {
                var r = Grid.Rows[i];
                if (r is GridGroupRow gr)
                {
                    // The walk stops at the first group row at the same or a shallower level,
                    // which starts a sibling or parent group. Deeper group rows are nested
                    // subgroups and count as children. For example, a level 0 group at row 3 above
                    // rows 4 (data), 5 (level 1 group), 6 (data) and 7 (level 0 group) yields rows
                    // 4, 5 and 6.
                    if (gr.Level <= Level) break; // No longer a child
                }
                // When includeSubGroups is false, only group rows are skipped. Data rows under
                // nested subgroups are still returned, so the example above yields rows 4 and 6.
                if (includeSubGroups || !(r is GridGroupRow))
                    yield return r;
                i += above ? 1 : -1;
            }
        }

        ///<inheritdoc/>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // A cell in a column without an aggregate merges with neighbouring columns that also
            // have none, in both directions. This lets the group header span empty columns up to
            // the nearest aggregate column. For example, with an aggregate only on column 3 of
            // columns 0 to 4, a cell in column 1 grows to cover columns 0 to 2, and column 4 stays
            // on its own.
            if (cellType == GridCellType.Cell && Grid.Columns[range.Column].Aggregate == GridAggregate.None)
            {
                // Merge backwards over columns without aggregates
                while (range.Column > 0 && Grid.Columns[range.Column - 1].Aggregate == GridAggregate.None)
                    range.Column--;
                // Merge forwards over columns without aggregates
                while (range.Column2 < Grid.Columns.Count - 1 && Grid.Columns[range.Column2].Aggregate == GridAggregate.None
                    && Grid.Columns[range.Column2 + 1].Aggregate == GridAggregate.None)
                    range.Column2++;
            }
            return range;
        }

        ///<inheritdoc/>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            // Column 0 shows the group key. Aggregate columns are computed again on every call
            // from the non-group child rows. All other cells return null.
            if (cellType == GridCellType.Cell && column.Index == 0 && _group != null)
                return _group.Group;
            if (column.Aggregate != GridAggregate.None)
            {
                var tally = Tally.GetValue(column, GetChildrenRows(includeSubGroups: false));
                return tally;
            }
            return null;
        }

        ///<inheritdoc/>
        internal override GridLength ActualDefaultHeight
        {
            get
            {
                // The row's own Height takes precedence, and the rows collection's default group
                // size is used when Height is not set.
                return GridLengthEx.Cascade(() => Height, () => Rows.ActualDefaultGroupSize);
            }
        }

        private void SetCollapsed(bool collapsed)
        {
            // A column of -1 covers the whole row. The changing event can cancel the collapse
            // before anything has changed.
            var args = new GridCellRangeEventArgs(true, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanging(args);
            if (args.Cancel) return;

            // Any pending cell edit is finished first. If that is cancelled, the collapse is
            // dropped and no state or events change.
            if (!Grid.FinishEditing(false)) return; // Finishing task was canceled, so collapsing won't happen either

            // Child positions are measured before the flag flips, while the row walk can still
            // find the children.
            GetChildrenPositions(out int count, out int startingRow);

            OnPropertyChanging(nameof(IsCollapsed));
            // The notifier is built with the old collapsed value and the count of rows starting at
            // startingRow. It is passed to both OnRowsChanging and OnRowsChanged, around the flag
            // change, with animation only when Rows.AnimationsEnabled is true.
            var notifier = GridCellFactoryNotifyChange.CreateVisibilityChange(false, startingRow, count, _isCollapsed, Rows.AnimationsEnabled);
            Grid.CellFactory.OnRowsChanging(notifier);
            _isCollapsed = collapsed;
            OnPropertyChanged(nameof(IsCollapsed));
            Grid.ShowGridSelectionMenu(false);
            Grid.CellFactory.OnRowsChanged(notifier);

            var args2 = new GridCellRangeEventArgs(false, GridCellType.Cell, new GridCellRange(Index, -1));
            // The changed event is raised last, after the cell factory has applied the visibility
            // change.
            Grid.OnGroupCollapsedChanged(args2);
        }

        internal void GetChildrenPositions(out int count, out int startingRow)
        {
            var firstRow = ChildrenRows.FirstOrDefault();
            count = ChildrenRows.Count();
            // When the group is below its data, the walk runs backward, so the first child found
            // is the last row of the block; the start is moved back by count − 1. For example, a
            // group row at 10 with three children finds 9 first, so startingRow is 9 − 3 + 1 = 7.
            // With no children, both count and startingRow are 0.
            startingRow = firstRow != null ? GroupRowPosition == GridGroupRowPosition.BelowData ? firstRow.Index - count + 1 : firstRow.Index : 0;

        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsCollapsed))
            {
                // Repaints the first cell, so the expand/collapse cell reflects the new state.
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0));
            }
        }
        internal void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only aggregate columns bound to the changed property are refreshed. Count is left
            // out because Tally counts every row whatever its value, so an edited value cannot
            // change it.
            var columns = Grid.Columns.Where(c => c.Aggregate != GridAggregate.None && c.Aggregate != GridAggregate.Count && c.Binding == e.PropertyName);
            foreach (var col in columns)
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
            // Update parent grouping and aggregations
            Parent?.OnDataItemPropertyChanged(sender, e);
        }
    }

    /// <summary>
    /// Computes one column's aggregate over a set of rows in a single pass, using decimal
    /// arithmetic.
    /// </summary>
    internal static class Tally
    {
        internal static decimal GetValue(GridColumn c, IEnumerable<GridRow> rows)
        {
            var aggregate = c.Aggregate;
            decimal count = 0, val, sum = 0, min = 0, max = 0, sumSqr = 0;
            var useVariance = false;
            var hasValue = false;
            if ((aggregate == GridAggregate.VarPop || aggregate == GridAggregate.StdPop || aggregate == GridAggregate.Var || aggregate == GridAggregate.Std))
                useVariance = true;
            foreach (var r in rows)
            {
                var o = r.GetCellValue(GridCellType.Cell, c);
                // Empty strings count as missing, booleans count as 1 or 0, and DateTime values
                // are ignored. Missing or non-numeric values add nothing to sum, min, max or the
                // sum of squares.
                if (Object.Equals(o, String.Empty)) o = null; // treat empty values as null values
                if (o is bool) o = (bool)o ? 1 : 0;  // convert bool to int
                if (o is DateTime) o = null; // ignore dates
                if (o != null && TryConvertToDecimal(ref o))
                {
                    val = (decimal)o;
                    if (!hasValue)
                    {
                        // min and max start from the first numeric value. If no value is numeric,
                        // Minimum, Maximum and Range all stay 0.
                        min = max = val;
                        hasValue = true;
                    }
                    if (val < min) min = val;
                    if (val > max) max = val;
                    sum += val;
                    if (useVariance)
                        sumSqr += val * val;
                }
                // count goes up for every row, including rows whose value is missing or not
                // numeric, so Average divides by all rows. For example, the values 4, null and 8
                // give sum 12, count 3 and average 4.
                count++;
            }
            var avg = count == 0 ? 0 : sum / count;
            switch (aggregate)
            {
                case GridAggregate.Average:
                    return avg;
                case GridAggregate.Count:
                    return count;
                case GridAggregate.Maximum:
                    return max;
                case GridAggregate.Minimum:
                    return min;
                case GridAggregate.Range:
                    return max - min;
                case GridAggregate.Sum:
                    return sum;
                case GridAggregate.VarPop:
                    // Variance is computed as the mean of the squares minus the square of the
                    // mean; the sample versions scale this by count / (count − 1). For example,
                    // the values 2 and 4 give sumSqr 20 and avg 3, so the population variance is
                    // 20/2 − 9 = 1 and the sample variance is 1 × 2 / 1 = 2. Fewer than two rows
                    // gives 0.
                    return count > 1 ? sumSqr / count - avg * avg : 0;
                case GridAggregate.StdPop:
                    // The square root is taken in double, because decimal has no Sqrt; the result
                    // is cast back to decimal.
                    return count > 1 ? (decimal)Math.Sqrt((double)(sumSqr / count - avg * avg)) : 0;
                case GridAggregate.Var:
                    return count > 1 ? (sumSqr / count - avg * avg) * count / (count - 1) : 0;
                case GridAggregate.Std:
                    return count > 1 ? (decimal)Math.Sqrt((double)((sumSqr / count - avg * avg) * count / (count - 1))) : 0;
            }
            // Any aggregate without a case above, including None, returns 0.
            return 0;
        }
        private static bool TryConvertToDecimal(ref object val)
        {
            if (val is decimal) return true; // no conversion needed
            var t = val.GetType();
            // Types accepted by IsNumeric go through Convert.ToDecimal. Strings count only when
            // decimal.TryParse succeeds with the current culture. Values of any other type are
            // skipped.
            if (t.IsNumeric())
            {
                val = Convert.ToDecimal(val);
                return true;
            }
            if (t == typeof(string) && decimal.TryParse((string)val, out decimal d))
            {
                val = d;
                return true;
            }
            return false;
        }
    }
}
