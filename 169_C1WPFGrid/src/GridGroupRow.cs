/*
 * Models a row that heads a set of child rows: either a group taken from the data collection's
 * grouping, when built with a group object, or a plain expandable parent row. For each column it
 * tells the grid's cell factory what cell kind, content type, value and text to use. The tree
 * column shows the group header and a toggle, aggregate columns show summaries when ShowSummaries
 * is set, and the remaining cells stay blank and can be merged into the tree cell. Collapsing goes
 * through SetCollapsed, which can be cancelled and wraps the state change in rows-changing and
 * rows-changed notifications to the cell factory. Data-item and child-row changes travel up the
 * Parent chain so that every ancestor group refreshes its aggregates.
 */
using C1.DataCollection;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a group row in a <see cref="BrateTra"/>.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="GridGroupRow.GroupPath "/> property to identify the row. 
    /// The <see cref="GridGroupRow.IsCollapsed"/> properties show the current state of the group row.
    /// Use ResourceKeys  <see cref="C1GridControl.ExpandedGroupRowStyleKey"/> and 
    /// <see cref="C1GridControl.CollapsedGroupRowStyleKey "/> to customize part of row appearance in GroupRow.
    /// Additional appearance properties are available for customization through the <see cref="GridGroupRow.Background"/> and <see cref="GridGroupRow.Foreground"/>
    ///
    /// </remarks>
    public class GridGroupRow : GridSummaryRow
    {
        /// <summary>
        /// The data collection group this row stands for. It is null when the row is built without
        /// a group, which makes IsGrouping false and sends most members back to the base
        /// summary-row behaviour.
        /// </summary>
        private readonly IDataCollectionGroup<object, object> _group;
        /// <summary>
        /// Backing field for IsCollapsed. The constructors write it directly, so no collapse events
        /// fire at construction; after that, only SetCollapsed changes it.
        /// </summary>
        private bool _isCollapsed;
        /// <summary>
        /// Any value other than BelowData places the children below this row; AreChildrenBelow,
        /// GetChildrenPositions and the toggle's ExpandDown all read it.
        /// </summary>
        private GridGroupRowPosition _groupRowPosition;
        private bool _showSummaries;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow() : this((object)null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow(object dataItem = null, bool isCollapsed = false) : base(dataItem)
        {
            // Group rows show no row icon. AllowCustomCells compares the runtime type, so it is
            // true only for exact GridGroupRow instances and false for any derived class.
            ShowIcon = false;
            _isCollapsed = isCollapsed;
            AllowCustomCells = this.GetType() == typeof(GridGroupRow);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow(IDataCollection<object> collection, int dataIndex, bool isCollapsed = false) : base(collection, dataIndex)
        {
            ShowIcon = false;
            _isCollapsed = isCollapsed;
            AllowCustomCells = this.GetType() == typeof(GridGroupRow);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRow"/> class.
        /// </summary>
        public GridGroupRow(IDataCollectionGroup<object, object> group, IDataCollection<object> groups, int index) : this(groups, index)
        {
            // Chains to the collection constructor with its default, so a group-built row always
            // starts expanded; the group is stored after the base setup.
            this._group = group;
        }

        internal bool IsGrouping
        {
            get { return _group != null; }
        }

        internal string GroupPath
        {
            get
            {
                // Level indexes the grid's group descriptions: a level-1 row with two descriptions
                // reads descriptions[1].GroupPath, and a level past the last description yields
                // null.
                var descriptions = this.Grid.DataCollection.GetGroupDescriptions();
                return Level < descriptions.Count ? descriptions[Level].GroupPath : null;
            }
        }

        internal GridColumn AssociatedColumn
        {
            // Matches a column whose Binding string equals the group path exactly; the first match
            // wins, and the result is null when the row isn't grouping or no column matches.
            get { return IsGrouping ? Grid.Columns.FirstOrDefault(c => c.Binding == GroupPath) : null; }
        }

        /// <summary>
        /// Gets the group name.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (AssociatedColumn != null)
                {
                    return AssociatedColumn.ActualHeader;
                }

                // Falls back to the raw group path, which can itself be null.
                return GroupPath;
            }
        }

        /// <summary>
        /// Gets the group's text.
        /// </summary>
        public string GroupText
        {
            get
            {
                // The group key is formatted through the associated column's display formatting
                // when there is one; otherwise it uses ToString, with a null key giving "".
                var groupValue = _group.Group;
                if(AssociatedColumn != null)
                {
                    return AssociatedColumn.GetCellDisplayValue(groupValue);
                }

                return (groupValue ?? "").ToString();
            }
        }

        /// <summary>
        /// Gets the number of items in the group.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // Without a group, counts the rows from GetChildrenRows(false) that are
                // GridBoundRow instances rather than asking the data collection.
                if (_group == null)
                {
                    return GetChildrenBoundRows().Count();
                }

                return _group.Count;
            }
        }

        internal string GroupContent
        {
            // The grid's group header converter receives the whole group object, not just its key,
            // with this row as the parameter and the current UI culture. A non-string result
            // becomes null.
            get { return Grid.ActualGroupHeaderConverter.Convert(_group, typeof(string), this, CultureInfo.CurrentUICulture) as string; }
        }

        /// <summary>
        /// Gets a value indicating whether the row has subrows.
        /// </summary>
        public bool IsExpandable
        {
            // True whenever at least one child row exists, whether or not the row is collapsed.
            get { return Children.Any(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the row and its subrows are visible.
        /// </summary>
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                // Setting the same value raises nothing. A real change can still leave the value
                // unchanged if SetCollapsed is cancelled or the current edit cannot finish.
                if (_isCollapsed != value)
                {
                    SetCollapsed(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets where the group row should be placed in relation with the data rows.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get { return _groupRowPosition; }
            set
            {
                if (_groupRowPosition != value)
                {
                    _groupRowPosition = value;
                    // Every cell is refreshed because the toggle direction and the children's
                    // placement depend on this position.
                    Refresh(GridRowColType.Cell);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether summaries should be shown in group rows.
        /// </summary>
        /// <remarks>
        /// When this property is set to true the group rows will show summaries of any aggregate columns.
        /// Otherwise group rows will only show the group content.
        /// </remarks>
        public bool ShowSummaries
        {
            get { return _showSummaries; }
            set
            {
                if (_showSummaries != value)
                {
                    _showSummaries = value;
                    Refresh(GridRowColType.Cell);
                }
            }
        }

        /// <summary>
        /// When true, the tree-column cell of an expandable row is merged rightwards over
        /// neighbouring cells that have nothing to show (see GetMergedRange).
        /// </summary>
        private bool _expandOverNulls = true;
        internal bool ExpandOverNulls
        {
            get { return _expandOverNulls; }
            set
            {
                if(_expandOverNulls != value)
                {
                    _expandOverNulls = value;
                    Refresh(GridRowColType.Cell);
                }
            }
        }

        protected internal override bool AllowEditing(GridColumn column)
        {
            // Rows built from a group are never editable; rows without a group defer to the base
            // rule.
            if (IsGrouping)
            {
                return false;
            }

            return base.AllowEditing(column);
        }

        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell, Thickness internalBorders)
        {
            base.PrepareCell(cellType, col, cell, internalBorders);
            if(cellType == GridCellType.Cell)
            {
                // Any visible grid lines give horizontal borders, but only the Vertical flag gives
                // vertical ones. With GridLinesWidth 1 and horizontal lines only, the thickness is
                // 0,1,0,1 before it is scaled by internalBorders.
                var hasHorisontalLines = Grid.GridLinesVisibility != GridLinesVisibility.None;
                var hasVerticalLines = Grid.GridLinesVisibility.Has(GridLinesVisibility.Vertical);
                cell.BorderThickness = ThicknessEx.Create(hasVerticalLines ? Grid.GridLinesWidth : 0d,
                    hasHorisontalLines ? Grid.GridLinesWidth : 0,
                    hasVerticalLines ? Grid.GridLinesWidth : 0d,
                    hasHorisontalLines ? Grid.GridLinesWidth : 0).Multiply(internalBorders);
                // The group row style is applied after base preparation so it takes effect on top
                // of it.
                cell.SetStyle(Grid.ActualGroupRowStyle);
            }
        }

        protected internal override object GetCellKind(GridCellType cellType, GridColumn col)
        {
            if (cellType.GetColumnType() == GridRowColType.Cell)
            {
                // Only the tree column of an expandable row gets a special kind, and only when the
                // cell factory supplies no toggle button of its own. The kind is a tuple tagged
                // with typeof(GridGroupRow) so that CreateCell can recognise it.
                if (col.Index == Grid.ActualTreeColumnIndex && IsExpandable && !CellFactory.AllowCustomToggleButton)
                {
                    if (IsGrouping)
                    {
                        var range = new GridCellRange(Index, col.Index);
                        // A grouping row whose range allows a custom cell gets a text cell view;
                        // otherwise it gets the factory's content type for that range.
                        if (CellFactory.AllowCustomCell(cellType, range))
                        {
                            return (typeof(GridGroupRow), (object)typeof(GridTextCellView));
                        }
                        else
                        {
                            return (typeof(GridGroupRow), CellFactory.GetCellContentType(cellType, range));
                        }
                    }

                    return (typeof(GridGroupRow), base.GetCellKind(cellType, col));
                }
            }

            return base.GetCellKind(cellType, col);
        }

        protected internal override GridCellView CreateCell(GridCellType cellType, object cellKind, GridColumn col)
        {
            // Unwraps the tagged tuple from GetCellKind: the second item is the real kind handed
            // to the base, and the resulting cell shows the toggle button.
            if (cellKind is ValueTuple<Type, object> tuple)
            {
                if (tuple.Item1 == typeof(GridGroupRow))
                {
                    cellKind = tuple.Item2;

                    var cell = base.CreateCell(cellType, cellKind, col);
                    cell.ShowToggleButton = true;
                    return cell;
                }
            }

            GridCellView result = base.CreateCell(cellType, cellKind, col);
            // For other cells, content may spread over the toggle area when the factory provides
            // its own toggle buttons.
            result.ExpandContentOverToggleButton = CellFactory.AllowCustomToggleButton;
            return result;
        }

        protected internal override void BindCell(GridCellView cell, GridCellType cellType, GridColumn col)
        {
            // The toggle points down when the row sits above its data.
            cell.ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData;
            cell.IsCollapsed = IsCollapsed;
            // The handler is added on every bind and removed in UnbindCell, so bind and unbind
            // must stay paired or toggles would be handled more than once.
            cell.IsCollapsedChanged += OnGroupToggled;
            cell.GroupExpandedIconTemplate = Grid.GroupExpandedIconTemplate;
            cell.GroupCollapsedIconTemplate = Grid.GroupCollapsedIconTemplate;
            if (IsGrouping && cellType.GetColumnType() == GridRowColType.Cell && col.Index == Grid.ActualTreeColumnIndex)
            {
                // A text cell view from GetCellKind's custom-cell branch gets the group header
                // text directly and skips base binding; any other cell falls through to the base.
                if (cell is GridTextCellView texCell)
                {
                    texCell.Text = GetCellText(cellType, col);
                    texCell.TextMargin = Grid.CellPadding;
                    texCell.HorizontalTextAlignment = HorizontalAlignmentEx.Left;
                    texCell.VerticalTextAlignment = VerticalAlignmentEx.Center;
                    return;
                }
            }

            base.BindCell(cell, cellType, col);
        }

        protected internal override void UnbindCell(GridCellView cell, GridCellType cellType, GridColumn col)
        {
            cell.IsCollapsedChanged -= OnGroupToggled;
            base.UnbindCell(cell, cellType, col);
        }


        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // In the tree column of an expandable row, a grouping row uses a TextBlock for its
            // header and a non-grouping row uses the base content.
            if(cellType.GetColumnType() == GridRowColType.Cell && col.Index == Grid.ActualTreeColumnIndex && IsExpandable)
            {
                if (IsGrouping)
                {
                    return typeof(TextBlock);
                }

                return base.GetCellContentType(cellType, col);
            }

            // Because && binds tighter than ||, a row without a group always uses base content. A
            // grouping row uses it only for summarised columns with ShowSummaries on; otherwise
            // null leaves the cell empty.
            if (ShowSummaries && HasSummary(col) || !IsGrouping)
            {
                return base.GetCellContentType(cellType, col);
            }

            return null;
        }

        #region Content cells

        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellContentType == typeof(GridGroupRowCell))
            {
                return new GridGroupRowCell()
                {
                    ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData
                };
            }
            else if (cellContentType as Type == typeof(TextBlock))
            {
                // A bare TextBlock, which BindCellContent fills with the header text, padding and
                // left/centre alignment.
                return new TextBlock();
            }
            else if (ShowSummaries || !IsGrouping)
            {
                return base.CreateCellContent(cellType, col, cellContentType);
            }

            return null;
        }

        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            if(cellContent is GridGroupRowCell cell)
            {
                cell.GroupText = GetCellText(cellType, col);
                cell.ExpandDown = GroupRowPosition == GridGroupRowPosition.AboveData;
                cell.IsCollapsed = IsCollapsed;
                cell.IsCollapsedChanged += OnGroupToggled;
                cell.GroupExpandedIconTemplate = Grid.GroupExpandedIconTemplate;
                cell.GroupCollapsedIconTemplate = Grid.GroupCollapsedIconTemplate;
            } else if(cellContent is TextBlock textElement)
            {
                textElement.SetMargin(Grid.CellPadding);
                textElement.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
                textElement.Text = GetCellText(cellType, col);
            } else if (cellContent != null) {
                // Null content, produced for blanked cells, is neither bound here nor unbound
                // below.
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridGroupRowCell groupCell)
            {
                groupCell.IsCollapsedChanged -= OnGroupToggled;
            } else if(cellContent != null)
            {
                base.UnbindCellContent(cellContent, cellType, col);
            }
        }

        #endregion

        /// <summary>
        /// Serves both group-cell content and cell views, copying the sender's collapsed state into
        /// IsCollapsed; SetCollapsed runs only when that state differs.
        /// </summary>
        void OnGroupToggled(object sender, EventArgs e)
        {
            if(sender is GridGroupRowCell cell)
            {
                IsCollapsed = cell.IsCollapsed;
            }

            if(sender is GridCellView view)
            {
                IsCollapsed = view.IsCollapsed;
            }
        }

        protected internal override IEnumerable<GridRow> BoundRows
        {
            get
            {
                // Data rows at every depth below this row are summarised; nested group rows are
                // left out of this row's aggregates.
                return GetChildrenRows(false).Where(r => r.IsDataRow());
            }
        }

        protected override bool AreChildrenBelow
        {
            // True for AboveData and for any position other than BelowData.
            get { return GroupRowPosition != GridGroupRowPosition.BelowData; }
        }

        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            // Merging applies only to data cells of expandable rows with ExpandOverNulls set, and
            // only when the range starts at or right of the tree column and that index is a valid
            // column.
            if (cellType == GridCellType.Cell && ExpandOverNulls && IsExpandable)
            {
                var treeColumnIndex = Grid.ActualTreeColumnIndex;
                if (range.Column >= treeColumnIndex && treeColumnIndex >= 0 && treeColumnIndex < Grid.Columns.Count)
                {
                    var overNulls = GetMergedOverNullsRange(treeColumnIndex);
                    // A column outside the merged span keeps its own range.
                    if (overNulls.ContainsColumn(column.Index))
                    {
                        return overNulls;
                    }
                }
            }

            return range;
        }

        private GridCellRange GetMergedOverNullsRange(int fromColumn)
        {
            var toColumn = fromColumn;
            // Walks right from fromColumn and stops before the first column that has something to
            // show: an aggregate column when ShowSummaries is on, or a non-null value in a
            // non-grouping row. For example, with tree column 0, columns 1 and 2 without
            // aggregates and column 3 with one, the span covers columns 0 to 2.
            for (int i = fromColumn; i + 1 < Grid.Columns.Count; ++i)
            {
                if (ShowSummaries && Grid.Columns[i + 1].Aggregate != GridAggregate.None || !IsGrouping && Grid.GetCellValue(GridCellType.Cell, this, Grid.Columns[i + 1]) != null)
                {
                    break;
                }

                ++toColumn;
            }

            return new GridCellRange(Index, fromColumn, Index, toColumn);
        }

        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            if (cellType == GridCellType.Cell && column.Index == Grid.ActualTreeColumnIndex && IsGrouping)
            {
                // The tree cell's value is the group key; its text comes from GroupContent
                // instead.
                return _group.Group;
            }

            // A grouping row returns a value for a summarised column even when ShowSummaries is
            // off; display text is gated separately in GetCellText.
            if (HasSummary(column) || !IsGrouping)
            {
                return base.GetCellValue(cellType, column);
            }

            return null;
        }

        protected internal override string GetCellText(GridCellType cellType, GridColumn column)
        {
            if(cellType == GridCellType.Cell && column.Index == Grid.ActualTreeColumnIndex && IsGrouping)
            {
                return GroupContent;
            }

            if((ShowSummaries && HasSummary(column)) || !IsGrouping)
            {
                return base.GetCellText(cellType, column);
            }

            // Blank cells give an empty string rather than null.
            return string.Empty;
        }

        private IEnumerable<GridRow> GetChildrenBoundRows()
        {
            return GetChildrenRows(false).Where(r => r is GridBoundRow);
        }

        internal override GridLength ActualDefaultHeight
        {
            get
            {
                // Cascade is given the row's own Height first and the collection's default group
                // size second.
                return GridLengthEx.Cascade(() => Height,
                                            () => Rows.ActualDefaultGroupSize);
            }
        }

        void SetCollapsed(bool collapsed)
        {
            // A handler can veto the change through Cancel, and an edit in progress must also
            // finish. If either fails, nothing changes and no changed event fires.
            var args = new GridCellRangeEventArgs(true, GridCellType.Cell, new GridCellRange(Index, -1));
            Grid.OnGroupCollapsedChanging(args);
            if (!args.Cancel && Grid.FinishEditing())
            {
                OnPropertyChanging(nameof(IsCollapsed));
                // The children's span and the old _isCollapsed value are captured before the flag
                // flips, so the factory's change describes the rows being hidden or shown.
                GetChildrenPositions(out var count, out var startingRow);
                var change = GridCellFactoryNotifyChange.CreateVisibilityChange(GridRowColType.Cell, startingRow, count, _isCollapsed, Rows.AnimationsEnabled);
                Grid.CellFactory.OnRowsChanging(change);
                // The flag flips between OnRowsChanging and OnRowsChanged so that the factory sees
                // the state before and after the change.
                _isCollapsed = collapsed;
                Grid.ShowGridSelectionMenu(false);
                Grid.CellFactory.OnRowsChanged(change);
                OnPropertyChanged(nameof(IsCollapsed));

                var groupToggleArgs = new GridCellRangeEventArgs(false, GridCellType.Cell, new GridCellRange(Index, -1));
                Grid.OnGroupCollapsedChanged(groupToggleArgs);
            }
        }

        internal void GetChildrenPositions(out int count, out int startingRow)
        {
            var firstChild = Children.FirstOrDefault();
            count = Children.Count();
            // When children are above this row, the span starts count-1 rows before the first
            // child. For example, 3 children with the first at index 5 give a start of 3; with no
            // children, both count and start are 0.
            startingRow = firstChild != null ? (GroupRowPosition != GridGroupRowPosition.BelowData ? firstChild.Index : firstChild.Index - count + 1) : 0;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if(propertyName == nameof(IsCollapsed))
            {
                // Only the tree column is refreshed, since that is where the toggle and its icon
                // live.
                Refresh(GridRowColType.Cell, Grid.ActualTreeColumnIndex);
            }
        }

        internal void OnDataItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            foreach (GridColumn col in Grid.Columns)
            {
                // Refreshes only columns bound to the changed property with a value-based
                // aggregate; Count is skipped because editing a value does not change it.
                if (col.Aggregate != GridAggregate.None && col.Aggregate != GridAggregate.Count && col.Binding == e.PropertyName)
                {
                    Refresh(GridRowColType.Cell, col.Index);
                }
            }

            // Raises a DataItem change, which GridGroupSummariesRow listens for to refresh its own
            // cells.
            OnPropertyChanged(nameof(DataItem));

            // Walks up the chain so every ancestor group refreshes its aggregates too.
            Parent?.OnDataItemPropertyChanged(sender, e);
        }

        internal void OnChildrenRowsChanged()
        {
            // A row that is not attached to a grid neither refreshes nor notifies its parents.
            if(Grid != null)
            {
                foreach (GridColumn col in Grid.Columns)
                {
                    // text will be changed in any case
                    if (col.Index == Grid.ActualTreeColumnIndex || col.Aggregate != GridAggregate.None)
                    {
                        Refresh(GridRowColType.Cell, col.Index);
                    }
                }

                Parent?.OnChildrenRowsChanged();
            }
        }
    }
}
