using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
#if WINDOWS_UWP
using Windows.UI.Xaml;
namespace C1.UWP.Grid
#else
using System.Windows;
namespace C1.WPF.Grid
#endif
{

    /// <summary>
    /// Keeps each item's Index equal to its position and raises CollectionChanging before every
    /// change. Range operations send one Changing and one Changed notification for the whole batch
    /// instead of one per item.
    /// </summary>
    public class GridRowColCollection<T> : ObservableCollection<T>, INotifyPropertyChanged where T : GridRowCol
    {
        /// <summary>
        /// -1 means unset, and the derived collections then fall back to grid-level sizes.
        /// </summary>
        private double _minSize = -1;
        private double _maxSize = -1;
        private bool _changingRange = false;
        private GridLength? _defaultSize = null;

        internal event PropertyChangedEventHandler PropertyChanged;

        public double MinSize
        {
            get { return _minSize; }
            set { _minSize = value; OnPropertyChanged(); }
        }

        public double MaxSize
        {
            get { return _maxSize; }
            set { _maxSize = value; OnPropertyChanged(); }
        }
        
        public GridLength? DefaultSize
        {
            get { return _defaultSize; }
            set { _defaultSize = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The loop runs before the base insert, so this[i] still holds the old layout. Inserting
        /// at 2 into five items moves the items at 2..4 to Index 3..5.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            if (!_changingRange)
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
            item.Index = index;
            item.PropertyChanged += OnItemPropertyChanged;
            for (int i = index; i < Count; i++)
            {
                this[i].Index = this[i].Index + 1;
            }
            base.InsertItem(index, item);
        }

        /// <summary>
        /// The removed item gets Index -1 and stops forwarding property changes. Every later item
        /// shifts down by one.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            T item = this[index];
            if (!_changingRange)
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            }
            item.Index = -1;
            item.PropertyChanged -= OnItemPropertyChanged;
            for (int i = index + 1; i < Count; i++)
            {
                this[i].Index = this[i].Index - 1;
            }
            base.RemoveItem(index);
        }

        /// <summary>
        /// Only items between the two positions shift. Moving 1 to 4 decrements the items at 2..4;
        /// moving 4 to 1 increments the items at 1..3.
        /// </summary>
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            T item = this[oldIndex];
            if (!_changingRange)
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex));
            }
            item.Index = newIndex;
            var indexInc = oldIndex < newIndex;
            var firstIndex = indexInc ? oldIndex + 1 : newIndex;
            var lastIndex = indexInc ? newIndex : oldIndex - 1;
            var sign = indexInc ? -1 : 1;
            for (int i = firstIndex; i <= lastIndex; i++)
            {
                this[i].Index = this[i].Index + sign;
            }
            base.MoveItem(oldIndex, newIndex);
        }

        protected override void ClearItems()
        {
            if (!_changingRange)
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            foreach (GridRowCol item in Items)
            {
                item.Index = -1;
                item.PropertyChanged -= OnItemPropertyChanged;
            }
            base.ClearItems();
        }

        /// <summary>
        /// The replaced item is detached with Index -1, so it no longer reports a position.
        /// </summary>
        protected override void SetItem(int index, T item)
        {
            T oldItem = this[index];
            if (!_changingRange)
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
            }
            oldItem.Index = -1;
            oldItem.PropertyChanged -= OnItemPropertyChanged;
            item.PropertyChanged += OnItemPropertyChanged;
            item.Index = index;
            base.SetItem(index, item);
        }

        /// <summary>
        /// Raised before the collection is modified, so handlers still see the old contents and
        /// indices.
        /// </summary>
        internal event NotifyCollectionChangedEventHandler CollectionChanging;

        private void OnCollectionChanging(NotifyCollectionChangedEventArgs e)
        {
            if (!_changingRange && CollectionChanging != null)
            {
                CollectionChanging(this, e);
            }
        }

        /// <summary>
        /// Suppressed during range operations; the range method raises one combined notification
        /// when it finishes.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_changingRange) { base.OnCollectionChanged(e); }
        }


        internal event PropertyChangedEventHandler ItemPropertyChanged;
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ItemPropertyChanged != null)
            {
                ItemPropertyChanged(sender, e);
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void AddRange(IEnumerable<T> range)
        {
            var index = Count;
            this.InsertRange(index, range);
        }

        internal void InsertRange(int startingIndex, IEnumerable<T> range)
        {
            // Copied to a list so the source is enumerated once and the same items go into both
            // notifications.
            var items = range.ToList();
            try
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startingIndex));
                // Set after CollectionChanging, because OnCollectionChanging raises nothing while
                // the flag is on.
                _changingRange = true;
                for (int i = 0; i < items.Count; i++)
                {
                    this.Insert(startingIndex + i, items[i]);
                }
            }
            finally
            {
                // Clears the flag so later single edits notify again. Changed is raised here even
                // if an insert throws.
                _changingRange = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startingIndex));
            }
        }

        internal void RemoveRange(int startingIndex, int count)
        {
            var items = new List<T>();
            try
            {
                // Walks from the last index down and inserts at the front, so items ends in
                // ascending order. With start 2 and count 3 it reads 4, 3, 2 and holds [2, 3, 4].
                for (int i = 0; i < count; i++)
                {
                    var index = startingIndex + (count - i - 1);
                    items.Insert(0, this[index]);
                }
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items, startingIndex));
                _changingRange = true;

                // Removing from the highest index down keeps lower indices unshifted while the
                // loop runs.
                for (int i = 0; i < count; i++)
                {
                    var index = startingIndex + (count - i - 1);
                    this.RemoveAt(index);
                }
            }
            finally
            {
                _changingRange = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items, startingIndex));
            }
        }

        internal void ReplaceRange(int startingIndex, IEnumerable<T> range)
        {
            var items = range.ToList();
            var oldItems = new List<T>();
            try
            {
                // Old items are captured before any replacement so the notification carries both
                // lists. The range must lie within the current items.
                for (int i = 0; i < items.Count; i++)
                {
                    oldItems.Add(this[startingIndex + i]);
                }
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, items, oldItems, startingIndex));
                _changingRange = true;

                for (int i = 0; i < items.Count; i++)
                {
                    this[startingIndex + i] = items[i];
                }
            }
            finally
            {
                _changingRange = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, items, oldItems, startingIndex));
            }
        }

        /// <summary>
        /// Clears and refills under a single pair of Reset notifications.
        /// </summary>
        internal void Reset(IEnumerable<T> newItems)
        {
            try
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                _changingRange = true;
                this.Clear();
                foreach (var item in newItems)
                {
                    this.Add(item);
                }
            }
            finally
            {
                _changingRange = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
