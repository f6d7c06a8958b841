/*
 * Keyboard commands, page layout, cursor choice and margin-resize feedback for the preview pane.
 * The key map sends keys to the public Do* commands, and each command takes one of two paths: the
 * RPL path moves RplScrollPos, while the regular path goes through _setScrollPosition,
 * StartPageIdx and ZoomFactor. _updatePageDescs builds the _pageDescs grid with one cell per
 * page-matrix position, plus the total size _maxSize, from sizes given by _calcPreviewSize and
 * _makePageDesc. The Cursor getter runs _testCursor, which also records _possibleCursorOp,
 * _ctxtMenuContext and _marginResizer; _execCursorOp and the rubber-line drawing rely on those
 * values, so the cursor must have been tested at the current mouse position first. The shared
 * counter _inPageLayout lets nested layout triggers skip the expensive preview relayout.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using C1.Util.Licensing;
using C1.Win.BeldaTor;
using C1.FenleVel;
using C1.Win.FenleVel.Design;
using C1.TalleRen;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using C1.Win.Localization;
using C1.Win.C1DX;
using C1.Win.Barcode;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Represents the barebones control showing the preview of the associated document.
    /// </summary>
    public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1WmComponentChanged, IC1ThemeControl
    {
        #region KeyMap

        /// <summary>
        /// Builds the default key-to-command table. Each handler returns bool, and these are the
        /// delegates called by _keyMaps.HandleKey in OnKeyDown.
        /// </summary>
        private KeyMap _makeDefaultKeyMap()
        {
            KeyMap keyMap = new KeyMap();
            //Keyboard shortcuts
            keyMap.AddHandler(Keys.Escape, new KeyMap.DoAction(DoEscape));
            // Home and End jump to the start and end of the document, not to the start or end of a
            // line.
            keyMap.AddHandler(Keys.Home, new KeyMap.DoAction(DoScrollTop));
            keyMap.AddHandler(Keys.End, new KeyMap.DoAction(DoScrollBottom));
            keyMap.AddHandler(Keys.PageUp, new KeyMap.DoAction(DoScrollPageUp));
            keyMap.AddHandler(Keys.PageDown, new KeyMap.DoAction(DoScrollPageDown));
            keyMap.AddHandler(Keys.Up, new KeyMap.DoAction(DoScrollUp));
            keyMap.AddHandler(Keys.Down, new KeyMap.DoAction(DoScrollDown));
            // Shift+Up and Shift+Down scroll the same way as plain Up and Down.
            keyMap.AddHandler(Keys.Up | Keys.Shift, new KeyMap.DoAction(DoScrollUp));
            keyMap.AddHandler(Keys.Down | Keys.Shift, new KeyMap.DoAction(DoScrollDown));
            // Horizontal scrolling needs Shift, because plain Left and Right below are bound to
            // previous and next page.
            keyMap.AddHandler(Keys.Left | Keys.Shift, new KeyMap.DoAction(DoScrollLeft));
            keyMap.AddHandler(Keys.Right | Keys.Shift, new KeyMap.DoAction(DoScrollRight));
            // Keyboard shortcuts for page navigation
            keyMap.AddHandler(Keys.Left, new KeyMap.DoAction(DoGoPreviousPage));
            keyMap.AddHandler(Keys.Right, new KeyMap.DoAction(DoGoNextPage));
            // Standard shortcuts
            keyMap.AddHandler(Keys.Control | Keys.A, new KeyMap.DoAction(DoSelectAll));
            keyMap.AddHandler(Keys.Control | Keys.C, new KeyMap.DoAction(DoCopySelection));
            // The OR of these Keys values equals Keys.Insert, so this binds Ctrl+Insert as a
            // second copy shortcut.
            keyMap.AddHandler(Keys.Control | Keys.Space | Keys.Back | Keys.MButton | Keys.LButton, new KeyMap.DoAction(DoCopySelection));
            // Keys.Add and Keys.Subtract are the numeric keypad plus and minus keys, so zoom here
            // uses Ctrl with the keypad.
            keyMap.AddHandler((Keys.Control | Keys.Add), new KeyMap.DoAction(DoZoomIn));
            keyMap.AddHandler((Keys.Control | Keys.Subtract), new KeyMap.DoAction(DoZoomOut));
            // Space|MButton|LButton adds up to the Keys.Left value, so this binds Alt+Left to
            // history back.
            keyMap.AddHandler(Keys.Space | Keys.Alt | Keys.MButton | Keys.LButton, new KeyMap.DoAction(DoGoHistoryBack));
            // Adding RButton gives the Keys.Right value, so this binds Alt+Right to history
            // forward.
            keyMap.AddHandler(Keys.Space | Keys.Alt | Keys.RButton | Keys.MButton | Keys.LButton, new KeyMap.DoAction(DoGoHistoryForward));
            // back/forward buttons on some mouse devices
            keyMap.AddHandler(Keys.BrowserBack, new KeyMap.DoAction(DoGoHistoryBack));
            keyMap.AddHandler(Keys.BrowserForward, new KeyMap.DoAction(DoGoHistoryForward));
            return keyMap;
        }
        /// <summary>
        /// Performs the Escape command - hides the search toolbar, deselects the selection.
        /// </summary>
        /// <returns>true if the command has been executed, false otherwise.</returns>
        public bool DoEscape()
        {
            // The search toolbar is hidden only when a tools integrator is attached; the selection
            // is still handled without one.
            var ti = this.ToolsIntegrator;
            if (ti != null)
            {
                ti.HideSearch();
            }
            // In SSRS layout only the RPL selection is cleared, and only once RPL output exists;
            // the regular selection is left untouched and the command still reports success.
            if (SsrsLayout)
            {
                if (RplGenerated)
                {
                    ClearRplSelection();
                }
                return true;
            }
            SelectionClear();
            return true;
        }
        /// <summary>
        /// Performs the ScrollTop command - the first page is shown.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollTop()
        {
            // Each scroll command has two paths. In RPL mode it changes RplScrollPos, and does
            // nothing until RPL output has been generated, yet still returns true so the key
            // counts as handled.
            if (RplMode)
            {
                if (RplGenerated)
                {
                    RplScrollPos = new Point(0, 0);
                }
                return true;
            }

            // In the regular preview, larger scroll values point toward the start of the document;
            // PageUp adds to Y and PageDown subtracts. The extreme MaxValue therefore asks for the
            // top-left end.
            _setScrollPosition(Int32.MaxValue, Int32.MaxValue);
            return true;
        }
        /// <summary>
        /// Performs the ScrollBottom command - the last page is shown.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollBottom()
        {
            if (RplMode)
            {
                if (RplGenerated)
                {
                    // RPL scroll coordinates grow toward the end, the reverse of the regular path,
                    // so the far end is the maximum point here.
                    RplScrollPos = new Point(Int32.MaxValue, Int32.MaxValue);
                }
                return true;
            }

            // MinValue is the opposite extreme of DoScrollTop under the regular path's inverted
            // direction, which asks for the bottom end.
            _setScrollPosition(Int32.MinValue, Int32.MinValue);
            return true;
        }
        /// <summary>
        /// Performs the ScrollPageUp command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollPageUp()
        {
            if (RplMode)
            {
                if (RplGenerated)
                {
                    var p = RplScrollPos;
                    // When vertical scrolling is disabled, PageUp pages left by the horizontal
                    // LargeChange instead, so the key still moves the view.
                    if (_vscrollbar.Enabled)
                    {
                        p.Y -= _vscrollbar.LargeChange;
                    }
                    else
                    {
                        p.X -= _hscrollbar.LargeChange;
                    }
                    RplScrollPos = p;
                }
                return true;
            }
            // One page step is the visible height converted to document units. For example, a
            // preview rectangle 600 pixels high at ZoomFactor 1.5 moves by 400 units, added
            // because up means larger Y here.
            _setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y + (float)(PreviewRectangle.Height / ZoomFactor));
            return true;
        }
        /// <summary>
        /// Performs the ScrollPageDown command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollPageDown()
        {
            if (RplMode)
            {
                if (RplGenerated)
                {
                    var p = RplScrollPos;
                    if (_vscrollbar.Enabled)
                    {
                        // RPL page down moves by the vertical LargeChange, or right by the
                        // horizontal one when vertical scrolling is disabled.
                        p.Y += _vscrollbar.LargeChange;
                    }
                    else
                    {
                        p.X += _hscrollbar.LargeChange;
                    }
                    RplScrollPos = p;
                }
                return true;
            }
            // Same step size as DoScrollPageUp, subtracted to move toward the end of the document.
            _setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y - (float)(PreviewRectangle.Height / ZoomFactor));
            return true;
        }
        /// <summary>
        /// Performs the ScrollUp command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollUp()
        {
            if (RplMode)
            {
                if (RplGenerated)
                {
                    var p = RplScrollPos;
                    // RPL line scrolling uses the scrollbar SmallChange with the RPL sign
                    // convention, where smaller Y means up.
                    p.Y -= _vscrollbar.SmallChange;
                    RplScrollPos = p;
                }
                return true;
            }
            // The line step is the raw vertical SmallChange. Unlike page scrolling it is not
            // divided by ZoomFactor, and it is added because up means larger Y on this path.
            _setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y + _vscrollbar.SmallChange);
            return true;
        }
        /// <summary>
        /// Performs the ScrollDown command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollDown()
        {
            if (RplMode)
            {
                if (RplGenerated)
                {
                    var p = RplScrollPos;
                    p.Y += _vscrollbar.SmallChange;
                    RplScrollPos = p;
                }
                return true;
            }
            // Subtracting the step moves toward the end of the document.
            _setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y - _vscrollbar.SmallChange);
            return true;
        }
        /// <summary>
        /// Performs the ScrollLeft command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollLeft()
        {
            if (RplMode)
            {
                if (RplGenerated)
                {
                    var p = RplScrollPos;
                    // RPL left scrolling decreases X, matching RPL coordinates that grow toward
                    // the end.
                    p.X -= _hscrollbar.SmallChange;
                    RplScrollPos = p;
                }
                return true;
            }
            // In the regular preview, X follows the same inverted convention as Y, so scrolling
            // left adds the SmallChange.
            _setScrollPosition(PreviewScrollPosition.X + _hscrollbar.SmallChange, PreviewScrollPosition.Y);
            return true;
        }
        /// <summary>
        /// Performs the ScrollRight command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoScrollRight()
        {
            if (RplMode)
            {
                if (RplGenerated)
                {
                    var p = RplScrollPos;
                    p.X += _hscrollbar.SmallChange;
                    RplScrollPos = p;
                }
                return true;
            }
            // Scrolling right subtracts from X under the regular path's inverted convention.
            _setScrollPosition(PreviewScrollPosition.X - _hscrollbar.SmallChange, PreviewScrollPosition.Y);
            return true;
        }
        /// <summary>
        /// Performs the PreviousPage command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoGoPreviousPage()
        {
            // Page navigation has no RPL branch. It always changes StartPageIdx by one, and this
            // method applies no range check of its own.
            --StartPageIdx;
            return true;
        }
        /// <summary>
        /// Performs the NextPage command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoGoNextPage()
        {
            ++StartPageIdx;
            return true;
        }
        /// <summary>
        /// Performs the SelectAll command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoSelectAll()
        {
            // Delegates to SelectAll; the key is reported as handled whatever that call does.
            SelectAll();
            return true;
        }
        /// <summary>
        /// Performs the CopySelection command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoCopySelection()
        {
            CopySelectionToClipboard();
            return true;
        }
        /// <summary>
        /// Performs the ZoomIn command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoZoomIn()
        {
            // Zoom is ignored while the pane is busy, but true is still returned so the key press
            // is consumed.
            if (!BusyInternal)
            {
                if (RplMode)
                {
                    RplZoomInOut(true);
                }
                else
                {
                    // _nextZoomFactor(true) gives the next larger zoom step, and assigning
                    // ZoomFactor applies it.
                    ZoomFactor = _nextZoomFactor(true);
                }
            }
            return true;
        }
        /// <summary>
        /// Performs the ZoomOut command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoZoomOut()
        {
            if (!BusyInternal)
            {
                if (RplMode)
                {
                    RplZoomInOut(false);
                }
                else
                {
                    ZoomFactor = _nextZoomFactor(false);
                }
            }
            return true;
        }
        /// <summary>
        /// Performs the GoHistoryBack command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoGoHistoryBack()
        {
            // History navigation is also suppressed while busy; the key is consumed either way.
            if (!BusyInternal)
            {
                HistoryBack();
            }
            return true;
        }
        /// <summary>
        /// Performs the GoHistoryForward command.
        /// </summary>
        /// <returns>true</returns>
        public bool DoGoHistoryForward()
        {
            if (!BusyInternal)
            {
                HistoryForward();
            }
            return true;
        }

        /// <summary></summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool IsInputKey(Keys keyData)
        {
            // Every key is treated as an input key, so arrows, Tab and similar keys reach
            // OnKeyDown and the key map instead of being used for dialog navigation.
            return true;
        }

        /// <summary></summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any mouse operation in progress, such as a margin drag, is ended before the key is
            // processed.
            _finishMouseOp(true);
            base.OnKeyDown(e);
            // base.OnKeyDown raises KeyDown first, so user handlers can set Handled to stop the
            // built-in map. HandleKeyboard set to false turns the map off entirely.
            if (e.Handled || !HandleKeyboard)
                return;
            _keyMaps.HandleKey(e.KeyData);
        }
        #endregion

        #region Page data calculations

        /// <summary>
        /// Full rebuild: append false discards all existing page descriptors.
        /// </summary>
        private void _updatePageDescs()
        {
            _updatePageDescs(false);
        }
        /// <summary>
        /// Lays out every page in the document handler's page matrix and stores a PageDesc per cell
        /// in _pageDescs. With append set, only the last existing row and any new rows are
        /// recomputed. This keeps earlier rows, which is valid only while the column count is
        /// unchanged.
        /// </summary>
        private void _updatePageDescs(bool append)
        {
            // Raising _inPageLayout marks layout as in progress, so handlers that check for a
            // count of 1 can tell they are nested.
            ++_inPageLayout;
            if ((PageLayout == PageLayoutEnum.SinglePage))
            {
                Cols = 1;
            }
            else if ((PageLayout == PageLayoutEnum.Facing))
            {
                Cols = 2;
            }
            // The matrix size gives columns as Width and rows as Height; pages fill its cells in
            // row-major order.
            Size matrixSize = _docHandler.GetPageMatrixSize();
            if (PageLayout == PageLayoutEnum.SinglePage)
            {
                // For SinglePage the column count is taken from the matrix width, with a minimum
                // of 1, replacing the value set above.
                Cols = Math.Max(1, matrixSize.Width);
            }
            // Appending falls back to a full rebuild if the column count changed or fewer than two
            // rows exist, because the copy below assumes the same row width and reads the row
            // before baseRow.
            if (_pageDescs.GetLength(1) != matrixSize.Width || _pageDescs.GetLength(0) < 2)
            {
                append = false;
            }

            // When appending, the last existing row is laid out again, since it may have been
            // incomplete. For example, with 5 rows baseRow is 4 and rows 0 to 3 are kept.
            int baseRow = (append) ? (_pageDescs.GetLength(0) - 1) : 0;
            int startPageIdx = 0;
            int firstRowTop = 0;
            if ((append))
            {
                // Scans the last kept row for its last page index and its lowest bottom edge. For
                // example, if that row holds pages 6 and 7, new layout starts at page 8, one
                // padding gap below the taller page.
                for (int iCol = 0; iCol < Cols; iCol++)
                {
                    var p = _pageDescs[baseRow - 1, iCol];
                    if ((p != null))
                    {
                        startPageIdx = p.PageIdx;
                        firstRowTop = (int)Math.Round((float)(Math.Max(firstRowTop, p.PreviewRect.Bottom)));
                    }
                }
                startPageIdx += 1;
                firstRowTop += PagesPaddingCurr.Height;
            }
            else
            {
                startPageIdx = 0;
                firstRowTop = SidesPadding.Height;
            }
            // Preview sizes are computed only for the rows being laid out. TestPageAtMatrixPos
            // decides whether a cell holds a page, occupied cells get consecutive page indices,
            // and empty cells get SizeF.Empty.
            System.Drawing.SizeF[,] pageSizes = new SizeF[matrixSize.Height - baseRow, matrixSize.Width];
            int actPageIdx = startPageIdx;
            for (int iRow = baseRow; iRow < matrixSize.Height; iRow++)
            {
                for (int iCol = 0; iCol < matrixSize.Width; iCol++)
                {
                    if ((_docHandler.TestPageAtMatrixPos(this, new Point(iCol, iRow), matrixSize)))
                    {
                        pageSizes[iRow - baseRow, iCol] = _calcPreviewSize(actPageIdx++);
                    }
                    else
                    {
                        pageSizes[iRow - baseRow, iCol] = SizeF.Empty;
                    }
                }
            }
            int[] maxRowHeights = new int[matrixSize.Height - baseRow];
            // When appending, column widths start from the stored widths, so a column can only
            // widen. The same array becomes _maxPreviewWidths at the end.
            int[] maxColWidths = (append) ? (_maxPreviewWidths) : new int[matrixSize.Width];
            bool sameWidth = false;
            for (int iRow = 0; iRow < maxRowHeights.Length; iRow++)
            {
                for (int iCol = 0; iCol < maxColWidths.Length; iCol++)
                {
                    // sameWidth becomes true once any recomputed cell's width differs from its
                    // stored column width, and it stays true. It is only tested when appending.
                    if ((!sameWidth & append))
                    {
                        sameWidth = maxColWidths[iCol] != pageSizes[iRow, iCol].Width;
                    }
                    // Each column takes the width of its widest page and each row the height of
                    // its tallest page; empty cells contribute zero.
                    maxColWidths[iCol] = (int)Math.Max(maxColWidths[iCol], pageSizes[iRow, iCol].Width);
                    maxRowHeights[iRow] = (int)Math.Max(maxRowHeights[iRow], pageSizes[iRow, iCol].Height);
                }
            }
            if (!append)
            {
                // A full rebuild resets both flags to true. The loop below can only clear them,
                // and when appending they keep their values from earlier rows.
                _pagesFitPaper = true;
                _allPagesSameSize = true;
                _pageDescs = new FenleVelPane.PageDesc[matrixSize.Height, matrixSize.Width];
            }
            else
            {
                FenleVelPane.PageDesc[,] pds = _pageDescs;
                _pageDescs = new FenleVelPane.PageDesc[matrixSize.Height, matrixSize.Width];
                // Array.Copy treats the 2D arrays as flat row-major storage, so baseRow * width
                // elements are exactly the kept rows. This holds only because the width was
                // checked to be unchanged.
                System.Array.Copy(pds, 0, _pageDescs, 0, baseRow * matrixSize.Width);
            }
            // When column widths changed, the kept rows are re-centred horizontally in their new
            // columns. For example, SidesPadding.Width 10, a column widened to 500 and a 400-wide
            // page give X = 10 + (500 - 400) / 2 = 60.
            if ((sameWidth))
            {
                for (int iRow = 0; iRow < baseRow; iRow++)
                {
                    int colLeft = SidesPadding.Width;
                    for (int iCol = 0; iCol < matrixSize.Width; iCol++)
                    {
                        var pd = _pageDescs[iRow, iCol];
                        if ((pd != null))
                        {
                            pd.PreviewRect.X = colLeft + (maxColWidths[iCol] - pd.PreviewRect.Width) / 2f;
                        }
                        colLeft += maxColWidths[iCol] + PagesPaddingCurr.Width;
                    }
                }
            }

            int pageIdx = startPageIdx;
            int rowTop = firstRowTop;
            Size actMaxSize = Size.Empty;
            for (int iRow = baseRow; iRow < matrixSize.Height; iRow++)
            {
                int colLeft = SidesPadding.Width;
                for (int iCol = 0; iCol < matrixSize.Width; iCol++)
                {
                    PageDesc PageDesc = null;
                    if (!(pageSizes[iRow - baseRow, iCol].IsEmpty))
                    {
                        // Each cell's slot spans its column's maximum width and its row's maximum
                        // height, and the page is centred in that slot, so smaller pages line up
                        // with larger neighbours.
                        Rectangle theoreticalRect = new Rectangle(colLeft, rowTop, maxColWidths[iCol], maxRowHeights[iRow - baseRow]);
                        PageDesc = _makePageDesc(pageIdx++);
                        PageDesc.PreviewRect = C1.FenleVel.DrawingUtil.CenterRect(pageSizes[iRow - baseRow, iCol], theoreticalRect);
                        // Compares each page's rounded size with the previous page's; after the
                        // first mismatch the flag stays false for the rest of the loop.
                        if ((_allPagesSameSize))
                        {
                            Size actSize = Size.Round(PageDesc.PageSize);
                            if ((!actMaxSize.IsEmpty))
                            {
                                _allPagesSameSize = (actMaxSize == actSize);
                            }
                            actMaxSize = actSize;
                        }
                        if ((PrintingLayout))
                        {
                            // In printing layout, pages fit the paper only if none is scaled and
                            // every page size matches the printer paper size for it.
                            if ((PageDesc.PageZoom != 1 || !C1.FenleVel.Utils.SamePaperSizes(PageDesc.PageSize, _getPrinterPageSize(PageDesc.PageSize))))
                            {
                                _pagesFitPaper = false;
                            }
                        }
                    }
                    // Empty matrix cells are stored as null; the loops above skip null entries.
                    _pageDescs[iRow, iCol] = PageDesc;
                    colLeft += maxColWidths[iCol] + PagesPaddingCurr.Width;
                }
                // Rows are separated by PagesPaddingCurr.Height, and the last row is followed by
                // SidesPadding.Height, so rowTop ends as the total content height.
                rowTop += maxRowHeights[iRow - baseRow] + ((iRow + 1 == matrixSize.Height) ? SidesPadding.Height : PagesPaddingCurr.Height);
            }
            _maxSize.Height = rowTop;
            // Total width is the side padding on both sides plus the gaps between columns plus
            // every column width. For example, columns 500 and 400 with gap 20 and side padding 10
            // give 20 + 20 + 900 = 940.
            _maxSize.Width = PagesPaddingCurr.Width * (maxColWidths.Length - 1) + SidesPadding.Width * 2;
            for (int i = 0; i < maxColWidths.Length; i++)
            {
                _maxSize.Width += maxColWidths[i];
            }
            _maxPreviewWidths = maxColWidths;
            // The argument is true for a full rebuild and false when appending.
            _updateVisibleRowsInterval(!append);
            --_inPageLayout;
        }

        /// <summary>
        /// Refreshes one page's descriptor in place. It returns false when the page has no cell or
        /// its preview size changed, because a size change would move other pages and needs a full
        /// layout.
        /// </summary>
        private bool _updateSinglePageDesc(int pageIdx)
        {
            int Row, Col;
            if (!_pageDescByPageIdx(pageIdx, out Row, out Col))
            {
                return false;
            }
            PageDesc oldPageData = _pageDescs[Row, Col];
            SizeF oldPreviewSize = oldPageData.PreviewRect.Size;
            SizeF newPreviewSize = _calcPreviewSize(pageIdx);
            // The new size is compared exactly with the stored rectangle's size; any difference
            // stops the in-place update.
            if ((oldPreviewSize != newPreviewSize))
            {
                return false;
            }
            PageDesc newPageDesc = _makePageDesc(pageIdx);
            // The size is unchanged here, so centring it in the old rectangle keeps the page at
            // the same position.
            newPageDesc.PreviewRect = C1.FenleVel.DrawingUtil.CenterRect(newPreviewSize, oldPageData.PreviewRect);
            if ((_allPagesSameSize))
            {
                // Only this page's old and new rounded sizes are compared. The flag can be cleared
                // here but never set back to true.
                _allPagesSameSize = (Size.Round(oldPageData.PageSize) == Size.Round(newPageDesc.PageSize));
            }
            _pageDescs[Row, Col] = newPageDesc;
            return true;
        }

        /// <summary>
        /// Returns the on-screen size a page takes before zoom is applied to the view.
        /// </summary>
        private SizeF _calcPreviewSize(int pageIdx)
        {
            SizeF previewSize;
            // With a fixed paper source, every page starts at the printer paper size.
            if (PrintingLayout && (!PrintOptions.AutoPaperSource))
            {
                previewSize = _printerPageSize;
                // Page geometry is needed only when the page may rotate or margins are hidden.
                if (PrintOptions.AutoRotate || _hidingHorzMargins || _hidingVertMargins)
                {
                    SizeF pageSize;
                    RectangleF pageContent;
                    float pageHeader, pageFooter;
                    _docHandler.GetPageLayout(pageIdx, out pageSize, out pageContent, out pageHeader, out pageFooter);
                    
                    PointF ptPage;
                    double zoom;
                    bool rotate;
                    _layoutPrintPage(pageSize, pageContent, out ptPage, out zoom, out rotate);
                    if ((rotate))
                    {
                        previewSize = DrawingUtil.RotateSize(previewSize);
                    }
                    if ((_hidingHorzMargins))
                    {
                        // With horizontal margins hidden, the height becomes the content height
                        // minus header and footer, scaled by the print zoom. For example, content
                        // 1000, header 50, footer 30 and zoom 0.8 give 736.
                        previewSize.Height = (float)((pageContent.Height - pageHeader - pageFooter) * zoom);
                    }
                    if ((_hidingVertMargins))
                    {
                        // With vertical margins hidden, the width shrinks to the scaled content
                        // width.
                        previewSize.Width = (float)((pageContent.Width) * zoom);
                    }
                }
            }
            else
            {
                // Outside the fixed-paper printing layout, the document handler gives the bounds
                // with the hidden margins already applied.
                previewSize = _docHandler.GetPageBounds(pageIdx, _hidingHorzMargins, _hidingVertMargins).Size;
            }
            return previewSize;
        }

        /// <summary>
        /// Builds a page descriptor with page size, margins and the offsets used to draw the page.
        /// PreviewRect is left for the caller to set.
        /// </summary>
        private PageDesc _makePageDesc(int pageIdx)
        {
            PageDesc PageDesc = new PageDesc();
            PageDesc.PageIdx = pageIdx;
            SizeF pageSize;
            RectangleF pageContent;
            float pageHeader, pageFooter;
            _docHandler.GetPageLayout(PageDesc.PageIdx, out pageSize, out pageContent, out pageHeader, out pageFooter);
            PageDesc.PageSize = pageSize;
            if (PrintingLayout && (!PrintOptions.AutoPaperSource))
            {
                PointF pageLocation;
                double pageZoom;
                bool rotate;
                // In fixed-paper printing layout, the page position and zoom on the paper come
                // from the shared print layout calculation.
                _layoutPrintPage(pageSize, pageContent, out pageLocation, out pageZoom, out rotate);
                PageDesc.LocInPreview = pageLocation;
                if ((_hidingHorzMargins))
                {
                    // Hiding horizontal margins shifts the content up by its top offset plus the
                    // header, scaled by the page zoom, so drawing starts at the body.
                    PageDesc.LocInPreview.Y = (float)((-pageContent.Y - pageHeader) * pageZoom);
                }
                if ((_hidingVertMargins))
                {
                    PageDesc.LocInPreview.X = (float)((-pageContent.X) * pageZoom);
                }

                // LocInPaper keeps the unshifted layout position, even when LocInPreview was moved
                // to hide margins.
                PageDesc.LocInPaper = pageLocation;
                PageDesc.PageZoom = pageZoom;
            }
            else
            {
                // Without print scaling, the shift is the content offset in page units, or zero on
                // each axis whose margins are shown.
                PageDesc.LocInPreview = new PointF(_hidingVertMargins ? -pageContent.X : 0,
                    _hidingHorzMargins ? -pageContent.Y - pageHeader : 0);
            }
            // Margins are the gaps between the content rectangle and the page edges. For example,
            // page width 850 with content at X 75 and width 700 gives 75 on both sides.
            PageDesc.Margins.Top = (float)(pageContent.Y);
            PageDesc.Margins.Bottom = (float)(pageSize.Height - pageContent.Bottom);
            PageDesc.Margins.Left = (float)(pageContent.X);
            PageDesc.Margins.Right = (float)(pageSize.Width - pageContent.Right);
            return PageDesc;
        }

        private void _layoutPrintPage(System.Drawing.SizeF pageSize, System.Drawing.RectangleF pageContent, out System.Drawing.PointF pageLocation, out double pageZoom, out bool rotate)
        {
            // Printer settings are re-read before layout only when auto-rotation would apply or
            // page scaling is on, so _printerSettings and the printable area are current for those
            // cases.
            if ((this.PrintOptions.AutoRotate && C1.FenleVel.PrintingUtil.ShouldRotate(_printerPageSize, pageSize)) || this.PrintOptions.PageScaling != C1.FenleVel.PageScalingEnum.None)
            {
                _getPrinterSettings();
            }
            // LandscapeAngle is taken from the printer settings, and the result sets position,
            // zoom and rotation together.
            C1.FenleVel.PrintingUtil.LayoutPrintPage(_printerPageSize, _printableArea, C1.FenleVel.PrintingUtil.LandscapeAngle(_printerSettings), pageSize, pageContent, this.PrintOptions, out pageLocation, out pageZoom, out rotate);
        }

        #endregion

        #region Control overrides
        /// <summary></summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Size DefaultSize
        {
            // Default size of a new pane when no size is given.
            get { return new System.Drawing.Size(200, 260); }
        }
        /// <summary></summary>
        protected override bool ScaleChildren
        {
            get
            {
                // We never want WinForms to scale standard children - our DPI-awareness is never based on Win Forms dynamic scaling
                return false;
            }
        }
        /// <summary></summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Cursor Cursor
        {
            get
            {
                // A guard against re-entry. OnCursorChanged below can read Cursor again, and the
                // nested read returns the last cursor instead of running _testCursor a second
                // time.
                if (_inCursorGet)
                {
                    // we reach here when the base.OnCursorChanged(...) triggers causes re-entry
                    // so, we enter third time -> using the value set at second time)
                    // without this, we are getting exception System.ExecutionEngineException in devenv.exe if Hyperlinks are used in ssrs report - the error is hidden and can be seen only while debugging
                    return _lastCursor;
                }
                _inCursorGet = true;
                try
                {
                    // _testCursor also updates _possibleCursorOp, _ctxtMenuContext and
                    // _marginResizer, so every Cursor read refreshes that state for the current
                    // mouse position.
                    Cursor newCursor = _testCursor();
                    if (RplMode)
                    {
                       _toolTip.Update(this);
                    }
                    else
                    {
                        _toolTip.Update(_possibleCursorOp);
                    }
                    // CursorChanged is raised only when the computed cursor differs from the
                    // previous one.
                    if ((newCursor != _lastCursor))
                    {
                        base.OnCursorChanged(EventArgs.Empty);
                    }
                    _lastCursor = newCursor;
                    return newCursor;
                }
                finally
                {
                    // Resetting the flag in finally keeps later reads working even if cursor
                    // testing throws.
                    _inCursorGet = false;
                }
            }
        }
        /// <summary>
        /// Chooses the cursor for the current mouse position and records which click operation and
        /// context menu apply there.
        /// </summary>
        private Cursor _testCursor()
        {
            // Checks run in order: SSRS and RPL, then no parent, then any mouse operation in
            // progress, then hit tests by region.
            _ctxtMenuContext = CtxtMenuContext.Default;
            if (SsrsLayout)
            {
                _ctxtMenuContext = CtxtMenuContext.Ssrs;
                if (RplMode)
                {
                    if (!RplLinkCursorMode)
                    {
                        return base.Cursor; // will call in the future this.Cursor, so the function will end in non RplMode part.
                    }
                    else
                    {
                        return Cursors.Hand;
                    }
                }
            }
            if ((Parent == null))
            {
                return base.Cursor;
            }
            // During a margin drag, the resize cursor follows the direction recorded when the drag
            // started.
            if ((_mouseOpInProgress == MouseOpEnum.MarginResize))
            {
                if ((_possibleCursorOp & CursorOpEnum.ResizeMarginVert) != 0)
                {
                    return Cursors.SizeWE;
                }
                else
                {
                    return Cursors.SizeNS;
                }
            }
            if ((_mouseOpInProgress != MouseOpEnum.None))
            {
                return base.Cursor;
            }

            // The recorded operation is cleared before hit testing, so only the region under the
            // pointer now can set it.
            _possibleCursorOp = CursorOpEnum.None;
            // The hit test uses the current screen mouse position, not event coordinates, so it
            // works from any caller.
            Point location = this.PointToClient(Control.MousePosition);
            
            if ((PreviewRectangle.Contains(location)))
            {
                // possibly a hyperlink
                if ((_hyperlinkInfoUnderMouse != null))
                {
                    return Cursors.Hand;
                }
                
                // possibly a margin
                HideMarginsFlags hideMarginsEnabled = (_hideMargins & HideMarginsAvail);
                // Margin toggling is offered only for directions that are both enabled in
                // _hideMargins and available in HideMarginsAvail.
                if (hideMarginsEnabled != 0)
                {
                    // is the mouse pointer above(belonging to) a gap?
                    hideMarginsEnabled = _testClientPointInGap(location, hideMarginsEnabled);
                    if ((hideMarginsEnabled == HideMarginsFlags.Horizontal))
                    {
                        _ctxtMenuContext = CtxtMenuContext.MarginHorz;
                        if ((_hidingHorzMargins))
                        {
                            _possibleCursorOp = CursorOpEnum.ShowMarginsHorz;
                            return _cursors.MarginsShowH;
                        }
                        else
                        {
                            _possibleCursorOp = CursorOpEnum.HideMarginsHorz;
                            return _cursors.MarginsHideH;
                        }
                    }
                    else if ((hideMarginsEnabled == HideMarginsFlags.Vertical))
                    {
                        _ctxtMenuContext = CtxtMenuContext.MarginVert;
                        if ((_hidingVertMargins))
                        {
                            _possibleCursorOp = CursorOpEnum.ShowMarginsVert;
                            return _cursors.MarginsShowV;
                        }
                        else
                        {
                            _possibleCursorOp = CursorOpEnum.HideMarginsVert;
                            return _cursors.MarginsHideV;
                        }
                    }
                    else if ((hideMarginsEnabled == HideMarginsFlags.All) && (_hidingHorzMargins == _hidingVertMargins))
                    {
                        _ctxtMenuContext = CtxtMenuContext.MarginAll;
                        if ((_hidingVertMargins))
                        {
                            _possibleCursorOp = CursorOpEnum.ShowMarginsAll;
                            return _cursors.MarginsShow;
                        }
                        else
                        {
                            _possibleCursorOp = CursorOpEnum.HideMarginsAll;
                            return _cursors.MarginsHide;
                        }
                    }
                }
                return base.Cursor;
            }
            else if ((VertPageRulerRectangle.Contains(location)))
            {
                _ctxtMenuContext = CtxtMenuContext.RulerVert;
                // Over a ruler, a margin resizer is created for that coordinate; it stays in
                // _marginResizer for the drag and is null when no margin edge is near.
                _marginResizer = _makeVertMarginResizer(location.Y);
                if ((_marginResizer != null))
                {
                    _possibleCursorOp = _marginResizer.CursorOp;
                    return _marginResizer.Cursor;
                }
            }
            else if ((HorzPageRulerRectangle.Contains(location)))
            {
                _ctxtMenuContext = CtxtMenuContext.RulerHorz;
                _marginResizer = _makeHorzMarginResizer(location.X);
                if ((_marginResizer != null))
                {
                    _possibleCursorOp = _marginResizer.CursorOp;
                    return _marginResizer.Cursor;
                }
            }

            // Areas outside the preview and rulers, and ruler spots with no resizer, get the
            // default arrow.
            return Cursors.Default;
        }

        #endregion

        #region Appearance
        /// <summary></summary>
        [C1Description("FenleVelPane.BackColor", "Gets or sets the background color for the control.")]
        [C1Category("Appearance")]
        public override Color BackColor
        {
            get { return _backColor; }
            set
            {
                // The color is kept in _backColor rather than passed to the base property, and
                // BackColorChanged is raised on every set, even when the value is the same.
                _backColor = value;
                base.OnBackColorChanged(EventArgs.Empty);
            }
        }
        internal protected bool ShouldSerializeBackColor()
        {
            // The designer serializes BackColor only when it differs from ControlDark, the value
            // ResetBackColor restores.
            return this.BackColor != SystemColors.ControlDark;
        }

        /// <summary></summary>
        public override void ResetBackColor()
        {
            this._backColor = SystemColors.ControlDark;
        }
        #endregion

        #region solving C1DockingTabPage scrollbar problems

        /// <summary></summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {

            // Two messages get custom handling; all other messages go to the base procedure.
            switch ((uint)m.Msg)
            {
                case 0x14:

                    if (RplMode)
                    {
                        // In RPL mode, message 0x14 is answered with result 1 and not passed on.
                        m.Result = (IntPtr)1;
                        return;
                    }
                    break;

                case 0x464:
                    // Message 0x464 runs pending actions when the handler is a
                    // DocumentHandlerC1Doc. It is never passed to the base procedure, even for
                    // other handler types.
                    var dhc = _docHandler as DocumentHandlerC1Doc;
                    if (dhc != null)
                    {
                        dhc.ExecuteActions();
                    }
                    return;
            }
            base.WndProc(ref m);
        }

        #endregion

        #region Protected members from Control/Panel
        /// <summary></summary>
        protected override void OnParentChanged(EventArgs e)
        {
            // In RPL mode no preview layout is done when the parent changes.
            if(RplMode)
            {
                base.OnParentChanged(e);
                return;
            }

            _finishMouseOp(true);
            base.OnParentChanged(e);

            if ((Parent != null))
            {
                // The counter rises around the layout, so _updatePreviewLayout runs only when this
                // is the outermost layout pass; try/finally keeps the count balanced if it throws.
                ++_inPageLayout;
                try
                {
                    _layoutScrollbars();
                    if ((_inPageLayout == 1))
                    {
                        _updatePreviewLayout();
                    }
                }
                finally
                {
                    --_inPageLayout;
                }
            }
        }
        /// <summary></summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if(RplMode)
            {
                // RPL mode has its own resize handling and skips the preview layout below.
                OnRplPaneSizeChanged();
                base.OnSizeChanged(e);
                return;
            }

            _finishMouseOp(true);
            // _inOnSizeChanged marks that the layout below comes from a resize, and it is cleared
            // in finally.
            _inOnSizeChanged = true;
            ++_inPageLayout;
            try
            {
                // A zero width or height skips the layout, for example while the pane is
                // collapsed.
                if ((Width > 0 && Height > 0))
                {
                    _layoutScrollbars();

                    if ((_inPageLayout == 1))
                    {
                        // As in OnParentChanged, the full preview layout runs only when no other
                        // layout pass is already active.
                        _updatePreviewLayout(false, false);
                    }
                }
            }
            finally
            {
                --_inPageLayout;
                _inOnSizeChanged = false;
            }
            base.OnSizeChanged(e);
        }
        /// <summary></summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            if(RplMode)
            {
                base.OnLayout(levent);
                return;
            }

            // Scrollbars are positioned before the base layout runs.
            _layoutScrollbars();
            base.OnLayout(levent);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Updates the layout of the preview.
        /// </summary>
        public void UpdatePreview()
        {
            // An explicit refresh ends any mouse operation and always recomputes the preview,
            // without the outermost-pass check used by the size and parent handlers.
            _finishMouseOp(true);
            ++_inPageLayout;
            try
            {
                _layoutScrollbars();
                _updatePreviewLayout();
            }
            finally
            {
                --_inPageLayout;
            }
        }

        #endregion

        /// <summary>
        /// Applies the margin toggle chosen by _testCursor to HideMarginsState. The
        /// single-direction cases add or remove one flag; for example, Horizontal with
        /// HideMarginsVert becomes Horizontal | Vertical. The All cases set the whole state. It
        /// returns false when no toggle operation is pending.
        /// </summary>
        private bool _updateHideMarginsState()
        {
            switch (_possibleCursorOp)
            {
                case CursorOpEnum.HideMarginsHorz:
                    this.HideMarginsState |= HideMarginsFlags.Horizontal;
                    return true;
                case CursorOpEnum.HideMarginsVert:
                    this.HideMarginsState |= HideMarginsFlags.Vertical;
                    return true;
                case CursorOpEnum.HideMarginsAll:
                    this.HideMarginsState = HideMarginsFlags.All;
                    return true;

                case CursorOpEnum.ShowMarginsHorz:
                    this.HideMarginsState &= ~HideMarginsFlags.Horizontal;
                    return true;
                case CursorOpEnum.ShowMarginsVert:
                    this.HideMarginsState &= ~HideMarginsFlags.Vertical;
                    return true;
                case CursorOpEnum.ShowMarginsAll:
                    this.HideMarginsState = HideMarginsFlags.None;
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Starts the operation recorded by the last cursor test at point pt; Cursor must have been
        /// read at this position first.
        /// </summary>
        private bool _execCursorOp(Point pt)
        {
            HideMarginsFlags prevHideMarginsState = this.HideMarginsState;
            bool needsUpdate = false;
            if ((_possibleCursorOp & CursorOpEnum.HideShowMargins) != 0)
            {
                // Margin toggling on click runs only when the single-click compatibility option is
                // on.
                if (CompatibilityOptions.HideMarginsOnSingleClick)
                {
                    _updateHideMarginsState();
                }
            }
            else if ((_possibleCursorOp & CursorOpEnum.ResizeMargins) != 0)
            {
                _mouseOpInProgress = MouseOpEnum.MarginResize;
                _mouseOpCurrPos = pt;
                // Alt held when the drag begins sets alternate mode, which is passed inverted to
                // UpdateCoord for the whole drag.
                _mouseOpAltMode = (Control.ModifierKeys == Keys.Alt);
                // The first line is drawn before the timer starts, so later Draw and End calls
                // have a line to update.
                _drawMarginResizeLine(RubberDrawOp.Begin);
                needsUpdate = true;
                _mouseTimer.Start();
            }

            // Returns true when the hidden-margins state changed or a resize drag began, meaning
            // the caller has something to repaint.
            return (prevHideMarginsState != this.HideMarginsState) || needsUpdate;
        }
        /// <summary>
        /// Computes the guide line for a margin drag in client coordinates and returns false when
        /// no drag is active or the operation is not a resize.
        /// </summary>
        private bool _mouseMarginResizeLine(out Point p1, out Point p2)
        {
            p1 = p2 = Point.Empty;
            if (_mouseOpInProgress != MouseOpEnum.MarginResize)
            {
                return false;
            }

            Point pt = _mouseOpCurrPos;
            Rectangle resizeRect = _marginResizer.RulerRect;
            switch (_possibleCursorOp)
            {
                case CursorOpEnum.ResizeMarginTop:
                case CursorOpEnum.ResizeMarginBottom:
                    // The coordinate is first adjusted by the resizer for the vertical DPI, then
                    // clamped to the part of the resizer's range inside the ruler. For example, a
                    // range from 100 to 400 turns Y 450 into 400.
                    pt.Y = _marginResizer.UpdateCoord(pt.Y, DpiY, !_mouseOpAltMode);
                    resizeRect.Intersect(VertPageRulerRectangle);
                    pt.Y = Math.Max(resizeRect.Top, Math.Min(resizeRect.Bottom, pt.Y));
                    // The horizontal guide line runs from the vertical ruler's left edge to the
                    // preview's right edge at the clamped Y.
                    p1 = new Point(VertPageRulerRectangle.X, pt.Y);
                    p2 = new Point(PreviewRectangle.Right, pt.Y);
                    return true;
                case CursorOpEnum.ResizeMarginLeft:
                case CursorOpEnum.ResizeMarginRight:
                    pt.X = _marginResizer.UpdateCoord(pt.X, DpiX, !_mouseOpAltMode);
                    resizeRect.Intersect(HorzPageRulerRectangle);
                    pt.X = Math.Max(resizeRect.Left, Math.Min(resizeRect.Right, pt.X));
                    // The vertical guide line runs from the horizontal ruler down to the preview's
                    // bottom at the clamped X.
                    p1 = new Point(pt.X, HorzPageRulerRectangle.Y);
                    p2 = new Point(pt.X, PreviewRectangle.Bottom);
                    return true;
                default:
                    return false;
            }
        }

        private void _drawMarginResizeLine(RubberDrawOp rdo)
        {
            Point p1, p2;
            bool ok = _mouseMarginResizeLine(out p1, out p2);
            // Reversible drawing inverts screen pixels, so drawing the same line again erases it.
            // Begin, Draw and End all just toggle the current line, and the caller must pair the
            // calls.
            if ((_useReversibleDraw))
            {
                if ((ok))
                {
                    p1 = PointToScreen(p1);
                    p2 = PointToScreen(p2);
                    ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
                }
            }
            else
            {
                if ((rdo == RubberDrawOp.Begin))
                {
                    // Otherwise a RubberPainter covering the preview's screen area is created at
                    // Begin. It draws the lines and is disposed and cleared at End.
                    _rubberPainter = new C1.Win.FenleVel.Util.RubberPainter();
                    Rectangle r = RectangleToScreen(PreviewRectangle);
                    _rubberPainter.DrawBegin(r);
                }
                if ((_rubberPainter != null))
                {
                    if ((rdo == RubberDrawOp.Begin) || (rdo == RubberDrawOp.Draw))
                    {
                        p1 = PointToScreen(p1);
                        p2 = PointToScreen(p2);
                        _rubberPainter.DrawLine(p1, p2);
                    }
                    else if ((rdo == RubberDrawOp.End))
                    {
                        _rubberPainter.Dispose();
                        _rubberPainter = null;
                    }
                }
            }
        }

        // remove and redraw rubber mark that visualizes mouse cursor location
        private void _drawMousePosTracks(bool draw)
        {
            // Point.Empty means no mark is shown. A stored position is drawn again to remove the
            // old mark before a new one is placed.
            if ((_lastTrackPos != Point.Empty))
            {
                _drawMousePosTracks(_lastTrackPos);
                _lastTrackPos = Point.Empty;
            }
            // A new mark is drawn only when asked and when mouse tracking is on; the position is
            // taken from the current screen cursor position.
            if ((draw && _trackMousePosition))
            {
                // draw marks at mouse cursor position
                _lastTrackPos = PointToClient(Cursor.Position);
                _drawMousePosTracks(_lastTrackPos);
            }
        }


    }

}
