// Written (plan268 P5, second half): the view half of the Windows Forms C1FlexViewerPane, in no part. The pane's own
// files (C1FlexViewerPane.cs, .2.cs, .3.cs) hold its theme colours, thumbnails and style; C1FlexViewerPane.Core.cs
// (the other written half) its fields and defaults, constructor, document source, page holders and busy state. This
// half holds what the page grid (PageGridPanel, PressedPointInfo), the zoom dialog and the parameter sections call:
// the zoom (mode, factor, its bounds and steps), the rotation, the page layout (columns, rows, facing pages,
// continuous, wide pages), navigation (the current page, the view history), links (the link cursor, hyperlink
// clicks, opening a link target), text selection, text search (over 443's C1TextSearchManager), outlines, the
// context menu, parameters' updates and printing (443's C1PrintOptions through the document source, plan268 D5).
// The logic follows the UWP sibling 422_C1Xaml/src/FlexViewer/C1FlexViewerPane.4-.6.cs member by member (read, not
// linked: there the pane is a templated XAML control over flip views; here it is a DxControl whose page viewer
// scrolls one PageGridPanel).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.BeldaTor;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer.Localization;
using C1.Win.GaldaZoPanel;

namespace C1.Win.FlexViewer
{
    /// <summary>A place the view can return to (a page and an offset on it, or a link target); NavigationTarget.</summary>
    internal interface INavigationTarget
    {
    }

    public partial class C1FlexViewerPane
    {
        #region fields

        internal const float def_MinZoomFactor = 0.05f;
        internal const float def_MaxZoomFactor = 20f;
        internal const FlexViewerZoomMode def_ZoomMode = FlexViewerZoomMode.PageWidth;
        // the zoom factors ZoomIn and ZoomOut step through (within MinZoomFactor..MaxZoomFactor)
        private static readonly float[] s_zoomSteps = { 0.05f, 0.1f, 0.25f, 0.5f, 0.75f, 1f, 1.25f, 1.5f, 2f, 3f, 4f, 6f, 8f, 12f, 16f, 20f };
        // the pointer travel (pixels) after which a press turns into a text selection
        private const int SelectionStartOffset = 4;
        // the room between pages (device-independent pixels at zoom 1) when the page grid has none of its own
        private const float PageSpacingDip = 10f;

        private FlexViewerZoomMode _zoomMode = def_ZoomMode;
        private float _zoomFactor = 1f;
        private float _minZoomFactor = def_MinZoomFactor;
        private float _maxZoomFactor = def_MaxZoomFactor;
        private bool _inUpdateZoom;

        private FlexViewerRotateView _rotateView = FlexViewerRotateView.NoRotation;
        private bool _facingPages;
        private bool _continuous = true;
        private int _pageColumns = 1;
        private int _pageRows = 1;
        private bool _wideLayout = true;
        private int _layoutFirstPage = -1;
        private int _layoutLastPage = -1;

        private readonly List<NavigationTarget> _backwardHistory = new List<NavigationTarget>();
        private readonly List<NavigationTarget> _forwardHistory = new List<NavigationTarget>();

        private bool _linkCursorMode;
        private bool _selectMouseMode;
        private PressedPointInfo _pressedPpi;
        private bool _selectionStarted;

        private bool _showOutlines = true;
        private bool _canShowOutlines = true;

        private C1FindTextParams _lastSearchParams;
        private int _searchedOnPage = -1;
        private bool _searchStarted;
        private bool _limitSearchToCurrentPage;

        private InputComponent _applyButton;

        #endregion

        #region zoom

