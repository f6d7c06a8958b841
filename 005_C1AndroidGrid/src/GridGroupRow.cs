using System;
using System.Linq;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using C1.CollectionView;
using System.ComponentModel;
using C1.Android.Core;
using Android.Graphics.Drawables;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a group row that can be added to a <see cref="GridBase"/>
    /// to create a flat or hierarchical grouped view of your data.
    /// </summary>
    public class GridGroupRow : GridRow
    {
        /// <summary>
        /// Source group; null when the row was created with the parameterless constructor.
        /// </summary>
        ICollectionViewGroup<object, object> _group;
        bool _isCollapsed;
        GridGroupRowPosition _groupRowPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        /// <param name="group">The <see cref="ICollectionViewGroup{TGroupKey,TItem}"/> to use as data source.</param>
        /// <param name="index">The index of the group to use as data source.</param>
        public GridGroupRow(ICollectionViewGroup<object, object> group, int index)
        {
            _group = group;
            DataIndex = index;
        }

        #region Object model

        /// <summary>
        /// Gets the data item represented by the row.
        /// </summary>
        public override object DataItem
        {
            get { return _group ?? base.DataItem; }
        }

        /// <summary>
        /// Gets the index of the group data item.
        /// </summary>
        public int DataIndex { get; internal set; }

        /// <summary>
        /// Gets a value that represents the group grouppath.
        /// </summary>
        internal string GroupPath
        {
            get
            {
                var groupDescriptions = this.Grid.CollectionView.GetGroupDescriptions();
                // Level indexes the group descriptions; a level beyond them has no path and yields
                // null.
                if (Level < groupDescriptions.Count)
                    return groupDescriptions[Level].GroupPath;
                return null;
            }
        }

        internal GridColumn AssociatedColumn
        {
            get
            {
                if (_group != null)
                    return Grid.Columns.FirstOrDefault(c => c.Binding == this.GroupPath);
                return null;
            }
        }

        /// <summary>
        /// Gets a text string that represents the group grouppath.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (AssociatedColumn != null)
                    return AssociatedColumn.ActualHeader;
                return GroupPath;
            }
        }

        /// <summary>
        /// Gets the group text.
        /// </summary>
        public string GroupText
        {
            get
            {
                // The group value is shown in the first column, so the value of column 0 is used
                // as the group text.
                var val = GetCellValue(GridCellType.Cell, this.Grid.Columns[0]);
                if (AssociatedColumn != null)
                    return AssociatedColumn.GetFormattedString(val);
                return (val ?? "").ToString();
            }
        }

        /// <summary>
        /// Gets the number of bound items in the <see cref="GridGroupRow"/>.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // Counts only bound rows, not nested group rows, across all levels below this
                // group.
                return GetChildrenRows(false).Count();
            }
        }

        internal string GroupContent
        {
            get
            {
                return this.Grid.ActualGroupHeaderConverter.Convert(_group, typeof(string), this, null) as string;
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates if the group is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set 
            { 
                // Setting the same value does nothing, so no collapsing events are raised.
                if(_isCollapsed != value)
                    SetCollapsed(value);
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates the position of the group header.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get { return _groupRowPosition; }
            set 
            {
                if(_groupRowPosition != value)
                {
                    _groupRowPosition = value;
                    // The end column here is CellsColumnsCount, one past the last index used in
                    // other ranges.
                    Grid?.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
                }
            }
        }
        #endregion Object model

        #region Virtualization code

        /// <summary>
        /// Gets called before a cell is going to be presented.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="col">The column of the cell.</param>
        /// <param name="cell">The cell.</param>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
            if (cellType == GridCellType.Cell)
            {
                // Top and bottom borders appear when either kind of grid line is on, so a group
                // row stays separated from its neighbours even with only vertical lines.
                bool hasGridLines = Grid.ShowVerticalGridLines || Grid.ShowHorizontalGridLines;
                cell.BorderThickness = ThicknessEx.Create(
                    Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, 
                    hasGridLines ? Grid.ActualGridLinesWidth : 0, 
                    Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, 
                    hasGridLines ? Grid.ActualGridLinesWidth : 0);
                cell.SetBackground(Grid.GroupRowBackgroundColor);
            }
        }

        /// <summary>
        /// Gets a value indicating the type of the view to be used to present a cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <returns>Type of content.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // Column 0 shows the header with the toggle; other columns show a label only when they
            // have an aggregate.
            if (cellType == GridCellType.Cell && col.Index == 0)
                return typeof(GridGroupRowCell);
            if(col.Aggregate == GridAggregate.None)
                return typeof(object);
            return typeof(TextView);
        }

        /// <summary>
        /// Creates a new instance of a view to present a cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <param name="cellContentType">Content type as returned by <see cref="GetCellContentType"/>.</param>
        /// <returns>New content instance.</returns>
        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellContentType == typeof(GridGroupRowCell))
            {
                return new GridGroupRowCell(Grid.Context)
                {
                    ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData
                };
            }

            // Columns without an aggregate get no content view; GetMergedRange joins them with
            // their neighbours.
            if (col.Aggregate == GridAggregate.None)
                return null;

            var label = new TextView(Grid.Context);
            label.SetMargin(Grid.CellPadding);
            return label;
        }

        /// <summary>
        /// Gets called when a view is about to be shown.
        /// </summary>
        /// <param name="cellContent">Cell content.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            var textView = cellContent as TextView;
            if (textView != null)
            {
                var val = GetCellValue(cellType, col);
                textView.SetText(GetFormattedString(col, val));
                textView.SetLineBreakMode(LineBreakModeEx.NoWrap);
                textView.SetAlignments(col.HorizontalAlignment, VerticalAlignmentEx.Center);
                textView.SetMargin(Grid.CellPadding);
                var foreground = ColorEx.Cascade(() => Grid.GroupRowTextColor, () => Grid.TextColor);
                textView.SetForeground(foreground);
                textView.Typeface = Grid.GroupRowTypeface ?? Grid.Typeface;
                textView.TextSize = Grid.GroupRowTextSize;
            }

            var groupRow = cellContent as GridGroupRowCell;
            if (groupRow != null)
            {
                groupRow.GroupText = GroupContent;
                var foreground = ColorEx.Cascade(() => Grid.GroupRowTextColor, () => Grid.TextColor);
                groupRow.GroupTypeface = Grid.GroupRowTypeface ?? Grid.Typeface;
                groupRow.GroupTextSize = Grid.GroupRowTextSize;
                groupRow.ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData;
                groupRow.GroupTextColor = foreground;
                groupRow.IsCollapsed = IsCollapsed;
                // Paired with the removal in UnbindCellContent; recycled cells must be unbound
                // before being bound again or the handler would run twice.
                groupRow.IsCollapsedChanged += OnGroupToggled;
                groupRow.GroupExpandedIconTemplate = Grid.GroupExpandedIconTemplate;
                groupRow.GroupCollapsedIconTemplate = Grid.GroupCollapsedIconTemplate;
            }
        }

        /// <summary>
        /// Only aggregates that keep the column's units use its format; Count and the variance and
        /// deviation results fall back to ToString.
        /// </summary>
        private string GetFormattedString(GridColumn col, object aggValue)
        {
            if (col.Aggregate == GridAggregate.Average || col.Aggregate == GridAggregate.Maximum || col.Aggregate == GridAggregate.Minimum || col.Aggregate == GridAggregate.Range || col.Aggregate == GridAggregate.Sum)
                return col.GetFormattedString(aggValue);
            return aggValue?.ToString();
        }

        /// <summary>
        /// Raised when the view is no longer needed.
        /// </summary>
        /// <param name="cellContent">Cell content.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            var groupRow = cellContent as GridGroupRowCell;
            if (groupRow != null)
            {
                groupRow.IsCollapsedChanged -= OnGroupToggled;
            }
        }

        private void OnGroupToggled(object sender, EventArgs e)
        {
            var groupRow = sender as GridGroupRowCell;
            IsCollapsed= groupRow.IsCollapsed;
        }

        #endregion Virtualization code

        #region Tally code
        /// <summary>
        /// Gets a value that indicates whether the cells in this row can be edited.
        /// </summary>
        /// <param name="column">Column.</param>
        /// <returns>true if cells in this column can be edited; otherwise, false.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            return false;
        }

        internal IEnumerable<GridRow> ChildrenRows
        {
            get { return GetChildrenRows(true); }
        }

        /// <summary>
        /// Gets the children rows in all levels.
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<GridRow> GetChildrenRows(bool includeSubGroups = true)
        {
            // Group headers above the data scan downward, headers below scan upward. With no grid
            // attached the scan direction is taken as downward.
            bool above = Grid is null || GroupRowPosition == GridGroupRowPosition.AboveData;
            var startingRow = Index + (above ? 1 : -1);
            for (int i = startingRow; i >= 0 && i < Grid.Rows.Count; i += above ? 1 : -1)
            {
                var row = Grid.Rows[i];
                var gr = row as GridGroupRow;
                // Stops at the next group header of the same or an outer level, which ends this
                // group's span.
                if (gr != null && gr.Level <= Level)
                    yield break;
                else if(includeSubGroups || gr == null)
                    yield return row;
            }
        }

        /// <summary>
        /// Gets a <see cref="GridCellRange"/> that describes how cells are merged.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">Range containing the cell.</param>
        /// <returns>Merged range (or empty).</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // Joins each run of adjacent columns with no aggregate into one merged cell so the
            // group text can span it. Example: with no aggregate on columns 0 to 2 and a Sum on 3,
            // a cell in column 1 merges to columns 0 to 2.
            if (cellType == GridCellType.Cell && Grid.Columns[range.Column].Aggregate == GridAggregate.None)
            {
                while (range.Column > 0 && Grid.Columns[range.Column - 1].Aggregate == GridAggregate.None)
                {
                    range.Column--;
                }
                while (range.Column2 < Grid.Columns.Count - 1 && Grid.Columns[range.Column2].Aggregate == GridAggregate.None &&
                    Grid.Columns[range.Column2 + 1].Aggregate == GridAggregate.None)
                {
                    range.Column2++;
                }
            }
            return range;
        }

        /// <summary>
        /// Gets the cell value.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="column">Column.</param>
        /// <returns>Cell value.</returns>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            // Column 0 holds the group key itself rather than an aggregate.
            if (cellType == GridCellType.Cell && column.Index == 0 && _group != null)
                return _group.Group;
            if (column.Aggregate != GridAggregate.None)
                return Tally.GetValue(column, GetChildrenRows(false));
            return null;
        }

        #endregion Tally code

        /// <summary>
        /// Gets the default height for this row
        /// </summary>
        internal override GridLength ActualDefaultHeight
        {
            get
            {
                return GridLengthEx.Cascade(() => Height, () => Rows.ActualDefaultGroupSize);
            }
        }

        #region IsCollapsed
        /// <summary>
        /// The changing event can cancel the toggle, and an open edit must be committed first; if
        /// FinishEditing fails, nothing changes.
        /// </summary>
        private void SetCollapsed(bool collapsed)
        {
            // Check if the event was cancelled
            var e = new GridCellRangeEventArgs(true, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanging(e);
            if (e.Cancel)
                return;
            // Do Endedit only for changing event is not cancelled.
            if (Grid.FinishEditing())
            {
                int startingRow, count;
                // Positions are taken before the flag flips, while the child rows are still
                // counted in their current layout.
                this.GetChildrenPositions(out count, out startingRow);
                this.OnPropertyChanging("IsCollapsed");
                // The cell factory is told before and after the flag changes so it can animate
                // showing or hiding of the child rows.
                var args = GridCellFactoryNotifyChange.CreateVisibilityChange(false, startingRow, count, _isCollapsed, this.Rows.AnimationsEnabled);
                Grid.CellFactory.OnRowsChanging(args);
                _isCollapsed = collapsed;
                this.OnPropertyChanged("IsCollapsed");
                Grid.ShowGridSelectionMenu(false);
                Grid.CellFactory.OnRowsChanged(args);
                // After group expanded / collapsed
                e = new GridCellRangeEventArgs(false, GridCellType.Cell, new GridCellRange(Index, -1));
                Grid.OnGroupCollapsedChanged(e);
            }
        }

        internal void GetChildrenPositions(out int count, out int startingRow)
        {
            var firstChild = ChildrenRows.FirstOrDefault();
            count = ChildrenRows.Count();
            // For a header below the data, the first child found is the one just above the header,
            // so the span starts count minus one rows earlier. Example: 3 children above a header
            // at index 10 give firstChild 9 and start 7.
            startingRow = firstChild != null ? GroupRowPosition != GridGroupRowPosition.BelowData ? firstChild.Index : firstChild.Index - count + 1 : 0;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Refresh the row
            if (propertyName == "IsCollapsed")
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0));
        }
        #endregion IsCollapsed

        #region DataItem

        /// <summary>
        /// Count does not depend on item values, so only other aggregate columns bound to the
        /// changed property are refreshed; the change is passed on to outer groups.
        /// </summary>
        internal void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var col in Grid.Columns)
            {
                // ignore columns without aggregate or with incompatible aggregate
                if (col.Aggregate != GridAggregate.None && col.Aggregate != GridAggregate.Count)
                    if (col.Binding == e.PropertyName)
                        Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
            }
            Parent?.OnDataItemPropertyChanged(sender, e);
        }

        #endregion
    }

    /// <summary>
    /// Computes column aggregates over a group's bound rows.
    /// </summary>
    static class Tally
    {
        internal static decimal GetValue(GridColumn c, IEnumerable<GridRow> rows)
        {
            GridAggregate aggregate = c.Aggregate;
            // Min and max start at zero, so a group with no numeric value reports 0 for Minimum,
            // Maximum and Range.
            decimal count = 0, total = 0, total2 = 0, min = 0, max = 0;
            bool firstElement = false, hasValue = false;

            // The sum of squares is only kept for the variance and deviation aggregates.
            if (aggregate == GridAggregate.VarPop || aggregate == GridAggregate.StdPop || aggregate == GridAggregate.Var || aggregate == GridAggregate.Std)
                firstElement = true;

            foreach (GridRow item in rows)
            {
                object value = item.GetCellValue(GridCellType.Cell, c);
                // Empty strings and DateTime values are dropped, and booleans count as 1 or 0.
                if (Object.Equals(value, String.Empty))
                    value = null;
                if (value is Boolean)
                    value = (bool)value ? 1 : 0;
                if (value is DateTime)
                    value = null;
                if (value != null && TryConvertToDecimal(ref value))
                {
                    decimal currentValue = (decimal)value;
                    if (!hasValue)
                    {
                        min = max = currentValue;
                        hasValue = true;
                    }
                    if (currentValue < min)
                    {
                        min = currentValue;
                    }
                    if (currentValue > max)
                    {
                        max = currentValue;
                    }
                    total += currentValue;
                    if (firstElement)
                        total2 += currentValue * currentValue;
                }
                // count grows for every row, including those whose value was null or not numeric,
                // so Count and the averages divide by all rows. Min and max are seeded from the
                // first numeric value.
                count++;
            }

            // An empty group gives an average of 0 instead of dividing by zero.
            decimal av = count == 0 ? decimal.Zero : total / count;

            switch (aggregate)
            {
                case GridAggregate.Average:
                    return av;
                case GridAggregate.Count:
                    return count;
                case GridAggregate.Maximum:
                    return max;
                case GridAggregate.Minimum:
                    return min;
                case GridAggregate.Range:
                    return max - min;
                case GridAggregate.Sum:
                    return total;
                case GridAggregate.VarPop:
                    // Population variance is mean of squares minus square of mean. Example: values
                    // 2 and 4 give 10 - 9 = 1.
                    if (count > decimal.One)
                        return (total2 / count) - (av * av);
                    else
                        return 0;
                case GridAggregate.StdPop:
                    if (count > decimal.One)
                        return (decimal)Math.Sqrt((double)((total2 / count) - (av * av)));
                    else
                        return 0;
                case GridAggregate.Var:
                    // Sample variance scales the population value by n/(n-1). Example: values 2
                    // and 4 give 1 * 2 / 1 = 2.
                    if (count > decimal.One)
                        return ((total2 / count) - (av * av)) * count / (count - decimal.One);
                    else
                        return 0;
                case GridAggregate.Std:
                    // StDev = Math.Sqrt(Var)
                    if (count > decimal.One)
                        return (decimal)Math.Sqrt((double)(((total2 / count) - (av * av)) * count / (count - decimal.One)));
                    else
                        return 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Turns a numeric value or a parseable string into a decimal in place; any other value is
        /// left out of the totals.
        /// </summary>
        private static bool TryConvertToDecimal(ref object val)
        {
            if (val is decimal)
                return true;
            Type valType = val.GetType();
            if (valType.IsNumeric())
            {
                val = Convert.ToDecimal(val);
                return true;
            }
            decimal result;
            if (valType == typeof(string) && decimal.TryParse((string)val, out result))
            {
                val = result;
                return true;
            }
            return false;
        }
    }
}
