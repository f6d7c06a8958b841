/*
 * Puts page navigation on a client view backed by a paged store. While DeferRefresh is active,
 * page size and index changes are recorded and then applied together when the last deferral ends.
 * Moving to a page raises a cancellable PageChanging event and marks the view as changing. The
 * completed load clears that mark and raises PageChanged. A nested row collection forwards paging
 * to the front end's item wrapper and forbids client-side filtering.
 */
using System;
using C1.LiveLinq.Utils;
using System.Linq;
using System.ComponentModel;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;

namespace C1.Data
{
	public class PagingView<T> : ClientView<T>, IPageCounted, IPaginator
	{
		internal PagedViewImpl<T> Store { get { return (PagedViewImpl<T>)Root; } }
		internal PagingView(PagedViewImpl<T> impl) : base(impl) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IDisposable DeferRefresh()
		{
			// The first deferral captures the current size and index as the pending values.
			if (_deferPageChanges == 0)
				InitPageChanges();
			_deferPageChanges++;

			IDisposable handle = base.DeferRefresh();
			// When the outermost handle is disposed, the pending size and index are sent to the
			// store in one SetPaging call. For example, setting PageSize to 20 and PageIndex to 3
			// inside a deferral results in SetPaging(20, 3).
			return Disposable.Create(()=> { handle.Dispose(); _deferPageChanges--; if (_deferPageChanges == 0) ClearPageChanges(); });
		}

		private bool IsDeferringPageChanges { get { return _deferPageChanges > 0; } }
		private int _deferPageChanges = 0;
		private void InitPageChanges()
		{
			_newPageSize = PageSize;
			_newPageIndex = PageIndex;
		}
		private void ClearPageChanges()
		{
			Store.SetPaging(_newPageSize, _newPageIndex);
		}

		private int _newPageSize;
		private int _newPageIndex;
		/// <summary>
		/// Number of items that the view will display on a page. The default value is 0
		/// which means no paging (only one page containing all the items).
		/// </summary>
		public int PageSize
		{
			get { return Store.FilterFactories; }
			set
			{
				// While deferring, the value only updates the pending size.
				if(IsDeferringPageChanges)
					this._newPageSize = value;
				else
					Store.FilterFactories = value;
			}
		}

		/// <summary>
		/// Current page index (zero-based).It should be smaller than PageCount.
		/// </summary>
		public int PageIndex
		{
			get { return Store.HasLoaded; }
			set { MoveToPageCore(value); }
		}

		public int LoadSize { get { return Store.LoadSize; } set { Store.LoadSize = value; } }
		
		public int TotalItemCount { get { return Store.TotalItemCount; } }
		int IPaginator.PageItemCount { get { return TotalItemCount; } }

		/// <summary>
		/// Number of pages (based on total number of items and PageSize). Returns 1 for PageSize == 0
		/// </summary>
		public int PageCount { get { return Store.PageCount; } }


		private bool MoveToPageCore(int value)
		{
			if (IsDeferringPageChanges)
			{
				// While deferring, the index is only recorded, and false is returned because no
				// move happened yet.
				_newPageIndex = value;
				return false;
			}

			// Raising PageChanging also sets IsPageChanging; it is cleared again in OnLoaded, or
			// here when the store rejects the index.
			if (!RaisePageChanging(value)) return false;

			// The store can still reject the index, for example -1 from MoveToPreviousPage on page
			// 0, and then the changing flag is reset.
			bool moved = this.Store.TrySetPageIndex(value);
			if (!moved) IsPageChanging = false;
			return moved;
		}

