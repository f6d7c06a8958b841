/*
 * Holds chart series, disposes each one when it leaves through Clear or RemoveAt, and caches an
 * ISeries list that any change discards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using DorviRo;

namespace C1.Win.Chart
{
	[ListBindable(false)]
	internal class SeriesCollection : ObservableCollection<Series>
	{
		private IList<ISeries> _list;

		protected override void ClearItems()
		{
			foreach (var item in this)
			{
				item.Dispose();
			}
			base.ClearItems();
		}

		protected override void RemoveItem(int index)
		{
			this[index].Dispose();
			base.RemoveItem(index);
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
			_list = null;
		}

		public IList<ISeries> List
		{
			get
			{
				// The list is rebuilt lazily on first read after a change.
				return _list ?? (_list = this.ToList<ISeries>());
			}
		}
	}
}
