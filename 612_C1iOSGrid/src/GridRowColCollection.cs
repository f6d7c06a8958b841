/*
 * Observable list of rows or columns that keeps each item's Index equal to its position and
 * forwards members' property changes through ItemPropertyChanged. Each single-item edit raises the
 * internal CollectionChanging event before the list changes, then the usual CollectionChanged
 * after it. The range methods set _changingRange to silence these per-item notifications and raise
 * one CollectionChanging and CollectionChanged pair for the whole batch. MinSize, MaxSize and
 * DefaultSize report their changes through the internal PropertyChanged event declared here.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.iOS.Grid
{
	public class GridRowColCollection<T> : ObservableCollection<T>, INotifyPropertyChanged
		where T : GridRowCol
	{
        /// <summary>
        /// -1 means unset; GridRowCollection then falls back to grid-wide or built-in limits, since
        /// it only honours values of zero or more.
        /// </summary>
        private double _minSize = -1.0f;
        private double _maxSize = -1.0f;
        /// <summary>
        /// True while a range method runs, so inserts, removals and replacements made inside it do
        /// not each raise their own events.
        /// </summary>
        private bool _changingRange;

        /// <summary>
        /// Declared separately from the base collection's notifications and raised through
        /// OnPropertyChanged when a size setting changes.
        /// </summary>
        internal event PropertyChangedEventHandler PropertyChanged;

        public double MinSize
        {
            get { return _minSize; }
            set
            {
                _minSize = value;
                OnPropertyChanged();
            }
        }
        public double MaxSize
        {
            get { return _maxSize; }
            set
            {
                _maxSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null means no collection-level default; the subclass then picks a fallback.
        /// </summary>
        private GridLength? _defaultSize;
        public GridLength? DefaultSize
        {
            get { return _defaultSize; }
            set
            {
                _defaultSize = value;
                OnPropertyChanged();
            }
        }

		/// <summary>
		/// Indexes are shifted before base.InsertItem, so this[i] still holds the items that move
		/// up by one. Example: inserting X at 1 into [A0, B1, C2] raises B to 2 and C to 3, and X
		/// takes 1.
		/// </summary>
		protected override void InsertItem (int index, T item)
		{
			if (!_changingRange) {
                OnCollectionChanging (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Add, item, index));
			}
			item.Index = index;
            item.PropertyChanged += OnItemPropertyChanged;
			for (var i = index; i < this.Count; i++) {
				var row = this [i];
				row.Index = row.Index + 1;
			} base.InsertItem (index, item);
		}

		/// <summary>
		/// Example: removing index 1 from [A0, B1, C2] marks B as -1, unsubscribes it, and lowers C
		/// to 1.
		/// </summary>
		protected override void RemoveItem (int index)
		{
			var row = this [index];
			if (!_changingRange) {
                OnCollectionChanging (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Remove, row, index));
			}
			row.Index = -1;
            row.PropertyChanged -= OnItemPropertyChanged;
			for (var i = index + 1; i < this.Count; i++) {
				var row2 = this [i];
				row2.Index = row2.Index - 1;
			} base.RemoveItem (index);
		}

		/// <summary>
		/// Only items between the two positions shift. Moving 1 to 3 in [A, B, C, D] sets B to 3
		/// and lowers D and C to 2 and 1. Moving 3 to 1 sets D to 1 and raises C and B to 3 and 2.
		/// </summary>
		protected override void MoveItem (int oldIndex, int newIndex)
		{
			var row = this [oldIndex];
			if (!_changingRange) {
                OnCollectionChanging (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Move, row, newIndex, oldIndex));
			}
			row.Index = newIndex;
            var toRight = oldIndex < newIndex;
            var start = toRight ? oldIndex + 1 : newIndex;
			for (var i = toRight ? newIndex : oldIndex - 1; i >= start; i--) {
				var rowB = this [i];
				rowB.Index = rowB.Index + (toRight ? -1 : 1);
			} base.MoveItem (oldIndex, newIndex);
		}

		/// <summary>
		/// Detaches every item (Index -1, handler removed) before the base empties the list;
		/// announced as a single Reset.
		/// </summary>
		protected override void ClearItems ()
		{
			if (!_changingRange) {
                OnCollectionChanging (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Reset));
			}
			foreach (var i in this.Items) {
				i.Index = -1;
				i.PropertyChanged -= OnItemPropertyChanged;
			} base.ClearItems ();
		}

		/// <summary>
		/// The replaced item is detached and stops forwarding property changes; the new item takes
		/// over the same index and subscription.
		/// </summary>
		protected override void SetItem (int index, T item)
		{
			var row = this [index];
			if (!_changingRange) {
                OnCollectionChanging (new NotifyCollectionChangedEventArgs (NotifyCollectionChangedAction.Replace, item, row, index));
			}
			row.Index = -1;
			row.PropertyChanged -= OnItemPropertyChanged;
			item.PropertyChanged += OnItemPropertyChanged;
			item.Index = index;
			base.SetItem (index, item);
		}

        internal event PropertyChangedEventHandler ItemPropertyChanged;

        internal event NotifyCollectionChangedEventHandler CollectionChanging;

        /// <summary>
        /// Raised before the list is modified, so handlers still see the old contents; range
        /// methods call this before setting _changingRange so their batch event is not suppressed.
        /// </summary>
        private void OnCollectionChanging(NotifyCollectionChangedEventArgs e)
        {
            if (!_changingRange && CollectionChanging != null)
            {
                CollectionChanging(this, e);
            }
        }

        /// <summary>
        /// Drops the base notification for each item changed during a range; the range method
        /// raises one combined event after clearing the flag.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_changingRange)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Relays a member item's property change, keeping the item as sender.
        /// </summary>
        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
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

        /// <summary>
        /// Appends the range at the end by inserting at the current Count.
        /// </summary>
        internal void AddRange(IEnumerable<T> range)
        {
            int index = Count;
            InsertRange(index, range);
        }

        /// <summary>
        /// The range is copied to a list once so it is enumerated a single time and the same list
        /// feeds both events. Items go in one by one through InsertItem, so indexes stay correct
        /// after each step. The finally block clears the flag so later edits notify again.
        /// </summary>
        internal void InsertRange(int startingIndex, IEnumerable<T> range)
        {
            var items = range.ToList();

            try
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startingIndex));

                _changingRange = true;

                for (var i = 0; i < items.Count; i++)
                {
                    Insert(startingIndex + i, items[i]);
                }
            }
            finally
            {
                _changingRange = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startingIndex));
            }
        }

        /// <summary>
        /// The removed items are gathered in their original order by walking from the last index
        /// back and inserting at the front. Example: startingIndex 2, count 3 visits 4, 3, 2 and
        /// yields [item2, item3, item4]. Removal also runs from the highest index down, so
        /// positions not yet removed are not shifted.
        /// </summary>
        internal void RemoveRange(int startingIndex, int count)
        {
            var items = new List<T>();
            int i, j;

            try
            {
                // buid the removed items
                for (i = 0; i < count; i++)
                {
                    j = startingIndex + (count - i) - 1;
                    items.Insert(0, this[j]);
                }

                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items, startingIndex));

                _changingRange = true;

                for (i = 0; i < count; i++)
                {
                    j = startingIndex + (count - i) - 1;
                    RemoveAt(j);
                }
            }
            finally
            {
                _changingRange = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items, startingIndex));
            }
        }

        /// <summary>
        /// Replaces as many consecutive items as the range holds, from startingIndex on; the old
        /// items are captured first so both events can carry them, and each assignment goes through
        /// SetItem, which detaches the old item.
        /// </summary>
        internal void ReplaceRange(int startingIndex, IEnumerable<T> range)
        {
            var newItems = range.ToList();
            var oldItems = new List<T>();

            try
            {
                for (var i = 0; i < newItems.Count; i++)
                {
                    oldItems.Add(this[startingIndex + i]);
                }

                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems, startingIndex));

                _changingRange = true;

                for (var i = 0; i < newItems.Count; i++)
                {
                    this[startingIndex + i] = newItems[i];
                }
            }
            finally
            {
                _changingRange = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems, startingIndex));
            }
        }

        /// <summary>
        /// Clear and Add run with the flag set, so listeners get only the one Reset before and the
        /// one after.
        /// </summary>
        internal void Reset(IEnumerable<T> newItems)
        {
            try
            {
                OnCollectionChanging(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                _changingRange = true;
                Clear();
                foreach (var item in newItems)
                {
                    Add(item);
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
