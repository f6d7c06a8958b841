/*
 * Wraps a parsed PDF as a read-only list of page contexts, which the indexer creates on first use
 * and caches by index. The constructor connects three page loaders to the document's preparing and
 * prepared events, and turns the parser's link clicks into page jumps or navigation requests. Text
 * selection works on character offsets into all pages' text joined end to end. Select walks the
 * pages, subtracting each page's text length, and PaintHighlights draws each page's share into
 * that page's selection path while recording start and end areas that ShowThumbs and
 * ScrollIntoView read later. Page wrappers get their elements through the indexer's callback, and
 * Close releases wrappers, cached contexts, loaders and the parser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using System.Linq;

namespace C1.Xaml.PdfViewer
{
	// Represents a PDF document consisting of a collection of page images.
	internal class TorveRexDocument : IList<TorveRexPageContext>
	{
		internal PdfParser _pdfParser = null;
		internal PdfPageLoader _loader = null;
		/// <summary>
		/// Page contexts keyed by zero-based page index; the indexer fills it and Close closes and
		/// empties it.
		/// </summary>
		internal Dictionary<int, TorveRexPageContext> _cache = new Dictionary<int, TorveRexPageContext>();

		/// <summary>
		/// Cached text of every parsed page joined together; null means Text has not built it yet.
		/// </summary>
		private string _text = null;
		/// <summary>
		/// Offsets into the joined document text for the main selection; the two OfPages fields
		/// hold the same values when Select is given an explicit pages list.
		/// </summary>
		private int _selectionStart = 0;
		private int _selectionLength = 0;
		private int _selectionStartOfPages = 0;
		private int _selectionLengthOfPages = 0;
		/// <summary>
		/// Two separate highlight stores: the first for the viewer's own pages, the second for a
		/// pages list passed to Select; ClearHighlights and PaintHighlights choose between them
		/// with their isSpecializedPages flag.
		/// </summary>
		private PdfTextSelection _selectionHighlights = new PdfTextSelection();
		private PdfTextSelection _selectionHighlightsOfPages = new PdfTextSelection();
		private EventHandler<ParsingErrorEventArgs> _parsingError;
		private EventHandler<RequestNavigateEventArgs> _requestNavigate;
		private EventHandler<PreparingPageEventArgs> _preparingPage;
		private EventHandler<PreparedPageEventArgs> _preparedPage;
		private EventHandler<EventArgs> _clearHighlights;
		/// <summary>
		/// The operation loader forwards only PreparingPage and the parse loader only PreparedPage,
		/// while the main loader forwards both.
		/// </summary>
		internal PdfPageLoader _operationLoader = null;
		internal PdfPageLoader _parsePageLoader = null;
		/// <summary>
		/// One wrapper per parsed page in parser order, created only when the render mode is not
		/// System; selection code indexes it with page indices.
		/// </summary>
		internal List<PdfPageWrapper> _PageWrappers = new List<PdfPageWrapper>();
		/// <summary>
		/// Which end of the selection moves when it is extended: Forward means the end moves and
		/// the start stays fixed as the anchor.
		/// </summary>
		internal LogicalDirection _selectionExtend = LogicalDirection.Forward;
		/// <summary>
		/// Pages holding the first and last highlighted fragments, set by SelectSingleTextBlock,
		/// PaintHighlights (start) and Select (end).
		/// </summary>
		private int _startPageIndex;
		private int _endPageIndex;
		/// <summary>
		/// Highlight bounds after the page's render transform; Rect.Empty means nothing has been
		/// drawn yet, and ShowThumbs then does nothing. _startArea keeps the untransformed bounds
		/// of the selection's first fragment.
		/// </summary>
		private Rect _startHighlightArea = Rect.Empty;
		private Rect _endHighlightArea = Rect.Empty;
		private Rect _startArea = Rect.Empty;

		// indicates the ActionCompleted event of context menu is raised or not, the default value is true.   
		internal bool _contextMenuIsCompleted = true;
		/// <summary>
		/// Re-raises the error with the document, not the original sender, as the event source.
		/// </summary>
		internal void OnParsingError(object sender, ParsingErrorEventArgs e)
		{
			if (_parsingError != null)
			{
				_parsingError.Invoke(this, e);
			}
		}

		public event EventHandler<ParsingErrorEventArgs> ParsingError
		{
			add
			{
				// Compare-exchange loop: it retries until the field still holds the delegate read
				// before combining, so concurrent add and remove calls cannot drop a handler. The
				// other events below use the same pattern.
				var handler = _parsingError;
				EventHandler<ParsingErrorEventArgs> p;
				do
				{
					p = handler;
					EventHandler<ParsingErrorEventArgs> c = (EventHandler<ParsingErrorEventArgs>)Delegate.Combine(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _parsingError, c, p);
				} while (handler != p);
			}
			remove
			{
				var handler = _parsingError;
				EventHandler<ParsingErrorEventArgs> p;
				do
				{
					p = handler;
					EventHandler<ParsingErrorEventArgs> c = (EventHandler<ParsingErrorEventArgs>)Delegate.Remove(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _parsingError, c, p);
				} while (handler != p);
			}
		}

		/// <summary>
		/// Creates new TorveRexDocument using the given parser and renderMode.
		/// </summary>
		/// <param name="stream">The stream to open as PDF document.</param>
		/// <param name="password">Password for decryption.</param>
		/// <param name="renderMode">Render mode used for PDF document parsing.</param>
		public TorveRexDocument(Stream stream, string password, RenderMode renderMode, PdfParser pdfParser, Func<int, bool> isPageInViewport = null, Action<int, double, bool, ViewMode?> goToDestinationAction = null)
		{
			_pdfParser = pdfParser;
			// The render mode is set before the page list is read below, because it decides
			// whether wrappers are built.
			_pdfParser.RenderMode = renderMode;
			// All three loaders share the same viewport test.
			_loader = new PdfPageLoader(isPageInViewport);
			_loader.PreparingPage += OnPreparingPage;
			_loader.PreparedPage += OnPreparedPage;
			_operationLoader = new PdfPageLoader(isPageInViewport);
			_operationLoader.PreparingPage += OnPreparingPage;
			_parsePageLoader = new PdfPageLoader(isPageInViewport);
			_parsePageLoader.PreparedPage += OnPreparedPage;
			_pdfParser.NavigateLink += (s, e) =>
			{
				try
				{
					// Link clicks are ignored while layout is suspended.
					if (_loader.IsSuspended) 
					{
						return;
					}
					Uri uri = null;
					if (!string.IsNullOrEmpty(e.Uri))
					{
						// An absolute URI is tried first, then a relative one; if neither parses,
						// uri stays null.
						try
						{
							uri = new Uri(e.Uri);
						}
						catch
						{
							try
							{
								uri = new Uri(e.Uri, UriKind.Relative);
							}
							catch
							{
								// avoid unhandle exception.
							}
						}
					}
					else if (e.PageIndex > -1)
					{
						// Page-only links pass a one-based page number, so PageIndex 4 goes to
						// page 5.
						goToDestinationAction.Invoke(e.PageIndex + 1, e.TopOffset, false, e.PageViewMode);
					}
					// Raised for every link handled while not suspended, including page-only
					// links, where uri is null.
					OnRequestNavigate(new RequestNavigateEventArgs(string.Empty, uri));
				}
				catch
				{
					// avoid unhandle exception.
				}
			};
			// In System mode pages come from SystemPages, so no wrappers exist for the selection
			// code.
			if (renderMode != RenderMode.System)
			{
				for (int i = 0; i < _pdfParser.Pages.Count; i++)
				{
					PdfPageWrapper pageWrapper = new PdfPageWrapper();
					pageWrapper.PdfPage = _pdfParser.Pages[i];
					_PageWrappers.Add(pageWrapper);
				}
			}
		}

		/// <summary>
		/// Show the thumb when the selection is found within the visible area.
		/// </summary>
		public void ShowThumbs(TorveRexViewer viewer)
		{

			// Nothing is shown without drawn highlights, with an empty selection, or when either
			// end's page element is not attached to a parent.
			if (_startHighlightArea == Rect.Empty || _endHighlightArea == Rect.Empty ||
				this.SelectionLength == 0 || this._PageWrappers[_startPageIndex].PageElement.Parent == null ||
				this._PageWrappers[_endPageIndex].PageElement.Parent == null)
			{
				return;
			}

			// The start thumb anchors at the bottom-left of the first fragment and the end thumb
			// at the bottom-right of the last; both are mapped into scroll viewer coordinates and
			// centred by subtracting half the thumb width.
			Point StartPoint = new Point(_startHighlightArea.Left, _startHighlightArea.Bottom);
			Point EndPoint = new Point(_endHighlightArea.Right, _endHighlightArea.Bottom);

			StartPoint = ((this._PageWrappers[_startPageIndex].PageElement.Parent) as UIElement).C1TransformToVisual(viewer.ScrollViewer).TransformPoint(StartPoint);
			EndPoint = ((this._PageWrappers[_endPageIndex].PageElement.Parent) as UIElement).C1TransformToVisual(viewer.ScrollViewer).TransformPoint(EndPoint);
			ShowFrameworkElement(viewer.StartThumb, StartPoint.X - viewer.StartThumb.Width / 2d, StartPoint.Y, 0d, 0d);
			ShowFrameworkElement(viewer.EndThumb, EndPoint.X - viewer.EndThumb.Width / 2d, EndPoint.Y, 0d, 0d);
		}

		private void ShowFrameworkElement(FrameworkElement fe, double left, double top, double right, double bottom)
		{
			if (fe != null)
			{

				// Hidden when above the viewport or more than half its width past the left edge; a
				// 20-wide thumb hides once left drops below -10.
				if (top < 0 || left < -fe.Width / 2)
				{
					fe.Opacity = 0d;
					return;
				}

				// Positioned through its margin, with a Z-index of 1000 so it draws over the page
				// content.
				fe.Margin = new Thickness(left, top, right, bottom);
				fe.Opacity = 1d;
				fe.SetValue(Canvas.ZIndexProperty, 1000);
			}
		}

		private void HideFrameworkElement(FrameworkElement fe)
		{
			// Opacity is written only when the element is still visible.
			if (fe != null && fe.Opacity > 0d)
			{
				fe.Opacity = 0d;
			}
		}

		internal void MoveScrollViewer(Point point, ScrollViewer scrollViewer)
		{
			// The edge band is 1% of the viewport; with a height of 800 it is 8, so a point at Y
			// 792 or lower down triggers a downward scroll.
			double y = scrollViewer.ViewportHeight * 0.01;
			double x = scrollViewer.ViewportWidth * 0.01;
			if (scrollViewer.ViewportHeight <= point.Y + y)
			{
				// Requesting a rect one band taller than the viewport, starting at the current
				// offset, makes the viewer scroll down by about that band.
				Rect rect = new Rect();
				rect.Y = scrollViewer.VerticalOffset;
				rect.X = scrollViewer.HorizontalOffset;
				rect.Height = scrollViewer.ViewportHeight + y;
				rect.Width = scrollViewer.ViewportWidth;
				scrollViewer.ScrollIntoView(rect);
			}
			else if (point.Y <= y && scrollViewer.VerticalOffset - y > 0)
			{
				Rect rect = new Rect();
				rect.Y = scrollViewer.VerticalOffset - y;
				rect.X = scrollViewer.HorizontalOffset;
				rect.Height = scrollViewer.ViewportHeight;
				rect.Width = scrollViewer.ViewportWidth;
				scrollViewer.ScrollIntoView(rect);
			}

			// The horizontal check is independent, so one call can scroll both ways.
			if (scrollViewer.ViewportWidth <= point.X + x)
			{
				Rect rect = new Rect();
				rect.Y = scrollViewer.VerticalOffset;
				rect.X = scrollViewer.HorizontalOffset;
				rect.Height = scrollViewer.ViewportHeight;
				rect.Width = scrollViewer.ViewportWidth + x;
				scrollViewer.ScrollIntoView(rect);
			}
			else if (point.X <= x && scrollViewer.HorizontalOffset - x > 0)
			{
				Rect rect = new Rect();
				rect.Y = scrollViewer.VerticalOffset;
				rect.X = scrollViewer.HorizontalOffset - x;
				rect.Height = scrollViewer.ViewportHeight;
				rect.Width = scrollViewer.ViewportWidth;
				scrollViewer.ScrollIntoView(rect);
			}
		}

		internal void SelectSingleTextBlock(Point point, bool isTouch, C1ListViewerPanel scrollPanel)
		{
			// Picks the nearest attached page, then maps the point into coordinates of that page
			// element's parent for the hit test.
			PdfPageWrapper pageWrapper = GetPageFromPoint(point, scrollPanel);
			if (pageWrapper == null)
			{
				return;
			}

			point = (scrollPanel as UIElement).C1TransformToVisual(pageWrapper.PageElement.Parent as UIElement).TransformPoint(point);
			PdfPageElement pageElement = pageWrapper.PageElement;
			InitializeSelectionPath(pageElement);
			PdfWord word = pageWrapper.PageElement.TextPage.GetWordFromPosition(point);
			if (word != null)
			{
				// Touch replaces the previous selection; mouse input adds the word to the existing
				// highlights.
				if (isTouch)
				{
					ClearHighlights();
				}

				int pageIndex = this._PageWrappers.IndexOf(pageWrapper);
				// Only the length changes here; _selectionStart keeps its previous value.
				_selectionLength = word.Length;
				// The word bounds are in transformed coordinates, so the stored highlight is
				// mapped back through the inverse render transform, while the thumb areas keep the
				// transformed bounds.
				Rect boundsOfMatrix = ((UIElement)pageElement).RenderTransform.Inverse.TransformBounds(word.BoundingRect);
				_selectionHighlights.AddSelection(pageIndex, new TextSelection(word.Chars, boundsOfMatrix), pageElement.selectionPath);
				_startHighlightArea = word.BoundingRect;
				_endHighlightArea = word.BoundingRect;
				// Reset so the next PaintHighlights records a new start area.
				_first = true;
				// IndexOf gives -1 for a wrapper not in the list, and the page indices then keep
				// their old values.
				if (pageIndex > -1)
				{
					_endPageIndex = pageIndex;
					_startPageIndex = pageIndex;
				}
			}
		}

	    private void ScrollIntoView (ScrollViewer scrollViewer)
		{
		    // Does nothing without a selection or when either end's page is not attached.
		    if (this._selectionLength == 0 || this._PageWrappers[_startPageIndex].PageElement.Parent == null ||
				this._PageWrappers[_endPageIndex].PageElement.Parent == null)
		    {
		        return;
		    }
                var point = new Point {X = _endHighlightArea.Right};
                // Only the moving end is brought into view. Forward uses the bottom-right of the
                // end area; if it maps to Y 950 in an 800-high viewport, the offset grows by 150.
                if (_selectionExtend == LogicalDirection.Forward)
			    {
				    point.Y = _endHighlightArea.Bottom;
				    point = (this._PageWrappers[_endPageIndex].PageElement.Parent as UIElement).C1TransformToVisual(scrollViewer).TransformPoint(point);
				    if (point.Y > scrollViewer.ViewportHeight)
				    {
					    scrollViewer.ChangeView(null, scrollViewer.VerticalOffset + point.Y - scrollViewer.ViewportHeight, null);
				    }
			    }
			    else
			    {
				    // Backward uses the top of the start area and scrolls up by however far it
				    // lies above the viewport.
				    point.Y = _startHighlightArea.Top;
				    point = (this._PageWrappers[_startPageIndex].PageElement.Parent as UIElement).C1TransformToVisual(scrollViewer).TransformPoint(point);
				    if (point.Y < 0)
				    {
					    scrollViewer.ChangeView(null, scrollViewer.VerticalOffset + point.Y, null);
				    }
			    }
		}

		internal void MoveSelection(int tail, bool extend, ScrollViewer scrollViewer)
		{
			int pageIndex;
			Rect highlightedArea;
			// Without extend the selection collapses to zero length at tail.
			if (!extend)
			{
				Select(tail, 0, out pageIndex, out highlightedArea);
			}
			else
			{
				// The anchor is the start when extending forward and the end when extending
				// backward. With start 10, length 5 and Forward, the anchor is 10: tail 20 selects
				// 10..20 forward, and tail 4 selects 4..10 backward.
				int head = (_selectionExtend == LogicalDirection.Forward) ? _selectionStart : _selectionStart + _selectionLength;
				if (tail > head)
				{
					Select(head, tail - head, out pageIndex, out highlightedArea);
					_selectionExtend = LogicalDirection.Forward;
				}
				else
				{
					Select(tail, head - tail, out pageIndex, out highlightedArea);
					_selectionExtend = LogicalDirection.Backward;
				}
			}

			ScrollIntoView (scrollViewer);
		}

		private PdfPageWrapper GetPageFromPoint(Point point, C1ListViewerPanel scrollPanel)
		{
			// Chooses the attached page with the smallest distance from the point to its bounds; a
			// point inside scores 0, and on a tie the earlier page is kept. Returns null when no
			// page element is attached.
			PdfPageWrapper page = null;
			double minDist = double.PositiveInfinity;
			foreach (PdfPageWrapper thisPage in _PageWrappers)
			{
				if (thisPage.PageElement != null && thisPage.PageElement.Parent != null)
				{
					Point thisPoint = (scrollPanel as UIElement).C1TransformToVisual(thisPage.PageElement).TransformPoint(point);
					double d = Distance(thisPoint, new Size(thisPage.Width, thisPage.Height));
					if (d < minDist)
					{
						minDist = d;
						page = thisPage;
					}
				}
			}
			return page;
		}

		internal int GetIndexFromPoint(Point point, C1ListViewerPanel scrollPanel)
		{
			// The result is the total text length of the wrappers before the hit page plus the
			// offset inside it. With pages of 100 and 80 characters and a hit at 7 on the third
			// page, it returns 187.
			PdfPageWrapper page = GetPageFromPoint(point, scrollPanel);
			if (page != null)
			{
				int index = 0;
				for (int i = 0; i < _PageWrappers.Count && _PageWrappers[i].PageElement != page.PageElement; i++)
				{
					index += _PageWrappers[i].PdfPage.PageText.ToString().Length;
				}
				point = (scrollPanel as UIElement).C1TransformToVisual(page.PageElement.Parent as UIElement).TransformPoint(point);
				index += page.PageElement.TextPage.GetIndexFromPage(point);
				return index;
			}
			// Returns 0 when no attached page exists.
			return 0;
		}

		private static double Distance(Point point, Size size)
		{
			// Sums the distance outside the box on each axis; point (-5, 120) against a 100x100
			// size gives 5 + 20 = 25.
			return (point.X < 0 ? -point.X : Math.Max(point.X - size.Width, 0)) +
				(point.Y < 0 ? -point.Y : Math.Max(point.Y - size.Height, 0));
		}

		/// <summary>
		/// Copies selected text to clipboard (Ctrl-C).
		/// </summary>
		internal void ClipboardCopy()
		{
			try
			{
				DataPackage dataPackage = new DataPackage();
				var selectedText = GetSelectedText();
				// An empty selection leaves the clipboard untouched, and a SecurityException is
				// swallowed.
				if (!string.IsNullOrEmpty(selectedText))
				{
					dataPackage.SetText(selectedText);
					Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
				}
			}
			catch (System.Security.SecurityException)
			{
			}
		}

		internal string GetSelectedText()
		{
			if (_selectionHighlights != null)
			{
				// Reads only the main selection store, not the pages-list store.
				return _selectionHighlights.GetSelectionString();
			}
			return string.Empty;
		}

		/// <summary>
		/// The background for the selected text.
		/// </summary>
		public Brush SelectionBackground { get; set; }

		/// <summary>
		/// Occurs when a request to navigate to a resource is made.
		/// </summary>
		public event EventHandler<RequestNavigateEventArgs> RequestNavigate
		{
			add
			{
				var handler = this._requestNavigate;
				EventHandler<RequestNavigateEventArgs> p;
				do
				{
					p = handler;
					EventHandler<RequestNavigateEventArgs> c = (EventHandler<RequestNavigateEventArgs>)Delegate.Combine(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _requestNavigate, c, p);
				} while (handler != p);
			}
			remove
			{
				var handler = this._requestNavigate;
				EventHandler<RequestNavigateEventArgs> p;
				do
				{
					p = handler;
					EventHandler<RequestNavigateEventArgs> c = (EventHandler<RequestNavigateEventArgs>)Delegate.Remove(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _requestNavigate, c, p);
				} while (handler != p);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether layout updates are suspended. See <see cref="TorveRexViewer.IsLayoutSuspended"/>.
		/// </summary>
		public bool IsLayoutSuspended
		{
			get
			{
				return _loader.IsSuspended;
			}
			set
			{
				// Setting false also calls Continue on the main loader.
				_loader.IsSuspended = value;
				if (!value)
				{
					_loader.Continue();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating the number of pages in the document.
		/// </summary>
		public int Count
		{
			get
			{
				// Returns 0 after Close, because Close nulls the parser.
				if (_pdfParser == null)
				{
					return 0;
				}
				else if (_pdfParser.RenderMode == RenderMode.System)
				{
					return _pdfParser.SystemPages.Count;
				}
				else
				{
					return _pdfParser.Pages.Count;
				}
			}
		}

		public bool IsReadOnly
		{
			// Mutating members of the list interface throw NotSupportedException.
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the element at the specified index. See <see cref="IList{T}.this"/>.
		/// </summary>
		public TorveRexPageContext this[int index]
		{
			get
			{

				TorveRexPageContext context;
				// Each index gets one context, which is reused; all contexts share the main
				// loader.
				if (!_cache.TryGetValue(index, out context))
				{
					if (_pdfParser.RenderMode == RenderMode.System)
					{
						var page = _pdfParser.SystemPages[index];
						context = new TorveRexPageContext(page, _loader);
					}
					else
					{
						var page = _pdfParser.Pages[index];
						context = new TorveRexPageContext(page, _loader);
						// When the page element is created, it is stored on the wrapper holding
						// the same parsed page; this is how the wrappers get the elements the
						// selection code needs.
						context.AfterPdfPageElementInit = (pageElement) =>
						{
							PdfPageWrapper pageWrapper = this._PageWrappers.FirstOrDefault(x => x.PdfPage == page);
							pageWrapper.PageElement = pageElement;
						};
					}

					_cache[index] = context;
				}
				return context;
			}
			set
			{
				// The list is read-only, so assigning a page throws.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets getting the full text of the document.
		/// </summary>
		public string Text
		{
			get
			{
				// Built from Pages, not SystemPages, on first read; selection offsets assume this
				// concatenation order.
				if (_text == null)
				{
					StringBuilder sb = new StringBuilder();
					foreach (PdfPage page in _pdfParser.Pages)
					{
						sb.Append(page.PageText);
					}
					_text = sb.ToString();
				}
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		/// <summary>
		/// Gets an index into the full document's text which is the start of the selected text or -1 if nothing is selected.
		/// </summary>
		public int SelectionStart
		{
			get
			{
				return _selectionStart;
			}
		}

		/// <summary>
		/// Gets the length of the selected text or 0 if no selection exists.See <see cref="TorveRexViewer.SelectionLength"/>.
		/// </summary>
		public int SelectionLength
		{
			get
			{
				return _selectionLength;
			}
		}

		/// <summary>
		/// Setup FastMode property of TorveRexParser.
		/// </summary>
		public bool FastMode
		{
			set
			{
				// Write-only; the value goes straight to the parser.
				_pdfParser.FastMode = value;
			}
		}

		public event EventHandler<PreparingPageEventArgs> PreparingPage
		{
			add
			{
				var handler = _preparingPage;
				EventHandler<PreparingPageEventArgs> p;
				do
				{
					p = handler;
					EventHandler<PreparingPageEventArgs> c = (EventHandler<PreparingPageEventArgs>)Delegate.Combine(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _preparingPage, c, p);
				} while (handler != p);
			}
			remove
			{
				var handler = _preparingPage;
				EventHandler<PreparingPageEventArgs> p;
				do
				{
					p = handler;
					EventHandler<PreparingPageEventArgs> c = (EventHandler<PreparingPageEventArgs>)Delegate.Remove(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _preparingPage, c, p);
				} while (handler != p);
			}
		}

		private void OnPreparingPage(object sender, PreparingPageEventArgs e)
		{
			if (_preparingPage != null)
			{
				// Re-raised with the document as sender, as OnPreparedPage does.
				_preparingPage(this, e);
			}
		}

		public event EventHandler<PreparedPageEventArgs> PreparedPage
		{
			add
			{
				var handler = _preparedPage;
				EventHandler<PreparedPageEventArgs> p;
				do
				{
					p = handler;
					EventHandler<PreparedPageEventArgs> c = (EventHandler<PreparedPageEventArgs>)Delegate.Combine(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _preparedPage, c, p);
				} while (handler != p);
			}
			remove
			{
				var handler = _preparedPage;
				EventHandler<PreparedPageEventArgs> p;
				do
				{
					p = handler;
					EventHandler<PreparedPageEventArgs> c = (EventHandler<PreparedPageEventArgs>)Delegate.Remove(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _preparedPage, c, p);
				} while (handler != p);
			}
		}

		private void OnPreparedPage(object sender, PreparedPageEventArgs e)
		{
			if (_preparedPage != null)
			{
				_preparedPage(this, e);
			}
		}


		/// <summary>
		/// Selects the given range of characters in this document.
		/// </summary>
		/// <param name="start">Starting text index.</param>
		/// <param name="length">Length of the text to be selected.</param>
		/// <param name="pageNumber">Output page number, where the first selected character is located.</param>
		/// <param name="highlightedArea">Output bounds of the selected text on the page with <paramref name="pageNumber"/>.</param>
		public void Select(int start, int length, out int pageNumber, out Rect highlightedArea, IList<FrameworkElement> pages = null)
		{
			// Clears the store being written before recording the new range. ClearHighlights also
			// zeroes _selectionLength in both cases.
			ClearHighlights(pages != null);
			if (pages == null)
			{
				_selectionStart = start;
				_selectionLength = length;
			}
			else
			{
				_selectionStartOfPages = start;
				_selectionLengthOfPages = length;
			}
			pageNumber = -1;
			highlightedArea = Rect.Empty;
			int stringLength = 0;
			PdfPageElement pageElement = null;
			// Start shrinks by each page's length until it falls inside a page; each overlapping
			// page is painted and length drops by the characters remaining on it. With page
			// lengths 100, 80 and 50, Select(150, 60) paints page 1 from 50 (length becomes 30),
			// then page 2 from 0, and stops.
			for (int i = 0; i < (pages == null ? _pdfParser.Pages.Count : pages.Count) && length > 0; i++)
			{
				PdfPage page = pages == null ? _pdfParser.Pages[i] : (pages[i] as PdfPageElement)._page;
				int pageLength = page.PageText.ToString().Length;

				if (start < pageLength)
				{
					// Without a pages list, the element comes through the indexer, which may
					// create the context; a page whose element does not exist yet is skipped but
					// still consumes length.
					pageElement = pages == null ? this[i].Page as PdfPageElement : pages[i] as PdfPageElement;
					// Overwritten for every overlapping page, so it ends as the last painted page,
					// and highlightedArea also comes from that page.
					pageNumber = i;

					if (pageElement != null)
					{
						PaintHighlights(pageElement, start, length, pageNumber, out highlightedArea, pages != null);
					}

					length -= pageLength - start;
				}
				start = Math.Max(start - pageLength, 0);
				stringLength += pageLength;
			}
			// Reset so the next selection records its own first fragment.
			_first = true;
			if (pageNumber > -1)
			{
				_endPageIndex = pageNumber;
			}
		}

		public event EventHandler<EventArgs> DocumentClearHighlights
		{
			add
			{
				var handler = _clearHighlights;
				EventHandler<EventArgs> p;
				do
				{
					p = handler;
					EventHandler<EventArgs> c = (EventHandler<EventArgs>)Delegate.Combine(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _clearHighlights, c, p);
				} while (handler != p);
			}
			remove
			{
				var handler = _clearHighlights;
				EventHandler<EventArgs> p;
				do
				{
					p = handler;
					EventHandler<EventArgs> c = (EventHandler<EventArgs>)Delegate.Remove(p, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _clearHighlights, c, p);
				} while (handler != p);
			}
		}

		private void OnClearHighlights(object sender, EventArgs e)
		{
			if (_clearHighlights != null)
			{
				_clearHighlights(this, e);
			}
		}

		/// <summary>
		/// Clears existing highlights.
		/// </summary>
		private void ClearHighlights(bool isSpecializedPages = false)
		{
			// Raises DocumentClearHighlights with a null sender and null arguments.
			PdfTextSelection selectionHighlights = isSpecializedPages ? _selectionHighlightsOfPages : _selectionHighlights;
			selectionHighlights.ClearSelection();
			_selectionLength = 0;
			_clearHighlights.Invoke(null, null);
		}

		private void InitializeSelectionPath(PdfPageElement pageElement)
		{
			// Each page element gets one selection path, created on first use with the current
			// SelectionBackground and a Z-index of 100 above the page content.
			if (pageElement.selectionPath == null)
			{
				pageElement.selectionPath = new Windows.UI.Xaml.Shapes.Path();
				pageElement.selectionPath.Fill = SelectionBackground;
				Canvas.SetZIndex(pageElement.selectionPath, 100);
				pageElement.selectionPath.StrokeThickness = 0;
				pageElement.Children.Add(pageElement.selectionPath);
			}
		}

		private bool _isMouseInput = true;
		/// <summary>
		/// Stays false from the first painted fragment until Select or SelectSingleTextBlock resets
		/// it, so a selection that spans pages records its start only once.
		/// </summary>
		private bool _first = true;
		private void PaintHighlights(PdfPageElement pageElement, int selectionStart, int selectionLength, int pageIndex, out Rect highlightedArea, bool isSpecializedPages = false)
		{
			// Collects the non-empty fragments for the range on this page; boundingRect ends as
			// the last fragment's bounds.
			InitializeSelectionPath(pageElement);
			Rect boundingRect = Rect.Empty;
			highlightedArea = new Rect();
			PdfTextPage textPage = pageElement.TextPage;
			PdfTextSelection selectionHighlights = isSpecializedPages ? _selectionHighlightsOfPages : _selectionHighlights;
			// left tracks the rightmost right edge and left2 the leftmost left edge. left2 starts
			// at 0, and only the page holding the first fragment takes it from that fragment.
			double left = 0, left2 = 0;
			foreach (TextSelection textSelection in textPage.GetTextSelections(selectionStart, selectionLength, SelectionBackground, pageElement))
			{
				if (!textSelection.IsEmpty())
				{
					boundingRect = textSelection.GetSelectionBoundingRect();
					selectionHighlights.AddSelection(pageIndex, textSelection, pageElement.selectionPath);
					if (_first)
					{
						_startArea = boundingRect;
						_startPageIndex = pageIndex;
						left2 = boundingRect.Left;
						_first = false;
					}
					if (boundingRect.Right > left)
					{
						left = boundingRect.Right;
					}
					if (boundingRect.Left < left2)
					{
						left2 = boundingRect.Left;
					}
				}
			}

			if (!boundingRect.IsEmpty)
			{
				// The returned area spans from the leftmost to the rightmost edge horizontally,
				// and from the top of the start area to the bottom of the last fragment
				// vertically, all after the render transform.
				highlightedArea = ((UIElement)pageElement).RenderTransform.TransformBounds(boundingRect);
				_startHighlightArea = ((UIElement)pageElement).RenderTransform.TransformBounds(_startArea);
				_endHighlightArea = highlightedArea;
				//make sure the first character shows when it is in new line, or it will be hidden.
				Point point = ((UIElement)pageElement).RenderTransform.Transform(new Point(left, 0));
				Point point2 = ((UIElement)pageElement).RenderTransform.Transform(new Point(left2, 0));
				highlightedArea = new Rect(new Point(point2.X, _startHighlightArea.Y), new Point(point.X, highlightedArea.Bottom));

			}
			else
			{
				// An empty page range yields a zero rect, not Rect.Empty.
				highlightedArea = new Rect();
			}
		}

		private void OnRequestNavigate(RequestNavigateEventArgs requestNavigateEventArgs)
		{
			if (_requestNavigate != null)
			{
				_requestNavigate(this, requestNavigateEventArgs);
			}
		}

		/// <summary>
		/// Returns elements of the page according to the given <paramref name="pageNumber"/>.
		/// </summary>
		public IList<FrameworkElement> GetPages(int? pageNumber)
		{
			if (!pageNumber.HasValue)
			{
				// With no number, returns a list over all pages; otherwise a one-element list
				// taken from a new pages list at the value given.
				return new PdfPagesList(_pdfParser);
			}
			return new List<FrameworkElement>() { new PdfPagesList(_pdfParser)[pageNumber.Value] };
		}
		/// <summary>
		/// Replaces the words in blackoutWords with black blocks.
		/// </summary>
		/// <param name="blackoutWords"></param>
		internal void ReplaceBlackoutwords(string[] blackoutWords)
		{
			// Finds every case-insensitive match in the document text; the search resumes one
			// character past each match start, so overlapping matches are also found.
			string text = this.Text;
			for (int i = 0; i < blackoutWords.Length; i++)
			{
				string blackoutWord = blackoutWords[i];
				int start = 0;
				while ((start = text.IndexOf(blackoutWord, start, StringComparison.OrdinalIgnoreCase)) > -1)
				{
					int selectionStart = start;
					int selectionLength = blackoutWord.Length;
					// Maps each match onto pages with the same walk as Select; pages whose context
					// is not loaded are skipped.
					for (int j = 0; j < _pdfParser.Pages.Count && selectionLength > 0; j++)
					{
						int pageLength = _pdfParser.Pages[j].PageText.Length;
						if (selectionStart < pageLength)
						{
							if (this[j].IsPageLoaded)
							{
								PdfPageElement pageElement = this[j].Page as PdfPageElement;

								ReplaceBlackoutWordsCore(pageElement, selectionStart, selectionLength);
							}
							selectionLength -= pageLength - selectionStart;
						}
						selectionStart = Math.Max(selectionStart - pageLength, 0);
					}
					start++;
				}
			}
		}
		internal void ReplaceBlackoutWordsCore(PdfPageElement pageElement, int selectionStart, int selectionLength)
		{
			// TextBlockIndex maps each block to its start offset in the page text. A block ends
			// where the next key starts, or at its own text length for the last key, so the keys
			// are expected in ascending order.
			Dictionary<TextBlock, int> textBlockToStart = pageElement.TextBlockIndex;
			List<TextBlock> textBlocks = (textBlockToStart.Keys as IEnumerable<TextBlock>).ToList();

			foreach (var item in textBlockToStart)
			{
				TextBlock textBlock = item.Key;
				int start = item.Value;
				string text = textBlock.Text;
				int end = textBlocks.IndexOf(textBlock) == textBlocks.Count - 1 ? start + text.Length : textBlockToStart[textBlocks[textBlocks.IndexOf(textBlock) + 1]];
				// A block overlapping the range is blanked from max(selStart - start, 0) to
				// min(selEnd - start, text length). A block starting at 40 with 11 characters and
				// range 45..48 is blanked at local positions 5 through 7.
				if (start < selectionStart + selectionLength && selectionStart < end)
				{
					int selectionStartOfTextBlock = Math.Max(selectionStart - start, 0);
					int selectionLengthOfTextBlock = Math.Min(selectionStart + selectionLength - start, text.Length);
					if (selectionStartOfTextBlock >= 0)
					{
						BlackoutTextBlock(textBlock, selectionStartOfTextBlock, selectionLengthOfTextBlock - selectionStartOfTextBlock);
					}
				}

				// Stops once a block begins past the end of the range.
				if (start > selectionStart + selectionLength)
				{
					break;
				}
			}
		}

		private void BlackoutTextBlock(TextBlock textBlock, int start, int count)
		{
			// Replaces the characters with spaces and stops at the end of the text, so a count
			// that runs past it is cut short.
			char[] arry = textBlock.Text.ToCharArray();

			for (int i = start; i < start + count; i++)
			{
				if (i == arry.Length)
				{
					break;
				}
				arry[i] = ' ';
			}
			textBlock.Text = new string(arry);
		}

		public int IndexOf(TorveRexPageContext item)
		{
			throw new NotSupportedException();
		}

		public void Insert(int index, TorveRexPageContext item)
		{
			throw new NotSupportedException();
		}

		public void Add(TorveRexPageContext item)
		{
			throw new NotSupportedException();
		}

		public bool Contains(TorveRexPageContext item)
		{
			throw new NotSupportedException();
		}

		public void CopyTo(TorveRexPageContext[] array, int arrayIndex)
		{
			throw new NotSupportedException();
		}

		public bool Remove(TorveRexPageContext item)
		{
			throw new NotSupportedException();
		}

		IEnumerator<TorveRexPageContext> IEnumerable<TorveRexPageContext>.GetEnumerator()
		{
			// Builds the whole list up front, creating every page context through the indexer,
			// whereas the non-generic enumerator below yields them one at a time.
			var list = new List<TorveRexPageContext>();
			for (int i = 0; i < Count; i++)
			{
				list.Add(this[i]);
			}
			return list.GetEnumerator();
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}

		public void Close()
		{
			// Clears the parser's page list, then closes each wrapper's parsed page and element
			// and clears the element's children.
			if (_pdfParser._pages != null) _pdfParser._pages.Clear();
			foreach (var thisPage in this._PageWrappers)
			{
				if (thisPage.PdfPage != null)
				{
					thisPage.PdfPage.Close();
					thisPage.PdfPage = null;
				}
				if (thisPage.PageElement != null)
				{
					thisPage.PageElement.Close();
					thisPage.PageElement.Children.Clear();
					thisPage.PageElement = null;
				}
			}
			_PageWrappers.Clear();

			// Closes every page context that was created through the indexer and cached.
			foreach (var item in _cache.Values)
			{
				item.Close();
			}
			_cache.Clear();
			// Detaches the handlers the constructor attached and cancels each loader before
			// disposing the parser; afterwards Count returns 0.
			_loader.PreparedPage -= OnPreparedPage;
			_loader.PreparingPage -= OnPreparingPage;
			_loader.Cancel();

			_operationLoader.PreparingPage -= OnPreparingPage;
			_operationLoader.Cancel();

			_parsePageLoader.PreparedPage -= OnPreparedPage;
			_parsePageLoader.Cancel();
			_pdfParser.Dispose();
			_pdfParser = null;
		}
	}
}
