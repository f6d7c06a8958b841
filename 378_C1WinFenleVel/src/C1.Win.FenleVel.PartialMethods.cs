/*
 * Shows one rendered report page at a time from the SSRS document source. It navigates to pages,
 * bookmarks and report actions, supports mouse text selection and text search, and renders the
 * page with Direct2D through a cache of square sprite bitmaps. Navigation keeps a pending target
 * in _rplTarget: when a step must first change the report or page, NavigateTo returns early and
 * UpdateRplPage finishes the scroll once the page is loaded. Search results arrive through manager
 * events and are marshalled onto the control's thread with Invoke. PrepareSprites keeps _map and
 * _spRect covering the visible area, re-rendering only the strips that the previous cache does not
 * already hold.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Export;
using C1.Win.BeldaTor.Util;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;
using C1.Win.Barcode;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Represents the barebones control showing the preview of the associated document.
    /// To add functionality, other FenleVel components can be connected to this control.
    /// </summary>
    public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, C1.FenleVel.ICollectionOwner, C1.Win.FenleVel.Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        #region Methods

        /// <summary>
        /// Applies a target in stages: first the report context or location, then a bookmark, then
        /// a page change, and finally the scroll position within the current page. Any stage that
        /// starts a change ends the call early.
        /// </summary>
        void NavigateTo(FenleVelPane.RplNavigationTarget target, bool saveState)
        {
            // Stored first so that, if this call returns early, UpdateRplPage can call NavigateTo
            // again with the same target once the new page is ready.
            _rplTarget = target;

            if (target.Context != null)
            {
                _ssrsSource.SetContext(target.Context);
                // Cleared after being applied, so that re-entering with the pending target does
                // not set the context a second time.
                target.Context = null;

                // When OnCheckSsrsDirty returns false the call stops here, and the target stays
                // pending in _rplTarget.
                if (!OnCheckSsrsDirty())
                    return;
            }
            else if (target.Location != null && target.Location != _lastLocation)
            {
                // A new location is applied only when the source is a C1SSRSDocumentSource;
                // otherwise the location is ignored and navigation continues with the bookmark or
                // page.
                C1.Win.BeldaTor.C1SSRSDocumentSource source = _ssrsSource as C1.Win.BeldaTor.C1SSRSDocumentSource;
                if (source != null)
                {
                    source.DocumentLocation = target.Location;

                    if (!OnCheckSsrsDirty())
                        return;
                }
            }

            // NavigateToBookmark resolves the link to a page position, clears _rplTarget and calls
            // back here with a plain page target.
            if (target.Target != null)
            {
                this.NavigateToBookmark(target.Target, saveState);
                return;
            }

            // The pending target is left in _rplTarget, so the scroll step below runs later, after
            // the new page has been loaded.
            if (target.PageIndex != _rplPageIndex)
            {
                this.RplPageIndex = target.PageIndex;
                return;
            }

            // Maps the target point to a scroll position in pixels. Adding 20 accounts for the
            // page margin included in _dipWidth; the fraction of the page is scaled to
            // _maxScrollX, +.5 rounds, and -10 leaves a small gap above and to the left. Example:
            // _dipWidth 856, _maxScrollX 1712, RectX 100 gives 120/856*1712+.5 = 240.5, so 240,
            // then 230.
            int x = (int)((target.RectX + 20d) / _dipWidth * _maxScrollX + .5) - 10;
            int y = (int)((target.RectY + 20d) / _dipHeight * _maxScrollY + .5) - 10;
            this.RplScrollPos = new Point(x, y);

            // The target has been fully applied, so it is cleared to stop UpdateRplPage from
            // applying it again.
            _rplTarget = null;

            // Only a navigation that reaches its final position, with saveState set, notifies the
            // tools integrator.
            if (saveState && this.IntegrateExternalTools)
                this.ToolsIntegrator.StateUpdate();
        }

        /// <summary>
        /// Resolves a link target to a page and position through the document source. A resolution
        /// error is shown in StatusText, and in that case nothing is navigated.
        /// </summary>
        void NavigateToBookmark(C1.Win.BeldaTor.C1LinkTargetBase linkTarget, bool saveState)
        {
            // Cleared up front so that a failed resolution does not leave a stale target that a
            // later page load would apply.
            _rplTarget = null;

            C1.Win.BeldaTor.C1BookmarkPosition target = null;
            try
            {
                target = _ssrsSource.GetLinkTargetPosition(linkTarget);
            }
            catch (Exception ex)
            {
                this.StatusText = ex.Message;
            }
            if (target != null)
            {
                // Only the page and coordinates are set, so NavigateTo skips the context, location
                // and bookmark stages and goes straight to the page change or scroll.
                RplNavigationTarget std = new RplNavigationTarget();
                std.PageIndex = target.PageIndex;
                std.RectX = target.PageBounds.Left;
                std.RectY = target.PageBounds.Top;
                this.NavigateTo(std, saveState);
            }
        }

        /// <summary>
        /// Dispatches a clicked link in this order. File links are opened directly. SSRS
        /// open-report actions either load another report location or jump within the current
        /// report. Any other action is executed on the source, and the view then moves to the
        /// position it returns. Plain page or bookmark links jump directly. updateHistory decides
        /// whether AddLinkToHistory is called and is passed on as saveState.
        /// </summary>
        internal void OpenRplLinkTarget(C1.Win.BeldaTor.C1LinkTargetBase linkTarget, bool updateHistory)
        {
            if (linkTarget == null)
                return;

            if (linkTarget is C1.Win.BeldaTor.C1LinkTargetFile)
            {
                ((C1.Win.BeldaTor.C1LinkTargetFile)linkTarget).Open();
                return;
            }

            C1.Win.BeldaTor.C1LinkTarget target = linkTarget as C1.Win.BeldaTor.C1LinkTarget;
            C1.Win.BeldaTor.C1LinkTargetPage pageTarget = linkTarget as C1.Win.BeldaTor.C1LinkTargetPage;
            C1.Win.BeldaTor.BeldaTorAction act = linkTarget.DocumentAction;
            if (act is C1.Win.BeldaTor.SSRSOpenReportAction)
            {
                C1.Win.BeldaTor.SSRSReportLocationBase location = ((C1.Win.BeldaTor.SSRSOpenReportAction)act).Location;

                // A different location means another report must be loaded, and this is recorded
                // in history first when requested.
                if (location != _lastLocation)
                {
                    if (updateHistory)
                        AddLinkToHistory();

                    // The link target is kept only when it names a page or bookmark, so that the
                    // new report opens without a bookmark jump otherwise.
                    if (pageTarget == null && !(target != null && target.Bookmark != null))
                        linkTarget = null;

                    RplNavigationTarget std = new RplNavigationTarget(location, linkTarget);
                    NavigateTo(std, updateHistory);
                    return;
                }
                else if (pageTarget != null || (target != null && target.Bookmark != null))
                {
                    if (updateHistory)
                        AddLinkToHistory();

                    NavigateToBookmark(linkTarget, updateHistory);
                    return;
                }
            }
            else if (act != null)
            {
                // The current position, captured before the action runs, is the fallback target
                // when the action reports no position.
                RplNavigationTarget std = this.GetTarget(false);

                // Forcing the index to -1 makes NavigateTo take the page-change branch even when
                // the action's page equals the one shown, so that page is reloaded after the
                // action.
                _rplPageIndex = -1;
                C1.Win.BeldaTor.C1BookmarkPosition target2 = null;
                // The BusySection is disposed when the using block ends, even when ExecuteAction
                // throws; the exception message is shown as status text.
                using (new BusySection(this))
                {
                    try
                    {
                        target2 = _ssrsSource.ExecuteAction(act);
                    }
                    catch (Exception ex)
                    {
                        this.StatusText = ex.Message;
                    }
                }
                if (target2 != null)
                {
                    std.PageIndex = target2.PageIndex;
                    std.RectX = target2.PageBounds.Left;
                    std.RectY = target2.PageBounds.Top;
                }
                // Navigations produced by actions are passed with saveState false, so they are not
                // reported to the tools integrator.
                this.NavigateTo(std, false);
                return;
            }
            else if (pageTarget != null || (target != null && target.Bookmark != null))
            {
                if (updateHistory)
                    AddLinkToHistory();

                NavigateToBookmark(linkTarget, updateHistory);
            }
        }

        /// <summary>
        /// Redraws only when a selection actually existed, avoiding needless sprite clearing.
        /// </summary>
        void ClearRplSelection()
        {
            if (_ssrsSource != null && _selectedRange != null)
            {
                _selectedRange = null;
                InvalidateRpl();
            }
        }

        /// <summary>
        /// Selects the word under the given control point by hit-testing it in page units, or
        /// clears the selection when the point is not on text.
        /// </summary>
        void RplSelectWord(Point p)
        {
            if (_rplPage == null)
                return;

            C1.Win.Interop.Point seg;
            this.RecalcMousePosition(p.X, p.Y, out seg);

            HitTestInfo hti = _rplPage.HitTest(_tmContext, this.PointToUnits(seg));

            if (hti.IsInsideText)
            {
                _selectedRange = _ssrsSource.GetWordDocumentRange(hti.TextPosition, _tmContext);
                InvalidateRpl();
            }
            else
            {
                ClearRplSelection();
            }
        }

        /// <summary>
        /// Records the press point and hit-test result that RplSelectMouseMove later uses for drag
        /// selection. A press that counts as a double click on text selects the word.
        /// </summary>
        void RplSelectMouseDown(MouseEventArgs e)
        {
            Point prev = _pressedPoint;

            C1.Win.Interop.Point seg;
            _pressedPoint = this.RecalcMousePosition(e.X, e.Y, out seg);
            _pressedHti = _rplPage.HitTest(
                _tmContext,
                this.PointToUnits(seg)
            );

            // Ticks are 100 ns units, so the difference divided by TicksPerMillisecond gives
            // milliseconds. For example, 3,000,000 ticks is 300 ms, which is within a 500 ms
            // double-click time.
            long ts = DateTime.UtcNow.Ticks;
            Size ds = SystemInformation.DoubleClickSize;

            // A press within the time window that is off text, or too far from the previous press,
            // leaves the selection unchanged; only a slow press clears it.
            if ((ts - LastClickTime) / TimeSpan.TicksPerMillisecond <= SystemInformation.DoubleClickTime)
            {
                if (_pressedHti.IsInsideText &&
                    Math.Abs(_pressedPoint.X - prev.X) <= ds.Width &&
                    Math.Abs(_pressedPoint.Y - prev.Y) <= ds.Height)
                {
                    var range = _ssrsSource.GetWordDocumentRange(_pressedHti.TextPosition, _tmContext);
                    _selectedRange = range;
                    InvalidateRpl();
                }
            }
            else
            {
                ClearRplSelection();
            }

            // Updated on every press, so each click is timed against the one just before it.
            LastClickTime = ts;
            // Drag selection starts only after movement in RplSelectMouseMove, never on the press
            // itself.
            _selectionMode = false;
        }

        void RplSelectMouseUp(MouseEventArgs e)
        {
            _selectionMode = false;
        }

        /// <summary>
        /// With the left button held, switches into selection mode once the pointer has moved more
        /// than 2 pixels from the press point, provided both points hit text. While in that mode,
        /// the selection is the range from the press position to the current one.
        /// </summary>
        void RplSelectMouseMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            C1.Win.Interop.Point seg;
            Point p = this.RecalcMousePosition(e.X, e.Y, out seg);

            var hti = _rplPage.HitTest(
                _tmContext,
                this.PointToUnits(seg)
            );

            if (!_selectionMode && hti != null && _pressedHti != null &&
                hti.TextPosition != null && _pressedHti.TextPosition != null)
            {
                var p1 = p; var p0 = _pressedPoint;
                // Example: press at (100,50) and move to (102,53); dy is 3, which is more than 2,
                // so selection mode starts.
                if (Math.Abs(p1.X - p0.X) > 2 || Math.Abs(p1.Y - p0.Y) > 2)
                    _selectionMode = true;
            }

            if (_selectionMode)
            {
                // Moving off text while dragging clears the selection instead of keeping the last
                // range.
                if (hti.TextPosition == null)
                    _selectedRange = null;
                else
                {
                    var range = _ssrsSource.GetDocumentRange(
                                    _pressedHti.TextPosition, hti.TextPosition, _tmContext);
                    _selectedRange = range;
                }

                InvalidateRpl();
            }
        }

        #endregion                                                              

        #region Text Search Functionality
        /// <summary>
        /// Set once a search has found a match; cleared by ResetRplSearch.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RplSearchStarted
        {
            get
            {
                return _rplSearchStarted;
            }
        }

        /// <summary>
        /// Always clears the status text and the pending search-previous flag. Returns true only
        /// when a search was active, after resetting the manager and the selection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ResetRplSearch(bool invalidate)
        {
            this.StatusText = string.Empty;
            _thenSearchPrev = false;

            if (_rplSearchStarted)
            {
                _textSearchManager.Reset();
                _selectedRange = null;

                _rplSearchStarted = false;
                if (invalidate)
                    InvalidateRpl();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts a search with the second FindStartAsync argument set to true, unlike
        /// RplSearchText. Case matching is the negation of IgnoreCase.
        /// </summary>
        internal void RplSearchAll(C1TextSearchArgs tsa)
        {
            this.ResetRplSearch(true);

            var fp = new C1.Win.BeldaTor.C1FindTextParams(
                tsa.Text, tsa.WholeWord, !tsa.IgnoreCase);

            _textSearchManager.FindStartAsync(0, true, fp, false);
        }

        #region TextSearchManager.FoundPositionsChanged
        /// <summary>
        /// Invoke runs the update on the thread that owns the control and blocks the raising thread
        /// until it finishes.
        /// </summary>
        void Rpl_FoundPositionsChanged(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                this.OnFoundPositionsChanged();
            }));
        }

        /// <summary>
        /// The found-positions list is shown only when the search panel is in use for searching.
        /// </summary>
        void OnFoundPositionsChanged()
        {
            var panel = this.TextSearchPanel;
            if (panel != null && panel.UsePanelForSearch)
                panel.UpdateRplListView(_textSearchManager.FoundPositions);
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RplSearchText(string text, bool matchWholeWord, bool matchCase, bool searchPrev)
        {
            this.ResetRplSearch(true);

            // Set after ResetRplSearch, because the reset clears this flag.
            _thenSearchPrev = searchPrev;

            var fp = new C1.Win.BeldaTor.C1FindTextParams(
                text, matchWholeWord, matchCase);

            _textSearchManager.FindStartAsync(0, false, fp, false);
        }

        /// <summary>
        /// Does nothing until a search has found a match. Otherwise it continues from the active
        /// found position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RplSearchNext()
        {
            if (_rplSearchStarted)
                _textSearchManager.FindNextAsync(_textSearchManager.ActiveFoundPosition, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RplSearchPrevious()
        {
            if (_rplSearchStarted)
                _textSearchManager.FindPreviousAsync(_textSearchManager.ActiveFoundPosition, false);
        }

        #region TextSearchManager.FindActionCompleted
        /// <summary>
        /// Cancelled searches are ignored. Errors are reported as status text, and results, where a
        /// null position means no match, are handed to OnFindCompleted. Every UI update is
        /// marshalled with Invoke.
        /// </summary>
        void Rpl_FindActionCompleted(object sender, C1.Win.BeldaTor.FindActionCompletedEventArgs e)
        {
            if (e.Cancelled)
                return;

            if (e.Error != null)
            {
                this.Invoke(new Action<string>(message =>
                {
                    this.StatusText = message;
                }), e.Error.Message);

                return;
            }

            this.Invoke(new Action<C1.Win.BeldaTor.C1FoundPosition>(fp =>
            {
                this.OnFindCompleted(fp);
            }), e.Position);
        }

        /// <summary>
        /// The search-previous flag is consumed once per completion. In panel mode only the status
        /// and started flag are updated here. Otherwise a match is highlighted, or, when searching
        /// backwards, one more backward find is issued first.
        /// </summary>
        void OnFindCompleted(C1.Win.BeldaTor.C1FoundPosition fp)
        {
            var prev = _thenSearchPrev;
            _thenSearchPrev = false;

            var panel = this.TextSearchPanel;
            if (panel != null && panel.UsePanelForSearch)
            {
                if (fp == null)
                    panel.SearchStatus.Text = Strings.ToolsIntegrator.NoMatchesFoundText;
                else
                    _rplSearchStarted = true;
                return;
            }

            if (fp == null)
            {
                this.StatusText = Strings.ToolsIntegrator.NoMatchesFoundText;
                return;
            }

            _rplSearchStarted = true;

            // Example: RplSearchText with searchPrev true finds A going forward; the flag is
            // consumed and FindPreviousAsync(A) runs; its completion, B, arrives with the flag
            // cleared and B is highlighted.
            if (prev)
            {
                _textSearchManager.FindPreviousAsync(fp, false);
                return;
            }

            this.HighlightRplPosition(fp);
            this.StatusText = string.Empty;
        }
        #endregion

        /// <summary>
        /// Makes fp the active match and converts the bounds of its first item into navigation
        /// coordinates. If the match is on another page, the target is stored as pending and the
        /// page is loaded; UpdateRplPage then navigates to it. Otherwise the view scrolls
        /// immediately.
        /// </summary>
        internal void HighlightRplPosition(C1.Win.BeldaTor.C1FoundPosition fp)
        {
            _textSearchManager.ActiveFoundPosition = fp;

            var page = fp.GetPage();
            var item = fp.GetStart();
            var rc = item.PageCoords.GetBounds();

            rc = RectFromUnits(rc, page);

            RplNavigationTarget target = new RplNavigationTarget();
            target.PageIndex = page.PageIndex;
            target.RectX = rc.Left;
            target.RectY = rc.Top;

            if (_rplPageIndex != page.PageIndex)
            {
                _rplTarget = target;
                UpdateRplPage(page, page.PageIndex);
            }
            else
            {
                NavigateTo(target, true);
            }

            // The sprites hold pixels rendered with the old highlighting, so they must be dropped
            // and redrawn.
            InvalidateRpl();
        }
        #endregion

        /// <summary>
        /// The sprites cache rendered pixels, so a plain Invalidate would repaint stale content.
        /// Any content change goes through here.
        /// </summary>
        void InvalidateRpl()
        {
            ClearSprites();
            Invalidate();
        }

        /// <summary>
        /// Leaves no page loaded, with both scroll bars off and the generated flag cleared.
        /// </summary>
        void ResetRplPage()
        {
            _rplGenerated = false;
            _hScroll.Enabled = false;
            _vScroll.Enabled = false;
            _rplPageIndex = -1;
            _rplPage = null;
        }

        /// <summary>
        /// Measures the page in dips with a 20-dip margin on each side and makes it current. It
        /// applies the zoom mode or recomputes the scroll range, then applies the pending target or
        /// scrolls to the top-left. Example: an 816-dip-wide page gives _dipWidth 856.
        /// </summary>
        void UpdateRplPage(C1.Win.BeldaTor.C1Page page, int pageIndex)
        {
            int prev = _rplPageIndex;

            const float dip = 20f; // 0.2in
            float w = (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, UnitTypeEnum.Dip) + 2 * dip;
            float h = (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, UnitTypeEnum.Dip) + 2 * dip;

            _dipWidth = w;
            _dipHeight = h;
            _rplPageIndex = pageIndex;
            _rplPage = page;

            bool scrolled = false;
            if (_rplToPageWidth)
                scrolled = this.RplZoomToPageWidth();
            else if (_rplToWholePage)
                scrolled = this.RplZoomToWholePage();

            // When a zoom helper returns true the scroll range is not recomputed here; otherwise
            // it is updated and the sprite cache area is reset.
            if (!scrolled)
                UpdateScrollRange(true);

            if (_rplTarget != null)
                NavigateTo(_rplTarget, false);
            else
                RplScrollPos = Point.Empty;

            // Listeners are notified only when the page index actually changed.
            if (prev != pageIndex)
                OnPropertyChanged(nameof(StartPageIdx));
        }

        /// <summary>
        /// Fills the background with PagesFillColor and draws the page offset by the 20-dip margin
        /// added in UpdateRplPage. Only the part inside rc, in dips, is drawn, together with the
        /// highlighting.
        /// </summary>
        void DrawContent(C1.Util.DX.Direct2D.DeviceContext rt, ref C1.Util.DX.RectF rc)
        {
            var w = _d2dDevice;

            rt.Clear(new C1.Util.DX.ColorF(PagesFillColor));

            // Draw original Page
            using (var g = new C1DXGraphics(rt, w))
            {
                _rplPage.Draw(g, new C1.Win.Interop.Point(20d, 20d),
                    rc.ToRect(), _rplHighlightingManager, DrawAttrs.Whiten);
            }
        }

        /// <summary>
        /// Renders the pixel rectangle rc of the zoomed page into a new offscreen bitmap of rc's
        /// size. The caller owns the result and disposes it. Returns null when EndDraw reports
        /// failure.
        /// </summary>
        Bitmap1 DrawToBitmap(C1.Util.DX.RectL rc)
        {
            var ctx = _d2dContext;

            // Create (offline) backing store                                   
            var bmOffline = Bitmap1.Create(ctx, new C1.Util.DX.Size2L(rc.Width, rc.Height), 
                null, 0, _bmPropsIntermediate);

            ctx.SetTarget(bmOffline);

            ctx.BeginDraw();

            // initialize transformation:                                       
            // translate to origin (0,0), scale from dips to screen pixels
            var rcf = rc.ToRectF();
            // Scale from dips to pixels. Example: 144 dpi at zoom 1 gives 1.5, so a pixel is
            // dip*1.5 minus the rc origin.
            var dpiToScreen = _dpi * _rplZoom;
            var scale = C1.Util.DX.Matrix3x2.Scale(dpiToScreen / 96f);
            var trans = C1.Util.DX.Matrix3x2.Translation(-rcf.X, -rcf.Y);

            ctx.Transform = C1.Util.DX.Matrix3x2.Multiply(ref scale, ref trans);

            // Draw result
            rcf.ToDips(dpiToScreen, dpiToScreen);
            // rcf has just been converted to dips, so DrawContent limits drawing to the area this
            // bitmap covers.
            this.DrawContent(ctx, ref rcf);

            // If the target is a HWND-based (window) render target, 
            // an error code will be returned when the window is occluded.
            // The result of drawing to other targets should be ignored.
            if (!ctx.EndDraw(true))
            {
                bmOffline.Dispose();
                return null;
            }

            ctx.SetTarget(null);
            return bmOffline;
        }

        /// <summary>
        /// Grows rc outward to the SpSize grid, adding a whole extra tile when an edge is already
        /// aligned, and clamps it to 0 and the scroll extent. With an SpSize of 256, X 300 and
        /// Width 500 become X 256 and Width 768. X 512 becomes 256, and X 0 stays 0.
        /// </summary>
        void InflateToSprites(ref C1.Util.DX.RectL rc)
        {
            int r = rc.X + rc.Width;
            int spX = rc.X % SpSize;
            rc.X = Math.Max(rc.X - (spX <= 0 ? SpSize : spX), 0);
            r -= rc.X;
            int b = rc.Y + rc.Height;
            int spY = rc.Y % SpSize;
            rc.Y = Math.Max(rc.Y - (spY <= 0 ? SpSize : spY), 0);
            b -= rc.Y;
            rc.Width = Math.Min(r + SpSize - r % SpSize, _maxScrollX - rc.X);
            rc.Height = Math.Min(b + SpSize - b % SpSize, _maxScrollY - rc.Y);
        }

        /// <summary>
        /// Rows are indexed by y and columns by x, matching _map[y][x].
        /// </summary>
        C1.Util.DX.Direct2D.Bitmap1[][] CreateSpriteMap(int spXCount, int spYCount)
        {
            var map = new C1.Util.DX.Direct2D.Bitmap1[spYCount][];
            for (int i = 0; i < spYCount; i++)
            {
                map[i] = new C1.Util.DX.Direct2D.Bitmap1[spXCount];
            }
            return map;
        }

        /// <summary>
        /// Collects every bitmap still in the old map and removes it there, then installs the new
        /// map and its counts. Empty cells of the new map are filled row by row with the collected
        /// bitmaps, and any left over are disposed. Reuse works because every sprite is SpSize
        /// square; reused sprites hold stale pixels that the caller must overwrite.
        /// </summary>
        void ReuseSprites(C1.Util.DX.Direct2D.Bitmap1[][] map, int spXCount, int spYCount)
        {
            int spCount = 0;
            if (_map != null)
            {
                spCount = _spYCount * _spXCount;
            }
            List<C1.Util.DX.Direct2D.Bitmap1> sprites = null;
            if (spCount > 0)
            {
                sprites = new List<Bitmap1>(spCount);
                for (int y = 0; y < _spYCount; y++)
                {
                    for (int x = 0; x < _spXCount; x++)
                    {
                        var bmp = _map[y][x];
                        if (bmp != null)
                        {
                            _map[y][x] = null;
                            sprites.Add(bmp);
                        }
                    }
                }
            }

            _spXCount = spXCount;
            _spYCount = spYCount;
            _map = map;

            if (sprites == null || sprites.Count == 0)
                return;

            int count = 0;
            for (int y = 0; y < spYCount && count < sprites.Count; y++)
            {
                for (int x = 0; x < spXCount && count < sprites.Count; x++)
                {
                    if (map[y][x] == null)
                    {
                        map[y][x] = sprites[count];
                        count++;
                    }
                }
            }

            for (; count < sprites.Count; count++)
            {
                sprites[count].Dispose();
            }
            sprites.Clear();
        }

        /// <summary>
        /// Copies bitmap into the tiles starting at grid cell (spX, spY), creating missing sprites.
        /// Edge tiles take only the remaining width or height. Example: rcWidth 700 with SpSize 256
        /// gives the third column a source X of 512 and Width 188.
        /// </summary>
        void CopyToSprites(C1.Util.DX.Direct2D.Bitmap1 bitmap, int spX, int spY, int spXCount, int spYCount, int rcWidth, int rcHeight)
        {
            // Copy to sprites
            C1.Util.DX.RectL srcRc = C1.Util.DX.RectL.Empty;
            for (int y = 0; y < spYCount; y++)
            {
                for (int x = 0; x < spXCount; x++)
                {
                    var sprite = _map[spY + y][spX + x];
                    if (sprite == null)
                    {
                        sprite = Bitmap1.Create(_d2dContext, new C1.Util.DX.Size2L(SpSize, SpSize), null, 0, _bmPropsSprite);
                        _map[spY + y][spX + x] = sprite;
                    }

                    srcRc.Y = y * SpSize;
                    srcRc.Height = Math.Min(rcHeight - srcRc.Y, SpSize);

                    srcRc.X = x * SpSize;
                    srcRc.Width = Math.Min(rcWidth - srcRc.X, SpSize);
                    sprite.CopyFromBitmap(C1.Util.DX.Point2L.Empty, bitmap, srcRc);
                }
            }
        }

        /// <summary>
        /// Makes the sprite cache cover rc after aligning it to the grid, returning false if any
        /// drawing fails. An empty area clears the cache. Without overlap with the previous cache,
        /// the whole area is rendered and re-tiled. With overlap, shared tiles move to their new
        /// cells and only the top and bottom bands and the left and right parts of the middle band
        /// are rendered.
        /// </summary>
        bool PrepareSprites(ref C1.Util.DX.RectL rc)
        {
            InflateToSprites(ref rc);
            // Ceiling division for the tile counts.
            int spXCount = rc.Width / SpSize;
            if (spXCount * SpSize < rc.Width)
                spXCount++;
            int spYCount = rc.Height / SpSize;
            if (spYCount * SpSize < rc.Height)
                spYCount++;

            if (spYCount == 0 || spXCount == 0)
            {
                ClearSprites();
                return true;
            }

            // _spRect is empty after ClearSprites or UpdateScrollRange(true), which forces this
            // full redraw branch.
            if (!rc.IntersectsWith(_spRect))
            {
                var bitmap = DrawToBitmap(rc);
                if (bitmap == null)
                    return false;

                if (_spXCount != spXCount || _spYCount != spYCount)
                {
                    var m = CreateSpriteMap(spXCount, spYCount);
                    ReuseSprites(m, spXCount, spYCount);
                }

                _spRect = rc;
                CopyToSprites(bitmap, 0, 0, spXCount, spYCount, rc.Width, rc.Height);
                bitmap.Dispose();
                return true;
            }

            int spX = 0, spY = 0;
            int spW = 0, spH = 0;
            int overlapX = 0, overlapY = 0;
            int oldRight = _spRect.Right, rcRight = rc.Right;
            // Both rectangles lie on the SpSize grid, so the divisions are exact. Here spW is the
            // number of new columns to the left of the old cache, and overlapX counts the shared
            // columns. Example with SpSize 256: old X 512 to right 1280 and new X 256 to right
            // 1024 give spW 1 and overlapX 2.
            if (rc.X <= _spRect.X)
            {
                int x = _spRect.X;
                spW = (x - rc.X) / SpSize;
                while (x < rcRight && x < oldRight)
                {
                    x += SpSize;
                    overlapX++;
                }
            }
            else if (_spRect.X < rc.X)
            {
                int x = rc.X;
                spX = (x - _spRect.X) / SpSize;
                while (x < oldRight && x < rcRight)
                {
                    x += SpSize;
                    overlapX++;
                }
            }

            int oldBottom = _spRect.Bottom, rcBottom = rc.Bottom;
            if (rc.Y <= _spRect.Y)
            {
                int y = _spRect.Y;
                spH = (y - rc.Y) / SpSize;
                while (y < rcBottom && y < oldBottom)
                {
                    y += SpSize;
                    overlapY++;
                }
            }
            else if (_spRect.Y < rc.Y)
            {
                int y = rc.Y;
                spY = (y - _spRect.Y) / SpSize;
                while (y < oldBottom && y < rcBottom)
                {
                    y += SpSize;
                    overlapY++;
                }
            }

            // Shared tiles are moved to their new cells and nulled in the old map, so that
            // ReuseSprites does not collect them as spares.
            var newMap = CreateSpriteMap(spXCount, spYCount);
            for (int y = 0; y < overlapY; y++)
            {
                for (int x = 0; x < overlapX; x++)
                {
                    newMap[spH + y][spW + x] = _map[spY + y][spX + x];
                    _map[spY + y][spX + x] = null;
                }
            }
            ReuseSprites(newMap, spXCount, spYCount);
            _spRect = rc;

            // Reduced below to the height of the middle band of reused rows, which the left and
            // right strips need.
            var rcHeight = rc.Height;

            // Top band across the full width, above the reused rows.
            if (spH > 0)
            {
                var tmp = new C1.Util.DX.RectL(rc.X, rc.Y, rc.Width, spH * SpSize);
                var bitmap1 = DrawToBitmap(tmp);
                if (bitmap1 == null)
                    return false;

                this.CopyToSprites(bitmap1, 0, 0, spXCount, spH, tmp.Width, tmp.Height);

                rcHeight -= tmp.Height;
                bitmap1.Dispose();
            }

            // Bottom band across the full width, below the reused rows.
            var spY2 = spH + overlapY;
            if (spY2 < spYCount)
            {
                var tmp = new C1.Util.DX.RectL(rc.X, rc.Y + spY2 * SpSize, rc.Width, rc.Height - spY2 * SpSize);
                var bitmap3 = DrawToBitmap(tmp);
                if (bitmap3 == null)
                    return false;

                this.CopyToSprites(bitmap3, 0, spY2, spXCount, spYCount - spY2, tmp.Width, tmp.Height);

                rcHeight -= tmp.Height;
                bitmap3.Dispose();
            }

            // Left strip, limited to the rows that hold reused tiles.
            if (spW > 0)
            {
                var tmp = new C1.Util.DX.RectL(rc.X, rc.Y + spH * SpSize, spW * SpSize, rcHeight);
                var bitmap2 = DrawToBitmap(tmp);
                if (bitmap2 == null)
                    return false;

                this.CopyToSprites(bitmap2, 0, spH, spW, overlapY, tmp.Width, tmp.Height);
                bitmap2.Dispose();
            }

            var spX2 = spW + overlapX;
            // Right strip, limited to the same middle rows.
            if (spX2 < spXCount)
            {
                var tmp = new C1.Util.DX.RectL(rc.X + spX2 * SpSize, rc.Y + spH * SpSize, rc.Width - spX2 * SpSize, rcHeight);
                var bitmap4 = DrawToBitmap(tmp);
                if (bitmap4 == null)
                    return false;

                this.CopyToSprites(bitmap4, spX2, spH, spXCount - spX2, overlapY, tmp.Width, tmp.Height);
                bitmap4.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Disposes every sprite and empties the cache state, so the next PrepareSprites renders
        /// everything again.
        /// </summary>
        void ClearSprites()
        {
            _spRect = C1.Util.DX.RectL.Empty;
            if (_map != null)
            {
                // Release all previous bitmaps                                 
                for (int i = 0; i < _spYCount; i++)
                {
                    for (int j = 0; j < _spXCount; j++)
                    {
                        var sprite = _map[i][j];
                        if (sprite == null)
                            continue;

                        _map[i][j] = null;
                        sprite.Dispose();
                    }
                }

                _map = null;
            }
            _spYCount = 0;
            _spXCount = 0;
        }

        internal VScrollBar VScrollBar
        {
            get { return _vScroll; }
        }

        internal HScrollBar HScrollBar
        {
            get { return _hScroll; }
        }

        /// <summary>
        /// The viewport is the control size minus the scroll bar thickness, since space for both
        /// bars is always reserved. The LargeChange of each bar is one viewport, so a page click
        /// scrolls a full view.
        /// </summary>
        void UpdateScrollLocation()
        {
            int sbWidth = SystemInformation.VerticalScrollBarWidth;
            int sbHeight = SystemInformation.HorizontalScrollBarHeight;
            int pWidth = this.Width - sbWidth;
            int pHeight = this.Height - sbHeight;

            _vpWidth = pWidth;
            _vpHeight = pHeight;
            _sbCornerRect = new System.Drawing.Rectangle(pWidth, pHeight, sbWidth, sbHeight);

            _hScroll.Location = new Point(0, pHeight);
            _hScroll.Width = pWidth;
            _hScroll.LargeChange = pWidth;

            _vScroll.Location = new Point(pWidth, 0);
            _vScroll.Height = pHeight;
            _vScroll.LargeChange = pHeight;
        }

        /// <summary>
        /// Computes the scroll extent in pixels as page dips times zoom times dpi/96, with +.99
        /// rounding up. Example: 856 dips at zoom 1 and 120 dpi gives 1070. With Maximum set to
        /// extent-1 and LargeChange equal to the viewport, the highest value reached is extent
        /// minus viewport, and the current value is clamped to that.
        /// </summary>
        void UpdateScrollRange(bool clearCache)
        {
            if (clearCache)
            {
                // Emptying _spRect forces PrepareSprites into the full redraw branch, while the
                // existing bitmaps remain available for reuse.
                _spRect = C1.Util.DX.RectL.Empty;
            }

            if (_rplPage == null)
            {
                _hScroll.Enabled = false;
                _vScroll.Enabled = false;
                return;
            }

            float scale = _rplZoom * _dpi / 96f;
            _maxScrollX = (int)Math.Min(_dipWidth * scale + .99f, int.MaxValue);
            _maxScrollY = (int)Math.Min(_dipHeight * scale + .99f, int.MaxValue);

            // Process horizontal scroll bar
            if (_maxScrollX <= _vpWidth)
            {
                _hScroll.Enabled = false;
                _hScroll.Value = 0;
            }
            else
            {
                _hScroll.Maximum = _maxScrollX - 1;
                _hScroll.Value = Math.Min(_hScroll.Value, _maxScrollX - _vpWidth);
                _hScroll.Enabled = true;
            }

            // Process vertical scroll bar
            if (_maxScrollY <= _vpHeight)
            {
                _vScroll.Enabled = false;
                _vScroll.Value = 0;
            }
            else
            {
                _vScroll.Maximum = _maxScrollY - 1;
                _vScroll.Value = Math.Min(_vScroll.Value, _maxScrollY - _vpHeight);
                _vScroll.Enabled = true;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Scrolling only repaints; any re-rendering happens when the control paints.
        /// </summary>
        private void Scroll_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Needs _d2dFactory to exist already. The desktop DPI is the mean of the two axes. The
        /// output, intermediate and sprite bitmap properties differ only in options: the output is
        /// a GDI-compatible target, intermediates are targets for DrawToBitmap, and sprites are
        /// plain bitmaps that are only copied into.
        /// </summary>
        void CreateDeviceIndependentResources()
        {
            _d2dFactory.GetDesktopDpi(out float x, out float y);
            _dpi = (x + y) / 2f;

            // Create DW factory                                    
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _tmContext = new C1DXTextMeasurementContext(_dwFactory);

            var pf = new PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Ignore);
            _bmPropsOutput = new BitmapProperties1(pf, 96, 96,
                BitmapOptions.Target | BitmapOptions.GdiCompatible);

            _bmPropsIntermediate = new BitmapProperties1(pf, 96, 96, BitmapOptions.Target);
            _bmPropsSprite = new BitmapProperties1(pf, 96, 96, BitmapOptions.None);
        }

        /// <summary>
        /// The text measurement context is disposed before the DirectWrite factory it was created
        /// from.
        /// </summary>
        void DiscardDeviceIndependentResource()
        {
            if (_tmContext != null)
            {
                _tmContext.Dispose();
                _tmContext = null;
            }

            _d2dFactory.Dispose();
            _dwFactory.Dispose();
        }

        /// <summary>
        /// Size-dependent resources and sprites are released before the device and context they
        /// were created on. The null check makes repeated calls do nothing.
        /// </summary>
        void DiscardDeviceResources()
        {
            if (_d2dContext != null)
            {
                DiscardSizeDependentResources();

                ClearSprites();
                _d2dDevice.Dispose();
                _d2dContext.Dispose();
                _d2dContext = null;
            }
        }

        /// <summary>
        /// The output bitmap matches the viewport size, so it has to be discarded and recreated
        /// whenever that size changes.
        /// </summary>
        void CreateSizeDependentResources()
        {
            _output = Bitmap1.Create(_d2dContext, new C1.Util.DX.Size2L(_vpWidth, _vpHeight), _bmPropsOutput);
        }

        void DiscardSizeDependentResources()
        {
            if (_output != null)
            {
                _output.Dispose();
                _output = null;
            }
        }
    }
}
