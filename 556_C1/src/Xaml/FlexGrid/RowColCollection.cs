// Written from their callers (the grid, its panels, the selection, hit test, merge and print code, RowCollection,
// Row and Column): no part holds C1.Xaml.FlexGrid's RowColCollection<T>, ColumnCollection or IBoundRow.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Marks a row bound to a data item.
    /// </summary>
    internal interface IBoundRow
    {
    }

    /// <summary>
    /// The rows or columns of a <see cref="GridPanel"/>: keeps each item's index, position and size, the frozen
    /// count, and maps positions to items.
    /// </summary>
    public abstract class RowColCollection<T> : ObservableCollection<T> where T : RowCol
    {
        readonly GridPanel _panel;
        double _defaultSize, _minSize, _maxSize = double.PositiveInfinity;
        int _frozen;
        bool _dirty = true;
        int _dirtyIndex = -1;
        double _totalSize, _frozenSize;
        int _maxGroupLevel = -1, _firstVisible = -1;
        int _defer;
        bool _changedWhileDeferred;

        internal RowColCollection(GridPanel panel, int defaultSize)
        {
            _panel = panel;
            _defaultSize = defaultSize;
        }

        /// <summary>Gets the grid that owns the panel.</summary>
        public BrateTra Grid { get { return _panel == null ? null : _panel.Grid; } }

        /// <summary>Gets the panel these rows or columns belong to.</summary>
        public GridPanel GridPanel { get { return _panel; } }

        /// <summary>Gets the kind of cells the owning panel shows.</summary>
        public CellType CellType { get { return _panel == null ? CellType.None : _panel.CellType; } }

        /// <summary>Gets or sets the size of items whose own size is not set.</summary>
        public double DefaultSize
        {
            get { return _defaultSize; }
            set { if (value != _defaultSize) { _defaultSize = value; Invalidate(); } }
        }

        /// <summary>Gets or sets the smallest size of an item.</summary>
        public double MinSize
        {
            get { return _minSize; }
            set { if (value != _minSize) { _minSize = value; Invalidate(); } }
        }

        /// <summary>Gets or sets the largest size of an item.</summary>
        public double MaxSize
        {
            get { return _maxSize; }
            set { if (value != _maxSize) { _maxSize = value; Invalidate(); } }
        }

        /// <summary>Gets or sets how many items at the start stay in view when the grid scrolls.</summary>
        public int Frozen
        {
            get { return _frozen; }
            set { if (value != _frozen) { _frozen = value; Invalidate(); } }
        }

        /// <summary>Gets whether an index lies in the frozen area.</summary>
        public bool IsFrozen(int index)
        {
            return index > -1 && index < _frozen;
        }

        /// <summary>Gets whether the item at an index is selected.</summary>
        public bool IsSelected(int index)
        {
            return index > -1 && index < Count && this[index].Selected;
        }

        /// <summary>Gets the index of the first visible item, or -1.</summary>
        public int FirstVisibleIndex
        {
            get { Update(); return _firstVisible; }
        }

        /// <summary>Gets the deepest level of the group rows, or -1 when there are none.</summary>
        public int MaxGroupLevel
        {
            get { Update(); return _maxGroupLevel; }
        }

        internal bool IsDirty { get { return _dirty; } }

        /// <summary>The index from which indices and positions must be worked out again (-1: all).</summary>
        internal int DirtyIndex
        {
            get { return _dirtyIndex; }
            set { _dirtyIndex = value; _dirty = true; }
        }

        /// <summary>Gets the size of all items.</summary>
        public double GetTotalSize()
        {
            Update();
            return _totalSize;
        }

        /// <summary>Gets the size of the frozen items.</summary>
        public double GetFrozenSize()
        {
            Update();
            return _frozenSize;
        }

        /// <summary>Gets the size of the item at an index (0 when it is hidden).</summary>
        public double GetItemSize(int index)
        {
            return GetItemSize(index, true);
        }

        /// <summary>
        /// Gets the size of the item at an index (0 when it is hidden), within the collection's limits or, when
        /// applyLimits is false, the size the item asks for.
        /// </summary>
        internal double GetItemSize(int index, bool applyLimits)
        {
            if (index < 0 || index >= Count)
            {
                return 0;
            }
            var item = this[index];
            if (!item.IsVisible)
            {
                return 0;
            }
            return applyLimits ? Clamp(GetSize(item)) : GetSize(item);
        }

        /// <summary>Gets the position of the item at an index (the total size past the last one).</summary>
        public double GetItemPosition(int index)
        {
            Update();
            if (index < 0 || Count == 0)
            {
                return 0;
            }
            return index < Count ? this[index].Position : _totalSize;
        }

        /// <summary>
        /// Gets the index of the item at a position: -1 before the first item or when there are none, the last item
        /// past the end.
        /// </summary>
        public int GetItemAt(double position)
        {
            Update();
            if (position < 0 || Count == 0)
            {
                return -1;
            }
            int lo = 0, hi = Count - 1;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (this[mid].Position <= position)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid - 1;
                }
            }
            return lo;
        }

        /// <summary>Enumerates the indices of the visible items from first to last, both included.</summary>
        public IEnumerable<int> EnumerateVisibleElements(int first, int last)
        {
            for (int i = Math.Max(0, first); i <= last && i < Count; i++)
            {
                if (this[i].IsVisible)
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// Enumerates the indices from first to last, both included, of the visible items of an extra (frozen)
        /// collection whose items follow a panel's own offset items: index i stands for this[i - offset].
        /// </summary>
        public IEnumerable<int> EnumerateVisibleFrozenElements(int first, int last, int offset)
        {
            for (int i = Math.Max(offset, first); i <= last && i - offset < Count; i++)
            {
                if (this[i - offset].IsVisible)
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// Gets the visible item a move from an index lands on; the index itself when no visible item lies that way.
        /// </summary>
        internal int FindVisibleCell(int index, SelMove move, double pageSize)
        {
            switch (move)
            {
                case SelMove.Next:
                case SelMove.NextCell:
                    return FindVisible(index + 1, 1, index);
                case SelMove.Previous:
                case SelMove.PreviousCell:
                    return FindVisible(index - 1, -1, index);
                case SelMove.NextPage:
                    {
                        int target = Math.Min(Count - 1, index + Math.Max(1, (int)pageSize));
                        int found = FindVisible(target, -1, -1);
                        return found > index ? found : FindVisible(index + 1, 1, index);
                    }
                case SelMove.PreviousPage:
                    {
                        int target = Math.Max(0, index - Math.Max(1, (int)pageSize));
                        int found = FindVisible(target, 1, -1);
                        return found > -1 && found < index ? found : FindVisible(index - 1, -1, index);
                    }
                case SelMove.Home:
                    return FindVisible(0, 1, index);
                case SelMove.End:
                    return FindVisible(Count - 1, -1, index);
                default:
                    return index;
            }
        }

        int FindVisible(int start, int step, int notFound)
        {
            for (int i = start; i > -1 && i < Count; i += step)
            {
                if (this[i].IsVisible)
                {
                    return i;
                }
            }
            return notFound;
        }

        /// <summary>Moves an item to another index.</summary>
        public void MoveElement(int oldIndex, int newIndex)
        {
            if (oldIndex != newIndex)
            {
                Move(oldIndex, newIndex);
            }
        }

        /// <summary>
        /// Holds the change notifications back until the returned object is disposed; then one reset is raised if
        /// anything changed.
        /// </summary>
        public IDisposable DeferNotifications()
        {
            _defer++;
            return new Deferral(this);
        }

        /// <summary>Works the item indices, positions and totals out again when items or their sizes changed.</summary>
        internal void Update()
        {
            if (!_dirty)
            {
                return;
            }
            _dirty = false;
            _dirtyIndex = int.MaxValue;
            double pos = 0;
            int vis = 0;
            _frozenSize = 0;
            _maxGroupLevel = -1;
            _firstVisible = -1;
            for (int i = 0; i < Count; i++)
            {
                var item = this[i];
                item.ItemIndex = i;
                item.Position = pos;
                if (item.IsVisible)
                {
                    item.VisibleIndex = vis++;
                    if (_firstVisible < 0)
                    {
                        _firstVisible = i;
                    }
                }
                else
                {
                    item.VisibleIndex = -1;
                }
                var group = (object)item as GroupRow;
                if (group != null)
                {
                    _maxGroupLevel = Math.Max(_maxGroupLevel, group.Level);
                }
                pos += GetItemSize(i);
                if (i < _frozen)
                {
                    _frozenSize = pos;
                }
            }
            _totalSize = pos;
        }

        /// <summary>Called by an item when one of its properties changed.</summary>
        internal void OnPropertyChanged(T item, string name)
        {
            switch (name)
            {
                case "Size":
                case "Visible":
                case "ParentCollapsed":
                case "Collapsed":
                    Invalidate();
                    break;
            }
        }

        /// <summary>The size an item asks for, before the limits and before hiding.</summary>
        internal virtual double GetSize(T item)
        {
            return item.Size < 0 ? _defaultSize : item.Size;
        }

        double Clamp(double size)
        {
            if (size < _minSize)
            {
                size = _minSize;
            }
            if (_maxSize > 0 && size > _maxSize)
            {
                size = _maxSize;
            }
            return size;
        }

        /// <summary>Tells the panel that rows or columns changed (a group collapsed, details shown).</summary>
        internal void OnCollectionChanged()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Marks the layout as changed and tells the panel.</summary>
        void Invalidate()
        {
            DirtyIndex = -1;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Hands each item added or replaced this collection.</summary>
        protected override void InsertItem(int index, T item)
        {
            item.List = this;
            base.InsertItem(index, item);
        }

        /// <summary>Hands each item added or replaced this collection.</summary>
        protected override void SetItem(int index, T item)
        {
            item.List = this;
            base.SetItem(index, item);
        }

        /// <summary>Marks the layout as changed; raises the change unless notifications are deferred.</summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            _dirty = true;
            if (_defer > 0)
            {
                _changedWhileDeferred = true;
                return;
            }
            base.OnCollectionChanged(e);
        }

        sealed class Deferral : IDisposable
        {
            RowColCollection<T> _owner;

            internal Deferral(RowColCollection<T> owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                var owner = _owner;
                _owner = null;
                if (owner != null && --owner._defer == 0 && owner._changedWhileDeferred)
                {
                    owner._changedWhileDeferred = false;
                    owner.Invalidate();
                }
            }
        }
    }

    /// <summary>
    /// Represents a collection of columns in a <see cref="BrateTra"/>.
    /// </summary>
    public class ColumnCollection : RowColCollection<Column>
    {
        double _indent;

        internal ColumnCollection(GridPanel panel, int defaultSize)
            : base(panel, defaultSize)
        {
        }

        /// <summary>Gets the column with a name, else the column bound to a property of that name, or null.</summary>
        public Column this[string columnName]
        {
            get
            {
                foreach (var c in this)
                {
                    if (c.ColumnName == columnName)
                    {
                        return c;
                    }
                }
                foreach (var c in this)
                {
                    if (c.BoundPropertyName == columnName)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>Gets whether a column has a name, or is bound to a property of that name.</summary>
        public bool Contains(string columnName)
        {
            return this[columnName] != null;
        }

        /// <summary>Gets or sets the indent of the tree of group rows in the first column.</summary>
        internal double Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }

        /// <summary>
        /// Shares a width among the star-sized columns: what the other visible columns leave of it, in proportion to
        /// their stars and within each column's limits.
        /// </summary>
        internal void UpdateStarSizes(double width)
        {
            double stars = 0, fixedSize = 0;
            for (int i = 0; i < Count; i++)
            {
                var c = this[i];
                if (!c.IsVisible)
                {
                    continue;
                }
                if (c.Width.IsStar)
                {
                    stars += c.Width.Value;
                }
                else
                {
                    fixedSize += GetItemSize(i);
                }
            }
            if (stars <= 0)
            {
                return;
            }
            double left = Math.Max(0, width - fixedSize);
            bool changed = false;
            foreach (var c in this)
            {
                if (c.IsVisible && c.Width.IsStar)
                {
                    double w = Math.Floor(left * c.Width.Value / stars);
                    w = Math.Min(Math.Max(w, c.MinWidth), c.MaxWidth);
                    if (w != c.Size)
                    {
                        c.SetSize(w);
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                DirtyIndex = -1;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>A column's size: its pixel width, its share of the stars, or the default.</summary>
        internal override double GetSize(Column item)
        {
            double w;
            if (item.Width.IsAbsolute)
            {
                w = item.Width.Value;
            }
            else if (item.Width.IsStar && item.Size >= 0)
            {
                w = item.Size;
            }
            else
            {
                w = DefaultSize;
            }
            return Math.Min(Math.Max(w, item.MinWidth), item.MaxWidth);
        }
    }
}
