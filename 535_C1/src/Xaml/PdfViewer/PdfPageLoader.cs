/*
 * Page parsing and tile rendering run as small callbacks on the UI dispatcher at idle priority.
 * Staged parsing takes pages from a pending list through header, commands and annotations stages,
 * in slices of about 40 ms. Tile rendering takes per-page requests, splits each page into a
 * zoom-dependent grid and queues single tiles, which are rendered one at a time by an awaited
 * LoadPage. In every queue, pages the viewport callback reports as visible go first, lowest index
 * first. Each Add or Insert takes the dispatcher from the first page element it sees and then
 * schedules its queue. PreparingPage and PreparedPage bracket the work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Windows.UI.Core;
using Windows.UI.Xaml.Controls;
using C1.Xaml;

namespace C1.Xaml.PdfViewer
{
	internal class PdfPageLoader
	{

		/// <summary>
		/// One page waiting for staged parsing; State is the next stage Load runs for it.
		/// </summary>
		private class ItemToLoad
		{
			public PdfPageElement PageElement { get; set; }
			public PdfPageLoadingState State { get; set; }
		}

		/// <summary>
		/// One tile of a page's grid, or, in the request list, a whole-page request with only zoom
		/// and offsets set; ImageRange is the tile range with its prefetch margin.
		/// </summary>
		private class TilePageToLoad
		{
			public int Row { get; set; }
			public int Column { get; set; }
			public double Zoom { get; set; }
			public double VerticalOffset { get; set; }
			public double HorizontalOffset { get; set; }
			public Range ImageRange { get; set; }
			public PdfPageElement PageElement { get; set; }
		}

		private enum PdfPageLoadingState
		{
			Header,
			Commands,
			Annotations,
			Done
		}

		/// <summary>
		/// Time slice for one Load callback, also passed to ContinueLoadingCommands as its budget
		/// per step.
		/// </summary>
		private const int MAX_MILLISECONDS_TO_RUN = 40;
		private Windows.UI.Core.CoreDispatcher _uiDispatcher;
		private bool _isLoading;
		/// <summary>
		/// Tells whether a page index is in view; when null, every page counts as visible.
		/// </summary>
		private Func<int, bool> _isPageInViewport;


		public event EventHandler<PreparingPageEventArgs> PreparingPage;

		/// <summary>
		/// The sender argument is ignored, and the event is raised with this loader as sender.
		/// </summary>
		private void OnPreparingPage(object sender, PreparingPageEventArgs e)
		{
			PreparingPage?.Invoke(this, e);
		}
		public event EventHandler<PreparedPageEventArgs> PreparedPage;

		private void OnPreparedPage(object sender, PreparedPageEventArgs e)
		{
			PreparedPage?.Invoke(this, e);
		}

		/// <summary>
		/// Set when Load raises PreparingPage and cleared when Continue raises PreparedPage after
		/// the parse list drains; LoadTilePage also clears it.
		/// </summary>
		private bool HasStartedPreparing { get; set; }
		/// <summary>
		/// One source for the loader's lifetime; every scheduled dispatcher task gets its token.
		/// </summary>
		private CancellationTokenSource cancel = new CancellationTokenSource();

		private List<PdfPageElement> _pages = new List<PdfPageElement>();
		private List<ItemToLoad> _pending = new List<ItemToLoad>();

		/// <summary>
		/// Window of page indexes that LoadTilePage falls back to when no pending tile is visible;
		/// it only widens.
		/// </summary>
		private int _minIndex = -1;
		private int _maxIndex = -1;

		private List<TilePageToLoad> _pendingTiles = new List<TilePageToLoad>();
		private List<TilePageToLoad> _pendingRequests = new List<TilePageToLoad>();
		/// <summary>
		/// Flags per page index, created by the request Add, so tile work raises PreparingPage and
		/// PreparedPage at most once per index.
		/// </summary>
		private Dictionary<int, bool> _dicIsPrepared = new Dictionary<int, bool>();
		private Dictionary<int, bool> _dicIsPreparing = new Dictionary<int, bool>();

		public PdfPageLoader(Func<int, bool> isPageInViewport)
		{
			_isPageInViewport = isPageInViewport;
		}

		public bool IsSuspended { get; set; }
		/// <summary>
		/// Refills and returns the same shared list on every get, in parse-queue order, so a list
		/// the caller holds changes on the next get.
		/// </summary>
		internal List<PdfPageElement> Pages
		{
			get
			{
				_pages.Clear();
				foreach (PdfPageLoader.ItemToLoad item in this._pending)
				{
					_pages.Add(item.PageElement);
				}

				return _pages;
			}
		}

		/// <summary>
		/// Schedules one LoadTileReqeusts pass; that pass calls this again, so requests drain one
		/// per idle callback.
		/// </summary>
		public void ContinueToLoadTileRequests(TorveRexViewer viewer)
		{
			if (_pendingRequests.Count > 0)
			{
				_uiDispatcher.RunAsync(CoreDispatcherPriority.Idle, new DispatchedHandler(() => LoadTileReqeusts(viewer))).AsTask(cancel.Token);
			}
		}

		public void ContinueToLoadTilePage()
		{
			if (_pendingTiles.Count > 0)
			{
				_uiDispatcher.RunAsync(CoreDispatcherPriority.Idle,
					new DispatchedHandler(() => LoadTilePage())).AsTask(cancel.Token);
			}
		}
		/// <summary>
		/// Schedules another parse slice, or, once the list is empty, raises PreparedPage to close
		/// the PreparingPage raised by Load.
		/// </summary>
		public void Continue()
		{
			if (_pending.Count > 0)
			{
				_uiDispatcher.RunAsync(CoreDispatcherPriority.Idle, new DispatchedHandler(() => Load())).AsTask(cancel.Token);
			}
			else
			{
				if (HasStartedPreparing)
				{
					OnPreparedPage(this, new PreparedPageEventArgs());
					HasStartedPreparing = false;
				}
			}
		}

		/// <summary>
		/// Appends a margin tile. First it drops pending tiles of the same page at another zoom:
		/// one in the same cell, which the new tile replaces, and any outside the new range.
		/// </summary>
		public void Add(PdfPageElement pageElement, int row, int column, double zoom, double verticalOffset, double horizontalOffset, Range range)
		{
			if (_uiDispatcher == null)
			{
				_uiDispatcher = pageElement.Dispatcher;
			}
			
			List<TilePageToLoad> pendingItem =  _pendingTiles.Where(item => ((item.Row == row && item.Column == column) || (item.Row < range.StartRow || item.Row > range.EndRow || item.Column < range.StartColumn || item.Column > range.EndColumn))
			&& item.PageElement.Index == pageElement.Index && item.Zoom != zoom).ToList();
			if (pendingItem != null && pendingItem.Count() != 0)
			{
				foreach (var ex in pendingItem)
				{
					_pendingTiles.Remove(ex);
				}
			}

			_pendingTiles.Add(new TilePageToLoad()
			{
				Column = column,
				Row = row,
				PageElement = pageElement,
				Zoom = zoom,
				VerticalOffset = verticalOffset,
				HorizontalOffset = horizontalOffset,
				ImageRange = range
			});
			ContinueToLoadTilePage();
		}

		/// <summary>
		/// Same as the tile Add, but the tile goes to the front so it renders before margin tiles.
		/// </summary>
		public void Insert(PdfPageElement pageElement, int row, int column, double zoom, double verticalOffset, double horizontalOffset, Range range)
		{
			if (_uiDispatcher == null)
			{
				_uiDispatcher = pageElement.Dispatcher;
			}

			List<TilePageToLoad> pendingItem = _pendingTiles.Where(item => ((item.Row == row && item.Column == column) || (item.Row < range.StartRow || item.Row > range.EndRow || item.Column < range.StartColumn || item.Column > range.EndColumn))
			&& item.PageElement.Index == pageElement.Index && item.Zoom != zoom).ToList();
			if (pendingItem != null && pendingItem.Count() != 0)
			{
				foreach (var ex in pendingItem)
				{
					_pendingTiles.Remove(ex);
				}
			}

			_pendingTiles.Insert(0, new TilePageToLoad()
			{
				Column = column,
				Row = row,
				PageElement = pageElement,
				Zoom = zoom,
				VerticalOffset = verticalOffset,
				HorizontalOffset = horizontalOffset,
				ImageRange = range
			});
			ContinueToLoadTilePage();
		}

		/// <summary>
		/// Queues a whole-page request at the front of the request list and creates the page's
		/// flags the first time its index appears; PushTileRequest splits it into tiles later.
		/// </summary>
		public void Add(PdfPageElement pageElement, double zoom, double verticalOffset, double horizontaolOffset, TorveRexViewer viewer)
		{
			if (_uiDispatcher == null)
			{
				_uiDispatcher = pageElement.Dispatcher;
			}

			IEnumerable<TilePageToLoad> pendingRequests = _pendingRequests.Where(item => item.PageElement == pageElement);
			if (pendingRequests != null)
			{
				_pendingRequests.Insert(0, new TilePageToLoad()
				{
					PageElement = pageElement,
					Zoom = zoom,
					VerticalOffset = verticalOffset,
					HorizontalOffset = horizontaolOffset
				});
			}

			if (!_dicIsPrepared.ContainsKey(pageElement.Index))
			{
				_dicIsPrepared[pageElement.Index] = false;
				_dicIsPreparing[pageElement.Index] = false;
			}
			ContinueToLoadTileRequests(viewer);
		}

		/// <summary>
		/// Queues a page at the front unless it is fully loaded or already queued. With nothing
		/// queued, Continue just ends preparing.
		/// </summary>
		public void Add(PdfPageElement pageElement)
		{
			if (_uiDispatcher == null)
			{
				_uiDispatcher = pageElement.Dispatcher;
			}

			if (!pageElement.IsFullyLoaded && _pending.Where(item => item.PageElement == pageElement).Count() == 0)
			{
				_pending.Insert(0, new PdfPageLoader.ItemToLoad()
				{
					State = PdfPageLoader.PdfPageLoadingState.Header,
					PageElement = pageElement
				});
			}
			Continue();
		}

		/// <summary>
		/// A request whose page has no _systemPage yet stays queued and is retried on the next idle
		/// pass, at the same priority.
		/// </summary>
		public void LoadTileReqeusts(TorveRexViewer viewer)
		{
			// The fallback FirstOrDefault is the most recently inserted request, since requests
			// are inserted at index 0.
			var addItem = _pendingRequests.Where(item => _isPageInViewport == null ? true : _isPageInViewport(item.PageElement.Index)).OrderBy(item => item.PageElement.Index);
			TilePageToLoad item1 = addItem.FirstOrDefault();
			if (item1 == null)
			{
				item1 = _pendingRequests.FirstOrDefault();
			}
			if (item1 != null)
			{
				// The key exists because the request Add created it; PreparingPage fires only for
				// the first request of this index.
				if (!_dicIsPreparing[item1.PageElement.Index])
				{
					OnPreparingPage(this, new PreparingPageEventArgs());
					_dicIsPreparing[item1.PageElement.Index] = true;
				}

				if (item1.PageElement._systemPage != null)
				{
					PushTileRequest(
					item1.Zoom, item1.VerticalOffset, item1.HorizontalOffset, item1.PageElement._pdfPageSize.Width, item1.PageElement._pdfPageSize.Height, viewer, item1.PageElement);

					_pendingRequests.Remove(item1);
				}
				ContinueToLoadTileRequests(viewer);
			}
		}

		/// <summary>
		/// The page becomes a ratio-by-ratio grid, where ratio is zoom rounded up. Example: zoom
		/// 2.5 gives ratio 3, and a page 600 wide gives columns 600*2.5/3 = 500 wide.
		/// </summary>
		internal void PushTileRequest(double zoom, double verticalOffset, double horizontalOffset, double width, double height, TorveRexViewer viewer, PdfPageElement pdfPageElement)
		{
			int ratio = (int)Math.Ceiling(zoom);
			double columnWidth = width * zoom / ratio;
			double rowHeight = height * zoom / ratio;
			var scrollViewer = viewer._elementPageList.ScrollViewer;
			Orientation pageOritentation = viewer.Orientation;
			if (scrollViewer != null)
			{

				int startColumn = 0;
				int endColumn = 0;
				int startRow = 0;
				int endRow = 0;

				// Without a realized container the page's position in the list cannot be computed,
				// so the request is dropped.
				C1ListViewerItem container = viewer._elementPageList.Panel.ItemContainerGenerator.ContainerFromItem(viewer._elementPageList.Items[pdfPageElement.Index]) as C1ListViewerItem;
				double containerHeight = 0;
				double containerWidth = 0;
				if (container != null)
				{
					containerHeight = (container.ActualHeight + container.Margin.Top + container.Margin.Bottom) * zoom;
					containerWidth = (container.ActualWidth + container.Margin.Left + container.Margin.Right) * zoom;
				}
				else
				{
					// there is nothing to do with request.
					return;
				}

				//Pdf viewer has 2 kinds of orientation: Vertical or Horizontal.
				startRow = (pageOritentation == Orientation.Vertical) ? (int)Math.Floor((verticalOffset - pdfPageElement.Index * containerHeight) / rowHeight) : (int)Math.Floor(verticalOffset / rowHeight);
				// Pages are placed at Index times the scaled container size. Example: Index 2,
				// containerHeight 1000, verticalOffset 2300, rowHeight 400, viewport height 600
				// give startRow floor(300/400) = 0 and endRow ceil(900/400) - 1 = 2.
				endRow = (pageOritentation == Orientation.Vertical) ? (int)Math.Ceiling((verticalOffset - pdfPageElement.Index * containerHeight + scrollViewer.ViewportHeight) / rowHeight) - 1 : (int)Math.Ceiling((verticalOffset + scrollViewer.ViewportHeight) / rowHeight) - 1;
				startColumn = (pageOritentation == Orientation.Vertical) ? (int)Math.Floor(horizontalOffset / columnWidth) : (int)Math.Floor((horizontalOffset - pdfPageElement.Index * containerWidth) / columnWidth);
				endColumn = (pageOritentation == Orientation.Vertical) ? (int)Math.Ceiling((horizontalOffset + scrollViewer.ViewportWidth) / columnWidth) - 1 : (int)Math.Ceiling((horizontalOffset - pdfPageElement.Index * containerWidth + scrollViewer.ViewportWidth) / columnWidth) - 1;
				// Start is clamped to 0 and end to the last grid index, ratio - 1.
				startRow = Math.Max(startRow, 0);
				endRow = Math.Min(endRow, ratio - 1);
				startColumn = Math.Max(startColumn, 0);
				endColumn = Math.Min(endColumn, ratio - 1);
				// because some device zoom value is smaller than 1
				if (endRow < 0)
				{
					// A negative end means the viewport ends before this page's first tile, so the
					// whole grid is used.
					endRow = ratio - 1;
				}
				if (endColumn < 0)
				{
					endColumn = ratio - 1;
				}

				// The range is widened by ViewportGap tiles within the grid to prefetch neighbors.
				// Add and Insert use this widened range to drop stale tiles.
				int fromRow = Math.Max(startRow - pdfPageElement.ViewportGap, 0);
				int fromColumn = Math.Max(startColumn - pdfPageElement.ViewportGap, 0);
				int toRow = Math.Min(endRow + pdfPageElement.ViewportGap, ratio - 1);
				int toColumn = Math.Min(endColumn + pdfPageElement.ViewportGap, ratio - 1);

				Range visibleTileRanges = new Range(fromRow, toRow, fromColumn, toColumn);
				// The walk goes from bottom-right to top-left. Visible tiles are inserted at the
				// front, so they end up in row-major order ahead of the appended margin tiles.
				// They go into the document's _parsePageLoader.
				for (int row = toRow; row >= fromRow; row--)
				{

					for (int column = toColumn; column >= fromColumn; column--)
					{
						bool isVisible = column >= startColumn && column <= endColumn && row >= startRow && row <= endRow;
						if (isVisible)
						{
							viewer.Document._parsePageLoader.Insert(pdfPageElement, row, column, zoom, verticalOffset, horizontalOffset, visibleTileRanges);
						}
						else
						{
							viewer.Document._parsePageLoader.Add(pdfPageElement, row, column, zoom, verticalOffset, horizontalOffset, visibleTileRanges);
						}
					}
				}
			}
		}

		/// <summary>
		/// _isLoading lets only one tile load at a time. A callback arriving during a load returns
		/// without rescheduling, and the finishing load reschedules.
		/// </summary>
		public async void LoadTilePage()
		{
			if (_isLoading == false)
			{
				TilePageToLoad item = _pendingTiles.Where(tile => _isPageInViewport == null ? true : _isPageInViewport(tile.PageElement.Index)).OrderBy(tile => tile.PageElement.Index).FirstOrDefault();
				if (item != null)
				{
					// Both bounds start at -1. A visible tile can only raise _maxIndex, for
					// example to 3 for index 3; _minIndex drops only through the fallback.
					if (item.PageElement.Index > _maxIndex)
					{
						_maxIndex = item.PageElement.Index;
					}
					if (item.PageElement.Index < _minIndex)
					{
						_minIndex = item.PageElement.Index;
					}
				}

				// With no visible tile, the window widens by one on each side, for example from
				// -1..3 to -2..4, and the lowest pending page inside it is taken. If none is
				// found, nothing reschedules until another tile is queued.
				if (item == null)
				{
					_maxIndex++;
					_minIndex--;
					item = _pendingTiles.Where(tile => tile.PageElement.Index >= _minIndex && tile.PageElement.Index <= _maxIndex).OrderBy(tile => tile.PageElement.Index).FirstOrDefault();
				}

				if (item != null)
				{
					_isLoading = true;
					await item.PageElement.LoadPage(item.Row, item.Column, item.Zoom, item.VerticalOffset, item.HorizontalOffset, item.ImageRange);
					// Removal waits for the render, so the tile stays listed while it loads.
					_pendingTiles.Remove(item);
					_isLoading = false;
					if (!_dicIsPrepared.ContainsKey(item.PageElement.Index))
					{
						_dicIsPrepared[item.PageElement.Index] = false;
					}

					// PreparedPage fires after the first finished tile of each page index.
					if (_dicIsPrepared[item.PageElement.Index] == false)
					{
						OnPreparedPage(this, new PreparedPageEventArgs());
						_dicIsPrepared[item.PageElement.Index] = true;
					}
					HasStartedPreparing = false;
					ContinueToLoadTilePage();
				}
			}
		}

		/// <summary>
		/// Takes the lowest-index visible page, else the front of the list, and advances its stages
		/// until the slice ends; Continue then schedules the next slice. While IsSuspended it
		/// returns, and nothing here reschedules.
		/// </summary>
		public void Load()
		{
			if (IsSuspended)
			{
				return;
			}

			var addItem = _pending.Where(item => _isPageInViewport == null ? true : _isPageInViewport(item.PageElement.Index)).OrderBy(item => item.PageElement.Index);
			ItemToLoad item1 = addItem.FirstOrDefault();
			if (item1 == null)
			{
				item1 = _pending.FirstOrDefault();
			}
			if (item1 != null)
			{
				if (!HasStartedPreparing)
				{
					OnPreparingPage(this, new PreparingPageEventArgs());
					HasStartedPreparing = true;
				}
				DateTime start = DateTime.Now;
				while ((DateTime.Now - start).TotalMilliseconds < MAX_MILLISECONDS_TO_RUN)
				{
					// Stages run in order; Commands may take several passes until
					// ContinueLoadingCommands returns true.
					switch (item1.State)
					{
						case PdfPageLoadingState.Header:
							item1.PageElement.LoadHeader();
							item1.State = PdfPageLoadingState.Commands;
							break;
						case PdfPageLoadingState.Commands:
							if (item1.PageElement.ContinueLoadingCommands(TimeSpan.FromMilliseconds(MAX_MILLISECONDS_TO_RUN)))
							{
								item1.State = PdfPageLoadingState.Annotations;
							}
							break;
						case PdfPageLoadingState.Annotations:
							item1.PageElement.LoadAnnotations();
							item1.State = PdfPageLoadingState.Done;
							// Done.
							_pending.Remove(item1);
							item1.PageElement.IsFullyLoaded = true;
							item1.PageElement.FinishTextPage();
							break;
					}
				}
				Continue();
			}
		}

		/// <summary>
		/// Cancels the shared token of every scheduled dispatcher task; the source is never
		/// replaced, so tasks scheduled later get a token already canceled.
		/// </summary>
		public void Cancel()
		{
			if (cancel != null)
			{
				cancel.Cancel();
			}
		}
	}
}
