/*
 * Implements a scrollable, zoomable cell grid control. It carries the dependency properties for
 * appearance and behaviour, and places four GridCellsPanel instances (content, top header, left
 * header and top-left corner) in the content and header slots of a template ScrollViewer. Cell
 * layout, sizes and coordinate conversion go through CellFactory, merging goes through
 * MergeManager, and selection, editing and keys go through handler objects that point back at this
 * grid. Each panel shows a DisplayRange, set from the frozen counts by UpdateDisplayRanges, and a
 * Viewport, set from the scroll offsets and zoom by UpdateViewport. Model changes arrive in pairs:
 * a Before* call stops animations and refreshes the affected cells, then an After* call shifts the
 * layout info, rebuilds ranges, animates and fixes the selection and cursor. Drag gestures either
 * resize a header edge, reorder a column or row through the manipulation layer, or stretch the
 * selection by its adorners.
 */
using C1.UWP.Core;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Foundation.Metadata;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Represents a grid.
    /// </summary>
    public partial class GridBase : Control, IDependencyObject, IComponent
    {
        /// <summary>
        /// Static initializers run once, when the type is first used, so the gray picked through
        /// ColorEx.IsDarkTheme stays fixed for the life of the process even if the theme changes
        /// later.
        /// </summary>
        private static Brush DefaultGridLinesColor = ColorEx.IsDarkTheme ? ColorEx.FromARGB(255, 112, 112, 112) : ColorEx.FromARGB(255, 203, 203, 203);
        /// <summary>
        /// By default the header lines share the very same brush instance as the cell lines; both
        /// values also seed ActualGridLinesBrush and ActualHeaderGridLinesBrush further down.
        /// </summary>
        private static Brush DefaultHeaderGridLinesColor = DefaultGridLinesColor;
        /// <summary>
        /// Serves as the default for both RowHeaderBackground and ColumnHeaderBackground; internal,
        /// so other types in the assembly can read it too.
        /// </summary>
        internal static Brush DefaultHeaderBackgroundColor = ColorEx.IsDarkTheme ? ColorEx.FromARGB(255, 93, 93, 93) : ColorEx.FromARGB(255, 232, 232, 232);

        /// <summary>
        /// Becomes the default value of CellPadding; the brushes and widths above are likewise used
        /// only as property defaults.
        /// </summary>
        private static Thickness DefaultCellPadding = ThicknessEx.Create(4, 8);
        private static double DefaultGridLinesWidth = 1;

        /// <summary>
        /// A change calls the protected virtual OnIsReadOnlyChanged, which is empty here, so only
        /// an override in a subclass reacts to it.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyPropertyEx.Register<GridBase, bool>(nameof(IsReadOnly), false, null, (View, o, n) => View.OnIsReadOnlyChanged());

        /// <summary>
        /// Any change of mode clears the selection through OnSelectionModeChanged (Select(null)),
        /// so a range built under the old mode is not carried into the new one.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<GridBase, GridSelectionMode>(nameof(SelectionMode), GridSelectionMode.Row, null, (View, o, n) => View.OnSelectionModeChanged());

        /// <summary>
        /// This is the only registration here with both a changing callback
        /// (OnHeadersVisibilityChanging, empty) and a changed callback; the changed one recomputes
        /// ShowColumnHeaders and ShowRowHeaders and the visibility of the header rows and columns.
        /// </summary>
        public static readonly DependencyProperty HeadersVisibilityProperty =
            DependencyPropertyEx.Register<GridBase, GridHeadersVisibility>(nameof(HeadersVisibility), GridHeadersVisibility.All, (View, o, n) => View.OnHeadersVisibilityChanging(n), (View, o, n) => View.UpdateHeadersVisibility());

        /// <summary>
        /// FrozenRows and FrozenColumns share one callback, which rebuilds the display ranges and
        /// re-arranges the freezing layer, and only once the template has been applied. The counts
        /// actually used come from CellFactory.GetFrozenRows and GetFrozenColumns, not from these
        /// values directly.
        /// </summary>
        public static readonly DependencyProperty FrozenRowsProperty =
            DependencyPropertyEx.Register<GridBase, int>(nameof(FrozenRows), 0, null, (View, o, n) => View.OnFreezingSeparatorsChanged());

        public static readonly DependencyProperty FrozenColumnsProperty =
            DependencyPropertyEx.Register<GridBase, int>(nameof(FrozenColumns), 0, null, (View, o, n) => View.OnFreezingSeparatorsChanged());

        /// <summary>
        /// Follows the mirror pattern used by several properties here: the callback copies the new
        /// value into an internal Actual* CLR property whose initializer must match the default
        /// registered here.
        /// </summary>
        public static readonly DependencyProperty AutoSizeModeProperty =
            DependencyPropertyEx.Register<GridBase, GridAutoSizeMode>(nameof(AutoSizeMode), GridAutoSizeMode.Both, null, (View, o, n) => View.ActualAutoSizeMode = n);

        /// <summary>
        /// The marquee is drawn by the selection layer, so a change only invalidates that layer,
        /// and nothing happens before the template is applied.
        /// </summary>
        public static readonly DependencyProperty ShowMarqueeProperty =
            DependencyPropertyEx.Register<GridBase, bool>(nameof(ShowMarquee), false, null, (View, o, n) => View.OnShowMarqueeChanged());

        /// <summary>
        /// UpdateZoomMode does nothing while ScrollViewer is null, which is why InitializeUI calls
        /// it once more after the template parts are fetched.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyPropertyEx.Register<GridBase, GridZoomMode>(nameof(ZoomMode), GridZoomMode.Enabled, null, (View, o, n) => View.UpdateZoomMode());

        /// <summary>
        /// Registered with a string literal rather than nameof, unlike its neighbours; the callback
        /// mirrors the value into ActualAllowMerging.
        /// </summary>
        public static readonly DependencyProperty AllowMergingProperty =
            DependencyPropertyEx.Register<GridBase, GridAllowMerging>("AllowMerging", GridAllowMerging.None, null, (View, o, n) => View.ActualAllowMerging = n);

        /// <summary>
        /// There is no callback; the flags are read on each manipulation start, where they only
        /// decide whether the top or left header panel takes over manipulation. Whether a given
        /// edge can be resized is decided by CellFactory.CanSetColumnWidth and CanSetRowHeight.
        /// </summary>
        public static readonly DependencyProperty AllowResizingProperty =
            DependencyPropertyEx.Register<GridBase, GridAllowResizing>("AllowResizing", GridAllowResizing.Columns);

        /// <summary>
        /// Read as flags at drag time by OnManipulationStarted, OnDragPreview and OnDragStarted;
        /// the Columns and Rows bits are tested separately, so both can be enabled at once.
        /// </summary>
        public static readonly DependencyProperty AllowDraggingProperty =
            DependencyPropertyEx.Register<GridBase, GridAllowDragging>("AllowDragging", GridAllowDragging.Columns);

        /// <summary>
        /// Both scrollbar properties are bound to the template ScrollViewer in InitializeUI rather
        /// than handled by a callback.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<GridBase, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Auto);

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<GridBase, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Auto);

        /// <summary>
        /// The callback mirrors the width into ActualGridLinesWidth, following the Actual* pattern.
        /// </summary>
        public static readonly DependencyProperty GridLinesWidthProperty =
            DependencyPropertyEx.Register<GridBase, double>(nameof(GridLinesWidth), DefaultGridLinesWidth, null, (View, o, n) => View.ActualGridLinesWidth = n);

        /// <summary>
        /// The callback splits the flags into ShowVerticalGridLines and ShowHorizontalGridLines and
        /// refreshes only normal cells; headers use HeadersGridLinesVisibility below.
        /// </summary>
        public static readonly DependencyProperty GridLinesVisibilityProperty =
            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(nameof(GridLinesVisibility), GridLinesVisibility.All, null, (View, o, n) => View.UpdateGridLinesVisibility());

        public static readonly DependencyProperty HeadersGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(nameof(HeadersGridLinesVisibility), GridLinesVisibility.All, null, (View, o, n) => View.UpdateHeadersGridLinesVisibility());

        public static readonly DependencyProperty CellPaddingProperty =
            DependencyPropertyEx.Register<GridBase, Thickness>(nameof(CellPadding), DefaultCellPadding);

        /// <summary>
        /// Read each time RunAddAnimation, RunMoveAnimation or RunRemoveAnimation is called, so
        /// turning it off stops new animations from being queued but does not cancel one already
        /// running.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyPropertyEx.Register<GridBase, bool>(nameof(IsAnimated), true);

        /// <summary>
        /// The callback copies the brush into ActualGridLinesBrush and refreshes normal cells; the
        /// header brush below refreshes the three header cell types instead.
        /// </summary>
        public static readonly DependencyProperty GridLinesBrushProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(GridLinesBrush), DefaultGridLinesColor, null, (View, o, n) => View.UpdateGridLinesBrush());

        public static readonly DependencyProperty HeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(HeaderGridLinesBrush), DefaultHeaderGridLinesColor, null, (View, o, n) => View.UpdateHeaderGridLinesBrush());

        public static readonly DependencyProperty RowBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(RowBackground), ColorEx.ThemeBackgroundColor);

        public static readonly DependencyProperty RowForegroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(RowForeground), ColorEx.Default);

        public static readonly DependencyProperty RowHeaderBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(RowHeaderBackground), DefaultHeaderBackgroundColor);

        public static readonly DependencyProperty ColumnHeaderBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(ColumnHeaderBackground), DefaultHeaderBackgroundColor);

        /// <summary>
        /// CursorBackground and SelectionBackground both feed UpdateActualCursorBackground, because
        /// the cursor colour falls back to a translucent SelectionBackground while CursorBackground
        /// holds the ColorEx default.
        /// </summary>
        public static readonly DependencyProperty CursorBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(CursorBackground), ColorEx.Default, null, (View, o, n) => View.UpdateActualCursorBackground());

        public static readonly DependencyProperty CursorForegroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(CursorForeground), ColorEx.Default);

        public static readonly DependencyProperty SelectionBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(SelectionBackground), ColorEx.AccentBackground, null, (View, o, n) => View.UpdateActualCursorBackground());

        public static readonly DependencyProperty SelectionForegroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(SelectionForeground), ColorEx.AccentForeground);

        public static readonly DependencyProperty SelectionAdornerBrushProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(SelectionAdornerBrush), ColorEx.ThemeEditorBackgroundColor);

        public static readonly DependencyProperty SelectionAdornerBorderBrushProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(SelectionAdornerBorderBrush), ColorEx.ThemeEditorForegroundColor);

        public static readonly DependencyProperty ColumnHeaderForegroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(ColumnHeaderForeground), ColorEx.ThemeForegroundColor);

        public static readonly DependencyProperty RowHeaderForegroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(RowHeaderForeground), ColorEx.ThemeForegroundColor);

        public static readonly DependencyProperty EditorBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(EditorBackground), ColorEx.ThemeEditorBackgroundColor);

        public static readonly DependencyProperty EditorForegroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(EditorForeground), ColorEx.ThemeEditorForegroundColor);

        public static readonly DependencyProperty TopLeftCellBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(TopLeftCellBackground), ColorEx.Default);

        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(RowHeaderSelectedBackground), ColorEx.Default);

        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<GridBase, Brush>(nameof(ColumnHeaderSelectedBackground), ColorEx.Default);

        public static readonly DependencyProperty ColumnHeaderFontSizeProperty =
            DependencyPropertyEx.Register<GridBase, double>(nameof(ColumnHeaderFontSize), double.NaN);

        public static readonly DependencyProperty ColumnHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<GridBase, FontFamily>(nameof(ColumnHeaderFontFamily), null);

        public static readonly DependencyProperty ColumnHeaderFontWeightProperty =
            DependencyPropertyEx.Register<GridBase, FontWeight>(nameof(ColumnHeaderFontWeight), FontWeights.Normal);

        public static readonly DependencyProperty ColumnHeaderFontStyleProperty =
            DependencyPropertyEx.Register<GridBase, FontStyle>(nameof(ColumnHeaderFontStyle), FontStyleEx.Normal);

        public static readonly DependencyProperty RowHeaderFontSizeProperty =
            DependencyPropertyEx.Register<GridBase, double>(nameof(RowHeaderFontSize), double.NaN);

        public static readonly DependencyProperty RowHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<GridBase, FontFamily>(nameof(RowHeaderFontFamily), null);

        public static readonly DependencyProperty RowHeaderFontWeightProperty =
            DependencyPropertyEx.Register<GridBase, FontWeight>(nameof(RowHeaderFontWeight), FontWeights.Normal);

        public static readonly DependencyProperty RowHeaderFontStyleProperty =
            DependencyPropertyEx.Register<GridBase, FontStyle>(nameof(RowHeaderFontStyle), FontStyleEx.Normal);

        /// <summary>
        /// GridLength(38.0) is an absolute length in pixels; the same 38 is repeated in the
        /// initializer of ActualDefaultRowHeight and must be kept in step with it.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeightProperty =
            DependencyPropertyEx.Register<GridBase, GridLength>(nameof(DefaultRowHeight), new GridLength(38.0), null, (View, o, n) => View.ActualDefaultRowHeight = n);

        /// <summary>
        /// The min/max size properties all mirror into Actual* properties; a minimum of 0 and a
        /// maximum of positive infinity mean no limit on that side.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty =
            DependencyPropertyEx.Register<GridBase, double>(nameof(MinColumnWidth), 0.0d, null, (View, o, n) => View.ActualMinColumnWidth = n);

        public static readonly DependencyProperty MinRowHeightProperty =
            DependencyPropertyEx.Register<GridBase, double>(nameof(MinRowHeight), 0.0d, null, (View, o, n) => View.ActualMinRowHeight = n);

        public static readonly DependencyProperty MaxColumnWidthProperty =
            DependencyPropertyEx.Register<GridBase, double>(nameof(MaxColumnWidth), double.PositiveInfinity, null, (View, o, n) => View.ActualMaxColumnWidth = n);

        public static readonly DependencyProperty MaxRowHeightProperty =
            DependencyPropertyEx.Register<GridBase, double>(nameof(MaxRowHeight), double.PositiveInfinity, null, (View, o, n) => View.ActualMaxRowHeight = n);

        /// <summary>
        /// Backing fields for pluggable strategy objects; each property setter below detaches the
        /// old instance (Grid = null) before attaching the new one, so at most one grid holds a
        /// given strategy.
        /// </summary>
        private GridCellFactoryBase _cellFactory;
        private GridMergeManagerBase _mergeManager;
        private GridKeyboardHandlerBase _keyboardHandler;
        /// <summary>
        /// The edit and selection handlers have no setters here, yet every editing and selection
        /// member forwards to them, so they must be non-null before any of those members is called.
        /// </summary>
        private GridEditHandler _editHandler;
        private GridSelectionHandler _selectionHandler;
        /// <summary>
        /// Current cell in panel (cell) coordinates; in this code only SetCursor writes it, and it
        /// may be null when there is no cursor.
        /// </summary>
        private GridCellRange _cursorRange;
        /// <summary>
        /// Set in OnDragPreview when the pressed element is the top or bottom selection adorner or
        /// lies inside one; OnDragStarted and OnDragDelta use it to tell an adorner drag from other
        /// drags, and OnDragCompleted clears it.
        /// </summary>
        private FrameworkElement _draggingSelectionAdorner;
        /// <summary>
        /// Selection captured in global coordinates when an adorner or touch drag starts;
        /// OnDragDelta rebuilds the selection from this snapshot on every move instead of changing
        /// the previous result.
        /// </summary>
        private GridCellsPanelRange _startingSelection;
        /// <summary>
        /// Distance, in control coordinates, between the pointer and the leading edge of the
        /// dragged column or row at drag start; subtracting it keeps the dragged header at the same
        /// spot under the pointer.
        /// </summary>
        private double _dragPointerStartOffset;

        /// <summary>
        /// Pending animations: the Run*Animation methods append, and StartAnimations moves the
        /// whole list out under _animationsSemaphore.
        /// </summary>
        private List<FlexGridAnimation> _animations = new List<FlexGridAnimation>();
        /// <summary>
        /// An initial count of 1 makes this semaphore a mutex, so only one animation batch, and one
        /// storyboard, runs at a time.
        /// </summary>
        private SemaphoreSlim _animationsSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Token source of the batch now running; StopAnimations cancels it, and the finally block
        /// in StartAnimations sets it back to null.
        /// </summary>
        private CancellationTokenSource _animationCTS;

        /// <summary>
        /// Serializes the swap animations raised while a header is dragged with the final drop in
        /// OnDragCompleted, so a drop never starts while a swap still runs.
        /// </summary>
        private SemaphoreSlim _draggingSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="GridBase"/> class.
        /// </summary>
        public GridBase()
        {
            // No template part exists yet at this point; the panels, layers and scroll viewer
            // wiring are created in InitializeUI once OnApplyTemplate runs.
            Initialize();
        }

        /// <summary>
        /// Occurs when control template was applied
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // InitializeUI runs on every template application, creating new panels and subscribing
            // the handlers again each time.
            InitializeUI();
        }

        /// <summary>
        /// Wires the template parts together, and the order matters. The four panels must exist
        /// before they go into the scroll viewer slots. The layers must be fetched before
        /// CreateAdorners hands them this grid. UpdateDisplayRanges comes last so the new panels
        /// get their ranges. The as-casts give null for a missing part, and the unguarded calls
        /// that follow need ScrollViewer and all three layers to be present in the template.
        /// </summary>
        private void InitializeUI()
        {
            ScrollViewer = GetTemplateChild("ScrollViewer") as ScrollViewer;
            FreezingLayer = GetTemplateChild("FreezingLayer") as GridFreezingLayer;
            SelectionLayer = GetTemplateChild("SelectionLayer") as GridSelectionLayer;
            ManipulationLayer = GetTemplateChild("ManipulationLayer") as GridManipulationLayer;

            // init the fields
            this.ContentPanel = new GridCellsPanel(this);
            // ContentPanel is created first; IsLoaded is defined as ContentPanel != null, so from
            // here on the animation and layer guards treat the grid as loaded.
            this.TopHeaderPanel = new GridCellsPanel(this);
            this.TopLeftHeaderPanel = new GridCellsPanel(this);
            this.LeftHeaderPanel = new GridCellsPanel(this);

            // Pinned to the top-left so that a content panel smaller than the viewport stays in
            // the corner next to the header panels.
            ContentPanel.HorizontalAlignment = HorizontalAlignmentEx.Left;
            ContentPanel.VerticalAlignment = VerticalAlignmentEx.Top;
            // Layout rounding snaps each element to whole pixels; with fractional zoom factors and
            // offsets that could let cells, headers and grid lines drift apart by a pixel, so it
            // is switched off on the viewer and on all four panels.
            ScrollViewer.UseLayoutRounding = false;
            ContentPanel.UseLayoutRounding = false;
            TopLeftHeaderPanel.UseLayoutRounding = false;
            TopHeaderPanel.UseLayoutRounding = false;
            LeftHeaderPanel.UseLayoutRounding = false;
            // Each panel's Background is bound to the grid's Background through the
            // expression-based SetBinding helper, so a later change of the grid background reaches
            // all four panels.
            ContentPanel.SetBinding(BackgroundProperty, this, x => x.Background);
            TopLeftHeaderPanel.SetBinding(BackgroundProperty, this, x => x.Background);
            TopHeaderPanel.SetBinding(BackgroundProperty, this, x => x.Background);
            LeftHeaderPanel.SetBinding(BackgroundProperty, this, x => x.Background);

            // Size changes and view changes feed UpdateViewport, so the panels always know which
            // part of the grid is on screen; direct manipulation start and end toggle the
            // selection adorners.
            ScrollViewer.Loaded += OnScrollViewerLoaded;
            ScrollViewer.SizeChanged += OnScrollViewerSizeChanged;
            // Zooming out below 100% is blocked here, and ChangeView also clamps any requested
            // zoom to at least 1.
            ScrollViewer.MinZoomFactor = 1.0f;
            ScrollViewer.ViewChanging += OnScrollViewerViewChanging;
            ScrollViewer.ViewChanged += OnScrollViewerViewChanged;
            ScrollViewer.DirectManipulationStarted += OnScrollViewerDirectManipulationStarted;
            ScrollViewer.DirectManipulationCompleted += OnScrollViewerDirectManipulationCompleted;
            // AllowFocusOnInteraction exists only from UniversalApiContract version 3, so the
            // setter is guarded by ApiInformation to keep the control from failing on older
            // systems.
            if (ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 3))
            {
                ScrollViewer.AllowFocusOnInteraction = false; //evade to see focus border
            }

            // One-way bindings pass the grid's scrollbar visibility settings on to the inner
            // ScrollViewer.
            ScrollViewer.SetBinding(ScrollViewer.VerticalScrollBarVisibilityProperty, this, x => x.VerticalScrollBarVisibility);
            ScrollViewer.SetBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty, this, x => x.HorizontalScrollBarVisibility);
            // The ScrollViewer scrolls TopHeader only horizontally with the content, LeftHeader
            // only vertically, and keeps TopLeftHeader fixed, which is how frozen rows and columns
            // stay in place.
            ScrollViewer.Content = this.ContentPanel;
            ScrollViewer.TopHeader = this.TopHeaderPanel;
            ScrollViewer.TopLeftHeader = this.TopLeftHeaderPanel;
            ScrollViewer.LeftHeader = this.LeftHeaderPanel;

            // DragPreview decides per press whether the drag is captured or cancelled;
            // DragStarted, DragDelta and DragCompleted then drive header resizing, column and row
            // reordering, and stretching of the selection.
            var dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY);
            dragHelper.DragPreview += OnDragPreview;
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;
            // Tap gestures go to the cell tap, double-tap and long-press logic, while the
            // manipulation events set up and reset header resizing.
            var tapHelper = new C1TapHelper(this, false);
            tapHelper.ManipulationStarted += OnManipulationStarted;
            tapHelper.ManipulationCompleted += OnManipulationCompleted;
            tapHelper.Tapped += OnTapped;
            tapHelper.DoubleTapped += OnDoubleTapped;
            tapHelper.Holding += OnHolding;

            // Must follow the layer lookups above, since CreateAdorners calls InitializeUI on each
            // layer with this grid.
            CreateAdorners();

            // Applies ZoomMode again now that ScrollViewer exists; a property change made before
            // the template was applied could not reach it.
            UpdateZoomMode();
            UpdateBackground();

            // The new panels start without ranges, so the display ranges are computed again for
            // them.
            UpdateDisplayRanges();
        }

        private void FinalizeUI()
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LicenseManager.Validate();
        }

        // fields, which should be expose in subclasses
        /// <summary>
        /// Gets a scrollviewer, which is used for the GridBase layout.
        /// </summary>
        internal ScrollViewer ScrollViewer { get; set; }
        /// <summary>
        /// Layer drawn over the scroll viewer for the frozen-area separators; it is re-arranged
        /// when frozen sizes, counts or zoom change.
        /// </summary>
        private GridFreezingLayer FreezingLayer { get; set; } //  canvas for freezing splitters drawing, which is ontop of scroll viewer
        private GridSelectionLayer SelectionLayer { get; set; } // canvas for selection borders
        /// <summary>
        /// Receives resizing and dragging state from the pointer handlers: ResizingColumn and
        /// ResizingRow, StartDragging*, Swap*Async, Drop*Async and StopDragging.
        /// </summary>
        internal GridManipulationLayer ManipulationLayer { get; set; }
        /// <summary>
        /// All four panels use one set of global row and column indexes. ContentPanel holds the
        /// scrolling cells, TopHeaderPanel the frozen rows above scrolling columns, LeftHeaderPanel
        /// the scrolling rows beside frozen columns, and TopLeftHeaderPanel the frozen corner;
        /// "frozen" here means the counts from CellFactory.GetFrozenRows and GetFrozenColumns.
        /// </summary>
        internal GridCellsPanel ContentPanel { get; set; }
        internal GridCellsPanel TopHeaderPanel { get; set; }
        internal GridCellsPanel TopLeftHeaderPanel { get; set; }
        internal GridCellsPanel LeftHeaderPanel { get; set; }

        /// <summary>
        /// Gets or sets a cell factory object to create a new cells, if the cell is added into the grid
        /// or some action requires to create a new cell.
        /// </summary>
        public GridCellFactoryBase CellFactory
        {
            get { return _cellFactory; }
            set
            {
                // The old factory is detached first, so it no longer refers to this grid.
                if (_cellFactory != null)
                {
                    _cellFactory.Grid = null;
                }

                // Null is replaced by a fresh GridCellFactoryBase, so once the setter has run the
                // getter never returns null.
                _cellFactory = value ?? new GridCellFactoryBase();
                _cellFactory.Grid = (GridBase)this;
                // A new factory may report different row, column and frozen counts, so the display
                // ranges are rebuilt before Refresh redraws the cells. Both calls tolerate panels
                // that do not exist yet.
                UpdateDisplayRanges();
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets merge manager which controlls merging/spanning of cells.
        /// </summary>
        public GridMergeManagerBase MergeManager
        {
            get { return _mergeManager; }
            set
            {
                if (_mergeManager != null)
                {
                    _mergeManager.Grid = null;
                }

                // As with the cell factory, null becomes a default GridMergeManagerBase; Refresh
                // redraws cells because spans may differ under the new manager.
                _mergeManager = value ?? new GridMergeManagerBase();
                _mergeManager.Grid = this;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="GridKeyboardHandlerBase"/> instance that is used for processing keyboard input.
        /// </summary>
        internal GridKeyboardHandlerBase KeyboardHandler
        {
            get { return _keyboardHandler; }
            set
            {
                if (_keyboardHandler != null)
                {
                    _keyboardHandler.Grid = null;
                }

                // Null becomes a default GridKeyboardHandlerBase; no refresh is needed because the
                // keyboard handler draws nothing.
                _keyboardHandler = value ?? new GridKeyboardHandlerBase();
                _keyboardHandler.Grid = this;
            }
        }

        /// <summary>
        /// Gets or sets whether the grid is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the selection behavior for the control.
        /// </summary>
        public GridSelectionMode SelectionMode
        {
            get { return (GridSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the grid headers are displayed.
        /// </summary>
        public GridHeadersVisibility HeadersVisibility
        {
            get { return (GridHeadersVisibility)GetValue(HeadersVisibilityProperty); }
            set { SetValue(HeadersVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default values that define whether users can change the location of columns and rows.
        /// Individual columns or rows override the default setting if you change their values.
        /// </summary>
        public GridAllowResizing AllowResizing
        {
            get { return (GridAllowResizing)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default values that define whether users can change the location of columns and rows.
        /// Individual columns or rows override the default setting if you change their values.
        /// </summary>
        public GridAllowDragging AllowDragging
        {
            get { return (GridAllowDragging)GetValue(AllowDraggingProperty); }
            set { SetValue(AllowDraggingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the grid should spans identical, or editable adjacent cells.
        /// </summary>
        public GridAllowMerging AllowMerging
        {
            get { return (GridAllowMerging)GetValue(AllowMergingProperty); }
            set { SetValue(AllowMergingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a number of rows that do not scroll.
        /// </summary>
        public int FrozenRows
        {
            get { return (int)GetValue(FrozenRowsProperty); }
            set { SetValue(FrozenRowsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a number of columns that do not scroll.
        /// </summary>
        public int FrozenColumns
        {
            get { return (int)GetValue(FrozenColumnsProperty); }
            set { SetValue(FrozenColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets GridBase's auto size mode.
        /// </summary>
        public GridAutoSizeMode AutoSizeMode
        {
            get { return (GridAutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display the line between the cells or not.
        /// </summary>
        public GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty); }
            set { SetValue(GridLinesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display the row header and column header grid lines.
        /// </summary>
        public GridLinesVisibility HeadersGridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(HeadersGridLinesVisibilityProperty); }
            set { SetValue(HeadersGridLinesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush to use when rendering grid lines.
        /// </summary>
        public Brush GridLinesBrush
        {
            get { return (Brush)GetValue(GridLinesBrushProperty); }
            set { SetValue(GridLinesBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush to use when rendering the row header and column header grid lines.
        /// </summary>
        public Brush HeaderGridLinesBrush
        {
            get { return (Brush)GetValue(HeaderGridLinesBrushProperty); }
            set { SetValue(HeaderGridLinesBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the grid lines.
        /// </summary>
        public double GridLinesWidth
        {
            get { return (double)GetValue(GridLinesWidthProperty); }
            set { SetValue(GridLinesWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the cells padding of the grid.
        /// </summary>
        public Thickness CellPadding
        {
            get { return (Thickness)GetValue(CellPaddingProperty); }
            set { SetValue(CellPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether to animate rows/columns updates or not.
        /// </summary>
        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        /// <summary>
        /// Gets the parameters of animation while operations with rows/columns.
        /// </summary>
        public GridUpdateAnimation UpdateAnimation { get; private set; }

        #region Colors theming

        internal Brush ActualForeground
        {
            get { return base.Foreground; }
        }
        /// <summary>
        /// Gets or sets the default background color for the GridBase rows.
        /// </summary>
        public Brush RowBackground
        {
            get { return (Brush)GetValue(RowBackgroundProperty); }
            set { SetValue(RowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default foreground color for the GridBase rows.
        /// </summary>
        public Brush RowForeground
        {
            get { return (Brush)GetValue(RowForegroundProperty); }
            set { SetValue(RowForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default background color for the GridBase row header cells.
        /// </summary>
        public Brush RowHeaderBackground
        {
            get { return (Brush)GetValue(RowHeaderBackgroundProperty); }
            set { SetValue(RowHeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets color of the column header of the control.
        /// </summary>
        public Brush ColumnHeaderBackground
        {
            get { return (Brush)GetValue(ColumnHeaderBackgroundProperty); }
            set { SetValue(ColumnHeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the cursor for the grid.
        /// </summary>
        public Brush CursorBackground
        {
            get { return (Brush)GetValue(CursorBackgroundProperty); }
            set { SetValue(CursorBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of the cursor for the grid.
        /// </summary>
        public Brush CursorForeground
        {
            get { return (Brush)GetValue(CursorForegroundProperty); }
            set { SetValue(CursorForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the selection for the rows or cells for the grid.
        /// </summary>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of the selection for the rows or cells for the grid.
        /// </summary>
        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        public Brush SelectionAdornerBrush
        {
            get { return (Brush)GetValue(SelectionAdornerBrushProperty); }
            set { SetValue(SelectionAdornerBrushProperty, value); }
        }
        public Brush SelectionAdornerBorderBrush
        {
            get { return (Brush)GetValue(SelectionAdornerBorderBrushProperty); }
            set { SetValue(SelectionAdornerBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets the actual background color of selected row or cell for the grid.
        /// </summary>
        internal Brush ActualCursorBackground { get; private set; }

        /// <summary>
        /// Gets or sets the foreground color of the column header of the control.
        /// </summary>
        public Brush ColumnHeaderForeground
        {
            get { return (Brush)GetValue(ColumnHeaderForegroundProperty); }
            set { SetValue(ColumnHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Brush used to paint the row header text.
        /// </summary>
        public Brush RowHeaderForeground
        {
            get { return (Brush)GetValue(RowHeaderForegroundProperty); }
            set { SetValue(RowHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the editor's background color.
        /// </summary>
        public Brush EditorBackground
        {
            get { return (Brush)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the editor's foreground color.
        /// </summary>
        public Brush EditorForeground
        {
            get { return (Brush)GetValue(EditorForegroundProperty); }
            set { SetValue(EditorForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the cells at the top-left of the grid display the same color.
        /// </summary>
        public Brush TopLeftCellBackground
        {
            get { return (Brush)GetValue(TopLeftCellBackgroundProperty); }
            set { SetValue(TopLeftCellBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of a selected row header cell.
        /// </summary>
        public Brush RowHeaderSelectedBackground
        {
            get { return (Brush)GetValue(RowHeaderSelectedBackgroundProperty); }
            set { SetValue(RowHeaderSelectedBackgroundProperty, value); }
        }

        public Brush ColumnHeaderSelectedBackground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedBackgroundProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the font size of the column header of the control.
        /// </summary>
        public double ColumnHeaderFontSize
        {
            get { return (double)GetValue(ColumnHeaderFontSizeProperty); }
            set { SetValue(ColumnHeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the column header of the control.
        /// </summary>
        public FontFamily ColumnHeaderFontFamily
        {
            get { return (FontFamily)GetValue(ColumnHeaderFontFamilyProperty); }
            set { SetValue(ColumnHeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font's weight of the column header of the control.
        /// </summary>
        public FontWeight ColumnHeaderFontWeight
        {
            get { return (FontWeight)GetValue(ColumnHeaderFontWeightProperty); }
            set { SetValue(ColumnHeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font's style of the column header of the control.
        /// </summary>
        public FontStyle ColumnHeaderFontStyle
        {
            get { return (FontStyle)GetValue(ColumnHeaderFontStyleProperty); }
            set { SetValue(ColumnHeaderFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the row header of the control.
        /// </summary>
        public double RowHeaderFontSize
        {
            get { return (double)GetValue(RowHeaderFontSizeProperty); }
            set { SetValue(RowHeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the row header of the control.
        /// </summary>
        public FontFamily RowHeaderFontFamily
        {
            get { return (FontFamily)GetValue(RowHeaderFontFamilyProperty); }
            set { SetValue(RowHeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font's weight of the row header of the control.
        /// </summary>
        public FontWeight RowHeaderFontWeight
        {
            get { return (FontWeight)GetValue(RowHeaderFontWeightProperty); }
            set { SetValue(RowHeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font's style of the row header of the control.
        /// </summary>
        public FontStyle RowHeaderFontStyle
        {
            get { return (FontStyle)GetValue(RowHeaderFontStyleProperty); }
            set { SetValue(RowHeaderFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum width of the column, which controls a distance where the divider between header
        /// cells could be dragged using GridBase UI controls.
        /// </summary>
        public double MinColumnWidth
        {
            get { return (double)GetValue(MinColumnWidthProperty); }
            set { SetValue(MinColumnWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum width of the column, which controls a distance where the divider between header
        /// cells could be dragged using GridBase UI controls.
        /// </summary>
        public double MaxColumnWidth
        {
            get { return (double)GetValue(MaxColumnWidthProperty); }
            set { SetValue(MaxColumnWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum height of the row, which controls a distance where the divider between header
        /// cells could be dragged using GridBase UI controls.
        /// </summary>
        public double MinRowHeight
        {
            get { return (double)GetValue(MinRowHeightProperty); }
            set { SetValue(MinRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum height of the row, which controls a distance where the divider between header
        /// cells could be dragged using GridBase UI controls.
        /// </summary>
        public double MaxRowHeight
        {
            get { return (double)GetValue(MaxRowHeightProperty); }
            set { SetValue(MaxRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default row height value.
        /// </summary>
        public GridLength DefaultRowHeight
        {
            get { return (GridLength)GetValue(DefaultRowHeightProperty); }
            set { SetValue(DefaultRowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether to display the marquee selection rectangle.
        /// </summary>
        public bool ShowMarquee
        {
            get { return (bool)GetValue(ShowMarqueeProperty); }
            set { SetValue(ShowMarqueeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether zooming is enabled.
        /// </summary>
        public GridZoomMode ZoomMode
        {
            get { return (GridZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility mode of vertical scroll bars for GridBase.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility mode of horizontal scroll bars for GridBase.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Occurs after a normal cell is tapped or clicked.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellTapped;

        /// <summary>
        /// Occurs after a normal cell is double tapped.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellDoubleTapped;

        /// <summary>
        /// Occurs after a normal cell is long pressed.
        /// </summary>
        public event EventHandler<GridInputEventArgs> CellLongPressed;

        /// <summary>
        /// Marked obsolete; the attribute points callers to the right-tap flag carried by
        /// CellTapped instead.
        /// </summary>
        [Obsolete("Use CellTapped.Event.IsRightTapped instead.")]
        public event EventHandler<GridInputEventArgs> CellRightTapped;

        /// <summary>
        /// This event is fired before <see cref="CursorRange"/> was changed. This event is cancellable.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanging;

        /// <summary>
        /// This event is fired after <see cref="CursorRange"/> was changed.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> CursorChanged;

        /// <summary>
        /// This event is fired before selected cells range was changed. This event is cancellable.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> SelectionChanging;

        /// <summary>
        /// This event is fired after selected cells range was changed. This event is not cancellable.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> SelectionChanged;

        /// <summary>
        /// This event is fired before editing session was started. This event is cancellable.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> BeginningEdit;

        /// <summary>
        /// This event is fired before editor was created and prepared for the cell. This event is not cancellable.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> PrepareCellForEdit;

        /// <summary>
        /// This event is fired before editing session was ended. This event is cancellable.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> CellEditEnding;

        /// <summary>
        /// This event is fired after editing session was ended. This event is not cancellable.
        /// </summary>
        public event EventHandler<GridCellEditEventArgs> CellEditEnded;

        /// <summary>
        /// This event is fired after scroll position was changed. This event is not cancellable.
        /// </summary>
        public event EventHandler ScrollPositionChanged;

        /// <summary>
        /// This event is fired before a column is resized. This event is cancellable.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingColumn;

        /// <summary>
        /// This event is fired before a row is resized. This event is cancellable.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizingRow;

        /// <summary>
        /// This event is fired after a column is resized. This event is not cancellable.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedColumn;

        /// <summary>
        /// This event is fired after a row is resized. This event is not cancellable.
        /// </summary>
        public event EventHandler<GridCellRangeEventArgs> ResizedRow;

        /// <summary>
        /// Raises the <see cref="CursorChanging"/> event.
        /// </summary>
        protected void OnCursorChanging(GridCellRangeEventArgs e)
        {
            // This raiser and the ones below invoke the event with this grid as sender;
            // cancellable events report a veto through the args' Cancel flag, which callers such
            // as OnCursorChanging read back afterwards.
            CursorChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CursorChanged"/> event.
        /// </summary>
        protected void OnCursorChanged(GridCellRangeEventArgs e)
        {
            CursorChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanging"/> event.
        /// </summary>
        protected internal void OnSelectionChanging(GridCellRangeEventArgs e)
        {
            SelectionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        protected internal void OnSelectionChanged(GridCellRangeEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CellTapped"/> event.
        /// </summary>
        protected void OnCellTapped(GridInputEventArgs e)
        {
            CellTapped?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CellDoubleTapped"/> event.
        /// </summary>
        protected void OnCellDoubleTapped(GridInputEventArgs e)
        {
            CellDoubleTapped?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CellLongPressed"/> event.
        /// </summary>
        protected void OnCellLongPressed(GridInputEventArgs e)
        {
            CellLongPressed?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="BeginningEdit"/> event.
        /// </summary>
        protected void OnBeginningEdit(GridCellEditEventArgs e)
        {
            BeginningEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="PrepareCellForEdit"/> event.
        /// </summary>
        protected void OnPrepareCellForEdit(GridCellEditEventArgs e)
        {
            PrepareCellForEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CellEditEnding"/> event.
        /// </summary>
        protected void OnCellEditEnding(GridCellEditEventArgs e)
        {
            CellEditEnding?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CellEditEnded"/> event.
        /// </summary>
        protected void OnCellEditEnded(GridCellEditEventArgs e)
        {
            CellEditEnded?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ScrollPositionChanged"/> event.
        /// </summary>
        protected internal void OnScrollPositionChanged(EventArgs e)
        {
            // The args passed in are not forwarded; subscribers always receive a fresh EventArgs
            // instance.
            ScrollPositionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Raises the <see cref="ResizingColumn"/> event.
        /// </summary>
        protected internal void OnResizingColumn(GridCellRangeEventArgs e)
        {
            ResizingColumn?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ResizingRow"/> event.
        /// </summary>
        protected internal void OnResizingRow(GridCellRangeEventArgs e)
        {
            ResizingRow?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ResizedColumn"/> event.
        /// </summary>
        protected internal void OnResizedColumn(GridCellRangeEventArgs e)
        {
            ResizedColumn?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ResizedRow"/> event.
        /// </summary>
        protected internal void OnResizedRow(GridCellRangeEventArgs e)
        {
            ResizedRow?.Invoke(this, e);
        }

        #region Scrolling

        /// <summary>
        /// Returns range of cells, which are in the viewport and could be manipulated.
        /// </summary>
        public GridCellRange ViewRange
        {
            get
            {
                // Asks the factory which global cells lie in the content panel's current viewport,
                // then converts that range to panel coordinates. The viewport includes the margin
                // added by AugmentViewport, so the result can reach a little beyond what is
                // visible, and frozen cells are not part of it.
                var g_vp = CellFactory.GetCellsInViewport(ContentPanel.DisplayRange, ContentPanel.Viewport);
                // ConvertToPanelRange returns a (cell type, range) tuple; only the range (Item2)
                // is kept here.
                var rng = CellFactory.ConvertToPanelRange(g_vp).Item2;
                return rng;
            }
        }

        /// <summary>
        /// Gets or sets a position of the viewport.
        /// </summary>
        public Point ScrollPosition
        {
            // The getter reflects the target offsets taken from ViewChanging, so during an
            // animated scroll it may already show where the view is heading.
            get { return new Point(HorizontalOffset, VerticalOffset); }
            // Setting the position jumps there without animation and leaves the zoom unchanged
            // (null zoom).
            set { ChangeView(value.X, value.Y, null, true); }
        }

        /// <summary>
        /// Gets or sets horizontal offset of the viewport.
        /// </summary>
        internal double HorizontalOffset { get; set; }

        /// <summary>
        /// Gets or sets vertical offset of the viewport.
        /// </summary>
        internal double VerticalOffset { get; set; }

        /// <summary>
        /// Gets or sets zoom scale of the viewport.
        /// </summary>
        internal double ZoomScale { get; set; }

        /// <summary>
        /// Zero before the template is applied, since there is no ScrollViewer to ask.
        /// </summary>
        internal double ViewportWidth => ScrollViewer == null ? 0.0 : ScrollViewer.ViewportWidth;
        internal double ViewportHeight => ScrollViewer == null ? 0.0 : ScrollViewer.ViewportHeight;
        /// <summary>
        /// On-screen width of the frozen block: TopLeftHeaderPanel's range starts at column 0, so
        /// Column + ColumnsCount is the frozen column count, and the offset of that column is the
        /// sum of the frozen widths. Example: frozen widths 50 and 30 at zoom 1.5 give 80 × 1.5 =
        /// 120.
        /// </summary>
        internal double ScrollingLeft => CellFactory.GetColumnOffset(TopLeftHeaderPanel.DisplayRange.Column + TopLeftHeaderPanel.DisplayRange.ColumnsCount) * ZoomScale;
        internal double ScrollingTop => CellFactory.GetRowOffset(TopLeftHeaderPanel.DisplayRange.Row + TopLeftHeaderPanel.DisplayRange.RowsCount) * ZoomScale;
        /// <summary>
        /// Total zoomed size of all columns or rows; the offset of the index one past the last
        /// equals the sum of all sizes.
        /// </summary>
        internal double ExtentWidth => CellFactory.GetColumnOffset(CellFactory.ColumnsCount) * ZoomScale;
        internal double ExtentHeight => CellFactory.GetRowOffset(CellFactory.RowsCount) * ZoomScale;
        /// <summary>
        /// Extent minus viewport; this is negative when the whole grid fits, so checks such as
        /// HorizontalOffset &lt; ScrollableWidth then fail.
        /// </summary>
        internal double ScrollableWidth => ExtentWidth - ViewportWidth;
        internal double ScrollableHeight => ExtentHeight - ViewportHeight;

        /// <summary>
        /// Ensures that the passed row and column is visible on-screen.
        /// </summary>
        /// <param name="row">The row to scroll into view</param>
        /// <param name="col">The column to scroll into view</param>
        /// <param name="padding">Adds extra space around your row or column</param>
        /// <param name="disableAnimation">True to immediately scroll; false to animate scrolling (animation = default).</param>
        public void ScrollIntoView(int row, int col, double padding = 8.0, bool disableAnimation = false)
        {
            // Wraps the single cell in a GridCellRange and uses the range overload.
            ScrollIntoView(new GridCellRange(row, col), padding, disableAnimation);
        }

        /// <summary>
        /// Ensures that the passed cells range is visible on-screen.
        /// </summary>
        /// <param name="range">The cells range to scroll into view</param>
        /// <param name="padding">Adds extra space around your row or column</param>
        /// <param name="disableAnimation">True to immediately scroll; false to animate scrolling (animation = default).</param>
        public void ScrollIntoView(GridCellRange range, double padding = 8.0, bool disableAnimation = false)
        {
            // The public range is in normal-cell panel coordinates; it is converted to global
            // coordinates, which include header rows and columns, before the internal overload
            // works on it.
            var _rng = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
            ScrollIntoView(_rng, padding, disableAnimation);
        }

        public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomScale, bool disableAnimation)
        {
            // A null argument leaves that axis or the zoom unchanged; a zoom below 1 is raised to
            // 1 to match MinZoomFactor, and nothing happens before the template is applied.
            ScrollViewer?.ChangeView(horizontalOffset, verticalOffset, zoomScale != null ? (float?)Math.Max(1.0, zoomScale.Value) : null, disableAnimation);
        }

        /// <summary>
        /// Handles the Loaded event of the _sv control.
        /// </summary>
        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the SizeChanged event of the _sv control.
        /// </summary>
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The viewport size changed while the offsets did not, so the panel viewports are
            // recomputed with the stored offsets and zoom.
            UpdateViewport();
            ManipulationLayer.InvalidateViewport();
        }

        /// <summary>
        /// Handles the ViewChanging event of the _sv control.
        /// </summary>
        private void OnScrollViewerViewChanging(object sender, ScrollViewerViewChangingEventArgs e)
        {
            // Uses NextView rather than the current view, so during an animated scroll or zoom the
            // panels already get the destination viewport.
            var old_zf = ZoomScale;
            UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor);
            // The freezing layer is re-arranged only when the zoom actually changes, not for pure
            // scrolling.
            if (e.NextView.ZoomFactor != old_zf)
            {
                FreezingLayer.InvalidateArrange();
            }
            ManipulationLayer.InvalidateViewport();
        }

        private void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            // Selection borders are redrawn on ViewChanged, after the scroll viewer reports the
            // new view.
            SelectionLayer.InvalidateLayer();
        }

        /// <summary>
        /// Hides the GridBase's UI adorners while the view is manipulated.
        /// </summary>
        private void OnScrollViewerDirectManipulationStarted(object sender, object e)
        {
            // Adorners are hidden while the user pans or pinches and shown again on completion,
            // whatever their state was before.
            SelectionLayer.ShowAdorners = false;
        }

        /// <summary>
        /// Shows the GridBase's UI adorners again.
        /// </summary>
        private void OnScrollViewerDirectManipulationCompleted(object sender, object e)
        {
            SelectionLayer.ShowAdorners = true;
        }

        private void UpdateViewport()
        {
            // Re-applies the stored offsets and zoom, for example after a size change, a column or
            // row resize, or a change of header visibility.
            UpdateViewport(HorizontalOffset, VerticalOffset, ZoomScale);
        }

        /// <summary>
        /// Converts the scroll viewer's zoomed offsets into unzoomed panel viewports. Example:
        /// viewport 800×600 at zoom 2, offsets (400, 200), frozen block 100×40. The unzoomed
        /// viewport is 400×300, the content size is cw = 300 and ch = 260, and the translation is
        /// (200, 100). That gives content Rect(200,100,300,260), top header Rect(200,0,300,300),
        /// left header Rect(0,100,400,260) and corner Rect(0,0,400,300), each then widened by
        /// AugmentViewport.
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomScale = zoomScale;
            // Without a ScrollViewer the offsets are only stored and the event raised; no panel
            // viewport can be computed without viewport dimensions.
            if (ScrollViewer == null)
            {
                OnScrollPositionChanged(new EventArgs());
                return;
            }

            // Size of the frozen block in unzoomed units, taken from the corner panel's range.
            Size sz = CellFactory.GetExtentSize(TopLeftHeaderPanel.DisplayRange);
            var viewportWidthUnzoomed = ViewportWidth / zoomScale;
            // Clamped at 0 so a frozen block wider or taller than the viewport yields an empty
            // area; Rect rejects negative sizes.
            var cw = Math.Max(0.0, viewportWidthUnzoomed - sz.Width);
            var viewportHeightUnzoomed = ViewportHeight / zoomScale;
            var ch = Math.Max(0.0, viewportHeightUnzoomed - sz.Height);
            // Translation divides by zoom because panel coordinates are unzoomed while the scroll
            // offsets are in zoomed pixels.
            double translateY = verticalOffset / zoomScale;
            double translateX = horizontalOffset / zoomScale;
            // ContentPanel
            if (ContentPanel != null)
            {
                // The content viewport starts at the translated offset and only covers the space
                // left beside and below the frozen block.
                Rect cp_rect = new Rect(translateX, translateY, cw, ch);
                ContentPanel.Viewport = AugmentViewport(cp_rect);
            }

            // Header Panel
            if (TopLeftHeaderPanel != null)
            {
                // The corner never scrolls, so its viewport always starts at the origin.
                Rect cph_rect = new Rect(0, 0, viewportWidthUnzoomed, viewportHeightUnzoomed);
                TopLeftHeaderPanel.Viewport = AugmentViewport(cph_rect);
            }

            // Top Header Panel
            if (TopHeaderPanel != null)
            {
                // The top header follows horizontal scrolling only.
                Rect ch_rect = new Rect(translateX, 0, cw, viewportHeightUnzoomed);
                TopHeaderPanel.Viewport = AugmentViewport(ch_rect);
            }

            // Left Header Panel
            if (LeftHeaderPanel != null)
            {
                // The left header follows vertical scrolling only.
                Rect rh_rect = new Rect(0, translateY, viewportWidthUnzoomed, ch);
                LeftHeaderPanel.Viewport = AugmentViewport(rh_rect);
            }

            // Raised after all four viewports are updated, so handlers see one consistent state.
            OnScrollPositionChanged(new EventArgs());
        }

        private Rect AugmentViewport(Rect viewport)
        {
            // All panels use the same gap in both directions.
            return AugmentViewport(viewport, _viewportGap, _viewportGap);
        }

        /// <summary>
        /// Static, so the gap is shared by every grid instance; it widens each viewport by this
        /// many unzoomed units in each direction.
        /// </summary>
        private static double _viewportGap = 100;

        /// <summary>
        /// Widens a viewport by half the gap on each side, with the left and top clamped at 0.
        /// Example with gap 100: Rect(200,100,300,260) becomes Rect(150,50,400,360);
        /// Rect(20,0,300,260) becomes Rect(0,0,400,360), so when clamped, most of the extra margin
        /// lands on the far side.
        /// </summary>
        private static Rect AugmentViewport(Rect viewport, double augmentWidth, double augmentHeight)
        {
            // Clamping keeps the origin from becoming negative; the width still grows by the full
            // amount.
            double x = Math.Max(0, viewport.Left - augmentWidth / 2);
            double y = Math.Max(0, viewport.Top - augmentHeight / 2);
            double width = viewport.Width + augmentWidth;
            double height = viewport.Height + augmentHeight;
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Splits the grid into four ranges that tile it without overlap. Example: 20 rows and 10
        /// columns in all, with 3 frozen rows and 2 frozen columns, give content (3,2,17,8), corner
        /// (0,0,3,2), top header (0,2,3,8) and left header (3,0,17,2), written as (row, column,
        /// rows, columns).
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            // row/column index of a leftmost cell that should be displayed, in global coordinates
            int col0 = 0;
            // The start indexes are always 0 here, so the corner range always begins at the
            // top-left cell.
            int row0 = 0;

            // number of displayable rows/cols
            int frozenRowsCount = CellFactory.GetFrozenRows();
            // Frozen counts come from the factory, which may count header rows and columns as
            // frozen as well.
            int frozenColsCount = CellFactory.GetFrozenColumns();

            // update view ranges
            if (ContentPanel != null)
            {
                // The content range can be empty, but not negative, only while the frozen counts
                // do not exceed the totals.
                ContentPanel.DisplayRange = new GridCellsPanelRange(frozenRowsCount, frozenColsCount, CellFactory.RowsCount - frozenRowsCount, CellFactory.ColumnsCount - frozenColsCount);
            }

            if (TopLeftHeaderPanel != null)
            {
                TopLeftHeaderPanel.DisplayRange = new GridCellsPanelRange(row0, col0, frozenRowsCount - row0, frozenColsCount - col0);
            }

            if (TopHeaderPanel != null)
            {
                TopHeaderPanel.DisplayRange = new GridCellsPanelRange(row0, frozenColsCount, frozenRowsCount - row0, CellFactory.ColumnsCount - frozenColsCount);
            }

            if (LeftHeaderPanel != null)
            {
                LeftHeaderPanel.DisplayRange = new GridCellsPanelRange(frozenRowsCount, col0, CellFactory.RowsCount - frozenRowsCount, frozenColsCount - col0);
            }
        }

        /// <summary>
        /// Ensures that the passed cells range is visible on-screen.
        /// </summary>
        /// <param name="range">The cells range in global coords to scroll into view</param>
        /// <param name="padding">Adds extra space around your row or column</param>
        /// <param name="disableAnimation">True to immediately scroll; false to animate scrolling (animation = default).</param>
        internal void ScrollIntoView(GridCellsPanelRange range, double padding = 8.0, bool disableAnimation = false)
        {
            // Computes, for each axis, the offset needed to show the padded range in the
            // scrollable area, and leaves an axis alone (null) when the range starts inside the
            // frozen part, since frozen cells are always visible.
            if (ScrollViewer == null)
            {
                return;
            }

            // calc viewport coords with zooming
            double viewportWidth = ScrollViewer.ViewportWidth;
            // The raw viewport size is zoomed; it is divided by zoom below to compare with
            // unzoomed cell sizes.
            double viewportHeight = ScrollViewer.ViewportHeight;
            double zoomScale = ZoomScale;
            double viewportLeft = HorizontalOffset / zoomScale;
            double viewportTop = VerticalOffset / zoomScale;

            // take into account the frozen header cells
            var size = CellFactory.GetExtentSize(TopLeftHeaderPanel.DisplayRange);
            // Scrollable space in unzoomed units, left over once the frozen block is taken away.
            double viewportWidth_ = viewportWidth / zoomScale - size.Width;
            double viewportHeight_ = viewportHeight / zoomScale - size.Height;

            // calc and adjust scrolling
            double? horizontalOffset = null;
            // Null offsets make ChangeView keep the current position on that axis.
            double? verticalOffset = null;

            // correct scrollable cell display range
            var disp_range = ContentPanel.DisplayRange;

            // horizontal scrolling
            if (range.Column >= disp_range.Column)
            {
                // Position of the range inside the content panel: the summed width of the
                // scrolling columns before it.
                double left = CellFactory.GetColumnOffset(disp_range.Column, range.Column);
                // Width of the whole range, summing render widths, so hidden columns may count as
                // zero.
                double width = range.Columns.Sum(col => CellFactory.GetColumnInfo(col).GetRenderWidth());

                // Padding is added on both sides: the start moves back by one padding and the
                // width grows by two.
                left -= padding;
                width += padding * 2;

                // The arguments are the offset that puts the range's far edge at the viewport's
                // far edge, the offset that puts its near edge at the near edge, and the current
                // offset. Example: scrollable width 500, column at 800 with width 100, padding 8:
                // left 792, width 116, limits 408 and 792. The result is scaled back to zoomed
                // pixels.
                horizontalOffset = MathEx.Between(left + width - viewportWidth_, left, viewportLeft, true) * zoomScale;
            }

            // vertical scrolling
            if (range.Row >= disp_range.Row)
            {
                double top = CellFactory.GetRowOffset(disp_range.Row, range.Row);
                double height = range.Rows.Sum(row => CellFactory.GetRowInfo(row).GetRenderHeight());

                top -= padding;
                height += padding * 2;

                // Same calculation vertically, with row heights and the scrollable height.
                verticalOffset = MathEx.Between(top + height - viewportHeight_, top, viewportTop, true) * zoomScale;
            }

            // Both axes go in one ChangeView call, so a diagonal move is a single scroll.
            ChangeView(horizontalOffset, verticalOffset, null, disableAnimation);
        }

        #endregion Scrolling

        #region General

        /// <summary>
        /// Updates all cells that were already generated.
        /// May be useful if some properties of the GridBase.CellFactory instance have been changed during run-time.
        /// </summary>
        public void Refresh()
        {
            // Refresh with no arguments covers every generated cell in every panel.
            Refresh(null, null);
        }

        public void Refresh(GridCellType? cellType = null, GridCellRange range = null)
        {
            // Converts an optional cell type and panel range into a global range; the internal
            // overload then treats a null result as the full grid.
            var rng = CellFactory.ConvertToGlobalRange(cellType, range);
            Refresh(rng);
        }

        internal void Refresh(GridCellsPanelRange range = null)
        {
            // Null means the whole grid.
            range = range ?? CellFactory.FullRange;
            if (ContentPanel != null)
            {
                // Each panel refreshes only the part of the range that falls inside its own
                // DisplayRange; a null intersection (no overlap) skips that panel.
                var intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    ContentPanel.Refresh(intersection);
                }
            }

            if (TopLeftHeaderPanel != null)
            {
                var intersection = range.Intersection(TopLeftHeaderPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftHeaderPanel.Refresh(intersection);
                }
            }

            if (TopHeaderPanel != null)
            {
                var intersection = range.Intersection(TopHeaderPanel.DisplayRange);
                if (intersection != null)
                {
                    TopHeaderPanel.Refresh(intersection);
                }
            }

            if (LeftHeaderPanel != null)
            {
                var intersection = range.Intersection(LeftHeaderPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftHeaderPanel.Refresh(intersection);
                }
            }

            // The manipulation layer gets the unclipped range, because it is not tied to one
            // panel.
            if (ManipulationLayer != null)
            {
                ManipulationLayer.Refresh(range);
            }
        }

        /// <summary>
        /// Same per-panel clipping as Refresh, but it calls Rebind on the panels and leaves the
        /// manipulation layer alone; SetCursor uses it for the old and new cursor cells.
        /// </summary>
        internal void Rebind(GridCellsPanelRange range)
        {
            range = range ?? CellFactory.FullRange;
            if (ContentPanel != null)
            {
                var intersection = range.Intersection(ContentPanel.DisplayRange);
                if (intersection != null)
                {
                    ContentPanel.Rebind(intersection);
                }
            }

            if (TopLeftHeaderPanel != null)
            {
                var intersection = range.Intersection(TopLeftHeaderPanel.DisplayRange);
                if (intersection != null)
                {
                    TopLeftHeaderPanel.Rebind(intersection);
                }
            }

            if (TopHeaderPanel != null)
            {
                var intersection = range.Intersection(TopHeaderPanel.DisplayRange);
                if (intersection != null)
                {
                    TopHeaderPanel.Rebind(intersection);
                }
            }

            if (LeftHeaderPanel != null)
            {
                var intersection = range.Intersection(LeftHeaderPanel.DisplayRange);
                if (intersection != null)
                {
                    LeftHeaderPanel.Rebind(intersection);
                }
            }
        }

        /// <summary>
        /// Called with a global column index; only panels whose range contains that column are
        /// re-measured, followed by the layers that depend on column positions.
        /// </summary>
        internal void OnColumnWidthChanged(int column)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.ContainsColumn(column))
            {
                ContentPanel.InvalidateMeasure();
            }

            if (TopHeaderPanel != null && TopHeaderPanel.DisplayRange.ContainsColumn(column))
            {
                TopHeaderPanel.InvalidateMeasure();
            }

            if (LeftHeaderPanel != null && LeftHeaderPanel.DisplayRange.ContainsColumn(column))
            {
                LeftHeaderPanel.InvalidateMeasure();
            }

            if (TopLeftHeaderPanel != null && TopLeftHeaderPanel.DisplayRange.ContainsColumn(column))
            {
                TopLeftHeaderPanel.InvalidateMeasure();
            }

            // The freezing layer is re-arranged only when the column lies in the frozen block,
            // whose width it draws against.
            if (FreezingLayer != null && column < CellFactory.GetFrozenColumns())
            {
                FreezingLayer.InvalidateArrange();
            }

            // Selection is in panel coordinates, so the row-header column count is added to
            // compare with the global index. Example: 1 header column and Column2 = 4 mean global
            // columns 0 through 5 trigger a redraw, since widening any of them moves or resizes
            // the selection border.
            if (SelectionLayer != null && Selection != null && column <= CellFactory.RowHeaderColumnsCount + Selection.Column2)
            {
                SelectionLayer.InvalidateLayer();
            }

            // The manipulation layer is invalidated unconditionally, and UpdateViewport follows
            // because a changed width can change the frozen block and the content area.
            ManipulationLayer?.InvalidateLayer();
            UpdateViewport();
        }

        /// <summary>
        /// Mirror of OnColumnWidthChanged for a global row index, using ContainsRow, the frozen row
        /// count and the column-header row count.
        /// </summary>
        internal void OnRowHeightChanged(int row)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.ContainsRow(row))
            {
                ContentPanel.InvalidateMeasure();
            }

            if (TopHeaderPanel != null && TopHeaderPanel.DisplayRange.ContainsRow(row))
            {
                TopHeaderPanel.InvalidateMeasure();
            }

            if (LeftHeaderPanel != null && LeftHeaderPanel.DisplayRange.ContainsRow(row))
            {
                LeftHeaderPanel.InvalidateMeasure();
            }

            if (TopLeftHeaderPanel != null && TopLeftHeaderPanel.DisplayRange.ContainsRow(row))
            {
                TopLeftHeaderPanel.InvalidateMeasure();
            }

            if (FreezingLayer != null && row < CellFactory.GetFrozenRows())
            {
                FreezingLayer.InvalidateArrange();
            }

            // Same offset conversion as for columns: the header row count is added to
            // Selection.Row2 before comparing.
            if (SelectionLayer != null && Selection != null && row <= CellFactory.ColumnHeaderRowsCount + Selection.Row2)
            {
                SelectionLayer.InvalidateLayer();
            }

            ManipulationLayer?.InvalidateLayer();
            UpdateViewport();
        }

        #endregion General

        #region Selection

        /// <summary>
        /// Gets or sets cells range, which is selected now.
        /// </summary>
        public GridCellRange Selection
        {
            get
            {
                // Selection lives in the selection handler; this getter and setter only forward to
                // it, and the setter does not scroll.
                return _selectionHandler.Selection;
            }
            set
            {
                _selectionHandler.Select(value);
            }
        }

        /// <summary>
        /// Selects range of cells.
        /// </summary>
        /// <param name="range">Cells range</param>
        /// <param name="scrollIntoView">Scroll cells range into view</param>
        /// <param name="hideSelectionAdorners">Hide selection menu and pointers (adorners)</param>
        public void Select(GridCellRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            // Scrolls before selecting, so the scroll starts from the range the caller passed, not
            // from anything the handler changes.
            if (scrollIntoView)
            {
                ScrollIntoView(range, 8.0, false);
            }

            // Adorners stay hidden until something sets ShowAdorners back, for example a later tap
            // or drag end.
            if (hideSelectionAdorners)
            {
                if (SelectionLayer != null)
                {
                    SelectionLayer.ShowAdorners = false;
                }
                ShowSelectionMenu(false);
            }

            // The handler receives the range as given; null clears the selection.
            _selectionHandler.Select(range);
        }

        public void SelectAll()
        {
            // An empty grid in either direction leaves the selection unchanged.
            if (CellFactory.CellsRowsCount > 0 && CellFactory.CellsColumnsCount > 0)
            {
                // Panel coordinates cover normal cells only. Example: 10 rows by 4 columns select
                // (0,0) through (9,3). No scrolling and no adorner hiding.
                Select(new GridCellRange(0, 0, CellFactory.CellsRowsCount - 1, CellFactory.CellsColumnsCount - 1), false, false);
            }
        }

        public GridSelectedState GetSelectedState(int row, int col)
        {
            return GetSelectedState(new GridCellRange(row, col));
        }

        /// <summary>
        /// Forwards to the selection handler; the int overload above wraps a single cell.
        /// </summary>
        internal GridSelectedState GetSelectedState(GridCellRange range)
        {
            return _selectionHandler.GetSelectedState(range);
        }

        internal void ShowSelectionMenu(bool visible)
        {
        }
        #endregion Selection

        #region Model change support

        #region Before changes

        internal void BeforeAddingRows(bool isHeader, int startingIndex, int count)
        {
            // A running storyboard is cancelled before the refresh, so views do not keep sliding
            // toward positions that are about to change.
            StopAnimations();
            int row = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            // Refreshes every row from the insertion point to the end, across all columns, using
            // the counts from before the insert.
            var rng = new GridCellsPanelRange(row, 0, CellFactory.RowsCount - row, CellFactory.ColumnsCount);
            Refresh(rng);
        }

        internal void BeforeAddingColumns(bool isHeader, int startingIndex, int count)
        {
            StopAnimations();
            int col = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            // Column counterpart: every column from the insertion point to the end, across all
            // rows.
            var rng = new GridCellsPanelRange(0, col, CellFactory.RowsCount, CellFactory.ColumnsCount - col);
            Refresh(rng);
        }

        internal void BeforeMovingRows(bool isHeader, int oldStartingIndex, int newStartingIndex, int count)
        {
            StopAnimations();
            int srow = CellFactory.ConvertToGlobalRow(isHeader, oldStartingIndex);
            int trow = CellFactory.ConvertToGlobalRow(isHeader, newStartingIndex);

            // The band touched by a move runs from the lower of the two positions over their
            // distance plus the moved count. Example: moving 2 rows from 3 to 7 touches rows 3 to
            // 8, 6 rows.
            int row = Math.Min(srow, trow);
            // Math.Abs makes the band the same whether the block moves up or down.
            int rowsCount = Math.Abs(srow - trow) + count;

            var rng = new GridCellsPanelRange(row, 0, rowsCount, CellFactory.ColumnsCount);

            // An open editor inside the band is closed, keeping its value, in a way handlers
            // cannot veto (cancelEdits false, cancellable false), because its cell is about to
            // move.
            if (EditorRange != null && CellFactory.ConvertToGlobalRange(GridCellType.Cell, EditorRange).Intersects(rng))
            {
                FinishEditing(false, false);
            }

            Refresh(rng);
        }

        internal void BeforeMovingColumns(bool isHeader, int oldStartingIndex, int newStartingIndex, int count)
        {
            StopAnimations();
            int scol = CellFactory.ConvertToGlobalColumn(isHeader, oldStartingIndex);
            int tcol = CellFactory.ConvertToGlobalColumn(isHeader, newStartingIndex);

            int col = Math.Min(scol, tcol);
            int columnsCount = Math.Abs(scol - tcol) + count;

            var rng = new GridCellsPanelRange(0, col, CellFactory.RowsCount, columnsCount);

            if (EditorRange != null && CellFactory.ConvertToGlobalRange(GridCellType.Cell, EditorRange).Intersects(rng))
            {
                FinishEditing(false, false);
            }

            Refresh(rng);
        }

        internal void BeforeRemovingRows(bool isHeader, int oldStartingIndex, int count)
        {
            StopAnimations();
            // Everything from the first removed row to the end shifts, so all those rows are
            // refreshed.
            int row = CellFactory.ConvertToGlobalRow(isHeader, oldStartingIndex);
            var rng = new GridCellsPanelRange(row, 0, CellFactory.RowsCount - row, CellFactory.ColumnsCount);
            Refresh(rng);
        }

        internal void BeforeRemovingColumns(bool isHeader, int oldStartingIndex, int count)
        {
            StopAnimations();
            int col = CellFactory.ConvertToGlobalColumn(isHeader, oldStartingIndex);
            var rng = new GridCellsPanelRange(0, col, CellFactory.RowsCount, CellFactory.ColumnsCount - col);
            Refresh(rng);
        }

        internal void BeforeReplacingRows(bool isHeader, int oldIndex, int newIndex, int count)
        {
            StopAnimations();
            // Replacing keeps the counts, so only the replaced rows themselves need a refresh.
            var rng = new GridCellsPanelRange(CellFactory.ConvertToGlobalRow(isHeader, oldIndex), 0, count, CellFactory.ColumnsCount);
            Refresh(rng);
        }

        internal void BeforeReplacingColumns(bool isHeader, int oldIndex, int newIndex, int count)
        {
            StopAnimations();
            int col = CellFactory.ConvertToGlobalColumn(isHeader, oldIndex);
            var rng = new GridCellsPanelRange(0, col, CellFactory.RowsCount, count);
            Refresh(rng);
        }

        internal void BeforeResetingRows(bool isHeader)
        {
            // A reset can change anything, so the whole grid is refreshed.
            StopAnimations();
            Refresh();
        }

        internal void BeforeResetingColumns(bool isHeader)
        {
            StopAnimations();
            Refresh();
        }

        #endregion Before changes

        #region After changes

        internal void AfterAddingRows(bool isHeader, int newStartingIndex, int count)
        {
            // Converts the panel index to a global one, so header and normal rows share one index
            // space in the factory.
            int row = CellFactory.ConvertToGlobalRow(isHeader, newStartingIndex);
            // Layout info for the new rows is inserted before the display ranges are rebuilt,
            // since the ranges depend on the new counts.
            CellFactory.ShiftRows(row, count);
            UpdateDisplayRanges();
            // Only queues the animation; it runs after the next layout pass, when the new row
            // sizes are known.
            RunAddAnimation(true, row, count);
            FreezingLayer?.InvalidateArrange();
            // Receives the panel index, not the global one, because Selection is kept in panel
            // coordinates.
            AfterAddingUpdateSelection(newStartingIndex, count, true);
            // Header rows are not part of the cursor's index space, so adding them never moves the
            // cursor.
            if (!isHeader)
            {
                // The cursor moves down when rows are inserted at or above it. Example: cursor at
                // row 5 and 2 rows inserted at 3 move it to row 7. The move cannot be vetoed.
                if (CursorRange != null && CursorRange.Row >= newStartingIndex)
                {
                    SetCursor(new GridCellRange(CursorRange.Row + count, CursorRange.Column), false);
                }
            }
        }

        internal void AfterAddingColumns(bool isHeader, int newStartingIndex, int count)
        {
            int col = CellFactory.ConvertToGlobalColumn(isHeader, newStartingIndex);
            CellFactory.ShiftColumns(col, count);
            UpdateDisplayRanges();
            RunAddAnimation(false, col, count);
            FreezingLayer?.InvalidateArrange();
            AfterAddingUpdateSelection(newStartingIndex, count, false);
            if (!isHeader)
            {
                if (CursorRange != null && CursorRange.Column >= newStartingIndex)
                {
                    SetCursor(new GridCellRange(CursorRange.Row, CursorRange.Column + count), false);
                }
            }
        }

        /// <summary>
        /// Adjusts the selection for inserted rows or columns. For rows, an insertion at or above
        /// the top shifts the whole selection, and one strictly inside it stretches the bottom.
        /// Example with rows 4 to 6: 3 rows at 2 give 7 to 9, 3 rows at 5 give 4 to 9, and any
        /// number at 6 or later change nothing.
        /// </summary>
        private void AfterAddingUpdateSelection(int newStartingIndex, int count, bool isRow)
        {
            if (Selection == null)
            {
                return;
            }

            int row = Selection.Row;
            int row2 = Selection.Row2;
            int col = Selection.Column;
            int col2 = Selection.Column2;
            if (isRow)
            {
                if (newStartingIndex <= row)
                {
                    row += count;
                    row2 += count;
                }
                else if (newStartingIndex >= row && newStartingIndex < row2)
                {
                    // Reached only when the insertion lies after the top and before the bottom
                    // row.
                    row2 += count;
                }
            }
            else
            {
                // Row and RowRange modes always span every column, so an inserted column only
                // widens the right edge.
                if (SelectionMode == GridSelectionMode.Row || SelectionMode == GridSelectionMode.RowRange)
                {
                    col2 += count;
                }
                else if (newStartingIndex <= col)
                {
                    // In the cell modes, columns follow the same rules as rows: at or before the
                    // left edge shifts, strictly inside widens.
                    col += count;
                    col2 += count;
                }
                else if (newStartingIndex >= col && newStartingIndex < col2)
                {
                    col2 += count;
                }
            }

            // Assigning Selection goes through the selection handler, so the normal selection
            // change logic runs.
            Selection = new GridCellRange(row, col, row2, col2);
            InvalidateSelectionLayer();
        }

        internal void AfterMovingRows(bool isHeader, int oldIndex, int newIndex, int count)
        {
            int srow = CellFactory.ConvertToGlobalRow(isHeader, oldIndex);
            int trow = CellFactory.ConvertToGlobalRow(isHeader, newIndex);
            // The factory receives only the source and target; count is used by the animation and
            // the cursor and selection updates.
            CellFactory.MoveRow(srow, trow);
            RunMoveAnimation(true, srow, trow, count);
            FreezingLayer?.InvalidateArrange();
            AfterMovingUpdateSelection(oldIndex, newIndex, count, true);
            if (!isHeader)
            {
                if (CursorRange != null)
                {
                    // A cursor inside the moved block travels with it by newIndex - oldIndex.
                    // Example: moving 1 row from 2 to 5 takes a cursor on row 2 to row 5.
                    if (CursorRange.Row >= oldIndex && CursorRange.Row < oldIndex + count)
                    {
                        SetCursor(new GridCellRange(CursorRange.Row + (newIndex - oldIndex), CursorRange.Column), false);
                    }
                    else if (CursorRange.Row >= Math.Min(oldIndex, newIndex) && CursorRange.Row < Math.Max(oldIndex, newIndex) + count)
                    {
                        // A cursor passed over by the block shifts one block length against the
                        // direction of the move. Example: moving 1 row from 2 to 5 takes row 4
                        // (and row 5) back by one, to 3 (and 4).
                        SetCursor(new GridCellRange(CursorRange.Row + count * Math.Sign(oldIndex - newIndex), CursorRange.Column), false);
                    }
                }
            }
        }

        internal void AfterMovingColumns(bool isHeader, int oldIndex, int newIndex, int count)
        {
            int scol = CellFactory.ConvertToGlobalColumn(isHeader, oldIndex);
            int tcol = CellFactory.ConvertToGlobalColumn(isHeader, newIndex);
            CellFactory.MoveColumn(scol, tcol);
            RunMoveAnimation(false, scol, tcol, count);
            FreezingLayer?.InvalidateArrange();
            AfterMovingUpdateSelection(oldIndex, newIndex, count, false);
            if (!isHeader)
            {
                if (CursorRange != null)
                {
                    if (CursorRange.Column >= oldIndex && CursorRange.Column < oldIndex + count)
                    {
                        SetCursor(new GridCellRange(CursorRange.Row, CursorRange.Column + (newIndex - oldIndex)), false);
                    }
                    else if (CursorRange.Column >= Math.Min(oldIndex, newIndex) && CursorRange.Column < Math.Max(oldIndex, newIndex) + count)
                    {
                        SetCursor(new GridCellRange(CursorRange.Row, CursorRange.Column + count * Math.Sign(oldIndex - newIndex)), false);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts the selection after a move. Rows and columns use the same rules; each branch
        /// compares panel indexes of the selection with oldIndex and newIndex, treating a
        /// single-row or single-column selection separately from a wider one.
        /// </summary>
        private void AfterMovingUpdateSelection(int oldIndex, int newIndex, int count, bool isRow)
        {
            if (Selection == null)
            {
                return;
            }

            int row = Selection.Row;
            int row2 = Selection.Row2;
            int col = Selection.Column;
            int col2 = Selection.Column2;
            if (isRow)
            {
                // One-row selection: if it is the moved row it follows the move; otherwise it
                // shifts by one when the move crosses it.
                if (row == row2)
                {
                    if (row == oldIndex)
                    {
                        row = row2 = newIndex;
                    }
                    else
                    {
                        // Moving from at or above the row to at or below it shifts the row up.
                        // Example: row 4 selected, row 2 moved to 6, selection becomes row 3.
                        if (oldIndex <= row && newIndex >= row)
                        {
                            row--;
                            row2--;
                        }
                        else if (newIndex <= row && oldIndex >= row)
                        {
                            row++;
                            row2++;
                        }
                    }
                }
                else
                {
                    // The source lies inside a wider selection: moving it out above raises the top
                    // by count, and moving it out below lowers the bottom by count. Example: rows
                    // 3 to 6 with row 4 moved to 1 become rows 4 to 6.
                    if (oldIndex >= row && oldIndex <= row2)
                    {
                        if (newIndex < row)
                        {
                            row += count;
                        }
                        else if (newIndex > row2)
                        {
                            row2 -= count;
                        }
                    }
                    else
                    {
                        // The source lies outside: a move across the whole selection shifts it by
                        // one, and a move that lands inside it grows it toward the source.
                        // Example: rows 3 to 6 with row 1 moved to 4 become rows 2 to 6.
                        if (oldIndex <= row && newIndex >= row2)
                        {
                            row--;
                            row2--;
                        }
                        else if (oldIndex >= row2 && newIndex <= row)
                        {
                            row++;
                            row2++;
                        }
                        else if (newIndex >= row && newIndex <= row2)
                        {
                            // The two checks are independent; at most one can hold, since the
                            // source lies outside the selection.
                            if (oldIndex < row)
                            {
                                row -= count;
                            }

                            if (oldIndex > row2)
                            {
                                row2 += count;
                            }
                        }
                    }
                }
            }
            else
            {
                // The column branch repeats the row logic with col and col2.
                if (col == col2)
                {
                    if (col == oldIndex)
                    {
                        col = col2 = newIndex;
                    }
                    else
                    {
                        if (oldIndex <= col && newIndex >= col)
                        {
                            col--;
                            col2--;
                        }
                        else if (newIndex <= col && oldIndex >= col)
                        {
                            col++;
                            col2++;
                        }
                    }
                }
                else
                {
                    // Wider column selection: same handling as the wider row case above.
                    if (oldIndex >= col && oldIndex <= col2)
                    {
                        if (newIndex < col)
                        {
                            col += count;
                        }
                        else if (newIndex > col2)
                        {
                            col2 -= count;
                        }
                    }
                    else
                    {
                        if (oldIndex <= col && newIndex >= col2)
                        {
                            col--;
                            col2--;
                        }
                        else if (oldIndex >= col2 && newIndex <= col)
                        {
                            col++;
                            col2++;
                        }
                        else if (newIndex >= col && newIndex <= col2)
                        {
                            if (oldIndex < col)
                            {
                                col -= count;
                            }

                            if (oldIndex > col2)
                            {
                                col2 += count;
                            }
                        }
                    }
                }
            }

            Selection = new GridCellRange(row, col, row2, col2);
            InvalidateSelectionLayer();
        }

        internal void AfterRemovingRows(bool isHeader, int oldStartingIndex, int count)
        {
            int row = CellFactory.ConvertToGlobalRow(isHeader, oldStartingIndex);
            // The removed rows' height is read before ShrinkRows drops their layout info; the
            // remove animation slides the following rows from that distance.
            double offset = CellFactory.GetRowOffset(row, row + count);
            CellFactory.ShrinkRows(row, count);
            UpdateDisplayRanges();
            RunRemoveAnimation(true, row, offset);
            FreezingLayer?.InvalidateArrange();
            AfterRemovingUpdateSelection(oldStartingIndex, count, true);
            // The cursor moves only when it now lies past the last remaining row; it goes to the
            // new last row, or is cleared when no rows remain. Example: 10 rows, cursor 9, 2 rows
            // removed at 8: the cursor moves to row 7.
            if (!isHeader && CursorRange != null && CursorRange.Row >= oldStartingIndex && CursorRange.Row >= CellFactory.CellsRowsCount)
            {
                SetCursor(CellFactory.CellsRowsCount > 0 ? new GridCellRange(CellFactory.CellsRowsCount - 1, CursorRange.Column) : null, false);
            }
        }

        internal void AfterRemovingColumns(bool isHeader, int oldStartingIndex, int count)
        {
            int col = CellFactory.ConvertToGlobalColumn(isHeader, oldStartingIndex);
            double offset = CellFactory.GetColumnOffset(col, col + count);
            CellFactory.ShrinkColumns(col, count);
            UpdateDisplayRanges();
            RunRemoveAnimation(false, col, offset);
            FreezingLayer?.InvalidateArrange();
            AfterRemovingUpdateSelection(oldStartingIndex, count, false);
            if (!isHeader && CursorRange != null && CursorRange.Column >= oldStartingIndex && CursorRange.Column >= CellFactory.CellsColumnsCount)
            {
                SetCursor(CellFactory.CellsColumnsCount > 0 ? new GridCellRange(CursorRange.Row, CellFactory.CellsColumnsCount - 1) : null, false);
            }
        }

        /// <summary>
        /// Adjusts the selection after a removal, clearing it when nothing would remain and
        /// otherwise shifting or shrinking it, then clamping it to the remaining count.
        /// </summary>
        private void AfterRemovingUpdateSelection(int oldStartingIndex, int count, bool isRow)
        {
            if (Selection == null)
            {
                return;
            }

            int row = Selection.Row;
            int row2 = Selection.Row2;
            int col = Selection.Column;
            int col2 = Selection.Column2;

            if (isRow)
            {
                // If this count is zero or less the selection is cleared and the method returns
                // early, without invalidating the layer.
                int remainingRowsCount = CellFactory.RowsCount - count;
                if (remainingRowsCount <= 0)
                {
                    Selection = null;
                    return;
                }

                // In RowRange mode the start and end are not shifted, only clamped below. In other
                // modes a removal wholly above the selection shifts it, and one starting inside
                // that ends by the bottom shrinks the bottom, never above the top. Example with
                // rows 5 to 8: 2 rows at 1 give 3 to 6, 2 rows at 6 give 5 to 6.
                if (SelectionMode != GridSelectionMode.RowRange)
                {
                    if (oldStartingIndex < row && oldStartingIndex + count <= row)
                    {
                        row -= count;
                        row2 -= count;
                    }
                    else if (oldStartingIndex >= row && oldStartingIndex < row2 && oldStartingIndex + count <= row2)
                    {
                        row2 -= count;
                        row2 = row2 < row ? row : row2;
                    }
                }

                // Both ends are clamped to the last remaining index, so the selection never points
                // past the end.
                if (row >= remainingRowsCount)
                {
                    row = remainingRowsCount - 1;
                }

                if (row2 >= remainingRowsCount)
                {
                    row2 = remainingRowsCount - 1;
                }
            }
            else
            {
                // Columns: when no column would remain, the selection is cleared.
                if (CellFactory.ColumnsCount - count <= 0)
                {
                    Selection = null;
                    return;
                }

                // In Row and RowRange modes the selection spans all columns, so only the right
                // edge shrinks, by the removed count.
                if (SelectionMode == GridSelectionMode.RowRange || SelectionMode == GridSelectionMode.Row)
                {
                    col2 -= count;
                }
                else
                {
                    // Cell modes: removal before the left edge shifts both edges; removal starting
                    // inside narrows the right edge.
                    if (oldStartingIndex < col)
                    {
                        col -= count;
                        col2 -= count;
                    }
                    else if (oldStartingIndex >= col && oldStartingIndex < col2)
                    {
                        col2 -= count;
                    }
                }
            }

            Selection = new GridCellRange(row, col, row2, col2);
            InvalidateSelectionLayer();
        }

        internal void AfterReplacingRows(bool isHeader, int startingIndex, int count)
        {
            // Counts are unchanged by a replace, so only the layout info of the affected rows is
            // invalidated, without rebuilding ranges or touching the selection.
            int row = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            CellFactory.InvalidateRows(row, count);
        }

        internal void AfterReplacingColumns(bool isHeader, int startingIndex, int count)
        {
            int col = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            CellFactory.InvalidateColumns(col, count);
        }

        internal void AfterResetingRows(bool isHeader)
        {
            // After a reset all layout info is invalidated and the ranges rebuilt; the selection
            // is kept as it was and only redrawn.
            CellFactory.InvalidateAllRows();
            UpdateDisplayRanges();
            FreezingLayer?.InvalidateArrange();
            AfterResetingUpdateSelection();
        }

        internal void AfterResetingColumns(bool isHeader)
        {
            CellFactory.InvalidateAllColumns();
            UpdateDisplayRanges();
            FreezingLayer?.InvalidateArrange();
            AfterResetingUpdateSelection();
        }

        private void AfterResetingUpdateSelection()
        {
            // With no selection there is nothing to redraw.
            if (Selection == null)
            {
                return;
            }

            InvalidateSelectionLayer();
        }

        /// <summary>
        /// Handles rows being shown or hidden: refresh from the first changed row to the end,
        /// update the factory, then animate showing like an insert and hiding like a removal.
        /// </summary>
        internal void AfterChangingRowsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
        {
            StopAnimations();
            int row = CellFactory.ConvertToGlobalRow(isHeader, startingIndex);
            var rng = new GridCellsPanelRange(row, 0, CellFactory.RowsCount - row, CellFactory.ColumnsCount);
            Refresh(rng);

            // The offset is only needed when hiding, and must be read before UpdateRowsVisibility,
            // while the rows still count toward the offsets.
            double offset = 0.0;
            if (!isVisible)
            {
                offset = CellFactory.GetRowOffset(row, row + count);
            }

            CellFactory.UpdateRowsVisibility(row, count);
            if (isVisible)
            {
                RunAddAnimation(true, row, count);
            }
            else
            {
                RunRemoveAnimation(true, row, offset);
            }

            // All three layers depend on row positions, so each is invalidated.
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.InvalidateLayer();
            FreezingLayer?.InvalidateArrange();
        }

        internal void AfterChangingRowHeight(bool isHeader, int index)
        {
            int row = CellFactory.ConvertToGlobalRow(isHeader, index);
            // Only the one row's layout info is invalidated before the shared resize handling
            // runs.
            CellFactory.InvalidateRows(row, 1);
            OnRowHeightChanged(row);
        }

        /// <summary>
        /// Column counterpart of AfterChangingRowsVisibility, except that it invalidates only the
        /// freezing layer at the end.
        /// </summary>
        internal void AfterChangingColumnsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
        {
            StopAnimations();
            int col = CellFactory.ConvertToGlobalColumn(isHeader, startingIndex);
            var rng = new GridCellsPanelRange(0, col, CellFactory.RowsCount, CellFactory.ColumnsCount - col);
            Refresh(rng);

            double offset = 0.0;
            if (!isVisible)
            {
                offset = CellFactory.GetColumnOffset(col, col + count);
            }

            CellFactory.UpdateColumnsVisibility(col, count);
            if (isVisible)
            {
                RunAddAnimation(false, col, count);
            }
            else
            {
                RunRemoveAnimation(false, col, offset);
            }

            FreezingLayer?.InvalidateArrange();
        }

        internal void AfterChangingColumnWidth(bool isHeader, int index)
        {
            int col = CellFactory.ConvertToGlobalColumn(isHeader, index);
            // One column's layout info is invalidated, then OnColumnWidthChanged re-measures the
            // panels and layers.
            CellFactory.InvalidateColumns(col, 1);
            OnColumnWidthChanged(col);
        }

        #endregion After changes

        #region Animations

        /// <summary>
        /// True once InitializeUI has created the panels, meaning the template is applied; it does
        /// not track the Loaded event.
        /// </summary>
        private bool IsLoaded => ContentPanel != null;

        /// <summary>
        /// Set while a dragged column or row is dropped, so the model changes caused by the drop
        /// queue no add, move or remove animation of their own.
        /// </summary>
        private bool SuspendAnimations { get; set; }

        /// <summary>
        /// One queued animation request. Add uses StartingIndex and Count (Offset is filled in
        /// later), Remove uses StartingIndex and Offset, and Move uses OldIndex, NewIndex and
        /// Count.
        /// </summary>
        private class FlexGridAnimation
        {
            public AnimationKind Kind { get; set; }
            public int StartingIndex { get; set; }
            public int Count { get; set; }
            public double Offset { get; set; }
            public int OldIndex { get; internal set; }
            public int NewIndex { get; internal set; }
            public bool IsRow { get; internal set; }

            public enum AnimationKind
            {
                Add,
                Remove,
                Move,
            }
        }

        internal void RunAddAnimation(bool isRow, int startingIndex, int count)
        {
            // The same three conditions guard all three Run* methods: template applied, IsAnimated
            // set, and no drop in progress.
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Add,
                    IsRow = isRow,
                    StartingIndex = startingIndex,
                    Count = count
                });
                // StartAnimations is async void and not awaited; the request simply sits in the
                // list until that call drains it.
                StartAnimations();
            }
        }

        internal void RunMoveAnimation(bool isRow, int oldIndex, int newIndex, int count)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Move,
                    IsRow = isRow,
                    OldIndex = oldIndex,
                    NewIndex = newIndex,
                    Count = count
                });
                StartAnimations();
            }
        }

        internal void RunRemoveAnimation(bool isRow, int startingIndex, double offset)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Remove,
                    IsRow = isRow,
                    StartingIndex = startingIndex,
                    Offset = offset,
                });
                StartAnimations();
            }
        }

        /// <summary>
        /// Drains the queue after the next layout pass. Each call waits for LayoutUpdated and then
        /// for the semaphore; the first to get through takes every queued request, and later calls
        /// find an empty list. Exceptions, including cancellation from StopAnimations, are
        /// swallowed, and the finally block clears the token and releases the semaphore.
        /// </summary>
        private async void StartAnimations()
        {
            try
            {
                // This makes UI update so size of rows are changed, but, this method is called before UI was updated, that in turn leads to wrong animation.
                // So wait UI update, then start animation.
                await WaitLayoutUpdatedAsync();
                // Taken only after the layout wait, so the layout pass completes before a batch
                // starts.
                await _animationsSemaphore.WaitAsync();
                // Grab animations that was added
                if (_animations.Count > 0)
                {
                    // A copy is taken and the list cleared, so requests added while this batch
                    // runs start a new batch.
                    var animations = _animations.ToList();
                    _animations.Clear();

                    // A fresh token source per batch lets StopAnimations cancel just the batch now
                    // running.
                    _animationCTS = new CancellationTokenSource();
                    await RunAnimationsAsync(animations, _animationCTS.Token);
                }
            }
            catch { }
            finally
            {
                _animationCTS = null;
                _animationsSemaphore.Release();
            }
        }

        /// <summary>
        /// Called at the start of every Before* handler, so cells are not refreshed under a running
        /// storyboard.
        /// </summary>
        private void StopAnimations()
        {
            _animationCTS?.Cancel();
        }

        /// <summary>
        /// Completes on the next LayoutUpdated event of this control; if none ever comes, the
        /// returned task stays pending.
        /// </summary>
        private async Task WaitLayoutUpdatedAsync()
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            // A local handler that removes itself on first call, making the subscription one-shot;
            // TrySetResult ignores any repeat.
            void handler(object s, object e)
            {
                LayoutUpdated -= handler;
                tcs.TrySetResult(true);
            }

            LayoutUpdated += handler;
            await tcs.Task;
        }

        /// <summary>
        /// Builds and runs one storyboard for a batch. Only a batch of exactly one request is
        /// animated; a batch with several completes at once without animation.
        /// </summary>
        private Task RunAnimationsAsync(List<FlexGridAnimation> animations, CancellationToken cancellationToken)
        {
            if (animations.Count == 1)
            {
                var animation = animations.First();
                // Duration and easing come from UpdateAnimation, so it must be set before any
                // animation runs.
                var duration = UpdateAnimation.Duration;
                var easing = UpdateAnimation.Easing.GetEasingFunction();
                var storyboard = new Storyboard();

                if (animation.Kind == FlexGridAnimation.AnimationKind.Add)
                {
                    // For Add the distance is measured now, after layout, as the total size of the
                    // inserted rows or columns.
                    animation.Offset = animation.IsRow
                        ? CellFactory.GetRowOffset(animation.StartingIndex, animation.StartingIndex + animation.Count)
                        : CellFactory.GetColumnOffset(animation.StartingIndex, animation.StartingIndex + animation.Count);
                }

                // Every realized cell view from all four panels takes part; the foreach below
                // casts each child to GridCellView.
                var cells = ContentPanel.Children().Cast<FrameworkElement>()
                    .Concat(TopLeftHeaderPanel.Children().Cast<FrameworkElement>())
                    .Concat(LeftHeaderPanel.Children().Cast<FrameworkElement>())
                    .Concat(TopHeaderPanel.Children().Cast<FrameworkElement>());

                // Animates TranslateX or TranslateY from delta to 0, so a view starts shifted by
                // delta and slides into its new layout position. The property path needs a
                // CompositeTransform as the view's RenderTransform.
                Action<FrameworkElement, double, bool> setTranslate = (view_, delta_, vertical_) =>
                {
                    var animation_translate = DoubleAnimationEx.Create(view_, vertical_ ? "(UIElement.RenderTransform).(CompositeTransform.TranslateY)" : "(UIElement.RenderTransform).(CompositeTransform.TranslateX)", delta_, 0.0, duration, easing, false);
                    storyboard.Children.Add(animation_translate);
                };

                // Fades a view between two opacities with the same duration and easing.
                Action<FrameworkElement, double, double> setOpacity = (view_, start_, finish_) =>
                {
                    var animation_translate = DoubleAnimationEx.Create(view_, "Opacity", start_, finish_, duration, easing, false);
                    storyboard.Children.Add(animation_translate);
                };

                foreach (GridCellView cellView in cells)
                {
                    // Views that are already fully transparent get no animation.
                    if (!cellView.GetAlpha().ApproximateEquals(0.0))
                    {
                        var range = cellView.Range;
                        int beginningIndex = animation.IsRow ? range.Row : range.Column;

                        if (animation.Kind == FlexGridAnimation.AnimationKind.Add)
                        {
                            // Add: the inserted views fade in from 0.1 to 1, and views after them
                            // start at their old position, shifted back by the inserted size.
                            // Example: 2 inserted rows of 38 give an offset of 76, so row 9 starts
                            // 76 higher and slides down.
                            if (beginningIndex >= animation.StartingIndex)
                            {
                                if (beginningIndex < animation.StartingIndex + animation.Count)
                                {
                                    setOpacity(cellView, 0.1, 1.0);
                                }
                                else
                                {
                                    setTranslate(cellView, -animation.Offset, animation.IsRow);
                                }
                            }
                        }
                        else if (animation.Kind == FlexGridAnimation.AnimationKind.Remove)
                        {
                            // Remove: every view from the start index begins where it was before
                            // the removal, Offset further along, and slides back.
                            if (beginningIndex >= animation.StartingIndex)
                            {
                                setTranslate(cellView, animation.Offset, animation.IsRow);
                            }
                        }
                        else if (animation.Kind == FlexGridAnimation.AnimationKind.Move)
                        {
                            // Move: only the views passed over by the block are animated. Example:
                            // 1 row moved from 2 to 5 (asc) animates rows 2 to 4, starting one
                            // moved-block size lower; 1 row moved from 5 to 2 animates rows 3 to
                            // 5, starting that much higher.
                            bool asc = animation.NewIndex > animation.OldIndex;
                            int min_index = Math.Min(animation.NewIndex, animation.OldIndex);
                            int max_index = Math.Max(animation.NewIndex, animation.OldIndex);
                            // The band limits depend on direction: moving down shrinks the upper
                            // limit by count, moving up raises the lower limit by count.
                            min_index = asc ? min_index : min_index + animation.Count;
                            max_index = asc ? max_index - animation.Count : max_index;

                            if (beginningIndex >= min_index && beginningIndex <= max_index)
                            {
                                // The shift is the size of the Count rows or columns from OldIndex
                                // on, measured after the move has been applied.
                                double delta = animation.IsRow
                                    ? CellFactory.GetRowOffset(animation.OldIndex, animation.OldIndex + animation.Count)
                                    : CellFactory.GetColumnOffset(animation.OldIndex, animation.OldIndex + animation.Count);

                                setTranslate(cellView, asc ? delta : -delta, animation.IsRow);
                            }
                        }
                    }
                }

                // The storyboard stops when the token is cancelled, which ends the await in
                // StartAnimations.
                return storyboard.ExecuteAsync(cancellationToken);
            }

            // Batches of zero or several requests complete at once.
            return Task.CompletedTask;
        }
        #endregion Animations
        #endregion Model change support

        #region Cursor
        /// <summary>
        /// Gets cells range, which represents current cursor.
        /// </summary>
        public GridCellRange CursorRange => _cursorRange;

        /// <summary>
        /// Sets cursor into the passed cell.
        /// </summary>
        /// <param name="row">Row with the cell</param>
        /// <param name="column">Column with the cell</param>
        /// <returns>Returns true, if cursor was moved into the cell specified</returns>
        public bool SetCursor(int row, int column)
        {
            // The public overload always lets CursorChanging handlers veto the move.
            return SetCursor(new GridCellRange(row, column), true);
        }

        /// <summary>
        /// Moves the cursor to a cell in panel coordinates, or clears it when range is null. Any
        /// open edit is finished first, then CursorChanging may veto; on failure nothing changes
        /// and false is returned. Otherwise the old and new cells are rebound, the layers
        /// invalidated and CursorChanged raised.
        /// </summary>
        internal bool SetCursor(GridCellRange range, bool cancellable)
        {
            // Asking for the current cursor succeeds without finishing the edit or raising events.
            if (range == CursorRange)
                return true;

            // The parameterless FinishEditing keeps the edits and cannot be vetoed; it returns
            // false only when the edit handler cannot end the edit.
            if (!FinishEditing())
                return false;

            if (!OnCursorChanging(cancellable, range))
                return false;

            var oldCursor = CursorRange;
            // The previous value is kept so its cells can be rebound after the field changes.
            _cursorRange = range;

            // Both ranges are rebound, the old one and the new one, so cells at both positions
            // pick up the change.
            if (oldCursor != null)
                Rebind(this.CellFactory.ConvertToGlobalRange(GridCellType.Cell, oldCursor));

            if (CursorRange != null)
                Rebind(this.CellFactory.ConvertToGlobalRange(GridCellType.Cell, CursorRange));

            // Layers are invalidated after the field is set, so they draw the new cursor.
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.InvalidateLayer();

            // Raised last, once the grid is fully updated.
            OnCursorChanged(range);

            return true;
        }

        internal virtual bool OnCursorChanging(bool cancellable, GridCellRange range)
        {
            var e = new GridCellRangeEventArgs(cancellable, GridCellType.Cell, range);
            OnCursorChanging(e);
            // Returns true unless a handler set Cancel.
            return !e.Cancel;
        }

        internal virtual void OnCursorChanged(GridCellRange range)
        {
            // CursorChanged can never be cancelled, so false is passed as the cancellable flag.
            OnCursorChanged(new GridCellRangeEventArgs(false, GridCellType.Cell, range));
        }

        #endregion Cursor

        #region Editing

        /// <summary>
        /// Returns the editor (checkbox, list, custom, or textbox) that was created for the active cell.
        /// </summary>
        public FrameworkElement ActiveEditor => _editHandler.ActiveEditor;

        /// <summary>
        /// Returns <see cref="GridCellRange"/> representing the cells being edited.
        /// </summary>
        public GridCellRange EditorRange => _editHandler.EditorRange;

        /// <summary>
        /// Returns true if the editor is a combobox, checkbox, datepicker or timepicker.
        /// </summary>
        internal bool FullEdit => _editHandler.FullEdit;

        /// <summary>
        /// Begins an edit operation on the specified cell.
        /// </summary>
        /// <param name="row">Row of the cell were editing a session should be started</param>
        /// <param name="col">Column of the cell were editing a session should be started</param>
        /// <returns>Returns true if the editing session was successfully started</returns>
        public virtual bool StartEditing(int row, int col, bool fullEdit = true)
        {
            // Virtual, so subclasses can change how editing starts; the base version forwards to
            // the edit handler.
            return _editHandler.StartEditing(row, col, fullEdit);
        }

        /// <summary>
        /// Ends an edit operation on the current editor's cell and refreshes the editor's value.
        /// </summary>
        /// <param name="cancelEdits">Whether the changes are kept or not</param>
        /// <returns>Returns true if the editing session was successfully ended</returns>
        public bool FinishEditing(bool cancelEdits = false)
        {
            // Public calls can never be vetoed by CellEditEnding; only internal callers can pass
            // cancellable = true.
            return FinishEditing(cancelEdits, false);
        }

        internal bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            // The edit handler decides whether a session is open and raises the ending and ended
            // events through the methods below.
            return _editHandler.FinishEditing(cancelEdits, cancellable);
        }

        internal bool GetEditingState(int row, int col)
        {
            return GetEditingState(new GridCellRange(row, col));
        }

        internal virtual bool GetEditingState(GridCellRange range)
        {
            // Asks the edit handler whether the given cell range is being edited.
            return _editHandler.GetEditingState(range);
        }

        internal virtual bool OnBeginningEdit(GridCellRange range)
        {
            // BeginningEdit is always cancellable; no editor exists yet, so null is passed.
            GridCellEditEventArgs e = new GridCellEditEventArgs(true, GridCellType.Cell, range, null, false);
            OnBeginningEdit(e);
            return !e.Cancel;
        }

        internal virtual void OnPrepareCellForEdit(GridCellRange range, FrameworkElement editor)
        {
            GridCellEditEventArgs e = new GridCellEditEventArgs(false, GridCellType.Cell, range, editor, false);
            OnPrepareCellForEdit(e);
        }

        internal virtual bool OnCellEditEnding(GridCellRange range, bool cancelEdits, bool cancellable)
        {
            // The active editor goes to handlers so they can read or change its value before the
            // session closes.
            var e = new GridCellEditEventArgs(cancellable, GridCellType.Cell, range, ActiveEditor, cancelEdits);
            OnCellEditEnding(e);
            // A non-cancellable ending always returns true, even if a handler set Cancel.
            return !cancellable || !e.Cancel;
        }

        internal virtual void OnCellEditEnded(GridCellRange range, bool cancelEdits)
        {
            // After the session has ended no editor is passed, only whether the edits were
            // cancelled.
            var e = new GridCellEditEventArgs(false, GridCellType.Cell, range, null, cancelEdits);
            OnCellEditEnded(e);
        }

        #endregion Editing

        #region Adorners & colors
        private void CreateAdorners()
        {
            ManipulationLayer.InitializeUI(this);
            SelectionLayer.InitializeUI(this);
            FreezingLayer.InitializeUI(this);
            // The colours are pushed once the layers know the grid; IsLoaded is already true here
            // because the panels were created first.
            UpdateSelectionAdornersColors();
        }

        /// <summary>
        /// The guard stops the call from touching layers that do not exist before the template is
        /// applied.
        /// </summary>
        private void UpdateSelectionAdornersColors()
        {
            if (!IsLoaded)
                return;

            SelectionLayer.UpdateSelectionAdornersColors();
            ManipulationLayer.UpdateResizingLineColor();
        }

        /// <summary>
        /// Redraws selection borders and manipulation visuals after selection changes from model
        /// updates; before the template is applied it does nothing.
        /// </summary>
        internal void InvalidateSelectionLayer()
        {
            if (!IsLoaded)
                return;
            SelectionLayer.InvalidateLayer();
            ManipulationLayer.InvalidateLayer();
        }

        /// <summary>
        /// Frozen counts change both the panel ranges and the separator positions.
        /// </summary>
        private void OnFreezingSeparatorsChanged()
        {
            if (IsLoaded)
            {
                UpdateDisplayRanges();
                FreezingLayer.InvalidateArrange();
            }
        }

        /// <summary>
        /// Changing ShowMarquee only redraws the selection layer, once the template is applied.
        /// </summary>
        private void OnShowMarqueeChanged()
        {
            if (!IsLoaded)
                return;

            SelectionLayer.InvalidateLayer();
        }
        #endregion Adorners & colors

        #region Input
        /// <summary>
        /// Global index of the column whose right edge was pressed, set in OnManipulationStarted;
        /// OnDragStarted promotes it to _resizingColumn, and OnManipulationCompleted clears it.
        /// </summary>
        private int? _manipulatingColumnEdge { get; set; }

        private int? _manipulatingRowEdge { get; set; }

        /// <summary>
        /// Set only for the length of a resize drag; OnDragDelta and OnDragCompleted test it first,
        /// and the pointer-move cursor logic is skipped while it is set.
        /// </summary>
        private int? _resizingColumn { get; set; }

        private int? _resizingRow { get; set; }

        /// <summary>
        /// Render width at drag start; each delta computes the new width from this value and the
        /// cumulative translation, so rounding does not build up.
        /// </summary>
        private double _resizingColumnWidth { get; set; }

        private double _resizingRowHeight { get; set; }

        /// <summary>
        /// Global index of the column being reordered, set in OnDragStarted and cleared when the
        /// drop finishes; IsDragging is true while this or _draggingRow is set.
        /// </summary>
        private int? _draggingColumn { get; set; }

        private int? _draggingRow { get; set; }

        /// <summary>
        /// Index the dragged column or row would currently drop at; it starts at the dragged index
        /// and changes as swaps happen.
        /// </summary>
        private int _dropIndex { get; set; }

        private bool TryHitCell(GaldaZoEventArgs e, out GridCellsPanelRange range)
        {
            // Takes the cell view under the pointer; its Range is in global coordinates.
            GridCellView hit = e.HitTest<GridCellView>();
            if (hit != null)
            {
                range = hit.Range;
                // Both a null range and one the factory rejects count as a miss.
                if (range != null && CellFactory.IsValidRange(range))
                    return true;
            }

            range = null;
            return false;
        }

        internal void OnTapped(object sender, C1TappedEventArgs e)
        {
            // While a header edge is held for resizing, taps are ignored.
            if (_manipulatingColumnEdge != null || _manipulatingRowEdge != null)
                return;

            // A tap within grab distance of a header edge is left unhandled, so double-tap sizing
            // and edge dragging can use it.
            GetClosestHeaderEdges(e, out var col, out var row);
            if (col >= 0 || row >= 0)
                return;

            // Marked handled before the cell hit test, so even a tap that misses all cells is
            // consumed.
            e.Handled = true;

            if (!TryHitCell(e, out var range))
                return;

            // Works out which cell type (Item1) was hit and its panel range (Item2).
            var panelRange = CellFactory.ConvertToPanelRange(range);

            // Touch, and a pen with its barrel button down, count as touch here.
            bool touch = e.PointerDeviceType == C1PointerDeviceType.Touch ||
                e.PointerDeviceType == C1PointerDeviceType.Pen && GridHelpers.IsBarrelButtonDown(e.OriginalEventArgs);
            // Decides on which phase the tap fires. For touch, normal cells fire on pointer down
            // and header cells on up; for other devices every tap fires on up.
            if (touch ? e.IsDown ^ (panelRange.Item1 != GridCellType.Cell) : !e.IsDown)
            {
                this.OnCellTapped(panelRange.Item1.Value, panelRange.Item2, e);
            }

            // Adorners are shown only for mouse input; touch and pen taps hide them.
            SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;

            // Keyboard focus goes to the grid unless an editor is open, so the editor keeps its
            // focus.
            if (EditorRange == null)
                this.Focus();
        }

        internal void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            GetClosestHeaderEdges(e, out var col, out var row);
            // Double-tapping a column edge passes double.NaN as the new width, if the factory
            // allows sizing that column.
            if (col >= 0)
            {
                if (CellFactory.CanSetColumnWidth(col))
                    CellFactory.SetColumnWidth(col, double.NaN);
            }
            else if (row >= 0)
            {
                if (CellFactory.CanSetRowHeight(row))
                    CellFactory.SetRowHeight(row, double.NaN);
            }
            else
            {
                // Away from header edges the double-tap goes to the cell handlers; a miss is not
                // marked handled.
                if (!TryHitCell(e, out var range))
                    return;
                var panelRange = CellFactory.ConvertToPanelRange(range);

                OnCellDoubleTapped(panelRange.Item1.Value, panelRange.Item2, e);
            }

            // Marked handled for edge double-taps and hits alike.
            e.Handled = true;
        }

        /// <summary>
        /// A long press on a cell goes to OnCellLongPressed; a miss is ignored.
        /// </summary>
        internal void OnHolding(object sender, C1TappedEventArgs e)
        {
            if (!TryHitCell(e, out var range))
                return;
            var panelRange = CellFactory.ConvertToPanelRange(range);

            OnCellLongPressed(panelRange.Item1.Value, panelRange.Item2, e);
        }

        private void OnManipulationStarted(object sender, GaldaZoEventArgs e)
        {
            //// define manipulation mode
            var position = SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(this));
            // The position is converted from the adorner layer into grid coordinates and compared
            // with the bottom of the header rows, so this tests whether the press is in the column
            // header band.
            if (position.Y < CellFactory.GetRowOffset(CellFactory.ColumnHeaderRowsCount))
            {
                // The top header panel takes full manipulation (ManipulationModes.All) only if
                // columns may be dragged or resized; OnManipulationCompleted sets it back to
                // System.
                if ((AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns ||
                    (AllowResizing & GridAllowResizing.Columns) == GridAllowResizing.Columns)
                {
                    TopHeaderPanel.ManipulationMode = ManipulationModes.All;
                }
            }

            // The same test against the right edge of the row header columns decides for the left
            // header panel.
            if (position.X < CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount))
            {
                if ((AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows ||
                    (AllowResizing & GridAllowResizing.Rows) == GridAllowResizing.Rows)
                {
                    LeftHeaderPanel.ManipulationMode = ManipulationModes.All;
                }
            }

            // A column edge takes priority; a row edge is used only when no column edge is near.
            GetClosestHeaderEdges(e, out var col, out var row);
            if (col >= 0)
            {
                if (CellFactory.CanSetColumnWidth(col))
                {
                    this._manipulatingColumnEdge = col;
                    // The resize line shows only for mouse; touch still resizes, just without the
                    // line.
                    ManipulationLayer.ResizingColumn = e.PointerDeviceType == C1PointerDeviceType.Mouse ? _manipulatingColumnEdge : null;
                }
            }
            else if (row >= 0)
            {
                if (CellFactory.CanSetRowHeight(row))
                {
                    this._manipulatingRowEdge = row;
                    ManipulationLayer.ResizingRow = e.PointerDeviceType == C1PointerDeviceType.Mouse ? _manipulatingRowEdge : null;
                }
            }
        }

        private void OnManipulationCompleted(object sender, GaldaZoEventArgs e)
        {
            // reset manipulation mode
            TopHeaderPanel.ManipulationMode = ManipulationModes.System;
            // Both header panels go back to System manipulation whatever was set at start, so
            // scrolling works normally again.
            LeftHeaderPanel.ManipulationMode = ManipulationModes.System;

            if (_manipulatingColumnEdge != null)
            {
                _manipulatingColumnEdge = null;
                ManipulationLayer.ResizingColumn = null;
            }

            if (_manipulatingRowEdge != null)
            {
                _manipulatingRowEdge = null;
                ManipulationLayer.ResizingRow = null;
            }

            // Empty here; kept as the pair of DisableScrollViewerInteraction.
            EnableScrollViewerInteraction();
        }

        internal void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            // Walks up from the pressed element to see whether it is a selection adorner or lies
            // inside one.
            _draggingSelectionAdorner = e.HitTest<FrameworkElement>().GetParents(true).FirstOrDefault(uie => uie == SelectionLayer.TopAdorner || uie == SelectionLayer.BottomAdorner);
            if (_draggingSelectionAdorner != null)
            {
                e.CaptureElementOnPointerPressed = true;
                // A zero threshold lets the adorner follow the pointer at once, without the usual
                // movement before a drag starts.
                e.InitialThreshold = 0;
                return;
            }

            // An edge the factory allows resizing captures the pointer and ends the preview; other
            // edges fall through to the cell checks.
            GetClosestHeaderEdges(e, out var col, out var row);
            if (col >= 0)
            {
                if (CellFactory.CanSetColumnWidth(col))
                {
                    e.CaptureElementOnPointerPressed = true;
                    DisableScrollViewerInteraction(sender as FrameworkElement);
                    return;
                }
            }
            else if (row >= 0)
            {
                if (CellFactory.CanSetRowHeight(row))
                {
                    e.CaptureElementOnPointerPressed = true;
                    DisableScrollViewerInteraction(sender as FrameworkElement);
                    return;
                }
            }

            // Away from adorners and edges, a press that hits no cell leaves the drag as it is.
            if (!TryHitCell(e, out var range))
                return;

            // Item1 of ConvertToPanelRowIndex is true for a header row, so a drag begins only from
            // a column header cell whose column the factory lets be dragged.
            if (!IsDragging  &&
                (AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns &&
                CellFactory.ConvertToPanelRowIndex(range.Row).Item1 && CellFactory.CanDragColumn(range.Column))
            {
                DisableScrollViewerInteraction(sender as FrameworkElement);
                return;
            }

            // Rows likewise: the press must be in a row header column and the row must be
            // draggable.
            if (!IsDragging &&
                (AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows &&
                CellFactory.ConvertToPanelColumnIndex(range.Column).Item1 && CellFactory.CanDragRow(range.Row))
            {
                DisableScrollViewerInteraction(sender as FrameworkElement);
                return;
            }

            // Reached only when the press is not on a draggable header; a second drag is cancelled
            // while a column or row is already being dragged.
            e.Cancel = IsDragging;
        }

        private void DisableScrollViewerInteraction(FrameworkElement view)
        {
        }

        private void EnableScrollViewerInteraction()
        {
        }

        internal void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // An adorner drag, or any touch or pen drag, snapshots the selection in global
            // coordinates for OnDragDelta to grow from.
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                _startingSelection = CellFactory.ConvertToGlobalRange(GridCellType.Cell, _selectionHandler.Selection);
                HidSelectionAdorners();
            }

            // A resize started by OnManipulationStarted takes priority over column and row
            // dragging.
            if (_manipulatingColumnEdge != null)
            {
                _resizingColumn = _manipulatingColumnEdge;
                // The render width is captured now, so each delta adds its cumulative translation
                // to this fixed start.
                _resizingColumnWidth = CellFactory.GetColumnInfo(_resizingColumn.Value).GetRenderWidth();
                HidSelectionAdorners();
                return;
            }
            else if (_manipulatingRowEdge != null)
            {
                _resizingRow = _manipulatingRowEdge;
                _resizingRowHeight = CellFactory.GetRowInfo(_resizingRow.Value).GetRenderHeight();
                HidSelectionAdorners();
                return;
            }

            // Reorder drags need a hit cell; without one nothing more starts.
            if (!TryHitCell(e, out var range))
                return;

            if (!IsDragging &&
                (AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns &&
                CellFactory.ConvertToPanelRowIndex(range.Row).Item1 && CellFactory.CanDragColumn(range.Column))
            {
                // The drop index starts at the dragged column, meaning no move yet.
                _draggingColumn = range.Column;
                _dropIndex = range.Column;

                //store diff between original (not css transformed) grid coords
                double columnOffset = CellFactory.GetColumnOffset(range.Column);
                // The column's left edge in grid coordinates is converted to adorner-layer
                // coordinates before being compared with the pointer.
                Point adornerLayerColumnOffset = SelectionLayer.ConvertToAdornerLayerPoint(new Point(columnOffset, 0));
                // Example: left edge at 120 and pointer at 150 give 30, so while dragging the
                // column's left edge stays 30 pixels left of the pointer.
                _dragPointerStartOffset = e.GetPosition(this).X - adornerLayerColumnOffset.X;

                // The manipulation layer takes over the visuals; the model is changed only on
                // drop.
                ManipulationLayer.StartDraggingColumn(range.Column);
                HidSelectionAdorners();
                return;
            }

            if (!IsDragging &&
                (AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows &&
                CellFactory.ConvertToPanelColumnIndex(range.Column).Item1 && CellFactory.CanDragRow(range.Row))
            {
                // Row counterpart of the column drag setup, using vertical offsets.
                _draggingRow = range.Row;
                _dropIndex = range.Row;

                //store diff between original (not css transformed) grid coords
                double rowOffest = CellFactory.GetRowOffset(range.Row);
                Point adornerLayerRowOffset = SelectionLayer.ConvertToAdornerLayerPoint(new Point(0, rowOffest));
                // Vertical grip offset: pointer Y minus the row's top edge in adorner-layer
                // coordinates.
                _dragPointerStartOffset = e.GetPosition(this).Y - adornerLayerRowOffset.Y;

                ManipulationLayer.StartDraggingRow(range.Row);
                HidSelectionAdorners();
                return;
            }
        }

        /// <summary>
        /// Hides the selection adorners and asks for the selection menu to be hidden.
        /// </summary>
        private void HidSelectionAdorners()
        {
            SelectionLayer.ShowAdorners = false;
            ShowSelectionMenu(false);
        }

        internal void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (_resizingColumn != null)
            {
                // Item1 tells whether the column is a header column; it picks the cell type in the
                // event args.
                var columnIndex = CellFactory.ConvertToPanelColumnIndex((int)_resizingColumn);
                // The range uses -1 as the row, meaning the event refers to a whole column rather
                // than a cell.
                var args = new GridCellRangeEventArgs(true, columnIndex.Item1 ? GridCellType.ColumnHeader : GridCellType.Cell, new GridCellRange(-1, columnIndex.Item2));
                // ResizingColumn is raised, and can be cancelled, on every delta, not just once
                // per drag.
                OnResizingColumn(args);
                // The translation is divided by zoom to get grid units and the width is floored at
                // 0. Example: start 100, zoom 2, drag of 60 pixels gives 130.
                if (!args.Cancel)
                    CellFactory.SetColumnWidth(_resizingColumn.Value, Math.Max(0.0, _resizingColumnWidth + e.CumulativeTranslation.X / ZoomScale));
            }
            else if (_resizingRow != null)
            {
                var rowIndex = CellFactory.ConvertToPanelRowIndex((int)_resizingRow);
                var args = new GridCellRangeEventArgs(true, rowIndex.Item1 ? GridCellType.RowHeader : GridCellType.Cell, new GridCellRange(rowIndex.Item2, -1));
                OnResizingRow(args);
                if (!args.Cancel)
                    CellFactory.SetRowHeight(_resizingRow.Value, Math.Max(0.0, _resizingRowHeight + e.CumulativeTranslation.Y / ZoomScale));
            }
            else if (_draggingColumn != null)
            {
                var pointerPosition = e.GetPosition(this);
                // Starts, keeps or stops edge auto-scroll before checking for a swap.
                UpdateColumnAutoScroll(pointerPosition);
                // Discarded on purpose: the swap runs on its own, and _draggingSemaphore keeps
                // swaps in order.
                _ = SwapColumnsIfPosibleAsync(pointerPosition);
                // Moves the dragged column's visual so its leading edge stays at the grip offset
                // from the pointer.
                ManipulationLayer.UpdateColumnDraggingOffset(pointerPosition.X - _dragPointerStartOffset);
            }
            else if (_draggingRow != null)
            {
                var pointerPosition = e.GetPosition(this);
                UpdateRowAutoScroll(pointerPosition);
                _ = SwapRowsIfPosibleAsync(pointerPosition);
                ManipulationLayer.UpdateRowDraggingOffset(pointerPosition.Y - _dragPointerStartOffset);
            }
            else if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                // The two flags tell which corner is being dragged; both are false for a touch or
                // pen drag on cells.
                bool isTopDragging = _draggingSelectionAdorner == SelectionLayer.TopAdorner;
                bool isBottomDragging = _draggingSelectionAdorner == SelectionLayer.BottomAdorner;
                // Always rebuilds from the snapshot taken at drag start, not from the current
                // selection.
                var sel = _startingSelection;

                if (isTopDragging || isBottomDragging)
                {
                    // Finds the grid-line crossing nearest the pointer; the result is a pair of
                    // indexes, not pixels.
                    Point v = GetClosestVortex(SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(this)));

                    if (isTopDragging)
                    {
                        // The top edge follows the crossing but at least one row remains. Example
                        // with start row 5 and 3 rows: crossing row 2 gives rows 2 to 7; crossing
                        // row 9 gives d = 2 and one row at 7.
                        int d = Math.Min((int)v.Y - sel.Row, sel.RowsCount - 1);
                        if (d != 0)
                            sel = new GridCellsPanelRange(sel.Row + d, sel.Column, sel.RowsCount - d, sel.ColumnsCount);
                        // Columns follow only in CellRange mode; other modes keep the column span.
                        d = Math.Min((int)v.X - sel.Column, sel.ColumnsCount - 1);
                        if (d != 0 && SelectionMode == GridSelectionMode.CellRange)
                            sel = new GridCellsPanelRange(sel.Row, sel.Column + d, sel.RowsCount, sel.ColumnsCount - d);
                    }
                    else if (isBottomDragging)
                    {
                        // The bottom edge follows the crossing, again keeping at least one row.
                        // Example with rows 5 to 7: crossing 10 gives 5 rows; crossing 3 gives d =
                        // -2 and one row.
                        int d = Math.Max((int)v.Y - (sel.Row + sel.RowsCount), -sel.RowsCount + 1);
                        if (d != 0)
                            sel = new GridCellsPanelRange(sel.Row, sel.Column, sel.RowsCount + d, sel.ColumnsCount);
                        d = Math.Max((int)v.X - (sel.Column + sel.ColumnsCount), -sel.ColumnsCount + 1);
                        if (d != 0 && SelectionMode == GridSelectionMode.CellRange)
                            sel = new GridCellsPanelRange(sel.Row, sel.Column, sel.RowsCount, sel.ColumnsCount + d);
                    }
                }
                else
                {
                    // Touch or pen drag on cells: the selection is the snapshot stretched to
                    // include the cell under the pointer.
                    if (sel == null)
                        return;
                    if (!TryHitCell(e, out var range))
                        return;
                    sel = sel.Union(range);
                }

                // Grows to whole merged blocks, then clips to the normal-cell area so header rows
                // and columns never become part of the selection.
                sel = ExpandToMergedRanges(sel);
                sel = sel.Intersection(new GridCellsPanelRange(CellFactory.ColumnHeaderRowsCount, CellFactory.RowHeaderColumnsCount,
                                                                   CellFactory.CellsRowsCount, CellFactory.CellsColumnsCount));

                // Back to panel coordinates for the selection handler.
                var rng = CellFactory.ConvertToPanelRange(sel).Item2;

                if (isTopDragging || isBottomDragging)
                {
                    int row = rng.Row;
                    // In CellRange mode the cursor goes to the top-left of the new range;
                    // otherwise it keeps its column (or 0) on the range's first row.
                    int col = SelectionMode != GridSelectionMode.CellRange
                        ? CursorRange?.Column ?? 0
                        : rng.Column;

                    // If the cursor move is vetoed or the edit cannot be finished, the selection
                    // is left unchanged.
                    if (!SetCursor(row, col))
                        return;
                }

                // Selects without scrolling into view and without hiding adorners.
                Select(rng, false, false);
            }
        }

        /// <summary>
        /// Async void: finishes resizes with their Resized events, commits reorders after the last
        /// swap and drop animation, and restores the adorners. Errors during a drop are swallowed,
        /// and the finally blocks always reset the drag state and release the semaphore.
        /// </summary>
        internal async void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (_resizingColumn != null)
            {
                var columnIndex = CellFactory.ConvertToPanelColumnIndex((int)_resizingColumn);
                var args = new GridCellRangeEventArgs(false, columnIndex.Item1 ? GridCellType.ColumnHeader : GridCellType.Cell, new GridCellRange(-1, columnIndex.Item2));
                // The Resized events cannot be cancelled, so false is passed.
                OnResizedColumn(args);
                _resizingColumn = null;
                // Adorners come back only for mouse input, as for taps.
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
            }

            if (_resizingRow != null)
            {
                var rowIndex = CellFactory.ConvertToPanelRowIndex((int)_resizingRow);
                var args = new GridCellRangeEventArgs(false, rowIndex.Item1 ? GridCellType.RowHeader : GridCellType.Cell, new GridCellRange(rowIndex.Item2, -1));
                OnResizedRow(args);
                _resizingRow = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
            }

            if (_draggingColumn != null)
            {
                // Auto-scroll is stopped before the final swap, since SwapColumnsIfPosibleAsync
                // does nothing while it runs.
                StopAutoScrolling();
                var pointerPosition = e.GetPosition(this);
                // One last swap for the release point, awaited so _dropIndex is final before the
                // drop.
                await SwapColumnsIfPosibleAsync(pointerPosition);
                try
                {
                    // Waits for any swap still running to finish before the drop animation starts.
                    await _draggingSemaphore.WaitAsync();
                    await ManipulationLayer.DropColumnAsync();

                    // Animations are suspended before the model move, so the changes it triggers
                    // do not animate a second time.
                    SuspendAnimations = true;
                    // The model changes only if the drop index moved; the factory performs the
                    // move.
                    if (_draggingColumn.Value != _dropIndex)
                        await CellFactory.DropColumnAsync(_draggingColumn.Value, _dropIndex);
                }
                catch { }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingColumn = null;
                    _draggingSemaphore.Release();
                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
                }
            }

            if (_draggingRow != null)
            {
                StopAutoScrolling();
                var pointerPosition = e.GetPosition(this);
                await SwapRowsIfPosibleAsync(pointerPosition);

                try
                {
                    await _draggingSemaphore.WaitAsync();
                    await ManipulationLayer.DropRowAsync();

                    // Row counterpart; SuspendAnimations is set only when a move really happens,
                    // and the finally clears it either way.
                    if (_draggingRow.Value != _dropIndex)
                    {
                        SuspendAnimations = true;
                        await CellFactory.DropRowAsync(_draggingRow.Value, _dropIndex);
                    }
                }
                catch { }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingRow = null;
                    _draggingSemaphore.Release();
                }
            }

            // An adorner or touch selection drag ends with adorners and the menu shown only for
            // mouse.
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                _draggingSelectionAdorner = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
                ShowSelectionMenu(e.PointerDeviceType == C1PointerDeviceType.Mouse);
            }

            return;
        }

        /// <summary>
        /// True while a column or row reorder is in progress; it blocks a second reorder from
        /// starting.
        /// </summary>
        private bool IsDragging => _draggingColumn != null || _draggingRow != null;

        /// <summary>
        /// Steps the candidate back toward the dragged index until the factory allows the drop, or
        /// returns the dragged index (no move). Example: drag 2, candidate 6, only 4 allowed: tries
        /// 6, then 5, then 4, and returns 4.
        /// </summary>
        private int GetValidColumnDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (CellFactory.CanDropColumn(dragIndex, dropIndex))
                    return dropIndex;
                else
                    dropIndex += Math.Sign(dragIndex - dropIndex);
            }

            // No allowed position between them, so the column stays where it is.
            return dragIndex;
        }

        /// <summary>
        /// Row counterpart of GetValidColumnDropIndex, using CanDropRow.
        /// </summary>
        private int GetValidRowDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (CellFactory.CanDropRow(dragIndex, dropIndex))
                    return dropIndex;
                else
                    dropIndex += Math.Sign(dragIndex - dropIndex);
            }

            return dragIndex;
        }

        /// <summary>
        /// Turns the centre of the dragged column into a drop index. While the centre stays within
        /// the span the column would fill at the current drop index, that index is kept; otherwise
        /// the column under the position is used, adjusted for the direction of the drag.
        /// </summary>
        private int CalculateColumnDropIndex(double position, int dragIndex, int dropIndex)
        {
            double dragWidth = CellFactory.GetColumnInfo(dragIndex).GetRenderWidth();
            // True when the target is at or after the dragged column, that is, the drag goes
            // toward higher indexes.
            bool isR2L = dropIndex >= dragIndex;

            double dropZoneStart, dropZoneEnd;
            // Example with 100-wide columns, drag index 1 and drop index 3: the zone runs from 300
            // to 400, so a centre at 320 keeps index 3.
            if (isR2L)
            {
                dropZoneStart = CellFactory.GetColumnOffset(dropIndex + 1) - dragWidth;
                dropZoneEnd = CellFactory.GetColumnOffset(dropIndex + 1);
            }
            else
            {
                dropZoneStart = CellFactory.GetColumnOffset(dropIndex);
                dropZoneEnd = CellFactory.GetColumnOffset(dropIndex) + dragWidth;
            }

            // Leaving the zone on either side triggers a new lookup.
            if (position < dropZoneStart || position > dropZoneEnd)
            {
                double candidateZoneStart, candidateZoneEnd;
                // The candidate band lies between the dragged column's original place and the
                // current zone, where the columns have already shifted by one dragged width.
                if (isR2L)
                {
                    candidateZoneStart = CellFactory.GetColumnOffset(dragIndex);
                    candidateZoneEnd = CellFactory.GetColumnOffset(dropIndex + 1) - dragWidth;
                }
                else
                {
                    candidateZoneStart = CellFactory.GetColumnOffset(dropIndex) + dragWidth;
                    candidateZoneEnd = CellFactory.GetColumnOffset(dragIndex + 1);
                }

                // Inside that band the position is moved by one dragged width to make up for the
                // columns that already shifted.
                if (position > candidateZoneStart && position < candidateZoneEnd)
                {
                    position += isR2L ? dragWidth : -dragWidth;
                }

                // When moving toward higher indexes the found column is reduced by one; the result
                // is clamped to a valid column index.
                dropIndex = MathEx.Between(0, CellFactory.ColumnsCount - 1, CellFactory.GetColumnAtPosition(CellFactory.FullRange, position) + (isR2L ? -1 : 0), false);
            }

            return dropIndex;
        }

        /// <summary>
        /// Row counterpart of CalculateColumnDropIndex, using heights and row offsets.
        /// </summary>
        private int CalculateRowDropIndex(double position, int dragIndex, int dropIndex)
        {
            double dragHeight = CellFactory.GetRowInfo(dragIndex).GetRenderHeight();
            bool isT2L = dropIndex >= dragIndex;

            double dropZoneStart, dropZoneEnd;
            if (isT2L)
            {
                dropZoneStart = CellFactory.GetRowOffset(dropIndex + 1) - dragHeight;
                dropZoneEnd = CellFactory.GetRowOffset(dropIndex + 1);
            }
            else
            {
                dropZoneStart = CellFactory.GetRowOffset(dropIndex);
                dropZoneEnd = CellFactory.GetRowOffset(dropIndex) + dragHeight;
            }

            if (position < dropZoneStart || position > dropZoneEnd)
            {
                double candidateZoneStart, candidateZoneEnd;
                if (isT2L)
                {
                    candidateZoneStart = CellFactory.GetRowOffset(dragIndex);
                    candidateZoneEnd = CellFactory.GetRowOffset(dropIndex + 1) - dragHeight;
                }
                else
                {
                    candidateZoneStart = CellFactory.GetRowOffset(dropIndex) + dragHeight;
                    candidateZoneEnd = CellFactory.GetRowOffset(dragIndex + 1);
                }

                if (position > candidateZoneStart && position < candidateZoneEnd)
                {
                    position += isT2L ? dragHeight : -dragHeight;
                }

                dropIndex = MathEx.Between(0, CellFactory.RowsCount - 1, CellFactory.GetRowAtPosition(CellFactory.FullRange, position) + (isT2L ? -1 : 0), false);
            }

            return dropIndex;
        }

        /// <summary>
        /// Swaps the dragged column with the one that's under it after the pointer has been moved
        /// if it's possible to drop the dragged column at that position.
        /// </summary>
        /// <param name="pointerPosition">Pointer's position</param>
        private async Task SwapColumnsIfPosibleAsync(Point pointerPosition)
        {
            //Grab the index of the column that's at the pointer's new position
            double halfWidth = CellFactory.GetColumnInfo(_draggingColumn.Value).GetRenderWidth() / 2.0 * ZoomScale;
            // The pointer minus the grip offset is the dragged column's left edge; adding half its
            // zoomed width gives its centre, which is then converted to grid coordinates.
            Point gridPosition = SelectionLayer.ConvertFromAdornerLayerPoint(new Point(pointerPosition.X - _dragPointerStartOffset + halfWidth, 0));
            // The previous drop index is passed in so the zone check can keep it while the centre
            // stays in place.
            int newDropIndex = CalculateColumnDropIndex(gridPosition.X, _draggingColumn.Value, _dropIndex);
            //Check if the column under the hit test can be used as drop index
            newDropIndex = GetValidColumnDropIndex(_draggingColumn.Value, newDropIndex);

            // Prevents drop of dragging glyph
            if (_isAutoScrolling)
                return;

            //If the new drop index is not the same as the last one registered, move the dragged column to that position.
            if (newDropIndex != _dropIndex)
            {
                // Stored before waiting, so a later call compares against this value and a swap
                // made stale meanwhile is skipped.
                _dropIndex = newDropIndex;
                try
                {
                    // Swap animations run one at a time and never overlap the final drop.
                    await _draggingSemaphore.WaitAsync();
                    // After the wait, the swap runs only if no newer call has changed _dropIndex
                    // in the meantime.
                    if (newDropIndex == _dropIndex)
                        await ManipulationLayer.SwapColumnsAsync(newDropIndex);
                }
                finally
                {
                    _draggingSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Row counterpart of SwapColumnsIfPosibleAsync: same centre computation, validation,
        /// auto-scroll guard and stale-swap check.
        /// </summary>
        private async Task SwapRowsIfPosibleAsync(Point pointerPosition)
        {
            // Half the dragged row's height, scaled by zoom, turns the top edge into the row's
            // centre.
            double halfHeight = CellFactory.GetRowInfo(_draggingRow.Value).GetRenderHeight() / 2.0 * ZoomScale;
            Point gridPosition = SelectionLayer.ConvertFromAdornerLayerPoint(new Point(0, pointerPosition.Y - _dragPointerStartOffset + halfHeight));
            int newDropIndex = CalculateRowDropIndex(gridPosition.Y, _draggingRow.Value, _dropIndex);
            newDropIndex = GetValidRowDropIndex(_draggingRow.Value, newDropIndex);

            // While auto-scrolling, the drop index is not updated and nothing swaps.
            if (_isAutoScrolling)
                return;

            if (newDropIndex != _dropIndex)
            {
                // As for columns, the new index is stored before the semaphore wait.
                _dropIndex = newDropIndex;
                try
                {
                    await _draggingSemaphore.WaitAsync();
                    if (newDropIndex == _dropIndex)
                        await ManipulationLayer.SwapRowsAsync(newDropIndex);
                }
                finally
                {
                    _draggingSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Scrolls when the pointer comes within _autoScrollLenght pixels of an edge of the
        /// scrollable area: left of the frozen block's right edge plus that margin while not at 0,
        /// or past the viewport's right side minus it while room remains. Anywhere else auto-scroll
        /// stops.
        /// </summary>
        private void UpdateColumnAutoScroll(Point pointerPosition)
        {
            if (pointerPosition.X < ScrollingLeft + _autoScrollLenght && HorizontalOffset > 0)
            {
                // A negative speed scrolls toward the start; the tick handler multiplies it by the
                // time elapsed.
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED;
                StartOrContinueAutoScrolling();
            }
            else if (pointerPosition.X > ViewportWidth - _autoScrollLenght && HorizontalOffset < ScrollableWidth)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED;
                StartOrContinueAutoScrolling();
            }
            else
            {
                // Stopping does nothing if auto-scroll is not running.
                StopAutoScrolling();
            }
        }

        /// <summary>
        /// Vertical counterpart, using ScrollingTop, ViewportHeight, VerticalOffset and
        /// ScrollableHeight.
        /// </summary>
        private void UpdateRowAutoScroll(Point pointerPosition)
        {
            if (pointerPosition.Y < ScrollingTop + _autoScrollLenght && VerticalOffset > 0)
            {
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED;
                StartOrContinueAutoScrolling();
            }
            else if (pointerPosition.Y > ViewportHeight - _autoScrollLenght && VerticalOffset < ScrollableHeight)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED;
                StartOrContinueAutoScrolling();
            }
            else
            {
                StopAutoScrolling();
            }
        }
        #region AutoScrolling
        /// <summary>
        /// Pixels per second, since the tick handler multiplies it by elapsed seconds.
        /// </summary>
        private const double MAX_AUTO_SCROLL_SPEED = 500.0;
        /// <summary>
        /// Width in pixels of the band at each viewport edge that triggers auto-scroll.
        /// </summary>
        private double _autoScrollLenght = 50.0;
        /// <summary>
        /// True while OnAutoScrollTick is subscribed; it guards against subscribing twice and also
        /// stops drop-index updates during scrolling.
        /// </summary>
        private bool _isAutoScrolling;
        /// <summary>
        /// Time of the last tick; the next tick measures how far to move from it.
        /// </summary>
        private DateTime _autoScrollTimeStamp;
        private double _autoScrollSpeed;

        /// <summary>
        /// Subscribes to the render tick once and resets the timestamp, so the first tick measures
        /// from now.
        /// </summary>
        private void StartOrContinueAutoScrolling()
        {
            if (!_isAutoScrolling)
            {
                _isAutoScrolling = true;
                _autoScrollTimeStamp = DateTime.Now;
                // The handler runs once per rendered frame until StopAutoScrolling removes it.
                C1RenderThread.Rendering += OnAutoScrollTick;
            }
        }

        /// <summary>
        /// Unsubscribes only if running, so repeated calls are harmless.
        /// </summary>
        private void StopAutoScrolling()
        {
            if (_isAutoScrolling)
            {
                _isAutoScrolling = false;
                C1RenderThread.Rendering -= OnAutoScrollTick;
            }
        }

        /// <summary>
        /// Moves the view by speed times the time since the last tick. Example: 500 × 0.016 s gives
        /// about 8 pixels per frame at 60 frames per second.
        /// </summary>
        private void OnAutoScrollTick(object sender, EventArgs e)
        {
            var elapsed = (DateTime.Now - _autoScrollTimeStamp).TotalSeconds;
            _autoScrollTimeStamp = DateTime.Now;
            double? nextHorizontalOffset = null;
            double? nextVerticalOffset = null;
            // Speed and elapsed time alone set the step, so scroll speed does not depend on frame
            // rate.
            double offsetDelta = _autoScrollSpeed * elapsed;
            if (_draggingColumn != null)
            {
                // Floored at 0; when the result equals the current offset (already at the start),
                // auto-scroll stops.
                nextHorizontalOffset = Math.Max(0, HorizontalOffset + offsetDelta);

                // ApproximateEquals absorbs tiny floating-point differences, so the stop is not
                // missed.
                if ((nextHorizontalOffset.Value).ApproximateEquals(HorizontalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }
            else if (_draggingRow != null)
            {
                nextVerticalOffset = Math.Max(0, VerticalOffset + offsetDelta);

                if (nextVerticalOffset.Value.ApproximateEquals(VerticalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }

            // Jumps without animation, so each tick takes effect at once.
            ChangeView(nextHorizontalOffset, nextVerticalOffset, null, true);
        }
        #endregion
        #region Hit testing
        /// <summary>
        /// Finds the grid-line crossing nearest a point and returns it as a Point of (column index,
        /// row index), not pixels.
        /// </summary>
        private Point GetClosestVortex(Point position)
        {
            int row = 0;
            int column = 0;

            // Stops at the first row whose midpoint lies below the point, which is the index of
            // the nearest horizontal line. Example with 38-high rows and y = 50: row 1 is found,
            // the line at 38.
            for (row = 0; row < CellFactory.RowsCount; row++)
            {
                double rowStart = CellFactory.GetRowOffset(row);
                double rowHeight = CellFactory.GetRowInfo(row).GetRenderHeight();
                // A zero-height row never satisfies this check, so it is skipped.
                if (position.Y - rowStart < rowHeight / 2.0)
                {
                    break;
                }
            }

            // The same scan for columns; a point past the last midpoint gives ColumnsCount, the
            // far edge.
            for (column = 0; column < CellFactory.ColumnsCount; column++)
            {
                double columnStart = CellFactory.GetColumnOffset(column);
                double columnWidth = CellFactory.GetColumnInfo(column).GetRenderWidth();
                if (position.X - columnStart < columnWidth / 2.0)
                {
                    break;
                }
            }

            // X carries the column and Y the row, matching how OnDragDelta reads it.
            return new Point(column, row);
        }

        /// <summary>
        /// Reports the column edge or row edge within grab distance of the pointer, or -1, looking
        /// only inside the header bands.
        /// </summary>
        private void GetClosestHeaderEdges(GaldaZoEventArgs e, out int col, out int row)
        {
            // Positions come from the adorner layer and are converted to grid coordinates, as
            // elsewhere.
            Point position = SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(this));
            // The grab radius depends on the device type, for instance wider for touch than for
            // mouse.
            double radius = GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType);

            // Column edges count only in the column header rows; row edges only in the row header
            // columns.
            if (position.Y < CellFactory.GetRowOffset(CellFactory.ColumnHeaderRowsCount))
            {
                col = GetClosestColumnEdge(position, radius);
            }
            else
            {
                col = -1;
            }

            if (position.X < CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount))
            {
                row = GetClosestRowEdge(position, radius);
            }
            else
            {
                row = -1;
            }
        }

        /// <summary>
        /// Scans from one column before the one under the point, over visible columns. Every right
        /// edge within the radius is recorded, so the last match wins, and the scan stops once an
        /// edge is more than the radius to the right. Example: radius 6, edges at 100 and 104,
        /// pointer at 101: the column ending at 104 is returned.
        /// </summary>
        private int GetClosestColumnEdge(Point position, double radius)
        {
            int columnEdge = -1;
            // Starting one column early catches the edge just left of the point; Math.Max keeps
            // the index from going negative.
            int column = Math.Max(0, CellFactory.GetColumnAtPosition(CellFactory.FullRange, position.X, true) - 1);
            for (; column < CellFactory.ColumnsCount; column++)
            {
                // Hidden columns are skipped, so a hidden column's edge cannot be grabbed.
                if (CellFactory.GetColumnInfo(column).IsVisible)
                {
                    var edgePosition = CellFactory.GetColumnOffset(column + 1) - position.X;
                    if (Math.Abs(edgePosition) < radius)
                    {
                        columnEdge = column;
                    }
                    else if (edgePosition > radius)
                    {
                        break;
                    }
                }
            }

            return columnEdge;
        }

        /// <summary>
        /// Row counterpart of GetClosestColumnEdge, scanning bottom edges of visible rows.
        /// </summary>
        private int GetClosestRowEdge(Point position, double radius)
        {
            int rowEdge = -1;
            int row = Math.Max(0, CellFactory.GetRowAtPosition(CellFactory.FullRange, position.Y, true) - 1);
            for (; row < CellFactory.RowsCount; row++)
            {
                if (CellFactory.GetRowInfo(row).IsVisible)
                {
                    var edgePosition = (CellFactory.GetRowOffset(row + 1)) - position.Y;
                    if (Math.Abs(edgePosition) < radius)
                    {
                        rowEdge = row;
                    }
                    else if (edgePosition > radius)
                    {
                        break;
                    }
                }
            }

            return rowEdge;
        }

        #endregion
        #endregion
        #region Pointer
        /// <summary>
        /// Cursor saved when the pointer enters and restored when it leaves, because pointer moves
        /// over the grid keep replacing it.
        /// </summary>
        private CoreCursor _previousCursor;
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            _previousCursor = CursorEx.GetCursor();
            base.OnPointerEntered(e);
        }

        /// <summary>
        /// Trigger whenever the mouse/pointer gets moved
        /// </summary>
        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            // Each move updates the cursor shape through OnMouseMoveInternal.
            base.OnPointerMoved(e);
            OnMouseMoveInternal(new GaldaZoEventArgs(this, e));
        }

        /// <summary>
        /// Trigger whenever the mouse/pointer exits this control
        /// </summary>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            base.OnPointerExited(e);
            // Restores whatever cursor was current when the pointer entered.
            CursorEx.SetCursor(_previousCursor);
        }

        private void OnMouseMoveInternal(GaldaZoEventArgs e)
        {
            // While resizing, the cursor is left as it is, so it does not flicker as the edge
            // moves away from the pointer.
            if (_resizingColumn != null || _resizingRow != null)
                return;

            GetClosestHeaderEdges(e, out var col, out var row);

            // A resizable column edge shows the west-east arrow, a resizable row edge the
            // north-south arrow, and anything else the plain arrow.
            if (col >= 0 && CellFactory.CanSetColumnWidth(col))
            {
                CursorEx.SetCursor(CursorEx.SizeWestEast);
            }
            else if (row >= 0 && CellFactory.CanSetRowHeight(row))
            {
                CursorEx.SetCursor(CursorEx.SizeNorthSouth);
            }
            else
            {
                CursorEx.SetCursor(CursorEx.Arrow);
            }
        }
        #endregion Pointer 
        #region Default event actions

        /// <summary>
        /// Default tap behaviour after CellTapped, run only when no handler cancelled it. Top-left
        /// selects everything, a row header selects whole rows, and a normal cell moves the cursor
        /// and selects it.
        /// </summary>
        internal protected virtual void OnCellTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            GridInputEventArgs e = new GridInputEventArgs(true, cellType, range, te);
            OnCellTapped(e);

            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.TopLeft)
                {
                    // After select-all the cursor goes to the selection's first cell; an empty
                    // grid has no selection, so the cursor stays.
                    SelectAll();
                    if (Selection != null)
                    {
                        SetCursor(Selection.Row, Selection.Column);
                    }
                }
                else if (e.CellType == GridCellType.RowHeader)
                {
                    //select the entire row
                    if (CellFactory.CellsColumnsCount > 0)
                    {
                        // The old cursor is kept to tell a repeated tap (unchanged cursor) from a
                        // new one.
                        var cr = CursorRange;
                        var cc = CursorRange != null ? CursorRange.Column : 0;
                        // The cursor moves to the tapped row but keeps its column, or column 0
                        // when there is no cursor.
                        if (SetCursor(e.CellRange.Row, cc))
                        {
                            // Column -1 scrolls only vertically.
                            var scrollRange = new GridCellRange(e.CellRange.Row, -1, e.CellRange.Row2, -1);
                            ScrollIntoView(scrollRange, 8.0, false); // Scroll first on UI Thread
                            // Selects full rows in panel coordinates: every normal column of the
                            // tapped rows.
                            var rng = new GridCellRange(e.CellRange.Row, 0, e.CellRange.Row2, CellFactory.CellsColumnsCount - 1);
                            // Merged-block expansion applies only in CellRange and RowRange modes.
                            if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                            {
                                rng = ExpandToMergedRanges(GridCellType.Cell, rng).Item2;
                            }

                            Select(rng, false, false);
                            // The selection menu shows only when the cursor did not change.
                            ShowSelectionMenu(CursorRange == cr);
                        }
                    }
                }
                else if (e.CellType == GridCellType.Cell)
                {
                    var cr = CursorRange;
                    if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                    {
                        // A normal cell is selected and scrolled into view; the menu again shows
                        // only on a repeated tap.
                        Select(e.CellRange, true, false);
                        ShowSelectionMenu(CursorRange == cr);
                    }
                }
            }
        }

        internal protected virtual void OnCellDoubleTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            GridInputEventArgs e = new GridInputEventArgs(true, cellType, range, te);
            OnCellDoubleTapped(e);

            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.Cell)
                {
                    // Double-tapping a normal cell starts editing with fullEdit false; header
                    // double-taps do nothing here.
                    StartEditing(e.CellRange.Row, e.CellRange.Column, false);
                }
            }
        }

        internal protected virtual void OnCellLongPressed(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            GridInputEventArgs e = new GridInputEventArgs(true, cellType, range, te);
            OnCellLongPressed(e);

            if (!e.Cancel)
            {
                if (!e.Cancel)
                {
                    if (e.CellType == GridCellType.Cell)
                    {
                        // A long press on a cell that is not already selected moves the cursor
                        // there and selects it; a selected cell keeps the current selection.
                        if (GetSelectedState(e.CellRange) != GridSelectedState.Selected &&
                            SetCursor(e.CellRange.Row, e.CellRange.Column))
                        {
                            Select(e.CellRange, false, false);
                        }

                        // The selection menu is always requested after a long press on a cell,
                        // selected or not.
                        ShowSelectionMenu(true);
                    }
                }
            }
        }
        #endregion Default event actions
        #region Merging
        internal System.Tuple<GridCellType?, GridCellRange> ExpandToMergedRanges(GridCellType cellType, GridCellRange range)
        {
            // Converts to global coordinates, expands, then converts back, returning the (cell
            // type, range) tuple.
            var rng = CellFactory.ConvertToGlobalRange(cellType, range);
            rng = ExpandToMergedRanges(rng);
            return CellFactory.ConvertToPanelRange(rng);
        }

        /// <summary>
        /// Grows a range until it covers every merged block it touches. Each pass unions the merged
        /// range of every cell and repeats until nothing changes, since a block added in one pass
        /// can reach cells of another merged block.
        /// </summary>
        internal GridCellsPanelRange ExpandToMergedRanges(GridCellsPanelRange range)
        {
            // prevRange is what the current pass scans, while newRange collects the unions.
            GridCellsPanelRange prevRange = range;
            GridCellsPanelRange newRange = prevRange;

            while (true)
            {
                foreach (var cell in prevRange.Cells)
                {
                    // Each cell's merged range comes from MergeManager; an unmerged cell adds just
                    // itself.
                    var rng = MergeManager.GetMergedRange(cell);
                    newRange = newRange.Union(rng);
                }

                // Ends when a pass adds nothing; the loop stops only when the range is unchanged.
                if (newRange == prevRange)
                    break;

                prevRange = newRange;
            }

            // prevRange equals newRange here.
            return prevRange;
        }
        #endregion Merging
        #region KeyboardHandling

        internal bool HandleKeyDown(KeyRoutedEventArgs e)
        {
            return _keyboardHandler.HandleKeyDown(e);
        }

        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyDown(e);
            // The event is marked handled only when the keyboard handler reports it handled.
            e.Handled = HandleKeyDown(e);
        }
        #endregion

        #region Clipboard staff
        /// <summary>
        /// Copy selected data into the clipboard
        /// </summary>
        public virtual void Copy()
        {
            // In Cell mode only the cursor cell is copied; in the other modes the whole selection.
            var rng = SelectionMode == GridSelectionMode.Cell ? CursorRange : Selection;
            // Rows are separated by line breaks and cells by tabs.
            var str = GetClipString(CellFactory.ConvertToGlobalRange(GridCellType.Cell, rng));
            var dp = new DataPackage();
            dp.SetText(str);
            // The package holds plain text only.
            Clipboard.SetContent(dp);
        }

        /// <summary>
        /// Paste data from the clipboard
        /// </summary>
        public virtual async Task Paste()
        {
            try
            {
                // Same rule as Copy: the target is the cursor cell in Cell mode, the selection
                // otherwise.
                var rng = SelectionMode == GridSelectionMode.Cell ? CursorRange : Selection;

                // Any failure, such as clipboard content that is not text or cells that reject a
                // value, is swallowed.
                var text = await Clipboard.GetContent().GetTextAsync();
                SetClipString(text, CellFactory.ConvertToGlobalRange(GridCellType.Cell, rng));
            }
            catch {  }
        }

       
        /// <summary>
        /// Builds tab-separated text. A multi-cell range that is exactly one merged block is
        /// reduced to its top-left cell, so a merged block copies as one value.
        /// </summary>
        private string GetClipString(GridCellsPanelRange rng)
        {
            StringBuilder sb = new StringBuilder();

            if (!rng.IsSingleCell)
            {
                //adjust the selection for the EditRange
                GridCellsPanelRange trng = new GridCellsPanelRange(rng.Row, rng.Column);
                // Example: a range of rows 2 to 3 and columns 1 to 2 that is itself the merged
                // range of cell (2,1) is copied as that single cell.
                if (MergeManager.GetMergedRange(trng) == rng)
                    rng = trng;
            }

            // Line breaks go between rows only, so the text does not end with a break.
            bool first = true;
            foreach (var rowI in CellFactory.EnumerateRows(rng.Row, rng.RowsCount))
            {
                if (!first)
                {
                    // AppendLine adds the platform line ending (CRLF on Windows), which
                    // SetClipString turns back into single separators.
                    sb.AppendLine();
                }

                first = false;

                bool firstCol = true;
                foreach (var colI in CellFactory.EnumerateColumns(rng.Column, rng.ColumnsCount))
                {
                    if (!firstCol)
                    {
                        sb.Append('\t');
                    }

                    firstCol = false;

                    // Item1 of each enumerated entry is the global index.
                    GridCellsPanelRange te = new GridCellsPanelRange( rowI.Item1, colI.Item1);

                    var txt = CellFactory.GetCellText(te);
                    // Tabs inside cell text become spaces, so they cannot split a cell into two
                    // columns.
                    txt = txt.Replace('\t', ' ');
                    sb.Append(txt);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes tab-separated text into cells, starting at the range's top-left. A single-cell
        /// target takes the full size of the text; a larger target clips the text to its size. Each
        /// editable cell is resolved to its merged range before being set, and the cells written
        /// are selected afterwards.
        /// </summary>
        private void SetClipString(string text, GridCellsPanelRange rng)
        {
            //newer text can use \r as the newline on windows
            text = text.Replace("\r\n", "\r");

            //excel may include a final \r when pasting. we just strip this
            if (text.EndsWith("\r"))
            {
                // Only one trailing line break is removed; others give empty lines.
                text = text.Substring(0, text.Length - 1);
            }

            // After the CRLF normalization, a lone CR or LF also separates lines.
            var lines = text.Split('\r', '\n');
            int li = 0;
            GridCellsPanelRange editRange = null;
            // Example: "a\tb\r\nc\td\r\n" pasted at one cell fills 2 rows of 2 cells; pasted into
            // a 1×1 target range wider than one cell, the text would be cut to that range.
            foreach (var rowI in CellFactory.EnumerateRows(rng.Row, Math.Min(lines.Length, rng.IsSingleCell ? int.MaxValue : rng.RowsCount)))
            {
                // Each line is split on tabs; short lines fill only as many cells as they have
                // values.
                var cols = lines[li].Split('\t');
                int ci = 0;
                // The column limit is worked out per line, so lines of different lengths are
                // handled.
                foreach (var colI in CellFactory.EnumerateColumns(rng.Column, Math.Min(cols.Length, rng.IsSingleCell ? int.MaxValue : rng.ColumnsCount)))
                {
                    var val = cols[ci];
                    GridCellsPanelRange te = new GridCellsPanelRange(rowI.Item1, colI.Item1);
                    // Cells the factory does not allow editing are skipped but still use up their
                    // text value.
                    if (CellFactory.AllowEditing(te))
                    {
                        try
                        {
                            // The value goes to the whole merged block, not just one cell of it.
                            te = MergeManager.GetMergedRange(te);
                            CellFactory.SetCellValue(te, val);
                            // Tracks the smallest range covering everything written; a cell whose
                            // set fails is left out.
                            editRange = editRange != null ? editRange.Union(te) : te;
                        }
                        catch { }
                    }

                    // Advances even for skipped cells, keeping text columns lined up with grid
                    // columns.
                    ci++;
                }

                li++;
            }

            // The written range is expanded to whole merged blocks before selecting; nothing is
            // selected when nothing was written.
            if (editRange != null)
                Select(CellFactory.ConvertToPanelRange(ExpandToMergedRanges(editRange)).Item2, false, false);
        }
        #endregion
        #region Property changed

        /// <summary>
        /// The initializers of these mirrors repeat the property defaults, so they hold the right
        /// values before any change callback fires.
        /// </summary>
        internal Brush ActualGridLinesBrush { get; private set; } = DefaultGridLinesColor;

        internal Brush ActualHeaderGridLinesBrush { get; private set; } = DefaultHeaderGridLinesColor;

        /// <summary>
        /// Must stay in step with the 38-pixel default of DefaultRowHeightProperty.
        /// </summary>
        internal GridLength ActualDefaultRowHeight { get; private set; } = new GridLength(38.0);

        /// <summary>
        /// Positive infinity means no upper limit on column width.
        /// </summary>
        internal double ActualMaxColumnWidth { get; private set; } = double.PositiveInfinity;

        internal double ActualMaxRowHeight { get; private set; } = double.PositiveInfinity;

        internal double ActualGridLinesWidth { get; private set; }

        /// <summary>
        /// Starts equal to the AutoSizeMode default, Both.
        /// </summary>
        internal GridAutoSizeMode ActualAutoSizeMode { get; private set; } = GridAutoSizeMode.Both;

        /// <summary>
        /// Set only by UpdateGridLinesVisibility; the header flags below are set by
        /// UpdateHeadersGridLinesVisibility.
        /// </summary>
        internal bool ShowVerticalGridLines { get; private set; }

        internal bool ShowHorizontalGridLines { get; private set; }

        internal bool ShowHeadersVerticalGridLines { get; private set; }

        internal bool ShowHeadersHorizontalGridLines { get; private set; }

        /// <summary>
        /// Set only by UpdateHeadersVisibility from the HeadersVisibility flags.
        /// </summary>
        internal bool ShowColumnHeaders { get; private set; }
        internal bool ShowRowHeaders { get; private set; }

        internal double ActualMinColumnWidth { get; private set; } = 0;

        internal double ActualMinRowHeight { get; private set; } = 0;

        /// <summary>
        /// Starts equal to the AllowMerging default, None.
        /// </summary>
        internal GridAllowMerging ActualAllowMerging { get; private set; } = GridAllowMerging.None;

        #region Headers

        private void UpdateHeadersGridLinesVisibility()
        {
            // Each flag is tested separately, so All turns on both directions.
            ShowHeadersVerticalGridLines = (HeadersGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowHeadersHorizontalGridLines = (HeadersGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;

            // Only header and corner cells are refreshed; normal cells do not use these flags.
            Refresh(GridCellType.ColumnHeader);
            Refresh(GridCellType.RowHeader);
            Refresh(GridCellType.TopLeft);
        }
        #endregion

        #region Cells

        private void UpdateGridLinesVisibility()
        {
            ShowVerticalGridLines = (GridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowHorizontalGridLines = (GridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
            // Normal cells are the only ones refreshed for the cell grid line settings.
            Refresh(GridCellType.Cell);

        }
        #endregion
        private void UpdateActualCursorBackground()
        {
            // When CursorBackground holds the ColorEx default, the cursor uses SelectionBackground
            // with alpha 207 out of 255, about 81% opaque.
            ActualCursorBackground = !CursorBackground.IsDefaultColor() ? CursorBackground : SelectionBackground.WithAlpha((byte)207);
        }

        private void UpdateHeaderGridLinesBrush()
        {
            // The header brush is copied as given, then the three header cell types are refreshed.
            ActualHeaderGridLinesBrush = HeaderGridLinesBrush;
            Refresh(GridCellType.TopLeft);
            Refresh(GridCellType.ColumnHeader);
            Refresh(GridCellType.RowHeader);
        }
        private void UpdateGridLinesBrush()
        {
            // The cell grid line brush is copied as given and normal cells are refreshed.
            ActualGridLinesBrush = GridLinesBrush;
            Refresh(GridCellType.Cell);
        }
        private void OnHeadersVisibilityChanging(GridHeadersVisibility value)
        {
        }

        private void UpdateHeadersVisibility()
        {
            // Flags are recomputed first, because the visibility updates below depend on them.
            ShowColumnHeaders = (HeadersVisibility & GridHeadersVisibility.Column) == GridHeadersVisibility.Column;
            ShowRowHeaders = (HeadersVisibility & GridHeadersVisibility.Row) == GridHeadersVisibility.Row;

            // The row header columns (0 to RowHeaderColumnsCount) and the column header rows are
            // updated so hidden headers take no space.
            CellFactory.UpdateColumnsVisibility(0, CellFactory.RowHeaderColumnsCount);
            CellFactory.UpdateRowsVisibility(0, CellFactory.ColumnHeaderRowsCount);

            // Header sizes change the frozen block, so the viewports are recomputed with the
            // current offsets.
            UpdateViewport();
        }

        private void UpdateBackground()
        {
        }

        private void UpdateZoomMode()
        {
            if (ScrollViewer != null)
            {
                // Maps the grid's enum onto the platform ZoomMode; any value other than Enabled
                // disables zooming.
                ScrollViewer.ZoomMode = ZoomMode == GridZoomMode.Enabled ? Windows.UI.Xaml.Controls.ZoomMode.Enabled : Windows.UI.Xaml.Controls.ZoomMode.Disabled;
            }
        }

        /// <summary>
        /// Empty in the base class; called on every IsReadOnly change so an override can react.
        /// </summary>
        protected virtual void OnIsReadOnlyChanged()
        {
        }

        private void OnSelectionModeChanged()
        {
            // Clears the selection without scrolling; the cursor is not touched.
            Select(null, false, false);
        }

        #endregion Property changed
    }
}
