using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace C1.UWP.Gauge
{	
	/// <summary>
	/// Represents a collection of GaugeRange objects.
	/// </summary>
	public class GaugeRangeCollection : ObservableCollection<GaugeRange>
	{
		/// <summary>
		/// Initializes a new instance of the GaugeRangeCollection class.
		/// </summary>
		internal GaugeRangeCollection(C1Gauge gauge)
		{
			Gauge = gauge;
		}

		internal C1Gauge Gauge { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the GaugeRangeCollection is read-only.
		/// </summary>
		public bool IsReadOnly { get; internal set; }

		/// <summary>
		/// Occurs when properties of <see cref="GaugeRange"/> objects included in the collection change.
		/// </summary>
		public event PropertyChangedEventHandler RangePropertyChanged;

		/// <summary>
		/// Raises the CollectionChanged event when an element is changed.
		/// </summary>
		/// <param name="e">A <see cref="NotifyCollectionChangedEventArgs"/> which contains arguments for CollectionChanged event.</param>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
		}

		/// <summary>
		/// Gives ability to add new item to the collection.
		/// Overridden to add ability to track PropertyChange events in inserted item.
		/// </summary>
		/// <param name="index">Index for new item.</param>
		/// <param name="range">Item to insert in collection.</param>
		protected override void InsertItem(int index, GaugeRange range)
		{
			// A read-only collection rejects every change before any handler is attached or
			// detached.
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			// Every inserted range gets a handler. A range added twice is subscribed twice and
			// raises RangePropertyChanged twice per change until both copies are removed.
			range.PropertyChanged += OnRangePropertyChanged;
			base.InsertItem(index, range);
		}

		/// <summary>
		/// Gives ability to move item in the collection.
		/// </summary>
		/// <param name="oldIndex">Old item index.</param>
		/// <param name="newIndex">New item index.</param>
		protected override void MoveItem(int oldIndex, int newIndex)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			base.MoveItem(oldIndex, newIndex);
		}

		/// <summary>
		/// Gives ability to remove item from the collection.
		/// Overridden to remove property changed handler from the removing item.
		/// </summary>
		/// <param name="index">Index of an item to remove.</param>
		protected override void RemoveItem(int index)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			// The handler is detached before the base removal, while this[index] still refers to
			// the range being removed.
			this[index].PropertyChanged -= OnRangePropertyChanged;
			base.RemoveItem(index);
		}

		/// <summary>
		/// Gives ability to set item of the collection.
		/// Overridden to replace a property changed handler.
		/// </summary>
		/// <param name="index">Index to put new item.</param>
		/// <param name="item">New item.</param>
		protected override void SetItem(int index, GaugeRange item)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			// Setting the same range at its own index detaches and then reattaches it, which
			// leaves one subscription.
			this[index].PropertyChanged -= OnRangePropertyChanged;
			item.PropertyChanged += OnRangePropertyChanged;
			base.SetItem(index, item);
		}

		/// <summary>
		/// Clears items within the collection.
		/// </summary>
		protected override void ClearItems()
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException();
			}
			// Handlers are detached from every range before the base clear empties Items, so
			// cleared ranges stop reaching RangePropertyChanged.
			foreach (var range in Items)
			{
				range.PropertyChanged -= OnRangePropertyChanged;
			}
			base.ClearItems();
		}

		void OnRangePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (RangePropertyChanged != null)
			{
				// The sender passed on is the range that changed, not the collection.
				RangePropertyChanged(sender, e);
			}
		}
	}
}
