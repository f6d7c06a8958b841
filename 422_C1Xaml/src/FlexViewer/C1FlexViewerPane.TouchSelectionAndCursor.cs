using C1.Xaml.Document;
using C1.Xaml.DxToolkit;
using C1.Xaml.Imaging;
using C1.Xaml.Pdf;
using C1.Util.DX;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Input;
using Window = Windows.UI.Xaml.Window;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// Represents a UI pane for viewing the content of a document.
    /// </summary>
    public partial class C1FlexViewerPane : Control, INotifyPropertyChanged
    {
        #region Touch selection

        // Update touch selection grippers after selection.
        internal bool UpdateGripperPositions(PageGridPanel pgp)
        {
            // A null panel means the call is a refresh, so fall back to the panel saved when touch
            // selection started.
            if (pgp == null)
            {
                pgp = _touchPageGrid;
            }

            var dx = pgp.Provider;
            var start = _selPos1;
            var end = _selPos2;

            // Clear both positions before re-reading them, so a missing document source or
            // selected range leaves them null and ends touch selection below.
            _selPos1 = null;
            _selPos2 = null;
            if (_docSource != null)
            {
                var sr = _selectedRange;
                if (sr != null)
                {
                    sr.GetPositions(out _selPos1, out _selPos2);
                }
            }

            // Without both ends there is nothing to anchor the grippers to. Touch selection is
            // stopped, and the false result tells ResumeTouchSelection not to show the grippers.
            if (_selPos1 == null || _selPos2 == null)
            {
                StopTouchSelection();
                return false;
            }

            // When the new start equals the old end, or the new end equals the old start, the
            // selection has crossed over itself. Swap the page holders so each gripper stays with
            // the page of the end it now marks.
            if (_selPos1 == end || _selPos2 == start)
            {
                C1PageHolder ph = _phGrip2;
                _phGrip2 = _phGrip1;
                _phGrip1 = ph;
            }

            var pc = _selPos1.PageCoords;
            double coordX1 = pc.Max.X;
            double coordY1 = pc.Max.Y;
            // The touch offset is one third of each end position's extent, averaged over the two
            // ends. For example, extents of 9 and 15 give (3 + 5) * 0.5 = 4. The average is taken
            // in measurement units and then converted together with the coordinates.
            _touchOffsetX = (coordX1 - pc.Min.X) / 3;
            _touchOffsetY = (coordY1 - pc.Min.Y) / 3;

            pc = _selPos2.PageCoords;
            double coordX2 = pc.Max.X;
            double coordY2 = pc.Max.Y;
            _touchOffsetX += (coordX2 - pc.Min.X) / 3;
            _touchOffsetY += (coordY2 - pc.Min.Y) / 3;

            _touchOffsetX *= 0.5;
            _touchOffsetY *= 0.5;

            // Page coordinates arrive in the document's measurement units. They are converted to
            // document units here, before the page bounds are added below.
            UnitTypeEnum units = _phGrip1.Page.Document.MeasurementUnits;
            if (units != UnitTypeEnum.Document)
            {
                _touchOffsetX = Unit.Convert(_touchOffsetX, units, UnitTypeEnum.Document);
                _touchOffsetY = Unit.Convert(_touchOffsetY, units, UnitTypeEnum.Document);

                coordX1 = Unit.Convert(coordX1, units, UnitTypeEnum.Document);
                coordY1 = Unit.Convert(coordY1, units, UnitTypeEnum.Document);
                coordX2 = Unit.Convert(coordX2, units, UnitTypeEnum.Document);
                coordY2 = Unit.Convert(coordY2, units, UnitTypeEnum.Document);
            }

            var padding = Padding;
            var gt = dx.ImageElement.TransformToVisual(this);
            // Element bounds come back at the current zoom. Multiplying by the inverse zoom brings
            // the page origin into the same scale as the unzoomed coordinates added to it.
            float factor = 1 / dx.ZoomFactor;
            RectF rc;
            if (_phGrip1.PageElement != null && dx.GetElementBounds(_phGrip1.PageElement, false, out rc))
            {
                // The anchor point is mapped into the rotated page's frame. For a 90 degree
                // clockwise turn, the new x is the page height minus the old y, and the new y is
                // the old x. For 180 degrees, both coordinates are mirrored against the page size.
                switch (EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        {
                            var cx = _phGrip1.PageHeight - coordY1;
                            coordY1 = coordX1;
                            coordX1 = cx;
                        }
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        {
                            var cx = _phGrip1.PageWidth - coordX1;
                            coordX1 = coordY1;
                            coordY1 = cx;
                        }
                        break;
                    case FlexViewerRotateView.Rotation180:
                        coordX1 = _phGrip1.PageWidth - coordX1;
                        coordY1 = _phGrip1.PageHeight - coordY1;
                        break;
                }

                var pt = gt.TransformPoint(new Point(rc.Left * factor + coordX1, rc.Top * factor + coordY1));
                // Subtract the half width so the gripper is centred on the anchor point. The pane
                // padding is removed because the popup offsets are measured inside it.
                _selStartPopup.HorizontalOffset = pt.X - SelGripHalfWidth - padding.Left;
                _selStartPopup.VerticalOffset = pt.Y - padding.Top;
                // A gripper that would fall outside the padded client area stays closed instead of
                // drawing over the pane's edge.
                _selStartPopup.IsOpen = CheckPopupPosition(_selStartPopup);
            }
            else
            {
                // The page holding this end has no element or no bounds, for example when it is
                // not realized, so its gripper is hidden.
                _selStartPopup.IsOpen = false;
            }
            if (_phGrip2.PageElement != null && dx.GetElementBounds(_phGrip2.PageElement, false, out rc))
            {
                switch (EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        {
                            double cx = _phGrip2.PageHeight - coordY2;
                            coordY2 = coordX2;
                            coordX2 = cx;
                        }
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        {
                            double cx = _phGrip2.PageWidth - coordX2;
                            coordX2 = coordY2;
                            coordY2 = cx;
                        }
                        break;
                    case FlexViewerRotateView.Rotation180:
                        coordX2 = _phGrip2.PageWidth - coordX2;
                        coordY2 = _phGrip2.PageHeight - coordY2;
                        break;
                }

                var pt = gt.TransformPoint(new Point(rc.Left * factor + coordX2, rc.Top * factor + coordY2));
                _selEndPopup.HorizontalOffset = pt.X - SelGripHalfWidth - padding.Left;
                _selEndPopup.VerticalOffset = pt.Y - padding.Top;
                _selEndPopup.IsOpen = CheckPopupPosition(_selEndPopup);
            }
            else
            {
                _selEndPopup.IsOpen = false;
            }

            return true;
        }

        internal void StartTouchSelection(PageGridPanel pgp, C1PageHolder ph)
        {
            // Starting again while already active does nothing, so the panel and holders chosen
            // first are kept. Both grippers begin on the same page holder.
            if (!_touchSelection)
            {
                _touchSelection = true;
                _touchPageGrid = pgp;
                _phGrip1 = ph;
                _phGrip2 = ph;
                _touchGripVisible = true;
            }
        }

        internal void StopTouchSelection()
        {
            if (_touchSelection)
            {
                _touchSelection = false;
                _touchPageGrid = null;
                _selStartPopup.IsOpen = false;
                _selEndPopup.IsOpen = false;
                _touchGripVisible = false;
            }
        }

        private bool CheckPopupPosition(Popup gripperPopup)
        {
            var padding = Padding;
            // The test uses the gripper's horizontal centre and the top of the popup, its vertical
            // offset minus its height. All four sides are strict comparisons against the padded
            // area.
            double x = gripperPopup.HorizontalOffset + SelGripHalfWidth;
            double y = gripperPopup.VerticalOffset - gripperPopup.ActualHeight;
            return x > padding.Left && y > padding.Top && x < ActualWidth - padding.Right && y < ActualHeight - padding.Bottom;
        }

        internal void PauseTouchSelection()
        {
            // Pausing only hides the grippers; the selection state and panel are kept so
            // ResumeTouchSelection can bring them back.
            if (_touchSelection && _touchGripVisible)
            {
                _touchGripVisible = false;
                _selStartPopup.IsOpen = false;
                _selEndPopup.IsOpen = false;
            }
        }

        internal void ResumeTouchSelection()
        {
            // UpdateGripperPositions runs before the visibility test. It refreshes the positions
            // even when the grippers are already visible, and it can end touch selection, in which
            // case nothing is reopened.
            if (_touchSelection && UpdateGripperPositions(_touchPageGrid) && !_touchGripVisible)
            {
                _touchGripVisible = true;
                _selStartPopup.IsOpen = CheckPopupPosition(_selStartPopup);
                _selEndPopup.IsOpen = CheckPopupPosition(_selEndPopup);
            }
        }

        #endregion

        #region Cursor mode

        private static void CreateCursors()
        {
            _textCursor = new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.IBeam, 9279);
            _handCursor = new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.Hand, 45468);
        }

        internal bool LinkCursorMode
        {
            get { return _linkCursorMode; }
            set
            {
                _linkCursorMode = value;
            }
        }

        internal void UpdateCursorMode(HitTestInfo hti, bool ignoreStatus)
        {
            // With no pages, or while busy, hovering must not show link state, so any link mode
            // and status text are cleared.
            if (!_hasPages || BusyInternal)
            {
                StopLinkCursorMode();
                return;
            }

            var link = hti.Hyperlink;
            if (link == null)
            {
                LinkCursorMode = false;
            }
            else
            {
                LinkCursorMode = true;
                var args = new HyperlinkHoveredEventArgs(link);
                // The hovered event fires on every update over a link, not only on entering it.
                OnHyperlinkHovered(args);
                // Status text shown here is marked so it can be cleared later. The early return
                // keeps it from being cleared at the end of this method.
                if (!ignoreStatus && !string.IsNullOrEmpty(link.StatusText))
                {
                    _statusTextShown = true;
                    StatusText = link.StatusText;
                    return;
                }
            }

            // Only text this pane put up is cleared, so status text set elsewhere is left alone.
            if (_statusTextShown)
            {
                _statusTextShown = false;
                StatusText = string.Empty;
            }
        }

        internal void StopLinkCursorMode()
        {
            // Status text is cleared only when link mode was on.
            if (_linkCursorMode)
            {
                LinkCursorMode = false;
                if (_statusTextShown)
                {
                    _statusTextShown = false;
                    StatusText = string.Empty;
                }
            }
        }

        private void SetTextCursor()
        {
            if (!_isTextCursor)
            {
                _isTextCursor = true;
                Windows.UI.Core.CoreWindow wind = Window.Current.CoreWindow;
                // The system cursor is saved only when coming from the default cursor. Switching
                // straight between the text and hand cursors keeps the first saved cursor, so
                // SetDefaultCursor restores the real original.
                if (_isHandCursor)
                {

                    _isHandCursor = false;
                }
                else
                {
                    _defaultCursor = wind.PointerCursor;
                }
                wind.PointerCursor = _textCursor;
            }
        }

        private void SetHandCursor()
        {
            if (!_isHandCursor)
            {
                _isHandCursor = true;
                Windows.UI.Core.CoreWindow wind = Window.Current.CoreWindow;
                // Same rule as SetTextCursor: the original cursor is kept when switching from the
                // text cursor.
                if (_isTextCursor)
                {
                    _isTextCursor = false;
                }
                else
                {
                    _defaultCursor = wind.PointerCursor;
                }
                wind.PointerCursor = _handCursor;
            }
        }

        private void SetDefaultCursor()
        {
            // The flags guard against overwriting a cursor this pane never replaced.
            if (_isTextCursor || _isHandCursor)
            {
                _isTextCursor = false;
                _isHandCursor = false;
                Window.Current.CoreWindow.PointerCursor = _defaultCursor;
            }
        }

        #endregion

        #region PageAreaPadding

        /// <summary>
        /// Gets or sets the Padding for the page area.
        /// </summary>
        public Thickness PageAreaPadding
        {
            get { return (Thickness)GetValue(PageAreaPaddingProperty); }
            set { SetValue(PageAreaPaddingProperty, value); }
        }

        private static void OnPageAreaPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageAreaPadding((Thickness)e.NewValue);
        }

        private void SetPageAreaPadding(Thickness pageAreaPadding)
        {
            // Before initialization there are no providers. The padding is applied to the content
            // image when the continuous layout is created.
            if (_initialized)
            {
                var providers = _host.Providers;
                for (int i = providers.Count, j = 0; j < i; j++)
                {
                    var image = providers[j].ImageElement;
                    if (image != null)
                    {
                        image.Margin = pageAreaPadding;
                    }
                }
            }

            OnPropertyChanged(nameof(PageAreaPadding));
        }
        #endregion

        #region Layout properties

        /// <summary>
        /// Gets or sets the view rotation.
        /// </summary>
        public FlexViewerRotateView RotateView
        {
            get { return (FlexViewerRotateView)GetValue(RotateViewProperty); }
            set { SetValue(RotateViewProperty, value); }
        }

        internal FlexViewerRotateView EffectiveRotateView
        {
            // Rotation applies only to paginated content. Non-paginated content is always reported
            // as unrotated, even though the stored value is kept.
            get { return _paginated ? _rotateView : FlexViewerRotateView.NoRotation; }
        }

        private static void OnRotateViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).InnerRotateView = (FlexViewerRotateView)e.NewValue;
        }

        internal FlexViewerRotateView InnerRotateView
        {
            get { return _rotateView; }
            set
            {
                // Thumbnails queued for drawing were sized for the old rotation, so they are
                // dropped before anything else changes.
                if (_host != null)
                {
                    _host.ClearThumbsToDraw();
                }
                _rotateView = value;
                if (_paginated && _hasPages)
                {
                    int i = _pageHolders.Count;
                    for (int j = 0; j < i; j++)
                    {
                        // Page target sizes depend on rotation, so they are refreshed before the
                        // layout is rebuilt.
                        _pageHolders[j].UpdateTargetSize();
                    }

                    if (_touchSelection)
                    {
                        UpdateGripperPositions(_touchPageGrid);
                    }

                    UpdatePagesLayout(false);
                    var provider = CurrentProvider;
                    if (provider != null)
                    {
                        // Offsets from the old orientation no longer match the content, so the
                        // view returns to the origin.
                        SetScrollOffset(provider, 0f, 0f);
                    }
                }
                OnPropertyChanged(nameof(RotateView));
            }
        }

        /// <summary>
        /// Gets or sets the alignment for documents that support infinite scrolling and cannot be paginated.
        /// </summary>
        public FlexViewerContentAlignment NonPaginatedContentAlignment
        {
            get { return (FlexViewerContentAlignment)GetValue(NonPaginatedContentAlignmentProperty); }
            set { SetValue(NonPaginatedContentAlignmentProperty, value); }
        }

        private static void OnNonPaginatedContentAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetNonPaginatedContentAlignment((FlexViewerContentAlignment)e.NewValue);
        }

        private void SetNonPaginatedContentAlignment(FlexViewerContentAlignment value)
        {
            _nonPaginatedContentAlignment = value;
            // Alignment only affects non-paginated content. For paginated content the value is
            // stored and used once the content is not paginated.
            if (!_paginated && _initialized)
            {
                UpdateNonPaginatedAlignment();
            }
            OnPropertyChanged(nameof(NonPaginatedContentAlignment));
        }

        /// <summary>
        /// Gets or sets a value indicating whether to continuously lay out the document page after page.
        /// </summary>
        public bool Continuous
        {
            get { return (bool)GetValue(ContinuousProperty); }
            set { SetValue(ContinuousProperty, value); }
        }

        internal bool ContinuousInternal
        {
            get { return _continuous; }
        }

        async private static void OnContinuousChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            await ((C1FlexViewerPane)d).SetContinuous((bool)e.NewValue);
        }

