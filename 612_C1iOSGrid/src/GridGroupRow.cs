using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.CollectionView;
using C1.iOS.Core;

using UIKit;
namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents group row
    /// </summary>
    public class GridGroupRow : GridRow
    {
        /// <summary>
        /// Null for rows made with the parameterless constructor; DataItem then falls back to the
        /// base dictionary and column 0 shows no group key.
        /// </summary>
        private ICollectionViewGroup<object, object> _group;
        private bool _isCollapsed;

        /// <summary>
        /// Initializes a new instance of <see cref="GridGroupRow"/>.
        /// </summary>
        public GridGroupRow()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="GridGroupRow"/> with a collection view group.
        /// </summary>
        /// <param name="group">
        /// Group object which provides information about group.
        /// </param>
        /// <param name="index">
        /// Specifies the <see cref="GridRow"/> index in the parent <see cref="GridRowCollection"/>.
        /// </param>
        public GridGroupRow(ICollectionViewGroup<object, object> group, int index)
        {
            _group = group;
            DataIndex = index;
        }

        /// <summary>
        /// Gets the data item bound to <see cref="GridGroupRow"/>.
        /// </summary>
        public override object DataItem
        {
            get
            {
                // A group row built with a group exposes the group object itself, not a per-row
                // dictionary.
                return _group ?? base.DataItem;
            }
        }

        /// <summary>
        /// Specifies the <see cref="GridGroupRow"/> index in the DataSource.
        /// </summary>
        public int DataIndex
        {
            get;
            internal set;
        }

        internal string GroupPath
        {
            get
            {
                // Level indexes the group descriptions, so a row at level 1 reads the second
                // description's path; a level past the last description yields null.
                var gds = Grid.CollectionView.GetGroupDescriptions();
                if (Level < gds.Count)
                {
                    return gds[Level].GroupPath;
                }

                return null;
            }
        }

        internal GridColumn AssociatedColumn
        {
            get 
            {
                if(_group != null)
                {
                    // Matches on the binding string, so only a column bound exactly to the group
                    // path is associated; with none, GroupName falls back to the raw path.
                    return Grid.Columns.FirstOrDefault(c => c.Binding == GroupPath);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the name of current group.
        /// </summary>
        public string GroupName
        {
            get
            {
                if(AssociatedColumn != null)
                {
                    return AssociatedColumn.ActualHeader;
                }
                   
                return GroupPath;
            }
        }

        /// <summary>
        /// Gets the text of group row.
        /// </summary>
        public string GroupText
        {
            get
            {
                // The group key is read through column 0 because GetCellValue returns the group
                // value only for that column.
                var data = GetCellValue(GridCellType.Cell, Grid.Columns[0]);
                if(AssociatedColumn != null)
                {
                    return AssociatedColumn.GetFormattedString(data);
                }
                return (data ?? "").ToString();
            }
        }

        /// <summary>
        /// Gets the total count of items in current group.
        /// </summary>
        public int ItemsCount
        {
            // Counts direct data rows only; sub-group header rows are excluded, but data rows of
            // nested groups are still counted because the scan stops only at a group of the same
            // or a higher level.
            get => GetChildrenRows(false).Count();
        }

        internal string GroupContent
        {
            get
            {
                // Text comes from the grid's header converter with this row as the parameter, so
                // the converter can read GroupName, ItemsCount and similar members.
                return (Grid.ActualGroupHeaderConverter.Convert(_group, typeof(string), this, null) as string);
            }
        }

        /// <summary>
        /// Gets or sets whether the group should be collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get
            {
                return _isCollapsed;
            }
            set
            {
                // Assigning the current value does nothing, so no collapse events are raised and
                // no rows are shown or hidden.
                if (_isCollapsed != value)
                {
                    SetCollapsed(value);
                }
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
            if (cellType == GridCellType.Cell)
            {
                cell.BackgroundColor = Grid.GroupRowBackgroundColor;
                // Only the right and bottom grid lines are drawn, so adjacent group cells read as
                // one band.
                cell.BorderThickness = ThicknessEx.Create(0, 0, Grid.ActualGridLinesWidth, Grid.ActualGridLinesWidth);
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
            // Column 0 always holds the expand/collapse cell, even when that column has an
            // aggregate.
            if (cellType == GridCellType.Cell && col.Index == 0)
            {
                return typeof(GridGroupRowCell);
            }

            if (col.Aggregate == GridAggregate.None)
            {
                // Columns without an aggregate get no content; they are merged into the spanning
                // range from GetMergedRange.
                return typeof(object); 
            }
            
            return typeof(C1Label);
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
            if (cellContentType == typeof(GridGroupRowCell))
            {
                // The arrow points down when the header sits above its data, matching the
                // direction the children appear in.
                return new GridGroupRowCell()
                {
                    ExpandDown = Grid.GroupRowPosition == GridGroupRowPosition.AboveData
                };
            }

            if (col.Aggregate == GridAggregate.None)
            {
                return null;
            }

            var label = new C1Label();
            label.SetMargin(Grid.CellPadding);
            return label;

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
            if (label != null)
            {
                var value = GetCellValue(cellType, col);
                label.SetText(GetFormattedString(col, value));
                label.SetLineBreakMode(LineBreakModeEx.NoWrap);
                label.SetAlignments(col.HorizontalAlignment, VerticalAlignmentEx.Center);
                label.SetMargin(Grid.CellPadding);

                // The group text colour wins only when it has been set; otherwise the grid's
                // general text colour is used.
                var textColor = !ColorEx.IsDefaultColor(Grid.GroupRowTextColor) ? Grid.GroupRowTextColor : Grid.TextColor;
                label.SetForegroundColor(textColor);
            }

            var groupContent = cellContent as GridGroupRowCell;
            if (groupContent != null)
            {
                groupContent.GroupText = GroupContent;
                var color = !ColorEx.IsDefaultColor(Grid.GroupRowTextColor) ? Grid.GroupRowTextColor : Grid.TextColor;
                groupContent.GroupTextColor = color;
                groupContent.IsCollapsed = IsCollapsed;
                // The handler added here must be removed in UnbindCellContent, or a recycled cell
                // would toggle whichever row it was bound to before.
                groupContent.IsCollapsedChanged += OnGroupToggled;
            }
        }

        private string GetFormattedString(GridColumn col, object aggValue)
        {
            // Numeric aggregates use the column's format; Count and the deviation and variance
            // kinds are shown with plain ToString.
            if (col.Aggregate == GridAggregate.Average ||
                col.Aggregate == GridAggregate.Maximum ||
                col.Aggregate == GridAggregate.Minimum ||
                col.Aggregate == GridAggregate.Range ||
                col.Aggregate == GridAggregate.Sum)
            {
                return col.GetFormattedString(aggValue);
            }
            
            if (aggValue == null)
            {
                return null;
            }
            return aggValue.ToString();
        }

        /// <summary>
        /// Unbinds the cell content and unregister the event handlers.
        /// </summary>
        /// <param name="cellContent">Content of the cell.</param>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        protected internal override void UnbindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
        {
            var groupContent = cellContent as GridGroupRowCell;
            if (groupContent != null)
            {
                groupContent.IsCollapsedChanged -= OnGroupToggled;
            }
        }

        private void OnGroupToggled(object sender, EventArgs e)
        {
            GridGroupRowCell content = sender as GridGroupRowCell;
            // Assigning the property runs the events and FinishEditing, so the toggle can still be
            // cancelled or refused.
            IsCollapsed = content.IsCollapsed;
        }

        /// <summary>
        /// Defines whether the <see cref="GridCell"/> can be editable or not.
        /// </summary>
        /// <param name="column"/>
        /// <returns></returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // Group rows are never editable, whatever the column or IsReadOnly says.
            return false;
        }

        /// <summary>
        /// Gets a collection of all direct child rows.
        /// </summary>
        internal IEnumerable<GridRow> ChildrenRows
        {
            get
            {
                return GetChildrenRows();
            }
        }

        /// <summary>
        /// Gets a collection of all child rows which includes its sub-group rows.
        /// </summary>
        /// <param name="includeSubGroups">Defines whether the sub-group rows should be also included or not.</param>
        /// <returns></returns>
        internal IEnumerable<GridRow> GetChildrenRows(bool includeSubGroups = true)
        {
            // Without a grid, children are assumed to follow the header; with the header below its
            // data, the scan walks upward instead.
            var above = Grid == null || Grid.GroupRowPosition == GridGroupRowPosition.AboveData;

            var i = Index + (above ? 1 : - 1);
            while (i >= 0 && i < Grid.Rows.Count)
            {
                var row = Grid.Rows[i];
                var groupRow = row as GridGroupRow;
                // The group ends at the next group row of the same or a higher level; deeper group
                // rows belong to it.
                if (groupRow != null && groupRow.Level <= Level)
                {
                    yield break;
                }
                if (includeSubGroups || groupRow == null)
                {
                    yield return row;
                }
                i += above ? 1 : -1;
            }
        }

        /// <summary>
        /// Gets the whole span of range for current group row.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="range">Range of the merged cells.</param>
        /// <returns>Range of the current row.</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // Only cells without an aggregate merge, so aggregate cells keep their own column.
            if (cellType == GridCellType.Cell && Grid.Columns[range.Column].Aggregate == GridAggregate.None)
            {
                // Extend the range over the adjacent columns without aggregates
                while (range.Column > 0 && Grid.Columns[range.Column - 1].Aggregate == GridAggregate.None) range.Column--;
                while (range.Column2 < Grid.Columns.Count - 1 && Grid.Columns[range.Column2].Aggregate == GridAggregate.None && Grid.Columns[range.Column2 + 1].Aggregate == GridAggregate.None) range.Column2++;
            }
            return range;
        }

        /// <summary>
        /// Gets the value of the cell in the specified column.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="column"><see cref="GridColumn"/> of the cell.</param>
        /// <returns>Value stored at the intersection between the cell type, row and column.</returns>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            if(cellType == GridCellType.Cell && 
                column.Index == 0 &&
                _group != null)
            {
                // Column 0 of a group row shows the group key, not a bound value or an aggregate.
                return _group.Group;
            }
            if (column.Aggregate != GridAggregate.None)
            {
                // Aggregates are recomputed on every read from the direct data rows; nothing is
                // cached.
                return Tally.GetValue(column, GetChildrenRows(false));
            }
            return base.GetCellValue(cellType, column);
        }

        internal override GridLength ActualDefaultHeight
        {
            get
            {
                return Height ?? Rows.ActualDefaultGroupSize;
            }
        }
        
        private void SetCollapsed(bool collapsed)
        {
            var args = new GridCellRangeEventArgs(true, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanging(args);
            // Nothing changes if a handler cancels or the pending edit cannot be finished; the
            // after event is then not raised either.
            if (!args.Cancel && Grid.FinishEditing(false))
            {
                int count, startingRow;
                // Child positions are read before the flag changes, while the rows still carry
                // their current indices.
                GetChildrenPositions(out count, out startingRow);
                
                _isCollapsed = collapsed;
                OnPropertyChanged(nameof(IsCollapsed));
                // Rows are shown when expanding and hidden when collapsing.
                Grid.AfterChangingRowsVisibility(false, startingRow, count, !_isCollapsed);

                args = new GridCellRangeEventArgs(false, GridCellType.Cell, new GridCellRange(Index, -1));
                Grid.OnGroupCollapsedChanged(args);
            }
        }

        internal void GetChildrenPositions(out int count, out int startingRow)
        {
            var first = ChildrenRows.FirstOrDefault();
            count = ChildrenRows.Count();
            // With headers below the data the children are listed from the bottom up, so the first
            // visible row is count - 1 above the first found; e.g. nearest child at 20 with 5
            // children gives a start of 16.
            startingRow = first != null ? Grid.GroupRowPosition != GridGroupRowPosition.BelowData ? first.Index : first.Index - count + 1 : 0;
        }

        /// <summary>
        /// Raises events and cause invalidation.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if(propertyName == nameof(IsCollapsed))
            {
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0));
            }
        }
        
        internal void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach(var col in Grid.Columns)
            {
                // Count does not depend on the changed value, so only value-based aggregates bound
                // to that property are redrawn.
                if (col.Aggregate != GridAggregate.None && col.Aggregate != GridAggregate.Count && col.Binding == e.PropertyName)
                {
                    Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
                }
            }
            // The change goes up to every enclosing group, whose totals include these rows too.
            Parent?.OnDataItemPropertyChanged(sender, e);
        }
    }

    /// <summary>
    /// Computes group aggregates as decimals over the given rows.
    /// </summary>
    static class Tally
    {
        internal static decimal GetValue(GridColumn c, IEnumerable<GridRow> rows)
        {
            var kind = c.Aggregate;
            decimal min = 0, max = 0, sumSq = 0, sum = 0, avg = 0;
            decimal cnt = 0;
            bool hasValue = false;
            var needExtra = kind == GridAggregate.StdPop || kind == GridAggregate.Std || kind == GridAggregate.VarPop || kind == GridAggregate.Var;
            foreach (var r in rows)
            {
                var val = r.GetCellValue(GridCellType.Cell, c);
                // Empty strings and DateTime values count as missing; booleans count as 1 or 0.
                if (object.Equals(val, string.Empty)) val = null;
                if (val is bool) val = (bool)val ? 1 : 0;
                if (val is DateTime) val = null;
                if (val != null && TryConvertToDecimal(ref val))
                {
                    var dec = (decimal)val;
                    // The first numeric value seeds min and max, so an all-negative group does not
                    // report a zero maximum; with no numeric values min, max and range stay 0.
                    if (!hasValue) max = min = dec;
                    hasValue = true;
                    if (dec < min) min = dec;
                    if (dec > max) max = dec;
                    sum += dec;
                    if (needExtra)
                    {
                        sumSq += dec * dec;
                    }
                }
                // Every row is counted, numeric or not, so Count and the averages divide by all
                // rows; e.g. values 2, 4 and one blank average to 2.
                cnt++;
            }

            avg = cnt == 0 ? 0 : sum / cnt;

            switch (kind)
            {
                case GridAggregate.Average:
                    return avg;
                case GridAggregate.Count:
                    return cnt;
                case GridAggregate.Maximum:
                    return max;
                case GridAggregate.Minimum:
                    return min;
                case GridAggregate.Range:
                    return max - min;
                case GridAggregate.Sum:
                    return sum;
                case GridAggregate.VarPop:
                    // Population variance as E[x²] - mean²; e.g. 2 and 4 give 10 - 9 = 1. Fewer
                    // than two rows give 0.
                    return cnt > 1 ? sumSq / cnt - avg * avg : 0;
                case GridAggregate.StdPop:
                    // The square root goes through double, so the result carries double precision,
                    // not decimal precision.
                    return cnt > 1 ? (decimal)Math.Sqrt((double)(sumSq / cnt - avg * avg)) : 0;
                case GridAggregate.Var:
                    // Sample variance scales the population value by n/(n-1); for 2 and 4 that is
                    // 1 × 2/1 = 2.
                    return cnt > 1 ? (sumSq / cnt - avg * avg) * cnt / (cnt - 1) : 0;
                case GridAggregate.Std:
                    return cnt > 1 ? (decimal)Math.Sqrt((double)((sumSq / cnt - avg * avg) * cnt / (cnt - 1))) : 0;
            }

            return 0;
        }
        static bool TryConvertToDecimal(ref object val)
        {
            if (val is decimal)
            {
                return true;
            }
            Type t = val.GetType();
            if (TypeEx.IsNumeric(t))
            {
                // Convert.ToDecimal throws on numeric values outside the decimal range, such as
                // very large doubles or infinity.
                val = Convert.ToDecimal(val);
                return true;
            }
            decimal dec;
            // Strings parse with the current culture's decimal rules.
            if (t == typeof(string) && decimal.TryParse((string)val, out dec))
            {
                val = dec;
                return true;
            }
            return false;
        }
    }
}
