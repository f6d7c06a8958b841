// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using System.ComponentModel;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading;
using System.Runtime.CompilerServices;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Grid base class, provides access to underlying grid functionality independent of how
    /// the underlying grid data is retrieved.
    /// </summary>
    public partial class GridBase : ViewGroup, IDependencyObject, IComponent, IDisposable
    {
        #region constructors

        public GridBase()
        {
            this.Initialize();
        }

        public GridBase(CGRect frame)
            : base(frame)
        {
            this.Initialize();
        }
        #endregion

        #region overrides
        // The view hierarchy is built when the grid is added to a view and torn down when it is removed.
        public override void MovedToSuperview()
        {
            base.MovedToSuperview();
            if (this.Superview != null && this.ScrollViewer == null)
                this.InitializeUI();
            else if (this.Superview == null && this.ScrollViewer != null)
                this.FinalizeUI();
        }

        #endregion

        #region initialization and finalization
        private void Initialize()
        {
            // Initialize Cell Factory
            this.CellFactory = new GridCellFactoryBase();

            // Initialize merge manager
            this.MergeManager = new GridMergeManagerBase();

            // Initialize keyboard handler
            this.KeyboardHandler = new GridKeyboardHandlerBase();

            // Initialize update animation
            this.UpdateAnimation = new GridUpdateAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(500),
                Easing = C1Easing.CircleOut,
            };

            this.UpdateActualCursorBackground();
            this.ActualGridLinesWidth = DefaultGridLinesWidth;

            this.ShowVerticalGridLines = false;
            this.ShowHorizontalGridLines = true;
            this.ShowColumnHeaderVerticalGridLines = false;
            this.ShowColumnHeaderHorizontalGridLines = true;
            this.ShowRowHeaderVerticalGridLines = false;
            this.ShowRowHeaderHorizontalGridLines = true;
            this.ShowTopLeftHeaderVerticalGridLines = false;
            this.ShowTopLeftHeaderHorizontalGridLines = true;
            this.ShowColumnHeaders = true;
            this.ShowRowHeaders = false;

            _editHandler = new GridEditHandler(this);
            _selectionHandler = new GridSelectionHandler(this);

            this.ZoomScale = 1.0;

            // Auto-scrolling for drag-fill
            this._isAutoScrolling = false;

            this._focusedByTap = false;


        }

        private void InitializeUI()
        {
            // Load design time data
            if (this.IsDesignTime())
            {
                this.LoadDesignTimeData();
            }

            // Initialize the view hierarchy: the four cell panels in a root panel inside the scroll view,
            // the manipulation and selection layers above it.
            this.ScrollViewer = new C1ScrollView();
            this.RefreshControl = new C1RefreshControl();
            this.SelectionLayer = new GridSelectionLayer();
            this.ManipulationLayer = new GridManipulationLayer();

            this.ContentPanel = new GridCellsPanel(this);
            this.TopHeaderPanel= new GridCellsPanel(this);
            this.TopLeftHeaderPanel= new GridCellsPanel(this);
            this.LeftHeaderPanel = new GridCellsPanel(this);

            this.RootPanel = new GridRootPanel(this, this.ScrollViewer, this.RefreshControl, this.ContentPanel, this.LeftHeaderPanel, this.TopHeaderPanel, this.TopLeftHeaderPanel);
            this.ScrollViewer.SetContent(this.RootPanel);
            this.ScrollViewer.Scrolled += this.OnScrollViewerScrolled;
            this.RefreshControl.ValueChanged += this.OnRefresh;

            _border = new C1Border();
            _border.Content = this.ScrollViewer;
            _border.BorderColor = BorderColor;
            _border.BorderThickness = ThicknessEx.Create(this.BorderWidth);

            this.AddSubview(_border);
            this.AddSubview(this.ManipulationLayer);
            this.AddSubview(this.SelectionLayer);
            this.ManipulationLayer.InitializeUI(this);
            this.SelectionLayer.InitializeUI(this);

            // Initialize the refresh control and the scroll bars.
            this.UpdateRefreshControl();

            // Intialize the gesture recognizers
            foreach (var panel in new UIView[] { this.ContentPanel, this.LeftHeaderPanel, this.TopHeaderPanel, this.TopLeftHeaderPanel })
            {
                var tapHelper = new C1TapHelper(panel, false, true, true);
                tapHelper.Tapped += this.OnTapped;
                tapHelper.DoubleTapped += this.OnDoubleTapped;
                tapHelper.Holding += this.OnHolding;
                if (panel != this.ContentPanel)
                {
                    tapHelper.ManipulationStarted += OnManipulationStarted;
                    tapHelper.ManipulationCompleted += OnManipulationCompleted;
                }
            }
            this.CreateAdorners();

            this.UpdateZoomMode();
            this.UpdateBackground();
            this.UpdateDisplayRanges();
        }

        private void FinalizeUI()
        {
            this.StopAnimations();

            if(_border != null)
            {
                _border.RemoveFromSuperview();
                _border.Content = null;
                _border = null;
            }

            if (this.ScrollViewer != null)
            {
                this.ScrollViewer.Scrolled -= this.OnScrollViewerScrolled;
                this.RefreshControl.ValueChanged -= this.OnRefresh;
                this.ScrollViewer = null;
                this.RefreshControl = null;
                this.RootPanel = null;
            }

            this.ContentPanel = null;
            this.LeftHeaderPanel = null;
            this.TopHeaderPanel = null;
            this.TopLeftHeaderPanel = null;

            this.ManipulationLayer?.RemoveFromSuperview();
            this.ManipulationLayer = null;
            this.SelectionLayer?.RemoveFromSuperview();
            this.SelectionLayer = null;
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            if (_border != null)
            {
                var size = this.Bounds.Size;
                _border.Frame = new CGRect(CGPoint.Empty, size);
                // Both layers are inset by BorderWidth on every side.
                var rect2 = new CGRect(BorderWidth, BorderWidth, size.Width - BorderWidth * 2, size.Height - BorderWidth * 2);
                ScrollViewer.Frame = new CGRect(CGPoint.Empty, rect2.Size);
                SelectionLayer.Frame = rect2;
                ManipulationLayer.Frame = rect2;
                RootPanel.LayoutInternal();
                UpdateViewport();
            }

            // licensing
            // Layout happens before the licence check, so the check never blocks sizing; only
            // UnauthorizedAccessException is passed on to the caller.
            try
            {
                if (!this.IsDesignTime())
                    LicenseManager.Validate();
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException)
                    throw;
            }
        }

        private void OnScrollViewerScrolled(object sender, EventArgs e)
        {
            var oldZoom = ZoomScale;
            UpdateViewport(
                ScrollViewer.ContentOffset.X,
                ScrollViewer.ContentOffset.Y,
                ScrollViewer.ZoomScale);
            RootPanel.LayoutInternal();
            SelectionLayer.InvalidateLayer();
            if (!oldZoom.ApproximateEquals(ZoomScale))
            {
                ManipulationLayer.InvalidateViewport();
            }
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        #endregion

        internal C1ScrollView ScrollViewer { get; set; }
        internal C1RefreshControl RefreshControl { get; set; }
        internal GridRootPanel RootPanel { get; set; }
        private GridSelectionLayer SelectionLayer { get; set; }
        internal GridManipulationLayer ManipulationLayer { get; set; }
        internal GridCellsPanel ContentPanel { get; set; }
        internal GridCellsPanel TopHeaderPanel { get; set; }
        internal GridCellsPanel TopLeftHeaderPanel { get; set; }
        internal GridCellsPanel LeftHeaderPanel { get; set; }

        #region ** fields

        private GridCellFactoryBase _cellFactory;
        private GridMergeManagerBase _mergeManager;
        private GridKeyboardHandlerBase _keyboardHandler;

        private GridEditHandler _editHandler;

        private GridSelectionHandler _selectionHandler;

        //cells
        private List<FlexGridAnimation> _animations = new List<FlexGridAnimation>();
        private SemaphoreSlim _animationsSemaphore = new SemaphoreSlim(1);
        private SemaphoreSlim _draggingSemaphore = new SemaphoreSlim(1);

        // view
        private Core.C1Border _border;
        private CancellationTokenSource _animationCTS;
        private GridCellRange _cursorRange;
        private View _draggingSelectionAdorner;
        private GridCellsPanelRange _startingSelection;
        private double _dragPointerStartOffset;

        #endregion

        #region properties

        public GridCellFactoryBase CellFactory
        {
            get { return _cellFactory; }
            set
            {
                if (_cellFactory != null)
                {
                    _cellFactory.Grid = null;
                }
                _cellFactory = value ?? new GridCellFactoryBase();
                _cellFactory.Grid = this;
                this.UpdateDisplayRanges();
                this.Refresh();
            }
        }

        public GridMergeManagerBase MergeManager
        {
            get { return _mergeManager; }
            set
            {
                if (_mergeManager != null)
                {
                    _mergeManager.Grid = null;
                }
                _mergeManager = value ?? new GridMergeManagerBase();
                _mergeManager.Grid = this;
                this.Refresh();
            }
        }

        internal GridKeyboardHandlerBase KeyboardHandler
        {
            get { return _keyboardHandler; }
            set
            {
                if (_keyboardHandler != null)
                {
                    _keyboardHandler.Grid = null;
                }
                _keyboardHandler = value ?? new GridKeyboardHandlerBase();
                _keyboardHandler.Grid = this;
            }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return (Color)this.GetValue(BackgroundColorProperty); }
            set { this.SetValue(BackgroundColorProperty, value); }
        }


        public GridSelectionMode SelectionMode
        {
            get { return (GridSelectionMode)this.GetValue(SelectionModeProperty); }
            set { this.SetValue(SelectionModeProperty, value); }
        }

        public GridHeadersVisibility HeadersVisibility
        {
            get { return (GridHeadersVisibility)this.GetValue(HeadersVisibilityProperty); }
            set { this.SetValue(HeadersVisibilityProperty, value); }
        }

        public GridAllowResizing AllowResizing
        {
            get { return (GridAllowResizing)this.GetValue(AllowResizingProperty); }
            set { this.SetValue(AllowResizingProperty, value); }
        }

        public GridAllowDragging AllowDragging
        {
            get { return (GridAllowDragging)this.GetValue(AllowDraggingProperty); }
            set { this.SetValue(AllowDraggingProperty, value); }
        }

        public bool AllowRefreshing
        {
            get { return (bool)this.GetValue(AllowRefreshingProperty); }
            set { this.SetValue(AllowRefreshingProperty, value); }
        }


        public GridAllowMerging AllowMerging
        {
            get { return (GridAllowMerging)this.GetValue(AllowMergingProperty); }
            set { this.SetValue(AllowMergingProperty, value); }
        }

        public int FrozenRows
        {
            get { return (int)this.GetValue(FrozenRowsProperty); }
            set { this.SetValue(FrozenRowsProperty, value); }
        }

        public int FrozenColumns
        {
            get { return (int)this.GetValue(FrozenColumnsProperty); }
            set { this.SetValue(FrozenColumnsProperty, value); }
        }

        public GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)this.GetValue(GridLinesVisibilityProperty); }
            set { this.SetValue(GridLinesVisibilityProperty, value); }
        }

        public GridLinesVisibility ColumnHeaderGridLinesVisibility
        {
            get { return (GridLinesVisibility)this.GetValue(ColumnHeaderGridLinesVisibilityProperty); }
            set { this.SetValue(ColumnHeaderGridLinesVisibilityProperty, value); }
        }

        public GridLinesVisibility RowHeaderGridLinesVisibility
        {
            get { return (GridLinesVisibility)this.GetValue(RowHeaderGridLinesVisibilityProperty); }
            set { this.SetValue(RowHeaderGridLinesVisibilityProperty, value); }
        }

        public GridLinesVisibility TopLeftHeaderGridLinesVisibility
        {
            get { return (GridLinesVisibility)this.GetValue(TopLeftHeaderGridLinesVisibilityProperty); }
            set { this.SetValue(TopLeftHeaderGridLinesVisibilityProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public Color GridLinesColor
        {
            get { return (Color)this.GetValue(GridLinesColorProperty); }
            set { this.SetValue(GridLinesColorProperty, value); }
        }

        public Color HeaderGridLinesColor
        {
            get { return (Color)this.GetValue(HeaderGridLinesColorProperty); }
            set { this.SetValue(HeaderGridLinesColorProperty, value); }
        }

        public Color FrozenLinesColor
        {
            get { return (Color)this.GetValue(FrozenLinesColorProperty); }
            set { this.SetValue(FrozenLinesColorProperty, value); }
        }

        public double GridLinesWidth
        {
            get { return (double)this.GetValue(GridLinesWidthProperty); }
            set { this.SetValue(GridLinesWidthProperty, value); }
        }

        internal Color ActualGridLinesBrush { get; private set; } = DefaultGridLinesColor;
        internal Color ActualHeaderGridLinesBrush { get; private set; } = DefaultHeaderGridLinesColor;

        public UIEdgeInsets CellPadding
        {
            get { return (UIEdgeInsets)this.GetValue(CellPaddingProperty); }
            set { this.SetValue(CellPaddingProperty, value); }
        }

        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        public GridUpdateAnimation UpdateAnimation { get; private set; }

        public Color RowBackgroundColor
        {
            get { return (Color)GetValue(RowBackgroundColorProperty); }
            set { SetValue(RowBackgroundColorProperty, value); }
        }

        public Color RowTextColor
        {
            get { return (Color)GetValue(RowTextColorProperty); }
            set { SetValue(RowTextColorProperty, value); }
        }

        public Color RowHeaderBackgroundColor
        {
            get { return (Color)GetValue(RowHeaderBackgroundColorProperty); }
            set { SetValue(RowHeaderBackgroundColorProperty, value); }
        }

        public Color ColumnHeaderBackgroundColor
        {
            get { return (Color)GetValue(ColumnHeaderBackgroundColorProperty); }
            set { SetValue(ColumnHeaderBackgroundColorProperty, value); }
        }

        public Color CursorBackgroundColor
        {
            get { return (Color)GetValue(CursorBackgroundColorProperty); }
            set { SetValue(CursorBackgroundColorProperty, value); }
        }

        public Color CursorTextColor
        {
            get { return (Color)GetValue(CursorTextColorProperty); }
            set { SetValue(CursorTextColorProperty, value); }
        }

        public Color SelectionBackgroundColor
        {
            get { return (Color)GetValue(SelectionBackgroundColorProperty); }
            set { SetValue(SelectionBackgroundColorProperty, value); }
        }

        public Color SelectionTextColor
        {
            get { return (Color)GetValue(SelectionTextColorProperty); }
            set { SetValue(SelectionTextColorProperty, value); }
        }

        public Color SelectionAdornerColor
        {
            get { return (Color)GetValue(SelectionAdornerColorProperty); }
            set { SetValue(SelectionAdornerColorProperty, value); }
        }

        public Color SelectionAdornerBorderColor
        {
            get { return (Color)GetValue(SelectionAdornerBorderColorProperty); }
            set { SetValue(SelectionAdornerBorderColorProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Color ColumnHeaderTextColor
        {
            get { return (Color)GetValue(ColumnHeaderTextColorProperty); }
            set { SetValue(ColumnHeaderTextColorProperty, value); }
        }

        public Color RowHeaderTextColor
        {
            get { return (Color)GetValue(RowHeaderTextColorProperty); }
            set { SetValue(RowHeaderTextColorProperty, value); }
        }

        public Color EditorBackgroundColor
        {
            get { return (Color)GetValue(EditorBackgroundColorProperty); }
            set { SetValue(EditorBackgroundColorProperty, value); }
        }

        public Color EditorTextColor
        {
            get { return (Color)GetValue(EditorTextColorProperty); }
            set { SetValue(EditorTextColorProperty, value); }
        }

        public Color TopLeftCellBackgroundColor
        {
            get { return (Color)GetValue(TopLeftCellBackgroundColorProperty); }
            set { SetValue(TopLeftCellBackgroundColorProperty, value); }
        }

        public Color RowHeaderSelectedBackgroundColor
        {
            get { return (Color)GetValue(RowHeaderSelectedBackgroundColorProperty); }
            set { SetValue(RowHeaderSelectedBackgroundColorProperty, value); }
        }

        public Color ColumnHeaderSelectedBackgroundColor
        {
            get { return (Color)GetValue(ColumnHeaderSelectedBackgroundColorProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundColorProperty, value); }
        }

        public Color RowHeaderSelectedTextColor
        {
            get { return (Color)GetValue(RowHeaderSelectedTextColorProperty); }
            set { SetValue(RowHeaderSelectedTextColorProperty, value); }
        }

        public Color ColumnHeaderSelectedTextColor
        {
            get { return (Color)GetValue(ColumnHeaderSelectedTextColorProperty); }
            set { SetValue(ColumnHeaderSelectedTextColorProperty, value); }
        }







        public bool ShowMarquee
        {
            get { return (bool)GetValue(ShowMarqueeProperty); }
            set { SetValue(ShowMarqueeProperty, value); }
        }


        public GridZoomMode ZoomMode
        {
            get { return (GridZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }


        #endregion

        bool _isAutoScrolling;
        DateTime _autoScrollTimeStamp;

        C1Point _autoScrollPointerPosition;
        double _autoScrollSpeed;

        bool _focusedByTap;

        /// <summary>
        /// Represents a FlexGrid animation, e.g. sorting, moving, etc.
        /// </summary>
#if FLEXGRID_VIEW_ANIMATION // an older form of GridBase.Animation.cs's FlexGridAnimation, which the animations use
        private struct FlexGridAnimation
        { // must be a struct, we rely on the default == operator
            public View View;
            public C1Animation Animation;
        }
#endif
    }
}