#if FLEXVIEWER_PANE_C // a third version of the pane (its fields _fV, _providers, _provider, _pageRows, _oldRows, a page
        // rendering queue), in no file of the part; the second version's SetContinuous is in C1FlexViewerPane.Core.cs
        async private Task SetContinuous(bool value)
        {
            _continuous = value;
            // Cached row layout is invalid once the continuous mode changes.
            _pageRows = null;
            if (_paginated && _fV != null)
            {
                var ph = CurrentPageHolder;
                // The page index is captured before the layout is rebuilt, so the same page can be
                // brought back afterwards. With no current page, the first page is used.
                int idx = ph == null ? 0 : ph.PageIndex;
                // Pages are scaled to match only in non-continuous mode under a zoom mode other
                // than Custom.
                bool autoScale = !value && _zoomMode != FlexViewerZoomMode.Custom;
                int i = _providers.Count;
                for (int j = 0; j < i; j++)
                {
                    PageSetProvider psp = (PageSetProvider)_host.Providers[j];
                    psp.MatchPages = autoScale;
                }

                // Continuous layout is forced to one row. Non-continuous layout restores the
                // configured row count.
                _rows = value ? 1 : PageRows;

                if (!_skipAfterContinuous)
                {
                    if (value)
                    {
                        var provider = (PageSetProvider)_host.ContentProvider;
                        if (provider.MatchPages)
                        {
                            // When entering continuous mode, pages are either rescaled around the
                            // current page or the current page is pinned, before the providers are
                            // cleared.
                            await provider.AdjustPagesScaleACW(idx);
                        }
                        else
                        {
                            provider.PinCurrentPage(idx);
                        }
                    }

                    _host.ClearProviders();
                    _host.ClearThumbsToDraw();
                    int ic = _pageHolders.Count;
                    for (int j = 0; j < ic; j++)
                    {
                        _pageHolders[j].UpdateTargetSize();
                    }
                    UpdatePagesLayout(false);

                    // The auto-scaled layout fits the page it started from. Otherwise the page is
                    // rendered, and the callback restores it as current.
                    if (autoScale)
                    {
                        await FitPageAsync(idx);
                    }
                    else
                    {
                        _provider.RenderPageAsync(idx, async delegate ()
                        {
                            EnsureCurrentPage(idx);
                            _host.UpdateRenderedPagesAsync(true);
                            // The short delay yields so the rendered pages can update. Resetting
                            // the outer index forces the second EnsureCurrentPage to take effect
                            // again.
                            await Task.Delay(1);
                            _outerIndex = -1;
                            EnsureCurrentPage(idx);
                            SetupControlTimer(50);
                            _currentPageHolder.FinishPageLayout();
                        });
                    }
                }
            }
            OnPropertyChanged(nameof(Continuous));
        }
