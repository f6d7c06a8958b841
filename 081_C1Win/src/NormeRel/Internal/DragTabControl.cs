/*
 * Hosts a set of pages behind a row of tabs drawn along the top or bottom edge, with a close
 * button and a list button at the right end of the row. The page collection calls ItemsChanged
 * after pages are added, removed, moved or replaced. ItemsChanged rebuilds the list of pages whose
 * tab is shown and runs UpdateLayout, which measures the tabs, sets their bounds, places the two
 * buttons and sets Padding so the docked page sits beside the row. A click, keyboard shortcut,
 * mnemonic, list-menu choice or drag-over selects a tab through the SelectedTab setter, which
 * shows that page, sets PageVisible false on the others and lays out again. BeginUpdate and
 * EndUpdate nest a counter that suspends layout and painting.
 */
namespace C1.Win.NormeRel.Internal
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Reflection;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DragTabControl : Panel, ISupportInitialize
    {
        internal const int PEN_WIDTH = 1;
        /// <summary>
        /// Added to the tallest measured tab content to give the final tab height; UpdateLayout
        /// adds it to each tab and subtracts it again when spacing the next tab.
        /// </summary>
        internal const int EXTRA_HEIGHT = 6;
        /// <summary>
        /// Horizontal gap added after a tab image or the tab close button, and kept between the
        /// strip buttons and the right edge.
        /// </summary>
        internal const int EXTRA_WIDTH = 3;

        private bool _showImagesOnTabs = true;
        private bool _showCloseButton = true;
        private bool _showTabSelectionButton = true;
        private bool _allowDragging = true;

        private DragTabPageCollection _pages;
        /// <summary>
        /// Pages of TabPages whose TabVisible was true at the last ItemsChanged, in collection
        /// order; layout, painting, hit testing, the list menu and mnemonics all work on this list.
        /// </summary>
        private List<DragTabPage> _visiblePages;
        private DragTabPage _selected;
        private HighlightButton _btnClose;
        private HighlightButton _btnList;

        private bool _dragging;
        private bool _raiseSelectedTabChanged = true;
        private bool _truncateTabs = true;
        private bool _showTabCloseButton;
        private bool _showToolTip = true;

        /// <summary>
        /// Nesting count from BeginUpdate/EndUpdate; while it is above zero UpdateLayout returns at
        /// once and OnPaint draws nothing.
        /// </summary>
        private int _updating;
        private bool _initializing;
        /// <summary>
        /// SelectedIndex assigned between BeginInit and EndInit is held here and applied in EndInit
        /// against the pages present then.
        /// </summary>
        private int _cachedSelected;
        private TabPosition _tabPosition;

        private C1.Win.Util.ToolTipCloseButton _btnTabClose;
        private ToolTip _toolTip;

        public event EventHandler ClickCloseButton;

        public DragTabControl()
        {
            _initializing = false;
            // Tabs and border are drawn by OnPaint itself, double-buffered so the frequent
            // invalidations during drag reordering don't flicker.
            SetStyle(ControlStyles.UserPaint |  
                     ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);

            _pages = new DragTabPageCollection(this);
            _visiblePages = new List<DragTabPage>();

            _btnClose = new HighlightButton(C1.Win.NormeRel.Resources.Resources.DragTabBtnClose);
            Controls.Add(_btnClose);
            _btnClose.Click += new EventHandler(_btnClose_Click);

            _btnList = new HighlightButton(C1.Win.NormeRel.Resources.Resources.DragTabBtnList);
            _btnList.Click += new EventHandler(_btnList_Click);
            Controls.Add(_btnList);

            // Created with this control as its argument and hidden until ShowTabCloseButton turns
            // it on.
            _btnTabClose = new C1.Win.Util.ToolTipCloseButton(this);
            _btnTabClose.Visible = false;
            _btnTabClose.Anchor = AnchorStyles.None;
            // Both close buttons share one handler, so ClickCloseButton fires for either, with
            // this control as sender.
            _btnTabClose.Click += new EventHandler(_btnClose_Click);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DragTabPageCollection TabPages { get { return _pages; } }

        [DefaultValue(true)]
        public bool RaiseSelectedTabChanged
        {
            get { return _raiseSelectedTabChanged; }
            set { _raiseSelectedTabChanged = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DragTabPage SelectedTab
        {
            get { return _selected; }
            set
            {
                // Assigning the current page again does nothing, so the relayout and event run
                // only on a real change; null clears the selection.
                if (!object.ReferenceEquals(_selected, value)) {
                    if (value != null && TabPages.IndexOf(value) < 0) {
                        throw new ArgumentException("page is not a member of the tab");
                    }
                    _selected = value;
                    OnSelectedTabChanged(EventArgs.Empty);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int SelectedIndex
        {
            // Index in TabPages, not in the visible list; -1 when nothing is selected.
            get { return TabPages.IndexOf(_selected); }
            set
            {
                // Only stored while initializing, because TabPages may not yet contain the index
                // being assigned.
                if (_initializing)
                {
                    _cachedSelected = value;
                    return;
                }
                // Any negative value clears the selection; an index past the end throws from the
                // collection indexer.
                SelectedTab = value > -1 ? TabPages[value] : null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle TabRectangle
        {
            get
            {
                Rectangle result = ClientRectangle;
                // All tabs share one height from UpdateLayout, so the first visible tab gives it;
                // with no visible pages the height of a sample caption plus EXTRA_HEIGHT stands
                // in.
                result.Height = _visiblePages.Count > 0 ? _visiblePages[0].TabBounds.Height : (TextRenderer.MeasureText("Page 1", Font).Height + EXTRA_HEIGHT);
                // Ends half a tab height before the list button's left edge. E.g. list button at
                // x=400 and height 20 give a width of 390.
                result.Width = _btnList.Left - result.Height / 2;
                if (_tabPosition == TabPosition.Bottom)
                {
                    // Bottom tabs: the strip sits one pen width above the bottom edge.
                    result.Y = ClientRectangle.Bottom - result.Height - PEN_WIDTH;
                }
                return result;
            }
        }
        
        [DefaultValue(true)]
        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set
            {
                if (_showCloseButton != value)
                {
                    _showCloseButton = value;
                    UpdateLayout();
                }
            }
        }

        [DefaultValue(false)]
        public bool ShowTabCloseButton
        {
            get { return _showTabCloseButton; }
            set
            {
                if (_showTabCloseButton != value)
                {
                    _showTabCloseButton = value;
                    _btnTabClose.Visible = value;
                    UpdateLayout();
                }
            }
        }

        [DefaultValue(true)]
        public bool TruncateTabs
        {
            get { return _truncateTabs; }
            set
            {
                if (_truncateTabs != value)
                {
                    _truncateTabs = value;
                    UpdateLayout();
                }
            }
        }

        [DefaultValue(true)]
        public bool ShowToolTip {
            get { return _showToolTip; }
            set { _showToolTip = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.Util.ToolTipCloseButton TabCloseButton
        {
            get { return _btnTabClose; }
        }

        [DefaultValue(true)]
        public bool ShowTabSelectionButton
        {
            get { return _showTabSelectionButton; }
            set
            {
                if (_showTabSelectionButton != value)
                {
                    _showTabSelectionButton = value;
                    UpdateLayout();
                }
            }
        }

        [DefaultValue(true)]
        public bool ShowImagesOnTabs
        {
            get { return _showImagesOnTabs; }
            set
            {
                if (_showImagesOnTabs != value)
                {
                    _showImagesOnTabs = value;
                    UpdateLayout();
                }
            }
        }

        [DefaultValue(true)]
        public bool AllowDraggingPages
        {
            get { return _allowDragging; }
            set { _allowDragging = value; }
        }

        public TabPosition TabPosition
        {
            get { return _tabPosition; }
            set
            {
                if (_tabPosition != value)
                {
                    _tabPosition = value;
                    UpdateLayout();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Calls nest; layout and painting resume only after every BeginUpdate has a matching
        /// EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        public void EndUpdate()
        {
            // Extra EndUpdate calls clamp the count at zero, and each call that reaches zero lays
            // out again.
            _updating--;
            if (_updating <= 0)
            {
                _updating = 0;
                UpdateLayout();
            }
        }

        public DragTabPage HitTest(int x, int y)
        {
            // The selected tab is painted last, so it is tested first; the others are tested from
            // last to first because later tabs are painted over earlier ones, so the tab seen on
            // top wins where shapes overlap.
            if (SelectedTab != null && 
                SelectedTab.GraphicsPath.IsVisible(x, y))
            {
                return SelectedTab;
            }
            for (int i = _visiblePages.Count - 1; i >= 0; i--)
            {
                DragTabPage page = _visiblePages[i];
                if (page.GraphicsPath.IsVisible(x, y))
                {
                    return page;
                }
            }
            return null;
        }

        [Browsable(false)]
        internal Office2007Renderer Renderer
        {
            get
            {
                return Office2007Renderer.DefaultRenderer;
            }
        }

        public void NextPage()
        {
            if (_visiblePages.Count == 0)
            {
                return;
            }
            int initialIndex = SelectedIndex;
            // Wraps past the end to index 0. With no selection the start is -1, so the wrap never
            // returns to -1 and the loop ends only when a visible page is found, which the check
            // above makes sure of.
            for (int i = initialIndex + 1; i != initialIndex; i++)
            {
                // Indexes run over TabPages, so hidden tabs are skipped by the TabVisible test. If
                // the selected page is the only visible one, the loop goes round once and stops
                // back at it with no change.
                if (i > TabPages.Count - 1)
                {
                    i = 0;
                }
                if (TabPages[i].TabVisible)
                {
                    SelectedIndex = i;
                    return;
                }
            }
        }

        public void PreviousPage()
        {
            if (TabPages.Count == 0)
            {
                return;
            }
            int initialIndex = SelectedIndex;
            // Steps backward and wraps from -1 to the last index. E.g. 4 pages, page 1 selected,
            // page 0 hidden: i=0 is skipped, i wraps to 3, and page 3 is selected if its tab is
            // visible.
            for (int i = initialIndex - 1; i != initialIndex; i--)
            {
                if (i < 0)
                {
                    i = TabPages.Count - 1;
                }
                if (TabPages[i].TabVisible)
                {
                    SelectedIndex = i;
                    return;
                }
            }
        }

        internal void ItemsChanged()
        {
            // Position of the selection in the old visible list, so that if the selected page
            // drops out, the page now at that position can take over.
            int selectedIndex = _visiblePages.IndexOf(SelectedTab);
            _visiblePages.Clear();
            foreach (DragTabPage page in TabPages)
            {
                if (page.TabVisible)
                {
                    _visiblePages.Add(page);
                }
            }
            UpdateLayout();
            if (SelectedTab == null || _visiblePages.IndexOf(SelectedTab) < 0)
            {
                // The old position is clamped into the new list. E.g. old position 3 with 2
                // visible pages picks index 1; old -1 picks 0. With no visible pages the selection
                // is cleared.
                SelectedTab = _visiblePages.Count > 0 ?
                    _visiblePages[selectedIndex < 0 ? 0 : selectedIndex > _visiblePages.Count - 1 ? _visiblePages.Count - 1 : selectedIndex] : null;
            }
        }

        private void UpdateLayout()
        {
            if (_updating > 0){
                return;
            }

            // Every tab is measured with a bold copy of the control font for both height and
            // width.
            Font boldFont = new Font(Font, FontStyle.Bold);

            int tabHeight = 0;
            // One height for the whole row: the tallest caption, image or tab close button; only
            // the selected tab carries the close button.
            foreach (DragTabPage page in _visiblePages)
            {
                tabHeight = Math.Max(tabHeight, TextRenderer.MeasureText(page.Text, boldFont).Height);

                if (_showImagesOnTabs && page.Image != null)
                {
                    tabHeight = Math.Max(tabHeight, page.Image.Height);
                }

                if (_showTabCloseButton && object.ReferenceEquals(page, SelectedTab))
                {
                    tabHeight = Math.Max(tabHeight, _btnTabClose.Size.Height);
                }
            }

            int offset = 0, i = 0;
            // TabRectangle still reads the first tab's bounds from the previous pass, so this
            // width rests on the previous tab height.
            int maxWidth = TabRectangle.Width;
            // Bottom tabs start so that their final height, tabHeight plus EXTRA_HEIGHT, ends one
            // pen width above the bottom.
            int topLocation = _tabPosition == TabPosition.Bottom ?
                ClientRectangle.Bottom - tabHeight - Internal.DragTabControl.EXTRA_HEIGHT - PEN_WIDTH : 0;
            foreach (DragTabPage page in _visiblePages)
            {
                Rectangle tabBounds = new Rectangle(offset, topLocation, 0, tabHeight);
                tabBounds.Width = TextRenderer.MeasureText(page.Text, boldFont).Width;
                if (_showImagesOnTabs && page.Image != null)
                {
                    tabBounds.Width += page.Image.Width + Internal.DragTabControl.EXTRA_WIDTH;
                }

                if (_showTabCloseButton && object.ReferenceEquals(page, SelectedTab))
                {
                    tabBounds.Width += _btnTabClose.Size.Width + Internal.DragTabControl.EXTRA_WIDTH;
                }

                if (TruncateTabs)
                {
                    // i is the tab's position in _visiblePages; the cap is computed from the width
                    // left between this tab's start and the strip end.
                    tabBounds.Width = Math.Min(tabBounds.Width, GetMaxTabWidth(i++, maxWidth - offset, tabHeight, boldFont));
                }

                tabBounds.Height += Internal.DragTabControl.EXTRA_HEIGHT;
                page.TabBounds = tabBounds;

                // The next tab starts tabHeight past this tab's right edge, the same per-tab gap
                // GetMaxTabWidth reserves. E.g. a tab at x=0, width 60, tabHeight 16: the next
                // starts at 76.
                offset = tabBounds.Right + tabBounds.Height - Internal.DragTabControl.EXTRA_HEIGHT;
            }

            Rectangle closeBounds = new Rectangle(Point.Empty, _btnClose.Size);
            if (_visiblePages.Count > 0)
            {
                // The close button keeps its width but takes the row height minus the border pen.
                closeBounds.Height = _visiblePages[0].TabBounds.Height - PEN_WIDTH;
                if (_tabPosition == TabPosition.Bottom)
                {
                    // Bottom tabs: the buttons sit 2 pixels lower than the tab row's top.
                    topLocation += 2;
                }
                closeBounds.Location = new Point(ClientSize.Width - closeBounds.Width - Internal.DragTabControl.EXTRA_WIDTH, topLocation);


                _btnClose.Bounds = closeBounds;
                if (_showCloseButton)
                {
                    // The list button takes the close button's slot when that is hidden; otherwise
                    // it sits one button width plus EXTRA_WIDTH to its left.
                    closeBounds.Offset(-closeBounds.Width - Internal.DragTabControl.EXTRA_WIDTH, 0);
                }
                _btnClose.Visible = _showCloseButton;

                _btnList.Bounds = closeBounds;
                _btnList.Visible = _showTabSelectionButton;
            }
            else
            {
                _btnClose.Visible = false;
                _btnList.Visible = false;
            }
            if (_visiblePages.Count > 0)
            {
                // The selected tab is handled last, so when both can't fit, its position wins;
                // each call shifts the whole row.
                EnsureTabVisible(_visiblePages[0]);
                EnsureTabVisible(SelectedTab);

                if (SelectedTab != null && !SelectedTab.PageVisible)
                {
                    SelectedTab.PageVisible = true;
                }
            }

            if (_visiblePages.Count > 0)
            {
                int height = _visiblePages[0].TabBounds.Height;
                // Reserves the tab row on the tab side and one pen width elsewhere, so the docked
                // page fills the bordered area. E.g. top tabs of height 22 give Padding(1, 22, 1,
                // 1).
                Padding newPadding = new Padding(PEN_WIDTH, _tabPosition != TabPosition.Bottom ? height : PEN_WIDTH, PEN_WIDTH, _tabPosition == TabPosition.Bottom ? height : PEN_WIDTH);
                // Assigned only on change, since a new Padding makes the child controls lay out
                // again.
                if (newPadding != Padding)
                {
                    Padding = newPadding;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Fair share of the remaining width for this tab and those after it, but never below the
        /// widest minimal tab among them: first character plus "...", plus image and close button.
        /// E.g. space 300, height 16, 3 tabs left: (300-48)/3 = 84; if the widest minimal tab is
        /// 40, 84 is returned.
        /// </summary>
        private int GetMaxTabWidth(int index, int speceWidth, int height, Font font)
        {
            int lenghtWidth = 0;
            int resultWidth = speceWidth;
            // An index past the end gets the whole remaining space.
            if (index < _visiblePages.Count)
            {
                int count = _visiblePages.Count - index;
                // Each remaining tab also needs a gap of one height after it, taken off before
                // dividing.
                resultWidth = (speceWidth - height * count) / count;
                for (int i = index; i < _visiblePages.Count; i++)
                {
                    DragTabPage page = _visiblePages[i];
                    int w = TextRenderer.MeasureText(string.IsNullOrEmpty(page.Text) ? string.Empty : page.Text.Substring(0, 1) + "...", font).Width;
                    if (_showImagesOnTabs && page.Image != null)
                    {
                        w += page.Image.Width + Internal.DragTabControl.EXTRA_WIDTH;
                    }
                    if (_showTabCloseButton && object.ReferenceEquals(page, SelectedTab))
                    {
                        w += _btnTabClose.Size.Width + Internal.DragTabControl.EXTRA_WIDTH;
                    }
                    if (w > lenghtWidth)
                    {
                        lenghtWidth = w;
                    }
                }
            }
            if (lenghtWidth > resultWidth)
            {
                resultWidth = lenghtWidth;
            }
            return resultWidth;
        }

        /// <summary>
        /// Shifts the whole row sideways so the tab's shape lies within the strip. Overflow on the
        /// right moves it left; a negative X then moves it right, so a tab wider than the strip
        /// ends up at x=0.
        /// </summary>
        private void EnsureTabVisible(DragTabPage tab)
        {
            if (tab != null)
            {
                Rectangle tabArea = TabRectangle;
                tabArea.Width += 12; //an wiggle room
                // Uses the page's GraphicsPath, the same shape HitTest tests, rather than
                // TabBounds.
                Rectangle tabBounds = Rectangle.Truncate(tab.GraphicsPath.GetBounds());
                if (!tabArea.Contains(tabBounds))
                {
                    int originalOffset = tabBounds.X;
                    if (tabBounds.Right > tabArea.Right)
                    {
                        tabBounds.Offset(tabArea.Right - tabBounds.Right, 0);
                    }
                    if (tabBounds.X < 0)
                    {
                        tabBounds.Offset(-tabBounds.X, 0);
                    }
                    int delta = tabBounds.X - originalOffset;
                    if (delta != 0)
                    {
                        // For a selected tab that is not first, the shift grows by the tab close
                        // button's width in the direction of travel. E.g. delta -30 with a 16-wide
                        // button becomes -46.
                        if (tab.IsSelected && _visiblePages.IndexOf(tab) > 0) 
                        {
                            delta += _btnTabClose.Size.Width * (delta < 0 ? -1 : 1);
                        }
                        // Every visible tab moves by the same delta, so the spacing between tabs
                        // is kept.
                        foreach (DragTabPage page in _visiblePages)
                        {
                            tabBounds = page.TabBounds;
                            tabBounds.Offset(delta, 0);
                            page.TabBounds = tabBounds;
                        }
                    }
                }
            }
        }

        void _btnList_Click(object sender, EventArgs e)
        {
            // A new menu is built on each click, listing the visible tabs by text and image; Tag
            // carries the page back to item_Click.
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (DragTabPage page in _visiblePages)
            {
                ToolStripItem item = menu.Items.Add(page.Text, page.Image);
                item.Tag = page;
                item.Click += new EventHandler(item_Click);
            }
            if (menu.Items.Count > 0)
            {
                // Opens just below the list button, and only when there is at least one item.
                menu.Show(_btnList, new Point(0, _btnList.Height));
            }
        }

        void item_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null && item.Tag is DragTabPage)
            {
                SelectedTab = (DragTabPage)item.Tag;
            }
        }

        private void _btnClose_Click(object sender, EventArgs e)
        {
            if (ClickCloseButton != null)
                ClickCloseButton(this, e);
        }

        private bool CanProcessMnemonic(Control control)
        {
            // True only if this control and every ancestor up to the top are enabled and visible.
            if (!control.Enabled || !control.Visible)
            {
                return false;
            }
            return control.Parent == null || CanProcessMnemonic(control.Parent);
        }

        private void SetToolTip(Point point)
        {
            // The tooltip shows a tab's full text only when the page reports that its tab is in
            // the visible area and truncated; anywhere else it is blanked. The ToolTip is created
            // on first need.
            var tab = HitTest(point.X, point.Y);
            if (tab != null && tab.TabIsInVisibleArea && tab.IsTruncated)
            {
                if (_toolTip == null)
                {
                    _toolTip = new ToolTip();
                }
                // Reset only when the text changes, so moving within the same tab doesn't restart
                // the tooltip.
                if (_toolTip.GetToolTip(this) != tab.Text)
                {
                    _toolTip.SetToolTip(this, string.Empty); //BugFix: "this" blinces with 2nd SetToolTip(), e.i. toolTip does not work without that string
                    _toolTip.SetToolTip(this, tab.Text);
                }
            }
            else if (_toolTip != null)
            { 
                _toolTip.SetToolTip(this, string.Empty);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+Tab and Ctrl+Shift+Tab cycle pages and return true, so the keys count as
            // handled and don't go on to move focus.
            if (keyData == (Keys.Tab | Keys.Control))
            {
                NextPage();
                return true;
            }
            if (keyData == (Keys.Tab | Keys.Shift | Keys.Control))
            {
                PreviousPage();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            UpdateLayout();
        }

        protected virtual void OnSelectedTabChanged(EventArgs e)
        {
            // Makes the selected page a filling child of this control and the only one with
            // PageVisible true; TabVisible is forced true, so selecting a hidden tab shows it.
            DragTabPage tab = SelectedTab;
            if (tab != null)
            {
                tab.Dock = DockStyle.Fill;
                tab.Parent = this;
                tab.TabVisible = true;
                tab.PageVisible = true;
                foreach (DragTabPage page in TabPages)
                {
                    if (!object.ReferenceEquals(page, tab))
                    {
                        page.PageVisible = false;
                    }
                }
                // Brings the tab into view on the current bounds; UpdateLayout then recomputes all
                // bounds and runs EnsureTabVisible again.
                EnsureTabVisible(tab);
            }
            UpdateLayout();
            Invalidate();

            // RaiseSelectedTabChanged false suppresses only the event; the page switch and
            // relayout still happen.
            if (_raiseSelectedTabChanged && SelectedTabChanged != null)
            {
                SelectedTabChanged(this, e);
            }
        }

        public event EventHandler SelectedTabChanged;

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                UpdateLayout();
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            // Layout depends on the client size, so both size notifications lay out again before
            // the base handler runs.
            UpdateLayout();
            base.OnResize(eventargs);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            UpdateLayout();
            base.OnSizeChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // While updating, nothing is drawn and the base paint is skipped.
            if (_updating > 0)
                return;

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // draw non-selected tab pages first
            foreach (DragTabPage page in _visiblePages)
            {
                if (!ReferenceEquals(page, SelectedTab))
                {
                    page.OnPaintTab(e.Graphics);
                }
            }

            Rectangle rc = ClientRectangle;
            // Shrunk by one so the right and bottom edges fall inside the client area; the border
            // then starts at the bottom of a top tab row, or ends at the top of a bottom row,
            // overlapping it by the pen width.
            rc.Width--; rc.Height--;
            if (_visiblePages.Count > 0)
            {
                int offset = _visiblePages[0].TabBounds.Height - PEN_WIDTH;
                if (_tabPosition != TabPosition.Bottom)
                {
                    rc.Y = offset;
                }
                rc.Height -= offset;
            }
            e.Graphics.DrawRectangle(Renderer.GetBorderPen(), rc);

            // then draw the selected tab page on top
            if (SelectedTab != null)
            {
                SelectedTab.OnPaintTab(e.Graphics);
            }

            if(_visiblePages.Count == 0)
            {
                // With no visible pages the tab close button is hidden as well.
                _btnTabClose.Visible = false;
            }

            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            // A left click on a tab selects it and, if allowed, starts drag reordering until
            // mouse-up or loss of capture.
            if (e.Button == MouseButtons.Left)
            {
                DragTabPage page = HitTest(e.X, e.Y);
                if (page != null)
                {
                    SelectedTab = page;
                    if (AllowDraggingPages)
                    {
                        _dragging = true;
                    }
                }
            }
        }
        
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
            {
                DragTabPage page = HitTest(e.X, e.Y);
                if (page != null && 
                    !ReferenceEquals(page, SelectedTab))
                {
                    int index1 = SelectedIndex;
                    int index2 = TabPages.IndexOf(page);
                    int middle = page.TabBounds.X + page.TabBounds.Width / 2;
                    // The selected tab moves only once the pointer passes the middle of the
                    // hovered tab in the direction of travel. E.g. selected at 1 and hovering tab
                    // 2 spanning x=100..160, the move happens when X exceeds 130.
                    if ((index2 > index1 && e.X > middle) ||
                        (index2 < index1 && e.X < middle))
                    {
                        int index = TabPages.IndexOf(page);
                        // Move puts the selected page at the hovered page's TabPages index and
                        // calls ItemsChanged; the selection stays on the dragged page.
                        TabPages.Move(SelectedTab, index);
                    }
                }
            }
            if (_showToolTip)
            {
                SetToolTip(e.Location);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            // Losing capture ends a drag even when no mouse-up arrives.
            if (!Capture)
            {
                _dragging = false;
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (drgevent.Data != null)
            {
                // Drag coordinates arrive in screen space. Hovering a tab whose page accepts the
                // data selects it and allows only Copy, if the source allows that; anywhere else
                // no drop is allowed.
                Point pt = PointToClient(new Point(drgevent.X, drgevent.Y));
                DragTabPage page = HitTest(pt.X, pt.Y);
                if (page != null && page.AcceptDrop(drgevent.Data))
                {
                    drgevent.Effect = drgevent.AllowedEffect & DragDropEffects.Copy;
                    if (!ReferenceEquals(page, SelectedTab))
                    {
                        SelectedTab = page;
                    }
                }
                else
                {
                    drgevent.Effect = DragDropEffects.None;
                }
            }
            base.OnDragOver(drgevent);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (CanProcessMnemonic(this))
            {
                // If several visible tabs match the mnemonic, the last one is selected.
                foreach (DragTabPage page in _visiblePages)
                {
                    if (Control.IsMnemonic(charCode, page.Text))
                    {
                        SelectedTab = page;
                    }
                }
            }
            // Always false, so the key is reported as not handled and processing goes on
            // elsewhere.
            return false;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ControlCollection Controls
        {
            get
            {
                return base.Controls;
            }
        }

        #region ISupportInitialize Members

        void ISupportInitialize.BeginInit()
        {
            // Until EndInit, SelectedIndex assignments are only cached.
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            // Applies the cached index through the normal setter; if nothing was assigned during
            // init, the cache holds its default of 0.
            SelectedIndex = _cachedSelected;
        }

        #endregion
    }
}
