/*
 * Lays out a docking tab strip. Tab rectangles are first placed, then shifted for alignment
 * (ApplyTabsAlign), shrunk to fit (FitTabs, FitButtons) or stretched to fill the strip
 * (FillTabsToEnd); only after that does CalcPageRects split each tab into image, text and
 * close-box areas. CalcScrollRects places the close, list and arrow buttons at the far end of
 * _tabsArea, and the hover methods read those same rectangles, so it must run before them. Most
 * methods share _pages, _tabsArea, _scrollW, _vert and UseRightToLeft. The remaining methods swap
 * tab rows, read the dock state from the parent, and build a floating copy of a tab inside a dummy
 * form.
 */
namespace C1.Win.CalviNix
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using C1.Win.CalviNix;
    using C1.Win.CalviNix.Docking;
    using C1.Win.CalviNix.Docking.Drawing;
    using C1.Win.C1Themes.Shared;
    using C1.Win.Localization;

    public partial class C1DockingTab : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize, IC1StyledControl, IDocking
#pragma warning disable CS0618 // Type or member is obsolete
        , IControlsChanged, IDockingTab, ITabScrollButtons
#pragma warning restore CS0618 // Type or member is obsolete
        , IFontOwner, IC1ThemeControl, IC1ThemeControlEx
    {
        #region ** layout

        /// <summary>
        /// Derives ImgRect, TxtRect and, for locked tabs with a close box, CloseRectTab from
        /// page.TabRect, so TabRect must already be final when this runs. The tab is shrunk by the
        /// renderer margin (locked only), then by padding, then by the close box. What remains is
        /// given to the image, the text or both, according to _tabLook and TabLayoutInternal.
        /// FitButtons calls this again after it resizes each tab.
        /// </summary>
        void CalcPageRects(C1DockingTabPage page)
        {
            // Both rectangles are cleared first, so a hidden tab, or a look that fills only one of
            // them, keeps no rectangle from an earlier layout.
            page.ImgRect = Rectangle.Empty;
            page.TxtRect = Rectangle.Empty;
            if (page.TabRect.IsEmpty)
                return;
            Rectangle r = page.TabRect;
            // The margin is applied only along the strip axis and always shortens the tab by m.X +
            // m.Y. Left alignment puts m.Y at the top, Right puts m.X at the top, and horizontal
            // strips put m.X at the left.
            Point m = Renderer.GetTabMargin(_tabHeight);
            // A locked tab follows the strip orientation (_vert), while an unlocked one follows
            // the orientation of the dock it sits in (_dockVert).
            bool vert = (_locked && _vert) ||
                        (!_locked && _dockVert);

            if (_locked)
            {
                if (_alignment == TabAlignment.Left)
                {
                    r.Y += m.Y;
                    r.Height -= m.X + m.Y;
                }
                else if (_alignment == TabAlignment.Right)
                {
                    r.Y += m.X;
                    r.Height -= m.X + m.Y;
                }
                else
                {
                    r.X += m.X;
                    r.Width -= m.X + m.Y;
                }
            }

            // The layout is inverted when the text runs across the tab's natural direction: a
            // vertical strip whose text is not Horizontal, or a horizontal strip with VerticalLeft
            // or VerticalRight text. Inverted tabs swap the padding axes; for example, padding
            // (4,2) then shrinks the tab by 2 horizontally and 4 vertically.
            bool invert = (vert && _textDirection != TabTextDirectionEnum.Horizontal) ||
                          (!vert && (_textDirection == TabTextDirectionEnum.VerticalLeft || _textDirection == TabTextDirectionEnum.VerticalRight));

            if (invert)
                r.Inflate(-_padding.Y, -_padding.X);
            else
                r.Inflate(-_padding.X, -_padding.Y);
            // Deflating a very small tab can make its size negative; clamping it to zero keeps the
            // later arithmetic from starting below zero.
            if (r.Width < 0) r.Width = 0;
            if (r.Height < 0) r.Height = 0;
            // imgSize is the length kept for the image along the text axis: the largest image plus
            // one padding gap, or 0 when the page has no image. iSize is the drawn image edge,
            // capped by the shorter side of r; with _maxImage 16 and r 40x12, iSize is 12.
            int imgSize = page.Image != null ? _maxImage + _padding.X : 0;
            int iSize = Math.Min(_maxImage, Math.Min(r.Width, r.Height));

            bool drawtext = true;
            // s is the room that must be left before text: imgSize for TextOnLeft and NoText,
            // otherwise one horizontal padding.
            int s = (TabLayoutInternal == ButtonLayoutEnum.TextOnLeft || TabLayoutInternal == ButtonLayoutEnum.NoText)
                        ? imgSize : _padding.X;

            // Text is dropped when fewer than 10 pixels (inverted) or 4 pixels (normal) remain
            // after s. With s = 20, a normal tab 23 pixels wide shows no text, while one 24 pixels
            // wide does.
            if (invert && r.Height < s + 10)
                drawtext = false;
            else if (!invert && r.Width < s + 4)
                drawtext = false;

            // close button
            if (page.HasCloseBox && _locked)
            {
                // The close box exists only for locked tabs. On a vertical strip it is a _scrollW
                // square, at the top for Left alignment and at the bottom otherwise, and the tab
                // loses _scrollW of height. On a horizontal strip it is a full-height column at
                // the right edge.
                if (vert)
                {
                    if (Alignment == TabAlignment.Left)
                    {
                        page.CloseRectTab = new Rectangle(r.Left, r.Top, _scrollW, _scrollW);
                        r = new Rectangle(r.Left, r.Top + _scrollW, r.Width, r.Height - _scrollW);
                    }
                    else
                    {
                        page.CloseRectTab = new Rectangle(r.Left, r.Bottom - _scrollW, _scrollW, _scrollW);
                        r = new Rectangle(r.Left, r.Top, r.Width, r.Height - _scrollW);
                    }
                }
                else
                {
                    page.CloseRectTab = new Rectangle(r.Right - _scrollW, r.Top, _scrollW, r.Height);
                    // CloseRectTab.Width equals _scrollW here, so the text and image lose exactly
                    // the width of the close box.
                    r = new Rectangle(r.Left, r.Top, r.Width - page.CloseRectTab.Width, r.Height);
                }
            }

            // Image and Text looks give the whole remaining rectangle to one part. Default and
            // TextAndImage split it by layout. Any other look leaves both rectangles empty.
            switch (_tabLook)
            {
                case ButtonLookFlags.Image:
                    page.ImgRect = r;
                    break;
                case ButtonLookFlags.Text:
                    page.TxtRect = r;
                    break;
                case ButtonLookFlags.Default:
                case ButtonLookFlags.TextAndImage:
                    // Only the four layouts below set rectangles; any other layout value, such as
                    // NoText, leaves ImgRect and TxtRect empty for these looks.
                    switch (TabLayoutInternal)
                    {
                        case ButtonLayoutEnum.TextOnLeft:
                            // In TextOnLeft the text comes first and the image sits at the far
                            // end. For inverted tabs, the first branch places the image at the top
                            // and starts the text imgSize below it. With r height 80 and imgSize
                            // 20, TxtRect starts 20 down and is 60 high. The other branch puts the
                            // image at the bottom.
                            if (invert)
                            {
                                if (_alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Auto ||
                                    _textDirection == TabTextDirectionEnum.VerticalLeft)
                                {
                                    // vertical text with margin on left
                                    if (page.Image != null && iSize > 0)
                                        page.ImgRect = new Rectangle(r.Left, r.Top, r.Width, iSize);
                                    if (drawtext)
                                        page.TxtRect = new Rectangle(r.Left, r.Top + imgSize, r.Width, r.Height - imgSize);
                                }
                                else
                                {
                                    // vertical text with margin on right
                                    if (page.Image != null && iSize > 0)
                                        page.ImgRect = new Rectangle(r.Left, r.Bottom - imgSize, r.Width, iSize);
                                    if (drawtext)
                                        page.TxtRect = new Rectangle(r.Left, r.Top, r.Width, r.Height - imgSize);
                                }
                            }
                            else
                            {
                                // normal, text with margin on left
                                if (page.Image != null && iSize > 0)
                                    page.ImgRect = new Rectangle(r.Right - imgSize, r.Top, iSize, r.Height);
                                if (drawtext)
                                    page.TxtRect = new Rectangle(r.Left, r.Top, r.Width - imgSize, r.Height);
                            }

                            break;
                        // TextOnRight mirrors TextOnLeft: the image comes first and the text
                        // starts after imgSize. For example, with r.Left 10, width 100 and imgSize
                        // 20, TxtRect runs from X 30 with width 80.
                        case ButtonLayoutEnum.TextOnRight:
                            if (invert)
                            {
                                if (_alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Auto ||
                                    _textDirection == TabTextDirectionEnum.VerticalLeft)
                                {
                                    // vertical text with margin on left
                                    if (page.Image != null && iSize > 0)
                                        page.ImgRect = new Rectangle(r.Left, r.Bottom - imgSize, r.Width, iSize);
                                    if (drawtext)
                                        page.TxtRect = new Rectangle(r.Left, r.Top, r.Width, r.Height - imgSize);
                                }
                                else
                                {
                                    // vertical text with margin on right
                                    if (page.Image != null && iSize > 0)
                                        page.ImgRect = new Rectangle(r.Left, r.Top, r.Width, iSize);
                                    if (drawtext)
                                        page.TxtRect = new Rectangle(r.Left, r.Top + imgSize, r.Width, r.Height - imgSize);
                                }
                            }
                            else
                            {
                                // normal, text with margin on right
                                if (page.Image != null && iSize > 0)
                                    page.ImgRect = new Rectangle(r.Left, r.Top, iSize, r.Height);
                                if (drawtext)
                                    page.TxtRect = new Rectangle(r.Left + imgSize, r.Top, r.Width - imgSize, r.Height);
                            }

                            break;
                        // TextAbove centres an iSize square image across the tab: at the bottom
                        // for normal tabs and at the right for inverted ones. With r width 50 and
                        // iSize 16, the image starts at r.Left + 17. The text loses imgSize on
                        // that side.
                        case ButtonLayoutEnum.TextAbove:
                            if (invert)
                            {
                                // vertical text with margin on right
                                if (page.Image != null && iSize > 0)
                                    page.ImgRect = new Rectangle(r.Right - iSize, r.Top + (r.Height - iSize) / 2, iSize, iSize);
                                if (drawtext)
                                    page.TxtRect = new Rectangle(r.Left, r.Top, r.Width - imgSize, r.Height);
                            }
                            else
                            {
                                // normal, text with margin above
                                if (page.Image != null && iSize > 0)
                                    page.ImgRect = new Rectangle(r.Left + (r.Width - iSize) / 2, r.Bottom - iSize, iSize, iSize);
                                if (drawtext)
                                    page.TxtRect = new Rectangle(r.Left, r.Top, r.Width, r.Height - imgSize);
                            }

                            break;
                        // TextBelow centres the image at the top, or at the left when inverted,
                        // and moves the text start past imgSize.
                        case ButtonLayoutEnum.TextBelow:
                            if (invert)
                            {
                                // vertical text with margin on left
                                if (page.Image != null && iSize > 0)
                                    page.ImgRect = new Rectangle(r.Left, r.Top + (r.Height - iSize) / 2, iSize, iSize);
                                if (drawtext)
                                    page.TxtRect = new Rectangle(r.Left + imgSize, r.Top, r.Width - imgSize, r.Height);
                            }
                            else
                            {
                                // normal, text with margin above
                                if (page.Image != null && iSize > 0)
                                    page.ImgRect = new Rectangle(r.Left + (r.Width - iSize) / 2, r.Top, iSize, iSize);
                                if (drawtext)
                                    page.TxtRect = new Rectangle(r.Left, r.Top + imgSize, r.Width, r.Height - imgSize);
                            }

                            break;

                    }

                    break;
            }
        }

        /// <summary>
        /// Scans from the end, so the returned page is the highest-index page with TabVisible set.
        /// It returns null when no tab is visible, which makes ApplyTabsAlign do nothing.
        /// </summary>
        C1DockingTabPage GetLastVisibleTab()
        {
            for (int i = _pages.Count - 1; i >= 0; i--)
            {
                if (_pages[i].TabVisible)
                    return _pages[i];
            }
            return null;
        }

        /// <summary>
        /// Moves every laid-out tab along the strip so the group sits at the Far end or in the
        /// Center; Near leaves the positions from the first pass as they are. Tabs with empty
        /// rectangles are not moved and stay hidden.
        /// </summary>
        void ApplyTabsAlign()
        {
            if (AlignTabs == StringAlignment.Near)
                return;
            if (_pages.Count == 0)
                return;

            int shift;

            var lastTab = GetLastVisibleTab();
            if (lastTab == null) return;

            // shift is the free length beyond the last visible tab, measured at the start of the
            // area in right-to-left mode. For a horizontal left-to-right strip with
            // _tabsArea.Right 300 and a last tab ending at 220, shift is 80.
            if (_vert)
                shift = UseRightToLeft ?
                    lastTab.TabRect.Top - _tabsArea.Top :
                    _tabsArea.Bottom - lastTab.TabRect.Bottom;
            else
                shift = UseRightToLeft ?
                    lastTab.TabRect.Left - _tabsArea.Left :
                    _tabsArea.Right - lastTab.TabRect.Right;

            // The renderer indents grow by 2 when the tab area has a border, and each close or
            // list button drawn in the strip reserves another _scrollW.
            int startindent = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
            int endindent = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
            if (_canCloseTabs && !_showCaption) endindent += _scrollW;
            if (_showTabList && !_showCaption && !_multiline)
                endindent += _scrollW;

            // Far takes away only the end indent. Center halves the space left after both indents;
            // with shift 80 and both indents 4, the tabs move by 36.
            if (AlignTabs == StringAlignment.Far)
                shift -= endindent;
            else
                shift = (shift - startindent - endindent) / 2;

            // move tabs
            for (int i = 0; i < _pages.Count; i++)
            {
                // In right-to-left mode the tabs sit at the far side already, so the shift is
                // subtracted to move them toward the start.
                Rectangle rr = _pages[i].TabRect;
                if (!rr.IsEmpty)
                {
                    if (_vert)
                        rr.Y = UseRightToLeft ? rr.Y - shift : rr.Y + shift;
                    else
                        rr.X = UseRightToLeft ? rr.X - shift : rr.X + shift;
                    _pages[i].TabRect = rr;
                }
            }
        }

        /// <summary>
        /// p is the end position reached by the laid-out tabs. When p passes the usable end, or
        /// falls below 0 in right-to-left mode, each visible tab gets an equal share (maxSize) of
        /// the usable length. Tabs already no larger than that share keep their size; their length
        /// leaves the pool and the share is recomputed. For example, 300 pixels with tabs 50, 150
        /// and 200 gives a share of 100, then (300-50)/2 = 125, so the final sizes are 50, 125 and
        /// 125.
        /// </summary>
        void FitTabs(Point p)
        {
            bool rtl = UseRightToLeft;
            int startindent = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
            int endindent = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
            if (_canCloseTabs && !_showCaption && !_multiline)
                endindent += _scrollW;
            if (_showTabList && !_showCaption && !_multiline)
                endindent += _scrollW;

            // sizeAvail is the usable strip length after both indents and any close or list
            // buttons; it shrinks as small tabs are set aside.
            int sizeAvail = _vert ?
                _tabsArea.Height - startindent - endindent :
                _tabsArea.Width - startindent - endindent;
            int maxSize = 0;
            if (_vert)
            {
                if (p.Y > _tabsArea.Height - endindent)
                    maxSize = (_tabsArea.Height - startindent - endindent) / _visiblePageCount;
            }
            else
            {
                // try to fit all tabs in tabs area
                if (p.X > _tabsArea.Width - endindent || (rtl && p.X < 0))
                    maxSize = (_tabsArea.Width - startindent - endindent) / _visiblePageCount;
            }

            int visPages = _visiblePageCount;
            // Each time a tab is set aside the scan restarts from the first page, because the
            // larger share may now exceed tabs checked earlier. MissIt keeps a tab from being
            // subtracted twice. When the tab set aside is the last page, the search stops.
            bool find = true;
            while (find)
            {
                find = false;
                for (int i = 0; i < _pages.Count; i++)
                {
                    Rectangle r = _pages[i].TabRect;
                    if (r.IsEmpty || r.Height <= 0 || r.Width <= 0)
                        continue;
                    int wh = _vert ? r.Height : r.Width;
                    // At least one tab always stays in the pool (visPages > 1), so the division
                    // for the new share never uses zero pages.
                    if (wh <= maxSize && visPages > 1 && !_pages[i].MissIt)
                    {
                        sizeAvail -= wh;
                        visPages--;
                        _pages[i].MissIt = true;
                        maxSize = sizeAvail / visPages;
                        if (i >= _pages.Count - 1)
                            break;
                        find = true;
                        break;
                    }
                }
            }

            // maxSize stays 0 when the tabs already fit. In that case no tab can have been set
            // aside, since empty and zero-size tabs are skipped, so nothing needs resetting.
            if (maxSize == 0) return;
            for (int i = 0; i < _pages.Count; i++)
            {
                Rectangle r = _pages[i].TabRect;
                if (r.IsEmpty)
                    continue;
                if (_vert)
                {
                    if (r.Height > maxSize)
                        r.Height = maxSize;
                    // Each tab is packed against the previous page's rectangle, which has already
                    // been resized in this loop, so the tabs end up adjacent without gaps.
                    if (i > 0)
                        r.Y = _pages[i - 1].TabRect.Bottom;
                }
                else
                {
                    if (r.Width > maxSize)
                        r.Width = maxSize;
                    if (i > 0)
                        r.X = rtl ? _pages[i - 1].TabRect.Left - r.Width : _pages[i - 1].TabRect.Right;
                    else if (rtl)
                        r.X = _tabsArea.Width - startindent - r.Width;
                }

                _pages[i].TabRect = r;
                // MissIt is cleared on every non-empty tab, so the next fit starts with no tab set
                // aside.
                _pages[i].MissIt = false;
            }
        }

        /// <summary>
        /// Divides newsize equally among the visible pages along the dock axis and places them back
        /// to back, then recomputes each tab's inner rectangles. For example, a width of 300 with 3
        /// visible tabs gives widths of 100 at X = first, 100 and 200. The first tab keeps its own
        /// offset because cur starts at 0. If the share rounds down to 0, nothing is changed.
        /// </summary>
        void FitButtons(Size newsize)
        {
            int avail;
            if (_dockVert)
                avail = newsize.Height / _pages.VisibleCount;
            else
                avail = newsize.Width / _pages.VisibleCount;
            if (avail == 0)
                return;

            int cur = 0;
            for (int i = 0; i < TabCount; i++)
            {
                C1DockingTabPage p = _pages[i];
                Rectangle r = p.TabRect;
                if (!r.IsEmpty && p.TabVisible)
                {
                    if (_dockVert)
                    {
                        r.Height = avail;
                        if (cur > 0)
                            r.Y = cur;
                    }
                    else
                    {
                        r.Width = avail;
                        if (cur > 0)
                            r.X = cur;
                    }

                    p.TabRect = r;
                    CalcPageRects(p);
                    // cur is taken from the rectangle just assigned, so the next visible tab
                    // starts where this one ends; hidden or empty tabs are cleared and do not
                    // advance it.
                    cur = _dockVert ? p.TabRect.Bottom : p.TabRect.Right;
                }
                else
                {
                    p.TabRect = Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// Scales the tabs from starti to endi by one factor so they fill the strip up to the end
        /// indent. startp and p are the start and end positions of the current layout. The factor
        /// is the available length divided by the length now used: 392 free pixels over 200 used
        /// gives 1.96, and each width is multiplied and truncated. The run is then repacked from
        /// the first tab's position, with spacing between tabs.
        /// </summary>
        void FillTabsToEnd(int starti, int endi, Point startp, Point p)
        {
            if (_pages.Count == 0 ||
                starti > endi)
                return;

            int startindent = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
            int endindent = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
            int tabsSpacing = TabsSpacing;

            // The renderer's end indent is used when the run reaches the final page with nothing
            // scrolled off (_firstVisible 0), or in multiline mode. Otherwise room for two scroll
            // arrows is kept, and close and list buttons add _scrollW each.
            int endIdent = (endi == _pages.Count - 1 && _firstVisible == 0) || _multiline ?
                endindent : _scrollW * 2;
            if (_canCloseTabs && !_showCaption && !_multiline) endIdent += _scrollW;
            if (_showTabList && !_showCaption && !_multiline)
                endIdent += _scrollW;

            // count visible tabs
            int cnt = 0;
            foreach (C1DockingTabPage page in _pages)
            {
                if (page.TabVisible)
                    cnt++;
            }

            // total spacing
            int totalsp = tabsSpacing * (cnt - 1);

            // calculate difference in width
            int xStartLast = _vert ? p.Y - tabsSpacing - startp.Y - totalsp : p.X - tabsSpacing - startp.X - totalsp;
            // When the measured length is zero, or the range holds a single tab, that tab's own
            // size is used as the divisor instead, so a lone tab stretches to the whole free
            // length.
            if (xStartLast == 0 || starti == endi) xStartLast = _vert ? _pages[starti].TabRect.Height : _pages[starti].TabRect.Width;
            double sc = (_tabsArea.Width - startindent - endIdent - totalsp) * 1.0 / xStartLast;
            if (_vert) sc = (_tabsArea.Height - startindent - endIdent - totalsp) * 1.0 / xStartLast;
            // Truncating each scaled size with (int) can leave a few pixels unused at the end of
            // the strip.
            int curx = _vert ? _pages[starti].TabRect.Location.Y : _pages[starti].TabRect.Location.X;

            for (int i = starti; i <= endi; i++)
            {
                Rectangle rr = _pages[i].TabRect;
                if (_vert)
                {
                    rr.Y = curx;
                    rr.Height = (int)(rr.Height * sc);
                    curx += rr.Height + tabsSpacing;
                }
                else
                {
                    rr.X = curx;
                    rr.Width = (int)(rr.Width * sc);
                    curx += rr.Width + tabsSpacing;
                }

                _pages[i].TabRect = rr;
            }
        }

        /// <summary>
        /// Places the strip buttons from the far end of _tabsArea inward: the close box outermost,
        /// then the tab list, then the two scroll arrows, with offs growing by _scrollW for each
        /// button placed. For a left-to-right horizontal strip with Right 500 and _scrollW 16 and
        /// both buttons shown, these land at X 484, 468, 436 and 452. Each rectangle is then
        /// deflated by 1 pixel.
        /// </summary>
        void CalcScrollRects()
        {
            int offs = 0;
            if (_canCloseTabs && !_showCaption && CloseBox == CloseBoxPositionEnum.ScrollArea)
            {
                if (_vert)
                    _closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW, _tabsArea.Width, _scrollW);
                else
                {
                    // For horizontal right-to-left strips the close box moves to the left edge;
                    // vertical strips always place it at the bottom.
                    if (UseRightToLeft)
                        _closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Top, _scrollW, _tabsArea.Height);
                    else
                        _closeRect = new Rectangle(_tabsArea.Right - _scrollW, _tabsArea.Top, _scrollW, _tabsArea.Height);
                }

                _closeRect.Inflate(-1, -1);
                // offs records how much of the far end is already taken, so the next button is
                // placed just inside it.
                offs = offs + _scrollW;
            }
            else
                _closeRect = Rectangle.Empty;

            if (_showTabList && !_showCaption && !_multiline)
            {
                if (_vert)
                    _listRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - (_scrollW) - offs, _tabsArea.Width, _scrollW);
                else
                {
                    if (UseRightToLeft)
                        _listRect = new Rectangle(_tabsArea.Left + offs, _tabsArea.Top, _scrollW, _tabsArea.Height);
                    else
                        _listRect = new Rectangle(_tabsArea.Right - (_scrollW) - offs, _tabsArea.Top, _scrollW, _tabsArea.Height);
                }

                _listRect.Inflate(-1, -1);
                offs = offs + _scrollW;
            }
            else
                _listRect = Rectangle.Empty;

            // Without scrolling, both arrow rectangles are empty; the hover methods only test the
            // arrows while _scrollActive is set.
            if (!_scrollActive)
            {
                _leftArrowRect = Rectangle.Empty;
                _rightArrowRect = Rectangle.Empty;
                return;
            }


            // In right-to-left mode the arrows follow the buttons from the start of the area
            // instead of from the far end.
            if (UseRightToLeft)
            {
                if (_vert)
                {
                    _leftArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Top + offs, _tabsArea.Width, _scrollW);
                    _rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Top + offs + _scrollW, _tabsArea.Width, _scrollW);
                }
                else
                {
                    _leftArrowRect = new Rectangle(_tabsArea.Left + offs, _tabsArea.Top, _scrollW, _tabsArea.Height);
                    _rightArrowRect = new Rectangle(_tabsArea.Left + offs + _scrollW, _tabsArea.Top, _scrollW, _tabsArea.Height);
                }
            }
            else
            {
                if (_vert)
                {
                    _leftArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - (_scrollW * 2) - offs, _tabsArea.Width, _scrollW);
                    _rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - (_scrollW) - offs, _tabsArea.Width, _scrollW);
                }
                else
                {
                    _leftArrowRect = new Rectangle(_tabsArea.Right - (_scrollW * 2) - offs, _tabsArea.Top, _scrollW, _tabsArea.Height);
                    _rightArrowRect = new Rectangle(_tabsArea.Right - (_scrollW) - offs, _tabsArea.Top, _scrollW, _tabsArea.Height);
                }
            }

            _leftArrowRect.Inflate(-1, -1);
            _rightArrowRect.Inflate(-1, -1);
        }
        #endregion

        /// <summary>
        /// Gives every page the same DisplayRectangle. The _updatingLayout counter is raised before
        /// the assignments and lowered after, so it is nonzero while page bounds change; being a
        /// counter, it stays consistent when such calls nest.
        /// </summary>
        void SetPageSize()
        {
            _updatingLayout++;
            Rectangle r = DisplayRectangle;
            for (int i = 0; i < _pages.Count; i++)
            {
                _pages[i].Bounds = r;
            }

            _updatingLayout--;
        }

        /// <summary>
        /// Stores in _deadSpace the gap between two tabs that do not intersect, measured along the
        /// strip axis and spanning from one tab's cross edge to the other's. For example,
        /// horizontal tabs at X 0..50 and 60..100 leave a gap from X 50 to 60. Tabs that intersect
        /// clear _deadSpace.
        /// </summary>
        void CalcSpaceBetweenRects(Rectangle r1, Rectangle r2)
        {
            if (!r1.IntersectsWith(r2))
            {
                Rectangle rr;
                if (_vert)
                {
                    if (r1.Bottom < r2.Top)
                        rr = Rectangle.FromLTRB(r1.Left, r1.Bottom, r2.Right, r2.Top);
                    else
                        rr = Rectangle.FromLTRB(r2.Left, r2.Bottom, r1.Right, r1.Top);
                }
                else
                {
                    if (r1.Right < r2.Left)
                        rr = Rectangle.FromLTRB(r1.Right, r1.Top, r2.Left, r2.Bottom);
                    else
                        rr = Rectangle.FromLTRB(r2.Right, r2.Top, r1.Left, r1.Bottom);
                }
                _deadSpace = rr;
            }
            else
                _deadSpace = System.Drawing.Rectangle.Empty;
        }

        #region ** methods
        /// <summary>
        /// Swaps the cross-axis position of the selected row with that of the last row. The last
        /// row is _rowCount for Top or Left alignment and row 1 for Right or Bottom. Rows are
        /// numbered from 1, and _rows is indexed by row - 1. For example, with 3 Top-aligned rows
        /// where row 1 is at Y 0 and row 3 at Y 40, selecting row 1 moves its tabs to Y 40 and row
        /// 3's tabs to Y 0. The Row numbers are swapped as well.
        /// </summary>
        void MoveSelectedTabToLastRow(int selectedrow)
        {
            if (_pages.Count == 0)
                return;

            int lastrow = _rowCount;
            if (_alignment == TabAlignment.Right || _alignment == TabAlignment.Bottom)
                lastrow = 1;

            if (selectedrow == lastrow)
                return;

            TabRow tabRowSel = _rows[selectedrow - 1];
            if (tabRowSel == null)
                throw new InvalidOperationException();

            int startSel = tabRowSel.Start;
            int endSel = tabRowSel.End;
            // The selected row's position is read before any tab moves; the first loop overwrites
            // it, and the second loop needs the original value.
            int rightSel = _vert ? _pages[startSel].TabRect.X : _pages[startSel].TabRect.Y;

            TabRow tabRowLast = _rows[lastrow - 1];
            if (tabRowLast == null)
                throw new InvalidOperationException();

            int startLast = tabRowLast.Start;
            int endLast = tabRowLast.End;
            int rightLast = _vert ? _pages[startLast].TabRect.X : _pages[startLast].TabRect.Y;

            // Every tab in a row takes the position of the other row's first tab, so both rows
            // keep a single shared cross position after the swap.
            for (int i = startSel; i <= endSel; i++)
            {
                Rectangle tabRect = _pages[i].TabRect;
                if (_vert)
                    tabRect.X = rightLast;
                else
                    tabRect.Y = rightLast;
                _pages[i].TabRect = tabRect;

                //Update the row
                _pages[i].Row = lastrow;
            }
            for (int i = startLast; i <= endLast; i++)
            {
                Rectangle tabRect = _pages[i].TabRect;
                if (_vert)
                    tabRect.X = rightSel;
                else
                    tabRect.Y = rightSel;
                _pages[i].TabRect = tabRect;

                //Update the row
                _pages[i].Row = selectedrow;
            }
        }

        /// <summary>
        /// Clears the hover state of the tabs. _deadSpace is emptied, the previously hot tab is
        /// repainted when hot tracking is on and that tab is shown, and the selected tab is always
        /// repainted. The Sloping style invalidates the whole tab area through InvalidateTabs
        /// instead of a single TabRect.
        /// </summary>
        void ClearMouseOverTab()
        {
            _deadSpace = Rectangle.Empty;

            //Unhighlight the last highlight Tab
            if (_hotPageIdx >= 0 && _hotPageIdx < _pages.Count)
            {
                // _hotPageIdx is reset to -1 before the invalidation, so the next paint draws the
                // old tab without its highlight.
                int _lastPage = _hotPageIdx;
                _hotPageIdx = -1;

                C1DockingTabPage p = _pages[_lastPage];
                if (p != null && _hotTrack)
                {
                    if (!p.TabRect.IsEmpty)
                    {
                        if (TabStyle == TabStyleEnum.Sloping)
                            InvalidateTabs();
                        else
                            Invalidate(p.TabRect);
                    }
                }
            }

            //Refresh the currently selected tab
            if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
            {
                if (TabStyle == TabStyleEnum.Sloping)
                    InvalidateTabs();
                else
                    Invalidate(_pages[_selectedIndex].TabRect);
            }
        }

        /// <summary>
        /// Tracks which strip button is under the point. Each flag is updated, repainted and given
        /// a tooltip only when its state changes, so repeated mouse moves inside one button do not
        /// repaint it or reshow the tooltip. The arrows count as hot only when scrolling in their
        /// direction is possible.
        /// </summary>
        void CheckMouseOverScroll(int x, int y)
        {
            if (!_closeRect.IsEmpty)
            {
                bool hot = _closeRect.Contains(x, y);
                if (hot != _hotClose)
                {
                    _hotClose = hot;
                    Invalidate(_closeRect);
                    if (_hotClose)
                    {
                        string s = GetUIString(UIStringsEnum.DockingTabCloseTooltip);
                        CommandToolTip.ShowTooltipWindow(_closeRect, s);
                    }
                }
            }
            if (!_listRect.IsEmpty)
            {
                bool hot = _listRect.Contains(x, y);
                if (hot != _hotList)
                {
                    _hotList = hot;
                    Invalidate(_listRect);
                    if (_hotList)
                    {
                        string s = GetUIString(UIStringsEnum.DockingTabListTooltip);
                        CommandToolTip.ShowTooltipWindow(_listRect, s);
                    }
                }
            }
            if (_scrollActive)
            {
                bool hot = _leftArrowRect.Contains(x, y);
                // In right-to-left mode the left arrow scrolls toward the next tabs, so the check
                // for the next direction is used instead.
                if (hot)
                    hot = UseRightToLeft ? NextActive() : PrevActive();

                bool hot2;
                if (hot != _hotLeftArrow)
                {
                    _hotLeftArrow = hot;
                    Invalidate(_leftArrowRect);
                    if (_hotLeftArrow)
                    {
                        string s = GetUIString(UIStringsEnum.DockingTabScrollPrevTooltip);
                        CommandToolTip.ShowTooltipWindow(_leftArrowRect, s);
                    }
                }

                hot2 = _rightArrowRect.Contains(x, y);
                if (hot2)
                    hot2 = UseRightToLeft ? PrevActive() : NextActive();

                if (hot2 != _hotRightArrow)
                {
                    _hotRightArrow = hot2;
                    Invalidate(_rightArrowRect);
                    if (_hotRightArrow)
                    {
                        string s = GetUIString(UIStringsEnum.DockingTabScrollNextTooltip);
                        CommandToolTip.ShowTooltipWindow(_rightArrowRect, s);
                    }

                }
            }

            // When nothing is hot after this pass, the tooltip is hidden; this runs on every call
            // that ends outside all buttons.
            if (!_hotClose && !_hotRightArrow && !_hotLeftArrow && !_hotList)
                CommandToolTip.HideTooltipWindow();
        }

        /// <summary>
        /// Resets all four hover flags, repaints whichever button rectangles exist (the arrows only
        /// while scrolling is active) and hides the tooltip.
        /// </summary>
        void ClearMouseOverScroll()
        {
            _hotLeftArrow = false;
            _hotRightArrow = false;
            _hotClose = false;
            _hotList = false;

            if (!_closeRect.IsEmpty)
                Invalidate(_closeRect);
            if (!_listRect.IsEmpty)
                Invalidate(_listRect);
            if (_scrollActive)
            {
                Invalidate(_leftArrowRect);
                Invalidate(_rightArrowRect);
            }

            CommandToolTip.HideTooltipWindow();
        }

        /// <summary>
        /// Gets the tab that contains the specified point.
        /// </summary>
        /// <param name="x"> X coordinate, in pixels.</param>
        /// <param name="y">Y coordinate, in pixels.</param>
        internal int PageIndexAtPoint(int x, int y)
        {
            // Returns -1 when tabs are not shown or no tab matches. Hidden tabs are skipped even
            // if their rectangle is not empty, and the lowest matching index wins.
            if (!ShowTabs)
                return -1;

            for (int i = 0; i < _pages.Count; i++)
            {
                C1DockingTabPage p = _pages[i];
                if (p.TabVisible && p.TabRect.Contains(x, y))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Reads the dock state from the parent control. Floating means the parent is a
        /// DockingTabDragger or TabDummyForm. A change in that state resets the close buttons and
        /// raises FloatingChanged. The pin state is Pin or Unpin (locked or not) only when
        /// auto-hide is allowed and the parent is a CalviNixDock, and Hide otherwise. With no
        /// parent, all state is left as it was.
        /// </summary>
        void CheckMasterDock()
        {
            if (Parent == null)
                return;

            bool oldFloating = _floating;

            _floating = (Parent is DockingTabDragger) ||
                (Parent is TabDummyForm) ||
                Parent == null;

            if (_floating != oldFloating)
            {
                // Close buttons are shown only when not floating, CanCloseTabs is set, and the box
                // is in the scroll area or the tab is unlocked.
                _pages.CloseButton(!Floating && _canCloseTabs && (CloseBox == CloseBoxPositionEnum.ScrollArea || !_locked));
                OnFloatingChanged(EventArgs.Empty);
            }

            _docking = Parent is CalviNixDock;
            // When the parent is not a CalviNixDock, _masterDock and _dockVert keep their earlier
            // values.
            if (_docking)
            {
                _masterDock = Parent as CalviNixDock;
                _dockVert = (_masterDock != null) &&
                    (_masterDock.Dock == System.Windows.Forms.DockStyle.Left ||
                     _masterDock.Dock == System.Windows.Forms.DockStyle.Right);
            }

            if (_canAutoHide && _docking)
                _pages.Pin(_locked ?
                    C1DockingTabPage.PinEnum.Pin : C1DockingTabPage.PinEnum.Unpin);
            else
                _pages.Pin(C1DockingTabPage.PinEnum.Hide);
        }

        /// <summary>
        /// Turns newtab into a locked dummy copy of this tab that hosts page p and fills form f.
        /// The name gets a random suffix from 0 to 9999. The size comes from this control, or from
        /// _oldBounds when this tab is unlocked and has stored bounds. Behaviour and appearance
        /// properties, UI strings, tooltips and theme are then copied.
        /// </summary>
        internal void SetupDummyTab(C1DockingTab newtab, C1DockingTabPage p, System.Windows.Forms.Form f)
        {
            Random r = new Random();
            newtab.Name = "Dummy_" + r.Next(10000).ToString();
            newtab.SetCreator(this);
            newtab.Size = this.Size;
            f.Size = this.Size;
            if (!_locked && !_oldBounds.IsEmpty)
            {
                newtab.Size = _oldBounds.Size;
                f.Size = _oldBounds.Size;
            }

            newtab._dummy = true;
            newtab._masterDock = this._masterDock;
            newtab._locked = true;
            newtab.Alignment = this.Alignment;
            newtab.AlignTabs = this.AlignTabs;
            newtab.Animate = this.Animate;
            newtab.BackColor = this.BackColor;
            newtab.ForeColor = this.ForeColor;
            newtab.Font = this.Font;
            newtab.TabAreaBackColor = TabAreaBackColor;
            newtab.BackgroundImage = this.BackgroundImage;
            newtab.BorderStyle = this.BorderStyle;
            newtab.ShowCaption = this.ShowCaption;
            newtab.ContextMenu = this.ContextMenu;
            newtab.CanMoveTabs = this.CanMoveTabs;
            newtab.CanCloseTabs = this.CanCloseTabs;
            newtab.CloseBox = this.CloseBox;
            newtab.ShowTabList = this.ShowTabList;
            newtab.CanAutoHide = this.CanAutoHide;
            newtab.HotTrack = this.HotTrack;
            newtab.ImageList = this.ImageList;
            newtab.ItemSize = this.ItemSize;
            newtab.Indent = this.Indent;
            newtab.MultiLine = this.MultiLine;
            newtab.Padding = this.Padding;
            newtab.RightToLeft = this.RightToLeft;
            newtab.RightToLeftLayout = this.RightToLeftLayout;
            newtab.TabSizeMode = this.TabSizeMode;
            newtab.SplitterWidth = this.SplitterWidth;
            newtab.ShowSingleTab = this.ShowSingleTab;
            newtab.ShowToolTips = this.ShowToolTips;
            newtab.TabLook = this.TabLook;
            newtab.TabLayout = this.TabLayout;
            newtab.TabStyle = this.TabStyle;
            // For a Custom style, VisualStyleBase is copied before VisualStyle is assigned, and
            // only in that case.
            if (this.VisualStyle == VisualStyle.Custom)
            {
                newtab.VisualStyleBase = this.VisualStyleBase;
            }
            newtab.VisualStyle = this.VisualStyle;

            newtab.TabsCanFocus = TabsCanFocus;
            newtab.SelectedTabBold = this.SelectedTabBold;
            newtab.TabAreaBorder = TabAreaBorder;
            newtab.TabAreaSpacing = TabAreaSpacing;
            newtab.TabsSpacing = TabsSpacing;
            newtab.TextDirection = TextDirection;
            newtab.UseWaitCursor = this.UseWaitCursor;
            newtab.DockPreventModifierKey = this.DockPreventModifierKey;
            newtab.TabTextAlignment = this.TabTextAlignment;
            newtab.TabsShowFocusCues = this.TabsShowFocusCues;
            // Strings are copied by index, which requires newtab.UIStrings to hold at least as
            // many entries as this control's collection.
            for (int i = 0; i < UIStrings.Count; i++)
                newtab.UIStrings.SetValueAt(i, this.UIStrings.GetValueAt(i));

            // The page is added before SelectedIndex is set to 0, so index 0 refers to p. Dock is
            // set to Fill only after the tab has been added to the form.
            newtab.TabPages.Add(p);
            newtab.SelectedIndex = 0;
            f.Controls.Add(newtab);
            newtab.Dock = DockStyle.Fill;

            ToolTipHelper.CopyToolTips(this, newtab);
            newtab.CopyThemeFrom(this);
        }

        /// <summary>
        /// Makes p visible and creates a TabDummyForm at this control's screen position, converted
        /// through Parent, so Parent must not be null. It then builds and configures a new tab
        /// inside that form and returns the tab. The form is not shown here.
        /// </summary>
        C1DockingTab CreateDummyForm(C1DockingTabPage p)
        {
            TabDummyForm f = new TabDummyForm();
            p.Visible = true;
            f.Location = Parent.PointToScreen(Location);
            C1DockingTab newtab = new C1DockingTab(true);
            this.SetupDummyTab(newtab, p, f);
            return newtab;
        }
        #endregion
    }
}
