/*
 * Supplies index-based and enumerator-based access for grouped collection views. Two
 * IIndexAccessor types expose an IList, or a slice of a root's view, by position.
 * ItemsInGroupTreeEnumerator walks a tree of CollectionViewGroup objects depth first, yields the
 * items in them (optionally only the first of each non-group list), and can report the group index
 * path of the current item. FlatPageEnumerator walks a C1CollectionView through its indexer, and
 * SourceDescriptionsComparer orders items by the view's sort descriptions, caching the values it
 * reads from each item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace C1.Xaml
{
    /// <summary>
    /// Represents accessor that provides access to any kind of indexed collection, where item is accessed by integer index
    /// </summary>
    internal class ListAccessor : IIndexAccessor
    {
        /// <summary>
        /// Held by reference, so reads go straight to the list and later changes to it show
        /// through.
        /// </summary>
        private readonly IList _list;

        /// <summary>
        /// Initializes an instance of <see cref="ListAccessor"/>
        /// </summary>
        /// <param name="list"></param>
        public ListAccessor(IList list)
        {
            _list = list;
        }

        public object GetAt(int index)
        {
            return _list[index];
        }

        /// <summary>
        /// Returns a number of available items
        /// </summary>
        public int Count
        {
            get
            {
                return _list.Count;
            }
        }
    }

    /// <summary>
    /// Exposes count positions of the root's View starting at startIdx; each item is read from the
    /// view on first access and then cached.
    /// </summary>
    internal class GroupsSnapshotAccessor : IIndexAccessor
    {
        private readonly C1CollectionViewGroupRoot _root;
        private readonly object[] _cache;
        private readonly int _startIdx;
        private readonly int _count;

        public GroupsSnapshotAccessor(C1CollectionViewGroupRoot root, int startIdx, int count)
        {
            _root = root;
            _startIdx = startIdx;
            _count = count;
            _cache = new object[count];
        }

        /// <summary>
        /// An index outside 0 to count-1 throws from the cache array. Null marks an unread slot, so
        /// a null item is read from the view again on each call, while a non-null item keeps the
        /// value seen on first read even if the view changes.
        /// </summary>
        public object GetAt(int index)
        {
            var val = _cache[index];
            if (val == null)
            {
                val = _root.View[_startIdx + index];
                _cache[index] = val;
            }
            return val;
        }

        public int Count
        {
            get { return _count; }
        }
    }

    /// <summary>
    /// Defines an enumerator that enumerates all items in all children trees
    /// </summary>
    internal class ItemsInGroupTreeEnumerator : IEnumerator<object>
    {
        /// <summary>
        /// FirstInGroupItems limits each non-group list to its first entry: a bottom-level group
        /// holding a, b and c yields only a.
        /// </summary>
        public enum EnumerationMode
        {
            //Indicates that all children returned by enumerator
            All,
            //Indicates that only first item in each groups is returned by enumerator
            FirstInGroupItems
        }

        private readonly IList _items;
        /// <summary>
        /// True when the entries of _items are groups or items to descend into; false when they are
        /// the items to yield.
        /// </summary>
        private readonly bool _itemsAreGroups;
        /// <summary>
        /// Enumerator for the child being walked; it is null at leaf level and after the last
        /// child.
        /// </summary>
        private ItemsInGroupTreeEnumerator _curChildGroupsEnumerator;
        private int _curChildIdx = -1;
        private object _current;
        private EnumerationState _enumerationState;
        private readonly EnumerationMode _enumerationMode;

        public ItemsInGroupTreeEnumerator(IList items, bool itemsAreGroups, EnumerationMode enumerationMode)
        {
            _items = items;
            _itemsAreGroups = itemsAreGroups;
            _enumerationMode = enumerationMode;
        }

        public object Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// The first call over a group list searches for the first child that yields anything and
        /// returns false if none does. Later calls drain the current child's enumerator and, when
        /// it ends, move to the next child. At leaf level the method steps through _items. Once the
        /// state is Finished, later calls keep returning false.
        /// </summary>
        public bool MoveNext()
        {
            if (_enumerationState == EnumerationState.NotStarted)
            {
                _enumerationState = EnumerationState.Started;
                //When enumerator is created from items in group, this group itself should be skipped
                if (_itemsAreGroups)
                {
                    MoveToNextEnumerator();
                    if (_curChildGroupsEnumerator == null)
                    {
                        _enumerationState = EnumerationState.Finished;
                        return false;
                    }
                    return true;
                }
            }

            //While nested list enumerator is not empty - iterate through it and pass all children to out
            if (_curChildGroupsEnumerator != null)
            {
                if (_curChildGroupsEnumerator.MoveNext())
                {
                    _current = _curChildGroupsEnumerator.Current;
                }
                else
                {
                    // MoveToNextEnumerator also sets _current to the next child's first item, so
                    // no further step is needed here.
                    MoveToNextEnumerator();
                    if (_curChildGroupsEnumerator == null)
                    {
                        _enumerationState = EnumerationState.Finished;
                    }
                }

            }
            else
            {
                // Only reached at leaf level, or after a group-level enumerator has finished,
                // since a group level keeps a child enumerator until then.
                _curChildIdx++;

                int itemCount = _enumerationMode == EnumerationMode.FirstInGroupItems
                    ? Math.Min(1, _items.Count) : _items.Count;

                if (_curChildIdx < itemCount)
                {
                    _current = _items[_curChildIdx];
                }
                else
                {
                    _current = null;
                    _enumerationState = EnumerationState.Finished;
                }
            }

            return _enumerationState == EnumerationState.Started;
        }

        public void Reset()
        {
            _curChildGroupsEnumerator = null;
            _curChildIdx = -1;
            _current = null;
            _enumerationState = EnumerationState.NotStarted;
        }

        /// <summary>
        /// Appends the positions of the children that lead to the current item, outermost first;
        /// leaf lists add nothing. For an item in the second subgroup of the third top-level group,
        /// it adds 2 and then 1.
        /// </summary>
        public void FillCurrentGroupIndexes(IList<int> indexList)
        {
            if (_curChildGroupsEnumerator != null)
            {
                indexList.Add(_curChildIdx);
                _curChildGroupsEnumerator.FillCurrentGroupIndexes(indexList);
            }
        }

        void IDisposable.Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Advances to the next child and skips groups with ItemCount 0 and children whose
        /// enumerator yields nothing. Bottom-level groups get a leaf enumerator over their Items,
        /// other groups recurse, and a plain item is wrapped in a one-element array so it is
        /// yielded like a leaf. When the list runs out, the child enumerator and _current both
        /// become null, which MoveNext reads as the end.
        /// </summary>
        private void MoveToNextEnumerator()
        {
            _curChildIdx++;
          
            while (_curChildIdx < _items.Count)
            {
                _curChildGroupsEnumerator = null;
                var nextChild = _items[_curChildIdx];

                var group = nextChild as CollectionViewGroup;

                //Skip empty groups.
                if (group == null || group.ItemCount > 0)
                {
                    IList newItems;
                    bool newItemsAreGroups;
                    //Group items are processed recursively
                    if (group != null)
                    {
                        newItems = group.Items;
                        newItemsAreGroups = !group.IsBottomLevel;
                    }
                    else
                    //Proccesing leaf item - single value
                    {
                        newItems = new[] { nextChild };
                        newItemsAreGroups = false;
                    }

                    _curChildGroupsEnumerator = new ItemsInGroupTreeEnumerator(newItems, newItemsAreGroups, _enumerationMode);
                    if (_curChildGroupsEnumerator.MoveNext())
                    {
                        _current = _curChildGroupsEnumerator.Current;
                        break;
                    }
                }
                // Reached only for children that yield nothing. A found child exits with break,
                // which leaves _curChildIdx on it for FillCurrentGroupIndexes.
                _curChildIdx++;
            }

            if (_curChildIdx >= _items.Count)
            {
                _curChildGroupsEnumerator = null;
                _current = null;
            }
        }
    }

    /// <summary>
    /// This enumerator is needed to make enumeration through page instead of the whole CollectionView.
    /// </summary>
    internal class FlatPageEnumerator : IEnumerator<object>
    {
        private readonly C1CollectionView _cv;
        private object _current;
        /// <summary>
        /// -1 before the first MoveNext and -2 after the end, so a finished enumerator stays
        /// finished until Reset, even if Count grows.
        /// </summary>
        private int _idx = -1;

        public FlatPageEnumerator(C1CollectionView cv)
        {
            _cv = cv;
        }

        public void Reset()
        {
            _current = null;
            _idx = -1;
        }

        public object Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            if(_idx == -2)
            {
                return false;
            }
            // _cv.Count is read on every step, so items added or removed during enumeration change
            // where it stops.
            if(++_idx < _cv.Count)
            {
                _current = _cv[_idx];
                return true;
            }
            _idx = -2;
            return false;
        }

        void IDisposable.Dispose()
        {
            Reset();
        }
    }

    /// <summary>
    /// Allows compare two items from source by sort descriptions of CollectionView
    /// </summary>
    internal class SourceDescriptionsComparer : IComparer<object>
    {
        /// <summary>
        /// Comparer&lt;object&gt;.Default orders values through IComparable, puts null before any
        /// non-null value and treats two nulls as equal.
        /// </summary>
        private readonly IComparer _comparer;
        private readonly SortDescriptionCollection _sortDescriptions;
        private readonly ValueAccessorBase[] _valueAccessors;
        /// <summary>
        /// Values read per item, keyed by the item itself; UncachedMode sets this to null.
        /// </summary>
        private Dictionary<object, object[]> _valueCache = new Dictionary<object, object[]>();

        /// <summary>
        /// Creates new instance of <see cref="SourceDescriptionsComparer"/> 
        /// </summary>
        /// <param name="view"></param>
        public SourceDescriptionsComparer(C1CollectionView view)
        {
            _comparer = Comparer<object>.Default;

            _sortDescriptions = view.SortDescriptions;
            // One accessor per sort description, resolved once here. The description collection
            // itself is kept, and each Compare reads Direction from it.
            _valueAccessors = new ValueAccessorBase[_sortDescriptions.Count];

            for (int descriptionIdx = 0; descriptionIdx < _valueAccessors.Length; descriptionIdx++)
            {
                var propertyName = _sortDescriptions[descriptionIdx].PropertyName;
                _valueAccessors[descriptionIdx] 
                    = ValueAccessorBase.GetValueAccessor(propertyName);
            }
        }

        /// <summary>
        /// Drops the cache, so GetValues reads values on every later call. Call it at most once,
        /// since the field is null afterwards.
        /// </summary>
        public void UncachedMode()
        {
            _valueCache.Clear();
            _valueCache = null;
        }

        /// <summary>
        /// Compares two items by their sort descriptions
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            // Descriptions are tried in order, and the first unequal pair decides, negated unless
            // Ascending. With Name ascending then Age descending, comparing (Ann, 30) with (Ann,
            // 40): the names tie, the ages give -1, which becomes 1, so the 30-year-old sorts
            // after. Items whose values are all equal give 0.
            int result = 0;

            int count = _valueAccessors.Length;

            var xValues = GetValues(x);
            var yValues = GetValues(y);

            for (int descriptionIdx = 0; descriptionIdx < count; descriptionIdx++)
            {
                result = _comparer.Compare(xValues[descriptionIdx], yValues[descriptionIdx]);
                if (result != 0)
                {
                    if (_sortDescriptions[descriptionIdx].Direction != ListSortDirection.Ascending)
                    {
                        return -result;
                    }
                    return result;
                }
            }

            return 0;
        }

        /// <summary>
        /// A non-null item's values are read once per description and stored while the cache
        /// exists. The dictionary uses the item's own Equals and GetHashCode, so equal items share
        /// one entry.
        /// </summary>
        private object[] GetValues(object item)
        {
            if (item == null)
            {
                // assumes all sort descriptions cannot cause exceptions (PropertyNotFound)
                return new object[_valueAccessors.Length];
            }

            object[] itemValues;
            if(_valueCache == null || !_valueCache.TryGetValue(item, out itemValues))
            {
                int descriptionsCount = _valueAccessors.Length;
                itemValues = new object[descriptionsCount];
                for (int i = 0; i < descriptionsCount; i++)
                {
                    itemValues[i] = _valueAccessors[i].ReadValue(item);
                }
                if(_valueCache != null)
                {
                    _valueCache[item] = itemValues;
                }
            }

            return itemValues;
        }
    }
}
