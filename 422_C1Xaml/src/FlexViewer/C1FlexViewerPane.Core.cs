// Written from the callers: the pane's core that neither of its versions holds (C1FlexViewerPane.cs and .2-.6):
// the change callbacks that .2's static constructor registers, the zoom (ZoomMode, ZoomFactor, the special zooms
// and the custom zoom applied to a page set), navigation (NavigateTo, GetPageSetIndex, GuessPageIndex,
// SetScrollOffset), search (Search, SearchUp, SearchDown, ScrollIntoView), the scroll viewers' events, the tool
// tip, printing's UI, the proxy that the page set host calls back through, the highlighting proxy and the busy
// section. The logic follows the Windows Forms twin (268's written pane), on XAML's ScrollViewer and DispatcherTimer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using C1.Util.DX;
using C1.Xaml.Document;
using C1.Xaml.DxToolkit;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.Graphics.Printing;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
    public partial class C1FlexViewerPane
    {
        #region construction

        /// <summary>Called by the constructor: the commands, the highlighting proxy and the history lists.</summary>
        private void InitBaseInterface()
        {
            _backwardHistory = new List<NavigationTarget>();
            _forwardHistory = new List<NavigationTarget>();
            InitCommands();
            InitHighlight();
        }

        private void OnDisplayInformationPropertyChanged(DisplayInformation sender, object args)
        {
            if (_host != null)
                DisplayInformation_DpiChanged(sender, args);
            else
                _rppvp = (float)sender.RawPixelsPerViewPixel;
        }

        /// <summary>The continuous view's scroll viewer forwards its events to the content provider.</summary>
        private void InitScrollViewer()
        {
            _contentViewer.SizeChanged += (s, e) => { var p = _host?.ContentProvider; if (p != null) HandleViewerSizeChanged(p); };
            _contentViewer.LayoutUpdated += (s, e) => { var p = _host?.ContentProvider; if (p != null) HandleViewerLayoutUpdated(p); };
            _contentViewer.ViewChanged += (s, e) => { var p = _host?.ContentProvider; if (p != null) HandleViewerViewChanged(p, e); };
            _contentViewer.Tapped += (s, e) => { var p = _host?.ContentProvider; if (p != null) HandleViewerTapped(p, e); };
        }

        #endregion

        #region property callbacks

        private static void OnPrintingEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (C1FlexViewerPane)d;
            pane._printingEnabled = (bool)e.NewValue;
            pane._printCommand?.OnCanExecuteChanged();
            pane.OnPropertyChanged(nameof(PrintingEnabled));
        }

        private static Color BrushColor(object brush, Color defaultColor)
        {
            var sb = brush as SolidColorBrush;
            return sb != null ? sb.Color : defaultColor;
        }

        private static void OnPageBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (C1FlexViewerPane)d;
            pane._pageBorderColor = BrushColor(e.NewValue, def_PageBorderColor);
            pane.RedrawPages(nameof(PageBorderBrush));
        }

        private static void OnPageAreaBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (C1FlexViewerPane)d;
            pane._pageAreaBackColor = BrushColor(e.NewValue, def_PageAreaBackColor);
            pane.RedrawPages(nameof(PageAreaBackground));
        }

        private static void OnPageBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (C1FlexViewerPane)d;
            pane._pageFillColor = BrushColor(e.NewValue, def_PageFillColor);
            pane.RedrawPages(nameof(PageBackground));
        }

        private void RedrawPages(string propertyName)
        {
            if (_initialized && _hasPages)
                InvalidatePages(true);
            OnPropertyChanged(propertyName);
        }

        /// <summary>The colour pages are filled with: the page background brush's, white while it is unset.</summary>
        internal Color PageFillColor
        {
            get { return PageBackground is SolidColorBrush ? _pageFillColor : def_PageFillColor; }
        }

        private static void OnStatusBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (C1FlexViewerPane)d;
            if (pane._statusBorder != null)
                pane._statusBorder.Background = (Brush)e.NewValue;
            pane.OnPropertyChanged(nameof(StatusBackground));
        }

        private static void OnStatusBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (C1FlexViewerPane)d;
            if (pane._statusBorder != null)
                pane._statusBorder.BorderBrush = (Brush)e.NewValue;
            pane.OnPropertyChanged(nameof(StatusBorderBrush));
        }

        private static void OnStatusForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // the status text binds its foreground to the property (ApplyTemplate)
            ((C1FlexViewerPane)d).OnPropertyChanged(nameof(StatusForeground));
        }

        // The thumbnail brushes are read by the thumbnail view through bindings to the pane.
        private static void OnThumbnailPageNumBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged(nameof(ThumbnailPageNumBackground));
        }

        private static void OnThumbnailPageNumForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged(nameof(ThumbnailPageNumForeground));
        }

        private static void OnThumbnailSelectedBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged(nameof(ThumbnailSelectedBackground));
        }

        private static void OnThumbnailSelectedOverBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged(nameof(ThumbnailSelectedOverBackground));
        }

        private static void OnThumbnailOverBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged(nameof(ThumbnailOverBackground));
        }

        private static void OnThumbnailScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (C1FlexViewerPane)d;
            float value = (float)e.NewValue;
            pane._thumbnailScale = value > 0f ? value : def_ThumbnailScale;
            if (pane._pageHolders != null)
            {
                foreach (var ph in pane._pageHolders)
                {
                    ph.ClearThumbnail();
                    ph.NotifyThumbnailChanged();
                }
            }
            pane.OnPropertyChanged(nameof(ThumbnailScale));
        }

        /// <summary>The thumbnails' scale to the pages (the default until ThumbnailScale is set).</summary>
        internal float InnerThumbnailScale
        {
            get { return _thumbnailScale > 0f ? _thumbnailScale : def_ThumbnailScale; }
        }

        #endregion

        #region zoom

        /// <summary>Gets or sets how the pages are zoomed: at their actual size, to the view's width, whole, or by ZoomFactor.</summary>
        public FlexViewerZoomMode ZoomMode
        {
            get { return (FlexViewerZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>Gets or sets the zoom (1 is 100%); setting it turns the zoom mode to Custom.</summary>
        public double ZoomFactor
        {
            get { return (double)GetValue(ZoomFactorProperty); }
            set { SetValue(ZoomFactorProperty, value); }
        }

        /// <summary>True while the pane changes the zoom itself (a flipped page set fitted whole): the viewer's zoom label stays.</summary>
        internal bool IgnoreZoomInUI
        {
            get { return _ignoreZoomInUI; }
        }

        private static void OnZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetZoomMode((FlexViewerZoomMode)e.NewValue);
        }

        private void SetZoomMode(FlexViewerZoomMode mode)
        {
            SetValue(IsActualSizeZoomModeProperty, mode == FlexViewerZoomMode.ActualSize);
            SetValue(IsPageWidthZoomModeProperty, mode == FlexViewerZoomMode.PageWidth);
            SetValue(IsWholePageZoomModeProperty, mode == FlexViewerZoomMode.WholePage);
            // the pane's own change (UpdateFlipViewZoom) has set the provider already
            if (!_inUpdateZoomMode && _initialized && _host != null)
            {
                _prevZoomMode = mode;
                if (_continuous)
                    ApplyZoomMode(_host.ContentProvider, mode);
                else
                    foreach (var psp in _host.Providers)
                        ApplyZoomMode(psp, mode);
            }
            OnPropertyChanged(nameof(ZoomMode));
        }

        private void ApplyZoomMode(PageSetProvider psp, FlexViewerZoomMode mode)
        {
            if (psp == null)
                return;
            psp.ZoomMode = mode;
            if (mode == FlexViewerZoomMode.Custom)
                UpdateCustomZoomFactor(psp);
            else
                ApplySpecialZoom(psp);
        }

        private static void OnZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetZoomFactor((double)e.NewValue);
        }

        private void SetZoomFactor(double value)
        {
            _zoomFactor = PaneZoomMath.ClampZoom((float)value);
            if (!_inSetZoom)
            {
                // a zoom set from outside: the current page set is zoomed by it
                if (ZoomMode != FlexViewerZoomMode.Custom)
                {
                    _inUpdateZoomMode = true;
                    ZoomMode = FlexViewerZoomMode.Custom;
                    _inUpdateZoomMode = false;
                }
                var psp = _initialized ? CurrentProvider : null;
                if (psp != null)
                {
                    psp.ZoomMode = FlexViewerZoomMode.Custom;
                    UpdateCustomZoomFactor(psp);
                }
            }
            OnPropertyChanged(nameof(ZoomFactor));
        }

        private static void OnIsActualSizeZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                ((C1FlexViewerPane)d).ZoomMode = FlexViewerZoomMode.ActualSize;
        }

        private static void OnIsPageWidthZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                ((C1FlexViewerPane)d).ZoomMode = FlexViewerZoomMode.PageWidth;
        }

        private static void OnIsWholePageZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                ((C1FlexViewerPane)d).ZoomMode = FlexViewerZoomMode.WholePage;
        }

        /// <summary>Zooms the page set by the pane's ZoomFactor (Custom) or by its special zoom; held until pages come.</summary>
        private void UpdateCustomZoomFactor(PageSetProvider psp)
        {
            if (psp == null)
                return;
            if (!_hasPages)
            {
                _updateZoomNextLayout = true;
                return;
            }
            if (psp.ZoomMode == FlexViewerZoomMode.Custom)
                SetProviderZoom(psp, _zoomFactor > 0f ? _zoomFactor : def_ZoomFactor);
            else
                ApplySpecialZoom(psp);
        }

        /// <summary>Fits the page set's pages to its view by its zoom mode (ActualSize, PageWidth, WholePage).</summary>
        internal void ApplySpecialZoom(PageSetProvider psp)
        {
            if (psp == null || psp.ZoomMode == FlexViewerZoomMode.Custom || _pageHolders == null || _pageHolders.Count == 0)
                return;
            float contentWidth, contentHeight;
            GetFitSize(psp, out contentWidth, out contentHeight);
            float viewWidth = psp.ViewportWidth > 0f ? psp.ViewportWidth : _svWidth;
            float viewHeight = psp.ViewportHeight > 0f ? psp.ViewportHeight : _svHeight;
            float zoom = PaneZoomMath.FitZoom(psp.ZoomMode, contentWidth, contentHeight, viewWidth, viewHeight, psp.ViewZoom);
            SetProviderZoom(psp, zoom);
        }

        /// <summary>
        /// The size (at zoom 1, with the page area's padding) to fit: the widest row of the set's pages, and the
        /// height of all its rows, or in continuous view the height of the current page's row.
        /// </summary>
        private void GetFitSize(PageSetProvider psp, out float width, out float height)
        {
            int first = Math.Max(0, psp.ViewMinPage);
            int last = Math.Min(_pageHolders.Count - 1, psp.ViewMaxPage < first ? first : psp.ViewMaxPage);
            int columns = _paginated ? (_facingPages ? 2 : Math.Max(1, _cols)) : 1;
            bool rotated = EffectiveRotateView == FlexViewerRotateView.Rotation90Clockwise
                || EffectiveRotateView == FlexViewerRotateView.Rotation90CounterClockwise;
            Size spacing = PageSpacing;
            Thickness padding = PageAreaPadding;
            width = 0f;
            height = 0f;
            float rowWidth = 0f, rowHeight = 0f, currentRowHeight = 0f;
            bool currentInRow = false;
            // with facing pages the first page stands alone in the right column
            int col = _facingPages && first == 0 ? 1 : 0;
            for (int i = first; i <= last; i++)
            {
                var ph = _pageHolders[i];
                float pw = rotated ? ph.PageHeight : ph.PageWidth;
                float ph2 = rotated ? ph.PageWidth : ph.PageHeight;
                rowWidth += (col > 0 ? (float)spacing.Width : 0f) + pw;
                rowHeight = Math.Max(rowHeight, ph2);
                currentInRow |= i == _pageIndex;
                if (++col >= columns || i == last)
                {
                    width = Math.Max(width, rowWidth);
                    height += (height > 0f ? (float)spacing.Height : 0f) + rowHeight;
                    if (currentInRow)
                        currentRowHeight = rowHeight;
                    rowWidth = rowHeight = 0f;
                    currentInRow = false;
                    col = 0;
                }
            }
            if (_continuous && currentRowHeight > 0f)
                height = currentRowHeight;
            width += (float)(padding.Left + padding.Right);
            height += (float)(padding.Top + padding.Bottom);
        }

        /// <summary>Zooms the page set; the pane's ZoomFactor follows the current set's zoom.</summary>
        private void SetProviderZoom(PageSetProvider psp, float zoom)
        {
            zoom = PaneZoomMath.ClampZoom(zoom);
            psp.ViewZoom = zoom;
            psp.LastZoom = zoom;
            psp.ZoomFactor = ViewScale(psp);
            if (psp == CurrentProvider && !_inSetZoom)
            {
                _inSetZoom = true;
                try
                {
                    ZoomFactor = zoom;
                }
                finally
                {
                    _inSetZoom = false;
                }
            }
        }

        #endregion

        #region continuous view

        /// <summary>
        /// Switches between the continuous view (one scroll viewer over all pages) and page sets flipped one at a
        /// time; the place shown is kept.
        /// </summary>
        private Task SetContinuous(bool value)
        {
            NavigationTarget target = _initialized && _hasPages ? GetTarget() : null;
            _continuous = value;
            if (_initialized)
            {
                _contentViewer.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                _pagesFlipView.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                if (_hasPages)
                {
                    UpdatePagesLayout(false);
                    if (value)
                        ApplyZoomMode(_host.ContentProvider, ZoomMode);
                    NavigateTo(target ?? new NavigationTarget(Math.Max(0, _pageIndex)), false);
                }
                UpdateLayoutCommands();
            }
            OnPropertyChanged(nameof(Continuous));
            return Task.CompletedTask;
        }

        #endregion

        #region navigation

        /// <summary>The index of the page set that holds the page.</summary>
        internal int GetPageSetIndex(int pageIndex)
        {
            if (_paginated && !_continuous && _hasWidePages && _wideLayout && _cols <= 1 && !_facingPages
                && pageIndex >= 0 && pageIndex < _pageHolders.Count)
            {
                C1Page page = _pageHolders[pageIndex].Page;
                if (page != null)
                    return page.Y / Math.Max(1, _rows);
            }
            return PaneZoomMath.PageSetIndexOf(pageIndex, _paginated, _continuous, _facingPages, _rows, _cols);
        }

        /// <summary>
        /// Shows the target's page (its page set when pages are flipped) and scrolls to the target's place;
        /// with updateHistory the place left is recorded.
        /// </summary>
        internal void NavigateTo(NavigationTarget target, bool updateHistory)
        {
            if (target == null || !_hasPages || _pageHolders == null || _pageHolders.Count == 0)
                return;
            int pageIndex = Math.Max(0, Math.Min(_pageHolders.Count - 1, target.PageIndex));
            if (pageIndex != target.PageIndex)
                target = new NavigationTarget(pageIndex);
            if (updateHistory)
                AddTargetToHistory();
            int set = GetPageSetIndex(pageIndex);
            if (!_continuous && set != _pageSetIndex)
                SetPageSetIndex(set, false);
            PageIndexInternal = pageIndex;
            _activeTarget = target;
            var psp = CurrentProvider;
            // a continuous view that shows one page at a time (content that is not paginated) shows the target's
            if (_continuous && psp != null && (pageIndex < psp.ViewMinPage || pageIndex > psp.ViewMaxPage))
                _pageSetIndex = UpdatePagesGrid(false);
            if (psp != null && !psp.NeedLayout)
                ApplyActiveTarget(psp);
        }

        /// <summary>Scrolls the page set to the pending target once its page is laid out.</summary>
        private void ApplyActiveTarget(PageSetProvider psp)
        {
            var target = _activeTarget;
            if (target == null || psp == null)
                return;
            RectF rect;
            if (!TryGetPageBounds(psp, target.PageIndex, out rect))
                return;
            _activeTarget = null;
            float scale = 1f / ViewScale(psp);
            Thickness padding = PageAreaPadding;
            float x = rect.Left * scale - (float)_linkOverpan.Left + (float)padding.Left;
            float y = rect.Top * scale - (float)_linkOverpan.Top + (float)padding.Top;
            if (target.HasRect || target.HasOffset)
            {
                float tx = target.HasRect ? target.Rect.Left : target.OffsetX;
                float ty = target.HasRect ? target.Rect.Top : target.OffsetY;
                float vx, vy;
                var ph = _pageHolders[target.PageIndex];
                // the page's place in the view, the reverse of GetTarget's turn from the view to the page
                switch (EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        vx = ph.PageHeight - ty;
                        vy = tx;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        vx = ty;
                        vy = ph.PageWidth - tx;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        vx = ph.PageWidth - tx;
                        vy = ph.PageHeight - ty;
                        break;
                    default:
                        vx = tx;
                        vy = ty;
                        break;
                }
                x += vx;
                y += vy;
            }
            else
                x = psp.HScrollOffset; // a page alone: its top, the horizontal place kept
            SetScrollOffset(psp, x, y);
        }

        /// <summary>View pixels a page unit at the set's zoom (the display's raw pixels a view pixel, 1 until known).</summary>
        private float ViewScale(PageSetProvider psp)
        {
            return psp.ViewZoom * (_rppvp > 0f ? _rppvp : 1f);
        }

        /// <summary>The bounds (view pixels) of a page that the page set lays out; false when it lays out no such page.</summary>
        private static bool TryGetPageBounds(PageSetProvider psp, int pageIndex, out RectF bounds)
        {
            bounds = default(RectF);
            int slot = pageIndex - psp.ViewMinPage;
            var grid = psp.RootElement.Content as PageGridPanel;
            return grid != null && slot >= 0 && slot < grid.Elements.Count && psp.GetElementBounds(grid.Elements[slot], false, out bounds);
        }

        /// <summary>Scrolls the page set's view to a place (at zoom 1), within its extent.</summary>
        private void SetScrollOffset(PageSetProvider psp, float x, float y)
        {
            if (psp == null)
                return;
            psp.HScrollOffset = Math.Max(0f, x);
            psp.VScrollOffset = Math.Max(0f, y);
            psp.ScrollViewer?.ChangeView(psp.HScrollOffset * psp.ViewZoom, psp.VScrollOffset * psp.ViewZoom, null, true);
        }

        /// <summary>
        /// Takes the current page from the view: in continuous view the page at the top third of the view; a
        /// flipped page set keeps the current page when it holds it, else its first page.
        /// </summary>
        internal void GuessPageIndex(PageSetProvider psp)
        {
            if (psp == null || !_hasPages || psp.ViewMinPage < 0)
                return;
            int index;
            if (!_continuous)
            {
                if (_pageIndex >= psp.ViewMinPage && _pageIndex <= psp.ViewMaxPage)
                    return;
                index = psp.ViewMinPage;
            }
            else
            {
                var grid = psp.RootElement.Content as PageGridPanel;
                if (grid == null || grid.Elements.Count == 0)
                    return;
                int n = grid.Elements.Count;
                var tops = new float[n];
                var bottoms = new float[n];
                float scale = 1f / ViewScale(psp);
                for (int i = 0; i < n; i++)
                {
                    RectF rect;
                    if (!psp.GetElementBounds(grid.Elements[i], false, out rect))
                        return;
                    tops[i] = rect.Top * scale;
                    bottoms[i] = rect.Bottom * scale;
                }
                int slot = PaneZoomMath.PageAtOffset(tops, bottoms, psp.VScrollOffset, psp.ViewportHeight / psp.ViewZoom);
                if (slot < 0)
                    return;
                index = psp.ViewMinPage + slot;
            }
            if (index != _pageIndex)
            {
                bool tracking = _pageHistoryTracking;
                _pageHistoryTracking = false;
                bool inUpdate = _inUpdatePageIndex;
                _inUpdatePageIndex = true;
                try
                {
                    PageIndexInternal = index;
                }
                finally
                {
                    _inUpdatePageIndex = inUpdate;
                    _pageHistoryTracking = tracking;
                }
                UpdatePageCommands();
            }
        }

        #endregion

        #region scroll viewers' events

        internal void HandleViewerSizeChanged(PageSetProvider psp)
        {
            var sv = psp.ScrollViewer;
            if (sv == null)
                return;
            psp.ViewportWidth = (float)Math.Max(1.0, sv.ActualWidth - 1.0);
            psp.ViewportHeight = (float)Math.Max(1.0, sv.ActualHeight - 1.0);
            if (_continuous)
            {
                _svWidth = psp.ViewportWidth;
                _svHeight = psp.ViewportHeight;
            }
            if (_hasPages && psp.ZoomMode != FlexViewerZoomMode.Custom)
                ApplySpecialZoom(psp);
        }

        internal void HandleViewerLayoutUpdated(PageSetProvider psp)
        {
            if (_activeTarget != null && psp == CurrentProvider && !psp.NeedLayout)
                ApplyActiveTarget(psp);
        }

        internal void HandleViewerViewChanged(PageSetProvider psp, ScrollViewerViewChangedEventArgs e)
        {
            var sv = psp.ScrollViewer;
            if (sv == null)
                return;
            float zoom = psp.ViewZoom > 0f ? psp.ViewZoom : 1f;
            psp.HScrollOffset = (float)sv.HorizontalOffset / zoom;
            psp.VScrollOffset = (float)sv.VerticalOffset / zoom;
            psp.HasHScroll = sv.ScrollableWidth > 0;
            psp.HasVScroll = sv.ScrollableHeight > 0;
            psp.MaxOffsetX = (float)sv.ScrollableWidth / zoom;
            psp.MaxOffsetY = (float)sv.ScrollableHeight / zoom;
            if (!e.IsIntermediate && psp == CurrentProvider)
                GuessPageIndex(psp);
        }

        internal void HandleViewerTapped(PageSetProvider psp, TappedRoutedEventArgs e)
        {
            psp.FocusContent();
        }

        #endregion

        #region search

        /// <summary>
        /// Finds the text from the current page on (the whole document, or the current page alone when the search is
        /// limited to it); the same search again goes to the next match. The match is shown; null when there is none.
        /// </summary>
        private async Task<C1FoundPosition> Search(string text, bool matchWholeWord, bool matchCase)
        {
            if (!_hasPages || _docSource == null || string.IsNullOrEmpty(text))
                return null;
            try
            {
                var last = _lastSearchParams;
                int searchedOnPage = _limitSearchToCurrentPage ? _pageIndex : -1;
                if (_textSearchManager != null && last != null && last.Text == text && last.WholeWord == matchWholeWord
                    && last.MatchCase == matchCase && _searchedOnPage == searchedOnPage && _textSearchManager.ActiveFoundPosition != null)
                    return await SearchDown();
                InitSearchManager();
                if (_textSearchManager == null)
                    return null;
                _lastSearchParams = new C1FindTextParams(text, matchWholeWord, matchCase);
                _searchedOnPage = searchedOnPage;
                _searchStarted = true;
                var fp = await _textSearchManager.FindStartAsync(Math.Max(_pageIndex, 0), !_limitSearchToCurrentPage, _lastSearchParams, true);
                ShowFound(fp);
                return fp;
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.FindAction));
                return null;
            }
        }

        private Task<C1FoundPosition> SearchUp()
        {
            return SearchAgain(true);
        }

        private Task<C1FoundPosition> SearchDown()
        {
            return SearchAgain(false);
        }

        /// <summary>Goes from the active match to the previous or the next one of the last search.</summary>
        private async Task<C1FoundPosition> SearchAgain(bool previous)
        {
            var tsm = _textSearchManager;
            if (tsm == null || tsm.ActiveFoundPosition == null)
                return null;
            try
            {
                var fp = previous
                    ? await tsm.FindPreviousAsync(tsm.ActiveFoundPosition, true)
                    : await tsm.FindNextAsync(tsm.ActiveFoundPosition, true);
                ShowFound(fp);
                return fp;
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.FindAction));
                return null;
            }
        }

        private void ShowFound(C1FoundPosition fp)
        {
            if (fp != null)
                ShowTextPosition(fp);
            else
                InvalidatePages(false);
        }

        /// <summary>Brings the target into the view, unless the view shows it already.</summary>
        private void ScrollIntoView(NavigationTarget target)
        {
            var psp = CurrentProvider;
            if (target == null || psp == null)
                return;
            if (target.PageIndex >= psp.ViewMinPage && target.PageIndex <= psp.ViewMaxPage && target.HasRect && !psp.NeedLayout)
            {
                RectF page;
                if (TryGetPageBounds(psp, target.PageIndex, out page))
                {
                    float scale = 1f / ViewScale(psp);
                    float left = page.Left * scale + target.Rect.Left, top = page.Top * scale + target.Rect.Top;
                    float viewW = psp.ViewportWidth / psp.ViewZoom, viewH = psp.ViewportHeight / psp.ViewZoom;
                    if (left >= psp.HScrollOffset && left + target.Rect.Width <= psp.HScrollOffset + viewW
                        && top >= psp.VScrollOffset && top + target.Rect.Height <= psp.VScrollOffset + viewH)
                        return;
                }
            }
            NavigateTo(target, false);
        }

        #endregion

        #region document source's completions

        private void OnGenerateCompleted(AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
                OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Generate));
            CheckRegenerated();
            UpdateAllCommands();
        }

        private void OnExecuteActionCompleted(AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
                OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.CustomAction));
            UpdateAllCommands();
        }

        private void OnExportCompleted(AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
                OnOperationError(new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Export));
        }

        #endregion

        #region tool tip

        /// <summary>The tool tip's timer: a tip shown from touch hides after a few seconds.</summary>
        private void InitToolTip()
        {
            _toolTipTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            _toolTipTimer.Tick += (s, e) =>
            {
                _toolTipTimer.Stop();
                HideReportToolTip();
            };
        }

        private void ShowReportToolTip(string text, bool fromTouch)
        {
            if (string.IsNullOrEmpty(text))
            {
                HideReportToolTip();
                return;
            }
            ReportToolTip = text;
            _ttFromTouch = fromTouch;
            if (_toolTipPopup != null && !_toolTipPopup.IsOpen)
            {
                _toolTipPopup.IsOpen = true;
                _ttShowStoryboard?.Begin();
            }
            _toolTipTimer?.Stop();
            if (fromTouch)
                _toolTipTimer?.Start();
        }

        private void HideReportToolTip()
        {
            if (_toolTipPopup != null && _toolTipPopup.IsOpen)
            {
                _ttHideStoryboard?.Stop();
                _toolTipPopup.IsOpen = false;
            }
            ReportToolTip = null;
        }

        #endregion

        #region printing

        private bool _printTaskRequestedAttached;

        /// <summary>Opens the system's print dialog over the pane's print source (every page is printed).</summary>
        public async Task ShowPrintUI()
        {
            if (!PrintingEnabled || !_hasPages || _docSource == null)
                return;
            try
            {
                if (_printDocSource == null)
                    _printDocSource = new PrintDocumentSource(this);
                if (!_printTaskRequestedAttached)
                {
                    PrintManager.GetForCurrentView().PrintTaskRequested += PrintManager_PrintTaskRequested;
                    _printTaskRequestedAttached = true;
                }
                await PrintManager.ShowPrintUIAsync();
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
            }
        }

        private void PrintManager_PrintTaskRequested(PrintManager sender, PrintTaskRequestedEventArgs args)
        {
            var source = _printDocSource;
            if (source == null)
                return;
            _printAllPages = true;
            var task = args.Request.CreatePrintTask(_docSource?.DocumentName ?? string.Empty, r => r.SetSource(source));
            task.Completed += async (s, e) =>
            {
                await Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                {
                    PrintManager.GetForCurrentView().PrintTaskRequested -= PrintManager_PrintTaskRequested;
                    _printTaskRequestedAttached = false;
                    source.ClearPreviewTarget();
                    if (e.Completion == PrintTaskCompletion.Failed)
                        OnOperationError(new OperationErrorEventArgs(this, new InvalidOperationException("Printing failed."), FlexViewerErrorOperation.Print));
                });
            };
        }

        /// <summary>Whether the print source prints every page (no page range was chosen).</summary>
        internal bool PrintAllPages
        {
            get { return _printAllPages; }
        }

        #endregion

        #region the host's proxy, highlighting, busy section

        /// <summary>What the page set host asks the pane: its back colour, the cursor, the tool tip, a finished layout.</summary>
        private sealed class FlexViewerPaneDxProxy : IDxProxy
        {
            private readonly C1FlexViewerPane _pane;

            internal FlexViewerPaneDxProxy(C1FlexViewerPane pane)
            {
                _pane = pane;
            }

            public Control Control => _pane;

            public ColorF GetBackColor(DxProvider provider)
            {
                return new ColorF(_pane._pageAreaBackColor);
            }

            public bool NotifyLayoutCompleted(DxProvider provider)
            {
                var psp = provider as PageSetProvider;
                if (psp == null)
                    return false;
                if (psp.ZoomMode != FlexViewerZoomMode.Custom && psp.LastZoom != psp.ViewZoom)
                    _pane.ApplySpecialZoom(psp);
                if (psp == _pane.CurrentProvider)
                    _pane.ApplyActiveTarget(psp);
                return true;
            }

            public void SetCursor(int cursorID)
            {
                switch ((FlexViewerCursor)cursorID)
                {
                    case FlexViewerCursor.Text:
                        _pane.SetTextCursor();
                        break;
                    case FlexViewerCursor.Hand:
                        _pane.SetHandCursor();
                        break;
                    default:
                        _pane.SetDefaultCursor();
                        break;
                }
            }

            public void SetToolTip(string text, bool fromTouch)
            {
                _pane.ShowReportToolTip(text, fromTouch);
            }
        }

        /// <summary>The highlights drawn on a fragment: the found text (all matches, the active one) and the selection.</summary>
        private sealed class HighlightingManagerProxy : IC1HighlightingManager
        {
            private static readonly C1HighlightAttrs FindMatch = new C1HighlightAttrs { BackColor = Color.FromArgb(0x80, 0xFF, 0xFF, 0x00) };
            private static readonly C1HighlightAttrs ActiveFindMatch = new C1HighlightAttrs { BackColor = Color.FromArgb(0x80, 0xFF, 0x96, 0x32) };
            private static readonly C1HighlightAttrs Selection = new C1HighlightAttrs { BackColor = Color.FromArgb(0x60, 0x33, 0x99, 0xFF) };
            private readonly C1FlexViewerPane _pane;

            internal HighlightingManagerProxy(C1FlexViewerPane pane)
            {
                _pane = pane;
            }

            public IList<C1FragmentHighlight> GetFragmentHighlight(RenderTextFragment fragment)
            {
                List<C1FragmentHighlight> result = null;
                var tsm = _pane._textSearchManager;
                if (tsm != null && fragment != null && tsm.HasFoundPositions())
                {
                    result = new List<C1FragmentHighlight>();
                    tsm.GetFragmentHighligh(result, fragment, FindMatch, ActiveFindMatch);
                }
                var range = _pane._selectedRange;
                if (range != null && fragment != null)
                {
                    var fr = range.GetFragmentRange(fragment);
                    if (fr != null)
                    {
                        if (result == null)
                            result = new List<C1FragmentHighlight>();
                        result.Add(new C1FragmentHighlight(fr, Selection));
                    }
                }
                return result == null || result.Count == 0 ? null : result;
            }
        }

        /// <summary>Keeps the pane busy while a long operation runs (a second one throws FlexViewerPaneBusyException).</summary>
        internal sealed class BusySection : IDisposable
        {
            private C1FlexViewerPane _pane;

            internal BusySection(C1FlexViewerPane pane)
            {
                pane.BusyInternal = true;
                _pane = pane;
            }

            public void Dispose()
            {
                if (_pane != null)
                {
                    _pane.BusyInternal = false;
                    _pane = null;
                }
            }
        }

        #endregion
    }
}