		internal override void OnLoaded(ClientViewLoadedEventArgs e)
		{
			base.OnLoaded(e);
			// A completed load ends a page change and notifies listeners.
			IsPageChanging = false;
			var handler = PageChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Paging is possible only with two or more pages.
		/// </summary>
		bool IPaginator.CanChangePage { get { return PageCount > 1; } }

		private bool _isPageChanging = false;
		private bool IsPageChanging
		{
			get { return _isPageChanging; }
			set
			{
				if (_isPageChanging == value) return;

				_isPageChanging = value;
				OnPropertyChanged("IsPageChanging");
			}
		}
		bool IPaginator.IsPageChanging { get { return IsPageChanging; } }

		private bool RaisePageChanging(int newPageIndex)
		{
			// Moving to the current page is not a change, so no event is raised and the move
			// returns false.
			if (PageIndex == newPageIndex) return false;

			var handler = PageChanging;
			if(handler != null)
			{
				PageChangingEventArgs e = new PageChangingEventArgs(newPageIndex);
				handler(this, e);
				if (e.Cancel) return false;
			}

			this.IsPageChanging = true;
			return true;
		}

		/// <summary>
		/// Notifies when the view has been moved to another page.It also means that the
		/// view is loaded newly.
		/// </summary>
		private event EventHandler<EventArgs> PageChanged;
		event EventHandler<EventArgs> IPaginator.PageChanged { add { PageChanged += value; } remove { PageChanged -= value; } }

		/// <summary>
		/// Notifies when the view is ready to move to another page.Can be used to cancel
		/// the page change.
		/// </summary>
		private event EventHandler<PageChangingEventArgs> PageChanging;
		event EventHandler<PageChangingEventArgs> IPaginator.PageChanging { add { PageChanging += value; } remove { PageChanging -= value; } }

		bool IPaginator.MoveToPage(int index)
		{
			return MoveToPageCore(index);
		}
		bool IPaginator.MoveToFirstPage()
		{
			return MoveToPageCore(0);
		}
		bool IPaginator.MoveToLastPage()
		{
			// PageCount - 1 is clamped, so a PageCount of 0 targets page 0 instead of -1.
			return MoveToPageCore(Math.Max(0, PageCount - 1));
		}
		bool IPaginator.MoveToNextPage()
		{
			return MoveToPageCore(PageIndex + 1);
		}
		bool IPaginator.MoveToPreviousPage()
		{
			return MoveToPageCore(PageIndex - 1);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ViewRowCollection<T> CreateRowCollection()
		{
			return new PagingRowCollection(this.FrontEnd);
		}

		private class PagingCollectionView : RowCollectionView<T>
		{
			public PagingCollectionView(PagingRowCollection parent) : base(parent) { }

			/// <summary>
			/// Client-side filtering is disabled for paged rows, and assigning Filter throws.
			/// </summary>
			public override bool CanFilter { get { return false; } }
			public override Predicate<object> Filter
			{
				get
				{
					return base.Filter;
				}
				set
				{
					throw new NotSupportedException(EMData.Paging_ClientFilterNotSupported);
				}
			}
		}

		private class PagingRowCollection : ViewRowCollection<T>, IPageCounted, IPaginator
		{
			IPageCounted _frontEnd;
			public PagingRowCollection(ViewFrontEnd<T> frontEnd) : base(frontEnd)
			{
				// The front end's item wrapper must implement IPageCounted, or the cast throws.
				_frontEnd = (IPageCounted)frontEnd.ItemWrapper;
				// Events from the wrapper are raised again with this collection as the sender.
				_frontEnd.PageChanged += (s, e) => { if (PageChanged != null) PageChanged(this, e); };
				_frontEnd.PageChanging += (s, e) => { if (PageChanging != null) PageChanging(this, e); };
			}

			public override RowCollectionView<T> CreateCollectionView()
			{
				return new PagingCollectionView(this);
			}

			public int PageCount { get { return _frontEnd.PageCount; } }

			public bool CanChangePage { get { return _frontEnd.CanChangePage; } }

			public bool IsPageChanging { get { return _frontEnd.IsPageChanging; } }

			public int ItemCount { get { return _frontEnd.PageItemCount; } }
			int IPaginator.PageItemCount { get { return ItemCount; } }

			public bool MoveToFirstPage()
			{
				return _frontEnd.MoveToFirstPage();
			}

			public bool MoveToLastPage()
			{
				return _frontEnd.MoveToLastPage();
			}

			public bool MoveToNextPage()
			{
				return _frontEnd.MoveToNextPage();
			}

			public bool MoveToPage(int index)
			{
				return _frontEnd.MoveToPage(index);
			}

			public bool MoveToPreviousPage()
			{
				return _frontEnd.MoveToPreviousPage();
			}

			public event EventHandler<EventArgs> PageChanged;
			public event EventHandler<PageChangingEventArgs> PageChanging;

			public int PageIndex
			{
				get { return _frontEnd.PageIndex; }
			}

			public int PageSize
			{
				get
				{
					return _frontEnd.PageSize;
				}
				set
				{
					_frontEnd.PageSize = value;
				}
			}

			public int TotalItemCount
			{
				get { return _frontEnd.TotalItemCount; }
			}
		}
	}
	
}
