/*
 * Wraps each change to a Collection<T> (clear, insert, remove, replace) between a
 * CollectionChanging event raised before the list is touched and a CollectionChanged event raised
 * after, both naming the action and index. Handlers of the first event still see the old contents.
 * C1GradientBrush turns CollectionChanged into its own GradientStops property change.
 */
using System.ComponentModel;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document.Util;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document
{
    // collections of notifying items
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class NotifyCollection<TItem> : System.Collections.ObjectModel.Collection<TItem>, INotifyCollection
	{
		public event NotifyCollectionEventHandler CollectionChanging;
		public event NotifyCollectionEventHandler CollectionChanged;

		protected override void ClearItems()
		{
			if (CollectionChanging != null)
				CollectionChanging(this, NotifyCollectionEventArgs.Clear);
			base.ClearItems();
			if (CollectionChanged != null)
				CollectionChanged(this, NotifyCollectionEventArgs.Clear);
		}

		protected override void InsertItem(int index, TItem item)
		{
			if (CollectionChanging != null)
				CollectionChanging(this, new NotifyCollectionEventArgs(CollectionAction.Insert, index));
			base.InsertItem(index, item);
			if (CollectionChanged != null)
				CollectionChanged(this, new NotifyCollectionEventArgs(CollectionAction.Insert, index));
		}

		protected override void RemoveItem(int index)
		{
			if (CollectionChanging != null)
				CollectionChanging(this, new NotifyCollectionEventArgs(CollectionAction.Remove, index));
			base.RemoveItem(index);
			if (CollectionChanged != null)
				CollectionChanged(this, new NotifyCollectionEventArgs(CollectionAction.Remove, index));
		}

		/// <summary>
		/// Assigning through the indexer lands here and reports Set, not a Remove followed by an
		/// Insert; Color1 and Color2 take this path when the end stop already sits at position 0 or
		/// 1.
		/// </summary>
		protected override void SetItem(int index, TItem item)
		{
			if (CollectionChanging != null)
				CollectionChanging(this, new NotifyCollectionEventArgs(CollectionAction.Set, index));
			base.SetItem(index, item);
			if (CollectionChanged != null)
				CollectionChanged(this, new NotifyCollectionEventArgs(CollectionAction.Set, index));
		}
	}
}
