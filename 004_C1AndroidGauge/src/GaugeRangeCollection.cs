/*
 * Holds a gauge's ranges as an observable list and relays each member's PropertyChanged through a
 * single RangePropertyChanged event. Every mutating override first throws
 * InvalidOperationException when IsReadOnly is set. It then keeps subscriptions in step with
 * membership: inserted or replacing ranges are subscribed, and removed, replaced or cleared ones
 * are unsubscribed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Android.Gauge
{
	public class GaugeRangeCollection : ObservableCollection<GaugeRange>
	{
		internal GaugeRangeCollection(C1Gauge gauge)
		{
			this.Gauge = gauge;
		}

		internal C1Gauge Gauge { get; private set; }

		public bool IsReadOnly { get; internal set; }

		public event PropertyChangedEventHandler RangePropertyChanged;

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
		}

		protected override void InsertItem(int index, GaugeRange range)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			// A range inserted twice is subscribed twice, so each of its changes is relayed twice
			// until both entries are removed.
			range.PropertyChanged += OnRangePropertyChanged;

			base.InsertItem(index, range);
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			base.MoveItem(oldIndex, newIndex);
		}

		protected override void RemoveItem(int index)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}

			// The range is fetched before the base removal, while the index still refers to it.
			var range = base[index];
			range.PropertyChanged -= OnRangePropertyChanged;

			base.RemoveItem(index);
		}

		protected override void SetItem(int index, GaugeRange item)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}

			var range = base[index];
			range.PropertyChanged -= OnRangePropertyChanged;

			item.PropertyChanged += OnRangePropertyChanged;

			base.SetItem(index, item);
		}

		protected override void ClearItems()
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			// Handlers are detached before base.ClearItems, because Items is empty afterwards.
			foreach (var range in this.Items)
			{
				range.PropertyChanged -= OnRangePropertyChanged;
			}

			base.ClearItems();
		}

		void OnRangePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The sender is the range itself, not the collection, so handlers can tell which range
			// changed.
			if (RangePropertyChanged != null)
			{
				RangePropertyChanged(sender, e);
			}
		}
	}
}