#endif

        public bool IsPageRowsApplicable
        {
            get { return (bool)GetValue(IsPageRowsApplicableProperty); }
            internal set { SetValue(IsPageRowsApplicableProperty, value); }
        }

        public bool WideLayout
        {
            get { return (bool)GetValue(WideLayoutProperty); }
            set { SetValue(WideLayoutProperty, value); }
        }

        private static void OnWideLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetWideLayout((bool)e.NewValue);
        }

        private void SetWideLayout(bool value)
        {
            _wideLayout = value;
            // Wide layout matters only for wide pages shown one column at a time without facing
            // pages.
            if (_hasWidePages && !_facingPages && _cols == 1)
            {
                UpdatePagesLayout(true);
            }
            OnPropertyChanged(nameof(WideLayout));
        }

        /// <summary>
        /// Determines whether pages are displayed by pairs.
        /// </summary>
        public bool FacingPages
        {
            get { return (bool)GetValue(FacingPagesProperty); }
            set { SetValue(FacingPagesProperty, value); }
        }

        private static void OnFacingPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetFacingPages((bool)e.NewValue);
        }

        private void SetFacingPages(bool value)
        {
            _facingPages = value;
            if (_paginated)
            {
                UpdatePagesLayout(true);
            }

            // This flag keeps the column handlers from reacting to the flags being cleared here
            // and changing PageColumns back.
            _innerLayoutChange = true;
            if (!value)
            {
                IsOnePageColumnLayout = _cols == 1;
                IsTwoPageColumnsLayout = _cols == 2;
                IsFourPageColumnsLayout = _cols == 4;
                IsEightPageColumnsLayout = _cols == 8;
            }
            else
            {
                // Facing pages replace the column presets, so none of them is shown as selected.
                IsOnePageColumnLayout = false;
                IsTwoPageColumnsLayout = false;
                IsFourPageColumnsLayout = false;
                IsEightPageColumnsLayout = false;
            }
            _innerLayoutChange = false;
            OnPropertyChanged(nameof(FacingPages));
        }

        /// <summary>
        /// Gets or sets the number of rows of pages to display.
        /// </summary>
        public int PageRows
        {
            get { return (int)GetValue(PageRowsProperty); }
            set { SetValue(PageRowsProperty, value); }
        }

        private static void OnPageRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageRows((int)e.NewValue);
        }

        private void SetPageRows(int value)
        {
            if (value < 1)
            {
                // Row counts below one are rejected before any state changes.
                throw new ArgumentOutOfRangeException();
            }
            _rows = value;
            // Row count affects the layout only when it is not continuous; in continuous mode the
            // value is stored.
            if (_paginated && !_continuous)
            {
                UpdatePagesLayout(true);
            }

            // The flags are synced with the new value without their handlers rewriting PageRows.
            // Values other than 1, 2 or 3 leave every flag false.
            _innerLayoutChange = true;
            IsOnePageRowLayout = value == 1;
            IsTwoPageRowsLayout = value == 2;
            IsThreePageRowsLayout = value == 3;
            _innerLayoutChange = false;

            OnPropertyChanged(nameof(PageRows));
        }

        /// <summary>
        /// Determines whether one row of pages is to be displayed.
        /// </summary>
        public bool IsOnePageRowLayout
        {
            get { return (bool)GetValue(IsOnePageRowLayoutProperty); }
            set { SetValue(IsOnePageRowLayoutProperty, value); }
        }

        private static void OnIsOnePageRowLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (C1FlexViewerPane)d;
            if ((bool)e.NewValue)
            {
                fv.PageRows = 1;
            }
            else if (!fv._innerLayoutChange)
            {
                fv.PageRows = 2;
            }
        }

        /// <summary>
        /// Determines whether two rows of pages are to be displayed.
        /// </summary>
        public bool IsTwoPageRowsLayout
        {
            get { return (bool)GetValue(IsTwoPageRowsLayoutProperty); }
            set { SetValue(IsTwoPageRowsLayoutProperty, value); }
        }

        private static void OnIsTwoPageRowsLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (C1FlexViewerPane)d;
            if ((bool)e.NewValue)
            {
                fv.PageRows = 2;
            }
            else if (!fv._innerLayoutChange)
            {
                fv.PageRows = 1;
            }
        }

        /// <summary>
        /// Determines whether three rows of pages are to be displayed.
        /// </summary>
        public bool IsThreePageRowsLayout
        {
            get { return (bool)GetValue(IsThreePageRowsLayoutProperty); }
            set { SetValue(IsThreePageRowsLayoutProperty, value); }
        }

        private static void OnIsThreePageRowsLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (C1FlexViewerPane)d;
            if ((bool)e.NewValue)
            {
                fv.PageRows = 3;
            }
            else if (!fv._innerLayoutChange)
            {
                fv.PageRows = 1;
            }
        }

        /// <summary>
        /// Gets or sets the number of columns of pages to display.
        /// </summary>
        public int PageColumns
        {
            get { return (int)GetValue(PageColumnsProperty); }
            set { SetValue(PageColumnsProperty, value); }
        }

        private static void OnPageColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageColumns((int)e.NewValue);
        }

        private void SetPageColumns(int value)
        {
            if (value < 1)
            {
                throw new ArgumentOutOfRangeException();
            }
            _cols = value;
            if (_paginated)
            {
                UpdatePagesLayout(true);
            }

            // With facing pages on, the column flags stay cleared, matching SetFacingPages.
            if (!FacingPages)
            {
                _innerLayoutChange = true;
                IsOnePageColumnLayout = value == 1;
                IsTwoPageColumnsLayout = value == 2;
                IsFourPageColumnsLayout = value == 4;
                IsEightPageColumnsLayout = value == 8;
                _innerLayoutChange = false;
            }
            OnPropertyChanged(nameof(PageColumns));
        }

        /// <summary>
        /// Determines whether one column of pages is to be displayed.
        /// </summary>
        public bool IsOnePageColumnLayout
        {
            get { return (bool)GetValue(IsOnePageColumnLayoutProperty); }
            set { SetValue(IsOnePageColumnLayoutProperty, value); }
        }

        private static void OnIsOnePageColumnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (C1FlexViewerPane)d;
            if ((bool)e.NewValue)
            {
                fv.PageColumns = 1;
                // Choosing a column preset turns off facing pages, which would otherwise replace
                // the column layout.
                fv.FacingPages = false;
            }
            else if (!fv._innerLayoutChange)
            {
                fv.PageColumns = 2;
            }
        }

        /// <summary>
        /// Determines whether two columns of pages are to be displayed.
        /// </summary>
        public bool IsTwoPageColumnsLayout
        {
            get { return (bool)GetValue(IsTwoPageColumnsLayoutProperty); }
            set { SetValue(IsTwoPageColumnsLayoutProperty, value); }
        }

        private static void OnIsTwoPageColumnsLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (C1FlexViewerPane)d;
            if ((bool)e.NewValue)
            {
                fv.PageColumns = 2;
                fv.FacingPages = false;
            }
            else if (!fv._innerLayoutChange)
            {
                fv.PageColumns = 1;
            }
        }

        /// <summary>
        /// Determines whether four columns of pages are to be displayed.
        /// </summary>
        public bool IsFourPageColumnsLayout
        {
            get { return (bool)GetValue(IsFourPageColumnsLayoutProperty); }
            set { SetValue(IsFourPageColumnsLayoutProperty, value); }
        }

        private static void OnIsFourPageColumnsLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (C1FlexViewerPane)d;
            if ((bool)e.NewValue)
            {
                fv.PageColumns = 4;
                fv.FacingPages = false;
            }
            else if (!fv._innerLayoutChange)
            {
                fv.PageColumns = 1;
            }
        }

        /// <summary>
        /// Determines whether eight columns of pages are to be displayed.
        /// </summary>
        public bool IsEightPageColumnsLayout
        {
            get { return (bool)GetValue(IsEightPageColumnsLayoutProperty); }
            set { SetValue(IsEightPageColumnsLayoutProperty, value); }
        }

        private static void OnIsEightPageColumnsLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fv = (C1FlexViewerPane)d;
            if ((bool)e.NewValue)
            {
                fv.PageColumns = 8;
                fv.FacingPages = false;
            }
            else if (!fv._innerLayoutChange)
            {
                fv.PageColumns = 1;
            }
        }

        public Thickness LinkOverpan
        {
            get { return (Thickness)GetValue(LinkOverpanProperty); }
            set { SetValue(LinkOverpanProperty, value); }
        }

        private static void OnLinkOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetLinkOverpan((Thickness)e.NewValue);
        }

        private void SetLinkOverpan(Thickness value)
        {
            _linkOverpan = value;
            OnPropertyChanged(nameof(LinkOverpan));
        }

        /// <summary>
        /// Gets or sets the size of the THIN area between the continuous pages where they can be clicked to pan.
        /// </summary>
        public Thickness PageOverpan
        {
            get { return (Thickness)GetValue(PageOverpanProperty); }
            set { SetValue(PageOverpanProperty, value); }
        }

        private static void OnPageOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageOverpan((Thickness)e.NewValue);
        }

        private void SetPageOverpan(Thickness value)
        {
            _pageOverpan = value;
            OnPropertyChanged(nameof(PageOverpan));
        }

        /// <summary>
        /// Gets or sets spacing between pages in continuous layout.
        /// </summary>
        public Size PageSpacing
        {
            get { return (Size)GetValue(PageSpacingProperty); }
            set { SetValue(PageSpacingProperty, value); }
        }

        private static void OnPageSpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPageSpacing((Size)e.NewValue);
        }

        private void SetPageSpacing(Size value)
        {
            _pageSpacing = value;
            if (_initialized)
            {
                float spacingV = (float)value.Height;
                float spacingH = (float)value.Width;
                // Spacing is set on the content provider's panel and again on every provider's
                // panel, so all views stay consistent.
                PageGridPanel panel = (PageGridPanel)_host.ContentProvider.RootElement.Content;
                panel.VerticalSpacing = spacingV;
                panel.HorizontalSpacing = spacingH;

                var providers = _host.Providers;
                for (int i = providers.Count, j = 0; j < i; j++)
                {
                    PageGridPanel pageGridPanel = (PageGridPanel)providers[j].RootElement.Content;
                    pageGridPanel.VerticalSpacing = spacingV;
                    pageGridPanel.HorizontalSpacing = spacingH;
                }
            }
            OnPropertyChanged(nameof(PageSpacing));
        }

        /// <summary>
        /// Gets or sets the size of the page to be visualized during a rendering process.
        /// </summary>
        public Size LoadingPageSize
        {
            get { return (Size)GetValue(LoadingPageSizeProperty); }
            set { SetValue(LoadingPageSizeProperty, value); }
        }

        private static void OnLoadingPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetLoadingPageSize((Size)e.NewValue);
        }

        private void SetLoadingPageSize(Size value)
        {
            _loadingPageSize = value;
            OnPropertyChanged(nameof(LoadingPageSize));
        }

        private void CreateContinuousLayout()
        {
            var provider = new PageSetProvider(_host, _contentViewer);
            // The zoom mode is recorded as the previous mode at the same time it is given to the
            // new provider.
            provider.ZoomMode = (_prevZoomMode = ZoomMode);
            provider.SetUIElements(_contentImage, _contentViewer);
            _host.ContentProvider = provider;
            // The image follows the provider's bitmap and size through one-way bindings, so
            // provider updates resize it without code here.
            _contentImage.SetBinding(Image.SourceProperty, new Windows.UI.Xaml.Data.Binding { Source = provider, Path = new PropertyPath("ImageSource"), Mode = BindingMode.OneWay });
            _contentImage.SetBinding(WidthProperty, new Windows.UI.Xaml.Data.Binding { Source = provider, Path = new PropertyPath("ImageWidth"), Mode = BindingMode.OneWay });
            _contentImage.SetBinding(HeightProperty, new Windows.UI.Xaml.Data.Binding { Source = provider, Path = new PropertyPath("ImageHeight"), Mode = BindingMode.OneWay });
            _contentImage.Margin = PageAreaPadding;
            UpdatedPaginatedLayout();
            // The panel takes the current spacing, since spacing changes made before
            // initialization only stored the value.
            PageGridPanel panel = new PageGridPanel(this);
            panel.VerticalSpacing = (float)_pageSpacing.Height;
            panel.HorizontalSpacing = (float)_pageSpacing.Width;
            provider.RootElement.Content = panel;
        }
        #endregion
    }
}
