using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading;
using System.Runtime.CompilerServices;
using C1.Android.Core;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace C1.Android.Grid
{
    /// <summary>
    /// Grid base class, provides access to underlying grid functionality independent of how
    /// the underlying grid data is retrieved.
    /// </summary>
    public partial class GridBase : ViewGroup, IDependencyObject, IComponent, IDisposable
    {
        #region constructors

        public GridBase(Context context)
            : this(context, null)
        {
        }

        public GridBase(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // set the theme context when in design time.
            if (this.IsInEditMode)
            {
                ThemeEx.BackupContext = context;
            }

            this.Initialize();
        }
        #endregion

        #region overrides
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            this.InitializeUI();
        }

        protected override void OnDetachedFromWindow()
        {
            this.FinalizeUI();
            base.OnDetachedFromWindow();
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

            this.Focusable = true;
            this.FocusableInTouchMode = true;

        }

        private void InitializeUI()
        {
            // Load design time data
            if (this.IsDesignTime())
            {
                this.LoadDesignTimeData();
            }

            // Initialize the view hierarchy ...
            this.ScrollViewer = new C1ScrollViewer(this.Context);
            this.SelectionLayer = new GridSelectionLayer(this.Context);
            this.ManipulationLayer = new GridManipulationLayer(this.Context);

            this.ContentPanel = new GridCellsPanel(this);
            this.TopHeaderPanel= new GridCellsPanel(this);
            this.TopLeftHeaderPanel= new GridCellsPanel(this);
            this.LeftHeaderPanel = new GridCellsPanel(this);

            // hook...
            this.ScrollViewer.SizeChanged += this.OnScrollViewerSizeChanged;
            this.ScrollViewer.ViewChanging += this.OnScrollViewerViewChanging;
            this.ScrollViewer.ViewChanged += this.OnScrollViewerViewChanged;
            this.ScrollViewer.Refresh += OnRefresh;

            this.ScrollViewer.Content = this.ContentPanel;
            this.ScrollViewer.TopHeader = this.TopHeaderPanel;
            this.ScrollViewer.TopLeftHeader = this.TopLeftHeaderPanel;
            this.ScrollViewer.LeftHeader = this.LeftHeaderPanel;

            // fix for entering edit mode on first touch (TFS 219198)
            this.FocusChange += OnGotFocus;

            // add ...
            _border = new Core.C1Border(this.Context);
            _border.Content = this.ScrollViewer;

            _border.BorderColor = BorderColor;
            _border.BorderThickness = ThicknessEx.Create(this.BorderWidth);

            this.AddView(_border);
            this.AddView(this.ManipulationLayer);
            this.AddView(this.SelectionLayer);

            // Initialize the refresh control and the scroll bars.
            this.UpdateRefreshControl();
            this.UpdateVerticalScrollBarVisibility();
            this.UpdateHorizontalScrollBarVisibility();

            // Intialize the gesture recognizers
            var contentTapHelper = new C1TapHelper(this.ContentPanel, false, true, true);
            contentTapHelper.Tapped += this.OnTapped;
            contentTapHelper.DoubleTapped += this.OnDoubleTapped;
            contentTapHelper.Holding += this.OnHolding;

            var leftTapHelper = new C1TapHelper(this.LeftHeaderPanel, false, true, true);
            leftTapHelper.Tapped += this.OnTapped;
            leftTapHelper.DoubleTapped += this.OnDoubleTapped;
            leftTapHelper.Holding += this.OnHolding;
            leftTapHelper.ManipulationStarted += OnManipulationStarted;
            leftTapHelper.ManipulationCompleted += OnManipulationCompleted;

            var topTapHelper = new C1TapHelper(this.TopHeaderPanel, false, true, true);
            topTapHelper.Tapped += this.OnTapped;
            topTapHelper.DoubleTapped += this.OnDoubleTapped;
            topTapHelper.Holding += this.OnHolding;
            topTapHelper.ManipulationStarted += OnManipulationStarted;
            topTapHelper.ManipulationCompleted += OnManipulationCompleted;

            var topLeftTapHelper = new C1TapHelper(this.TopLeftHeaderPanel, false, true, true);
            topLeftTapHelper.Tapped += this.OnTapped;
            topLeftTapHelper.DoubleTapped += this.OnDoubleTapped;
            topLeftTapHelper.Holding += this.OnHolding;
            topLeftTapHelper.ManipulationStarted += OnManipulationStarted;
            topLeftTapHelper.ManipulationCompleted += OnManipulationCompleted;

            var contentDragHelper = new C1DragHelper(this.ContentPanel, C1DragHelperMode.Touch | C1DragHelperMode.Mouse);
            contentDragHelper.DragPreview += this.OnDragPreview;
            contentDragHelper.DragStarted += this.OnDragStarted;
            contentDragHelper.DragDelta += this.OnDragDelta;
            contentDragHelper.DragCompleted += this.OnDragCompleted;

            var leftDragHelper = new C1DragHelper(this.LeftHeaderPanel, C1DragHelperMode.Touch | C1DragHelperMode.Mouse);
            leftDragHelper.DragPreview += this.OnDragPreview;
            leftDragHelper.DragStarted += this.OnDragStarted;
            leftDragHelper.DragDelta += this.OnDragDelta;
            leftDragHelper.DragCompleted += this.OnDragCompleted;

            var topDragHelper = new C1DragHelper(this.TopHeaderPanel, C1DragHelperMode.Touch | C1DragHelperMode.Mouse);
            topDragHelper.DragPreview += this.OnDragPreview;
            topDragHelper.DragStarted += this.OnDragStarted;
            topDragHelper.DragDelta += this.OnDragDelta;
            topDragHelper.DragCompleted += this.OnDragCompleted;

            var topLeftDragHelper = new C1DragHelper(this.TopLeftHeaderPanel, C1DragHelperMode.Touch | C1DragHelperMode.Mouse);
            topLeftDragHelper.DragPreview += this.OnDragPreview;
            topLeftDragHelper.DragStarted += this.OnDragStarted;
            topLeftDragHelper.DragDelta += this.OnDragDelta;
            topLeftDragHelper.DragCompleted += this.OnDragCompleted;

            var selectionDragHelper = new C1DragHelper(this.SelectionLayer, C1DragHelperMode.Touch | C1DragHelperMode.Mouse, null);
            selectionDragHelper.DragPreview += this.OnDragPreview;
            selectionDragHelper.DragStarted += this.OnDragStarted;
            selectionDragHelper.DragDelta += this.OnDragDelta;
            selectionDragHelper.DragCompleted += this.OnDragCompleted;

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
                this.RemoveChild(_border);
                _border.Content = null;
                _border.Dispose();
                _border = null;
            }

            if (this.ScrollViewer != null)
            {
                this.RemoveChild(this.ScrollViewer);
                this.ScrollViewer.SizeChanged -= this.OnScrollViewerSizeChanged;
                this.ScrollViewer.ViewChanging -= this.OnScrollViewerViewChanging;
                this.ScrollViewer.ViewChanged -= this.OnScrollViewerViewChanged;
                this.ScrollViewer.Refresh -= OnRefresh;
                this.ScrollViewer.Dispose();
                this.ScrollViewer = null;
            }

            this.ContentPanel?.Dispose();
            this.ContentPanel = null;

            this.LeftHeaderPanel?.Dispose();
            this.LeftHeaderPanel = null;

            this.TopHeaderPanel?.Dispose();
            this.TopHeaderPanel = null;

            this.TopLeftHeaderPanel?.Dispose();
            this.TopLeftHeaderPanel = null;

            if (this.ManipulationLayer != null)
            {
                this.RemoveChild(this.ManipulationLayer);
                this.ManipulationLayer.Dispose();
                this.ManipulationLayer = null;
            }

            if (this.SelectionLayer != null)
            {
                this.RemoveChild(this.SelectionLayer);
                this.SelectionLayer.Dispose();
                this.SelectionLayer = null;
            }

            if (this.GridActionMode != null)
            {
                this.GridActionMode.Finish();
                this.GridActionMode.Dispose();
                this.GridActionMode = null;
            }

            this.FocusChange -= OnGotFocus;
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

        internal C1ScrollViewer ScrollViewer { get; set; }
        private GridSelectionLayer SelectionLayer { get; set; }
        internal GridManipulationLayer ManipulationLayer { get; set; }
        internal ActionMode  GridActionMode { get; set; }
        internal GridCellsPanel ContentPanel { get; set; }
        internal GridCellsPanel TopHeaderPanel { get; set; }
        internal GridCellsPanel TopLeftHeaderPanel { get; set; }
        internal GridCellsPanel LeftHeaderPanel { get; set; }

        #region ** fields

        private GridCellFactoryBase _cellFactory;
        private GridMergeManagerBase _mergeManager;
        private readonly double DefaultGridWidth = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 400);
        private readonly double DefaultGridHeight = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 400);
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
        private double _autoScrollLenght = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 50);

        #endregion

        #region properties

        public GridCellFactoryBase CellFactory
        {
            get { return _cellFactory; }
            set
            {
                if (_cellFactory != null)
                {
                    _cellFactory.RowsChanging -= this.OnCellFactoryRowsChanging;
                    _cellFactory.RowsChanged -= this.OnCellFactoryRowsChanged;
                    _cellFactory.ColumnsChanging -= this.OnCellFactoryColumnsChanging;
                    _cellFactory.ColumnsChanged -= this.OnCellFactoryColumnsChanged;
                    _cellFactory.Grid = null;
                }
                _cellFactory = value ?? new GridCellFactoryBase();
                _cellFactory.Grid = this;
                _cellFactory.RowsChanging += this.OnCellFactoryRowsChanging;
                _cellFactory.RowsChanged += this.OnCellFactoryRowsChanged;
                _cellFactory.ColumnsChanging += this.OnCellFactoryColumnsChanging;
                _cellFactory.ColumnsChanged += this.OnCellFactoryColumnsChanged;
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

        public Color? BackgroundColor
        {
            get { return (Color?)this.GetValue(BackgroundColorProperty); }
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

        public Color? BorderColor
        {
            get { return (Color?)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public Color? GridLinesColor
        {
            get { return (Color?)this.GetValue(GridLinesColorProperty); }
            set { this.SetValue(GridLinesColorProperty, value); }
        }

        public Color? HeaderGridLinesColor
        {
            get { return (Color?)this.GetValue(HeaderGridLinesColorProperty); }
            set { this.SetValue(HeaderGridLinesColorProperty, value); }
        }

        public Color? FrozenLinesColor
        {
            get { return (Color?)this.GetValue(FrozenLinesColorProperty); }
            set { this.SetValue(FrozenLinesColorProperty, value); }
        }

        public double GridLinesWidth
        {
            get { return (double)this.GetValue(GridLinesWidthProperty); }
            set { this.SetValue(GridLinesWidthProperty, value); }
        }

        internal Color? ActualGridLinesBrush { get; private set; } = DefaultGridLinesColor;
        internal Color? ActualHeaderGridLinesBrush { get; private set; } = DefaultHeaderGridLinesColor;

        public Core.C1Thickness CellPadding
        {
            get { return (Core.C1Thickness)this.GetValue(CellPaddingProperty); }
            set { this.SetValue(CellPaddingProperty, value); }
        }

        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        public GridUpdateAnimation UpdateAnimation { get; private set; }

        public Color? RowBackgroundColor
        {
            get { return (Color?)GetValue(RowBackgroundColorProperty); }
            set { SetValue(RowBackgroundColorProperty, value); }
        }

        public Color? RowTextColor
        {
            get { return (Color?)GetValue(RowTextColorProperty); }
            set { SetValue(RowTextColorProperty, value); }
        }

        public Color? RowHeaderBackgroundColor
        {
            get { return (Color?)GetValue(RowHeaderBackgroundColorProperty); }
            set { SetValue(RowHeaderBackgroundColorProperty, value); }
        }

        public Color? ColumnHeaderBackgroundColor
        {
            get { return (Color?)GetValue(ColumnHeaderBackgroundColorProperty); }
            set { SetValue(ColumnHeaderBackgroundColorProperty, value); }
        }

        public Color? CursorBackgroundColor
        {
            get { return (Color?)GetValue(CursorBackgroundColorProperty); }
            set { SetValue(CursorBackgroundColorProperty, value); }
        }

        public Color? CursorTextColor
        {
            get { return (Color?)GetValue(CursorTextColorProperty); }
            set { SetValue(CursorTextColorProperty, value); }
        }

        public Color? SelectionBackgroundColor
        {
            get { return (Color?)GetValue(SelectionBackgroundColorProperty); }
            set { SetValue(SelectionBackgroundColorProperty, value); }
        }

        public Color? SelectionTextColor
        {
            get { return (Color?)GetValue(SelectionTextColorProperty); }
            set { SetValue(SelectionTextColorProperty, value); }
        }

        public Color? SelectionAdornerColor
        {
            get { return (Color?)GetValue(SelectionAdornerColorProperty); }
            set { SetValue(SelectionAdornerColorProperty, value); }
        }

        public Color? SelectionAdornerBorderColor
        {
            get { return (Color?)GetValue(SelectionAdornerBorderColorProperty); }
            set { SetValue(SelectionAdornerBorderColorProperty, value); }
        }

        public Color? TextColor
        {
            get { return (Color?)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Color? ColumnHeaderTextColor
        {
            get { return (Color?)GetValue(ColumnHeaderTextColorProperty); }
            set { SetValue(ColumnHeaderTextColorProperty, value); }
        }

        public Color? RowHeaderTextColor
        {
            get { return (Color?)GetValue(RowHeaderTextColorProperty); }
            set { SetValue(RowHeaderTextColorProperty, value); }
        }

        public Color? EditorBackgroundColor
        {
            get { return (Color?)GetValue(EditorBackgroundColorProperty); }
            set { SetValue(EditorBackgroundColorProperty, value); }
        }

        public Color? EditorTextColor
        {
            get { return (Color?)GetValue(EditorTextColorProperty); }
            set { SetValue(EditorTextColorProperty, value); }
        }

        public Color? TopLeftCellBackgroundColor
        {
            get { return (Color?)GetValue(TopLeftCellBackgroundColorProperty); }
            set { SetValue(TopLeftCellBackgroundColorProperty, value); }
        }

        public Color? RowHeaderSelectedBackgroundColor
        {
            get { return (Color?)GetValue(RowHeaderSelectedBackgroundColorProperty); }
            set { SetValue(RowHeaderSelectedBackgroundColorProperty, value); }
        }

        public Color? ColumnHeaderSelectedBackgroundColor
        {
            get { return (Color?)GetValue(ColumnHeaderSelectedBackgroundColorProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundColorProperty, value); }
        }

        public Color? RowHeaderSelectedTextColor
        {
            get { return (Color?)GetValue(RowHeaderSelectedTextColorProperty); }
            set { SetValue(RowHeaderSelectedTextColorProperty, value); }
        }

        public Color? ColumnHeaderSelectedTextColor
        {
            get { return (Color?)GetValue(ColumnHeaderSelectedTextColorProperty); }
            set { SetValue(ColumnHeaderSelectedTextColorProperty, value); }
        }

        public double TextSize
        {
            get { return (double)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public global::Android.Graphics.Typeface Typeface
        {
            get { return (global::Android.Graphics.Typeface)GetValue(TypefaceProperty); }
            set { SetValue(TypefaceProperty, value); }
        }

        public float ColumnHeaderTextSize
        {
            get { return (float)GetValue(ColumnHeaderTextSizeProperty); }
            set { SetValue(ColumnHeaderTextSizeProperty, value); }
        }

        public global::Android.Graphics.Typeface ColumnHeaderTypeface
        {
            get { return (global::Android.Graphics.Typeface)GetValue(ColumnHeaderTypefaceProperty); }
            set { SetValue(ColumnHeaderTypefaceProperty, value); }
        }

        public double RowHeaderTextSize
        {
            get { return (double)GetValue(RowHeaderTextSizeProperty); }
            set { SetValue(RowHeaderTextSizeProperty, value); }
        }

        public global::Android.Graphics.Typeface RowHeaderTypeface
        {
            get { return (global::Android.Graphics.Typeface)GetValue(RowHeaderTypefaceProperty); }
            set { SetValue(RowHeaderTypefaceProperty, value); }
        }

        public bool ShowMarquee
        {
            get { return (bool)GetValue(ShowMarqueeProperty); }
            set { SetValue(ShowMarqueeProperty, value); }
        }

        public bool ShowSelectionMenu
        {
            get { return (bool)GetValue(ShowSelectionMenuProperty); }
            set { SetValue(ShowSelectionMenuProperty, value); }
        }
        public GridTabAction KeyActionTab
        {
            get { return (GridTabAction)GetValue(KeyActionTabProperty); }
            set { SetValue(KeyActionTabProperty, value); }
        }

        public GridZoomMode ZoomMode
        {
            get { return (GridZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        public Core.ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (Core.ScrollBarVisibility)this.GetValue(VerticalScrollBarVisibilityProperty); }
            set { this.SetValue(VerticalScrollBarVisibilityProperty, value); }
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
#if FLEXGRID_VIEW_ANIMATION // an older form of GridBase.AnimationTypes.cs's FlexGridAnimation, which the animations use
        private struct FlexGridAnimation
        { // must be a struct, we rely on the default == operator
            public View View;
            public C1Animation Animation;
        }
#endif
    }
}
