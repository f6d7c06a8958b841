/*
 * Keeps a gauge's ranges in an observable list and forwards each contained range's PropertyChanged
 * through a single RangePropertyChanged event. Insert, replace, remove and clear attach or detach
 * that forwarding handler, so only ranges currently in the collection are forwarded. Every
 * mutation first checks IsReadOnly and throws when it is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;


namespace C1.iOS.Gauge
{
    /// <summary>
    /// Represents the collection containing GaugeRange objects.
    /// </summary>
    public class GaugeRangeCollection : ObservableCollection<GaugeRange>
    {
        internal GaugeRangeCollection(C1Gauge gauge)
        {
            Gauge = gauge;
        }

        internal C1Gauge Gauge
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the collection is readonly or not.
        /// </summary>
        public bool IsReadOnly
        {
            get;
            // Only code in this assembly can lock or unlock the collection; when locked, insert,
            // move, replace, remove and clear all throw InvalidOperationException.
            internal set;
        }

        /// <summary>
        /// Sender is the changed range itself, not the collection.
        /// </summary>
        public event PropertyChangedEventHandler RangePropertyChanged;

        #region implementation ObservableCollection<GaugeRange>

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
        }

        protected override void InsertItem(int index, GaugeRange range)
        {
            if (IsReadOnly)
                throw new InvalidOperationException();

            // Subscribes before the base insert; a null range fails here with a
            // NullReferenceException.
            range.PropertyChanged += OnRangePropertyChanged;
            base.InsertItem(index, range);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            if (IsReadOnly)
                throw new InvalidOperationException();

            base.MoveItem(oldIndex, newIndex);
        }

        protected override void RemoveItem(int index)
        {
            if (IsReadOnly)
                throw new InvalidOperationException();

            // Detaching first means a removed range that is changed later no longer raises
            // RangePropertyChanged.
            this[index].PropertyChanged -= OnRangePropertyChanged;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, GaugeRange item)
        {
            if (IsReadOnly)
                throw new InvalidOperationException();

            this[index].PropertyChanged -= OnRangePropertyChanged;
            item.PropertyChanged += OnRangePropertyChanged;
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            if (IsReadOnly)
                throw new InvalidOperationException();

            // The base clear removes everything at once, so each item's handler must be detached
            // here beforehand.
            foreach (var item in Items)
            {
                item.PropertyChanged -= OnRangePropertyChanged;
            }

            base.ClearItems();
        }

        #endregion

        private void OnRangePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RangePropertyChanged?.Invoke(sender, e);
        }
    }
}
