/*
 * Builds and drives the drop-down popup for a CalviNixMenu's links, including a recent-links mode
 * that hides rarely used entries. CaptureFocus creates the MenuPopup and calls LayoutItems, while
 * CalculateSize measures it by picking either a wrapping multi-column layout or a single column
 * that scrolls between firstIndex and lastIndex using two private scroll-button links. LayoutItems
 * positions the chosen links and copies visibleLinks into owner.u(), which DrawBar, LinkAt and the
 * keyboard selection code read. Scrolling, the bottom button and a one-shot hover timer change
 * firstIndex, lastIndex or ShowNonRecentLinks and then call RefreshPopup to lay out again.
 * lockDepth guards the layout passes, so a nested LayoutItems call returns cachedSize and DrawBar
 * skips painting meanwhile.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using System.Security;
using System.Collections.Generic;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;
namespace C1.Win.CalviNix
{
    /// <summary>
    /// Holds the scroll window as firstIndex and lastIndex plus the scrollMode and showBottomButton
    /// flags; each sizing pass rebuilds visibleLinks and orderedLinks from owner.CommandLinks
    /// rather than editing them in place.
    /// </summary>
    internal class RecentLinksMenu : CommandBarBase
    {
        /// <summary>
        /// The scroll buttons are wired first, so topButtonLink and bottomButtonLink exist before
        /// any layout. The hover interval is the holder's ShowNonRecentLinksHoverDelay in seconds,
        /// so a delay of 2 gives 2000 ms; without a holder it is 3000 ms. StartHoverTimer sets the
        /// interval again on each use.
        /// </summary>
        public RecentLinksMenu(ICommandBarHost host)
            : base(host)
        {

            InitScrollButtons();
            hoverTimer = new m();
            CalviNixHolder holder = CalviNixHolder.a(host);
            if (holder != null)
            {
                hoverTimer.Interval = holder.ShowNonRecentLinksHoverDelay * 1000;
            }
            else
            {
                hoverTimer.Interval = 3000;
            }
            hoverTimer.Tick += new EventHandler(this.OnHoverTimerTick);
        }
        /// <summary>
        /// Stays null until CaptureFocus creates it and is set back to null in Dismiss; the two
        /// Invalidate helpers below do nothing while it is null.
        /// </summary>
        protected MenuPopup Popup = null;
        /// <summary>
        /// Result of the last multi-column or single-column sizing pass; LayoutItems places links
        /// inside it and returns it unchanged.
        /// </summary>
        private Size cachedSize = Size.Empty;
        /// <summary>
        /// One ColumnInfo per column of the wrapping layout, cleared and rebuilt on each
        /// multi-column sizing pass.
        /// </summary>
        private ArrayList columns = new ArrayList();
        /// <summary>
        /// Links chosen for display, in display order; in single-column scroll mode the top button
        /// is first and, with showBottomButton, the bottom button is last.
        /// </summary>
        private ArrayList visibleLinks = new ArrayList();
        /// <summary>
        /// Clone of owner.CommandLinks taken at sizing time, sorted with percentComparer in
        /// recent-only mode.
        /// </summary>
        private ArrayList orderedLinks = new ArrayList();
        private CalviNixLink topButtonLink;
        private CalviNixLink bottomButtonLink;
        private CalviNix topButtonCommand = new CalviNix();
        private CalviNix bottomButtonCommand = new CalviNix();
        /// <summary>
        /// Inclusive range of link indexes shown in single-column mode; CaptureFocus resets both to
        /// 0 and each sizing pass sets lastIndex again.
        /// </summary>
        private int firstIndex = 0;
        private int lastIndex;
        public MenuPopup PopupMenu
        {
            get { return Popup; }
        }
        public void InvalidatePopup()
        {
            if (Popup != null)
                Popup.Invalidate();
        }
        public void InvalidatePopupRegion(Rectangle rect)
        {
            if (Popup != null)
                Popup.Invalidate(rect, false);
        }
        /// <summary>
        /// Height in pixels of each scroll button; single-column sizing reserves three of these
        /// when deciding whether the next link still fits.
        /// </summary>
        private int scrollButtonHeight = 12;
        private bool scrollMode = false;
        private bool showBottomButton = false;
        private int availableHeight = 0;
        /// <summary>
        /// A value of 100 means no recent filtering; Layout reloads it from the holder.
        /// </summary>
        private int recentThreshold = 100;
        private bool showNonRecentLinks = true;
        private Font layoutFont = null;
        /// <summary>
        /// Set by CalculateSize; when true the single-column path is used even for a wrapping menu,
        /// and LayoutItems follows the same choice.
        /// </summary>
        private bool recentOnly = false;
        /// <summary>
        /// Gap added to a link's width when its shortcut text is shown beside it: twice the
        /// horizontal padding.
        /// </summary>
        private int ShortcutSpacing
        {
            get { return (this.horizontalPadding * 2); }
        }
        /// <summary>
        /// Extra width per column, equal to the bar height.
        /// </summary>
        private int ColumnMargin
        {
            get { return this.barHeight; }
        }
        private IComparer percentComparer = new CommandLinkPercentComparer();
        private IComparer indexComparer = new CommandLinkIndexComparer();
        /// <summary>
        /// Near alignment for left-to-right menus, far alignment for right-to-left ones.
        /// </summary>
        public override StringFormat TextFormat
        {
            get
            {
                if (owner.RightToLeft == RightToLeft.No)
                    return CommandBarBase.NearFormat;
                else
                    return CommandBarBase.FarFormat;
            }
        }
        public override bool Highlighted
        {
            get { return base.Highlighted; }
            set { base.Highlighted = value; }
        }
        /// <summary>
        /// Reads the threshold and ShowNonRecentLinks from the holder on every layout, so changes
        /// made through the holder, such as by the bottom button, apply on the next pass; without a
        /// holder the last values stay.
        /// </summary>
        public override void Layout(Graphics graphics)
        {
            CalviNixHolder holder = CalviNixHolder.a(owner);
            if (holder != null)
            {
                recentThreshold = holder.RecentLinksThreshold;
                // Once the run count passes CalviNixHolder.vz, a threshold of 100 turns off
                // recent-only filtering. Every check here treats a value below 100 as "filtering
                // on".
                if (holder.RecentLinksRunCount > CalviNixHolder.vz)
                {
                    recentThreshold = 100;
                }
                showNonRecentLinks = holder.ShowNonRecentLinks;
            }
            base.Layout(graphics);
        }
        /// <summary>
        /// Redraw and Reset are empty and IsOpen and SetTracking are stubbed, so repainting here
        /// goes through the popup's Invalidate calls.
        /// </summary>
        public override void Redraw()
        {
        }
        public override void Reset()
        {
        }

        public override bool IsOpen
        {
            get { return false; }
        }
        public override bool SetTracking
        {
            set { }
        }
        /// <summary>
        /// In scroll mode, moving down from the second-to-last entry of owner.u(), the last link
        /// when the bottom button ends the list, scrolls one step if links remain after lastIndex
        /// and then selects the link at the new lastIndex; otherwise the base class moves the
        /// selection.
        /// </summary>
        public override void SelectNext()
        {
            if (!this.scrollMode)
                base.SelectNext();
            else
            {
                if (owner.u().IndexOf(CurrentLink) == owner.u().Count - 2 && this.lastIndex < owner.CommandLinks.Count - 1)
                {
                    ScrollTo(this.lastIndex + 1);
                    SelectLink(owner.CommandLinks[this.lastIndex]);
                }
                else
                    base.SelectNext();
            }
        }
        /// <summary>
        /// Mirror of SelectNext: entry 1 of owner.u() is the first link after the top button, so
        /// moving up from it scrolls back one and selects the link at the new firstIndex.
        /// </summary>
        public override void SelectPrevious()
        {
            if (!scrollMode)
                base.SelectPrevious();
            else
            {
                if (owner.u().IndexOf(CurrentLink) == 1 && firstIndex > 0)
                {
                    ScrollTo(firstIndex - 1);
                    SelectLink(owner.CommandLinks[this.firstIndex]);
                }
                else
                    base.SelectPrevious();
            }
        }
        /// <summary>
        /// Positions links inside cachedSize without measuring again, so a sizing method must have
        /// run first. A nonzero lockDepth means another layout or sizing pass is running, and the
        /// cached size is returned untouched.
        /// </summary>
        public Size LayoutItems(Graphics graphics)
        {
            Size size = this.cachedSize;
            if (this.lockDepth > 0)
            {
                return size;
            }
            // Remembers the font used, so CaptureFocus can tell when the owner's font has changed
            // since the last layout.
            this.layoutFont = owner.Font;
            this.owner.ah();
            // Items start at the popup's ItemsOffset, or at the origin before a popup exists.
            Point point = (this.Popup != null) ? this.Popup.ItemsOffset : new Point(0, 0);
            // In left-to-right menus the side caption takes the left strip and items shift right
            // past it; in right-to-left menus it takes the right strip and items keep their start,
            // since their width already excludes the caption.
            if (this.sideCaptionWidth > 0)
            {
                if (this.owner.RightToLeft == RightToLeft.No)
                {
                    ((CalviNixMenu)(this.owner)).SideCaption.a(new Rectangle(point.X, point.Y, this.sideCaptionWidth, size.Height));
                    point.X += this.sideCaptionWidth;
                }
                else
                {
                    ((CalviNixMenu)(this.owner)).SideCaption.a(new Rectangle(point.X + size.Width - this.sideCaptionWidth, point.Y, this.sideCaptionWidth, size.Height));
                }
            }
            if (((CalviNixMenu)(this.Owner)).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !recentOnly)
            {
                // No columns means no multi-column sizing pass has run; returning here leaves
                // lockDepth unchanged.
                if (this.columns.Count == 0)
                {
                    return size;
                }
                this.lockDepth++;
                int rowInColumn = 0;
                int columnIndex = 0;
                int top = point.Y;
                ColumnInfo column = (ColumnInfo)this.columns[columnIndex];
                // A single column stretches to the full width minus the caption, so it can fill a
                // wider menu Width; with several columns each uses its own measured width.
                int width = ((this.columns.Count == 1) ? (size.Width - this.sideCaptionWidth) : column.Width);
                for (int i = 0; i < this.orderedLinks.Count; i++)
                {
                    CalviNixLink calviNixLink = (CalviNixLink)this.orderedLinks[i];
                    if (CalviNixLink.a(calviNixLink))
                    {
                        // MaxItems from sizing decides the wrap: with MaxItems of 15, the
                        // sixteenth shown link starts the next column back at the top, moved right
                        // by the previous column's width.
                        if (rowInColumn >= column.MaxItems)
                        {
                            point.X += column.Width;
                            point.Y = top;
                            rowInColumn = 0;
                            columnIndex++;
                            column = (ColumnInfo)this.columns[columnIndex];
                            width = column.Width;
                        }
                        calviNixLink.a(point.X, point.Y);
                        calviNixLink.c(width, calviNixLink.Bounds.Height);
                        point.Y += calviNixLink.Bounds.Height;
                        rowInColumn++;
                    }
                    else if (calviNixLink != null)
                    {
                        calviNixLink.b(Rectangle.Empty);
                        calviNixLink.h(this.owner);
                        calviNixLink.a(calviNixLink.Bounds);
                    }
                }
            }
            else
            {
                lockDepth++;
                // In scroll mode visibleLinks[0] is the top button and, with showBottomButton, the
                // last entry is the bottom button; both are placed separately at
                // scrollButtonHeight, so the loop covers only the links between them.
                if (scrollMode)
                {
                    this.topButtonLink.a(point.X, point.Y);
                    this.topButtonLink.c(size.Width - this.sideCaptionWidth, scrollButtonHeight);
                    point.Y += scrollButtonHeight;
                }
                for (int i = this.scrollMode ? 1 : 0, j = this.showBottomButton ? this.visibleLinks.Count - 1 : this.visibleLinks.Count; i < j; i++)
                {
                    CalviNixLink calviNixLink = (CalviNixLink)this.visibleLinks[i];
                    calviNixLink.a(point.X, point.Y);
                    calviNixLink.c(size.Width - this.sideCaptionWidth, calviNixLink.Bounds.Height);
                    point.Y += calviNixLink.Bounds.Height;
                }
                if (this.showBottomButton)
                {
                    this.bottomButtonLink.a(point.X, point.Y);
                    this.bottomButtonLink.c(size.Width - this.sideCaptionWidth, scrollButtonHeight);
                    point.Y += scrollButtonHeight;
                }
            }
            // owner.u() is rebuilt from visibleLinks only when owner.u().a(visibleLinks) is false;
            // then both scroll-button commands run StateQuery, whose handlers below set Enabled
            // from firstIndex and lastIndex, and each link in owner.u() gets h and a with its
            // bounds.
            if (!this.owner.u().a(this.visibleLinks))
            {
                this.owner.u().c();
                this.owner.u().AddRange(this.visibleLinks);
                this.topButtonLink.Command.StateQuery();
                this.bottomButtonLink.Command.StateQuery();
                for (int i = 0; i < this.owner.u().Count; i++)
                {
                    CalviNixLink calviNixLink = this.owner.u().a(i);
                    calviNixLink.h(this.owner);
                    calviNixLink.a(calviNixLink.Bounds);
                }
            }
            lockDepth--;
            return size;
        }
        /// <summary>
        /// Measures against the holder's ScreenRect, or without a holder against the working area
        /// of the screen at point (0,0).
        /// </summary>
        public Size CalculateSize(Graphics graphics, bool fitBeside, Rectangle anchor)
        {
            owner.ah();
            Layout(graphics);
            Rectangle workingArea = Screen.GetWorkingArea(Point.Empty);
            CalviNixHolder holder = CalviNixHolder.a(this.owner);
            if (holder != null)
            {
                workingArea = holder.ScreenRect;
            }
            // With fitBeside the popup opens above or below anchor, so the height is the larger
            // gap: for a working area from 0 to 1000 and an anchor spanning 600 to 620, above is
            // 600 and below is 380, so 600 is used.
            if (fitBeside)
            {
                if ((anchor.Top - workingArea.Top) > (workingArea.Bottom - anchor.Bottom))
                {
                    workingArea.Height = anchor.Top - workingArea.Top;
                }
                else
                {
                    workingArea.Height = workingArea.Bottom - anchor.Bottom;
                }
            }
            availableHeight = workingArea.Height;
            Size size = Size.Empty;
            // Recent-only mode needs all four: owner.ai() false, a threshold below 100, owner.am()
            // true and non-recent links not yet shown. It forces the single-column path even when
            // LargeMenuDisplay is Wrap.
            recentOnly = !owner.ai() && recentThreshold < 100 && owner.am() && !this.showNonRecentLinks;
            if (((CalviNixMenu)(this.Owner)).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !recentOnly)
            {
                size = this.CalculateMultiColumnSize(graphics, workingArea.Height);
            }
            else
            {
                size = this.CalculateSingleColumnSize(graphics, workingArea.Height);
            }
            return size;
        }
        /// <summary>
        /// Records a column and returns its padded width, the widest item plus ColumnMargin minus
        /// horizontalPadding, so a 120-pixel item with barHeight 22 and padding 4 gives 138.
        /// </summary>
        private int AddColumn(int width, int itemCount)
        {
            ColumnInfo column = new ColumnInfo();
            width += ColumnMargin - this.horizontalPadding;
            column.Width = width;
            column.MaxItems = itemCount;
            columns.Add(column);
            return width;
        }





        /// <summary>
        /// Spreads links over as few balanced columns as the height allows. No scrolling happens
        /// here, so the scroll flags are cleared and the range covers every link.
        /// </summary>
        private Size CalculateMultiColumnSize(Graphics graphics, int maxHeight)
        {
            lockDepth++;
            Size size = Size.Empty;
            this.columns.Clear();
            firstIndex = 0;
            int count = this.owner.CommandLinks.Count;
            lastIndex = count - 1;
            this.scrollMode = false;
            this.showBottomButton = false;
            // One bar height is held back. For maxHeight 400 and barHeight 20, maxRows is 19; 30
            // links then need 2 columns, and maxRows drops to ceil(30 / 2) = 15, giving two
            // columns of 15 rather than 19 and 11.
            int maxRows = maxHeight / this.barHeight - 1;
            int columnCount = (int)Math.Ceiling((double)(count * 1.0) / (double)(maxRows));
            maxRows = Math.Min(maxRows, (int)Math.Ceiling((double)(count * 1.0) / (double)(columnCount)));
            int rowCount = 0;
            columnCount = 0;
            int columnWidth = 0;
            int columnHeight = 0;
            this.visibleLinks.Clear();
            this.orderedLinks.Clear();
            this.orderedLinks = (ArrayList)this.owner.CommandLinks.Clone();
            bool firstItem = true;
            for (int i = 0; i < count; i++)
            {
                CalviNixLink calviNixLink = (CalviNixLink)this.orderedLinks[i];
                if (CalviNixLink.a(calviNixLink))
                {
                    Size itemSize = calviNixLink.a(graphics, this.owner);
                    // A new column starts when the item would overflow the height, when the row
                    // limit is reached, or when the link sets NewColumn, except for the first
                    // shown item, which would otherwise leave an empty column before it.
                    if (columnHeight + itemSize.Height > maxHeight || rowCount >= maxRows || (calviNixLink.NewColumn && !firstItem))
                    {
                        size.Width += AddColumn(columnWidth, rowCount);
                        size.Height = Math.Max(columnHeight, size.Height);
                        columnWidth = 0;
                        columnHeight = 0;
                        rowCount = 0;
                        columnCount++;
                    }
                    firstItem = false;
                    columnHeight += itemSize.Height;
                    calviNixLink.c(itemSize.Width, itemSize.Height);
                    this.visibleLinks.Add(calviNixLink);
                    int itemWidth = itemSize.Width;
                    // Shortcut text is added to the column width only, so each column is wide
                    // enough for its widest label plus shortcut.
                    if (calviNixLink.Command.Shortcut != Shortcut.None && calviNixLink.Command.ShowShortcut)
                    {
                        itemWidth += this.MeasureText(ShortcutText2.FormatShortcut(calviNixLink.Command), graphics).Width + this.ShortcutSpacing;
                    }
                    rowCount++;
                    columnWidth = Math.Max(columnWidth, itemWidth);
                }
            }
            // Closes the last column, which the loop does not close itself.
            size.Width += AddColumn(columnWidth, rowCount);
            size.Height = Math.Max(columnHeight, size.Height);
            CalviNixMenu calviNixMenu = (CalviNixMenu)this.owner;
            int menuWidth = calviNixMenu.Width;
            // The menu's Width acts as a minimum only for a single column; multi-column popups
            // keep their measured width.
            if (menuWidth > 0 && size.Width < menuWidth && this.columns.Count == 1)
            {
                size.Width = menuWidth;
            }
            // The side caption adds its own Width, or when that is zero the ImageBarWidth, or the
            // bar height if neither is set; sideCaptionWidth is kept for LayoutItems and DrawBar.
            this.sideCaptionWidth = 0;
            if (!calviNixMenu.SideCaption.g())
            {
                int defaultCaptionWidth = this.BarHeight;
                int imageBarWidth = calviNixMenu.ImageBarWidth;
                if (imageBarWidth > 0)
                {
                    defaultCaptionWidth = imageBarWidth;
                }
                int captionWidth = ((calviNixMenu.SideCaption.Width > 0) ? calviNixMenu.SideCaption.Width : defaultCaptionWidth);
                size.Width += captionWidth;
                this.sideCaptionWidth = captionWidth;
            }
            this.cachedSize = size;
            this.lockDepth--;
            return size;
        }

        /// <summary>
        /// Fills one column from firstIndex until the height runs out, or in recent-only mode until
        /// the first link below the threshold, and records where it stopped in lastIndex.
        /// </summary>
        private Size CalculateSingleColumnSize(Graphics graphics, int maxHeight)
        {
            lockDepth++;
            Size size = Size.Empty;
            // lastIndex starts at the end so IsInVisibleRange admits every link from firstIndex
            // on; the overflow and recent-only breaks pull it back.
            lastIndex = this.owner.CommandLinks.Count - 1;
            this.visibleLinks.Clear();
            this.orderedLinks.Clear();
            this.orderedLinks = (ArrayList)this.owner.CommandLinks.Clone();
            if (recentOnly)
            {
                this.orderedLinks.Sort(this.percentComparer);
            }
            for (int i = 0; i < this.orderedLinks.Count; i++)
            {
                CalviNixLink calviNixLink = (CalviNixLink)this.orderedLinks[i];
                if (CalviNixLink.a(calviNixLink))
                {
                    Size itemSize = calviNixLink.a(graphics, this.owner);
                    if (IsInVisibleRange(i))
                    {

                        // Three scroll-button heights stay reserved. With firstIndex 0, maxHeight
                        // 300 and 20-pixel links, thirteen links reach 260; the fourteenth would
                        // need 260 + 20 + 36 = 316, so lastIndex becomes 12 and both scroll
                        // buttons are added.
                        if (size.Height + itemSize.Height + scrollButtonHeight * 3 > maxHeight)
                        {
                            this.lastIndex = i - 1;
                            scrollMode = true;
                            showBottomButton = true;
                            break;
                        }
                        else
                        {
                            // The first link is kept even when it is below the threshold.
                            if (!recentOnly || calviNixLink.Percent >= recentThreshold || visibleLinks.Count == 0)
                            {
                                calviNixLink.c(itemSize.Width, itemSize.Height);
                                this.visibleLinks.Add(calviNixLink);

                                size.Height += itemSize.Height;
                            }
                            else
                            {
                                // The first link below the threshold ends the list: the bottom
                                // button is shown without scroll mode, and clicking it reveals the
                                // remaining links instead of scrolling.
                                firstIndex = 0;
                                lastIndex = i - 1;
                                showBottomButton = true;
                                break;
                            }
                        }
                    }
                    // Width counts every shown link the loop reaches, including those before
                    // firstIndex, so links scrolled off the top still set the popup width.
                    int itemWidth = itemSize.Width;
                    if (calviNixLink.Command.Shortcut != Shortcut.None && calviNixLink.Command.ShowShortcut)
                    {
                        itemWidth += this.MeasureText(ShortcutText2.FormatShortcut(calviNixLink.Command), graphics).Width + this.ShortcutSpacing;
                    }
                    size.Width = Math.Max(size.Width, itemWidth);

                }
            }
            // After filtering in percentComparer order, the kept links are re-sorted with
            // indexComparer for display.
            if (recentOnly)
            {
                this.visibleLinks.Sort(this.indexComparer);
            }
            // Buttons are added only when some link lies outside the range; if all fit, both flags
            // are cleared so the next layout places no buttons.
            if ((this.firstIndex > 0) || (lastIndex < owner.CommandLinks.Count - 1))
            {
                if (scrollMode)
                {
                    this.visibleLinks.Insert(0, this.topButtonLink);
                    size.Height += scrollButtonHeight;
                }
                if (showBottomButton)
                {
                    this.visibleLinks.Add(this.bottomButtonLink);
                    size.Height += scrollButtonHeight;
                }
            }
            else
            {
                scrollMode = showBottomButton = false;
            }
            // Same padding as AddColumn; the menu's Width is then applied as a minimum.
            size.Width += ColumnMargin - this.horizontalPadding;
            CalviNixMenu calviNixMenu = (CalviNixMenu)this.owner;
            int menuWidth = calviNixMenu.Width;
            if (menuWidth > 0 && size.Width < menuWidth)
            {
                size.Width = menuWidth;
            }
            this.sideCaptionWidth = 0;
            if (!calviNixMenu.SideCaption.g())
            {
                int defaultCaptionWidth = this.BarHeight;
                int imageBarWidth = calviNixMenu.ImageBarWidth;
                if (imageBarWidth > 0)
                {
                    defaultCaptionWidth = imageBarWidth;
                }
                int captionWidth = ((calviNixMenu.SideCaption.Width > 0) ? calviNixMenu.SideCaption.Width : defaultCaptionWidth);
                size.Width += captionWidth;
                this.sideCaptionWidth = captionWidth;
            }
            this.cachedSize = size;
            lockDepth--;
            return size;
        }

        /// <summary>
        /// Width is the padded width from AddColumn; MaxItems is how many shown links LayoutItems
        /// places in the column before wrapping.
        /// </summary>
        internal class ColumnInfo
        {
            public int Width;
            public int MaxItems;
        }
        private bool IsInVisibleRange(int index)
        {
            return (index >= this.firstIndex && index <= this.lastIndex);
        }
        /// <summary>
        /// Saves navigating, sets it for the duration and restores it at the end. Scroll state is
        /// reset on every call, but the popup is created and laid out only when none is open yet.
        /// Activating the owning form, or its MDI parent for an MDI child, is skipped when the form
        /// is minimized.
        /// </summary>
        public override void CaptureFocus(ICommandBarHost host, CalviNixLink link)
        {
            bool isPopupShown = this.navigating;
            this.navigating = true;
            base.CaptureFocus(host, link);
            if (host != null)
            {
                if (host.r() != null)
                {
                    host.r().Capture = false;
                }
            }
            ((CalviNixMenu)(this.owner)).a(link);
            ComponentRegistry.a().a(this.owner);
            StartHoverTimer(host, link);
            this.firstIndex = 0;
            this.lastIndex = 0;
            this.scrollMode = false;
            this.showBottomButton = false;
            if (this.Popup == null)
            {
                this.Owner.CommandLinks.e();
                // When owner.ai() is true the popup comes from CalviNix.BarDesignerHelper, if one
                // is set; otherwise a MenuPopup is created directly.
                if (this.owner.ai())
                {
                    if (CalviNix.BarDesignerHelper != null)
                    {
                        this.Popup = CalviNix.BarDesignerHelper.a(this, link, Point.Empty);
                    }
                }
                else
                {
                    this.Popup = new MenuPopup(this, link, Point.Empty);
                }
                // A screen graphics context from Graphics.FromHwnd(IntPtr.Zero) serves for
                // measuring text before the popup window exists; it is disposed right after
                // layout.
                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                this.Owner.u().a();
                // CommandLinks.a(false) runs before layout only on the first popup or when the
                // owner's font differs from the one LayoutItems last used.
                if (this.layoutFont == null || !this.layoutFont.Equals(this.Owner.Font))
                {
                    this.Owner.CommandLinks.a(false);
                }
                this.LayoutItems(graphics);
                graphics.Dispose();
                this.Popup.Show();
                if (this.owner.z() != null)
                {
                    if (this.owner.z().WindowState != FormWindowState.Minimized)
                    {
                        if (this.owner.z().IsMdiChild && this.owner.z().MdiParent != null)
                        {
                            this.owner.z().MdiParent.Activate();
                        }
                        else
                        {
                            this.owner.z().Activate();
                        }
                    }
                }
            }
            this.SuppressHover();
            navigating = isPopupShown;
        }

        /// <summary>
        /// Returns at once when called from a thread other than the popup's, leaving the popup
        /// open.
        /// </summary>
        public override void Dismiss(bool flag)
        {
            if (Popup != null && Popup.InvokeRequired)
            {
                return;
            }
            CommandBarBase.StopHover();
            ComponentRegistry.a().e();
            if (this.Popup != null)
            {
                // The controls are copied into a new list first because clearing Parent removes
                // each from Popup.Controls during the loop; they are no longer children of the
                // popup when it closes.
                foreach (Control control in new ArrayList(this.Popup.Controls))
                {
                    control.Parent = null;
                }
                this.Popup.Close();
            }
            // owner.u() is cleared and Popup set to null, so the next CaptureFocus builds a fresh
            // popup and layout.
            this.Owner.u().c();
            this.Popup = null;
            if (this.owner.z() != null && this.owner.z().IsMdiChild)
            {                
                Form activeMdiChild = this.owner.z().MdiParent.ActiveMdiChild;
                this.owner.z().Activate();
            }
            ((CalviNixMenu)(this.owner)).a(null);
            this.currentLink = null;

            base.Dismiss(flag);
        }

        /// <summary>
        /// Skips painting during layout. Each drawn link is set Pressed if it is the current link,
        /// else Normal, and Dragged replaces that when MovedLink is set; links outside the clip
        /// rectangle are not touched.
        /// </summary>
        public override void DrawBar(PaintEventArgs e)
        {
            if (this.lockDepth > 0)
            {
                return;
            }
            if (this.sideCaptionWidth > 0)
            {
                ((CalviNixMenu)(this.owner)).SideCaption.a(e.Graphics);
            }
            foreach (CalviNixLink calviNixLink in this.owner.u())
            {
                if (calviNixLink != null && calviNixLink.Command.Visible && e.ClipRectangle.IntersectsWith(calviNixLink.Bounds))
                {
                    calviNixLink.a((calviNixLink == this.CurrentLink) ? ItemStateEnum.Pressed : ItemStateEnum.Normal);
                    if (calviNixLink.MovedLink)
                    {
                        calviNixLink.a(ItemStateEnum.Dragged);
                    }
                    this.DrawLink(calviNixLink, e.Graphics);
                }
            }
        }
        /// <summary>
        /// Ignores moves while the cursor has not actually moved or HasSelectedFocus is set.
        /// Otherwise it selects the enabled link under the mouse and starts hover tracking, or
        /// clears the selection, and updates the tooltip in both cases.
        /// </summary>
        public override void ProcessMouseMove(MouseEventArgs e)
        {
            if (!CommandBarBase.HasCursorMoved())
            {
                return;
            }
            if (this.HasSelectedFocus)
            {
                return;
            }
            if ((this.owner.aa() == null || !this.owner.aa().ContainsFocus) && ComponentRegistry.a().i())
            {
                return;
            }
            CalviNixLink calviNixLink = this.LinkAt(e.X, e.Y);
            if (calviNixLink != null && calviNixLink.Enabled)
            {
                this.SelectLink(calviNixLink);
                CommandBarBase.StartHover(this, this.currentLink);
            }
            else
            {
                base.SelectLink(null);
            }
            base.ShowToolTip(calviNixLink, false);
        }
        /// <summary>
        /// The scroll buttons return after the base click handling, so at.c is reached only for
        /// menu links, and only when owner.ai() is true.
        /// </summary>
        public override void HandleLinkClick(CalviNixLink link, int x, int y)
        {
            base.HandleLinkClick(link, x, y);
            if (link == this.topButtonLink || link == this.bottomButtonLink)
            {
                return;
            }
            if (owner.ai())
            {
                at.c(link);
            }
        }
        /// <summary>
        /// Converts screen coordinates through owner.ab(); without it every point maps to
        /// Point.Empty.
        /// </summary>
        public override Point MapPoint(int x, int y)
        {
            if (this.owner.ab() != null)
            {
                return this.owner.ab().PointToClient(new Point(x, y));
            }
            return Point.Empty;
        }
        public override Rectangle ClientBounds
        {
            get { return this.owner.ab().Bounds; }
        }
        /// <summary>
        /// Hit-tests in owner.u() order, skipping links whose command is hidden; the first match
        /// wins.
        /// </summary>
        public override CalviNixLink LinkAt(int x, int y)
        {
            foreach (CalviNixLink calviNixLink in this.owner.u())
            {
                if (calviNixLink.Command.Visible)
                {
                    if (calviNixLink.Bounds.Contains(x, y))
                    {
                        return calviNixLink;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The last argument is true only for the bottom button.
        /// </summary>
        public override void DrawLink(CalviNixLink link, Graphics graphics)
        {
            link.a(graphics, this.owner, link == this.bottomButtonLink);
        }
        /// <summary>
        /// Recomputes popup size and layout after the scroll range or filter changes, then
        /// repaints. Open submenus are closed first, and exceptions from any step are caught and
        /// ignored.
        /// </summary>
        public void RefreshPopup()
        {
            try
            {
                this.CloseSubmenus();
                this.Popup.CalcPopupSize();
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    this.LayoutItems(graphics);
                }
                this.InvalidatePopup();
            }
            catch
            {
            }
        }
        /// <summary>
        /// The two scroll buttons are private commands wrapped in links; they reach the display
        /// only when single-column sizing inserts them into visibleLinks.
        /// </summary>
        private void InitScrollButtons()
        {
            this.topButtonCommand.Click += new ClickEventHandler(this.OnTopButtonClick);
            this.topButtonCommand.CommandStateQuery += new CommandStateQueryEventHandler(this.OnTopButtonStateQuery);
            this.bottomButtonCommand.Click += new ClickEventHandler(this.OnBottomButtonClick);
            this.bottomButtonCommand.CommandStateQuery += new CommandStateQueryEventHandler(this.OnBottomButtonStateQuery);
            this.topButtonLink = new CalviNixLink(this.topButtonCommand);
            this.bottomButtonLink = new CalviNixLink(this.bottomButtonCommand);
            this.topButtonCommand.ServiceFlag = NativeMethods.b;
            this.bottomButtonCommand.ServiceFlag = NativeMethods.b;
        }
        private void OnTopButtonClick(object sender, ClickEventArgs e)
        {
            this.ScrollTo(this.firstIndex - 1);
        }
        /// <summary>
        /// In scroll mode the bottom button scrolls one link down. Otherwise it sets
        /// ShowNonRecentLinks on the holder and relays out, so recentOnly is false on the next
        /// sizing pass.
        /// </summary>
        private void OnBottomButtonClick(object sender, ClickEventArgs e)
        {
            if (this.scrollMode)
            {
                this.ScrollTo(this.lastIndex + 1);
                return;
            }
            CalviNixHolder.a(this.owner).ShowNonRecentLinks = true;
            this.owner.CommandLinks.a(false);
            this.RefreshPopup();
        }
        /// <summary>
        /// Moves the window just far enough to include index: for firstIndex 0 and lastIndex 12,
        /// ScrollTo(13) makes firstIndex 1, while an index already in range returns without
        /// refreshing. Only firstIndex changes here.
        /// </summary>
        private void ScrollTo(int index)
        {
            if (index < this.firstIndex)
            {
                this.firstIndex = index;
            }
            else
            {
                if (index <= this.lastIndex)
                {
                    return;
                }
                this.firstIndex += index - this.lastIndex;
            }
            this.RefreshPopup();
        }
        /// <summary>
        /// Scrolls several links at once, clamped to the list: from firstIndex 5 a step of 3 on the
        /// top button goes to 2; with lastIndex 12, step 3 and 14 links the other side targets 13,
        /// moving firstIndex by one. Outside scroll mode a non-top link reveals non-recent links as
        /// the bottom button does.
        /// </summary>
        public void ScrollByStep(CalviNixLink link, int step)
        {
            if (link == this.topButtonLink)
            {
                this.ScrollTo(Math.Max(this.firstIndex - step, 0));
                return;
            }
            if (this.scrollMode)
            {
                this.ScrollTo(Math.Min(this.lastIndex + step, this.owner.CommandLinks.Count - 1));
                return;
            }
            CalviNixHolder.a(this.owner).ShowNonRecentLinks = true;
            this.owner.CommandLinks.a(false);
            this.RefreshPopup();
        }
        /// <summary>
        /// The top button is enabled only when links lie above firstIndex; the bottom one only
        /// while lastIndex is before the last link.
        /// </summary>
        private void OnTopButtonStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            e.Enabled = (this.firstIndex > 0);
        }
        private void OnBottomButtonStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            e.Enabled = (this.lastIndex < this.owner.CommandLinks.Count - 1);
        }
        /// <summary>
        /// Cancels any earlier hover first. A delay of zero or less, or no holder, falls back to
        /// 3000 ms; the timer starts only when both host and link are given.
        /// </summary>
        private void StartHoverTimer(ICommandBarHost host, CalviNixLink link)
        {
            this.StopHoverTimer();
            CalviNixHolder holder = CalviNixHolder.a(host);
            if (holder != null && holder.ShowNonRecentLinksHoverDelay > 0)
            {
                hoverTimer.Interval = holder.ShowNonRecentLinksHoverDelay * 1000;
            }
            else
            {
                hoverTimer.Interval = 3000;
            }
            if (host != null && link != null)
            {
                this.hoverLink = link;
                this.hoverHost = host;
                hoverTimer.Start();
            }
        }
        private void StopHoverTimer()
        {
            hoverTimer.Stop();
            this.hoverLink = null;
            this.hoverHost = null;
        }
        /// <summary>
        /// One-shot: the timer stops on the first tick. Only when filtering is on and the mouse is
        /// still over the link that started the wait are non-recent links turned on and the popup
        /// rebuilt; errors are ignored, and the hover fields are cleared either way.
        /// </summary>
        private void OnHoverTimerTick(object sender, EventArgs e)
        {
            hoverTimer.Stop();
            try
            {
                if (this.recentThreshold < 100 && this.hoverLink != null && this.hoverHost != null)
                {
                    if (this.hoverHost.ad().LinkAtPoint(Control.MousePosition) == this.hoverLink)
                    {
                        if (this.hoverLink.Command.Owner != null)
                        {
                            this.hoverLink.Command.Owner.ShowNonRecentLinks = true;
                        }                        
                        this.hoverHost.CommandLinks.a(false);
                        this.RefreshPopup();
                    }
                }
            }
            catch
            {
            }
            this.hoverLink = null;
            this.hoverHost = null;
        }
        private m hoverTimer;
        private CalviNixLink hoverLink;
        private ICommandBarHost hoverHost;
        /// <summary>
        /// Width of the side caption strip from the last sizing pass; 0 when no caption is shown,
        /// which also keeps DrawBar from painting it.
        /// </summary>
        private int sideCaptionWidth = 0;
    }
}
