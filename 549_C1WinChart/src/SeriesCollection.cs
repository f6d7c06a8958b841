/*
 * Holds chart series and disposes each one when it is removed or the collection is cleared. It
 * caches an ISeries view, and any collection change discards that cache.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using DorviRo;

namespace C1.Win.Chart
{
	[System.ComponentModel.ListBindable(false)]
	internal class SeriesCollection : ObservableCollection<Series>
	{
		private IList<ISeries> _list;

		protected override void ClearItems()
		{
			foreach (Series s in this)
			{
				s.Dispose();
			}
			base.ClearItems();
		}
		protected override void RemoveItem(int index)
		{
			this[index].Dispose();
			base.RemoveItem(index);
		}

		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
			_list = null;
		}

		public IList<ISeries> List
		{
			get 
			{
				// The cache is a snapshot that is rebuilt on the first read after a change.
				if (_list == null)
					_list = this.ToList<ISeries>();
				return _list; 
			}
		}
	}
}