        /// <summary>
        /// Gets or sets how the pages are scaled: to their actual size, to the width of the view, so that a whole page
        /// fits, or by <see cref="ZoomFactor"/> (Custom).
        /// </summary>
        [C1Description("C1FlexViewerPane.ZoomMode", "How the pages are scaled in the view.")]
        [C1Category("Behavior")]
        [DefaultValue(def_ZoomMode)]
        public FlexViewerZoomMode ZoomMode
        {
            get { return _zoomMode; }
            set
            {
                if (_zoomMode != value)
                {
                    _zoomMode = value;
                    UpdateZoom();
                    OnPropertyChanged("ZoomMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the scale of the pages (1 is the actual size). Setting it turns <see cref="ZoomMode"/> to
        /// Custom; the value is kept within <see cref="MinZoomFactor"/> and <see cref="MaxZoomFactor"/>.
        /// </summary>
        [C1Description("C1FlexViewerPane.ZoomFactor", "The scale of the pages (1 is the actual size).")]
        [C1Category("Behavior")]
        public new float ZoomFactor
        {
            get { return _zoomFactor; }
            set
            {
                bool modeChanged = _zoomMode != FlexViewerZoomMode.Custom;
                _zoomMode = FlexViewerZoomMode.Custom;
                SetZoomFactor(ClampZoom(value));
                if (modeChanged)
                    OnPropertyChanged("ZoomMode");
            }
        }

        /// <summary>The designer writes the factor only for a Custom zoom (the other modes compute it).</summary>
        protected internal bool ShouldSerializeZoomFactor()
        {
            return _zoomMode == FlexViewerZoomMode.Custom && _zoomFactor != 1f;
        }

        /// <summary>Gets or sets the smallest zoom factor.</summary>
        [C1Description("C1FlexViewerPane.MinZoomFactor", "The smallest zoom factor.")]
        [C1Category("Behavior")]
        [DefaultValue(def_MinZoomFactor)]
        public float MinZoomFactor
        {
            get { return _minZoomFactor; }
            set
            {
                if (value <= 0f || value > _maxZoomFactor)
                    throw new ArgumentOutOfRangeException("value");
                if (_minZoomFactor != value)
                {
                    _minZoomFactor = value;
                    if (_zoomFactor < value)
                        UpdateZoom();
                    OnPropertyChanged("MinZoomFactor");
                }
            }
        }

        /// <summary>Gets or sets the largest zoom factor.</summary>
        [C1Description("C1FlexViewerPane.MaxZoomFactor", "The largest zoom factor.")]
        [C1Category("Behavior")]
        [DefaultValue(def_MaxZoomFactor)]
        public float MaxZoomFactor
        {
            get { return _maxZoomFactor; }
            set
            {
                if (value < _minZoomFactor)
                    throw new ArgumentOutOfRangeException("value");
                if (_maxZoomFactor != value)
                {
                    _maxZoomFactor = value;
                    if (_zoomFactor > value)
                        UpdateZoom();
                    OnPropertyChanged("MaxZoomFactor");
                }
            }
        }

        /// <summary>Zooms in to the next larger step (at most <see cref="MaxZoomFactor"/>).</summary>
        public void ZoomIn()
        {
            float z = _zoomFactor;
            float next = _maxZoomFactor;
            foreach (float step in s_zoomSteps)
            {
                if (step > z * 1.001f)
                {
                    next = step;
                    break;
                }
            }
            ZoomFactor = next;
        }

        /// <summary>Zooms out to the next smaller step (at least <see cref="MinZoomFactor"/>).</summary>
        public void ZoomOut()
        {
            float z = _zoomFactor;
            float next = _minZoomFactor;
            for (int i = s_zoomSteps.Length - 1; i >= 0; i--)
            {
                if (s_zoomSteps[i] < z * 0.999f)
                {
                    next = s_zoomSteps[i];
                    break;
                }
            }
            ZoomFactor = next;
        }

        private float ClampZoom(float z)
        {
            if (float.IsNaN(z) || z < _minZoomFactor)
                return _minZoomFactor;
            if (z > _maxZoomFactor)
                return _maxZoomFactor;
            return z;
        }

        /// <summary>
        /// Takes the zoom factor the mode gives for the current view size and page layout (Custom keeps its factor).
        /// Called when the mode, the layout, the rotation or the view size change.
        /// </summary>
        internal void UpdateZoom()
        {
            if (_inUpdateZoom)
                return;
            _inUpdateZoom = true;
            try
            {
                float z = _zoomFactor;
                switch (_zoomMode)
                {
                    case FlexViewerZoomMode.ActualSize:
                        z = 1f;
                        break;
                    case FlexViewerZoomMode.PageWidth:
                    case FlexViewerZoomMode.WholePage:
                        z = GetFitZoom(_zoomMode == FlexViewerZoomMode.WholePage, z);
                        break;
                }
                SetZoomFactor(ClampZoom(z));
            }
            finally
            {
                _inUpdateZoom = false;
            }
        }

        /// <summary>
        /// The zoom that fits the laid-out page set into the page viewer: its width (PageWidth) or its width and the
        /// height of one row of pages (WholePage). Keeps the current factor while nothing is laid out.
        /// </summary>
        internal float GetFitZoom(bool wholePage, float current)
        {
            var viewer = _pageViewer;
            if (viewer == null || !HasPages || _layoutFirstPage < 0)
                return current;
            // the room inside the padding, no more than the viewer's final bounds (its grid cell)
            float viewW = Math.Min(viewer.ViewportWidth, viewer.PixelWidth), viewH = Math.Min(viewer.ViewportHeight, viewer.PixelHeight);
            if (viewW <= 0f || viewH <= 0f)
                return current;
            float contentW, contentH;
            GetLayoutSize(out contentW, out contentH);
            if (contentW <= 0f || contentH <= 0f)
                return current;
            // the spacing between the columns is laid out at the pages' scale
            int cols = LayoutColumns;
            if (_pagePanel != null && cols > 1)
                contentW += _pagePanel.HorizontalSpacing * (cols - 1);
            // pixels of the view per page unit at zoom 1
            float k = PageUnitToPixel;
            // a pixel less than the room, so rounding makes no scroll bar
            float z = (viewW - 1f) / (contentW * k);
            if (wholePage)
            {
                float zh = (viewH - 1f) / (contentH * k);
                if (zh < z)
                    z = zh;
            }
            return z > 0f ? z : current;
        }

        /// <summary>The size of one row of the laid-out pages in page units (the widest row, the tallest page).</summary>
        private void GetLayoutSize(out float width, out float height)
        {
            width = 0f;
            height = 0f;
            int cols = LayoutColumns;
            bool swap = EffectiveRotateView == FlexViewerRotateView.Rotation90Clockwise
                || EffectiveRotateView == FlexViewerRotateView.Rotation90CounterClockwise;
            float maxW = 0f;
            for (int i = _layoutFirstPage; i <= _layoutLastPage && i < _pageHolders.Count; i++)
            {
                var ph = _pageHolders[i];
                float w = swap ? ph.PageHeight : ph.PageWidth;
                float h = swap ? ph.PageWidth : ph.PageHeight;
                if (w > maxW)
                    maxW = w;
                if (h > height)
                    height = h;
            }
            width = maxW * cols;
        }

        /// <summary>Device-independent pixels per page unit (page holders measure pages in DIPs).</summary>
        private static float PageUnitToDip
        {
            get { return (float)Unit.Convert(1d, UnitTypeEnum.Dip, UnitTypeEnum.Dip); }
        }

        /// <summary>The control's pixels per page unit at zoom 1 (the host's scale of device-independent pixels).</summary>
        private float PageUnitToPixel
        {
            get { return base.ZoomFactor * PageUnitToDip; }
        }

        private void SetZoomFactor(float z)
        {
            if (_zoomFactor != z)
            {
                var target = _inUpdateZoom ? null : GetViewTarget();
                _zoomFactor = z;
                ApplyViewerZoom();
                OnPropertyChanged("ZoomFactor");
                if (target != null)
                    NavigateTo(target, false);
            }
            else
                ApplyViewerZoom();
        }

        /// <summary>The page viewer scales its content (the page grid, in page units) by the zoom in DIPs.</summary>
        private void ApplyViewerZoom()
        {
            var viewer = _pageViewer;
            if (viewer != null)
                viewer.ZoomFactor = _zoomFactor * PageUnitToDip;
        }

        /// <summary>Refits the zoom to the view after each layout (PageWidth and WholePage follow the page viewer's
        /// room: the pane's size, the outline and parameter panels shown).</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_zoomMode == FlexViewerZoomMode.PageWidth || _zoomMode == FlexViewerZoomMode.WholePage)
                UpdateZoom();
        }

        /// <summary>Lays the elements out now and refits a PageWidth or WholePage zoom to the page viewer's room.</summary>
        internal void RefitZoom()
        {
            if (_zoomMode == FlexViewerZoomMode.PageWidth || _zoomMode == FlexViewerZoomMode.WholePage)
            {
                UpdateLayout();
                UpdateZoom();
            }
        }

        #endregion

        #region rotation

        /// <summary>Gets or sets the rotation of the pages in the view.</summary>
        [C1Description("C1FlexViewerPane.RotateView", "The rotation of the pages in the view.")]
        [C1Category("Behavior")]
        [DefaultValue(FlexViewerRotateView.NoRotation)]
        public FlexViewerRotateView RotateView
        {
            get { return _rotateView; }
            set
            {
                if (_rotateView != value)
                {
                    var target = GetViewTarget();
                    _rotateView = value;
                    if (Paginated && HasPages)
                    {
                        // page target sizes depend on the rotation
                        for (int i = 0; i < _pageHolders.Count; i++)
                            _pageHolders[i].UpdateTargetSize();
                        UpdateZoom();
                        if (target != null)
                            NavigateTo(target, false);
                        // the thumbnails drawn so far show the old rotation
                        InvalidatePages(true);
                    }
                    OnPropertyChanged("RotateView");
                }
            }
        }

        /// <summary>The rotation in effect: non-paginated content is never rotated.</summary>
        internal FlexViewerRotateView EffectiveRotateView
        {
            get { return Paginated ? _rotateView : FlexViewerRotateView.NoRotation; }
        }

        #endregion

        #region layout

        /// <summary>Gets or sets whether pages are shown in pairs, the first page alone on the right.</summary>
        [C1Description("C1FlexViewerPane.FacingPages", "Shows pages in pairs, the first page alone on the right.")]
        [C1Category("Layout")]
        [DefaultValue(false)]
        public bool FacingPages
        {
            get { return _facingPages; }
            set
            {
                SetLayoutProperty(ref _facingPages, value, "FacingPages");
            }
        }

        /// <summary>Gets or sets whether all pages scroll in one view (else one page set of PageRows rows is shown).</summary>
        [C1Description("C1FlexViewerPane.Continuous", "Shows all pages in one scrolling view.")]
        [C1Category("Layout")]
        [DefaultValue(true)]
        public bool Continuous
        {
            get { return _continuous; }
            set
            {
                SetLayoutProperty(ref _continuous, value, "Continuous");
            }
        }

        /// <summary>Gets or sets the number of page columns (not used with facing pages).</summary>
        [C1Description("C1FlexViewerPane.PageColumns", "The number of page columns.")]
        [C1Category("Layout")]
        [DefaultValue(1)]
        public int PageColumns
        {
            get { return _pageColumns; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                SetLayoutProperty(ref _pageColumns, value, "PageColumns");
            }
        }

        /// <summary>Gets or sets the number of page rows of a page set (not used in continuous view).</summary>
        [C1Description("C1FlexViewerPane.PageRows", "The number of page rows in a page set.")]
        [C1Category("Layout")]
        [DefaultValue(1)]
        public int PageRows
        {
            get { return _pageRows; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                SetLayoutProperty(ref _pageRows, value, "PageRows");
            }
        }

        /// <summary>Gets or sets whether wide pages (a page's horizontal parts) are placed side by side in one row.</summary>
        [C1Description("C1FlexViewerPane.WideLayout", "Places the horizontal parts of wide pages side by side.")]
        [C1Category("Layout")]
        [DefaultValue(true)]
        public bool WideLayout
        {
            get { return _wideLayout; }
            set
            {
                if (_wideLayout != value)
                {
                    _wideLayout = value;
                    if (_hasWidePages)
                        RelayoutPages();
                    OnPropertyChanged("WideLayout");
                }
            }
        }

        /// <summary>Indicates whether the document has wide pages (pages with horizontal parts, C1Page.X &gt; 0).</summary>
        [Browsable(false)]
        public bool HasWidePages
        {
            get { return _hasWidePages; }
            internal set
            {
                if (_hasWidePages != value)
                {
                    _hasWidePages = value;
                    // a wide page found after the layout: its parts go side by side
                    if (value && UseWideLayout && _layoutFirstPage >= 0)
                        RelayoutPages();
                    OnPropertyChanged("HasWidePages");
                }
            }
        }

        /// <summary>The page columns of the layout: two with facing pages, one when not paginated.</summary>
        private int LayoutColumns
        {
            get
            {
                if (!Paginated)
                    return 1;
                if (UseWideLayout)
                {
                    int cols = 1;
                    for (int i = 0; i < _pageHolders.Count; i++)
                    {
                        var page = _pageHolders[i].Page;
                        if (page != null && page.X + 1 > cols)
                            cols = page.X + 1;
                    }
                    return cols;
                }
                return _facingPages ? 2 : _pageColumns;
            }
        }

        private bool UseWideLayout
        {
            get { return Paginated && _hasWidePages && _wideLayout && !_facingPages && _pageColumns == 1; }
        }

        /// <summary>The index of the page set that holds the page (0 in continuous or non-paginated view).</summary>
        internal int GetPageSetIndex(int pageIndex)
        {
            if (!Paginated || _continuous)
                return 0;
            int rows = _pageRows;
            if (UseWideLayout)
            {
                var page = pageIndex < _pageHolders.Count ? _pageHolders[pageIndex].Page : null;
                return (page != null ? page.Y : pageIndex) / rows;
            }
            int perSet = rows * (_facingPages ? 2 : _pageColumns);
            // with facing pages the first set holds one page fewer (the first page is alone on the right)
            return _facingPages ? (pageIndex + 1) / perSet : pageIndex / perSet;
        }

        private void SetLayoutProperty<T>(ref T field, T value, string name)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                RelayoutPages();
                OnPropertyChanged(name);
            }
        }

        private void RelayoutPages()
        {
            if (!HasPages)
                return;
            var target = GetViewTarget();
            UpdatePagesLayout();
            if (target != null)
                NavigateTo(target, false);
        }

        /// <summary>
        /// Fills the page grid with the pages of the current page set (all pages in continuous or non-paginated view),
        /// each in a PageFrameElement at its row and column, and refits the zoom.
        /// </summary>
        internal void UpdatePagesLayout()
        {
            var panel = _pagePanel;
            if (panel == null)
                return;
            panel.Elements.Clear(true);
            _layoutFirstPage = _layoutLastPage = -1;
            // the grid's spacing is laid out at the pages' scale (page units)
            if (panel.HorizontalSpacing == 0f && panel.VerticalSpacing == 0f)
                panel.HorizontalSpacing = panel.VerticalSpacing = PageSpacingDip / PageUnitToDip;
            int count = _pageHolders.Count;
            if (count > 0)
            {
                int first = 0, last = count - 1;
                bool wide = UseWideLayout;
                if (Paginated && !_continuous)
                {
                    int set = GetPageSetIndex(Math.Min(Math.Max(_pageIndex, 0), count - 1));
                    if (wide)
                    {
                        first = -1;
                        for (int i = 0; i < count; i++)
                        {
                            if (GetPageSetIndex(i) == set)
                            {
                                if (first < 0)
                                    first = i;
                                last = i;
                            }
                        }
                    }
                    else
                    {
                        int perSet = _pageRows * (_facingPages ? 2 : _pageColumns);
                        if (_facingPages)
                        {
                            first = set == 0 ? 0 : set * perSet - 1;
                            last = set * perSet + perSet - 2;
                        }
                        else
                        {
                            first = set * perSet;
                            last = first + perSet - 1;
                        }
                    }
                    if (last >= count)
                        last = count - 1;
                }
                int cols = _facingPages && Paginated ? 2 : (Paginated ? _pageColumns : 1);
                for (int i = first; i <= last; i++)
                {
                    C1PageHolder ph = _pageHolders[i];
                    int row, col;
                    if (wide)
                    {
                        var page = ph.Page;
                        row = (page != null ? page.Y : i) % Math.Max(1, _continuous ? int.MaxValue : _pageRows);
                        col = page != null ? page.X : 0;
                    }
                    else if (cols == 2 && _facingPages)
                    {
                        // the first page sits alone on the right
                        int k = i - first + (first == 0 ? 1 : 0);
                        row = k / 2;
                        col = k % 2;
                    }
                    else
                    {
                        int k = i - first;
                        row = k / cols;
                        col = k % cols;
                    }
                    panel.AddElement(new PageFrameElement(ph), row, col);
                    ph.UpdateTargetSize();
                }
                _layoutFirstPage = first;
                _layoutLastPage = last;
            }
            UpdateZoom();
            panel.Invalidate();
        }

        #endregion

        #region navigation and history

        /// <summary>Gets or sets the index of the current page (0-based); setting it shows the page and records the history.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                if (HasPages && value != _pageIndex)
                    NavigateTo(new NavigationTarget(value), true);
            }
        }

