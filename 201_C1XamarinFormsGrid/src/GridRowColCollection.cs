// Written for the build from its callers (the Xamarin.Forms grid 201 and the Android grid 005 alike: FlexGrid, GridColumnCollection, GridContentRowCollection,
// GridPanel and the cell factory): the row or column list of the Android grid. Its entries come from a collection
// view (CreateInternalList, overridden by the column and content-row collections) that is read through a cache,
// so rows made from the data source are created when first read. The iOS (612) and UWP (040) grids hold a list
// form of it over ObservableCollection in their own namespaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using C1.CollectionView;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Row or column list in which every loaded entry's Index equals its position.
    /// CollectionChanging is raised before a change and CollectionChanged after it.
    /// </summary>
    public class GridRowColCollection<T> : IList<T>, IReadOnlyList<T>, INotifyCollectionChanged, INotifyPropertyChanged
        where T : GridRowCol
    {
        private readonly C1CacheCollectionView<T> _items;
        private double _minSize = -1;
        private double _maxSize = -1;
        private GridLength? _defaultSize;
        private int _animationsDisabled;

        internal GridRowColCollection()
        {
            // The subclasses keep the list they create, so it is made before anything else.
            _items = new C1CacheCollectionView<T>(CreateInternalList());
            _items.ItemLoaded += (s, e) =>
            {
                e.Item.Index = e.Index;
                OnItemLoaded(e.Item);
            };
            _items.ItemUnloaded += (s, e) =>
            {
                OnItemUnloaded(e.Item);
                e.Item.Index = -1;
            };
            _items.CollectionChanging += (s, e) => CollectionChanging?.Invoke(this, e);
            _items.CollectionChanged += (s, e) =>
            {
                UpdateIndexes();
                CollectionChanged?.Invoke(this, e);
            };
        }

        internal virtual ICollectionView<T> CreateInternalList()
        {
            return new ObservableCollection<T>().ToCollectionView();
        }

        internal virtual void OnItemLoaded(T item)
        {
            item.PropertyChanged += OnItemPropertyChanged;
            item.PropertyChanging += OnItemPropertyChanging;
        }

        internal virtual void OnItemUnloaded(T item)
        {
            item.PropertyChanged -= OnItemPropertyChanged;
            item.PropertyChanging -= OnItemPropertyChanging;
        }

        private void UpdateIndexes()
        {
            foreach (var loaded in _items.GetLoadedItems())
            {
                loaded.Item.Index = loaded.Index;
            }
        }

        #region sizes

        /// <summary>
        /// Gets or sets the minimum size of the entries; a negative value means not set.
        /// </summary>
        public double MinSize
        {
            get { return _minSize; }
            set { _minSize = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the maximum size of the entries; a negative value means not set.
        /// </summary>
        public double MaxSize
        {
            get { return _maxSize; }
            set { _maxSize = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the default size of the entries; null takes the grid's.
        /// </summary>
        public GridLength? DefaultSize
        {
            get { return _defaultSize; }
            set { _defaultSize = value; OnPropertyChanged(); }
        }

        #endregion

        #region animations

        /// <summary>
        /// Whether changes of this collection are animated: not inside <see cref="DisableAnimations"/>, nor when the
        /// grid that owns it has IsAnimated off (the grid then neither keeps the changed cells for an animation nor
        /// schedules one).
        /// </summary>
        internal bool AnimationsEnabled => _animationsDisabled == 0 && OwnerGrid?.IsAnimated != false;

        private FlexGrid OwnerGrid => (this as GridColumnCollection)?.Grid ?? (this as GridRowCollection)?.Grid;

        internal IDisposable DisableAnimations()
        {
            _animationsDisabled++;
            return new AnimationsScope(this);
        }

        private sealed class AnimationsScope : IDisposable
        {
            private GridRowColCollection<T> _owner;
            public AnimationsScope(GridRowColCollection<T> owner) { _owner = owner; }
            public void Dispose()
            {
                if (_owner != null)
                {
                    _owner._animationsDisabled--;
                    _owner = null;
                }
            }
        }

        #endregion

        #region list

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get { return _items[index]; }
            set { _items.ReplaceAsync(index, value); }
        }

        public int IndexOf(T item)
        {
            for (int i = 0; i < Count; i++)
            {
                if (Equals(this[i], item))
                    return i;
            }
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public void Add(T item) => Insert(Count, item);

        public void Insert(int index, T item)
        {
            _items.InsertAsync(index, item);
        }

        public bool Remove(T item)
        {
            var index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAsync(index);
        }

        public void Move(int oldIndex, int newIndex)
        {
            _items.MoveAsync(oldIndex, newIndex);
        }

        public void Clear()
        {
            RemoveRange(0, Count);
        }

        internal void AddRange(IEnumerable<T> range)
        {
            foreach (var item in range.ToList())
            {
                Add(item);
            }
        }

        internal void RemoveRange(int startingIndex, int count)
        {
            // Back to front, so the lower positions stay valid.
            for (int i = startingIndex + count - 1; i >= startingIndex; i--)
            {
                RemoveAt(i);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        #region events

        internal event NotifyCollectionChangedEventHandler CollectionChanging;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        internal event PropertyChangedEventHandler ItemPropertyChanged;

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }

        /// <summary>Raised before a loaded row's or column's property changes (a platform renderer follows it).</summary>
        internal event System.ComponentModel.PropertyChangingEventHandler ItemPropertyChanging;

        private void OnItemPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            ItemPropertyChanging?.Invoke(sender, e);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
