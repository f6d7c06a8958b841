// Written from its callers (BrateTraGroupPanel, GroupPanelElement, GroupDragHelper): the group panel's model. It holds
// the group descriptions the panel applies to its grid and groups the grid by them through the grid's outline: the
// rows are sorted by the grouped columns and a node row heads each group, one outline level a group description.
namespace C1.Win.BrateTra
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    internal class GroupPanelModel
    {
        private BrateTra _flexGrid;
        private readonly List<GroupDescription> _groups = new List<GroupDescription>();
        private readonly List<Column> _hiddenColumns = new List<Column>();
        private bool _autoExpandAllGroups = true;
        private bool _hideGroupedColumns;
        private int _maxGroups = -1;
        private bool _showClearButton = true;
        private string _text = "Drag a column here to group by that column.";
        private GroupDescription _sortKey;  // the column last sorted by a header click, sorted within the groups

        /// <summary>Raised after the groups changed and the grid was grouped by them.</summary>
        public event EventHandler<GroupUpdatedEventArgs> GroupUpdated;

        /// <summary>Raised when a property that the panel shows (text, clear buttons) changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public BrateTra FlexGrid
        {
            get { return _flexGrid; }
            set
            {
                if (_flexGrid == value)
                    return;
                // the old grid loses its groups; the new one is grouped by the panel's groups
                if (_flexGrid != null)
                {
                    var groups = _groups.ToList();
                    _groups.Clear();
                    ApplyGroups();
                    _groups.AddRange(groups);
                    _flexGrid.AfterSort -= FlexGrid_AfterSort;
                }
                _flexGrid = value;
                if (value != null)
                    value.AfterSort += FlexGrid_AfterSort;
                ApplyGroups();
            }
        }

        public bool AutoExpandAllGroups
        {
            get { return _autoExpandAllGroups; }
            set
            {
                if (_autoExpandAllGroups == value)
                    return;
                _autoExpandAllGroups = value;
                if (value)
                    FullExpand();
            }
        }

        public bool HideGroupedColumns
        {
            get { return _hideGroupedColumns; }
            set
            {
                if (_hideGroupedColumns == value)
                    return;
                _hideGroupedColumns = value;
                ApplyGroups();
            }
        }

        /// <summary>The most groups the panel takes; -1: no limit.</summary>
        public int MaxGroups
        {
            get { return _maxGroups; }
            set { _maxGroups = value; }
        }

        public bool ShowClearButton
        {
            get { return _showClearButton; }
            set
            {
                if (_showClearButton == value)
                    return;
                _showClearButton = value;
                OnPropertyChanged("ShowClearButton");
            }
        }

        /// <summary>The text shown while there is no group.</summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>The groups, outermost first.</summary>
        public IList<GroupDescription> Groups
        {
            get { return _groups.AsReadOnly(); }
        }

        public IList<GroupDescription> GetFlexGridGroupDescriptionsList()
        {
            return _groups.ToList();
        }

        public bool CanAddNewGroup(IList<GroupDescription> groupDescriptions)
        {
            int count = groupDescriptions == null ? 0 : groupDescriptions.Count;
            return _maxGroups < 0 || count < _maxGroups;
        }

        public int FindIndexOfGroupDescription(string propertyName)
        {
            return _groups.FindIndex(g => g.PropertyName == propertyName);
        }

        /// <summary>
        /// Groups by the column <paramref name="groupName"/> at <paramref name="newGroupPosition"/> among the groups
        /// the grid had when the drag began (<paramref name="previousGroupDescriptions"/>). A column already grouped
        /// moves to that position.
        /// </summary>
        public void AddGroup(string groupName, int newGroupPosition, IList<GroupDescription> previousGroupDescriptions)
        {
            if (_flexGrid == null || string.IsNullOrEmpty(groupName) || !_flexGrid.Cols.Contains(groupName))
                return;
            var groups = previousGroupDescriptions != null ? previousGroupDescriptions.ToList() : _groups.ToList();
            int old = groups.FindIndex(g => g.PropertyName == groupName);
            GroupDescription group;
            if (old >= 0)
            {
                group = groups[old];
                groups.RemoveAt(old);
                if (old < newGroupPosition)
                    newGroupPosition--;
            }
            else
            {
                if (!CanAddNewGroup(groups))
                    return;
                group = new GroupDescription(groupName);
            }
            if (newGroupPosition < 0 || newGroupPosition > groups.Count)
                newGroupPosition = groups.Count;
            groups.Insert(newGroupPosition, group);
            SetGroups(groups);
        }

        public void MoveGroupToNewPosition(string groupName, int newGroupPosition)
        {
            int old = FindIndexOfGroupDescription(groupName);
            if (old < 0)
                return;
            var groups = _groups.ToList();
            var group = groups[old];
            groups.RemoveAt(old);
            if (old < newGroupPosition)
                newGroupPosition--;
            if (newGroupPosition < 0 || newGroupPosition > groups.Count)
                newGroupPosition = groups.Count;
            groups.Insert(newGroupPosition, group);
            SetGroups(groups);
        }

        public void RemoveGroup(string groupName)
        {
            int index = FindIndexOfGroupDescription(groupName);
            if (index >= 0)
                RemoveGroupAt(index);
        }

        public void RemoveGroupAt(int index)
        {
            if (index < 0 || index >= _groups.Count)
                return;
            var groups = _groups.ToList();
            groups.RemoveAt(index);
            SetGroups(groups);
        }

        public void ExpandLevel(int level)
        {
            SetCollapsed(level, false);
        }

        public void CollapseLevel(int level)
        {
            SetCollapsed(level, true);
        }

        public void FullExpand()
        {
            if (_flexGrid != null && _groups.Count > 0)
                _flexGrid.Tree.Show(_groups.Count);
        }

        public void FullCollapse()
        {
            if (_flexGrid != null && _groups.Count > 0)
                _flexGrid.Tree.Show(0);
        }

        private void SetCollapsed(int level, bool collapsed)
        {
            if (_flexGrid == null)
                return;
            var rows = _flexGrid.Rows;
            for (int r = rows.Fixed; r < rows.Count; r++)
            {
                if (rows[r].IsNode && rows[r].Node.Level == level)
                    rows[r].Node.Collapsed = collapsed;
            }
        }

        // a sort by a header drops the group rows: the rows are grouped again and sorted by that column within the groups
        private void FlexGrid_AfterSort(object sender, SortColEventArgs e)
        {
            _sortKey = new GroupDescription(_flexGrid.Cols[e.Col].Name,
                (e.Order & SortFlags.Descending) != 0 ? ListSortDirection.Descending : ListSortDirection.Ascending);
            ApplyGroups();
            _flexGrid.ShowSortAt(e.Order, e.Col);
        }

        private void SetGroups(List<GroupDescription> groups)
        {
            _groups.Clear();
            _groups.AddRange(groups);
            ApplyGroups();
        }

        /// <summary>
        /// Groups the grid by the groups: removes the old group rows, shows the columns it hid, sorts the rows by the
        /// grouped columns (in each group's direction) and puts a node row above each group, "Caption: value", at the
        /// group's outline level.
        /// </summary>
        private void ApplyGroups()
        {
            var grid = _flexGrid;
            if (grid != null)
            {
                grid.Subtotal(AggregateEnum.Clear);
                foreach (var col in _hiddenColumns)
                    col.Visible = true;
                _hiddenColumns.Clear();

                var cols = _groups.Select(g => grid.Cols.IndexOf(g.PropertyName)).ToArray();
                if (cols.Length > 0 && cols.All(c => c >= 0))
                {
                    SortRows(grid);
                    InsertGroupRows(grid, cols);
                    if (_hideGroupedColumns)
                    {
                        foreach (int c in cols)
                        {
                            if (grid.Cols[c].Visible)
                            {
                                grid.Cols[c].Visible = false;
                                _hiddenColumns.Add(grid.Cols[c]);
                            }
                        }
                    }
                    if (_autoExpandAllGroups)
                        grid.Tree.Show(cols.Length);
                    else
                        grid.Tree.Show(0);
                }
            }
            var handler = GroupUpdated;
            if (handler != null)
                handler(this, new GroupUpdatedEventArgs(_groups));
        }

        // a bound grid sorts its list (all the groups, then the column sorted by a header, where the list sorts by several
        // properties, else the outermost); an unbound grid sorts its rows
        private void SortRows(BrateTra grid)
        {
            var keys = _groups.ToList();
            if (_sortKey != null && grid.Cols.Contains(_sortKey.PropertyName) && FindIndexOfGroupDescription(_sortKey.PropertyName) < 0)
                keys.Add(_sortKey);
            var list = grid.Core.IsDataBound() ? grid.Core.Binding.BindingList : null;
            if (list == null)
            {
                grid.Sort(new GroupComparer(grid, keys.Select(g => grid.Cols.IndexOf(g.PropertyName)).ToArray(), keys.Select(g => g.SortDirection).ToArray()));
                return;
            }
            if (!list.SupportsSorting)
                return;
            var properties = list is ITypedList ? ((ITypedList)list).GetItemProperties(null) : null;
            var sorts = new List<ListSortDescription>();
            foreach (var group in keys)
            {
                var property = properties != null ? properties.Find(group.PropertyName, true) : null;
                if (property == null)
                    return;
                sorts.Add(new ListSortDescription(property, group.SortDirection));
            }
            var view = list as IBindingListView;
            if (view != null && view.SupportsAdvancedSorting)
                view.ApplySort(new ListSortDescriptionCollection(sorts.ToArray()));
            else
                list.ApplySort(sorts[0].PropertyDescriptor, sorts[0].SortDirection);
        }

        private static void InsertGroupRows(BrateTra grid, int[] cols)
        {
            var rows = grid.Rows;
            Row previous = null;
            for (int r = rows.Fixed; r < rows.Count; r++)
            {
                Row row = rows[r];
                if (row.IsNode || row.IsNew)
                    continue;
                // the outermost group whose value differs from the previous data row starts new groups from there in
                int level = 0;
                if (previous != null)
                {
                    while (level < cols.Length && grid.Core.CompareValues(row[cols[level]], previous[cols[level]]) == 0)
                        level++;
                }
                for (int l = level; l < cols.Length; l++)
                {
                    var node = rows.InsertNode(r, l);
                    var column = grid.Cols[cols[l]];
                    node.Row[TextColumn(grid, cols[l])] = string.Format("{0}: {1}", column.Caption, grid.GetDataDisplay(r + 1, cols[l]));
                    r++;
                }
                previous = row;
            }
        }

        // the node's text goes to the tree column, else to the grouped column
        private static int TextColumn(BrateTra grid, int groupColumn)
        {
            int treeColumn = grid.Tree.Column;
            return treeColumn >= 0 && treeColumn < grid.Cols.Count ? treeColumn : groupColumn;
        }

        private void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        // orders the data rows by the grouped columns, each in its group's direction, then by their order before
        private class GroupComparer : IComparer
        {
            private readonly BrateTra _grid;
            private readonly int[] _cols;
            private readonly ListSortDirection[] _directions;
            private readonly Dictionary<Row, int> _order = new Dictionary<Row, int>();

            public GroupComparer(BrateTra grid, int[] cols, ListSortDirection[] directions)
            {
                _grid = grid;
                _cols = cols;
                _directions = directions;
                for (int r = 0; r < grid.Rows.Count; r++)
                    _order[grid.Rows[r]] = r;
            }

            public int Compare(object x, object y)
            {
                Row a = (Row)x, b = (Row)y;
                for (int i = 0; i < _cols.Length; i++)
                {
                    int cmp = _grid.Core.CompareValues(a[_cols[i]], b[_cols[i]]);
                    if (cmp != 0)
                        return _directions[i] == ListSortDirection.Descending ? -cmp : cmp;
                }
                return _order[a].CompareTo(_order[b]);
            }
        }
    }
}