        private void SetPageIndexInternal(int pageIndex)
        {
            if (_pageIndex != pageIndex)
            {
                _pageIndex = pageIndex;
                OnPropertyChanged("PageIndex");
            }
        }

        /// <summary>
        /// Takes the page at the top of the page viewer as the current page (called when the view scrolls).
        /// </summary>
        internal void UpdatePageIndexFromView()
        {
            var viewer = _pageViewer;
            if (!HasPages || viewer == null || _layoutFirstPage < 0 || _activeTarget != null)
                return;
            float top = viewer.PixelVerticalOffset;
            float left = viewer.PixelHorizontalOffset;
            int best = -1;
            for (int i = _layoutFirstPage; i <= _layoutLastPage && i < _pageHolders.Count; i++)
            {
                RectF rc;
                var pe = _pageHolders[i].PageElement;
                if (pe != null && _pagePanel.GetChildBounds(pe, false, out rc) && rc.Bottom > top + 1f && rc.Right > left + 1f)
                {
                    best = i;
                    break;
                }
            }
            if (best >= 0)
                SetPageIndexInternal(best);
        }

        /// <summary>Indicates whether <see cref="NavigateBackward"/> can go back.</summary>
        [Browsable(false)]
        public bool HasBackwardHistory
        {
            get { return _backwardHistory.Count > 0; }
        }

