using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Border = Windows.UI.Xaml.Controls.Border;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using C1.Util.DX;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using C1.Xaml.DxToolkit;
using C1.Xaml.FlexViewer.Resources;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// The FlexViewer control allows you to view, search, print and export <see cref="C1.Xaml.Document.BeldaTorSource" /> content.
    /// </summary>
    [TemplatePart(Name = "layoutRoot", Type = typeof(Grid))]
    [TemplatePart(Name = "contentViewer", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "contentImage", Type = typeof(Image))]
    [TemplatePart(Name = "pagesFlipView", Type = typeof(FlipView))]
    [TemplatePart(Name = "selectionStartPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "selectionStartGripper", Type = typeof(SelectionGripper))]
    [TemplatePart(Name = "selectionEndPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "selectionEndGripper", Type = typeof(SelectionGripper))]
    [TemplatePart(Name = "toolTipRoot", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "toolTipPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "statusBorder", Type = typeof(Border))]
    [TemplatePart(Name = "statusText", Type = typeof(TextBlock))]
    public partial class C1FlexViewerPane : Control, INotifyPropertyChanged
    {
        #region ** document generation

        internal void DoGenerate()
        {
            if (_paramsValidated == true)
            {
                if (_asyncRendering == true)
                    _docSource.GenerateAsync();
                else
                {
                    try
                    {
                        _docSource.Generate();
                    }
                    catch (Exception ex)
                    {
                        OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Generate));
                    }
                }
            }
        }

        private async void DocSource_PageCountChanged(object sender, EventArgs e)
        {
#if WINDOWS_UWP
            await this.Dispatcher.RunIdleAsync(delegate { this.OnDocSourcePageCountChanged(); });
#else
            this.OnDocSourcePageCountChanged();
#endif
        }

        private void OnDocSourcePageCountChanged()
        {
            if (_docSource.IsDisposed == true)
                return;
            CheckRegenerated();
            int pc = _docSource.PageCount;
            if (pc > 0 && pc % _pageRefreshRate == 0)
                FillPages();
        }

        private async void DocSource_PagesLoaded(object sender, PagesLoadedEventArgs e)
        {
#if WINDOWS_UWP
            await this.Dispatcher.RunIdleAsync(delegate { this.OnDocSourcePagesLoaded(e.StartPageIndex, e.PageCount); });
#else
            this.OnDocSourcePagesLoaded(e.StartPageIndex, e.PageCount);
#endif
        }

        private void OnDocSourcePagesLoaded(int startIndex, int pageCount)
        {
            if (_docSource.IsDisposed == true)
                return;
            int si = Math.Min(_nextPageToLoad, startIndex);
            _nextPageToLoad = _pageHolders.Count;
            for (int i = si; i < _nextPageToLoad; i++)
                _pageHolders[i].UpdatePage();
        }

        private async void DocSource_BusyStateChanged(object sender, EventArgs e)
        {
#if WINDOWS_UWP
            await this.Dispatcher.RunIdleAsync(delegate { this.OnDocSourceBusyStateChanged(); });
#else
            this.OnDocSourceBusyStateChanged();
#endif
        }

        private void OnDocSourceBusyStateChanged()
        {
            if (_busySetting == true)
                return;
            if (_docSource.IsDisposed == true)
            {
                DetachDocumentSource();
                return;
            }
            CheckRegenerated();
            var state = _docSource.BusyState;
            if (state == BeldaTorSourceBusyState.Generating)
                _generating = true;
            bool busy = state != C1.Xaml.Document.BeldaTorSourceBusyState.Idle;
            if (BusyInternal != busy)
                BusyInternal = busy;
            if (busy == false)
            {
                PrepareParameters();
                if (_docSource.Paginated == _paginated)
                {
                    _paginatedSet = false;
                    PaginatedInternal = _paginated;
                }
                else
                {
                    if (_paginatedSet == false)
                    {
                        PaginatedInternal = _docSource.Paginated;
                        HandlePaginatedChanged();
                    }
                    else
                    {
                        if ((_paginated == true && _docSource.Features.SupportsPaginated == false) || (_paginated == false && _docSource.Features.SupportsNonPaginated == false))
                        {
                            _paginatedSet = false;
                            PaginatedInternal = _docSource.Paginated;
                        }
                        else
                        {
                            _paginatedSet = false;
                            HandlePaginatedChanged();
                            _docSource.Paginated = _paginated;
                            if (_paramsValidated == true)
                            {
                                DoGenerate();
                                return;
                            }
                        }
                    }
                }
                if (_pageCount < _docSource.PageCount || (_hasWidePages == true && _wideLayout == true && _facingPages == false && _cols == 1))
                    FillPages();
                _generating = false;
                InvalidatePages(true);
            }
        }

        private async void DocSource_LongOperation(object sender, C1.Xaml.Document.LongOperationEventArgs e)
        {
#if WINDOWS_UWP
            await this.Dispatcher.RunIdleAsync(delegate { this.OnLongOperation(e); });
#else
            this.OnLongOperation(e);
#endif
        }

        private async void DocSource_GenerateCompleted(object sender, AsyncCompletedEventArgs e)
        {
#if WINDOWS_UWP
            await this.Dispatcher.RunIdleAsync(delegate { this.OnGenerateCompleted(e); });
#else
            this.OnGenerateCompleted(e);
#endif
        }

        private async void DocSource_ExecuteActionCompleted(object sender, ExecuteActionCompletedEventArgs e)
        {
#if WINDOWS_UWP
            await this.Dispatcher.RunIdleAsync(delegate { this.OnExecuteActionCompleted(e); });
#else
            this.OnExecuteActionCompleted(e);
#endif
        }

        private async void DocSource_ExportCompleted(object sender, ExportCompletedEventArgs e)
        {
#if WINDOWS_UWP
            await this.Dispatcher.RunIdleAsync(delegate { this.OnExportCompleted(e); });
#else
            this.OnExportCompleted(e);
#endif
        }

        private void CheckRegenerated()
        {
            if (_regenerated == true)
            {
                if (_hasPages == true)
                    this.ClearPages();
                _resetPosition = true;
                _regenerated = false;
            }
        }

        internal void ClearPages()
        {
            ClearSelection();
            ResetSearch();
            _hasPages = false;
            _hasWidePages = false;
            _pageCount = 0;
            _nextPageToLoad = 0;
            _pageSetIndex = -1;
            _pageIndex = -1;
            _loadingPageSizeUpdated = false;
            _activeTarget = null;
            _host.ClearThumbsToDraw();
            _lastSelectedFlipIndex = -1;
            if (_continuous == false)
                _host.ClearAndDisposeProviders();
            else
            {
                PageSetProvider psp = _host.ContentProvider;
                psp.ViewPageCount = 0;
                var pgp = (PageGridPanel)psp.RootElement.Content;
                pgp.Elements.Clear(true);
                pgp.ClearColumns();
                pgp.ClearRows();
            }
            if (_pageHolders != null)
            {
                for (int i = _pageHolders.Count, j = 0; j < i; j++)
                    _pageHolders[j].Dispose();
                _pageHolders.Clear();
            }
            HasPages = false;
            HasWidePages = false;
            PageCount = 0;
            PageSetCount = 0;
            UpdateAllCommands();
        }

        internal void InvalidatePages(bool invalidateThumbs)
        {
            var host = _host;
            if (host != null)
            {
                host.ContentProvider.RootElement.Content.Invalidate();
                var col = host.Providers;
                int i = col.Count;
                while (--i >= 0)
                    col[i].RootElement.Content.Invalidate();
                if (invalidateThumbs == true && host.DeviceResourcesCreated == true)
                {
                    host.ClearThumbnails();
                    host.NotifyThumbnailsChanged();
                }
            }
        }

        private void FillPages()
        {
            _pageCount = _docSource.PageCount;
            _hasPages = true;
            for (int i = _pageHolders.Count; i < _pageCount; i++)
                _pageHolders.Add(new C1PageHolder(this, i));
            int newSetCount = this.PageSetCountInternal;
            if (_pageIndex < 0)
                _pageIndex = 0;
            if (_continuous == false)
            {
                if (_pageSetIndex < 0)
                    _pageSetIndex = 0;
                AddRemoveImageProviders(newSetCount);
                for (int i = 0; i < newSetCount; i++)
                    UpdatePagesGrid(false, i);
            }
            else
                _pageSetIndex = UpdatePagesGrid(false, -1);
            HasPages = true;
            PageSetCount = newSetCount;
            PageCount = _pageCount;
            _inUpdatePageIndex = true;
            PageNumber = _pageIndex + 1;
            _inUpdatePageIndex = false;
            _inUpdatePageSetIndex = true;
            PageSetNumber = _pageSetIndex + 1;
            _inUpdatePageSetIndex = false;
            UpdateAllCommands();
            // reset scroll position AFTER all pages and commands are updated
            if (_resetPosition == true)
            {
                _resetPosition = false;
                _contentViewer.ChangeView(0d, 0d, null, disableAnimation: true);
            }
        }

        private void AddRemoveImageProviders(int newPageSetCount)
        {
            var coll = _host.Providers;
            int i = coll.Count;
            while (--i >= newPageSetCount)
            {
                PageSetProvider psp = coll[i];
                coll.RemoveAt(i); // OnRemovingProvider called here
                psp.Dispose();
            }
            while (coll.Count < newPageSetCount)
            {
                var pgp = new PageGridPanel(this);
                pgp.VerticalSpacing = (float)_pageSpacing.Height;
                pgp.HorizontalSpacing = (float)_pageSpacing.Width;
                var psp = new PageSetProvider(_host, _pagesFlipView);
                psp.ItemIndex = coll.Count;
                psp.RootElement.Content = pgp; // OnPageSetChanged called here
                coll.Add(psp);
            }
        }

        private void HandlePaginatedChanged()
        {
            UpdatedPaginatedLayout();
            OnPropertyChanged(nameof(Paginated));
            UpdateAllCommands();
        }

        private void PrepareParameters()
        {
            if (_paramsPrepared == false)
            {
                _paramsValidated = true;
                _paramsPrepared = true;
                List<ParameterValidationError> li = _docSource.ValidateParameters();
                if (li != null && li.Count > 0)
                    _paramsValidated = false;
                HasParameters = _docSource.Parameters.ContainsVisibleParameters();
            }
        }

        internal static RectF RectFFromUnits(C1.Xaml.Document.BeldaTor doc, Rect rc)
        {
            double l = rc.X;
            double t = rc.Y;
            double w = rc.Width;
            double h = rc.Height;
            var unit = doc.MeasurementUnits;
            if (unit != UnitTypeEnum.Mil10)
            {
                l = Unit.Convert(l, unit, UnitTypeEnum.Mil10);
                t = Unit.Convert(t, unit, UnitTypeEnum.Mil10);
                w = Unit.Convert(w, unit, UnitTypeEnum.Mil10);
                h = Unit.Convert(h, unit, UnitTypeEnum.Mil10);
            }
            return new RectF() { Left = (float)l, Top = (float)t, Right = (float)(l + w), Bottom = (float)(t + h) };
        }

        #endregion

        #region ** events
        /// <summary>
        /// Indicates that an asynchronous operation has started, is in progress, or has been finished.
        /// </summary>
        public event LongOperationEventHandler LongOperation;
        /// <summary>
        /// Occurs when an error has occurred during an operation, like Generate, Export or ExecuteAction.
        /// </summary>
        public event EventHandler<OperationErrorEventArgs> OperationError;
        /// <summary>
        /// Occurs when a search action occurs, like showing a message when nothing is found.
        /// </summary>
        public event EventHandler<SearchActionEventArgs> SearchAction;
        /// <summary>
        /// Occurs when a Hyperlink is clicked.
        /// </summary>
        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;
        /// <summary>
        /// Occurs when a Hyperlink is hovered or when the cursor leaves a Hyperlink.
        /// </summary>
        public event EventHandler<HyperlinkHoveredEventArgs> HyperlinkHovered;
        /// <summary>
        /// Occurs when an <see cref="C1.Xaml.Document.C1OutlineBase">C1OutlineBase</see> element is clicked.
        /// </summary>
        public event EventHandler<OutlineClickedEventArgs> OutlineClicked;

        /// <summary>
        /// Occurs when the value of a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnLongOperation(C1.Xaml.Document.LongOperationEventArgs e)
        {
            if (_longOperationCanceled == true)
            {
                if (e.CanCancel == true)
                {
                    e.Cancel = true;
                    return;
                }
                _longOperationCanceled = false;
                OnPropertyChanged(nameof(LongOperationCanceled));
            }
            LongOperation?.Invoke(this, e);
        }

        protected internal virtual void OnOperationError(OperationErrorEventArgs e)
        {
            OperationError?.Invoke(this, e);
            if (e.Handled == false)
            {
                if (e.ThrowException == true)
                    throw e.Exception;
                StatusText = e.StatusText;
            }
        }

        protected internal virtual void OnSearchAction(SearchActionEventArgs e)
        {
            SearchAction?.Invoke(this, e);
        }

        protected internal virtual void OnHyperlinkClicked(HyperlinkClickedEventArgs e)
        {
            HyperlinkClicked?.Invoke(this, e);
        }

        protected internal virtual void OnHyperlinkHovered(HyperlinkHoveredEventArgs e)
        {
            HyperlinkHovered?.Invoke(this, e);
        }
        protected internal virtual void OnOutlineClicked(OutlineClickedEventArgs e)
        {
            OutlineClicked?.Invoke(this, e);
        }

        #endregion

        #region ** searching

        /// <summary>
        /// Gets or sets a value indicating whether the search should only work within the current page
        /// (<b>true</b>), or if it should look through all pages (<b>false</b>).
        /// </summary>
        public bool LimitSearchToCurrentPage
        {
            get { return (bool)GetValue(LimitSearchToCurrentPageProperty); }
            set { SetValue(LimitSearchToCurrentPageProperty, value); }
        }
        private static void OnLimitSearchToCurrentPage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetLimitSearchToCurrentPage((bool)e.NewValue);
        }
        private void SetLimitSearchToCurrentPage(bool value)
        {
            _limitSearchToCurrentPage = value;
            OnPropertyChanged(nameof(LimitSearchToCurrentPage));
        }

        /// <summary>
        /// Gets a value indicating whether a search operation has been started.
        /// </summary>
        public bool SearchStarted { get { return _searchStarted; } }

        internal string SearchedText
        {
            get
            {
                return _lastSearchParams?.Text;
            }
        }

        private void InitSearchManager()
        {
            DoneSearchManager();
            if (_docSource != null)
                _textSearchManager = new C1TextSearchManager(_docSource);
        }
        private void DoneSearchManager()
        {
            if (_textSearchManager != null)
            {
                _textSearchManager.Dispose();
                _textSearchManager = null;
            }
        }

        /// <summary>
        /// Clears the search result and resets the internal search context.
        /// </summary>
        public bool ResetSearch()
        {
            _lastSearchParams = null;
            _searchedOnPage = -1;
            if (_searchStarted == true)
            {
                if (_textSearchManager != null)
                    this.InitSearchManager();
                _selectedRange = null;
                _searchStarted = false;
                InvalidatePages(false);
                HasSelection = false; // clear search selection
                UpdateSelectionCommands();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Performs a search.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <param name="matchWholeWord">A value indicating whether the search result should include only <b>whole words</b>.</param>
        /// <param name="matchCase">A value indicating whether the search should be <b>case sensitive</b>.</param>
        /// <param name="searchUp">The direction of the search (<b>true</b> - up from the current page, <b>false</b> - down).</param>
        /// <returns>A C1FoundPosition containing information about the search result.</returns>
        public async Task<C1FoundPosition> SearchText(string text, bool matchWholeWord, bool matchCase, bool searchUp)
        {
            return await this.Search(text, matchWholeWord, matchCase);
        }

        /// <summary>
        /// Goes to the previous (up) position where the sample text is found.
        /// </summary>
        /// <returns>A C1FoundPosition containing information about the search result.</returns>
        public async Task<C1FoundPosition> SearchPrevious()
        {
            return await this.SearchUp();
        }

        /// <summary>
        /// Goes to the next (down) position where the sample text is found.
        /// </summary>
        /// <returns>A C1FoundPosition containing information about the search result.</returns>
        public async Task<C1FoundPosition> SearchNext()
        {
            return await this.SearchDown();
        }

        /// <summary>
        /// Shows the position where the sample text is found (If the position is not already visible in the viewport, the document will automatically scroll to the area).
        /// </summary>
        /// <param name="fp">The position where the text is found (a C1FoundPosition object).</param>
        public void ShowTextPosition(C1FoundPosition fp)
        {
            if (fp != null)
            {
                _textSearchManager.ActiveFoundPosition = fp;

                Rect b = fp.GetBounds();
                C1.Xaml.Document.C1Page p = fp.GetPage();
                RectF rc = RectFFromUnits(p.Document, b);
                this.ScrollIntoView(new NavigationTarget(p.PageIndex, rc));
                InvalidatePages(false);
            }
        }

        #endregion

        #region ** highlights

        private void InitHighlight()
        {
            _hmp = new HighlightingManagerProxy(this);
        }

        internal IC1HighlightingManager HighlightingManager
        {
            get { return _hmp; }
        }

        #endregion

        #region ** document source text selection

        /// <summary>
        /// Gets a value indicating whether part of the text in the document was <b>selected</b>.
        /// </summary>
        public bool HasSelection
        {
            get { return (bool)GetValue(HasSelectionProperty); }
            internal set { SetValue(HasSelectionProperty, value); }
        }
        private static void OnHasSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged(nameof(HasSelection));
        }

        internal bool HasSelectionInternal
        {
            get
            {
                return _hasPages == true && _selectedRange != null;
            }
        }

        /// <summary>
        /// Selects all the text in the <b>entire document</b> if the document is paginated 
        /// (see the <see cref="BeldaTorSource.Paginated">Paginated</see> property), or in the <b>current page</b> otherwise.
        /// This method does nothing in paginated mode if the SupportsTextSelectionInPaginatedMode of the 
        /// <see cref="C1.Xaml.Document.BeldaTorSource.Features">Features</see> property is <b>false</b>.
        /// </summary>
        public void SelectAll()
        {
            if (_hasPages == true && this.Host.Graphics != null)
            {
                BeldaTorRange rg = null;
                if (_docSource.Paginated == true)
                {
                    if (_docSource.Features.SupportsTextSelectionInPaginatedMode == true)
                        rg = _docSource.GetWholeDocumentRange(this.Host.Graphics);
                }
                else if (_pageIndex < _pageHolders.Count)
                {
                    C1PageHolder ph = _pageHolders[_pageIndex];
                    if (ph.Page != null)
                        rg = _docSource.GetPageDocumentRange(ph.Page, this.Host.Graphics);
                }
                if (rg != null)
                {
                    StopTouchSelection();
                    SetSelectedRange(rg);
                }
            }
        }

        /// <summary>
        /// Gets the information about the current selection as a <b>string</b>.
        /// </summary>
        /// <remarks>If no text is selected, the method returns an empty string.</remarks>
        public string GetSelectionAsText()
        {
            if (HasSelection == true)
            {
                return _selectedRange.GetText();
            }
            return string.Empty;
        }

        /// <summary>
        /// Copies the currently selected text to the <b>clip board</b>.
        /// </summary>
        public void CopySelectionToClipboard()
        {
            string s = this.GetSelectionAsText();
            if (string.IsNullOrEmpty(s) == false)
            {
                var dp = new DataPackage();
                dp.RequestedOperation = DataPackageOperation.Copy;
                dp.SetText(s);
                Clipboard.SetContent(dp);
            }
        }

        /// <summary>
        /// Deletes any selected text.
        /// </summary>
        public void ClearSelection()
        {
            StopTouchSelection();
            if (_hasPages == true && _selectedRange != null)
            {
                _selectedRange = null;
                InvalidatePages(false);
                HasSelection = false;
                UpdateSelectionCommands();
            }
        }

        internal bool SetSelectedRange(BeldaTorRange range)
        {
            if (range != null)
            {
                _selectedRange = range;
                InvalidatePages(false);
                HasSelection = HasSelectionInternal;
                UpdateSelectionCommands();
                return true;
            }
            return false;
        }

        internal bool SelectWord(PressedPointInfo ppi)
        {
            if (ppi.Hti.IsInsideText == true)
            {
                return SetSelectedRange(_docSource.GetWordDocumentRange(ppi.Hti.TextPosition, this.Host.Graphics));
            }
            else
            {
                ClearSelection();
                return false;
            }
        }

        internal bool SelectionStarted { get { return _selectionStarted; } }
        internal PressedPointInfo PressedInfo
        {
            get { return _pressedPpi; }
            set
            {
                StopSelection();
                _pressedPpi = value;
            }
        }
        internal void UpdateSelection(PressedPointInfo ppi)
        {
            BeldaTorTextPosition tp = ppi.Hti.TextPosition;
            if (_selectionStarted == false)
            {
                if (_pressedPpi != null && tp != null && _pressedPpi.Hti.TextPosition != null)
                {
                    if (Math.Abs(ppi.ClientX - _pressedPpi.ClientX) > 4 || Math.Abs(ppi.ClientY - _pressedPpi.ClientY) > 4)
                        _selectionStarted = true;
                }
            }
            if (_selectionStarted == true && tp != null)
            {
                SetSelectedRange(_docSource.GetDocumentRange(_pressedPpi.Hti.TextPosition, tp, this.Host.Graphics));
            }
        }
        internal void StopSelection()
        {
            _selectionStarted = false;
            _pressedPpi = null;
        }

        internal void PopupContextMenu(double x, double y)
        {
            if (_selectedRange != null)
            {
                StopTouchSelection();
                if (_contextMenu == null)
                {
                    _contextMenu = new MenuFlyout();
                    var item = new MenuFlyoutItem();
                    item.Text = C1_UWP_FlexViewer.CopyMenuItem;
                    item.Click += MenuFlyoutItem_Click;
                    _contextMenu.Items.Add(item);
                    _contextMenu.Closed += MenuFlyout_Closed;
                }
                this.SetDefaultCursor();
                _contextMenu.ShowAt(this, new Point(x, y));
            }
        }

        private void MenuFlyout_Closed(object sender, object e)
        {
            this.SetTextCursor();
        }

        private void MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            this.CopySelectionToClipboard();
        }

        internal double SelGripHalfWidth { get { return 12.5; } }

        internal void SelectionGripperMoved(SelectionGripper gripper)
        {
            if (_touchSelection == true)
            {
                var padding = this.Padding;
                _ = _host.ContentProvider.RootElement.RightToLeft;
                var popup = gripper.IsSelStart ? _selStartPopup : _selEndPopup;
                PageGridPanel pgp = _touchPageGrid;
                if (pgp != null)
                {
                    double hoff = popup.HorizontalOffset + SelGripHalfWidth + padding.Left;
                    double voff = popup.VerticalOffset + padding.Top;
                    var provider = pgp.Provider;
                    var pt = this.TransformToVisual(provider.ImageElement).TransformPoint(new Point(hoff, voff));
                    float zf = 1 / provider.ZoomFactor;
                    RectF rc;
                    if (provider.GetElementBounds(pgp, false, out rc) == true)
                    {
                        pt.X -= rc.Left * zf;
                        pt.Y -= rc.Top * zf;
                        PageElement pe = pgp.GetPageElement((float)pt.X * provider.ZoomFactor, (float)pt.Y * provider.ZoomFactor);
                        if (pe != null && pgp.GetChildBounds(pe, false, out rc) == true)
                        {
                            var ph = pe.PageHolder;
                            pt.X -= rc.Left * zf + _touchOffsetX;
                            pt.Y -= rc.Top * zf + _touchOffsetY;
                            BeldaTorTextPosition tp = ph.HitTest(pt.X, pt.Y).TextPosition;
                            if (tp != null)
                            {
                                BeldaTorTextPosition tp1 = _selPos1;
                                BeldaTorTextPosition tp2 = _selPos2;
                                if (gripper.IsSelStart == true)
                                    tp1 = tp;
                                else
                                    tp2 = tp;
                                BeldaTorRange rg = _docSource.GetDocumentRange(tp1, tp2, this.Host.Graphics);
                                if (rg != null)
                                {
                                    if (gripper.IsSelStart == true)
                                    {
                                        _phGrip1 = ph;
                                        _selPos1 = tp;
                                    }
                                    else
                                    {
                                        _phGrip2 = ph;
                                        _selPos2 = tp;
                                    }
                                    SetSelectedRange(rg);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
