namespace C1.Win.CalviNix
{
    public partial class C1DockingTab : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize, C1.Win.CalviNix.IC1StyledControl, IDockSlideHost, IRefreshable, C1.Win.CalviNix.Docking.Drawing.IDockingTab, C1.Win.CalviNix.Docking.Drawing.ITabScrollButtons, C1.Win.CalviNix.Docking.Drawing.IFontOwner, IOpacityControl, C1.Win.C1SuperTooltip.ISupportSuperTooltip, C1.Win.C1Themes.Shared.IC1ThemeControl, ILicenseInfo
    {
        /// <summary>
        /// Splits a page's TabRectangle into ImageRectangle and TextRectangle, and for locked tabs
        /// with a close box also sets CloseTabRectangle. It trims the tab margin and padding first,
        /// then takes the close box out of the remaining bounds, then places image and text
        /// according to TabLook and EffectiveTabLayout.
        /// </summary>
        private void LayoutPageContent(C1.Win.CalviNix.C1DockingTabPage page)
        {
            // Both rectangles are cleared first, so every early return (an empty tab, or an
            // unknown look or layout) leaves the page with nothing to draw instead of rectangles
            // from an earlier layout.
            page.ImageRectangle = System.Drawing.Rectangle.Empty;
            page.TextRectangle = System.Drawing.Rectangle.Empty;
            if (page.TabRectangle.IsEmpty)
            {
                return;
            }
            // bounds is a working copy. Each trim below changes only this local value, and the
            // page's TabRectangle itself is never modified here.
            System.Drawing.Rectangle bounds = page.TabRectangle;
            System.Drawing.Point margin = TabRenderer.GetTabMargin(this._tabHeight);
            // A locked tab uses _vert, the orientation of its own tab strip. An unlocked tab uses
            // _dockVert, which UpdateDockingState sets from the side of the dock container.
            bool vertical = this._locked && this._vert || !this._locked && this._dockVert;
            // Margins apply only to locked tabs. Left alignment moves the start by margin.Y while
            // Right moves it by margin.X, so the two sides mirror each other, and both shrink the
            // length by X+Y. Example: margin (4,2) on a Left tab at Y=0 with height 100 gives Y=2
            // and Height=94.
            if (this._locked)
            {
                if (this._alignment == System.Windows.Forms.TabAlignment.Left)
                {
                    bounds.Y += margin.Y;
                    bounds.Height -= margin.X + margin.Y;
                }
                else if (this._alignment == System.Windows.Forms.TabAlignment.Right)
                {
                    bounds.Y += margin.X;
                    bounds.Height -= margin.X + margin.Y;
                }
                else
                {
                    bounds.X += margin.X;
                    bounds.Width -= margin.X + margin.Y;
                }
            }
            // The tab counts as rotated when the text direction crosses the strip orientation: a
            // vertical strip with non-horizontal text, or a horizontal strip with VerticalLeft or
            // VerticalRight text. In that case the padding's X and Y are swapped, so padding.X is
            // applied along the height.
            bool rotated = vertical && this._textDirection != C1.Win.CalviNix.TabTextDirectionEnum.Horizontal || !vertical && (this._textDirection == C1.Win.CalviNix.TabTextDirectionEnum.VerticalLeft || this._textDirection == C1.Win.CalviNix.TabTextDirectionEnum.VerticalRight);
            if (rotated)
            {
                bounds.Inflate(-this._padding.Y, -this._padding.X);
            }
            else
            {
                bounds.Inflate(-this._padding.X, -this._padding.Y);
            }
            // Inflating by large padding can make a small tab's size negative. Clamping here keeps
            // every rectangle built below at zero size or more.
            if (bounds.Width < 0)
            {
                bounds.Width = 0;
            }
            if (bounds.Height < 0)
            {
                bounds.Height = 0;
            }
            // imageSpace is the length an image takes along the layout axis, plus one padding gap,
            // and it is 0 when the page has no image, so the text then gets all of bounds.
            // imageSize is the image's square edge, capped by the shorter side of bounds. Example:
            // _maxImage 16, padding.X 3 and bounds 40x12 give imageSpace 19 and imageSize 12.
            int imageSpace = page.Image != null ? this._maxImage + this._padding.X : 0;
            int imageSize = System.Math.Min(this._maxImage, System.Math.Min(bounds.Width, bounds.Height));
            bool showText = true;
            // For side-by-side layouts (text left or right of the image) the text must fit beside
            // the image, so the required space is imageSpace. Stacked layouts need only padding.X.
            // Text is hidden when the relevant side is shorter than that plus 10 px when rotated,
            // or plus 4 px when not. Example: not rotated, required 19 and width 22 < 23, so
            // showText is false.
            int requiredSpace = this.EffectiveTabLayout == C1.Win.CalviNix.ButtonLayoutEnum.TextOnLeft || this.EffectiveTabLayout == C1.Win.CalviNix.ButtonLayoutEnum.TextOnRight ? imageSpace : this._padding.X;
            if (rotated && bounds.Height < requiredSpace + 10)
            {
                showText = false;
            }
            else if (!rotated && bounds.Width < requiredSpace + 4)
            {
                showText = false;
            }
            // Only locked tabs get a per-tab close box. On a vertical strip it is a _scrollW
            // square at the top of bounds for Left alignment, or at the bottom otherwise, and
            // bounds then excludes it. On a horizontal strip it is a column _scrollW wide and as
            // tall as bounds, taken from the right edge.
            if (page.ShowsCloseBox && this._locked)
            {
                if (vertical)
                {
                    if (this.Alignment == System.Windows.Forms.TabAlignment.Left)
                    {
                        page.CloseTabRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, this._scrollW, this._scrollW);
                        bounds = new System.Drawing.Rectangle(bounds.Left, bounds.Top + this._scrollW, bounds.Width, bounds.Height - this._scrollW);
                    }
                    else
                    {
                        page.CloseTabRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Bottom - this._scrollW, this._scrollW, this._scrollW);
                        bounds = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height - this._scrollW);
                    }
                }
                else
                {
                    page.CloseTabRectangle = new System.Drawing.Rectangle(bounds.Right - this._scrollW, bounds.Top, this._scrollW, bounds.Height);
                    bounds = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width - page.CloseTabRectangle.Width, bounds.Height);
                }
            }
            // TabLook chooses the content. Image and Text give all of the remaining bounds to one
            // rectangle, Default and TextAndImage split bounds by layout, and any other value
            // returns with both rectangles still empty.
            switch (this._tabLook)
            {
                default:
                    return;
                case C1.Win.CalviNix.ButtonLookFlags.Default:
                case C1.Win.CalviNix.ButtonLookFlags.TextAndImage:
                    switch (this.EffectiveTabLayout)
                    {
                        default:
                            return;
                        // TextOnLeft puts the image after the text along the tab. When rotated,
                        // Left-aligned horizontal text or VerticalLeft text puts the image at the
                        // top with the text below it, and every other case puts the image at the
                        // bottom with the text above. When not rotated, the image sits at the
                        // right edge and the text takes the rest.
                        case C1.Win.CalviNix.ButtonLayoutEnum.TextOnLeft:
                            if (rotated)
                            {
                                // This condition is shared with TextOnRight. It picks which end of
                                // a rotated tab counts as the start, so the two layouts mirror
                                // each other on the same test.
                                if (this._alignment == System.Windows.Forms.TabAlignment.Left && this._textDirection == C1.Win.CalviNix.TabTextDirectionEnum.Horizontal || this._textDirection == C1.Win.CalviNix.TabTextDirectionEnum.VerticalLeft)
                                {
                                    if (page.Image != null && imageSize > 0)
                                    {
                                        page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, imageSize);
                                    }
                                    if (showText)
                                    {
                                        page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top + imageSpace, bounds.Width, bounds.Height - imageSpace);
                                    }
                                }
                                else
                                {
                                    if (page.Image != null && imageSize > 0)
                                    {
                                        page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Bottom - imageSpace, bounds.Width, imageSize);
                                    }
                                    if (showText)
                                    {
                                        page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height - imageSpace);
                                    }
                                }
                            }
                            else
                            {
                                if (page.Image != null && imageSize > 0)
                                {
                                    // Both rectangles are measured from the same bounds. The image
                                    // starts imageSpace before the right edge but is only
                                    // imageSize wide, which leaves the padding gap on the image's
                                    // right.
                                    page.ImageRectangle = new System.Drawing.Rectangle(bounds.Right - imageSpace, bounds.Top, imageSize, bounds.Height);
                                }
                                if (showText)
                                {
                                    page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width - imageSpace, bounds.Height);
                                }
                            }
                            break;
                        // TextOnRight mirrors TextOnLeft. Each branch swaps the ends that the
                        // image and text occupy, so the image comes before the text instead of
                        // after it.
                        case C1.Win.CalviNix.ButtonLayoutEnum.TextOnRight:
                            if (rotated)
                            {
                                if (this._alignment == System.Windows.Forms.TabAlignment.Left && this._textDirection == C1.Win.CalviNix.TabTextDirectionEnum.Horizontal || this._textDirection == C1.Win.CalviNix.TabTextDirectionEnum.VerticalLeft)
                                {
                                    if (page.Image != null && imageSize > 0)
                                    {
                                        page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Bottom - imageSpace, bounds.Width, imageSize);
                                    }
                                    if (showText)
                                    {
                                        page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height - imageSpace);
                                    }
                                }
                                else
                                {
                                    if (page.Image != null && imageSize > 0)
                                    {
                                        page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, imageSize);
                                    }
                                    if (showText)
                                    {
                                        page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top + imageSpace, bounds.Width, bounds.Height - imageSpace);
                                    }
                                }
                            }
                            else
                            {
                                if (page.Image != null && imageSize > 0)
                                {
                                    page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, imageSize, bounds.Height);
                                }
                                if (showText)
                                {
                                    page.TextRectangle = new System.Drawing.Rectangle(bounds.Left + imageSpace, bounds.Top, bounds.Width - imageSpace, bounds.Height);
                                }
                            }
                            break;
                        // TextAbove places the image as a square at the far end, right when
                        // rotated and bottom when not, centred on the other axis, and the text
                        // keeps the rest minus imageSpace. Centring example: bounds height 30 and
                        // imageSize 12 put the image's top 9 px below bounds.Top.
                        case C1.Win.CalviNix.ButtonLayoutEnum.TextAbove:
                            if (rotated)
                            {
                                if (page.Image != null && imageSize > 0)
                                {
                                    page.ImageRectangle = new System.Drawing.Rectangle(bounds.Right - imageSize, bounds.Top + (bounds.Height - imageSize) / 2, imageSize, imageSize);
                                }
                                if (showText)
                                {
                                    page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width - imageSpace, bounds.Height);
                                }
                            }
                            else
                            {
                                if (page.Image != null && imageSize > 0)
                                {
                                    page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left + (bounds.Width - imageSize) / 2, bounds.Bottom - imageSize, imageSize, imageSize);
                                }
                                if (showText)
                                {
                                    page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height - imageSpace);
                                }
                            }
                            break;
                        // TextBelow is the reverse: the image sits at the start (left when
                        // rotated, top when not), centred the same way, and the text begins
                        // imageSpace after bounds' start.
                        case C1.Win.CalviNix.ButtonLayoutEnum.TextBelow:
                            if (rotated)
                            {
                                if (page.Image != null && imageSize > 0)
                                {
                                    page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top + (bounds.Height - imageSize) / 2, imageSize, imageSize);
                                }
                                if (showText)
                                {
                                    page.TextRectangle = new System.Drawing.Rectangle(bounds.Left + imageSpace, bounds.Top, bounds.Width - imageSpace, bounds.Height);
                                }
                            }
                            else
                            {
                                if (page.Image != null && imageSize > 0)
                                {
                                    page.ImageRectangle = new System.Drawing.Rectangle(bounds.Left + (bounds.Width - imageSize) / 2, bounds.Top, imageSize, imageSize);
                                }
                                if (showText)
                                {
                                    page.TextRectangle = new System.Drawing.Rectangle(bounds.Left, bounds.Top + imageSpace, bounds.Width, bounds.Height - imageSpace);
                                }
                            }
                            break;
                    }
                    break;
                // The Image and Text looks ignore showText and imageSize, so text gets bounds even
                // when a combined layout would have hidden it for lack of space.
                case C1.Win.CalviNix.ButtonLookFlags.Image:
                    page.ImageRectangle = bounds;
                    break;
                case C1.Win.CalviNix.ButtonLookFlags.Text:
                    page.TextRectangle = bounds;
                    break;
            }
        }
        /// <summary>
        /// Scans from the end, so the first match is the highest-index page with TabVisible set.
        /// Returns null when the list is empty or no page is visible.
        /// </summary>
        private C1.Win.CalviNix.C1DockingTabPage GetLastVisiblePage()
        {
            for (int index = this._pages.Count - 1; index >= 0; index--)
            {
                if (this._pages[index].TabVisible)
                {
                    return this._pages[index];
                }
            }
            return null;
        }
        /// <summary>
        /// Shifts every laid-out tab along the strip for Center or Far alignment. It measures the
        /// gap between the last visible tab's end and the tabs area edge, takes off indents and
        /// button space, and moves each non-empty TabRectangle by the result.
        /// </summary>
        private void ApplyTabAlignment()
        {
            // Near alignment is what the first-pass layout already produces, so nothing moves.
            if (this.AlignTabs == System.Drawing.StringAlignment.Near || this._pages.Count == 0)
            {
                return;
            }
            C1.Win.CalviNix.C1DockingTabPage lastPage = this.GetLastVisiblePage();
            if (lastPage == null)
            {
                return;
            }
            int offset;
            if (this._vert)
            {
                // offset starts as the free length past the last tab. In right-to-left layout tabs
                // run from the far edge back toward the start, so the gap lies between the area's
                // start and the last tab.
                offset = this.IsRightToLeftLayout ? lastPage.TabRectangle.Top - this._tabsArea.Top : this._tabsArea.Bottom - lastPage.TabRectangle.Bottom;
            }
            else
            {
                offset = this.IsRightToLeftLayout ? lastPage.TabRectangle.Left - this._tabsArea.Left : this._tabsArea.Right - lastPage.TabRectangle.Right;
            }
            // A tabs-area border adds 2 px at each end. The close and list buttons take strip
            // space only when there is no caption, and the list button only in single-row mode,
            // the same rules AddReservedButtonWidth and LayoutTabButtons use.
            int startIndent = TabRenderer.GetStartIndent(this) + (this._tabAreaBorder ? 2 : 0);
            int endIndent = TabRenderer.GetEndIndent(this) + (this._tabAreaBorder ? 2 : 0);
            if (this._canCloseTabs && !this._showCaption)
            {
                endIndent += this._scrollW;
            }
            if (this._showTabList && !this._showCaption && !this.IsMultiRowEnabled)
            {
                endIndent += this._scrollW;
            }
            // Far moves the tabs by the whole gap minus the end indent. Center moves them by half
            // of the gap left after both indents. Example: gap 100, start indent 4, end indent 6
            // gives Far 94 and Center 45.
            if (this.AlignTabs == System.Drawing.StringAlignment.Far)
            {
                offset -= endIndent;
            }
            else
            {
                offset = (offset - startIndent - endIndent) / 2;
            }
            // Empty rectangles belong to hidden tabs and stay empty. In right-to-left layout the
            // tabs move toward the start, so the offset is subtracted.
            for (int index = this._pages.Count - 1; index >= 0; index--)
            {
                System.Drawing.Rectangle rect = this._pages[index].TabRectangle;
                if (!rect.IsEmpty)
                {
                    if (this._vert)
                    {
                        rect.Y = this.IsRightToLeftLayout ? rect.Y - offset : rect.Y + offset;
                    }
                    else
                    {
                        rect.X = this.IsRightToLeftLayout ? rect.X - offset : rect.X + offset;
                    }
                    this._pages[index].TabRectangle = rect;
                }
            }
        }
        /// <summary>
        /// Adds one _scrollW for the strip close button and one for the list button, under the
        /// conditions LayoutTabButtons uses to place them, so computed lengths match the drawn
        /// buttons. Example: width 10 and _scrollW 15 with both buttons shown gives 40.
        /// </summary>
        private int AddReservedButtonWidth(int width)
        {
            if (this._canCloseTabs && !this._showCaption)
            {
                width += this._scrollW;
            }
            if (this._showTabList && !this._showCaption && !this.IsMultiRowEnabled)
            {
                width += this._scrollW;
            }
            return width;
        }
        /// <summary>
        /// Turns a distance along the strip into a point inside the tabs area. For Top and Left
        /// alignment, _tabAreaSpacing is added across the strip, while Bottom and Right alignment
        /// get no shift here.
        /// </summary>
        private System.Drawing.Point GetTabStartPoint(int offset)
        {
            System.Drawing.Point point = this._tabsArea.Location;
            if (this._vert)
            {
                // In right-to-left layout the distance is measured back from the far end. Example:
                // area height 300 and offset 20 give Y = top + 280, and the horizontal branch
                // works the same way with width.
                offset = this.IsRightToLeftLayout ? this._tabsArea.Height - offset : offset;
                point.Y = point.Y + offset;
            }
            else
            {
                offset = this.IsRightToLeftLayout ? this._tabsArea.Width - offset : offset;
                point.X = point.X + offset;
            }
            if (this._alignment == System.Windows.Forms.TabAlignment.Top)
            {
                point.Y += this._tabAreaSpacing;
            }
            else if (this._alignment == System.Windows.Forms.TabAlignment.Left)
            {
                point.X += this._tabAreaSpacing;
            }
            return point;
        }
        /// <summary>
        /// Returns the length still free for tabs after location. The reserve is both scroll arrows
        /// when there is more than one page, otherwise minReserved, plus the close and list
        /// buttons.
        /// </summary>
        private int GetRemainingTabSpace(System.Drawing.Point location, int minReserved)
        {
            // Example, left to right: area width 300, location.X 100, _scrollW 15, three pages and
            // no extra buttons gives 300 - 30 - 100 = 170. In right-to-left tabs grow toward the
            // start, so the result is location minus the reserve.
            int reserved = this._pages.Count > 1 ? this._scrollW * 2 : minReserved;
            reserved = this.AddReservedButtonWidth(reserved);
            if (this.IsRightToLeftLayout)
            {
                if (!this._vert)
                {
                    return location.X - reserved;
                }
                return location.Y - reserved;
            }
            if (!this._vert)
            {
                return this._tabsArea.Width - reserved - location.X;
            }
            return this._tabsArea.Height - reserved - location.Y;
        }
        /// <summary>
        /// Lengthens a tab by delta along the strip. Left to right, only the size grows and the
        /// start edge stays. Right to left, the tab also moves back by delta, so its far edge stays
        /// fixed and the growth goes toward the start.
        /// </summary>
        private void ExpandPageRect(C1.Win.CalviNix.C1DockingTabPage page, int delta)
        {
            System.Drawing.Rectangle rect = page.TabRectangle;
            if (this.IsRightToLeftLayout)
            {
                if (this._vert)
                {
                    rect.Location = new System.Drawing.Point(rect.X, rect.Y - delta);
                    rect.Height += delta;
                }
                else
                {
                    rect.Location = new System.Drawing.Point(rect.X - delta, rect.Y);
                    rect.Width += delta;
                }
            }
            else if (this._vert)
            {
                rect.Height += delta;
            }
            else
            {
                rect.Width += delta;
            }
            page.TabRectangle = rect;
        }
        /// <summary>
        /// Shrinks tabs when the last tab runs past the usable area. It computes an equal share per
        /// visible tab, takes out tabs already no longer than that share, and recomputes the share
        /// from the remaining space, then caps every tab at the final share and packs them end to
        /// end.
        /// </summary>
        private void FitTabsToArea(System.Drawing.Point lastTabEnd)
        {
            bool rightToLeft = this.IsRightToLeftLayout;
            int border = this._tabAreaBorder ? 2 : 0;
            int startIndent = TabRenderer.GetStartIndent(this) + border;
            int endIndent = this.AddReservedButtonWidth(TabRenderer.GetEndIndent(this) + border);
            // Example: area width 300, no indents, tabs 50, 200 and 200 ending at 450. The share
            // is 100, and the 50 tab fits, so freeSpace becomes 250 and the share 125. The 200
            // tabs are then capped to 125, giving 50 + 125 + 125 = 300.
            int freeSpace = this._vert ? this._tabsArea.Height - startIndent - endIndent : this._tabsArea.Width - startIndent - endIndent;
            int maxTabSize = 0;
            if (this._vert)
            {
                // When every tab fits, maxTabSize stays 0. No tab of positive size is marked at a
                // share of 0, and the check after the loop returns with nothing changed.
                // Horizontal strips also count as overflowing in right-to-left layout when the
                // last tab ends before 0.
                if (lastTabEnd.Y > this._tabsArea.Height - endIndent)
                {
                    maxTabSize = (this._tabsArea.Height - startIndent - endIndent) / this._visiblePageCount;
                }
            }
            else if (lastTabEnd.X > this._tabsArea.Width - endIndent || rightToLeft && lastTabEnd.X < 0)
            {
                maxTabSize = (this._tabsArea.Width - startIndent - endIndent) / this._visiblePageCount;
            }
            int tabCount = this._visiblePageCount;
            bool repeat = true;
            // Each pass marks at most one tab and then restarts from the first page, because the
            // share grows after each removal and an earlier tab may now fit under it. If the
            // marked tab is the last page, the scan ends without a restart.
            while (repeat)
            {
                repeat = false;
                for (int index = 0; index < this._pages.Count; index++)
                {
                    System.Drawing.Rectangle rect = this._pages[index].TabRectangle;
                    // Only tabs with positive width and height are considered, so hidden or
                    // collapsed tabs never take part in the share.
                    if (!rect.IsEmpty && rect.Height > 0 && rect.Width > 0)
                    {
                        int size = this._vert ? rect.Height : rect.Width;
                        // tabCount > 1 keeps at least one tab in the divisor, so the share never
                        // divides by zero here. IsMissed stops a tab already taken out from being
                        // subtracted again on a later pass.
                        if (size <= maxTabSize && tabCount > 1 && !this._pages[index].IsMissed)
                        {
                            freeSpace -= size;
                            tabCount--;
                            this._pages[index].IsMissed = true;
                            maxTabSize = freeSpace / tabCount;
                            if (index >= this._pages.Count - 1)
                            {
                                break;
                            }
                            repeat = true;
                            break;
                        }
                    }
                }
            }
            if (maxTabSize == 0)
            {
                return;
            }
            // Packing: the first page keeps its position, or in right-to-left horizontal layout is
            // placed at the far end inside the start indent, and each later tab starts where the
            // previous one ended. IsMissed is cleared on every non-empty tab so the next fit
            // starts fresh.
            int position = 0;
            for (int index = 0; index < this._pages.Count; index++)
            {
                C1.Win.CalviNix.C1DockingTabPage page = this._pages[index];
                System.Drawing.Rectangle rect = page.TabRectangle;
                if (!rect.IsEmpty)
                {
                    if (this._vert)
                    {
                        if (rect.Height > maxTabSize)
                        {
                            rect.Height = maxTabSize;
                        }
                        if (index > 0)
                        {
                            rect.Y = position;
                        }
                        page.TabRectangle = rect;
                        position = page.TabRectangle.Bottom;
                    }
                    else
                    {
                        if (rect.Width > maxTabSize)
                        {
                            rect.Width = maxTabSize;
                        }
                        if (index > 0)
                        {
                            rect.X = position;
                        }
                        else if (rightToLeft)
                        {
                            rect.X = this._tabsArea.Width - startIndent - rect.Width;
                        }
                        page.TabRectangle = rect;
                        // In right-to-left layout the next tab's X is this tab's left edge minus
                        // this tab's width.
                        position = rightToLeft ? page.TabRectangle.Left - rect.Width : page.TabRectangle.Right;
                    }
                    page.IsMissed = false;
                }
            }
        }
        /// <summary>
        /// Gives every visible tab an equal length, the area's length divided by the visible count,
        /// along the dock container's orientation (_dockVert), not _vert. Example: width 301 and 3
        /// visible tabs give 100 each, with 1 px unused. A share of 0, when the area is smaller
        /// than the count, leaves every rectangle unchanged.
        /// </summary>
        private void SizePagesEvenly(System.Drawing.Size area)
        {
            int tabSize;
            if (this._dockVert)
            {
                tabSize = area.Height / this._pages.VisibleCount;
            }
            else
            {
                tabSize = area.Width / this._pages.VisibleCount;
            }
            if (tabSize == 0)
            {
                return;
            }
            int position = 0;
            for (int index = 0; index < this.TabCount; index++)
            {
                C1.Win.CalviNix.C1DockingTabPage page = this._pages[index];
                System.Drawing.Rectangle rect = page.TabRectangle;
                // Hidden pages that still hold a rectangle are emptied so they stop drawing and
                // hit-testing. Pages whose rectangle is already empty are skipped even if visible.
                if (!rect.IsEmpty)
                {
                    if (page.TabVisible)
                    {
                        if (this._dockVert)
                        {
                            rect.Height = tabSize;
                            // position stays 0 until the first visible tab is sized, so that tab
                            // keeps its own X or Y and only later tabs are packed after it.
                            if (position > 0)
                            {
                                rect.Y = position;
                            }
                        }
                        else
                        {
                            rect.Width = tabSize;
                            if (position > 0)
                            {
                                rect.X = position;
                            }
                        }
                        page.TabRectangle = rect;
                        // Each resized tab gets its content laid out right away, so image and text
                        // rectangles follow the new length.
                        this.LayoutPageContent(page);
                        if (this._dockVert)
                        {
                            position = page.TabRectangle.Bottom;
                        }
                        else
                        {
                            position = page.TabRectangle.Right;
                        }
                    }
                    else
                    {
                        page.TabRectangle = System.Drawing.Rectangle.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Counts visible pages in an inclusive index range. first is clamped to 0, and null
        /// entries are skipped.
        /// </summary>
        private int CountVisibleTabs(int first, int last)
        {
            int count = 0;
            for (int index = System.Math.Max(first, 0); index <= System.Math.Min(last, this._pages.Count); index++)
            {
                C1.Win.CalviNix.C1DockingTabPage page = this._pages[index];
                if (page != null && page.TabVisible)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Stretches or shrinks tabs first to last by one ratio so together they fill the tabs
        /// area. start and end mark the span those tabs cover now. With forceScroll the reserve at
        /// the end is always the two scroll arrows.
        /// </summary>
        private void ScaleTabWidths(int first, int last, System.Drawing.Point start, System.Drawing.Point end, bool forceScroll = false)
        {
            if (this._pages.Count == 0 || first > last)
            {
                return;
            }
            int startIndent = TabRenderer.GetStartIndent(this) + (this._tabAreaBorder ? 2 : 0);
            int endIndent = TabRenderer.GetEndIndent(this) + (this._tabAreaBorder ? 2 : 0);
            int spacing = this.TabsSpacing;
            // Without forceScroll, only the end indent is reserved when everything is on show from
            // the start (last is the final page and _firstVisible is 0) or the strip is multi-row.
            // Otherwise two scroll arrows are reserved. Close and list buttons add _scrollW each
            // when shown in a single-row strip without a caption.
            int reserved = !forceScroll && (last == this._pages.Count - 1 && this._firstVisible == 0 || this.IsMultiRowEnabled) ? endIndent : this._scrollW * 2;
            if (this._canCloseTabs && !this._showCaption && !this.IsMultiRowEnabled)
            {
                reserved += this._scrollW;
            }
            if (this._showTabList && !this._showCaption && !this.IsMultiRowEnabled)
            {
                reserved += this._scrollW;
            }
            int visibleCount = this.CountVisibleTabs(first, last);
            int totalSpacing = spacing * (visibleCount - 1);
            // tabsLength is the current span minus one trailing spacing and the gaps between tabs.
            // Example: start.X 0, end.X 210, 3 tabs, spacing 2 gives 210 - 2 - 0 - 4 = 204.
            int tabsLength = this._vert ? end.Y - spacing - start.Y - totalSpacing : end.X - spacing - start.X - totalSpacing;
            if (tabsLength == 0 || first == last)
            {
                // For one tab, or a zero span, the first tab's own length is the base, so a single
                // tab is scaled to fill the space on its own.
                tabsLength = this._vert ? this._pages[first].TabRectangle.Height : this._pages[first].TabRectangle.Width;
            }
            // Continuing the example: area width 400, start indent 4 and reserve 6 give (400 - 4 -
            // 6 - 4) / 204 ≈ 1.89, so a 68 px tab becomes (int)128.6 = 128.
            double scale = (this._tabsArea.Width - startIndent - reserved - totalSpacing) * 1d / tabsLength;
            if (this._vert)
            {
                scale = (this._tabsArea.Height - startIndent - reserved - totalSpacing) * 1d / tabsLength;
            }
            // Tabs are placed again from the first tab's current coordinate, each one after the
            // previous plus spacing. Truncating to int can leave a few pixels unfilled at the end.
            int position = this._vert ? this._pages[first].TabRectangle.Location.Y : this._pages[first].TabRectangle.Location.X;
            for (int index = first; index <= last; index++)
            {
                System.Drawing.Rectangle rect = this._pages[index].TabRectangle;
                if (this._vert)
                {
                    rect.Y = position;
                    rect.Height = (int)(rect.Height * scale);
                    position += rect.Height + spacing;
                }
                else
                {
                    rect.X = position;
                    rect.Width = (int)(rect.Width * scale);
                    position += rect.Width + spacing;
                }
                this._pages[index].TabRectangle = rect;
            }
        }
        /// <summary>
        /// Places the strip's close button, list button and two scroll arrows. offset grows as each
        /// button is placed, so from the far edge the order is close, list, then the arrows, and in
        /// right-to-left horizontal layout the same order runs from the start edge. Each rectangle
        /// is inset by 1 px, and hidden buttons get empty rectangles.
        /// </summary>
        private void LayoutTabButtons()
        {
            int offset = 0;
            // The strip close button exists only with the Default close-box position. Other
            // positions put a close box on each locked tab through LayoutPageContent.
            if (this._canCloseTabs && !this._showCaption && this.CloseBox == C1.Win.CalviNix.CloseBoxPositionEnum.Default)
            {
                if (this._vert)
                {
                    this._closeRect = new System.Drawing.Rectangle(this._tabsArea.Left, this._tabsArea.Bottom - this._scrollW, this._tabsArea.Width, this._scrollW);
                }
                else if (this.IsRightToLeftLayout)
                {
                    this._closeRect = new System.Drawing.Rectangle(this._tabsArea.Left, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
                }
                else
                {
                    this._closeRect = new System.Drawing.Rectangle(this._tabsArea.Right - this._scrollW, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
                }
                this._closeRect.Inflate(-1, -1);
                // Example: horizontal, left to right, area right edge 300, _scrollW 15, all shown:
                // close at 285, list at 270, left arrow at 240, right arrow at 255, before the 1
                // px inset.
                offset += this._scrollW;
            }
            else
            {
                this._closeRect = System.Drawing.Rectangle.Empty;
            }
            if (this._showTabList && !this._showCaption && !this.IsMultiRowEnabled)
            {
                if (this._vert)
                {
                    this._listRect = new System.Drawing.Rectangle(this._tabsArea.Left, this._tabsArea.Bottom - this._scrollW - offset, this._tabsArea.Width, this._scrollW);
                }
                else if (this.IsRightToLeftLayout)
                {
                    this._listRect = new System.Drawing.Rectangle(this._tabsArea.Left + offset, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
                }
                else
                {
                    this._listRect = new System.Drawing.Rectangle(this._tabsArea.Right - this._scrollW - offset, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
                }
                this._listRect.Inflate(-1, -1);
                offset += this._scrollW;
            }
            else
            {
                this._listRect = System.Drawing.Rectangle.Empty;
            }
            // Without active scrolling the arrow rectangles are emptied, so nothing is drawn or
            // hit-tested there.
            if (!this._scrollActive)
            {
                this._leftArrowRect = System.Drawing.Rectangle.Empty;
                this._rightArrowRect = System.Drawing.Rectangle.Empty;
                return;
            }
            if (!this.IsRightToLeftLayout)
            {
                if (this._vert)
                {
                    this._leftArrowRect = new System.Drawing.Rectangle(this._tabsArea.Left, this._tabsArea.Bottom - this._scrollW * 2 - offset, this._tabsArea.Width, this._scrollW);
                    this._rightArrowRect = new System.Drawing.Rectangle(this._tabsArea.Left, this._tabsArea.Bottom - this._scrollW - offset, this._tabsArea.Width, this._scrollW);
                }
                else
                {
                    this._leftArrowRect = new System.Drawing.Rectangle(this._tabsArea.Right - this._scrollW * 2 - offset, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
                    this._rightArrowRect = new System.Drawing.Rectangle(this._tabsArea.Right - this._scrollW - offset, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
                }
            }
            else if (this._vert)
            {
                this._leftArrowRect = new System.Drawing.Rectangle(this._tabsArea.Left, this._tabsArea.Top + offset, this._tabsArea.Width, this._scrollW);
                this._rightArrowRect = new System.Drawing.Rectangle(this._tabsArea.Left, this._tabsArea.Top + offset + this._scrollW, this._tabsArea.Width, this._scrollW);
            }
            else
            {
                this._leftArrowRect = new System.Drawing.Rectangle(this._tabsArea.Left + offset, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
                this._rightArrowRect = new System.Drawing.Rectangle(this._tabsArea.Left + offset + this._scrollW, this._tabsArea.Top, this._scrollW, this._tabsArea.Height);
            }
            this._leftArrowRect.Inflate(-1, -1);
            this._rightArrowRect.Inflate(-1, -1);
        }
        /// <summary>
        /// Sets every page's Bounds to the control's DisplayRectangle. _updatingLayout is raised
        /// for the loop and lowered after, so it reads nonzero while the bounds change, and as a
        /// counter it allows nesting.
        /// </summary>
        private void UpdatePageBounds()
        {
            this._updatingLayout++;
            System.Drawing.Rectangle bounds = this.DisplayRectangle;
            for (int index = 0; index < this._pages.Count; index++)
            {
                this._pages[index].Bounds = bounds;
            }
            this._updatingLayout--;
        }
        /// <summary>
        /// When two tab rectangles do not overlap, _deadSpace becomes the gap between them along
        /// the strip, whichever of the two comes first. Overlapping rectangles give an empty
        /// _deadSpace. Example, horizontal: first spans X 0–50 and second 60–110, so the gap is X
        /// 50–60, running from first.Top to second.Bottom.
        /// </summary>
        private void ComputeDeadSpace(System.Drawing.Rectangle first, System.Drawing.Rectangle second)
        {
            if (!first.IntersectsWith(second))
            {
                if (this._vert)
                {
                    if (first.Bottom < second.Top)
                    {
                        this._deadSpace = System.Drawing.Rectangle.FromLTRB(first.Left, first.Bottom, second.Right, second.Top);
                        return;
                    }
                    this._deadSpace = System.Drawing.Rectangle.FromLTRB(second.Left, second.Bottom, first.Right, first.Top);
                    return;
                }
                else
                {
                    if (first.Right < second.Left)
                    {
                        this._deadSpace = System.Drawing.Rectangle.FromLTRB(first.Right, first.Top, second.Left, second.Bottom);
                        return;
                    }
                    this._deadSpace = System.Drawing.Rectangle.FromLTRB(second.Right, second.Top, first.Left, first.Bottom);
                    return;
                }
            }
            this._deadSpace = System.Drawing.Rectangle.Empty;
        }
        /// <summary>
        /// Clears the dead space and the hot tab, then requests repaints of the former hot tab
        /// (only when hot tracking is on and it has a rectangle) and of the selected tab. The
        /// Sloping style repaints the whole tabs area instead of one tab rectangle.
        /// </summary>
        private void ResetHotPage()
        {
            this._deadSpace = System.Drawing.Rectangle.Empty;
            if (this._hotPageIdx >= 0 && this._hotPageIdx < this._pages.Count)
            {
                // The index is saved and _hotPageIdx set to -1 before the repaint request, so the
                // repaint draws the tab as not hot.
                int hotIndex = this._hotPageIdx;
                this._hotPageIdx = -1;
                C1.Win.CalviNix.C1DockingTabPage page = this._pages[hotIndex];
                if (page != null && this._hotTrack && !page.TabRectangle.IsEmpty)
                {
                    if (this.TabStyle == C1.Win.CalviNix.TabStyleEnum.Sloping)
                    {
                        this.InvalidateTabsArea();
                    }
                    else
                    {
                        this.Invalidate(page.TabRectangle);
                    }
                }
            }
            if (this._selectedIndex >= 0 && this._selectedIndex < this._pages.Count)
            {
                if (this.TabStyle == C1.Win.CalviNix.TabStyleEnum.Sloping)
                {
                    this.InvalidateTabsArea();
                }
                else
                {
                    this.Invalidate(this._pages[this._selectedIndex].TabRectangle);
                }
            }
        }
        /// <summary>
        /// Returns the index of the first visible page whose tab contains the point. Returns -1
        /// when tabs are hidden or nothing is hit. Lower indices win where rectangles overlap.
        /// </summary>
        internal int HitTestTab(int x, int y)
        {
            if (!this.ShowTabs)
            {
                return -1;
            }
            for (int index = 0; index < this._pages.Count; index++)
            {
                C1.Win.CalviNix.C1DockingTabPage page = this._pages[index];
                if (page.TabVisible && page.TabRectangle.Contains(x, y))
                {
                    return index;
                }
            }
            return -1;
        }
        /// <summary>
        /// Works out floating and docking state again from the parent's type. Does nothing without
        /// a parent.
        /// </summary>
        private void UpdateDockingState()
        {
            if (this.Parent == null)
            {
                return;
            }
            bool wasFloating = this._floating;
            this._floating = this.Parent is FloatingDockForm || this.Parent is FloatingFormBase || this.Parent == null;
            // Only a change in floating state updates the pages' close flags and raises
            // FloatingChanged. Pages can close only when not floating, closing is enabled, and
            // either the close box is in the Default position or the tab is unlocked.
            if (this._floating != wasFloating)
            {
                this._pages.SetPageClosable(!this.Floating && this._canCloseTabs && (this.CloseBox == C1.Win.CalviNix.CloseBoxPositionEnum.Default || !this._locked));
                this.OnFloatingChanged(System.EventArgs.Empty);
            }
            // When the parent is a dock container it becomes _masterDock, and _dockVert is true
            // for Left or Right docking. When it is not, both fields keep their previous values.
            this._docking = this.Parent is C1.Win.CalviNix.CalviNixDock;
            if (this._docking)
            {
                this._masterDock = this.Parent as C1.Win.CalviNix.CalviNixDock;
                this._dockVert = this._masterDock != null && (this._masterDock.Dock == System.Windows.Forms.DockStyle.Left || this._masterDock.Dock == System.Windows.Forms.DockStyle.Right);
            }
            // A docked tab that can auto-hide shows a pin button, pinned when locked and auto-hide
            // when not. Every other case shows no pin.
            if (this._canAutoHide && this._docking)
            {
                this._pages.SetPageStyle(this._locked ? C1.Win.CalviNix.C1DockingTabPage.PinButtonPosition.Pinned : C1.Win.CalviNix.C1DockingTabPage.PinButtonPosition.AutoHide);
                return;
            }
            this._pages.SetPageStyle(C1.Win.CalviNix.C1DockingTabPage.PinButtonPosition.None);
        }
        /// <summary>
        /// Sets up a new tab to hold one page on a floating form. It names the tab, links its
        /// creator, sizes tab and form, marks it as a dummy locked tab, copies appearance and
        /// behaviour settings and UI strings, then adds and selects the page and fills the form
        /// with the tab.
        /// </summary>
        internal void CopySettingsToFloatingTab(C1.Win.CalviNix.C1DockingTab tab, C1.Win.CalviNix.C1DockingTabPage page, System.Windows.Forms.Form form)
        {
            System.Random random = new System.Random();
            // The name is a fixed prefix plus a random number from 0 to 9999.
            tab.Name = "Dummy_" + random.Next(10000).ToString();
            tab.SetCreatorTab(this);
            tab.Size = this.Size;
            form.Size = this.Size;
            // An unlocked tab with saved _oldBounds uses that size instead of its current one for
            // both the tab and the form.
            if (!this._locked && !this._oldBounds.IsEmpty)
            {
                tab.Size = this._oldBounds.Size;
                form.Size = this._oldBounds.Size;
            }
            tab._dummy = true;
            tab._masterDock = this._masterDock;
            // The floating tab is locked, so its own layout uses _vert and applies tab margins in
            // LayoutPageContent.
            tab._locked = true;
            tab.Alignment = this.Alignment;
            tab.AlignTabs = this.AlignTabs;
            tab.Animate = this.Animate;
            tab.BackColor = this.BackColor;
            tab.ForeColor = this.ForeColor;
            tab.Font = this.Font;
            tab.TabAreaBackColor = this.TabAreaBackColor;
            tab.BackgroundImage = this.BackgroundImage;
            tab.BorderStyle = this.BorderStyle;
            tab.ShowCaption = this.ShowCaption;
            tab.ContextMenuStrip = this.ContextMenuStrip;
            tab.CanMoveTabs = this.CanMoveTabs;
            tab.CanCloseTabs = this.CanCloseTabs;
            tab.CloseBox = this.CloseBox;
            tab.ShowTabList = this.ShowTabList;
            tab.CanAutoHide = this.CanAutoHide;
            tab.HotTrack = this.HotTrack;
            tab.ImageList = this.ImageList;
            tab.ItemSize = this.ItemSize;
            tab.Indent = this.Indent;
            tab.MultiLine = this.MultiLine;
            tab.Padding = this.Padding;
            tab.RightToLeft = this.RightToLeft;
            tab.RightToLeftLayout = this.RightToLeftLayout;
            tab.TabSizeMode = this.TabSizeMode;
            tab.SplitterWidth = this.SplitterWidth;
            tab.ShowSingleTab = this.ShowSingleTab;
            tab.ShowToolTips = this.ShowToolTips;
            tab.TabLook = this.TabLook;
            tab.TabLayout = this.TabLayout;
            tab.TabStyle = this.TabStyle;
            // VisualStyleBase is copied only for the Custom style, and before VisualStyle, so the
            // base is in place when the Custom style is applied.
            if (this.VisualStyle == C1.Win.CalviNix.VisualStyle.Custom)
            {
                tab.VisualStyleBase = this.VisualStyleBase;
            }
            tab.VisualStyle = this.VisualStyle;
            tab.TabsCanFocus = this.TabsCanFocus;
            tab.SelectedTabBold = this.SelectedTabBold;
            tab.TabAreaBorder = this.TabAreaBorder;
            tab.TabAreaSpacing = this.TabAreaSpacing;
            tab.TabsSpacing = this.TabsSpacing;
            tab.TextDirection = this.TextDirection;
            tab.UseWaitCursor = this.UseWaitCursor;
            tab.DockPreventModifierKey = this.DockPreventModifierKey;
            tab.TabTextAlignment = this.TabTextAlignment;
            tab.TabsShowFocusCues = this.TabsShowFocusCues;
            // UI strings are copied one by one by index, which assumes the new tab's collection
            // has at least as many entries.
            for (int index = 0; index < this.UIStrings.Count; index++)
            {
                tab.UIStrings.SetValueAt(index, this.UIStrings.GetValueAt(index));
            }
            // The page is added after all settings are copied, so it joins a tab that is already
            // configured. Index 0 selects it because it is the only page. Tooltip and theme are
            // copied last, after the tab sits on the form.
            tab.TabPages.Add(page);
            tab.SelectedIndex = 0;
            form.Controls.Add(tab);
            tab.Dock = System.Windows.Forms.DockStyle.Fill;
            C1.Win.CalviNix.C1DockingTab.EventSupport.CopyToolTip(this, tab);
            tab.CopyThemeFrom(this);
        }
        /// <summary>
        /// Moves a page into a new floating form placed at this control's screen position. The page
        /// is made visible and the settings copy does the rest. The form is returned unshown,
        /// through the tab that was created.
        /// </summary>
        private C1.Win.CalviNix.C1DockingTab FloatPage(C1.Win.CalviNix.C1DockingTabPage page)
        {
            FloatingFormBase form = new FloatingFormBase();
            page.Visible = true;
            form.Location = this.Parent.PointToScreen(this.Location);
            C1.Win.CalviNix.C1DockingTab tab = new C1.Win.CalviNix.C1DockingTab(true);
            this.CopySettingsToFloatingTab(tab, page, form);
            return tab;
        }
        /// <summary>
        /// Classifies how control sits against one side of dock. MasterEdge means control touches
        /// the dock's inner edge on that side, the side facing away from where the dock is docked.
        /// TabEdge means it touches an edge next to another tab or the container's docked side. Not
        /// docking always gives None.
        /// </summary>
        internal static DockRelation ResolveDockRelation(System.Windows.Forms.Control dock, System.Windows.Forms.Control control, bool docking, int offset, System.Windows.Forms.AnchorStyles side)
        {
            // The right and bottom checks allow 2 px of difference, and the left and top checks
            // need exact equality. A zero-width or zero-height client area counts as touching.
            int tolerance = 2;
            DockRelation relation = DockRelation.None;
            if (!docking)
            {
                return relation;
            }
            int edgeOffset = offset;
            System.Windows.Forms.DockStyle dockStyle = dock.Dock;
            switch (side)
            {
                // Example: a dock docked Right with control.Left 0 gives MasterEdge for the left
                // side. A Left- or Fill-docked dock with control.Left equal to the scroll offset
                // gives TabEdge.
                case System.Windows.Forms.AnchorStyles.Left:
                    if (control.Left == 0)
                    {
                        if (dockStyle == System.Windows.Forms.DockStyle.Right)
                        {
                            relation = DockRelation.MasterEdge;
                        }
                        else
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    else if (dockStyle == System.Windows.Forms.DockStyle.Left || dockStyle == System.Windows.Forms.DockStyle.Fill)
                    {
                        if (control.Left == edgeOffset)
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    break;
                case System.Windows.Forms.AnchorStyles.Top:
                    if (control.Top == 0)
                    {
                        if (dockStyle == System.Windows.Forms.DockStyle.Bottom)
                        {
                            relation = DockRelation.MasterEdge;
                        }
                        else
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    else if (dockStyle == System.Windows.Forms.DockStyle.Top || dockStyle == System.Windows.Forms.DockStyle.Fill)
                    {
                        if (control.Top == edgeOffset)
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    break;
                case System.Windows.Forms.AnchorStyles.Right:
                    // Example: dock docked Right with client right 200 and control spanning 0–199:
                    // |199 - 200| = 1 ≤ 2, and the dock is not docked Left, so the result is
                    // TabEdge.
                    if (System.Math.Abs(control.Left + control.Width - dock.ClientRectangle.Right) <= tolerance)
                    {
                        if (dockStyle == System.Windows.Forms.DockStyle.Left)
                        {
                            relation = DockRelation.MasterEdge;
                        }
                        else
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    else if (dockStyle == System.Windows.Forms.DockStyle.Right || dockStyle == System.Windows.Forms.DockStyle.Fill)
                    {
                        if (System.Math.Abs(control.Left + control.Width - (dock.ClientRectangle.Right - edgeOffset)) <= tolerance || dock.ClientRectangle.Width == 0)
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    break;
                case System.Windows.Forms.AnchorStyles.Bottom:
                    if (System.Math.Abs(control.Top + control.Height - dock.ClientRectangle.Bottom) <= tolerance)
                    {
                        if (dockStyle == System.Windows.Forms.DockStyle.Top)
                        {
                            relation = DockRelation.MasterEdge;
                        }
                        else
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    else if (dockStyle == System.Windows.Forms.DockStyle.Bottom || dockStyle == System.Windows.Forms.DockStyle.Fill)
                    {
                        if (System.Math.Abs(control.Top + control.Height - (dock.ClientRectangle.Bottom - edgeOffset)) <= tolerance || dock.ClientRectangle.Height == 0)
                        {
                            relation = DockRelation.TabEdge;
                        }
                    }
                    break;
            }
            return relation;
        }
        /// <summary>
        /// Looks up this tab's relation to its master dock, using the dock's scroll position as the
        /// edge offset. Returns None when there is no master dock.
        /// </summary>
        internal DockRelation GetDockRelation(System.Windows.Forms.AnchorStyles side)
        {
            if (this._masterDock == null)
            {
                return DockRelation.None;
            }
            return C1.Win.CalviNix.C1DockingTab.ResolveDockRelation(this._masterDock, this, this.IsDocking, ((IDesignableContainer)this._masterDock).ScrollPosition, side);
        }
        /// <summary>
        /// Chooses where the splitter for _direction attaches. If this tab's edge on that side is
        /// the master dock's inner edge, the splitter goes on the master dock so the whole dock
        /// resizes. Otherwise, including any other _direction value, GlobalFlag is set and the
        /// splitter goes on this tab.
        /// </summary>
        private void ResizeAdjacentSplitter()
        {
            bool onMaster = false;
            switch (this._direction)
            {
                case System.Windows.Forms.AnchorStyles.Left:
                    onMaster = this.GetDockRelation(System.Windows.Forms.AnchorStyles.Left) == DockRelation.MasterEdge;
                    break;
                case System.Windows.Forms.AnchorStyles.Right:
                    onMaster = this.GetDockRelation(System.Windows.Forms.AnchorStyles.Right) == DockRelation.MasterEdge;
                    break;
                case System.Windows.Forms.AnchorStyles.Top:
                    onMaster = this.GetDockRelation(System.Windows.Forms.AnchorStyles.Top) == DockRelation.MasterEdge;
                    break;
                case System.Windows.Forms.AnchorStyles.Bottom:
                    onMaster = this.GetDockRelation(System.Windows.Forms.AnchorStyles.Bottom) == DockRelation.MasterEdge;
                    break;
            }
            if (onMaster)
            {
                CurrentThreadSplitter.Attach(this._masterDock, this._splitterWidth, this._direction, true);
                return;
            }
            GlobalFlag = true;
            CurrentThreadSplitter.Attach(this, this._splitterWidth, this._direction, true);
        }
        /// <summary>
        /// Recursively adds to tabs every docking tab whose RootTab is this one, excluding itself.
        /// It descends into every child with controls except an MdiClient.
        /// </summary>
        private void CollectAttachedTabs(System.Windows.Forms.Control parent, System.Collections.IList tabs)
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                if (child is C1.Win.CalviNix.C1DockingTab && child != this && ((C1.Win.CalviNix.C1DockingTab)child).RootTab == this)
                {
                    tabs.Add(child);
                }
                if (!(child is System.Windows.Forms.MdiClient) && child.Controls.Count > 0)
                {
                    this.CollectAttachedTabs(child, tabs);
                }
            }
            // For each Form visited, owned FloatingDockForm windows holding exactly one control
            // are also checked, which reaches floating tabs that are not in the parent's control
            // tree.
            if (parent is System.Windows.Forms.Form)
            {
                foreach (System.Windows.Forms.Form ownedForm in ((System.Windows.Forms.Form)parent).OwnedForms)
                {
                    if (ownedForm is FloatingDockForm && ownedForm.Controls.Count == 1)
                    {
                        System.Windows.Forms.Control control = ownedForm.Controls[0];
                        if (control is C1.Win.CalviNix.C1DockingTab && control != this && ((C1.Win.CalviNix.C1DockingTab)control).RootTab == this)
                        {
                            tabs.Add(control);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raises OnSelectedTabChanged only when SelectedTab differs from the cached tab. The cache
        /// is updated before raising, so a handler that calls this again sees no change and raises
        /// nothing.
        /// </summary>
        private void RaiseSelectedTabChangedIfNeeded()
        {
            if (this.SelectedTab != this._lastSelectedTab)
            {
                this._lastSelectedTab = this.SelectedTab;
                this.OnSelectedTabChanged(new System.EventArgs());
            }
        }
    }
}