        /// <summary>Indicates whether <see cref="NavigateForward"/> can go forward.</summary>
        [Browsable(false)]
        public bool HasForwardHistory
        {
            get { return _forwardHistory.Count > 0; }
        }

        /// <summary>Returns to the previous place in the view history.</summary>
        public void NavigateBackward()
        {
            int idx = _backwardHistory.Count - 1;
            if (HasPages && idx >= 0)
            {
                NavigationTarget target = _backwardHistory[idx];
                // the current place goes to the forward list; the jump itself records no history
                var current = GetViewTarget();
                if (current != null)
                    _forwardHistory.Add(current);
                _backwardHistory.RemoveAt(idx);
                OnHistoryChanged();
                NavigateTo(target, false);
            }
        }

        /// <summary>Goes to the next place in the view history.</summary>
        public void NavigateForward()
        {
            int idx = _forwardHistory.Count - 1;
            if (HasPages && idx >= 0)
            {
                NavigationTarget target = _forwardHistory[idx];
                var current = GetViewTarget();
                if (current != null)
                    _backwardHistory.Add(current);
                _forwardHistory.RemoveAt(idx);
                OnHistoryChanged();
                NavigateTo(target, false);
            }
        }

        /// <summary>Clears the view history.</summary>
        public void ClearHistory()
        {
            if (_backwardHistory.Count > 0 || _forwardHistory.Count > 0)
            {
                _backwardHistory.Clear();
                _forwardHistory.Clear();
                OnHistoryChanged();
            }
        }

        private void AddTargetToHistory(NavigationTarget target)
        {
            if (target != null)
            {
                // a new navigation drops the forward list
                _backwardHistory.Add(target);
                _forwardHistory.Clear();
                OnHistoryChanged();
            }
        }

        private void OnHistoryChanged()
        {
            OnPropertyChanged("HasBackwardHistory");
            OnPropertyChanged("HasForwardHistory");
        }

