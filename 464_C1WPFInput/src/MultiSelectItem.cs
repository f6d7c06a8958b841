/*
 * Turns a data collection into the rows of a multi-select list and keeps those rows in step with
 * the data. BuildItems picks a flat or a grouped wrapper from the number of group descriptions.
 * The grouped wrapper recurses once per grouping level, emitting a header row followed by that
 * group's rows, while the flat wrapper generates one row per source item and shifts their
 * DataIndex as the source changes. MultiSelectItemsCollection copies its own adds, removes and
 * replaces into the attached list view's Items. Each row tells its owning control when its
 * IsSelected value changes.
 */
using C1.DataCollection;
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.Input
{
    /// <summary>
    /// Observable collection that ignores an item it already holds and clears itself by removing
    /// from the front one item at a time.
    /// </summary>
    internal class C1MultiSelectCollection : System.Collections.ObjectModel.ObservableCollection<object>
    {
        C1MultiSelect _multiSelect;
        public C1MultiSelectCollection(C1MultiSelect multiSelect)
        {
            _multiSelect = multiSelect;
        }
        /// <summary>
        /// Removing items one by one raises a Remove notification for each item instead of a single
        /// Reset, so listeners see every old item. The loop runs under a lock on the collection
        /// itself.
        /// </summary>
        protected override void ClearItems()
        {
            lock (this)
            {
                while (Count > 0)
                {
                    RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Contains compares with Equals, so inserting an item already present is silently skipped
        /// and the count stays the same.
        /// </summary>
        protected override void InsertItem(int index, object item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }

    /// <summary>
    /// One row of the multi-select list. Owner links the row back to the control. Parent is the
    /// group header row above it and is null for top-level rows.
    /// </summary>
    public class C1MultiSelectItem : ListView.ListViewItem
    {        
        internal C1MultiSelect Owner;

        public C1MultiSelectGroupItem Parent { get; set; }

        #region IsEnabled
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetField(ref _isEnabled, value); }
        }

        private bool _isEnabled = true;
        #endregion

        public C1MultiSelectItem()
        {
        }
        /// <summary>
        /// DataIndex records the item's position in the source so the bound collection can shift it
        /// later when items are inserted, removed or moved.
        /// </summary>
        public C1MultiSelectItem(IDataCollection<object> collection, int dataIndex)
        {
            DataIndex = dataIndex;
            DataCollection = collection;
            Content = collection[dataIndex];
        }

        /// <summary>
        /// Every field write passes through here. Only when IsSelected actually changes and an
        /// owner is set is the new value written to the data item's CheckedMemberPath property (if
        /// both exist) and the owner notified. Other properties are just set.
        /// </summary>
        protected internal override bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var setFieldResult = base.SetField(ref field, value, propertyName);
            if (setFieldResult && propertyName == nameof(IsSelected) && Owner != null)
            {
                if(Owner.CheckedMemberPath != null && Content != null)
                {
                    Content.SetPropertyValue(Owner.CheckedMemberPath, value);
                }
                Owner.OnItemIsSelectedChanged(this);
            }
            return setFieldResult;
        }
    }

    /// <summary>
    /// Header row for one group, built from the group object and its position among sibling groups.
    /// </summary>
    public class C1MultiSelectGroupItem : C1MultiSelectItem
    {
        IDataCollectionGroup<object, object> _group;
        public C1MultiSelectGroupItem()
        {
        }
        public C1MultiSelectGroupItem(IDataCollectionGroup<object, object> group, int dataIndex)
        {
            DataIndex = dataIndex;
            _group = group;
        }

        /// <summary>
        /// Level indexes the list view's group descriptions. With two descriptions, Level 1 gives
        /// the second GroupPath and Level 2 gives null.
        /// </summary>
        internal string GroupPath
        {
            get
            {
                var groupDescriptions = ListView.DataCollection.GetGroupDescriptions();

                return Level < groupDescriptions.Count
                    ? groupDescriptions[Level].GroupPath
                    : null;
                    
            }
        }

        /// <summary>
        /// Shows the group key via ToString, so it needs a row created with a group.
        /// </summary>
        public string GroupText
        {
            get
            {
                return _group.Group.ToString();
            }
        }
    }

    /// <summary>
    /// Rows shown by the multi-select. Changes are copied into the list view once ListView is set.
    /// </summary>
    public class MultiSelectItemsCollection : C1DataCollectionList<C1MultiSelectItem>
    {
        internal C1MultiSelect _multiSelect;
        public MultiSelectItemsCollection(C1MultiSelect multiSelect):base(null)
        {
            _multiSelect = multiSelect;
        }

        internal ListView.C1ListView ListView { get; set; }

        /// <summary>
        /// Each read returns a new empty observable collection wrapped as a data collection. Rows
        /// come in through SetSource or Add.
        /// </summary>
        protected override IDataCollection<C1MultiSelectItem> DataCollection
        {
            get { return new System.Collections.ObjectModel.ObservableCollection<C1MultiSelectItem>().AsDataCollection(); }
        }

        /// <summary>
        /// Until a list view is attached, any change marks the owning control as unbound. After
        /// that, Add, Remove and Replace are copied into the list view's Items; other actions are
        /// only passed to the base.
        /// </summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if(ListView == null)
            {
                _multiSelect._isUnbound = true;
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                        foreach(C1MultiSelectItem row in e.NewItems)
                        {
                            // The row gets the list view before it is added, so list-dependent
                            // members such as GroupPath can reach its DataCollection.
                            row.ListView = ListView;
                            ListView.Items.Add(row);
                        }
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        foreach(C1MultiSelectItem row in e.OldItems)
                        {
                            ListView.Items.Remove(row);
                        }
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                        foreach (C1MultiSelectItem row in e.OldItems)
                        {
                            ListView.Items.Remove(row);
                        }
                        foreach (C1MultiSelectItem row in e.NewItems)
                        {
                            row.ListView = ListView;
                            ListView.Items.Add(row);
                        }
                        break;
                }
            }
            base.OnCollectionChanged(e);
        }
        /// <summary>
        /// With two group descriptions, the grouped wrapper nests two levels of header rows above
        /// the item rows. With none, each source item maps to one plain row with no parent.
        /// </summary>
        internal void BuildItems(IDataCollection<object> itemsSource)
        {
            var groupDepth = itemsSource.GetGroupDescriptions().Count;
            if (groupDepth > 0)
            {
                SetSource(new MultiSelectGroupedItemsDataCollection(groupDepth, null, itemsSource, _multiSelect));
            }
            else
            {
                SetSource(new MultiSelectBoundItemsDataCollecction(itemsSource, null, _multiSelect));
            }
        }
        /// <summary>
        /// A row passed in is adopted by setting its Owner. Any other object is wrapped in a
        /// generated row whose Content is that object.
        /// </summary>
        public void Add(object item)
        {
            if (item is C1MultiSelectItem row)
            {
                row.Owner = _multiSelect;
                base.Add(row);
            }
            else
            {
                var newItem = new C1MultiSelectItem { Content = item, IsGenerated = true, Owner = _multiSelect };
                base.Add(newItem);
            }
        }
        /// <summary>
        /// Both the list view and the control are told the items are cleared before the source is
        /// dropped.
        /// </summary>
        public void Clear()
        {
            ListView?.OnItemsCleared();
            _multiSelect.OnItemsCleared();
            SetSource(null);
        }

        /// <summary>
        /// Does what Clear does, then also disposes the list view's Items.
        /// </summary>
        internal void Dispose()
        {
            ListView?.OnItemsCleared();
            _multiSelect.OnItemsCleared();
            SetSource(null);
            ListView?.Items?.Dispose();
        }
    }

    /// <summary>
    /// Generates one row per source item and adjusts the DataIndex of cached rows so each keeps
    /// pointing at its source position.
    /// </summary>
    internal class MultiSelectBoundItemsDataCollecction : C1CacheDataCollection<C1MultiSelectItem>, IDisposable
    {

        public MultiSelectBoundItemsDataCollecction(IDataCollection<object> source, C1MultiSelectGroupItem parent, C1MultiSelect owner) : base(
            new MultiSelectBoundItemsSelectDataCollection(source, parent, owner)) { }

        /// <summary>
        /// Disposal only detaches the source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Source = null;
        }

        /// <summary>
        /// Indexes are corrected before the base class handles the change.
        /// </summary>
        protected override void OnSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Inserting 2 items at index 3 adds 2 to the cached rows from index 3 on, so a
                    // row at 5 becomes 7.
                    foreach (var item in GetCachedItems(newStartingIndex: e.NewStartingIndex))
                    {
                        item.Item.DataIndex += e.NewItems.Count;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    // Removing 2 items at index 3 lowers the cached rows from index 5 on by 2, so
                    // a row at 5 becomes 3.
                    foreach (var item in GetCachedItems(newStartingIndex: e.OldStartingIndex + e.OldItems.Count))
                    {
                        item.Item.DataIndex -= e.OldItems.Count;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    // Only a change in length shifts later rows. Replacing 1 item with 3 at index
                    // 4 adds 2 to rows from index 5 on.
                    var diff = e.NewItems.Count - e.OldItems.Count;
                    if (diff != 0)
                    {
                        foreach (var item in GetCachedItems(newStartingIndex: e.OldStartingIndex + e.OldItems.Count))
                        {
                            item.Item.DataIndex += diff;
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    // The moved block shifts by step, and the rows it passes over shift the other
                    // way by the block size. Moving 1 item from 2 to 5 sends that row to 5 and
                    // rows 3 to 5 each down by 1.
                    var step = e.NewStartingIndex - e.OldStartingIndex;
                    foreach (var item in GetCachedItems(newStartingIndex: e.OldStartingIndex, newLength: e.OldStartingIndex + e.OldItems.Count - 1))
                    {
                        item.Item.DataIndex += step;
                    }
                    {
                        var asc = step > 0;
                        var nStart = asc ? e.OldStartingIndex + e.OldItems.Count : e.NewStartingIndex;
                        var nEnd = asc ? e.NewStartingIndex + e.OldItems.Count - 1 : e.OldStartingIndex - 1;
                        foreach (var item in GetCachedItems(newStartingIndex: nStart, newLength: nEnd))
                        {
                            item.Item.DataIndex += asc ? -e.OldItems.Count : e.OldItems.Count;
                        }
                    }
                    break;

            }
            base.OnSourceCollectionChanged(sender, e);
        }

        /// <summary>
        /// Projects each source item to a generated row that carries the group parent and the
        /// owning control.
        /// </summary>
        class MultiSelectBoundItemsSelectDataCollection : C1SelectDataCollection<object, C1MultiSelectItem>
        {
            public MultiSelectBoundItemsSelectDataCollection(IDataCollection<object> source, C1MultiSelectGroupItem parent, C1MultiSelect owner)
                : base(source, (index, item) => new C1MultiSelectItem(source, index) { Parent = parent, IsGenerated = true, Owner = owner })
            {
                Parent = parent;
                _owner = owner;
            }

            private C1MultiSelectGroupItem Parent { get; set; }

            /// <summary>
            /// A new row is built on every read, so two reads of the same index give different row
            /// objects.
            /// </summary>
            public override C1MultiSelectItem this[int index]
            {
                get
                {
                    return new C1MultiSelectItem(Source as IDataCollection<object>, index) { Parent = Parent, IsGenerated = true, Owner = _owner };
                }
            }

            C1MultiSelect _owner;
        }
    }

    /// <summary>
    /// Flattens a group tree into rows. Each group becomes a sequence of its header row followed by
    /// its content.
    /// </summary>
    internal class MultiSelectGroupedItemsDataCollection : C1SelectManyDataCollection<object, C1MultiSelectItem>
    {
        public MultiSelectGroupedItemsDataCollection(int level, C1MultiSelectGroupItem parentRow, IDataCollection<object> groups, C1MultiSelect owner) :
            base(groups, (index, item) => CreateGroupCollection(level, parentRow, index, item, owner))
        { }

        private static IReadOnlyList<C1MultiSelectItem> CreateGroupCollection(int level, C1MultiSelectGroupItem parentRow, int index, object item, C1MultiSelect owner)
        {           
            var group = item as IDataCollectionGroup<object, object>;
            var rowGroup = new C1SequenceDataCollection<C1MultiSelectItem>();
            var newRow = new C1MultiSelectGroupItem(group, index) { Parent = parentRow, Owner = owner };

            // Level counts the grouping depth left. At 1, the group's items become plain bound
            // rows; above 1, the group's subgroups are grouped again with level minus one, so
            // depth 2 yields header, sub-header, then items.
            if (level == 1)
            {
                rowGroup.Collections.Add(new MultiSelectBoundItemsDataCollecction(group, newRow, owner));
            }
            else
            {
                rowGroup.Collections.Add(new MultiSelectGroupedItemsDataCollection(level - 1, newRow, group, owner));
            }
            // The header goes in at position 0 after the content is added, leaving the content at
            // position 1, which Dispose reads.
            rowGroup.Collections.Insert(0, new C1WrapDataCollection<C1MultiSelectItem>(new[] { newRow }));
            return rowGroup;
        }

        /// <summary>
        /// Disposes each group's content collection at position 1, whichever of the two kinds it
        /// is. The one-row header wrappers are not disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (C1SequenceDataCollection<C1MultiSelectItem> group in InternalCollections)
                {
                    var subCollection = group.Collections[1];
                    var groupedCollection = subCollection as MultiSelectGroupedItemsDataCollection;
                    if (groupedCollection != null)
                    {
                        groupedCollection.Dispose();
                    }
                    var boundCollection = subCollection as MultiSelectBoundItemsDataCollecction;
                    if (boundCollection != null)
                    {
                        boundCollection.Dispose();
                    }
                }
            }
        }
    }
}
