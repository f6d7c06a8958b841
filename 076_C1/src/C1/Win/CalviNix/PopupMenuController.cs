/*
 * Measures, arranges and paints a vertical popup menu for a CalviNixMenu bar, either wrapped into
 * several columns or as one scrolling column with scroll-up and scroll-down links.
 * SaveFocusedControl opens the popup, and the popup window's sizing leads through MeasurePopup to
 * MeasureWrapped or MeasureScrolling. Those fill shownLinks, columns and the firstIndex..lastIndex
 * window that ArrangeLinks then positions, and RestoreFocus tears it all down. When the holder's
 * recent-links settings apply, only recently used links are listed, and the scroll-down link, or
 * hovering on a link for a delay, switches to showing all of them. A lockCount counter marks
 * layout in progress so painting and nested arranging are skipped meanwhile.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Popup controller for CalviNixMenu bars; several members cast ownerBar to CalviNixMenu, so
    /// the owning bar must be one.
    /// </summary>
    internal class PopupMenuController : CommandBarController
    {
        #region Declarations/Constructor

        public MenuPopup Popup
        {
            get { return PopupWindow; }
        }

        /// <summary>
        /// The menu window shown by SaveFocusedControl; it is null while the popup is closed and is
        /// disposed and cleared by RestoreFocus.
        /// </summary>
        protected MenuPopup PopupWindow = null;

        /// <summary>
        /// Size computed by the last MeasureWrapped or MeasureScrolling, side caption width
        /// included; ArrangeLinks returns it as is.
        /// </summary>
        private Size popupSize = Size.Empty;
        /// <summary>
        /// ColumnInfo entries from MeasureWrapped, one per column from left to right, which
        /// ArrangeLinks walks in the same order.
        /// </summary>
        private ArrayList columns = new ArrayList();
        /// <summary>
        /// Links that made it into the current layout, with the scroll links at the ends in
        /// scrolling mode; ArrangeLinks copies it into VisibleLinks.
        /// </summary>
        private ArrayList shownLinks = new ArrayList();
        /// <summary>
        /// Copy of CommandLinks in layout order, sorted by groupComparer when non-recent links are
        /// hidden.
        /// </summary>
        private ArrayList orderedLinks = new ArrayList();
        private int availableHeight;

        private CalviNixLink scrollUpLink = null;
        private CalviNixLink scrollDownLink = null;
        private CalviNix scrollUpCommand = new CalviNix();
        private CalviNix scrollDownCommand = new CalviNix();

        /// <summary>
        /// Inclusive range of CommandLinks indexes that MeasureScrolling may place, moved by
        /// ScrollTo.
        /// </summary>
        private int firstIndex = 0;
        private int lastIndex = 0;
        private int scrollButtonHeight = 12;
        private bool scrollUpVisible = false;
        private bool scrollDownVisible = false;

        /// <summary>
        /// A value of 100 turns recent-only display off, since hideNonRecent requires a threshold
        /// below 100.
        /// </summary>
        private int recentThreshold = 100;
        private Font layoutFont = null;

        /// <summary>
        /// True when only recent links are listed; this also forces the scrolling layout even in
        /// Wrap mode.
        /// </summary>
        private bool hideNonRecent = false;
        /// <summary>
        /// Copied from the holder's LayoutEnabled, so setting that flag to true makes the next
        /// measurement list every link.
        /// </summary>
        private bool allLinksShown = true;
        private IComparer groupComparer = new LinkGroupComparer();
        private IComparer indexComparer = new LinkIndexComparer();
        private GuardedTimer hoverTimer = null;
        private CalviNixLink hoverLink = null;
        private IBarHost hoverBar = null;
        private int sideCaptionWidth = 0;

        /// <summary>
        /// Wires the scroll commands and the hover timer; the holder's hover delay is in seconds
        /// and is turned into milliseconds, with 3000 ms when the bar has no holder.
        /// </summary>
        public PopupMenuController(IBarHost bar)
            : base(bar)
        {
            InitScrollCommands();
            hoverTimer = new GuardedTimer();
            CalviNixHolder hld = CalviNixHolder.GetHolderFor(bar);
            if (hld != null)
                hoverTimer.Interval = hld.ShowNonRecentLinksHoverDelay * 1000;
            else
                hoverTimer.Interval = 3000;

            hoverTimer.Tick += new EventHandler(OnNonRecentTimerTick);
        }

        #endregion

        #region Virtual Atributes

        /// <summary>
        /// Menu text is always drawn left aligned.
        /// </summary>
        public override StringFormat TextFormat
        {
            get
            {
                return CommandBarController.LeftFormat;
            }
        }

        public override bool CustMode
        {
            get
            {
                return base.CustMode;
            }
            set
            {
                base.CustMode = value;
            }
        }
        #endregion

        #region BarPopup Implementation
        /// <summary>
        /// Reads the recent-link settings from the holder before the base metrics; once the
        /// holder's RecentLinksRunCount exceeds CalviNixHolder.suspendCount, the threshold is
        /// forced to 100 so every link is shown.
        /// </summary>
        public override void LayoutMetrics(Graphics g)
        {
            CalviNixHolder hld = CalviNixHolder.GetHolderFor(this.ownerBar);
            if (hld != null)
            {
                recentThreshold = hld.RecentLinksThreshold;
                if (hld.RecentLinksRunCount > CalviNixHolder.suspendCount)
                    recentThreshold = 100;
				        allLinksShown = hld.LayoutEnabled;
            }
            base.LayoutMetrics(g);
        }

        public override void ResetState()
        {
        }

        public override void Deactivate()
        {
        }

        /// <summary>
        /// The popup is always vertical; setting is ignored.
        /// </summary>
        public override bool Horizontal
        {
            get { return false; }
            set {}
        }
		
        /// <summary>
        /// Only the overflow case of MeasureScrolling sets scrollUpVisible, so without it keyboard
        /// moves fall back to the base behaviour.
        /// </summary>
        public override void MovePrevious()
        {
            if (!scrollUpVisible)
            {
                base.MovePrevious();
                return;
            }
            // With scroll links present, Count - 2 in VisibleLinks is the last real link before
            // the scroll-down entry; when it is selected and CommandLinks continue past lastIndex,
            // the window shifts by one and the link at the new lastIndex is selected.
            if (ownerBar.VisibleLinks.IndexOf(SelectedLink) == (ownerBar.VisibleLinks.Count - 2) && lastIndex < (ownerBar.CommandLinks.Count - 1))
            {
                ScrollTo(lastIndex + 1);
                this.SetSelectedLink(ownerBar.CommandLinks[lastIndex]);
            }
            else
            {
                base.MovePrevious();
            }
        }

        public override void MoveNext()
        {
            if (!scrollUpVisible)
            {
                base.MoveNext();
                return;
            }
            // Index 1 in VisibleLinks is the first real link after the scroll-up entry; when it is
            // selected and links precede firstIndex, the window shifts back one and the link at
            // the new firstIndex is selected.
            if (ownerBar.VisibleLinks.IndexOf(SelectedLink) == 1 && firstIndex > 0)
            {
                ScrollTo(firstIndex - 1);
                this.SetSelectedLink(ownerBar.CommandLinks[firstIndex]);
            }
            else
            {
                base.MoveNext();
            }
        }
		
        /// <summary>
        /// Positions links using the sizes from the last measurement, starting at the popup's
        /// ItemsOffset or at the origin when no window exists yet.
        /// </summary>
        public Size ArrangeLinks(Graphics g)
        {
            Size sz = popupSize;
            // A layout already in progress keeps its result; the cached size is returned without
            // moving anything.
            if (lockCount > 0)
            {
                return sz;
            }
            layoutFont = this.ownerBar.Font;
            this.ownerBar.CloseMenus();
            Point ptStart = PopupWindow != null ? PopupWindow.ItemsOffset : new Point(0, 0);
            // The side caption takes a strip of the measured height at the left, and links start
            // to its right.
            if (sideCaptionWidth > 0)
            {
                ((CalviNixMenu)(this.ownerBar)).SideCaption.TF(new Rectangle(ptStart.X, ptStart.Y, sideCaptionWidth, popupSize.Height));
                ptStart.X += sideCaptionWidth;
            }

            bool wrap = (((CalviNixMenu)(this.OwnerBar)).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap);

            // Wrapped layout uses the same condition as MeasurePopup, so it matches the columns
            // MeasureWrapped built.
            if (wrap && !hideNonRecent)
            {
                if(columns.Count == 0)
                    return sz;

                lockCount++;
                int col = 0;
                int colidx = 0;
                int starty = ptStart.Y;
                ColumnInfo tl = (ColumnInfo)columns[colidx];
                // With a single column the width is the whole measured width minus the side
                // caption, which includes any widening to the menu's Width; with several columns
                // each column's own width is used.
                int width = (columns.Count == 1) ? (sz.Width - sideCaptionWidth) : tl.Width;
                for (int i = 0; i < orderedLinks.Count; i++)
                {
                    CalviNixLink link = (CalviNixLink)orderedLinks[i];
                    if (CalviNixLink.IsLinkShown(link))
                    {
                        // Once a column has received its LinkCount links, the next link starts the
                        // next column at the top, shifted right by the previous column's width.
                        if (col >= tl.LinkCount)
                        {
                            ptStart.X += tl.Width;
                            ptStart.Y = starty;
                            col = 0;
                            colidx++;
                            tl = (ColumnInfo)columns[colidx];
                            width = tl.Width;
                        }
                        link.SetLocation(ptStart.X, ptStart.Y);
                        link.SetSize(width, link.Bounds.Height);
                        ptStart.Y += link.Bounds.Height;
                        col++;
                    }
                    else if (link != null)
                    {
                        link.SetBounds(Rectangle.Empty);
                        link.AT(this.ownerBar);
                        link.PositionControl(link.Bounds);
                    }
                }
            }
            else
            {
                lockCount++;
                if (scrollUpVisible)
                {
                    scrollUpLink.SetLocation(ptStart.X, ptStart.Y);
                    scrollUpLink.SetSize(sz.Width - sideCaptionWidth, scrollButtonHeight);
                    ptStart.Y += scrollButtonHeight;
                }

                // In shownLinks the scroll-up link sits at index 0 and the scroll-down link last,
                // so the loop skips those ends and places them separately with scrollButtonHeight.
                int slopx = scrollUpVisible ? 1 : 0;
                int elopx = scrollDownVisible ? (shownLinks.Count - 1) : shownLinks.Count;
                for (int i = slopx; i < elopx; i++)
                {
                    CalviNixLink link = (CalviNixLink)shownLinks[i];
                    link.SetLocation(ptStart.X, ptStart.Y);
                    link.SetSize(sz.Width - sideCaptionWidth, link.Bounds.Height);
                    ptStart.Y += link.Bounds.Height;
                }

                if (scrollDownVisible)
                {
                    scrollDownLink.SetLocation(ptStart.X, ptStart.Y);
                    scrollDownLink.SetSize(sz.Width - sideCaptionWidth, scrollButtonHeight);
                    ptStart.Y += scrollButtonHeight;
                }
            }

            // When the N3 check of VisibleLinks against shownLinks fails, VisibleLinks is refilled
            // from shownLinks, both scroll commands re-query their enabled state, and every
            // visible link has its control placed at its bounds.
            if (!this.ownerBar.VisibleLinks.N3(shownLinks))
            {
                this.ownerBar.VisibleLinks.MT();
                this.ownerBar.VisibleLinks.AddRange(shownLinks);
                scrollUpLink.Command.StateQuery();
                scrollDownLink.Command.StateQuery();
                for (int i = 0; i < ownerBar.VisibleLinks.Count; i++)
                {
                    CalviNixLink link = ownerBar.VisibleLinks[i];
                    link.AT(this.ownerBar);
                    link.PositionControl(link.Bounds);
                }
            }
            // Pairs with either increment above; the wrapped branch with no columns returns before
            // incrementing.
            lockCount--;

            return sz;
        }

        /// <summary>
        /// Chooses the height limit and the layout mode, then measures; the holder's WorkingArea is
        /// read without a null check, so the bar needs a holder here.
        /// </summary>
        public Size MeasurePopup(Graphics g, bool bFullScreen, Rectangle rcButton)
        {
            this.ownerBar.CloseMenus();
            this.LayoutMetrics(g);

            Rectangle rc = CalviNixHolder.GetHolderFor(this.ownerBar).WorkingArea;
            // Full screen popups open on the side of the button with more room, for example a
            // working area from 0 to 1000 and a button spanning 700 to 720 gives 700 above against
            // 280 below, so the height becomes 700.
            if (bFullScreen)
            {
                if (rcButton.Top - rc.Top > rc.Bottom - rcButton.Bottom)
                {
                    rc.Height = rcButton.Top - rc.Top;
                }
                else
                {
                    rc.Height = rc.Bottom - rcButton.Bottom;
                }
            }

            availableHeight = rc.Height;
            Size sz = Size.Empty;
            // Non-recent links are hidden only outside design mode, with a threshold under 100,
            // the bar's HideNonRecentLinks set, and the holder's LayoutEnabled not yet switched
            // on.
            hideNonRecent = 
                !this.ownerBar.DesignMode && recentThreshold < 100 && this.ownerBar.HideNonRecentLinks && !allLinksShown;

            if (((CalviNixMenu)(this.OwnerBar)).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !hideNonRecent)
            {
                sz = MeasureWrapped(g, rc.Height);
            }
            else
            {
                sz = MeasureScrolling(g, rc.Height);
            }

            return sz;
        }

        /// <summary>
        /// Records a column of col links and returns its width plus padding, which the caller adds
        /// to the total width.
        /// </summary>
        private int AddColumn(int dx, int col)
        {
            ColumnInfo tl = new ColumnInfo();
            dx += (this.columnPadding - textOffsetX);
            tl.Width = dx;
            tl.LinkCount = col;
            columns.Add(tl);
            return dx;
        }

        /// <summary>
        /// Fills columns top to bottom, starting a new column when height runs out, the per-column
        /// link limit is reached, or a link is marked NewColumn.
        /// </summary>
        private Size MeasureWrapped(Graphics g, int cy)
        {
            lockCount++;
            Size sz = Size.Empty;
            columns.Clear();
            firstIndex = 0;
            int count = this.ownerBar.CommandLinks.Count;
            lastIndex = count - 1;
            scrollUpVisible = false;
            scrollDownVisible = false;
            // This value is the number of links per column; for example cy 400 and linkHeight 20
            // give 19, 50 links give ceil(50/19) = 3, and the limit becomes min(19, ceil(50/3)) =
            // 17.
            int cols = (cy / linkHeight) - 1;
            int colsize = (int)Math.Ceiling((double)count / cols);
            cols = Math.Min(cols, (int)Math.Ceiling((double)count / colsize));
            int icol = 0;
            colsize = 0;
            int cx = 0;
            int cycol = 0;
            shownLinks.Clear();
            orderedLinks.Clear();
            orderedLinks = (ArrayList)this.ownerBar.CommandLinks.Clone();
            bool first = true;
            for (int i = 0; i < count; i++)
            {
                CalviNixLink link = (CalviNixLink)orderedLinks[i];
                if (CalviNixLink.IsLinkShown(link))
                {
                    Size szi = link.AS(g, this.ownerBar);
                    // NewColumn is ignored on the first shown link so it never produces an empty
                    // leading column.
                    if (((cycol + szi.Height) > cy) || icol >= cols || (link.NewColumn && !first))
                    {
                        sz.Width += AddColumn(cx, icol);
                        sz.Height = Math.Max(cycol, sz.Height);
                        cx = 0;
                        cycol = 0;
                        icol = 0;
                        colsize++;
                    }
                    first = false;
                    cycol += szi.Height;
                    link.SetSize(szi.Width, szi.Height);
                    shownLinks.Add(link);
                    int cxi = szi.Width;
                    // A displayed shortcut widens the column by its text width plus the shortcut
                    // gap.
                    if (link.Command.Shortcut != Keys.None && link.Command.ShowShortcut)
                    {
                        cxi += this.MeasureText(ShortcutHelper.ToDisplayString(link.Command.Shortcut), g).Width + this.shortcutGap;
                    }
                    icol++;
                    cx = Math.Max(cx, cxi);
                }
            }
            sz.Width += AddColumn(cx, icol);
            sz.Height = Math.Max(cycol, sz.Height);

            // resize menu to desired width
            CalviNixMenu cm = (CalviNixMenu)this.ownerBar;
            int ldWidth = cm.Width;
            // The menu's Width only widens single-column popups; several columns keep their summed
            // width.
            if (ldWidth > 0 && sz.Width < ldWidth && columns.Count == 1)
            {
                sz.Width = ldWidth;
            }

            sideCaptionWidth = 0;
            // The side caption width is SideCaption.Width, else ImageBarWidth, else LinkHeight,
            // and is added unless SideCaption.TI() is true.
            if (!cm.SideCaption.TI())
            {
                int w = cm.ImageBarWidth;
                int ww = w > 0 ? w : LinkHeight;

                int wSideCaption = cm.SideCaption.Width > 0 ? cm.SideCaption.Width : ww;
                sz.Width += wSideCaption;
                sideCaptionWidth = wSideCaption;
            }

            popupSize = sz;
            lockCount--;
            return sz;
        }
		
        /// <summary>
        /// Fills a single column from the firstIndex..lastIndex window until the height, less room
        /// for scroll links, runs out, or until the first non-recent link when those are hidden.
        /// </summary>
        private Size MeasureScrolling(Graphics g, int cy)
        {
            lockCount++;
            Size sz = Size.Empty;
            
            lastIndex = this.ownerBar.CommandLinks.Count - 1;
            
            shownLinks.Clear();
            orderedLinks.Clear();
            orderedLinks = (ArrayList)this.ownerBar.CommandLinks.Clone();
			// Sorting by group brings recent links ahead so the loop can stop at the first
			// non-recent one; shownLinks is put back into index order afterwards.
			if (hideNonRecent)
			{
				orderedLinks.Sort(groupComparer);
			}

            for (int i = 0; i < orderedLinks.Count; i++)
            {
                CalviNixLink link = (CalviNixLink)orderedLinks[i];
                if (CalviNixLink.IsLinkShown(link))
                {
                    Size szi = link.AS(g, this.ownerBar);
                    if (this.IsInScrollRange(i))
                    {
                        // Three scroll-button heights are kept free; with cy 300 and buttons of
                        // 12, a link fits only while the running height plus its own stays within
                        // 264, and the first that does not ends the window with both scroll links.
                        if (sz.Height + szi.Height + (scrollButtonHeight * 3) > cy)
                        {
                            lastIndex = i - 1;
                            scrollUpVisible = true;
                            scrollDownVisible = true;
                            break;
                        }
                        else if (!hideNonRecent || link.RecentRank >= recentThreshold || shownLinks.Count == 0)
                        {
                            link.SetSize(szi.Width, szi.Height);
                            shownLinks.Add(link);
                            sz.Height += szi.Height;
                        }
                        else
                        {
                            // The first non-recent link ends the list and shows only the
                            // scroll-down link, which then acts as the expand-to-all control.
                            firstIndex = 0;
                            lastIndex = i - 1;
                            scrollDownVisible = true;
                            break;
                        }
                    }

                    // Width is taken from every shown link, including those outside the scroll
                    // window, so scrolling does not change the popup width.
                    int cxi = szi.Width;
                    if (link.Command.Shortcut != Keys.None && link.Command.ShowShortcut)
                    {
                        cxi += this.MeasureText(ShortcutHelper.ToDisplayString(link.Command.Shortcut), g).Width + shortcutGap;
                    }
                    sz.Width = Math.Max(sz.Width, cxi);
                }
            }

            if (hideNonRecent)
            {
                shownLinks.Sort(indexComparer);
            }

            // Scroll links are added only when the window does not cover every link; otherwise
            // both flags are cleared.
            if (firstIndex > 0 || lastIndex < this.ownerBar.CommandLinks.Count - 1)
            {
                if (scrollUpVisible)
                {
                    shownLinks.Insert(0, scrollUpLink);
                    sz.Height += scrollButtonHeight;
                }
                if (scrollDownVisible)
                {
                    shownLinks.Add(scrollDownLink);
                    sz.Height += scrollButtonHeight;
                }
            }
            else
            {
                scrollUpVisible = scrollDownVisible = false;
            }
            sz.Width += this.columnPadding - textOffsetX;

            // resize menu to desired width
            CalviNixMenu cm = (CalviNixMenu)this.ownerBar;
            int ldWidth = cm.Width;
            if (ldWidth > 0 && sz.Width < ldWidth)
            {
                sz.Width = ldWidth;
            }

            sideCaptionWidth = 0;
            if (!cm.SideCaption.TI())
            {
                int w = cm.ImageBarWidth;
                int ww = w > 0 ? w : LinkHeight;

                int wSideCaption = cm.SideCaption.Width > 0 ? cm.SideCaption.Width : ww;
                sz.Width += wSideCaption;
                sideCaptionWidth = wSideCaption;
            }

            popupSize = sz;
            lockCount--;

            return sz;
        }

        /// <summary>
        /// Ends any link drag started by OnCustomClick in design mode.
        /// </summary>
        private void EndDrag()
        {
            LinkDragController.End();
        }

        /// <summary>
        /// True when lindex lies within firstIndex..lastIndex inclusive.
        /// </summary>
        private bool IsInScrollRange(int lindex)
        {
            bool use = true;
            if (lindex < firstIndex || lindex > lastIndex)
            {
                use = false;
            }
            return use;
        }

        /// <summary>
        /// Opens the popup for link: focus is suppressed during the base call, mouse capture is
        /// released, the bar is pushed on PopupStack, and the hover timer starts before layout.
        /// </summary>
        public override void SaveFocusedControl(IBarHost bar, CalviNixLink link)
        {
            bool savedSuppress = suppressFocus;
            suppressFocus = true;
            base.SaveFocusedControl(bar, link);

            if (bar != null && bar.Control != null)
            {
                bar.Control.Capture = false;
            }
            ((CalviNixMenu)(this.ownerBar)).O0(link);
            PopupStack.Instance.Push(this.ownerBar);
            StartNonRecentTimer(bar, link);

            // Each opening starts from the top with no scroll links; MeasureScrolling then sets
            // lastIndex from the available height.
            firstIndex = 0;
            lastIndex = 0;
            scrollUpVisible = false;
            scrollDownVisible = false;

            // The window is built only once per opening; an already open popup keeps its layout.
            if (this.PopupWindow == null)
            {
                this.OwnerBar.CommandLinks.NF();
                if (this.ownerBar.DesignMode)
                {
                    this.PopupWindow = new C1.Win.CalviNix.Design.MenuPopupDesign(this, link, Point.Empty);
                }
                else
                {
                    this.PopupWindow = new MenuPopup(this, link, Point.Empty);
                }
                // A screen Graphics is used for measuring because the popup has no handle yet.
                Graphics g = Graphics.FromHwnd(IntPtr.Zero);
                this.OwnerBar.VisibleLinks.N4();
                // NF and N4 have run above, and ND(false) is called when the font from the last
                // layout is missing or differs from the bar's current font.
                if (this.layoutFont == null || !(this.layoutFont.Equals(this.OwnerBar.Font)))
                {
                    this.OwnerBar.CommandLinks.ND(false);
                }
                this.ArrangeLinks(g);
                g.Dispose();
                this.PopupWindow.Show();
                // After Show, the owning form, or its MDI parent for an MDI child, is activated
                // again.
                if (ownerBar.MasterForm != null)
                {
                    if(ownerBar.MasterForm.IsMdiChild && ownerBar.MasterForm.MdiParent != null)
                    {
                        ownerBar.MasterForm.MdiParent.Activate();
                    }
                    else
                    {
                        ownerBar.MasterForm.Activate();
                    }
                }
            }
            // The focus suppression flag is restored to its value from before this call.
            LockSelection();
            suppressFocus = savedSuppress;
        }

        /// <summary>
        /// Stops the hover timer, pops PopupStack, then closes and disposes the window before
        /// clearing it, so a later SaveFocusedControl builds a new one.
        /// </summary>
        public override void RestoreFocus(bool shutDown)
        {
            CommandBarController.StopHoverTimer();
            PopupStack.Instance.Pop();
            if (this.PopupWindow != null)
            {
                this.PopupWindow.Close();
            }
            this.OwnerBar.VisibleLinks.MT();
            if (this.PopupWindow != null)
            {
                this.PopupWindow.Dispose();
            }
            this.PopupWindow = null;
            if (this.ownerBar.MasterForm != null && this.ownerBar.MasterForm.IsMdiChild)
            {
                Form ldFRM = this.ownerBar.MasterForm.MdiParent.ActiveMdiChild;
                this.ownerBar.MasterForm.Activate();
            }
            ((CalviNixMenu)(this.ownerBar)).O0(null);
            this.currentLink = null;
            base.RestoreFocus(shutDown);
        }

        #endregion

        #region Virtual BarPopup Implementation

        /// <summary>
        /// Paints nothing while layout holds lockCount; otherwise draws the side caption and each
        /// visible link whose bounds meet the clip rectangle.
        /// </summary>
        public override void OnPaint(PaintEventArgs e)
        {
            if (lockCount > 0) return;
            if (sideCaptionWidth > 0)
            {
                ((CalviNixMenu)(this.ownerBar)).SideCaption.TG(e.Graphics);
            }
            foreach (CalviNixLink link in this.ownerBar.VisibleLinks)
            {
                if (link != null && link.Command.Visible)
                {
                    if (e.ClipRectangle.IntersectsWith(link.Bounds))
                    {
                        // AI gets Hot for the selected link and Normal otherwise, and a draggable
                        // link then also gets Dragged.
                        link.AI(link == SelectedLink ? ItemStateEnum.Hot : ItemStateEnum.Normal);
                        if (link.CanDragDrop)
                        {
                            link.AI(ItemStateEnum.Dragged);
                        }

                        this.DrawLink(link, e.Graphics);
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the link under the mouse only after a real cursor move, with no focused link, and
        /// while the master parent has focus or some popup is open.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            if (!CommandBarController.CursorMoved()) return;
            if (HasFocusedLink) return;
            bool b = (this.ownerBar.MasterParent != null && this.ownerBar.MasterParent.ContainsFocus);
            if (b || !PopupStack.Instance.IsEmpty)
            {
                CalviNixLink link = this.HitTestLink(e.X, e.Y);
                // Disabled links and empty space clear the selection instead of selecting.
                if (link != null && link.Enabled)
                {
                    this.SetSelectedLink(link);
                    CommandBarController.StartHoverTimer(this, this.currentLink);
                }
                else
                {
                    this.SetSelectedLink(null);
                }
                UpdateToolTip(link, false);
            }
        }

        #endregion

        #region Virtual BarPopup Wrappers
        /// <summary>
        /// Clicks on the scroll links never start a design-time drag.
        /// </summary>
        public override void OnCustomClick(CalviNixLink link, int cx, int cy)
        {
            base.OnCustomClick(link, cx, cy);
            if (link == scrollUpLink || link == scrollDownLink) return;
            if (ownerBar.DesignMode)
            {
                LinkDragController.Begin(link);
            }
        }

        /// <summary>
        /// Converts screen coordinates to the menu form's client area, or gives Point.Empty when
        /// there is no menu form.
        /// </summary>
        public override Point TranslatePoint(int x, int y)
        {
            if (this.ownerBar.MenuForm != null)
            {
                return this.ownerBar.MenuForm.PointToClient(new Point(x, y));
            }
            return Point.Empty;
        }

        public override Rectangle Bounds
        {
            get
            {
                return this.ownerBar.MenuForm.Bounds;
            }
        }

        /// <summary>
        /// Returns the first visible link in VisibleLinks whose bounds contain the point, so
        /// earlier entries win on overlap; hidden commands are skipped and null means no hit.
        /// </summary>
        public override CalviNixLink HitTestLink(int x, int y)
        {
            foreach (CalviNixLink link in this.ownerBar.VisibleLinks)
            {
                if (link.Command.Visible)
                {
                    if (link.Bounds.Contains(x, y))
                    {
                        return link;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The third argument is true only for the scroll-down link.
        /// </summary>
        public override void DrawLink(CalviNixLink link, Graphics g)
        {
            link.DrawMenuLink(g, this.ownerBar, link == scrollDownLink);
        }
        #endregion

        public void InvalidatePopup()
        {
            if (this.PopupWindow != null)
            {
                this.PopupWindow.Invalidate();
            }
        }

        public void InvalidateRect(Rectangle rect)
        {
            if (this.PopupWindow != null)
            {
                this.PopupWindow.Invalidate(rect, false);
            }
        }

        /// <summary>
        /// Gap between item text and its shortcut text, twice the text offset.
        /// </summary>
        private int shortcutGap
        {
            get
            {
                return textOffsetX * 2;
            }
        }

        /// <summary>
        /// Extra width per column, equal to the link height.
        /// </summary>
        private int columnPadding
        {
            get
            {
                return linkHeight;
            }
        }

        /// <summary>
        /// Closes child menus, has the window recalculate its size and rearranges links on a screen
        /// Graphics before repainting; any exception is caught and discarded.
        /// </summary>
        public void RebuildPopup()
        {
            try
            {
                this.CloseOwnChildren();

                // recalculate popup size
                this.PopupWindow.CalcPopupSize();

                // recalculate size of the whole menu
                using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
                {
                    this.ArrangeLinks(g);
                }

                // invalidate
                InvalidatePopup();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both scroll links wrap private commands whose click and state-query handlers below drive
        /// ScrollTo.
        /// </summary>
        private void InitScrollCommands()
        {
            this.scrollUpCommand.Click += new ClickEventHandler(OnScrollUpClick);
            this.scrollUpCommand.CommandStateQuery += new CommandStateQueryEventHandler(OnScrollUpStateQuery);
            this.scrollDownCommand.Click += new ClickEventHandler(OnScrollDownClick);
            this.scrollDownCommand.CommandStateQuery += new CommandStateQueryEventHandler(OnScrollDownStateQuery);
            this.scrollUpLink = new CalviNixLink(this.scrollUpCommand);
            this.scrollDownLink = new CalviNixLink(this.scrollDownCommand);
            this.scrollUpCommand.Style = BarPart.Top;
            this.scrollDownCommand.Style = BarPart.Top;
        }

        /// <summary>
        /// Moves the window back one link; the state query disables this when firstIndex is 0.
        /// </summary>
        private void OnScrollUpClick(object sender, ClickEventArgs args)
        {
            ScrollTo(this.firstIndex - 1);
        }

        /// <summary>
        /// scrollUpVisible is set only by the overflow case, so here it separates scrolling from
        /// the expand case, where setting LayoutEnabled makes the next measurement list every link.
        /// </summary>
        private void OnScrollDownClick(object sender, ClickEventArgs args)
        {
            if (scrollUpVisible)
            {
                ScrollTo(this.lastIndex + 1);
            }
            else
            {
                CalviNixHolder.GetHolderFor(this.ownerBar).LayoutEnabled = true;
                this.ownerBar.CommandLinks.ND(false);
                RebuildPopup();
            }
        }

        /// <summary>
        /// Shifts the window just far enough to include scrollPos, for example firstIndex 0,
        /// lastIndex 9 and scrollPos 10 give firstIndex 1; a position already inside returns
        /// without rebuilding.
        /// </summary>
        private void ScrollTo(int scrollPos)
        {
            if (scrollPos < firstIndex)
            {
                firstIndex = scrollPos;
            }
            else if (scrollPos > lastIndex)
            {
                firstIndex += scrollPos - lastIndex;
            }
            else
            {
                return;
            }

            RebuildPopup();
        }

        /// <summary>
        /// cy is a number of links; scrolling up clamps at 0 and down at the last index, so
        /// firstIndex 5 with cy 3 gives ScrollTo(2) and firstIndex 2.
        /// </summary>
        public void ScrollByStep(CalviNixLink link, int cy)
        {
            if (link == scrollUpLink)
            {
                ScrollTo(System.Math.Max(firstIndex - cy, 0));
            }
            else
            {
                if (scrollUpVisible)
                {
                    ScrollTo(System.Math.Min(lastIndex + cy, this.ownerBar.CommandLinks.Count - 1));
                }
                else
                {
                    CalviNixHolder.GetHolderFor(this.ownerBar).LayoutEnabled = true;
                    this.ownerBar.CommandLinks.ND(false);
                    RebuildPopup();
                }
            }
        }

        /// <summary>
        /// Scroll up is enabled only when links precede the window.
        /// </summary>
        private void OnScrollUpStateQuery(object sender, CommandStateQueryEventArgs args)
        {
            args.Enabled = (this.firstIndex > 0);
        }

        /// <summary>
        /// Scroll down is enabled only when links follow the window.
        /// </summary>
        private void OnScrollDownStateQuery(object sender, CommandStateQueryEventArgs args)
        {
            args.Enabled = (this.lastIndex < this.ownerBar.CommandLinks.Count - 1);
        }

        /// <summary>
        /// Restarts the timer that expands the menu after hovering; a delay of 0 or no holder means
        /// 3000 ms, and without both bar and link the timer stays stopped.
        /// </summary>
        private void StartNonRecentTimer(IBarHost bar, CalviNixLink link)
        {
            this.StopNonRecentTimer();
            CalviNixHolder ldHLD = CalviNixHolder.GetHolderFor(bar);
            if (ldHLD != null && ldHLD.ShowNonRecentLinksHoverDelay > 0)
            {
                hoverTimer.Interval = ldHLD.ShowNonRecentLinksHoverDelay * 1000;
            }
            else
            {
                hoverTimer.Interval = 3000;
            }

            if (bar != null && link != null)
            {
                hoverLink = link;
                hoverBar = bar;
                hoverTimer.Start();
            }
        }

        private void StopNonRecentTimer()
        {
            hoverTimer.Stop();
            hoverLink = null;
            hoverBar = null;
        }

        /// <summary>
        /// The menu is expanded only if recent-only display is active and the mouse is still over
        /// the same link when the timer fires; the hover fields are cleared in every case.
        /// </summary>
        private void OnNonRecentTimerTick(object sender, EventArgs e)
        {
            hoverTimer.Stop();
            try
            {
                if (recentThreshold < 100 && hoverLink != null && hoverBar != null)
                {
                    if (hoverBar.BarAddIn.GetLinkAtScreenPoint(Control.MousePosition) == hoverLink)
                    {
                        if (hoverLink.Command.Owner != null)
                        {
                            hoverLink.Command.Owner.LayoutEnabled = true;
                        }
                        hoverBar.CommandLinks.ND(false);
                        RebuildPopup();
                    }
                }
            }
            catch
            {
            }
            hoverLink = null;
            hoverBar = null;
        }

        #region Private classes
        /// <summary>
        /// Width includes the column padding; LinkCount is how many shown links ArrangeLinks puts
        /// in the column.
        /// </summary>
        internal class ColumnInfo
        {
            public int Width = 0;
            public int LinkCount = 0;
        }
        #endregion
    }
}