        /// <summary>
        /// Shows the target's page (switching the page set when needed) and scrolls to the target's place on it;
        /// with updateHistory the place left is recorded.
        /// </summary>
        internal void NavigateTo(NavigationTarget target, bool updateHistory)
        {
            if (target == null || !HasPages)
                return;
            int count = _pageHolders.Count;
            int pageIndex = target.PageIndex;
            if (pageIndex >= count)
                pageIndex = count - 1;
            if (pageIndex < 0)
                pageIndex = 0;
            if (target.PageIndex != pageIndex)
                target = new NavigationTarget(pageIndex);
            // while the thumbnails show, the page view's place is the one stored when they came (ThumbViewActive)
            bool thumbs = ThumbViewActive;
            if (updateHistory)
            {
                var current = GetViewTarget();
                if (current == null || !current.SameTarget(target))
                    AddTargetToHistory(current);
            }
            SetPageIndexInternal(pageIndex);
            if (thumbs)
            {
                // shown when the page view comes back
                _storedTarget = target;
                return;
            }
            if (_layoutFirstPage < 0 || pageIndex < _layoutFirstPage || pageIndex > _layoutLastPage)
                UpdatePagesLayout();
            _activeTarget = target;
            ApplyActiveTarget();
        }

        /// <summary>Scrolls the page viewer to the pending target once its page is laid out.</summary>
        internal void ApplyActiveTarget()
        {
            var target = _activeTarget;
            var viewer = _pageViewer;
            if (target == null || viewer == null || target.PageIndex >= _pageHolders.Count)
                return;
            if (target.PageIndex < _layoutFirstPage || target.PageIndex > _layoutLastPage)
            {
                // the target's page is in another page set
                SetPageIndexInternal(target.PageIndex);
                UpdatePagesLayout();
            }
            UpdateLayout();
            var ph = _pageHolders[target.PageIndex];
            var pe = ph.PageElement;
            RectF rc;
            if (pe == null || !_pagePanel.GetChildBounds(pe, false, out rc))
                return;
            float z = pe.ActualZoom;
            float x = 0f, y = 0f;
            if (target.HasOffset)
            {
                // page units to the rotated view
                float tx = target.OffsetX, ty = target.OffsetY;
                switch (EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        x = ph.PageHeight - ty;
                        y = tx;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        x = ty;
                        y = ph.PageWidth - tx;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        x = ph.PageWidth - tx;
                        y = ph.PageHeight - ty;
                        break;
                    default:
                        x = tx;
                        y = ty;
                        break;
                }
                x = x * z - _linkOverpan.Width;
                y = y * z - _linkOverpan.Height;
                if (x < 0f)
                    x = 0f;
                if (y < 0f)
                    y = 0f;
            }
            _activeTarget = null;
            float sx = viewer.PixelHorizontalOffset;
            if (target.HasOffset)
            {
                // horizontally the view moves only when the target is out of it
                float left = rc.Left + x;
                if (left < sx || left > sx + viewer.PixelWidth - _linkOverpan.Width * 2)
                    sx = left;
            }
            viewer.SetPixelScrollOffset(sx, rc.Top + y);
        }

