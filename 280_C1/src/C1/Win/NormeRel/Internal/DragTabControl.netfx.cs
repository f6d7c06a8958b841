using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(false)]
    [Designer(typeof(DragTabControlDesigner))]
#if (SMARTASSEMBLY16PLUS && !DEBUG)
    [SmartAssembly.Attributes.DoNotObfuscateType]
#else
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
#endif
    internal class DragTabControl : Panel, ISupportInitialize
    {
        #region Field Declarations

        private bool _showImagesOnTabs = true;
        private bool _showCloseButton = true;
        private bool _showTabSelectionButton = true;
        private bool _allowDragging = true;

        private DragTabPageCollection _pages;
        private System.Collections.Generic.List<DragTabPage> _visiblePages;
        private DragTabPage _selected;

        private HighlightButton _btnClose;
        private HighlightButton _btnList;

        private bool _dragging;
        private bool _raiseSelectedTabChanged = true;
        private bool _showTabCloseButton;
        private bool _truncateTabs = true;
        private bool _showToolTip = true;

        private int _updating;
        private bool _initializing;
        private int _cachedSelected;
        private C1.Win.Util.TabCloseHelper _btnTabClose;

        private ToolTip _toolTip;

        internal const int PEN_WIDTH = 1;
        internal const int EXTRA_HEIGHT = 6;
        internal const int EXTRA_WIDTH = 3;

        private TabPlacement _tabPosition;

        public event EventHandler ClickCloseButton;
        public event EventHandler SelectedTabChanged;

        #endregion

        #region Constructor & Destructor

        public DragTabControl()
        {
            _initializing = false;
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            _pages = new DragTabPageCollection(this);
            _visiblePages = new System.Collections.Generic.List<DragTabPage>();

            _btnClose = new HighlightButton(Win.NormeRel.Resources.Resources.DragTabBtnClose);
            Controls.Add(_btnClose);
            _btnClose.Click += new EventHandler(_btnClose_Click);

            _btnList = new HighlightButton(Win.NormeRel.Resources.Resources.DragTabBtnList);
            _btnList.Click += new EventHandler(_btnList_Click);
            Controls.Add(_btnList);

            _btnTabClose = new C1.Win.Util.TabCloseHelper(this);
            _btnTabClose.a(false);
            _btnTabClose.a(AnchorStyles.None);
            _btnTabClose.b(new EventHandler(_btnClose_Click));
        }

        #endregion

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DragTabPageCollection TabPages
        {
            get
            {
                return _pages;
            }
        }

        [DefaultValue(true)]
        public bool RaiseSelectedTabChanged
        {
            get
            {
                return _raiseSelectedTabChanged;
            }
            set
            {
                _raiseSelectedTabChanged = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DragTabPage SelectedTab
        {
            get
            {
                return _selected;
            }
            set
            {
                if (_selected != value)
                {
                    if (value != null && TabPages.IndexOf(value) < 0)
                    {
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
            get
            {
                return TabPages.IndexOf(_selected);
            }
            set
            {
                if (_initializing)
                {
                    _cachedSelected = value;
                    return;
                }
                SelectedTab = value > -1 ? TabPages[value] : null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Rectangle TabRectangle
        {
            get
            {
                var rc = ClientRectangle;
                rc.Height = _visiblePages.Count > 0 ? _visiblePages[0].TabBounds.Height : TextRenderer.MeasureText("Page 1", Font).Height + EXTRA_HEIGHT;
                rc.Width = _btnList.Left - (rc.Height / 2);

                if (_tabPosition == TabPlacement.b)
                {
                    rc.Y = ClientRectangle.Bottom - rc.Height - PEN_WIDTH;
                }

                return rc;
            }
        }

        [DefaultValue(true)]
        public bool ShowCloseButton
        {
            get
            {
                return _showCloseButton;
            }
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
            get
            {
                return _showTabCloseButton;
            }
            set
            {
                if (_showTabCloseButton != value)
                {
                    _showTabCloseButton = value;
                    _btnTabClose.a(value);
                    UpdateLayout();
                }
            }
        }

        [DefaultValue(true)]
        public bool TruncateTabs
        {
            get
            {
                return _truncateTabs;
            }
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
        public bool ShowToolTip
        {
            get
            {
                return _showToolTip;
            }
            set
            {
                _showToolTip = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1.Win.Util.TabCloseHelper TabCloseButton
        {
            get
            {
                return _btnTabClose;
            }
        }

        [DefaultValue(true)]
        public bool ShowTabSelectionButton
        {
            get
            {
                return _showTabSelectionButton;
            }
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
            get
            {
                return _showImagesOnTabs;
            }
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
            get
            {
                return _allowDragging;
            }
            set
            {
                _allowDragging = value;
            }
        }

        public TabPlacement TabPosition
        {
            get
            {
                return _tabPosition;
            }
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
        public new Padding Padding { get => base.Padding; set => base.Padding = value; }

        #endregion

        #region Public Methods

        public void BeginUpdate()
        {
            _updating++;
        }

        public void EndUpdate()
        {
            _updating--;
            if (_updating <= 0)
            {
                _updating = 0;
                UpdateLayout();
            }
        }

        public DragTabPage HitTest(int x, int y)
        {
            if (SelectedTab != null && SelectedTab.GraphicsPath.IsVisible(x, y))
            {
                return SelectedTab;
            }

            for (int i = _visiblePages.Count - 1; i >= 0; i--)
            {
                var page = _visiblePages[i];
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
            if (TabPages.Count == 0)
            {
                return;
            }
            for (var i = SelectedIndex + 1; i != SelectedIndex; i++)
            {
                if (i > TabPages.Count - 1)
                {
                    i = 0;
                }
                if (TabPages[i].TabVisible)
                {
                    SelectedIndex = i;
                    break;
                }
            }
        }

        public void PreviousPage()
        {
            if (TabPages.Count == 0)
            {
                return;
            }
            for (var i = SelectedIndex - 1; i != SelectedIndex; i--)
            {
                if (i < 0)
                {
                    i = TabPages.Count - 1;
                }
                if (TabPages[i].TabVisible)
                {
                    SelectedIndex = i;
                    break;
                }
            }
        }

        #endregion

        #region Internal Methods

        internal void ItemsChanged()
        {
            var index = _visiblePages.IndexOf(SelectedTab);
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
                SelectedTab = _visiblePages.Count > 0
                    ? _visiblePages[index < 0 ? 0 : (index > _visiblePages.Count - 1 ? _visiblePages.Count - 1 : index)]
                    : null;
            }
        }

        #endregion

        #region Private Methods

        private void UpdateLayout()
        {
            if (_updating > 0)
            {
                return;
            }

            var font = new Font(Font, FontStyle.Bold);
            int height = 0, y, width, x, right;
            Rectangle rcDrop;

            foreach (var page in _visiblePages)
            {
                height = Math.Max(height, TextRenderer.MeasureText(page.Text, font).Height);

                if (_showImagesOnTabs && page.Image != null)
                {
                    height = Math.Max(height, page.Image.Height);
                }

                if (_showTabCloseButton && page == SelectedTab)
                {
                    height = Math.Max(height, _btnTabClose.i().Height);
                }
            }

            x = 0;
            right = 0;
            width = TabRectangle.Width;
            y = _tabPosition == TabPlacement.b ? ClientRectangle.Bottom - height - EXTRA_HEIGHT - PEN_WIDTH : 0;

            foreach (var page in _visiblePages)
            {
                var rc = new Rectangle(x, y, 0, height);
                rc.Width = TextRenderer.MeasureText(page.Text, font).Width;

                if (_showImagesOnTabs && page.Image != null)
                {
                    rc.Width += page.Image.Width + EXTRA_WIDTH;
                }

                if (_showTabCloseButton && page == SelectedTab)
                {
                    rc.Width = rc.Width + _btnTabClose.i().Width + EXTRA_WIDTH;
                }

                if (_truncateTabs)
                {
                    rc.Width = Math.Min(rc.Width, GetMaxTabWidth(right++, width - x, height, font));
                }

                rc.Height += EXTRA_HEIGHT;
                page.TabBounds = rc;

                x = rc.Right + rc.Height - EXTRA_HEIGHT;
            }

            rcDrop = new Rectangle(Point.Empty, _btnClose.Size);
            if (_visiblePages.Count > 0)
            {
                rcDrop.Height = _visiblePages[0].TabBounds.Height - PEN_WIDTH;

                if (_tabPosition == TabPlacement.b)
                {
                    y += PEN_WIDTH * 2;
                }

                rcDrop.Location = new Point(ClientSize.Width - rcDrop.Width - EXTRA_WIDTH, y);

                _btnClose.Bounds = rcDrop;

                if (_showCloseButton)
                {
                    rcDrop.Offset(-rcDrop.Width - EXTRA_WIDTH, 0);
                }
                _btnClose.Visible = _showCloseButton;

                _btnList.Bounds = rcDrop;
                _btnList.Visible = _showTabSelectionButton;
            }
            else
            {
                _btnClose.Visible = false;
                _btnList.Visible = false;
            }

            if (_visiblePages.Count > 0)
            {
                EnsureTabVisible(_visiblePages[0]);
                EnsureTabVisible(SelectedTab);

                if (SelectedTab != null && !SelectedTab.PageVisible)
                {
                    SelectedTab.PageVisible = true;
                }
            }

            if (_visiblePages.Count > 0)
            {
                var tabheight = _visiblePages[0].TabBounds.Height;
                var padding = new Padding(1, _tabPosition != TabPlacement.b ? tabheight : PEN_WIDTH, 1, _tabPosition == TabPlacement.b ? tabheight : PEN_WIDTH);
                if (padding != Padding)
                {
                    Padding = padding;
                }
            }

            Invalidate();
        }

        private int GetMaxTabWidth(int index, int speceWidth, int height, Font font)
        {
            int maxTextWidth = 0, avgTextWidth = speceWidth;

            if (index < _visiblePages.Count)
            {
                var space = _visiblePages.Count - index;
                avgTextWidth = (speceWidth - height * space) / space;

                for (int i = index; i < _visiblePages.Count; i++)
                {
                    var page = _visiblePages[i];
                    var width = TextRenderer.MeasureText(string.IsNullOrEmpty(page.Text) ? string.Empty : page.Text.Substring(0, 1) + "...", font).Width;

                    if (_showImagesOnTabs && page.Image != null)
                    {
                        width += page.Image.Width + EXTRA_WIDTH;
                    }

                    if (_showTabCloseButton && page == SelectedTab)
                    {
                        width += _btnTabClose.i().Width + EXTRA_WIDTH;
                    }

                    if (width > maxTextWidth)
                    {
                        maxTextWidth = width;
                    }
                }
            }

            if (maxTextWidth > avgTextWidth)
            {
                avgTextWidth = maxTextWidth;
            }

            return avgTextWidth;
        }

        private void EnsureTabVisible(DragTabPage tab)
        {
            if (tab != null)
            {

                var rc = TabRectangle;
                rc.Width += 12; // to make some default space.

                var tabRect = Rectangle.Truncate(tab.GraphicsPath.GetBounds());

                if (!rc.Contains(tabRect))
                {
                    int offset = tabRect.X;
                    if (tabRect.Right > rc.Right)
                    {
                        tabRect.Offset(rc.Right - tabRect.Right, 0);
                    }
                    if (tabRect.X < 0)
                    {
                        tabRect.Offset(-tabRect.X, 0);
                    }

                    offset = tabRect.X - offset;
                    if (offset != 0)
                    {
                        if (tab.IsSelected && _visiblePages.IndexOf(tab) > 0)
                        {
                            offset += _btnTabClose.i().Width * (offset < 0 ? -1 : 1);
                        }

                        foreach (var page in _visiblePages)
                        {
                            tabRect = page.TabBounds;
                            tabRect.Offset(offset, 0);
                            page.TabBounds = tabRect;
                        }
                    }
                }
            }
        }

        #endregion

        #region Event Handlers

        private void _btnList_Click(object sender, EventArgs e)
        {
            var menu = new ContextMenuStrip();

            foreach (var page in _visiblePages)
            {
                var item = menu.Items.Add(page.Text, page.Image);
                item.Tag = page;
                item.Click += new EventHandler(item_Click);
            }

            if (menu.Items.Count > 0)
            {
                menu.Show(_btnList, new Point(0, _btnList.Height));
            }
        }

        private void item_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripItem;
            if (item != null && item.Tag is DragTabPage)
            {
                SelectedTab = (DragTabPage)item.Tag;
            }
        }

        private void _btnClose_Click(object sender, EventArgs e)
        {
            if (ClickCloseButton != null)
            {
                ClickCloseButton.Invoke(this, e);
            }
        }

        private bool CanProcessMnemonic(Control control)
        {
            if (!control.Enabled || !control.Visible)
            {
                return false;
            }

            return control.Parent == null || CanProcessMnemonic(control.Parent);
        }

        private void SetToolTip(Point point)
        {
            var page = HitTest(point.X, point.Y);

            if (page != null && page.TabIsInVisibleArea && page.IsTruncated)
            {
                if (_toolTip == null)
                {
                    _toolTip = new ToolTip();
                }
                if (_toolTip.GetToolTip(this) != page.Text)
                {
                    _toolTip.SetToolTip(this, string.Empty);
                    _toolTip.SetToolTip(this, page.Text);
                    return;
                }
            }
            else if (_toolTip != null)
            {
                _toolTip.SetToolTip(this, string.Empty);
            }
        }

        #endregion

        #region Protected Methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.LButton | Keys.Back | Keys.Control))
            {
                NextPage();
                return true;
            }
            else if (keyData == (Keys.LButton | Keys.Back | Keys.Shift | Keys.Control))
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
            var selected = SelectedTab;
            if (selected != null)
            {
                selected.Dock = DockStyle.Fill;
                selected.Parent = this;
                selected.TabVisible = true;
                selected.PageVisible = true;

                foreach (DragTabPage page in TabPages)
                {
                    if (page != selected)
                    {
                        page.PageVisible = false;
                    }
                }

                EnsureTabVisible(selected);
            }

            UpdateLayout();
            Invalidate();
            if (_raiseSelectedTabChanged && SelectedTabChanged != null)
            {
                SelectedTabChanged.Invoke(this, e);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                UpdateLayout();
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnResize(EventArgs eventargs)
        {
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
            if (_updating > 0)
            {
                return;
            }

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            foreach (var page in _visiblePages)
            {
                if (page != SelectedTab)
                {
                    page.OnPaintTab(e.Graphics);
                }
            }

            var rc = ClientRectangle;
            rc.Width--;
            rc.Height--;

            if (_visiblePages.Count > 0)
            {
                var height = _visiblePages[0].TabBounds.Height - PEN_WIDTH;

                if (_tabPosition != TabPlacement.b)
                {
                    rc.Y = height;
                }

                rc.Height -= height;
            }

            e.Graphics.DrawRectangle(Renderer.GetBorderPen(), rc);

            if (SelectedTab != null)
            {
                SelectedTab.OnPaintTab(e.Graphics);
            }

            if (_visiblePages.Count == 0)
            {
                _btnTabClose.a(false);
            }

            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();

            if (e.Button == MouseButtons.Left)
            {
                var page = HitTest(e.X, e.Y);
                if (page != null)
                {
                    SelectedTab = page;
                    if (_allowDragging)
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
                var page = HitTest(e.X, e.Y);
                if (page != null && page != SelectedTab)
                {
                    var selectedIndex = SelectedIndex;
                    var pageIndex = TabPages.IndexOf(page);
                    var center = page.TabBounds.X + (page.TabBounds.Width / 2);

                    if ((pageIndex > selectedIndex && e.X > center) || (pageIndex < selectedIndex && e.X < center))
                    {
                        var index = TabPages.IndexOf(page);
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
            if (!Capture)
            {
                _dragging = false;
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (drgevent.Data != null)
            {
                var point = PointToClient(new Point(drgevent.X, drgevent.Y));
                var page = HitTest(point.X, point.Y);

                if (page != null && page.AcceptDrop(drgevent.Data))
                {
                    drgevent.Effect = drgevent.AllowedEffect & DragDropEffects.Copy;
                    if (page != SelectedTab)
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
                foreach (DragTabPage page in _visiblePages)
                {
                    if (IsMnemonic(charCode, page.Text))
                    {
                        SelectedTab = page;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Hidden Base Class Elements

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ControlCollection Controls
        {
            get
            {
                return base.Controls;
            }
        }

        #endregion

        #region ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            SelectedIndex = _cachedSelected;
        }

        #endregion
    }
}
