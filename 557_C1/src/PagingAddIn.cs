/*
 * Declares paging contracts. IPaginator moves between pages through bool-returning methods,
 * exposes page index, page size and item counts, and raises PageChanging and PageChanged events.
 * IPageCounted adds a page count, and ILoadSizing adds a settable load size.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using C1.Data;

internal interface IPageCounted : IPaginator
{
	int PageCount
	{
		get;
	}
}

internal interface ILoadSizing
{
	int LoadSize
	{
		get;
		set;
	}
}

internal interface IPaginator
{
	event EventHandler<EventArgs> PageChanged;
	event EventHandler<PageChangingEventArgs> PageChanging;

	bool MoveToFirstPage();
	bool MoveToLastPage();
	bool MoveToNextPage();
	bool MoveToPage(int page);
	bool MoveToPreviousPage();
    bool CanChangePage
    {
        get;
    }
    bool IsPageChanging
    {
        get;
    }
	int PageIndex
	{
		get;
	}
	int PageSize
	{
		get;
		set;
	}
	int TotalItemCount
	{
		get;
	}
	int PageItemCount
	{
		get;
	}
}
