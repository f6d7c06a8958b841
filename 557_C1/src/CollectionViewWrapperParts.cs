// Written from their caller (CollectionViewWrapper.cs): what the collection view wrapper falls back to when its
// inner view has no paging (one page of every item) or cannot be edited (nothing may be added or removed).
using System;
using System.ComponentModel;
using C1.Data;

/// <summary>The paging of a view without pages: one page, holding every item of the view.</summary>
internal class StubPageView : IPaginator
{
	readonly ICollectionView _view;
	int _pageSize;

	public StubPageView(ICollectionView view)
	{
		_view = view;
	}

	public event EventHandler<EventArgs> PageChanged { add { } remove { } }
	public event EventHandler<PageChangingEventArgs> PageChanging { add { } remove { } }

	public bool MoveToFirstPage() { return true; }
	public bool MoveToLastPage() { return true; }
	public bool MoveToNextPage() { return false; }
	public bool MoveToPage(int page) { return page == 0; }
	public bool MoveToPreviousPage() { return false; }
	public bool CanChangePage { get { return false; } }
	public bool IsPageChanging { get { return false; } }
	public int PageIndex { get { return 0; } }

	/// <summary>Kept for the paging a later view takes over; this view shows every item on its page.</summary>
	public int PageSize
	{
		get { return _pageSize; }
		set { _pageSize = value; }
	}

	public int TotalItemCount { get { return PageItemCount; } }

	public int PageItemCount
	{
		get
		{
			int count = 0;
			foreach (var item in _view)
				count++;
			return count;
		}
	}
}

/// <summary>The editing of a view that cannot be edited: nothing may be added, edited away or removed.</summary>
internal class StubEditableCollectionView : IEditableCollectionView
{
	public static readonly StubEditableCollectionView Instance = new StubEditableCollectionView();

	public NewItemPlaceholderPosition NewItemPlaceholderPosition
	{
		get { return NewItemPlaceholderPosition.None; }
		set { if (value != NewItemPlaceholderPosition.None) throw new NotSupportedException(); }
	}

	public bool CanAddNew { get { return false; } }
	public object AddNew() { throw new NotSupportedException(); }
	public void CommitNew() { }
	public void CancelNew() { }
	public bool IsAddingNew { get { return false; } }
	public object CurrentAddItem { get { return null; } }
	public bool CanRemove { get { return false; } }
	public void RemoveAt(int index) { throw new NotSupportedException(); }
	public void Remove(object item) { throw new NotSupportedException(); }
	public void EditItem(object item) { }
	public void CommitEdit() { }
	public void CancelEdit() { }
	public bool CanCancelEdit { get { return false; } }
	public bool IsEditingItem { get { return false; } }
	public object CurrentEditItem { get { return null; } }
}
