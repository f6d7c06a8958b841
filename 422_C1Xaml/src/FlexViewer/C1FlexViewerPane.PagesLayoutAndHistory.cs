/*
 * Builds the page grid of each page-set provider and tracks page-set, page-number and
 * navigation-history state. UpdatePagesLayout resets history and recomputes the page-set count. It
 * then rebuilds either the one continuous provider or every flip-view provider through
 * UpdatePagesGrid, which hands off to UpdateGridForWidePages when wide pages need their own row
 * and column positions. The PageSetNumber and PageNumber dependency properties clamp their values,
 * and their change callbacks navigate unless the _inUpdatePageSetIndex or _inUpdatePageIndex flag
 * shows the change came from inside the class. Backward and forward lists of NavigationTarget
 * positions, captured by GetTarget, support back and forward navigation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Util.DX;
using C1.Xaml.Document;
using C1.Xaml.DxToolkit;
using System.Threading;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.Runtime.InteropServices.WindowsRuntime;

namespace C1.Xaml.FlexViewer
{
    public partial class C1FlexViewerPane : Control, INotifyPropertyChanged
    {
        #region pages update

        /// <summary>
        /// Works out which page range a provider shows, stores it in ViewMinPage and ViewMaxPage,
        /// and then rebuilds or extends the cells of its PageGridPanel. It returns the page-set
        /// index actually used, which in continuous mode replaces the argument: 0 for paginated
        /// mode, the clamped current page otherwise.
        /// </summary>
        private int UpdatePagesGrid(bool forceReflow, int pageSetIndex = -1)
        {
            int numPageColumns = 1;
            bool showAll = false;
            if (_paginated)
            {
                // Facing pages always use two columns, whatever _cols says.
                numPageColumns = _facingPages ? 2 : _cols;
                // Per-page grid positions are honored only with a single column; with more columns
                // wide pages go through the ordinary layout.
                if (_hasWidePages && _wideLayout && numPageColumns == 1)
                    return UpdateGridForWidePages(forceReflow, pageSetIndex);
                // In paginated mode the continuous provider holds every page; in non-paginated
                // mode it holds just one page.
                showAll = true;
            }

            int newMin, newMax, oldMin, oldMax;
            PageSetProvider provider;
            if (_continuous)
            {
                provider = _host.ContentProvider;
                if (showAll)
                {
                    pageSetIndex = 0;
                    newMin = 0;
                    newMax = _pageCount - 1;
                }
                else
                {
                    // Non-paginated continuous view shows a single page: the active target's page
                    // if there is one, else the current index, clamped to the valid range.
                    pageSetIndex = _activeTarget != null ? _activeTarget.PageIndex : _pageIndex;
                    if (pageSetIndex >= _pageCount)
                        pageSetIndex = _pageCount - 1;
                    if (pageSetIndex < 0)
                        pageSetIndex = 0;
                    newMin = pageSetIndex;
                    newMax = pageSetIndex;
                }
            }
            else
            {
                // In flip-view mode each page set has its own provider, so the argument selects
                // it.
                provider = _host.Providers[pageSetIndex];
                int pagesPerSet = _rows * numPageColumns;
                // The first facing-page set holds one page fewer, because page 0 stands alone on
                // the right side. With _rows = 1 (pagesPerSet = 2): set 0 is page 0, set 1 is
                // pages 1..2, set 2 is pages 3..4.
                if (_facingPages)
                {
                    if (pageSetIndex > 0)
                    {
                        newMin = pageSetIndex * pagesPerSet - 1;
                        newMax = newMin + pagesPerSet - 1;
                    }
                    else
                    {
                        newMin = 0;
                        newMax = pagesPerSet - 2;
                    }
                }
                else
                {
                    // Example: _rows = 2 and 3 columns give 6 pages per set, so set 2 covers pages
                    // 12..17.
                    newMin = pagesPerSet * pageSetIndex;
                    newMax = newMin + pagesPerSet - 1;
                }
                // The last set is cut short at the final page.
                if (newMax >= _pageCount)
                    newMax = _pageCount - 1;
            }

            // The old range is read before it is overwritten, so that a pure extension at the end
            // can be told apart from a change that needs a full rebuild.
            oldMin = provider.ViewMinPage;
            oldMax = provider.ViewMaxPage;
            provider.ViewMinPage = newMin;
            provider.ViewMaxPage = newMax;
            PageGridPanel rootPane = (PageGridPanel)provider.RootElement.Content;
            DxElementCollection paneChildren = rootPane.Elements;
            // A full rebuild happens when forced, when the panel is empty, when the start moved,
            // or when the range shrank; only growth at the end falls through to the append branch.
            if (forceReflow || paneChildren.Count == 0 || newMin != oldMin || newMax < oldMax)
            {
                paneChildren.Clear(true);
                for (int i = newMin; i <= newMax; ++i)
                    paneChildren.Add(new PageFrameElement(_pageHolders[i]));

                rootPane.ClearColumns();
                // For the first facing-page set, cells are numbered from 1, so child 0 (page 0)
                // lands in row 0, column 1; child 1 goes to row 1, column 0; child 2 to row 1,
                // column 1. This also applies to flip-view set 0.
                if (showAll && _facingPages && pageSetIndex == 0)
                {
                    rootPane.SetColumnWidth(0, -1);
                    rootPane.SetColumnWidth(1, -1);
                    for (int i = 1; i <= paneChildren.Count; ++i)
                        rootPane.SetCell(paneChildren[i - 1], i / 2, i % 2);
                }
                else if (numPageColumns == 1)
                {
                    rootPane.SetColumnWidth(0, -1);
                    for (int i = 0; i < paneChildren.Count; ++i)
                        rootPane.SetCell(paneChildren[i], i, 0);
                }
                else
                {
                    // On the first set, a document with fewer pages than columns gets only as many
                    // columns as pages, so no empty columns are reserved.
                    if (numPageColumns > paneChildren.Count && pageSetIndex == 0)
                        numPageColumns = paneChildren.Count;
                    for (int i = 0; i < numPageColumns; ++i)
                        rootPane.SetColumnWidth(i, -1);
                    for (int i = 0; i < paneChildren.Count; ++i)
                        rootPane.SetCell(paneChildren[i], i / numPageColumns, i % numPageColumns);
                }
            }
            else if (oldMax < newMax)
            {
                // oldMax now holds the index of the first appended page. oldMin equals newMin on
                // this path, so oldMax - oldMin is that page's child index.
                oldMax = oldMax + 1;
                for (int i = oldMax; i <= newMax; ++i)
                    paneChildren.Add(new PageFrameElement(_pageHolders[i]));
                if (showAll && _facingPages && pageSetIndex == 0)
                {
                    // Cell number i maps to child i - 1, so numbering starts one past the first
                    // new child, matching the offset scheme used in a full rebuild.
                    for (int i = oldMax + 1; i <= paneChildren.Count; ++i)
                        rootPane.SetCell(paneChildren[i - 1], i / 2, i % 2);
                }
                else if (numPageColumns == 1)
                {
                    for (int i = oldMax - oldMin; i < paneChildren.Count; ++i)
                        rootPane.SetCell(paneChildren[i], i, 0);
                }
                else
                {
                    if (numPageColumns > paneChildren.Count && pageSetIndex == 0)
                        numPageColumns = paneChildren.Count;
                    // Only column positions from the first new child onward get a width here;
                    // earlier columns were set in an earlier rebuild.
                    for (int i = oldMax - oldMin; i < numPageColumns; ++i)
                        rootPane.SetColumnWidth(i, -1);
                    for (int i = oldMax - oldMin; i < paneChildren.Count; ++i)
                        rootPane.SetCell(paneChildren[i], i / numPageColumns, i % numPageColumns);
                }
            }
            return pageSetIndex;
        }

        /// <summary>
        /// Lays out wide pages by each page's own grid position (page.X as column, page.Y as row),
        /// where set N owns rows N*_rows up to (N+1)*_rows - 1. It records the holder range and the
        /// count of placed pages in the provider, and rebuilds the panel when that count changes.
        /// </summary>
        private int UpdateGridForWidePages(bool forceReflow, int pageSetIndex)
        {
            PageSetProvider provider;
            int ppc = 0;
            int maxColumn = 0;
            if (_continuous)
            {
                pageSetIndex = 0;
                provider = _host.ContentProvider;
                provider.ViewMinPage = 0;
                provider.ViewMaxPage = _pageCount - 1;
                // Holders without a loaded Page are neither counted nor placed. They only add to
                // the column count through maxColumn when loaded.
                for (int i = 0; i < _pageCount; ++i)
                {
                    C1Page page = _pageHolders[i].Page;
                    if (page != null)
                    {
                        ++ppc;
                        if (maxColumn < page.X)
                            maxColumn = page.X;
                    }
                }
            }
            else
            {
                provider = _host.Providers[pageSetIndex];
                // The first loaded page whose row falls in this set anchors the range.
                int first = -1;
                for (int i = 0; i < _pageCount; ++i)
                {
                    C1Page page = _pageHolders[i].Page;
                    if (page != null && page.Y / _rows == pageSetIndex)
                    {
                        first = i;
                        ++ppc;
                        if (maxColumn < page.X)
                            maxColumn = page.X;
                        break;
                    }
                }
                // No page falls in this set, so the provider gets an empty range (0 to -1) and the
                // placement loop below adds nothing.
                if (first < 0)
                {
                    provider.ViewMinPage = 0;
                    provider.ViewMaxPage = -1;
                }
                else
                {
                    int last = first;
                    int i;
                    // Every earlier loaded page belongs to another set, since the search above
                    // found none. So this backward scan only widens the range over preceding
                    // holders with no loaded page.
                    for (i = first - 1; i >= 0; --i)
                    {
                        C1Page page = _pageHolders[i].Page;
                        if (page != null)
                        {
                            if (page.Y / _rows != pageSetIndex)
                                break;
                            ++ppc;
                            if (maxColumn < page.X)
                                maxColumn = page.X;
                        }
                    }
                    provider.ViewMinPage = i + 1;
                    // The forward scan keeps holders (including unloaded ones) until it meets a
                    // loaded page of another set or the end of the list.
                    for (i = last + 1; i < _pageCount; ++i)
                    {
                        C1Page page = _pageHolders[i].Page;
                        if (page != null)
                        {
                            if (page.Y / _rows != pageSetIndex)
                                break;
                            ++ppc;
                            if (maxColumn < page.X)
                                maxColumn = page.X;
                        }
                    }
                    provider.ViewMaxPage = i - 1;
                }
            }
            PageGridPanel rootPane;
            DxElementCollection paneChildren;
            // Only the number of placed pages is compared, so a range that shifts while keeping
            // the same count is not rebuilt unless forceReflow is set.
            int oldPpc = provider.ViewPageCount;
            provider.ViewPageCount = ppc;
            rootPane = (PageGridPanel)provider.RootElement.Content;
            paneChildren = rootPane.Elements;
            if (forceReflow || paneChildren.Count == 0 || ppc != oldPpc)
            {
                paneChildren.Clear(true);
                rootPane.ClearColumns();
                for (int i = 0; i <= maxColumn; ++i)
                    rootPane.SetColumnWidth(i, -1);

                // Rows are made relative to the set. Example: _rows = 2, set 1, page.Y = 3 gives
                // panel row 1.
                int firstRow = pageSetIndex * _rows;
                for (int i = provider.ViewMinPage; i <= provider.ViewMaxPage; ++i)
                {
                    C1PageHolder pageHolder = _pageHolders[i];
                    if (pageHolder.Page != null)
                        rootPane.AddElement(new PageFrameElement(pageHolder), pageHolder.Page.Y - firstRow, pageHolder.Page.X);
                }
            }

            return pageSetIndex;
        }

        /// <summary>
        /// Relayouts everything after a change of document or layout settings. With scrollTo0 the
        /// view goes to the first set; otherwise it stays on the set of the current page.
        /// </summary>
        private void UpdatePagesLayout(bool scrollTo0)
        {
            if (_hasPages)
            {
                // History, the deferred flip selection and the active target are all dropped
                // before the grids are rebuilt.
                ClearHistory();
                _lastSelectedFlipIndex = -1;
                _activeTarget = null;
                int newPageSetCount = PageSetCountInternal;

                int oldPageSetIndex = 0;
                if (scrollTo0)
                {
                    SetPageSetIndex(0, false);
                }
                else
                {
                    // If the set count shrank, a current set beyond the end is moved to the new
                    // last set.
                    oldPageSetIndex = GetPageSetIndex(_pageIndex);
                    if (oldPageSetIndex >= newPageSetCount)
                    {
                        oldPageSetIndex = newPageSetCount - 1;
                        SetPageSetIndex(oldPageSetIndex, false);
                    }
                }

                if (_continuous)
                {
                    // In continuous mode the one provider is rebuilt, and scrollTo0 asks for the
                    // scroll position to be reset.
                    UpdatePagesGrid(true);
                    if (scrollTo0)
                        _resetPosition = true;
                }
                else
                {
                    // In flip-view mode the provider list is first resized to the set count, then
                    // each set's grid is rebuilt.
                    AddRemoveImageProviders(newPageSetCount);
                    for (int i = 0; i < newPageSetCount; ++i)
                        UpdatePagesGrid(true, i);
                }
                // The guard flag stops the PageSetNumber change callback from navigating again
                // while the count and number are published.
                if (!scrollTo0)
                {
                    PageSetCount = newPageSetCount;
                    _inUpdatePageSetIndex = true;
                    PageSetNumber = oldPageSetIndex + 1;
                    _inUpdatePageSetIndex = false;
                }
                else if (_resetPosition)
                {
                    // A pending reset (set above, or earlier by ScheduleResetPosition) scrolls the
                    // viewer to the origin without animation.
                    _resetPosition = false;
                    _contentViewer.ChangeView(0, 0, null, true);
                }
            }
        }

        /// <summary>
        /// Paginated content is centered and shows PageAreaBackground behind it. Non-paginated
        /// content follows the alignment setting and uses PageBackground. ClearValue runs before
        /// each SetBinding, so any earlier local value or binding is replaced.
        /// </summary>
        private void UpdatedPaginatedLayout()
        {
            if (_paginated)
            {
                _contentImage.HorizontalAlignment = HorizontalAlignment.Center;
                _contentViewer.ClearValue(BackgroundProperty);
                _contentViewer.SetBinding(BackgroundProperty,
                    new Windows.UI.Xaml.Data.Binding()
                    {
                        Source = this,
                        Path = new PropertyPath("PageAreaBackground"),
                        Mode = BindingMode.OneWay
                    });
            }
            else
            {
                UpdateNonPaginatedAlignment();
                _contentViewer.ClearValue(BackgroundProperty);
                _contentViewer.SetBinding(BackgroundProperty,
                    new Windows.UI.Xaml.Data.Binding()
                    {
                        Source = this,
                        Path = new PropertyPath("PageBackground"),
                        Mode = BindingMode.OneWay
                    });
            }
        }

        private void UpdateNonPaginatedAlignment()
        {
            // A value outside the three listed cases leaves the alignment unchanged.
            switch (_nonPaginatedContentAlignment)
            {
                case FlexViewerContentAlignment.Near:
                    _contentImage.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
                case FlexViewerContentAlignment.Far:
                    _contentImage.HorizontalAlignment = HorizontalAlignment.Right;
                    break;
                case FlexViewerContentAlignment.Center:
                    _contentImage.HorizontalAlignment = HorizontalAlignment.Center;
                    break;
            }
        }

        private void InitFlipView()
        {
            _pagesFlipView.SizeChanged += PagesFlipView_SizeChanged;
            _pagesFlipView.SelectionChanged += PagesFlipView_SelectionChanged;
        }

        private void PagesFlipView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!_continuous)
            {
                // Flip-view mode takes its viewport size from the flip view, minus one unit, and
                // never below 1. Continuous mode does not use these values.
                _svWidth = Math.Max(1.0f, (float)e.NewSize.Width - 1.0f); // -1.0f for margin
                _svHeight = Math.Max(1.0f, (float)e.NewSize.Height - 1.0f); // -1.0f for margin
                // Before a host exists, the current zoom mode is saved in _prevZoomMode.
                if (_host == null)
                    _prevZoomMode = ZoomMode;
            }
        }

        /// <summary>
        /// Keeps PageSetNumber in step with the flip view's selection and applies whole-page zoom
        /// to the newly shown provider.
        /// </summary>
        private void PagesFlipView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClearSelection();
            _lastSelectedFlipIndex = -1;
            int index = _pagesFlipView.SelectedIndex;
            IList items = _host.Providers;
            if (index >= 0 && index < items.Count)
            {
                PageSetNumber = index + 1;
                PageSetProvider psp = (PageSetProvider)items[index];
                // A provider with no presenter yet cannot be zoomed, so its ItemIndex is kept in
                // _lastSelectedFlipIndex and zooming is skipped here.
                if (psp.Presenter == null)
                {
                    _lastSelectedFlipIndex = psp.ItemIndex;
                    return;
                }
                UpdateFlipViewZoom(psp);
            }
        }

        /// <summary>
        /// Continuous mode only sets a flag that UpdatePagesLayout consumes. Flip-view mode
        /// detaches and reattaches the provider list to make the flip view regenerate its items.
        /// </summary>
        internal void ScheduleResetPosition()
        {
            if (_continuous)
            {
                _resetPosition = true;
            }
            else if (_hasPages)
            {
                _pagesFlipView.ItemsSource = null; // refresh, for time-consuming bound item sources
                _pagesFlipView.ItemsSource = _host.Providers;
            }
        }

        /// <summary>
        /// Each flipped set is shown at whole-page zoom, unless a position reset is pending.
        /// </summary>
        internal void UpdateFlipViewZoom(PageSetProvider psp)
        {
            if (!_resetPosition)
            {
                // ignore zoomModeChanged due to FlipView operation
                _ignoreZoomInUI = true;

                psp.ZoomMode = FlexViewerZoomMode.WholePage;
                // The pane-level zoom change is bracketed by _inUpdateZoomMode, while
                // _ignoreZoomInUI covers the whole block.
                _inUpdateZoomMode = true;
                ZoomMode = FlexViewerZoomMode.WholePage;

                _inUpdateZoomMode = false;
                // A provider that still needs layout has no bounds yet, so applying the zoom and
                // guessing the page are skipped.
                if (!psp.NeedLayout)
                {
                    ApplySpecialZoom(psp);
                    GuessPageIndex(psp); // don't snap PageIndex to the logical top of flipped page set.
                }
                _ignoreZoomInUI = false;
            }
        }
        #endregion

        #region page count / number

        /// <summary>
        ///  Count of page sets in document.
        /// </summary>
        public int PageSetCount
        {
            get { return (int)GetValue(PageSetCountProperty); }
            internal set
            {
                SetValue(PageSetCountProperty, value);
            }
        }

        /// <summary>
        /// Change callback that forwards the new count to SetPageSetCount.
        /// </summary>
        private static void OnPageSetCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageSetCount((int)e.NewValue);
        }

        /// <summary>
        /// When the count drops to zero, the set index becomes -1, and PageSetNumber is clamped to
        /// 0 because no sets remain.
        /// </summary>
        private void SetPageSetCount(int value)
        {
            if (value == 0)
                UpdatePageSetIndex(-1);
            OnPropertyChanged("PageSetCount");
        }

        /// <summary>
        /// Computes the number of page sets from the live layout state, separately from the
        /// published PageSetCount property.
        /// </summary>
        internal int PageSetCountInternal
        {
            get
            {
                if (_pageCount == 0)
                    return 0;

                // Non-paginated mode treats each page as its own set, and continuous paginated
                // mode has exactly one set.
                if (!_paginated)
                    return _pageCount;

                if (_continuous)
                    return 1;
                
                // Facing pages put page 0 alone in the first set. Example with _rows = 1: 5 pages
                // give 5/2 + 1 = 3 sets ({0}, {1,2}, {3,4}), and 4 pages also give 3 sets ({0},
                // {1,2}, {3}).
                if (_facingPages)
                    return _pageCount / (_rows * 2) + 1;

                // For wide layout, the set count comes from the row of the last loaded page found
                // scanning down from the end. The scan stops before index 0, and 1 is returned
                // when it finds none.
                if (_hasWidePages && _wideLayout && _cols <= 1)
                {
                    for (int i = _pageHolders.Count - 1; i > 0; --i)
                    {
                        C1Page page = _pageHolders[i].Page;
                        if (page != null)
                            return page.Y / _rows + 1;
                    }
                    return 1;
                }
                // Rounds up: 7 pages with _cols = 2 and _rows = 2 give 6/4 + 1 = 2 sets.
                return (_pageCount - 1) / (_cols * _rows) + 1;
            }
        }
        /// <summary>
        /// Current page set number.  
        /// </summary>
        public int PageSetNumber
        {
            get { return (int)GetValue(PageSetNumberProperty); }
            set
            {
                // Clamps to 1..count, or 0 when there are no sets. Values set without going
                // through this setter are clamped again in SetPageSetNumber.
                int pageSetCount = PageSetCountInternal;
                if (pageSetCount <= 0)
                    value = 0;
                else if (value > pageSetCount)
                    value = pageSetCount;
                else if (value < 1)
                    value = 1;
                SetValue(PageSetNumberProperty, value);
            }
        }

        private static void OnPageSetNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageSetNumber((int)e.NewValue);
        }

        /// <summary>
        /// Reacts to a new PageSetNumber. An out-of-range value is written back clamped, and that
        /// write raises this callback again before notification.
        /// </summary>
        private void SetPageSetNumber(int value)
        {
            int pageSetCount = PageSetCountInternal;
            if (pageSetCount > 0)
            {
                if (value > pageSetCount)
                {
                    PageSetNumber = pageSetCount;
                    return;
                }
                if (value < 1)
                {
                    PageSetNumber = 1;
                    return;
                }
                // Only a change from outside (guard flag clear) navigates. It records history as
                // PageHistoryTracking requests.
                if (!_inUpdatePageSetIndex)
                    SetPageSetIndex(value - 1, pageSetCount, _pageHistoryTracking); // should update target if the PageSetNumber is explicitly set by user.
            }
            OnPropertyChanged("PageSetNumber");
        }

        /// <summary>
        /// Updates the stored set index and publishes PageSetNumber without navigating. The
        /// previous guard value is restored rather than cleared, so a caller that already set the
        /// flag keeps it.
        /// </summary>
        private void UpdatePageSetIndex(int pageSetIndex)
        {
            _pageSetIndex = pageSetIndex;
            bool inUpdatePageSetIndex = _inUpdatePageSetIndex;
            _inUpdatePageSetIndex = true;
            PageSetNumber = pageSetIndex + 1;
            _inUpdatePageSetIndex = inUpdatePageSetIndex;
        }

        /// <summary>
        ///  Count of pages in document.
        /// </summary>
        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            internal set
            {
                SetValue(PageCountProperty, value);
            }
        }

        private static void OnPageCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageCount((int)e.NewValue);
        }

        /// <summary>
        /// With no pages the current index becomes -1, which pushes PageNumber to 0 through the
        /// clamping setter.
        /// </summary>
        private void SetPageCount(int value)
        {
            if (value == 0)
                PageIndexInternal = -1;
            OnPropertyChanged("PageCount");
        }

        internal int PageCountInternal
        {
            get { return _pageCount; }
        }

        /// <summary>
        /// Current page number.  
        /// </summary>
        public int PageNumber
        {
            get { return (int)GetValue(PageNumberProperty); }
            set
            {
                // Clamps to 1.._pageCount, or 0 with no pages, in the same way as PageSetNumber.
                int pageCount = _pageCount;
                if (pageCount <= 0)
                    value = 0;
                else if (value > pageCount)
                    value = pageCount;
                else if (value < 1)
                    value = 1;
                SetValue(PageNumberProperty, value);
            }
        }

        private static void OnPageNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageNumber((int)e.NewValue);
        }

        /// <summary>
        /// Out-of-range values are written back clamped. An in-range change from outside navigates
        /// to that page's top, recording history if tracking is on.
        /// </summary>
        private void SetPageNumber(int value)
        {
            int pageCount = _pageCount;
            if (pageCount > 0)
            {
                if (value > pageCount)
                {
                    PageNumber = pageCount;
                    return;
                }
                if (value < 1)
                {
                    PageNumber = 1;
                    return;
                }
                if (!_inUpdatePageIndex)
                    NavigateTo(new NavigationTarget(value - 1), _pageHistoryTracking);
            }
            OnPropertyChanged("PageNumber");
        }

        /// <summary>
        /// Internal page index; assigning a new value also publishes PageNumber (index + 1) under
        /// the guard, so no navigation is triggered.
        /// </summary>
        internal int PageIndexInternal
        {
            get { return _pageIndex; }
            set
            {
                if (_pageIndex != value)
                {
                    _pageIndex = value;
                    bool inUpdatePageIndex = _inUpdatePageIndex;
                    _inUpdatePageIndex = true;
                    PageNumber = value + 1;
                    _inUpdatePageIndex = inUpdatePageIndex;
                }
            }
        }

        /// <summary>
        /// Boolean property indicating whether the navigation by <see cref="PageNumber"/> and <see cref="PageSetNumber"/> properties should be tracked in viewer's history.
        /// </summary>
        /// <remarks>
        /// <para>This option enables both tracking history on/off and quick jumping to arbitrary viewer positions (usefull for 
        /// integration viewer with navigation mechanisms like Windows Explorer). 
        /// </para>
        /// <para>This functionality is bound to these properies because it is technically hard to track the viewer position if
        /// views are changed using the scroll controls.
        /// </para>
        /// </remarks>
        public bool PageHistoryTracking
        {
            get { return (bool)GetValue(PageHistoryTrackingProperty); }
            set { SetValue(PageHistoryTrackingProperty, value); }
        }

        private static void OnPageHistoryTrackingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageHistoryTracking((bool)e.NewValue);
        }

        /// <summary>
        /// Copies the property into _pageHistoryTracking, which the PageNumber and PageSetNumber
        /// callbacks read.
        /// </summary>
        private void SetPageHistoryTracking(bool value)
        {
            _pageHistoryTracking = value;
            OnPropertyChanged("PageHistoryTracking");
        }

        #endregion

        #region history

        internal bool NeedReposition
        {
            get { return _needReposition; }
            set { _needReposition = value; }
        }

        /// <summary>
        /// Indicates whether it is possible to navigate backwards.
        /// </summary>
        public bool HasBackwardHistory
        {
            get { return (bool)GetValue(HasBackwardHistoryProperty); }
            internal set
            {
                SetValue(HasBackwardHistoryProperty, value);
            }
        }

        private static void OnHasBackwardHistoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged("HasBackwardHistory");
        }

        /// <summary>
        /// Computed directly from the backward list, while HasBackwardHistory is the published
        /// property that the methods below keep in step.
        /// </summary>
        internal bool HasBackwardHistoryInternal
        {
            get { return _backwardHistory.Count > 0; }
        }

        /// <summary>
        /// Indicates whether it is possible to navigate forwards.
        /// </summary>
        public bool HasForwardHistory
        {
            get { return (bool)GetValue(HasForwardHistoryProperty); }
            internal set
            {
                SetValue(HasForwardHistoryProperty, value);
            }
        }

        private static void OnHasForwardHistoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged("HasForwardHistory");
        }

        internal bool HasForwardHistoryInternal
        {
            get { return _forwardHistory.Count > 0; }
        }

        /// <summary>
        /// Navigates backwards.
        /// </summary>
        public void NavigateBackward()
        {
            // Pops the newest backward entry and pushes the current position onto the forward
            // list, then navigates without recording. Example: backward [A, B] while at C gives
            // target B, backward [A], forward [C].
            if (_hasPages)
            {
                int idx = _backwardHistory.Count - 1;
                if (idx >= 0)
                {
                    NavigationTarget target = _backwardHistory[idx];
                    _forwardHistory.Add(GetTarget()); // add with current position
                    _backwardHistory.RemoveAt(idx);
                    HasBackwardHistory = idx > 0;
                    HasForwardHistory = true;
                    UpdateNavigationCommands();
                    NavigateTo(target, false);
                }
            }
        }

        /// <summary>
        /// Navigates forwards.
        /// </summary>
        public void NavigateForward()
        {
            if (_hasPages)
            {
                // Mirror of NavigateBackward: the newest forward entry becomes the target and the
                // current position joins the backward list.
                int idx = _forwardHistory.Count - 1;
                if (idx >= 0)
                {
                    NavigationTarget target = _forwardHistory[idx];
                    _backwardHistory.Add(GetTarget()); // add with current position
                    _forwardHistory.RemoveAt(idx);
                    HasBackwardHistory = true;
                    HasForwardHistory = idx > 0;
                    UpdateNavigationCommands();
                    NavigateTo(target, false);
                }
            }
        }

        /// <summary>
        /// Clears the viewer's navigation history.
        /// </summary>
        public void ClearHistory()
        {
            // Commands and flags are updated only when something was actually removed.
            if (_backwardHistory.Count > 0 || _forwardHistory.Count > 0)
            {
                _backwardHistory.Clear();
                _forwardHistory.Clear();
                HasBackwardHistory = false;
                HasForwardHistory = false;
                UpdateNavigationCommands();
            }
        }

        /// <summary>
        /// Navigates to outline node.
        /// </summary>
        public void NavigateToOutlineNode(OutlineNode outlineNode)
        {
            // Outline nodes navigate exactly as links do, through OpenLinkTarget.
            OpenLinkTarget(outlineNode.LinkTarget);
        }

        private void AddTargetToHistory()
        {
            AddTargetToHistory(GetTarget());
        }

        /// <summary>
        /// A null target (no position could be captured) is ignored. A new entry discards all
        /// forward history, as a new branch.
        /// </summary>
        private void AddTargetToHistory(NavigationTarget target)
        {
            if (target != null)
            {
                _backwardHistory.Add(target);
                _forwardHistory.Clear();
                HasBackwardHistory = true;
                HasForwardHistory = false;
                UpdateNavigationCommands();
            }
        }

        /// <summary>
        /// Sets current page index.
        /// </summary>
        public void SetPageIndex(int pageIndex, bool updateHistory)
        {
            // No-op when the document has no pages or the index is already current.
            if (_pageCount > 0 && _pageIndex != pageIndex)
                NavigateTo(new NavigationTarget(pageIndex), updateHistory);
        }

        /// <summary>
        /// Sets current page set index.
        /// </summary>
        public void SetPageSetIndex(int pageSetIndex, bool updateHistory)
        {
            int pageSetCount = PageSetCountInternal;
            if (pageSetCount > 0)
                SetPageSetIndex(pageSetIndex, pageSetCount, updateHistory);
        }

        /// <summary>
        /// Clamps the index to 0..pageSetCount-1 and does nothing if that set is already current.
        /// </summary>
        private void SetPageSetIndex(int pageSetIndex, int pageSetCount, bool updateHistory)
        {
            if (pageSetIndex >= pageSetCount)
                pageSetIndex = pageSetCount - 1;
            if (pageSetIndex < 0)
                pageSetIndex = 0;
            if (_pageSetIndex != pageSetIndex)
            {
                if (updateHistory)
                    AddTargetToHistory();
                // In flip-view mode, selecting the item raises SelectionChanged, which updates
                // zoom and PageSetNumber for the new set.
                if (!_continuous)
                {
                    _pageSetIndex = pageSetIndex;
                    _pagesFlipView.SelectedIndex = pageSetIndex;
                }
                else
                {
                    // In continuous mode the first page of the set becomes the current page.
                    // Facing example with _rows = 1: set 2 starts at 2*1*2 - 1 = 3. In wide layout
                    // it is the first holder whose page row falls in the set, or 0 if none does.
                    int pageIndex = 0;
                    if (!_paginated)
                        pageIndex = pageSetIndex;
                    else if (_facingPages)
                    {
                        if (pageSetIndex > 0)
                            pageIndex = pageSetIndex * _rows * 2 - 1;
                    }
                    else if (_hasWidePages && _wideLayout && _cols <= 1)
                    {
                        int pageCount = _pageHolders.Count;
                        for (int i = 0; i < pageCount; ++i)
                        {
                            C1Page page = _pageHolders[i].Page;
                            if (page != null && page.Y / _rows == pageSetIndex)
                            {
                                pageIndex = i;
                                break;
                            }
                        }
                    }
                    else
                        pageIndex = _cols * _rows * pageSetIndex;
                    PageIndexInternal = pageIndex;
                    // The grid rebuild returns the set index it really used, and that value
                    // replaces the requested one.
                    _pageSetIndex = pageSetIndex = UpdatePagesGrid(true);
                }
                _inUpdatePageSetIndex = true;
                PageSetNumber = pageSetIndex + 1;
                _inUpdatePageSetIndex = false;
                UpdatePageCommands();
            }
        }

        /// <summary>
        /// Captures the current scroll position as a point on the current page in unrotated page
        /// units. It returns null when there are no pages, no provider, or the current page is not
        /// among the provider's grid elements.
        /// </summary>
        private NavigationTarget GetTarget()
        {
            NavigationTarget target = null;

            PageSetProvider provider = CurrentProvider;
            if (_hasPages && provider != null)
            {
                // Grid children are in page order starting at ViewMinPage, so the offset from it
                // indexes the current page's element.
                int page = _pageIndex - provider.ViewMinPage;
                DxElementCollection elements = ((PageGridPanel)provider.RootElement.Content).Elements;
                if (page < 0 || page >= elements.Count)
                    return null;

                PageElement element = (PageElement)((DxContentElement)elements[page]).Content;

                RectF rect;
                if (provider.GetElementBounds(element, false, out rect))
                {
                    Thickness pagePadding = PageAreaPadding;
                    // Scaling by 1/(ViewZoom * _rppvp) converts the element bounds back to
                    // unzoomed units, matching the scroll offsets used below.
                    rect.Scale(1.0f / (provider.ViewZoom * _rppvp));
                    // Left-to-right layouts measure from the page's left edge; right-to-left
                    // layouts measure from the right edge against the image width.
                    float x = !provider.RootElement.RightToLeft
                        ? rect.Left + (float)pagePadding.Left
                        : (float)(provider.ImageWidth + pagePadding.Left) - rect.Right;
                    x = provider.HScrollOffset + (float)_linkOverpan.Left - x;
                    float y = provider.VScrollOffset - rect.Top + (float)(_linkOverpan.Top - pagePadding.Top);

                    float targetX, targetY;
                    C1PageHolder pageHolder = element.PageHolder;
                    // Undoes the view rotation so that the target survives a later rotation
                    // change. Under 90° clockwise, a view offset (x, y) maps to page (y,
                    // PageHeight - x).
                    switch (EffectiveRotateView)
                    {
                        case FlexViewerRotateView.Rotation90Clockwise:
                            targetX = y;
                            targetY = pageHolder.PageHeight - x;
                            break;
                        case FlexViewerRotateView.Rotation90CounterClockwise:
                            targetX = pageHolder.PageWidth - y;
                            targetY = x;
                            break;
                        case FlexViewerRotateView.Rotation180:
                            targetX = pageHolder.PageWidth - x;
                            targetY = pageHolder.PageHeight - y;
                            break;
                        default:
                            targetX = x;
                            targetY = y;
                            break;
                    }
                    target = new NavigationTarget(_pageIndex, targetX, targetY);
                }
            }
            return target;
        }

        internal void NavigateToBookmark(C1BookmarkPosition bp, bool updateHistory)
        {
            if (bp != null)
            {
                int pageIndex = bp.PageIndex;
                // Bookmarks whose page index lies beyond the loaded pages are ignored.
                // Right-to-left documents anchor on the bookmark's right edge.
                if (pageIndex < _pageCount)
                {
                    RectF bpRect = RectFFromUnits(_docSource.Document, bp.PageBounds);
                    bool rightToLefts = _host.ContentProvider.RootElement.RightToLeft;
                    NavigateTo(new NavigationTarget(pageIndex, !rightToLefts ? bpRect.Left : bpRect.Right, bpRect.Top), updateHistory);
                }
            }
        }

        /// <summary>
        /// Opens file links directly. Document actions are run and the pages refilled; page and
        /// bookmark links are resolved to a position and navigated to with history.
        /// </summary>
        internal void OpenLinkTarget(C1LinkTargetBase linkTarget)
        {
            if (linkTarget == null)
                return;
            if (linkTarget is C1LinkTargetFile)
            {
                ((C1LinkTargetFile)linkTarget).Open();
            }
            else
            {
                C1LinkTarget lt = linkTarget as C1LinkTarget;
                C1LinkTargetPage ltp = linkTarget as C1LinkTargetPage;

                BeldaTorAction a = linkTarget.DocumentAction;
                if (a != null)
                {
                    // The position is captured before the action, because the pages are cleared
                    // and refilled while it runs.
                    NavigationTarget nt = GetTarget();
                    C1BookmarkPosition bp = null;
                    using (new BusySection(this))
                    {
                        try
                        {
                            // Incremented atomically before the action runs, so code holding the
                            // earlier _docSourceID can detect the change.
                            Interlocked.Increment(ref _docSourceID);
                            bp = _docSource.ExecuteAction(a);
                            _regenerated = false;
                            if (_hasPages)
                                ClearPages();
                            if (_docSource.PageCount > 0)
                                FillPages();
                        }
                        catch (Exception ex)
                        {
                            // Failures are reported through the operation-error event rather than
                            // thrown, and navigation below still runs.
                            OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.CustomAction));
                        }
                    }
                    // If the action produced a bookmark, the pre-action position is recorded and
                    // the bookmark is shown without a second history entry; otherwise the view
                    // returns to the pre-action position.
                    if (bp != null)
                    {
                        AddTargetToHistory(nt); // add original target
                        NavigateToBookmark(bp, false);
                    }
                    else
                        NavigateTo(nt, false);
                }
                else if (ltp != null || (lt != null && lt.Bookmark != null))
                {
                    // Page links, and links that carry a bookmark, are resolved by the document
                    // source; an unresolved link does nothing.
                    C1BookmarkPosition bp = _docSource.GetLinkTargetPosition(linkTarget);
                    if (bp != null)
                        NavigateToBookmark(bp, true);
                }
            }
        }
        #endregion
    }
}