        /// <summary>A target asked for before its page was laid out (or while the thumbnails showed) is scrolled to
        /// when the pane paints.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_activeTarget != null && HasPages && !ThumbViewActive)
                ApplyActiveTarget();
            base.OnPaint(e);
        }

        /// <summary>
        /// The current place of the view: the current page and the offset of the view's top left corner on it (page
        /// units, unrotated); with usePending a target not yet scrolled to is returned as it is.
        /// </summary>
        internal NavigationTarget GetTarget(bool usePending)
        {
            if (!HasPages || _pageIndex < 0 || _pageIndex >= _pageHolders.Count)
                return null;
            if (usePending && _activeTarget != null)
                return _activeTarget;
            var ph = _pageHolders[_pageIndex];
            var pe = ph.PageElement;
            var viewer = _pageViewer;
            RectF rc;
            if (pe == null || viewer == null || !_pagePanel.GetChildBounds(pe, false, out rc))
                return new NavigationTarget(_pageIndex);
            float z = pe.ActualZoom;
            if (z <= 0f)
                return new NavigationTarget(_pageIndex);
            float x = (viewer.PixelHorizontalOffset - rc.Left + _linkOverpan.Width) / z;
            float y = (viewer.PixelVerticalOffset - rc.Top + _linkOverpan.Height) / z;
            float tx, ty;
            // the view's offset back through the rotation, so the target holds when the rotation changes
            switch (EffectiveRotateView)
            {
                case FlexViewerRotateView.Rotation90Clockwise:
                    tx = y;
                    ty = ph.PageHeight - x;
                    break;
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    tx = ph.PageWidth - y;
                    ty = x;
                    break;
                case FlexViewerRotateView.Rotation180:
                    tx = ph.PageWidth - x;
                    ty = ph.PageHeight - y;
                    break;
                default:
                    tx = x;
                    ty = y;
                    break;
            }
            return new NavigationTarget(_pageIndex, tx, ty);
        }

        /// <summary>The page view's place: while the thumbnails show, the one stored when they came.</summary>
        private NavigationTarget GetViewTarget()
        {
            return ThumbViewActive ? _storedTarget : GetTarget(false);
        }

        /// <summary>Goes to a bookmark's place (its page and the top left of its bounds).</summary>
        internal void NavigateToBookmark(C1BookmarkPosition bp, bool updateHistory)
        {
            if (bp == null || bp.PageIndex < 0 || bp.PageIndex >= _pageHolders.Count)
                return;
            var doc = DocumentSource == null ? null : DocumentSource.Document;
            var units = doc == null ? UnitTypeEnum.Document : doc.MeasurementUnits;
            var b = bp.PageBounds;
            var rc = new RectF
            {
                Left = (float)Unit.Convert(b.Left, units, UnitTypeEnum.Dip),
                Top = (float)Unit.Convert(b.Top, units, UnitTypeEnum.Dip),
                Right = (float)Unit.Convert(b.Right, units, UnitTypeEnum.Dip),
                Bottom = (float)Unit.Convert(b.Bottom, units, UnitTypeEnum.Dip),
            };
            NavigateTo(new NavigationTarget(bp.PageIndex, rc), updateHistory);
        }

        #endregion

        #region links

        /// <summary>Occurs when a hyperlink is clicked; cancel it to keep the link target from opening.</summary>
        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;

        /// <summary>Occurs when the pointer is over a hyperlink.</summary>
        public event EventHandler<HyperlinkHoveredEventArgs> HyperlinkHovered;

        /// <summary>Raises <see cref="HyperlinkClicked"/>.</summary>
        protected internal virtual void OnHyperlinkClicked(HyperlinkClickedEventArgs e)
        {
            var h = HyperlinkClicked;
            if (h != null)
                h(this, e);
        }

        /// <summary>Raises <see cref="HyperlinkHovered"/>.</summary>
        protected internal virtual void OnHyperlinkHovered(HyperlinkHoveredEventArgs e)
        {
            var h = HyperlinkHovered;
            if (h != null)
                h(this, e);
        }

        /// <summary>Whether the pointer is over a link (the page grid shows the hand and a click opens the link).</summary>
        internal bool LinkCursorMode
        {
            get { return _linkCursorMode; }
            set { _linkCursorMode = value; }
        }

        /// <summary>Turns the link cursor on over a hyperlink (raising HyperlinkHovered) and off elsewhere.</summary>
        internal void UpdateCursorMode(HitTestInfo hti)
        {
            // with no pages, or while busy, hovering shows no link state
            if (!HasPages || BusyInternal || hti == null)
            {
                StopLinkCursorMode();
                return;
            }
            var link = hti.Hyperlink;
            if (link == null)
                LinkCursorMode = false;
            else
            {
                LinkCursorMode = true;
                OnHyperlinkHovered(new HyperlinkHoveredEventArgs(link));
            }
        }

        internal void StopLinkCursorMode()
        {
            if (_linkCursorMode)
                LinkCursorMode = false;
        }

        /// <summary>
        /// Opens a link target: a file link opens the file; a document action (drill-down, sorting) runs on the
        /// document source and shows the place it gives; a page or bookmark target is shown with the history recorded.
        /// </summary>
        internal void OpenLinkTarget(C1LinkTargetBase linkTarget)
        {
            if (linkTarget == null)
                return;
            var fileTarget = linkTarget as C1LinkTargetFile;
            if (fileTarget != null)
            {
                fileTarget.Open();
                return;
            }
            var ds = DocumentSource;
            if (ds == null)
                return;
            BeldaTorAction a = linkTarget.DocumentAction;
            if (a != null)
            {
                // the place is taken before the action, which rebuilds the pages
                NavigationTarget nt = GetViewTarget();
                C1BookmarkPosition bp = null;
                using (new BusySection(this))
                {
                    try
                    {
                        bp = ds.ExecuteAction(a);
                        // the action made the pages again: the holders take the new ones
                        _regenerated = false;
                        if (HasPages)
                            ClearPages();
                        if (ds.PageCount > 0)
                            FillPages();
                    }
                    catch (Exception ex)
                    {
                        OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.CustomAction));
                    }
                }
                if (bp != null)
                {
                    AddTargetToHistory(nt);
                    NavigateToBookmark(bp, false);
                }
                else
                    NavigateTo(nt, false);
            }
            else
            {
                var lt = linkTarget as C1LinkTarget;
                if (linkTarget is C1LinkTargetPage || (lt != null && lt.Bookmark != null))
                {
                    C1BookmarkPosition bp = ds.GetLinkTargetPosition(linkTarget);
                    if (bp != null)
                        NavigateToBookmark(bp, true);
                }
            }
        }

        #endregion

        #region selection

        /// <summary>Gets or sets whether the mouse selects text (else it pans the pages).</summary>
        [C1Description("C1FlexViewerPane.SelectMouseMode", "Whether the mouse selects text (else it pans the pages).")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool SelectMouseMode
        {
            get { return _selectMouseMode; }
            set
            {
                if (_selectMouseMode != value)
                {
                    _selectMouseMode = value;
                    StopSelection();
                    OnPropertyChanged("SelectMouseMode");
                }
            }
        }

        /// <summary>Indicates whether some text of the document is selected.</summary>
        [Browsable(false)]
        public bool HasSelection
        {
            get { return HasPages && _selectedRange != null; }
        }

        /// <summary>The selected text range; setting a range selects it, null clears the selection.</summary>
        internal BeldaTorRange SelectedRange
        {
            get { return _selectedRange; }
            set
            {
                if (value == null)
                    ClearSelection();
                else
                    SetSelectedRange(value);
            }
        }

        private bool SetSelectedRange(BeldaTorRange range)
        {
            if (range == null)
                return false;
            _selectedRange = range;
            InvalidatePages(false);
            OnPropertyChanged("HasSelection");
            return true;
        }

        /// <summary>
        /// Selects the whole document's text when paginated (if the source supports selection in paginated mode),
        /// else the current page's.
        /// </summary>
        public void SelectAll()
        {
            var ds = DocumentSource;
            var g = Graphics;
            if (!HasPages || ds == null || g == null)
                return;
            BeldaTorRange rg = null;
            if (ds.Paginated)
            {
                if (ds.Features.SupportsTextSelectionInPaginatedMode)
                    rg = ds.GetWholeDocumentRange(g);
            }
            else if (_pageIndex < _pageHolders.Count)
            {
                var page = _pageHolders[_pageIndex].Page;
                if (page != null)
                    rg = ds.GetPageDocumentRange(page, g);
            }
            if (rg != null)
                SetSelectedRange(rg);
        }

        /// <summary>Clears the selection.</summary>
        public void ClearSelection()
        {
            if (_selectedRange != null)
            {
                _selectedRange = null;
                if (_pagePanel != null)
                    _pagePanel.ClearSelPageHolders();
                InvalidatePages(false);
                OnPropertyChanged("HasSelection");
            }
        }

        /// <summary>The selected text, or an empty string.</summary>
        public string GetSelectionAsText()
        {
            return HasSelection ? _selectedRange.GetText() ?? string.Empty : string.Empty;
        }

        /// <summary>Copies the selected text to the clipboard.</summary>
        public void CopySelectionToClipboard()
        {
            string s = GetSelectionAsText();
            if (s.Length > 0)
                Clipboard.SetText(s);
        }

        /// <summary>Selects the word at the pressed point (or clears the selection outside text).</summary>
        internal bool SelectWord(PressedPointInfo ppi)
        {
            var ds = DocumentSource;
            if (ds != null && ppi.Hti.IsInsideText && ppi.Hti.TextPosition != null)
                return SetSelectedRange(ds.GetWordDocumentRange(ppi.Hti.TextPosition, Graphics));
            ClearSelection();
            return false;
        }

        /// <summary>Where the left button was pressed (the start of a selection or of a link click).</summary>
        internal PressedPointInfo PressedInfo
        {
            get { return _pressedPpi; }
            set
            {
                StopSelection();
                _pressedPpi = value;
            }
        }

        /// <summary>
        /// Extends the selection from the pressed point to this one; the selection starts once the pointer has moved
        /// a few pixels from where it was pressed.
        /// </summary>
        internal void UpdateSelection(PressedPointInfo ppi)
        {
            var ds = DocumentSource;
            BeldaTorTextPosition tp = ppi.Hti.TextPosition;
            if (!_selectionStarted)
            {
                if (_pressedPpi != null && tp != null && _pressedPpi.Hti.TextPosition != null)
                {
                    if (Math.Abs(ppi.ClientX - _pressedPpi.ClientX) > SelectionStartOffset || Math.Abs(ppi.ClientY - _pressedPpi.ClientY) > SelectionStartOffset)
                        _selectionStarted = true;
                }
            }
            if (_selectionStarted && tp != null && ds != null)
                SetSelectedRange(ds.GetDocumentRange(_pressedPpi.Hti.TextPosition, tp, Graphics));
        }

        internal void StopSelection()
        {
            _selectionStarted = false;
            _pressedPpi = null;
        }

        /// <summary>
        /// The element's bounds in the pane's client pixels (each parent's place added); with clip, only the part
        /// its parents show. False when the element is hidden or not laid out.
        /// </summary>
        internal bool GetElementBounds(DxElement element, bool clip, out RectF bounds)
        {
            if (!clip)
                return GetClientBounds(element, out bounds);
            bounds = RectF.Empty;
            var root = RootElement;
            if (root == null || element == null || element == root || !root.GetChildBounds(element, true, out bounds))
                return false;
            bounds.Offset(root.PixelLeft, root.PixelTop);
            return true;
        }

        #endregion

        #region find

        /// <summary>Gets or sets whether the search looks only through the current page.</summary>
        [C1Description("C1FlexViewerPane.LimitSearchToCurrentPage", "Whether the search looks only through the current page.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool LimitSearchToCurrentPage
        {
            get { return _limitSearchToCurrentPage; }
            set
            {
                if (_limitSearchToCurrentPage != value)
                {
                    _limitSearchToCurrentPage = value;
                    OnPropertyChanged("LimitSearchToCurrentPage");
                }
            }
        }

        /// <summary>Indicates whether a search has been started (and not reset).</summary>
        [Browsable(false)]
        public bool SearchStarted
        {
            get { return _searchStarted; }
        }

        private void InitSearchManager()
        {
            DoneSearchManager();
            if (DocumentSource != null)
                _textSearchManager = new C1TextSearchManager(DocumentSource);
        }

        private void DoneSearchManager()
        {
            if (_textSearchManager != null)
            {
                _textSearchManager.Dispose();
                _textSearchManager = null;
            }
        }

        /// <summary>Clears the found text and the search context.</summary>
        public bool ResetSearch()
        {
            _lastSearchParams = null;
            _searchedOnPage = -1;
            if (_searchStarted)
            {
                DoneSearchManager();
                _searchStarted = false;
                InvalidatePages(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the text: the first match from the current page on (the whole document, or the current page with
        /// <see cref="LimitSearchToCurrentPage"/>); the same search again goes to the next (or, searchUp, the previous)
        /// match. The match is shown; null when there is none.
        /// </summary>
        public C1FoundPosition SearchText(string text, bool matchWholeWord, bool matchCase, bool searchUp)
        {
            var ds = DocumentSource;
            if (!HasPages || ds == null || string.IsNullOrEmpty(text))
                return null;
            try
            {
                var last = _lastSearchParams;
                int searchedOnPage = _limitSearchToCurrentPage ? _pageIndex : -1;
                C1FoundPosition fp;
                if (_textSearchManager != null && last != null && last.Text == text && last.WholeWord == matchWholeWord
                    && last.MatchCase == matchCase && _searchedOnPage == searchedOnPage && _textSearchManager.ActiveFoundPosition != null)
                {
                    fp = searchUp ? SearchPrevious() : SearchNext();
                }
                else
                {
                    InitSearchManager();
                    _lastSearchParams = new C1FindTextParams(text, matchWholeWord, matchCase);
                    _searchedOnPage = searchedOnPage;
                    _searchStarted = true;
                    fp = _textSearchManager.FindStart(Math.Max(_pageIndex, 0), !_limitSearchToCurrentPage, _lastSearchParams);
                    ShowTextPosition(fp);
                }
                if (fp == null)
                    InvalidatePages(false);
                return fp;
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.FindAction));
                return null;
            }
        }

        /// <summary>Goes to the next match of the last search.</summary>
        public C1FoundPosition SearchNext()
        {
            var tsm = _textSearchManager;
            if (tsm == null || tsm.ActiveFoundPosition == null)
                return null;
            var fp = tsm.FindNext(tsm.ActiveFoundPosition);
            ShowTextPosition(fp);
            return fp;
        }

        /// <summary>Goes to the previous match of the last search.</summary>
        public C1FoundPosition SearchPrevious()
        {
            var tsm = _textSearchManager;
            if (tsm == null || tsm.ActiveFoundPosition == null)
                return null;
            var fp = tsm.FindPrevious(tsm.ActiveFoundPosition);
            ShowTextPosition(fp);
            return fp;
        }

        /// <summary>Makes the match the active one and scrolls it into view.</summary>
        public void ShowTextPosition(C1FoundPosition fp)
        {
            if (fp == null || _textSearchManager == null)
                return;
            _textSearchManager.ActiveFoundPosition = fp;
            var page = fp.GetPage();
            var b = fp.GetBounds();
            var units = page.Document == null ? UnitTypeEnum.Document : page.Document.MeasurementUnits;
            var rc = new RectF
            {
                Left = (float)Unit.Convert(b.Left, units, UnitTypeEnum.Dip),
                Top = (float)Unit.Convert(b.Top, units, UnitTypeEnum.Dip),
                Right = (float)Unit.Convert(b.Right, units, UnitTypeEnum.Dip),
                Bottom = (float)Unit.Convert(b.Bottom, units, UnitTypeEnum.Dip),
            };
            NavigateTo(new NavigationTarget(page.PageIndex, rc), false);
            InvalidatePages(false);
        }

        #endregion

        #region outlines

        /// <summary>Gets or sets whether the outline panel is shown (when the document has outlines).</summary>
        [C1Description("C1FlexViewerPane.ShowOutlines", "Whether the outline panel is shown when the document has outlines.")]
        [C1Category("Outlines")]
        [DefaultValue(true)]
        public bool ShowOutlines
        {
            get { return _showOutlines; }
            set
            {
                if (_showOutlines != value)
                {
                    _showOutlines = value;
                    UpdateOutlinesVisibility();
                    OnPropertyChanged("ShowOutlines");
                }
            }
        }

        /// <summary>Gets or sets whether the outline panel may be shown at all.</summary>
        [C1Description("C1FlexViewerPane.CanShowOutlines", "Whether the outline panel can be shown.")]
        [C1Category("Outlines")]
        [DefaultValue(true)]
        public bool CanShowOutlines
        {
            get { return _canShowOutlines; }
            set
            {
                if (_canShowOutlines != value)
                {
                    _canShowOutlines = value;
                    UpdateOutlinesVisibility();
                    OnPropertyChanged("CanShowOutlines");
                }
            }
        }

        /// <summary>Indicates whether the shown document has outline entries.</summary>
        [Browsable(false)]
        public bool HasOutlines
        {
            get { return HasPages && _outlineNodes != null && _outlineNodes.Count > 0; }
        }

        /// <summary>Shows the outline panel when it is wanted, allowed and has entries; hides it otherwise.</summary>
        internal void UpdateOutlinesVisibility()
        {
            bool visible = _showOutlines && _canShowOutlines && HasOutlines;
            if (OutlinePanelVisible != visible)
            {
                OutlinePanelVisible = visible;
                RefitZoom();
            }
        }

        #endregion

        #region context menu

        /// <summary>Occurs when the context menu should be shown (right click, the menu key or Shift+F10).</summary>
        public event EventHandler<ContextMenuPopupEventArgs> ContextMenuPopup;

        /// <summary>Raises <see cref="ContextMenuPopup"/>: from the keyboard, or at the screen point.</summary>
        internal void OnContextMenuPopup(bool fromKeyboard, int x, int y)
        {
            var h = ContextMenuPopup;
            if (h != null)
                h(this, fromKeyboard ? new ContextMenuPopupEventArgs() : new ContextMenuPopupEventArgs(x, y));
        }

        internal bool HasContextMenuHandler()
        {
            return ContextMenuPopup != null;
        }

        #endregion

        #region parameters

        /// <summary>The Apply button of the parameter panel (a change made while it holds the capture waits for it).</summary>
        internal InputComponent ApplyButton
        {
            get { return _applyButton; }
            set { _applyButton = value; }
        }

        /// <summary>
        /// A parameter section's value changed (its value is in its parameter): the other sections are checked again,
        /// the document source's validation may show an error on the changed one, and the sections take the
        /// parameters' values back (the validation may have normalised them), as 422's ParametersView does.
        /// </summary>
        internal void UpdateParameters(BaseParamSection section)
        {
            foreach (var s in _paramSections)
            {
                if (s != section)
                    s.CheckValue();
            }
            var ds = DocumentSource;
            if (ds == null || section.IsError)
                return;
            var errors = ds.ValidateParameters();
            if (errors != null)
            {
                foreach (var ve in errors)
                {
                    if (ve.Parameter == section.Parameter)
                    {
                        section.ShowErrMessage(ve.ErrorMessage);
                        break;
                    }
                }
            }
            foreach (var s in _paramSections)
                s.CopyValueToSection();
        }

        #endregion

        #region hooks of the core half

        partial void OnDocumentSourceChanging()
        {
            ClearHistory();
            ResetSearch();
            StopSelection();
            StopLinkCursorMode();
        }

        partial void OnDocumentSourceDetached()
        {
            DoneSearchManager();
            _lastSearchParams = null;
            _searchStarted = false;
        }

        partial void OnClearingPages()
        {
            StopSelection();
            if (_selectedRange != null)
            {
                _selectedRange = null;
                OnPropertyChanged("HasSelection");
            }
            if (_pagePanel != null)
                _pagePanel.ClearSelPageHolders();
            // the found text is on the old pages
            ResetSearch();
            _layoutFirstPage = _layoutLastPage = -1;
        }

        partial void OnPagesFilled(bool resetPosition)
        {
            UpdatePagesLayout();
            UpdateOutlinesVisibility();
            if (resetPosition)
                NavigateTo(new NavigationTarget(0), false);
            else if (_activeTarget != null)
                ApplyActiveTarget();
        }

        partial void OnPaginatedChanged()
        {
            for (int i = 0; i < _pageHolders.Count; i++)
                _pageHolders[i].UpdateTargetSize();
            RelayoutPages();
        }

        partial void OnScrollOffsetChanged(DxScrollViewer sv)
        {
            if (sv == _pageViewer)
                UpdatePageIndexFromView();
        }

        #endregion

        #region print

        /// <summary>Prints the document on the default printer.</summary>
        public bool Print()
        {
            return Print(null);
        }

        /// <summary>
        /// Prints the document's pages through 443's print manager (each page drawn through GDI+ at the printer's
        /// resolution) with the printer settings (the default printer when null). False when there is nothing to
        /// print or the print failed (reported through OperationError).
        /// </summary>
        public bool Print(PrinterSettings printerSettings)
        {
            var ds = DocumentSource;
            if (ds == null || !HasPages)
                return false;
            try
            {
                using (new BusySection(this))
                    ds.Print(new C1PrintOptions { PrinterSettings = printerSettings });
                return true;
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                return false;
            }
        }

        #endregion
    }
}
