/*
 * Shows a GridControlAdapter's rows and columns in six GridControlPanel regions hosted by a
 * C1ScrollViewer: a scrolling content panel plus top, left, bottom and corner panels for frozen
 * rows and columns. Selection and manipulation layers sit over the panels. Scroll and zoom changes
 * flow through UpdateViewport into per-panel unzoomed viewports, and UpdateDisplayRanges splits
 * cells among the panels by frozen counts. Adapter changes arrive as Before/After pairs that
 * refresh, freeze or shift rendered cells, remap cursor, selection and hover indices, and queue
 * animations that run after layout. Tap, drag and hover helpers drive the cursor, selection,
 * resizing and reordering, and a printing section renders page images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using C1.CodeGeneration;
using C1.WPF.Core;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Animation;


namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a control used to show data in a tabular form.
    /// </summary>
    [C1ControlAttribute(GenerateTheme = true)]
    public partial class C1GridControl : C1View
    {
        #region Fields

        /// <summary>
        /// Backing field for Adapter. The Adapter setter never stores null here; only FinalizeModel
        /// clears it, during disposal.
        /// </summary>
        private GridControlAdapter _adapter;
        /// <summary>
        /// Backing field for KeyboardHandler. Like the adapter, it is replaced by a new instance
        /// rather than set to null, except in FinalizeModel.
        /// </summary>
        private GridControlKeyboardHandler _keyboardHandler;
        /// <summary>
        /// Created in InitializeModel. ActiveEditor, EditorRange, FullEdit, StartEditing and
        /// FinishEditing all delegate to it, and MoveCursor forwards each new cursor range to it.
        /// </summary>
        private GridControlEditHandler _editHandler;
        /// <summary>
        /// Owns the selected ranges. SelectedRanges reads and writes through it, and the row and
        /// column change handlers call MoveSelection on it to remap ranges after indices shift.
        /// </summary>
        private GridControlSelectionHandler _selectionHandler;

        /// <summary>
        /// Input helpers created in InitializeUI and detached in FinalizeUI. Their events feed the
        /// handlers in the Interaction Events region.
        /// </summary>
        private C1TapHelper tapHelper;
        private C1DragHelper dragHelper;
        private C1HoverHelper hoverHelper;

        /// <summary>
        /// The current cursor cell, or null when there is none. SetCursor changes it with
        /// validation, a veto and a refresh; MoveCursor changes it unconditionally when rows or
        /// columns shift underneath it.
        /// </summary>
        private GridControlRange _cursorRange;
        /// <summary>
        /// The selection layer's top or bottom adorner found under the pointer in OnDragPreview, or
        /// null. While it is set, drag deltas move that edge of the selection instead of following
        /// the hit cell.
        /// </summary>
        private FrameworkElement _draggingSelectionAdorner;
        /// <summary>
        /// Screen distance from the dragged row's or column's leading edge to the pointer when the
        /// drag starts. It is subtracted from later pointer positions so the floating header keeps
        /// the point where it was grabbed.
        /// </summary>
        private double _dragPointerStartOffset;
        /// <summary>
        /// Resolves the theme for this control on first access to Theme. Dispose disposes the theme
        /// only if it was actually created.
        /// </summary>
        private Lazy<ThemeEx> _getThemeFunc;

        /// <summary>
        /// Row and column of the hovered cell, or -1 when nothing is hovered. They are shifted when
        /// rows or columns are added or removed at or before them, and reset to -1 on a reset.
        /// </summary>
        internal int HoveringRow = -1;
        internal int HoveringColumn = -1;

        #endregion
        #region Theme

        /// <summary>
        /// The default for CellPadding.
        /// </summary>
        internal static Thickness DefaultCellPadding = ThicknessEx.Create(8);
        internal static readonly double DefaultIconSize = 14;

        /// <summary>
        /// All three defaults are null. They are the registered defaults of SellaRex,
        /// SelectionStyle and CursorStyle.
        /// </summary>
        private static Style DEFAULT_CELL_STYLE = null;
        private static Style DEFAULT_SELECTION_STYLE = null;
        private static Style DEFAULT_CURSOR_STYLE = null;

        /// <summary>
        /// Points the default style key at this type, so WPF looks up the theme style for
        /// C1GridControl. That style's template supplies the parts that InitializeUI reads by name.
        /// </summary>
        static C1GridControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1GridControl), new FrameworkPropertyMetadata(typeof(C1GridControl)));
        }

        #endregion
        #region Properties

        /// <summary>
        /// Where these attributed fields have initializers, the values match the defaults passed to
        /// DependencyPropertyEx.Register in C1GridControl.Properties.cs.
        /// </summary>
        [C1DependencyProperty]
        private bool _showMarquee;
        
        [C1DependencyProperty]
        private GridTabAction _keyActionTab = GridTabAction.Cycle;
        [C1DependencyProperty]
        private GridEnterAction _keyActionEnter;
        
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomMode))]
        private GridZoomMode _zoomMode = GridZoomMode.Enabled;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateVerticalScrollBarVisibility))]
        private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateHorizontalScrollBarVisibility))]
        private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private GridLinesVisibility _gridLinesVisibility = GridLinesVisibility.Horizontal;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateGridLinesBrush))]
        private Brush _gridLinesBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFrozenLinesBrush))]
        private Brush _frozenLinesBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private double _gridLinesWidth = 1;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Thickness _cellPadding = DefaultCellPadding;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Brush _mouseOverBrush;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))]
        private Brush _selectionAdornerBrush;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))]
        private Brush _selectionAdornerBorderBrush;

        [C1DependencyProperty]
        private bool _isAnimated = true;

        [C1DependencyProperty]
        private Style _sellaRex = DEFAULT_CELL_STYLE;
        [C1DependencyProperty]
        private Style _selectionStyle = DEFAULT_SELECTION_STYLE;
        [C1DependencyProperty]
        private Style _cursorStyle = DEFAULT_CURSOR_STYLE;

        /// <summary>
        /// Caches for the effective styles. InitializeModel creates them with the virtual Get*
        /// methods as their sources. The property change handlers and the protected Invalidate*
        /// methods call Invalidate on them.
        /// </summary>
        private CachedValue<Style> _actualSellaRex;
        private CachedValue<Style> _actualSelectionStyle;
        private CachedValue<Style> _actualCursorStyle;

        #endregion
        #region Templated Parts

        /// <summary>
        /// ScrollViewer, SelectionLayer and ManipulationLayer come from GetTemplateChild and are
        /// null if the template lacks them. All of these are null before OnApplyTemplate and again
        /// after FinalizeUI, which is why most callers null-check them.
        /// </summary>
        internal C1ScrollViewer ScrollViewer { get; set; }

        internal GridSelectionLayer SelectionLayer { get; set; }
        internal GridManipulationLayer ManipulationLayer { get; set; }

        /// <summary>
        /// The six panels divide the grid by frozen rows and columns. Content scrolls both ways,
        /// Top and Bottom scroll only horizontally, Left scrolls only vertically, and the two
        /// corner panels do not scroll.
        /// </summary>
        internal GridControlPanel ContentPanel { get; set; }
        internal GridControlPanel TopPanel { get; set; }
        internal GridControlPanel BottomPanel { get; set; }
        internal GridControlPanel LeftPanel { get; set; }
        internal GridControlPanel TopLeftPanel { get; set; }
        internal GridControlPanel BottomLeftPanel { get; set; }

        #endregion
        #region Model

        public GridControlAdapter Adapter
        {
            get => _adapter;
            set
            {
                //detach existing model handlers
                if (_adapter != null)
                {
                    // Re-renders every panel while the outgoing adapter is still attached, before
                    // its handlers are removed.
                    Refresh(null, true);

                    _adapter.RowsChanging -= OnAdapterRowsChanging;
                    _adapter.RowsChanged -= OnAdapterRowsChanged;
                    _adapter.ColumnsChanging -= OnAdapterColumnsChanging;
                    _adapter.ColumnsChanged -= OnAdapterColumnsChanged;
                    // Clearing Grid unlinks the old adapter from this control.
                    _adapter.Grid = null;
                }

                //attach new model
                _adapter = value != null ? value : new GridControlAdapter();
                _adapter.Grid = this;
                // Selection and cursor are cleared because their indices refer to the old adapter.
                // The null-conditional matters because InitializeModel sets Adapter before
                // _selectionHandler exists. MoveCursor(null) returns early when the cursor is
                // already null, which is the case at construction, before _editHandler exists.
                _selectionHandler?.MoveSelection(null, true, false);
                MoveCursor(null);

                //attach new model handlers
                _adapter.RowsChanging += OnAdapterRowsChanging;
                _adapter.RowsChanged += OnAdapterRowsChanged;
                _adapter.ColumnsChanging += OnAdapterColumnsChanging;
                _adapter.ColumnsChanged += OnAdapterColumnsChanged;

                // Recomputes each panel's cells from the new adapter's row and column counts and
                // its frozen settings.
                UpdateDisplayRanges();
            }
        }
        /// <summary>
        /// Works the same way as Adapter: the old handler's Grid is cleared, null is replaced by a
        /// new handler, and the new handler is linked to this grid.
        /// </summary>
        internal GridControlKeyboardHandler KeyboardHandler
        {
            get => _keyboardHandler;
            set
            {
                if (_keyboardHandler != null)
                {
                    _keyboardHandler.Grid = null;
                }

                _keyboardHandler = value != null ? value : new GridControlKeyboardHandler();
                _keyboardHandler.Grid = this;
            }
        }

        /// <summary>
        /// Drives the row and column animations in RunAnimationsAsync. InitializeModel creates it
        /// with a 500 ms duration and CircleOut easing, and FinalizeModel clears it.
        /// </summary>
        public GridUpdateAnimation UpdateAnimation { get; private set; }

        /// <summary>
        /// Raised from UpdateViewport after every viewport recomputation, including ones caused by
        /// resizing or row and column size changes, not only by scrolling.
        /// </summary>
        public event EventHandler ScrollPositionChanged;

        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e) { }
        protected internal virtual void OnPrepareCellForEdit(GridControlEditEventArgs e) { }
        protected internal virtual void OnCellEditEnding(GridControlEditEventArgs e) { }
        protected internal virtual void OnCellEditEnded(GridControlEditEventArgs e) { }

        protected internal virtual void OnSelectionChanging(GridControlSelectionEventArgs e) { }
        protected internal virtual void OnSelectionChanged(GridControlSelectionEventArgs e) { }

        
        protected internal virtual void OnScrollPositionChanged(EventArgs e)
        {
             ScrollPositionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Asks the adapter which content-panel cells fall inside the current unzoomed Viewport.
        /// Cells of the frozen panels are not considered.
        /// </summary>
        public GridControlRange ViewRange
        {
            get
            {
                return Adapter.GetCellsInViewport(ContentPanel.DisplayRange, Viewport);
            }
        }
        /// <summary>
        /// The unzoomed rectangle of the scrolling content area. The frozen top-left extent is
        /// subtracted from the visible size, with each result clamped at 0. Example: ViewportWidth
        /// 800 at ZoomScale 2 with a frozen width of 100 gives 800/2 − 100 = 300; HorizontalOffset
        /// 500 gives left = 250.
        /// </summary>
        public Rect Viewport
        {
            get
            {
                var contentSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                var unzoomedContentWidth = ViewportWidth / ZoomScale;
                var viewportWidth = Math.Max(0, unzoomedContentWidth - contentSize.Width);
                var unzoomedContentHeight = ViewportHeight / ZoomScale;
                var viewportHeight = Math.Max(0, unzoomedContentHeight - contentSize.Height);
                var top = VerticalOffset / ZoomScale;
                var left = HorizontalOffset / ZoomScale;

                var viewport = new Rect(left, top, viewportWidth, viewportHeight);
                return viewport;
            }
        }

        /// <summary>
        /// Represents horizontal and vertical scroll offset of the grid.
        /// </summary>
        public Point ScrollPosition
        {
            // Reads the zoomed offsets. Setting it scrolls without animation and leaves the zoom
            // as it is.
            get => new Point(HorizontalOffset, VerticalOffset);
            set => ChangeView(value.X, value.Y, null, true);
        }


        /// <summary>
        /// Zero until the template supplies a scroll viewer.
        /// </summary>
        internal double ViewportWidth => ScrollViewer?.ViewportWidth ?? 0;
        internal double ViewportHeight => ScrollViewer?.ViewportHeight ?? 0;

        /// <summary>
        /// These offsets are in zoomed screen units, as received from the scroll viewer. Divide by
        /// ZoomScale to get model coordinates.
        /// </summary>
        internal double HorizontalOffset { get; set; }
        internal double VerticalOffset { get; set; }
        /// <summary>
        /// Set to 1 in InitializeModel and reset to 1 by FinalizeUI. FinalizeUI also resets both
        /// offsets to 0.
        /// </summary>
        internal double ZoomScale { get; private set; }

        /// <summary>
        /// Zoomed screen position where the scrolling area begins, past the frozen top-left block.
        /// Example: if the offset of the first non-frozen column is 100 and the zoom is 1.5,
        /// ScrollingLeft is 150.
        /// </summary>
        internal double ScrollingLeft => Adapter.GetColumnOffset(TopLeftPanel.DisplayRange.Column + TopLeftPanel.DisplayRange.ColumnsCount) * ZoomScale;
        internal double ScrollingTop => Adapter.GetRowOffset(TopLeftPanel.DisplayRange.Row + TopLeftPanel.DisplayRange.RowsCount) * ZoomScale;
        /// <summary>
        /// Zoomed total size, measured as the offset just past the last column or row. Subtracting
        /// the viewport gives the scrollable amount, which is negative when the content is smaller
        /// than the viewport.
        /// </summary>
        internal double ExtentWidth => Adapter.GetColumnOffset(Adapter.ColumnsCount) * ZoomScale;
        internal double ExtentHeight => Adapter.GetRowOffset(Adapter.RowsCount) * ZoomScale;
        internal double ScrollableWidth => this.ExtentWidth - this.ViewportWidth;
        internal double ScrollableHeight => this.ExtentHeight - this.ViewportHeight;

        public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomScale = null, bool disableAnimation = false)
        {
            // Any requested zoom below 1 becomes 1, matching the MinZoomFactor set in
            // InitializeUI. Before the template supplies a scroll viewer, the call does nothing.
            this.ScrollViewer?.ChangeView(horizontalOffset, verticalOffset, zoomScale.HasValue ? (float?)Math.Max(1, zoomScale.Value) : null, disableAnimation);       
        }
        #endregion
        #region Event Handling

        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A resize changes ViewportWidth and ViewportHeight, so the panel viewports are
            // recomputed with the current offsets and zoom.
            this.UpdateViewport();
            this.ManipulationLayer?.InvalidateViewport();
        }
        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {

        }

        private void OnScrollViewerViewChanging(object sender, C1ScrollViewerViewChangingEventArgs e)
        {
            // The previous zoom is captured first because UpdateViewport overwrites ZoomScale. The
            // NextView values are applied while the view is still changing, ahead of the final
            // ViewChanged. The manipulation layer rescales only when the zoom actually changed.
            var previousScale = ZoomScale;
            this.UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor);
            this.ManipulationLayer.InvalidateViewport();
            if (!DoubleEx.ApproximateEquals(previousScale, this.ZoomScale))
            {
                this.ManipulationLayer.UpdateZoom();
            }
        }

        private void OnScrollViewerViewChanged(object sender, C1ScrollViewerViewChangedEventArgs e)
        {
            // Once the view settles, the selection layer is redrawn, the selection menu is hidden,
            // and any running row or column animation is cancelled.
            SelectionLayer.InvalidateLayer();

            ShowGridSelectionMenu(false);
            StopAnimations();
        }

        private void UpdateViewport()
        {
            UpdateViewport(this.HorizontalOffset, this.VerticalOffset, this.ZoomScale);
        }

        /// <summary>
        /// Stores the offsets and zoom, then gives each panel its viewport in unzoomed model units.
        /// The content width excludes the frozen left block; the content height excludes both the
        /// frozen top and frozen bottom blocks. Example: a 600×400 viewport at zoom 2 with a frozen
        /// corner of 80×30 and a bottom block 20 high gives 300×200 unzoomed, a content area 220
        /// wide and 150 high, and vertical offset 100 becomes 50.
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale)
        {
            this.HorizontalOffset = horizontalOffset;
            this.VerticalOffset = verticalOffset;
            this.ZoomScale = zoomScale;

            if (this.ScrollViewer != null)
            {
                var frozenTopSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                var frozenBottomSize = Adapter.GetExtentSize(BottomLeftPanel?.DisplayRange ?? GridControlRange.Empty);

                var unzoomedContentWidth = ViewportWidth / zoomScale;
                var viewportWidth = Math.Max(0, unzoomedContentWidth - frozenTopSize.Width);
                var unzoomedContentHeight = ViewportHeight / zoomScale;
                var viewportHeight = Math.Max(0, unzoomedContentHeight - frozenTopSize.Height - frozenBottomSize.Height);

                var verticalOffsetUnzoomed = verticalOffset / zoomScale;
                var horizontalOffsetUnzoomed = horizontalOffset / zoomScale;
                
                if (this.ContentPanel != null)
                {
                    Rect viewport = new Rect(horizontalOffsetUnzoomed, verticalOffsetUnzoomed, viewportWidth, viewportHeight);
                    this.ContentPanel.Viewport = this.AugmentViewport(viewport);
                }
                if (this.TopLeftPanel != null)
                {
                    // The top-left corner does not scroll, so its viewport starts at the origin
                    // and spans the whole unzoomed area.
                    Rect viewport = new Rect(0, 0, unzoomedContentWidth, unzoomedContentHeight);
                    this.TopLeftPanel.Viewport = this.AugmentViewport(viewport);
                }
                if (this.TopPanel != null)
                {
                    // The top panel follows only the horizontal offset; its vertical origin stays
                    // at 0.
                    Rect viewport = new Rect(horizontalOffsetUnzoomed, 0, viewportWidth, unzoomedContentHeight);
                    this.TopPanel.Viewport = this.AugmentViewport(viewport);
                }
                if (this.BottomPanel != null)
                {
                    Rect viewport = new Rect(horizontalOffsetUnzoomed, 0, viewportWidth, unzoomedContentHeight);
                    this.BottomPanel.Viewport = this.AugmentViewport(viewport);
                }
                if (this.BottomLeftPanel != null)
                {
                    Rect viewport = new Rect(0, 0, unzoomedContentWidth, unzoomedContentHeight);
                    this.BottomLeftPanel.Viewport = this.AugmentViewport(viewport);
                }
                if (this.LeftPanel != null)
                {
                    // The left panel follows only the vertical offset; its horizontal origin stays
                    // at 0.
                    Rect viewport = new Rect(0, verticalOffsetUnzoomed, unzoomedContentWidth, viewportHeight);
                    this.LeftPanel.Viewport = this.AugmentViewport(viewport);
                }
            }
            // This is raised whether or not a scroll viewer exists, because it sits outside the
            // null check.
            this.OnScrollPositionChanged(new EventArgs());
        }
        private Rect AugmentViewport(Rect viewport)
        {
            return viewport;
        }
        private static Rect AugmentViewport(Rect viewport, double augmentWidth, double augmentHeight)
        {
                       
            double left = Math.Max(0,viewport.Left - augmentWidth / 2);
            double top = Math.Max(0,viewport.Top - augmentHeight / 2);
            double width = viewport.Width + augmentWidth;
            double height = viewport.Height + augmentHeight;
            return new Rect(left, top, width, height);
        }

        #endregion
        #region Layout

        /// <summary>
        /// Splits the adapter's rows and columns among the six panels. Frozen top rows are clamped
        /// to [0, RowsCount], frozen bottom rows to the rows left over, and frozen columns to
        /// ColumnsCount. Example: 100 rows with 2 frozen top and 3 frozen bottom, and 10 columns
        /// with 1 frozen, gives content rows 2–96 and columns 1–9, top rows 0–1, bottom rows 97–99,
        /// and column 0 for the left-side panels.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            var frozenRowsCount = MathEx.Between(0, Adapter.RowsCount, Adapter.GetFrozenRows());
            // The frozen bottom count is clamped against the rows left after the frozen top rows,
            // so the top and bottom blocks never overlap.
            var frozenBottomRowsCount = MathEx.Between(0, Adapter.RowsCount - frozenRowsCount, Adapter.GetFrozenBottomRows());
            var frozenColumnsCount = Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);

            if (this.ContentPanel != null)
            {
                ContentPanel.DisplayRange = new GridControlRange(frozenRowsCount, frozenColumnsCount, Adapter.RowsCount - frozenRowsCount - frozenBottomRowsCount, Adapter.ColumnsCount - frozenColumnsCount);
            }
            if (this.TopLeftPanel != null)
            {
                TopLeftPanel.DisplayRange = new GridControlRange(0, 0, frozenRowsCount, frozenColumnsCount);
            }
            if (this.TopPanel != null)
            {
                TopPanel.DisplayRange = new GridControlRange(0, frozenColumnsCount, frozenRowsCount, Adapter.ColumnsCount - frozenColumnsCount);
            }
            if (this.LeftPanel != null)
            {
                LeftPanel.DisplayRange = new GridControlRange(frozenRowsCount, 0, Adapter.RowsCount - frozenRowsCount - frozenBottomRowsCount, frozenColumnsCount);
            }
            if (this.BottomPanel != null)
            {
                BottomPanel.DisplayRange = new GridControlRange(Adapter.RowsCount - frozenBottomRowsCount, frozenColumnsCount, frozenBottomRowsCount, Adapter.ColumnsCount - frozenColumnsCount);
            }
            if (this.BottomLeftPanel != null)
            {
                BottomLeftPanel.DisplayRange = new GridControlRange(Adapter.RowsCount - frozenBottomRowsCount, 0, frozenBottomRowsCount, frozenColumnsCount);
            }

            // The manipulation layer's ranges and the panels' outer borders are updated to follow
            // the new split.
            ManipulationLayer?.UpdateDisplayRanges();
            UpdatePanelsOuterBorders();
        }

        /// <summary>
        /// Each panel gets a thickness of 1 on the sides that face a frozen block and 0 elsewhere.
        /// The two corner panels always get two sides of 1; the content, top, left and bottom
        /// panels get a side only when the matching frozen rows or columns exist.
        /// </summary>
        private void UpdatePanelsOuterBorders()
        {
            if (this.ContentPanel != null)
            {
                Thickness outerBorders = ThicknessEx.Create(Adapter.GetFrozenColumns() > 0 ? 1 : 0, Adapter.GetFrozenRows() > 0 ? 1 : 0, 0, 0);
                this.ContentPanel.OuterBorders = outerBorders;
            }
            if (this.TopLeftPanel != null)
            {
                Thickness outerBorders = ThicknessEx.Create(0, 0, 1, 1);
                this.TopLeftPanel.OuterBorders = outerBorders;
            }
            if (this.TopPanel != null)
            {
                Thickness outerBorders = ThicknessEx.Create(Adapter.GetFrozenColumns() > 0 ? 1 : 0, 0, 0, 1);
                this.TopPanel.OuterBorders = outerBorders;
            }
            if (this.LeftPanel != null)
            {
                Thickness outerBorders = ThicknessEx.Create(0, Adapter.GetFrozenRows() > 0 ? 1 : 0, 1, 0);
                this.LeftPanel.OuterBorders = outerBorders;
            }
            if (this.BottomPanel != null)
            {
                Thickness outerBorders = ThicknessEx.Create(Adapter.GetFrozenColumns() > 0 ? 1 : 0, 1, 0, 0);
                this.BottomPanel.OuterBorders = outerBorders;
            }
            if (this.BottomLeftPanel != null)
            {
                Thickness outerBorders = ThicknessEx.Create(0, 1, 1, 0);
                this.BottomLeftPanel.OuterBorders = outerBorders;
            }
        }

        #endregion
        #region Virtualization

        /// <summary>
        /// Scrolls so that a specified range is in the visible viewport.
        /// </summary>
        /// <param name="range">Specifies the range to bring into view.</param>
        /// <param name="padding">Specifies the amount of padding that should be included around the range 
        /// when it is brought into view.</param>
        public void ScrollIntoView(GridControlRange range, double padding = 8, bool disableAnimation = false)
        {
            if (ScrollViewer != null)
            {
                // Only acts once a scroll viewer exists. All measurements are in unzoomed units,
                // and the chosen offsets are multiplied back by the zoom before scrolling.
                var zoom = this.ZoomScale;
                var hOffset = this.HorizontalOffset / zoom;
                var vOffset = this.VerticalOffset / zoom;
                // The frozen extents come from the corner panels: TopLeft gives the frozen width
                // and the top height, and BottomLeft gives the bottom height. Both heights are
                // subtracted from the visible height.
                var frozenWidth = this.Adapter.GetExtentSize(TopLeftPanel.DisplayRange);
                var frozenHeight = this.Adapter.GetExtentSize(BottomLeftPanel.DisplayRange);

                var viewportWidth = ViewportWidth / zoom - frozenWidth.Width;
                var viewportHeight = ViewportHeight / zoom - frozenWidth.Height - frozenHeight.Height;

                double? hOffsetUpdated = null;
                double? vOffsetUpdated = null;

                // Horizontal scrolling happens only for ranges that start at or after the first
                // scrolling column; ranges in frozen columns leave the horizontal offset as it is.
                if (range.Column >= ContentPanel.DisplayRange.Column)
                {
                    // left is the distance from the first scrolling column to the range. The range
                    // is then widened by the padding on both sides.
                    var left = Adapter.GetColumnOffset(ContentPanel.DisplayRange.Column, range.Column);
                    var width = range.Columns.Sum(col => Adapter.GetColumnRenderWidth(col));

                    left -= padding;
                    width += padding * 2;

                    // MathEx.Between keeps the current offset when the padded range already fits,
                    // and otherwise moves only as far as needed. Example: viewport 300, padded
                    // left 400 and width 100, current offset 0: clamping to [200, 400] gives 200,
                    // which puts the range's right edge at the viewport's right edge.
                    hOffsetUpdated = MathEx.Between(left + width - viewportWidth, left, hOffset) * zoom;
                }

                // Vertically, only rows inside the content panel's span are handled, so frozen top
                // and bottom rows never cause vertical scrolling.
                if (range.Row >= ContentPanel.DisplayRange.Row
                    && range.Row <= ContentPanel.DisplayRange.Row2)
                {
                    var top = Adapter.GetRowOffset(ContentPanel.DisplayRange.Row, range.Row);
                    var height = range.Rows.Sum(row => Adapter.GetRowRenderHeight(row));

                    top -= padding;
                    height += padding * 2;

                    vOffsetUpdated = MathEx.Between(top + height - viewportHeight, top, vOffset) * zoom;
                }


                // A dimension whose range lies in a frozen area is passed to ChangeView as null.
                ChangeView(hOffsetUpdated, vOffsetUpdated, null, disableAnimation);
            }
            

        }
        /// <summary>
        /// Updates the content of the cell panels currently displayed on the screen.
        /// </summary>
        /// <param name="range">Specifies the range to be updated.</param>
        /// <param name="recycleCells">Specifies whether to include the reusable cells in the update.</param>
        public void Refresh(GridControlRange range = null, bool recycleCells = true)
        {
            // A null range means the adapter's full range. Each panel refreshes only its
            // intersection with the range, so an update reaches whichever panel shows those cells,
            // and panels with no overlap are skipped.
            range = range != null ? range : Adapter.FullRange;

            if (this.ContentPanel != null)
            {
                var contentRange = range.Intersection(ContentPanel.DisplayRange);
                if (contentRange != null)
                {
                    this.ContentPanel.Refresh(contentRange, recycleCells);
                }
            }
            if (this.TopLeftPanel != null)
            {
                var topLeftRange = range.Intersection(TopLeftPanel.DisplayRange);
                if (topLeftRange != null)
                {
                    this.TopLeftPanel.Refresh(topLeftRange, recycleCells);
                }
            }
            if (this.TopPanel != null)
            {
                var topRange = range.Intersection(TopPanel.DisplayRange);
                if (topRange != null)
                {
                    this.TopPanel.Refresh(topRange, recycleCells);
                }
            }
            if (this.LeftPanel != null)
            {
                var leftRange = range.Intersection(LeftPanel.DisplayRange);
                if (leftRange != null)
                {
                    this.LeftPanel.Refresh(leftRange, recycleCells);
                }
            }
            if (this.BottomPanel != null)
            {
                var bottomRange = range.Intersection(BottomPanel.DisplayRange);
                if (bottomRange != null)
                {
                    this.BottomPanel.Refresh(bottomRange, recycleCells);
                }
            }
            if (this.BottomLeftPanel != null)
            {
                var bottomLeftRange = range.Intersection(BottomLeftPanel.DisplayRange);
                if (bottomLeftRange != null)
                {
                    this.BottomLeftPanel.Refresh(bottomLeftRange, recycleCells);
                }
            }

            if (this.ManipulationLayer != null)
            {
                // The manipulation layer receives the whole range, not an intersection.
                ManipulationLayer.Refresh(range, recycleCells);
            }
        }

        internal void Freeze(GridControlRange range = null)
        {
            // Splits the range among the panels the same way as Refresh, but asks them to freeze
            // the cells in range. The removal and hide paths use this when animating, and
            // RunAnimationsAsync picks those frozen cells as the ones that collapse. Unfreeze
            // releases them.
            range = range != null ? range : Adapter.FullRange;

            if (this.ContentPanel != null)
            {
                var contentRange = range.Intersection(ContentPanel.DisplayRange);
                if (contentRange != null)
                {
                    this.ContentPanel.Freeze(contentRange);
                }
            }
            if (this.TopLeftPanel != null)
            {
                var topLeftRange = range.Intersection(TopLeftPanel.DisplayRange);
                if (topLeftRange != null)
                {
                    this.TopLeftPanel.Freeze(topLeftRange);
                }
            }
            if (this.TopPanel != null)
            {
                var topRange = range.Intersection(TopPanel.DisplayRange);
                if (topRange != null)
                {
                    this.TopPanel.Freeze(topRange);
                }
            }
            if (this.LeftPanel != null)
            {
                var leftRange = range.Intersection(LeftPanel.DisplayRange);
                if (leftRange != null)
                {
                    this.LeftPanel.Freeze(leftRange);
                }
            }
            if (this.BottomPanel != null)
            {
                var bottomRange = range.Intersection(BottomPanel.DisplayRange);
                if (bottomRange != null)
                {
                    this.BottomPanel.Freeze(bottomRange);
                }
            }
            if (this.BottomLeftPanel != null)
            {
                var bottomLeftRange = range.Intersection(BottomLeftPanel.DisplayRange);
                if (bottomLeftRange != null)
                {
                    this.BottomLeftPanel.Freeze(bottomLeftRange);
                }
            }

            if (this.ManipulationLayer != null)
            {
                ManipulationLayer.Freeze(range);
            }
        }
        private void Unfreeze()
        {
            // Called from FinishAnimation after every animation batch, whether it completed or was
            // cancelled.
            this.ContentPanel?.Unfreeze();
            this.TopLeftPanel?.Unfreeze();
            this.TopPanel?.Unfreeze();
            this.LeftPanel?.Unfreeze();
            this.BottomPanel?.Unfreeze();
            this.BottomLeftPanel?.Unfreeze();

            if (this.ManipulationLayer != null)
            {
                ManipulationLayer.Unfreeze();
            }
        }

        private void MoveRows(GridControlRange range, int count)
        {
            // Shifts the rendered cells within each panel's intersection with the range by count
            // rows without re-rendering them. It is called with a positive count after an insert
            // and a negative count before a removal.
            range = range != null ? range : Adapter.FullRange;

            if (this.ContentPanel != null)
            {
                var contentRange = range.Intersection(ContentPanel.DisplayRange);
                if (contentRange != null)
                {
                    this.ContentPanel.MoveRows(contentRange, count);
                }
            }
            if (this.TopLeftPanel != null)
            {
                var topLeftRange = range.Intersection(TopLeftPanel.DisplayRange);
                if (topLeftRange != null)
                {
                    this.TopLeftPanel.MoveRows(topLeftRange, count);
                }
            }
            if (this.TopPanel != null)
            {
                var topRange = range.Intersection(TopPanel.DisplayRange);
                if (topRange != null)
                {
                    this.TopPanel.MoveRows(topRange, count);
                }
            }
            if (this.LeftPanel != null)
            {
                var leftRange = range.Intersection(LeftPanel.DisplayRange);
                if (leftRange != null)
                {
                    this.LeftPanel.MoveRows(leftRange, count);
                }
            }
            if (this.BottomLeftPanel != null)
            {
                var bottomLeftRange = range.Intersection(BottomLeftPanel.DisplayRange);
                if (bottomLeftRange != null)
                {
                    this.BottomLeftPanel.MoveRows(bottomLeftRange, count);
                }
            }
            if (this.BottomPanel != null)
            {
                var bottomRange = range.Intersection(BottomPanel.DisplayRange);
                if (bottomRange != null)
                {
                    this.BottomPanel.MoveRows(bottomRange, count);
                }
            }

            if (this.ManipulationLayer != null)
            {
                ManipulationLayer.MoveRows(range, count);
            }
        }

        private void MoveColumns(GridControlRange range, int count)
        {
            // The column counterpart of MoveRows. Each panel and the manipulation layer shift
            // their cells in range by count columns.
            range = range != null ? range : Adapter.FullRange;

            if (this.ContentPanel != null)
            {
                var contentRange = range.Intersection(ContentPanel.DisplayRange);
                if (contentRange != null)
                {
                    this.ContentPanel.MoveColumns(contentRange, count);
                }
            }
            if (this.TopLeftPanel != null)
            {
                var topLeftRange = range.Intersection(TopLeftPanel.DisplayRange);
                if (topLeftRange != null)
                {
                    this.TopLeftPanel.MoveColumns(topLeftRange, count);
                }
            }
            if (this.TopPanel != null)
            {
                var topRange = range.Intersection(TopPanel.DisplayRange);
                if (topRange != null)
                {
                    this.TopPanel.MoveColumns(topRange, count);
                }
            }
            if (this.LeftPanel != null)
            {
                var leftRange = range.Intersection(LeftPanel.DisplayRange);
                if (leftRange != null)
                {
                    this.LeftPanel.MoveColumns(leftRange, count);
                }
            }
            if (this.BottomLeftPanel != null)
            {
                var bottomLeftRange = range.Intersection(BottomLeftPanel.DisplayRange);
                if (bottomLeftRange != null)
                {
                    this.BottomLeftPanel.MoveColumns(bottomLeftRange, count);
                }
            }
            if (this.BottomPanel != null)
            {
                var bottomRange = range.Intersection(BottomPanel.DisplayRange);
                if (bottomRange != null)
                {
                    this.BottomPanel.MoveColumns(bottomRange, count);
                }
            }

            if (this.ManipulationLayer != null)
            {
                ManipulationLayer.MoveColumns(range, count);
            }
        }

        internal void OnColumnWidthChanged(int startingIndex, int count = 1)
        {
            // Invalidates measure only on panels whose columns overlap [startingIndex,
            // startingIndex + count). It then redraws the overlay layers, repositions the freezing
            // lines, and recomputes the viewports, because frozen sizes can change.
            if (this.ContentPanel != null && ContentPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                this.ContentPanel.InvalidateMeasure();
            }
            if (this.TopPanel != null && TopPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                this.TopPanel.InvalidateMeasure();
            }
            if (this.LeftPanel != null && LeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                this.LeftPanel.InvalidateMeasure();
            }
            if (this.TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                this.TopLeftPanel.InvalidateMeasure();
            }
            if (this.BottomPanel != null && BottomPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                this.BottomPanel.InvalidateMeasure();
            }
            if (this.BottomLeftPanel != null && BottomLeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                this.BottomLeftPanel.InvalidateMeasure();
            }

            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            UpdateViewport();
        }
        internal void OnRowHeightChanged(int startingIndex, int count = 1)
        {
            // The row counterpart of OnColumnWidthChanged, with one difference: the selection
            // layer is redrawn only when some selected range ends at or below the changed row,
            // because ranges wholly above it keep their position.
            if (this.ContentPanel != null && ContentPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                this.ContentPanel.InvalidateMeasure();
            }
            if (this.TopPanel != null && TopPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                this.TopPanel.InvalidateMeasure();
            }
            if (this.LeftPanel != null && LeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                this.LeftPanel.InvalidateMeasure();
            }
            if (this.TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                this.TopLeftPanel.InvalidateMeasure();
            }
            if (this.BottomPanel != null && BottomPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                this.BottomPanel.InvalidateMeasure();
            }
            if (this.BottomLeftPanel != null && BottomLeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                this.BottomLeftPanel.InvalidateMeasure();
            }

            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2))
            {
                SelectionLayer?.InvalidateLayer();
            }

            ManipulationLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            UpdateViewport();
        }

        /// <summary>
        /// Gets the cell containing specified range if visible on the screen.
        /// </summary>
        /// <param name="range">Specifies the range whose associated cell should be found.</param>
        /// <returns></returns>
        public GridControlCellView GetCellView(GridControlRange range)
        {
            // A null range returns null without touching any panel.
            if (range == null)
            {
                return null;
            }

            GridControlCellView cell = null;

            // Panels are searched in a fixed order: content, top-left, top, left, bottom,
            // bottom-left. The first panel that returns a cell wins. The result is null when no
            // panel is currently rendering that range.
            if (this.ContentPanel != null)
            {
                var contentRange = range.Intersection(ContentPanel.DisplayRange);
                if (contentRange != null)
                {
                    cell = this.ContentPanel.GetCellView(contentRange);
                }
            }
            if (cell == null && this.TopLeftPanel != null)
            {
                var topLeftRange = range.Intersection(TopLeftPanel.DisplayRange);
                if (topLeftRange != null)
                {
                    cell = this.TopLeftPanel.GetCellView(topLeftRange);
                }
            }
            if (cell == null && this.TopPanel != null)
            {
                var topRange = range.Intersection(TopPanel.DisplayRange);
                if (topRange != null)
                {
                    cell = this.TopPanel.GetCellView(topRange);
                }
            }
            if (cell == null && this.LeftPanel != null)
            {
                var leftRange = range.Intersection(LeftPanel.DisplayRange);
                if (leftRange != null)
                {
                    cell = this.LeftPanel.GetCellView(leftRange);
                }
            }
            if (cell == null && this.BottomPanel != null)
            {
                var bottomRange = range.Intersection(BottomPanel.DisplayRange);
                if (bottomRange != null)
                {
                    cell = this.BottomPanel.GetCellView(bottomRange);
                }
            }
            if (cell == null && this.BottomLeftPanel != null)
            {
                var bottomLeftRange = range.Intersection(BottomLeftPanel.DisplayRange);
                if (bottomLeftRange != null)
                {
                    cell = this.BottomLeftPanel.GetCellView(bottomLeftRange);
                }
            }
            return cell;
        }
        #endregion
        #region Selection

        /// <summary>
        /// Represents last element of <see cref="SelectedRanges"/> collection
        /// </summary>
        public GridControlRange Selection
        {
            get
            {
                // Returns the last range in SelectedRanges, or null when the list is null or
                // empty. Setting it replaces the whole selection with that single range.
                var selectedRanges = this.SelectedRanges;
                return (selectedRanges != null && selectedRanges.Count > 0)
                    ? selectedRanges[selectedRanges.Count - 1]
                    : null;
            }
            set
            {
                SelectedRanges = new[] { value };
            }
        }
        /// <summary>
        /// Represents currently selected ranges.
        /// </summary>
        public IReadOnlyList<GridControlRange> SelectedRanges
        {
            // Delegates straight to the selection handler. Unlike Select, setting this neither
            // scrolls nor hides adorners.
            get => _selectionHandler.SelectedRanges;
            set => _selectionHandler.Select(value);
        }

        /// <summary>
        /// Selects all cells.
        /// </summary>
        public void SelectAll()
        {
            // Does nothing when the adapter has no navigable cells. Otherwise it selects the whole
            // navigable range without scrolling.
            if (!Adapter.NavigableRange.IsEmpty)
            {
                Select(Adapter.NavigableRange, scrollIntoView: false);
            }
        }
        /// <summary>
        /// Unselects all the cells.
        /// </summary>
        public void UnselectAll()
        {
            // Passes an empty array rather than null, so the handler always receives a sequence.
            Select(Array.Empty<GridControlRange>(), scrollIntoView: false);
        }
        /// <summary>
        /// Gets the selected state of the cell at the specified position.
        /// </summary>
        /// <param name="range">Specified the range of the target cell.</param>
        public GridSelectedState GetSelectedState(GridControlRange range)
        {
            // A cell counts as selected when the adapter includes it in at least one range.
            return (GetSelectedTimes(range) > 0) ? GridSelectedState.Selected : GridSelectedState.None;
        }
        /// <summary>
        /// Gets the number of times a given cell is included in the selection.
        /// </summary>
        /// <param name="range">Specified the range of the target cell.</param>
        public int GetSelectedTimes(GridControlRange range)
        {
            return Adapter.GetSelectedTimes(range);
        }

        /// <summary>
        /// Sets the <see cref="SelectedRanges"/> to the given range.
        /// </summary>
        /// <param name="range">Specifies the range to be selected.</param>
        /// <param name="scrollIntoView">Specifies whether the <paramref name="range"/> should be scrolled into view.</param>
        /// <param name="hideSelectionAdorners">Specifies whether to hide the current selection adorners.</param>
        public void Select(GridControlRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            Select(new[] { range }, scrollIntoView, hideSelectionAdorners);
        }
        /// <summary>
        /// Sets the <see cref="SelectedRanges"/> to the given ranges.
        /// </summary>
        /// <param name="ranges">Specifies the ranges to be selected.</param>
        /// <param name="scrollIntoView">Specifies whether the <paramref name="ranges"/> should be scrolled into view.</param>
        /// <param name="hideSelectionAdorners">Specifies whether to hide the current selection adorners.</param>
        public void Select(IEnumerable<GridControlRange> ranges, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            // Only the last range is scrolled into view, using the default padding of 8 and
            // animation.
            if (scrollIntoView && ranges != null && ranges.Any())
            {
                this.ScrollIntoView(ranges.Last());
            }
            // Adorners and the selection menu are hidden before the handler applies the new
            // ranges.
            if (hideSelectionAdorners)
            {
                if (this.SelectionLayer != null)
                {
                    SelectionLayer.ShowAdorners = false;
                }

                ShowGridSelectionMenu(false);
            }


            _selectionHandler.Select(ranges);
        }

        internal virtual void ShowGridSelectionMenu(bool visible, GridControlCellView anchorCell = null) { }

        #endregion


        #region Style
        public Style ActualSellaRex
        {
            // Effective styles read from the caches built in InitializeModel. A derived grid can
            // override the Get* methods and call the matching Invalidate* method to drop the
            // cached value.
            get => _actualSellaRex.Value;
        }
        public Style ActualSelectionStyle
        {
            get => _actualSelectionStyle.Value;
        }

        public Style ActualCursorStyle
        {
            get => _actualCursorStyle.Value;
        }

        protected virtual Style GetSellaRex() => SellaRex;
        protected virtual Style GetSelectionStyle() => SelectionStyle;
        protected virtual Style GetCursorStyle() => CursorStyle;

        protected void InvalidateSellaRex() { _actualSellaRex.Invalidate(); }
        protected void InvalidateSelectionStyle() { _actualSelectionStyle.Invalidate(); }
        protected void InvalidateCursorStyle() { _actualCursorStyle.Invalidate(); }

        #endregion


        #region Animations

        private void OnAdapterRowsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            // The adapter raises RowsChanging before it mutates and RowsChanged after, and each
            // action is routed to the matching Before or After method. Notifications that arrive
            // after disposal are ignored.
            if (IsDisposed)
            {
                return;
            }

            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    BeforeAddingRows(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingRows(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }
        private void OnAdapterRowsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }

            // A Dimension change has no Before step. It re-measures the panels that include the
            // changed row (count 1), redraws the overlays and recomputes the viewports.
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingRows(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingRows(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnRowHeightChanged(e.NewStartingIndex, 1);
                    break;
            }
        }

        private void OnAdapterColumnsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            // The column counterpart of OnAdapterRowsChanging, with the same actions and the same
            // disposal guard.
            if (IsDisposed)
            {
                return;
            }

            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    BeforeAddingColumns(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingColumns(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }
        private void OnAdapterColumnsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
            {
                return;
            }

            // A column Dimension change goes to OnColumnWidthChanged with a count of 1.
            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingColumns(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingColumns(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnColumnWidthChanged(e.NewStartingIndex, 1);
                    break;
            }
        }

        private void BeforeAddingRows(int startingIndex, int count, bool isAnimated)
        {
            // Cancels any running batch first, so its cleanup restores the cells before new
            // indices are computed. An expand animation is queued only when the notification asks
            // for one.
            this.StopAnimations();

            if (isAnimated)
            {
                this.ScheduleExpandAnimation(true, startingIndex, count);
            }
        }

        private void AfterAddingRows(int startingIndex, int count)
        {
            // Runs after the adapter already contains the new rows, so the display ranges are
            // recomputed first. The hover row, the rendered cells, the cursor and the selection
            // are then shifted by count.
            UpdateDisplayRanges();

            // update mouse hover position
            if (HoveringRow != -1 && HoveringRow >= startingIndex)
            {
                // A hovered row at or after the insertion point moves down with its content.
                HoveringRow += count;
            }

            // Covers every row from startingIndex to the end, using the new RowsCount, so the
            // rendered cells there move down by count.
            var bottomRange = new GridControlRange(startingIndex, 0, Adapter.RowsCount - startingIndex, Adapter.ColumnsCount);
            MoveRows(bottomRange, count);
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            // update cursor and selection
            if (CursorRange != null && CursorRange.Row >= startingIndex)
            {
                // Example: with the cursor at row 5, inserting 2 rows at row 3 moves the cursor to
                // row 7.
                MoveCursor(new GridControlRange(CursorRange.Row + count, CursorRange.Column));
            }
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2))
            {
                // A range that starts at or after the insertion point shifts down; a range with
                // the insertion strictly inside it grows; a range ending above it stays. Example:
                // a range at row 4 with 5 rows becomes row 4 with 8 rows when 3 rows are inserted
                // at row 6, and row 7 with 5 rows when they are inserted at row 2.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    // selection is bellow adding position; do nothing
                    if (startingIndex > r.Row2)
                    {
                        return r;
                    }

                    // shifted down
                    var row = r.Row + ((startingIndex <= r.Row) ? count : 0);

                    // expanded
                    var rowsCount = r.RowsCount + ((startingIndex <= r.Row) ? 0 : count);

                    return new GridControlRange(row, r.Column, rowsCount, r.ColumnsCount);
                });

                // The lazy projection is turned into an array before being handed to the selection
                // handler, so each range is computed only once.
                _selectionHandler.MoveSelection(movedSelection.ToArray(), false);
            }
        }

        private void BeforeAddingColumns(int startingIndex, int count, bool isAnimated)
        {
            // Cancels any running batch before queuing an optional column expand animation.
            this.StopAnimations();

            if (isAnimated)
            {
                this.ScheduleExpandAnimation(false, startingIndex, count);
            }
        }

        private void AfterAddingColumns(int startingIndex, int count)
        {
            // The column counterpart of AfterAddingRows: it recomputes display ranges, then shifts
            // the hover column, the rendered cells, the cursor and the selection right by count.
            UpdateDisplayRanges();

            // update mouse hover position
            if (HoveringColumn != -1 && HoveringColumn >= startingIndex)
            {
                HoveringColumn += count;
            }

            var bottomRange = new GridControlRange(0, startingIndex, Adapter.RowsCount, Adapter.ColumnsCount - startingIndex);
            MoveColumns(bottomRange, count);
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            // update cursor and selection
            if (CursorRange != null && CursorRange.Column >= startingIndex)
            {
                // Example: with the cursor at column 4, inserting 3 columns at column 2 moves the
                // cursor to column 7.
                MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count));
            }
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Column2))
            {
                // Same rule as for rows: ranges at or after the insertion shift right, a range
                // with the insertion inside it widens, and ranges ending before it stay.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    // selection is bellow adding position; do nothing
                    if (startingIndex > r.Column2)
                    {
                        return r;
                    }

                    // shifted right
                    var column = r.Column + ((startingIndex <= r.Column) ? count : 0);

                    // expanded
                    var columnsCount = r.ColumnsCount + ((startingIndex <= r.Column) ? 0 : count);

                    return new GridControlRange(r.Row, column, r.RowsCount, columnsCount);
                });

                _selectionHandler.MoveSelection(movedSelection.ToArray(), false);
            }
         }

        private void BeforeMovingRows(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            // Cancels the running batch, then re-renders the whole band of rows the move touches
            // while the old order still holds, and queues the slide animation if requested.
            this.StopAnimations();

            var startingIndex = Math.Min(oldIndex, newIndex);
            // Example: moving 2 rows from row 3 to row 7 refreshes from row 3 with |3 − 7| + 2 = 6
            // rows, that is rows 3 to 8.
            var movingCount = Math.Abs(oldIndex - newIndex) + count;
            
            var range = new GridControlRange(startingIndex, 0, movingCount, Adapter.ColumnsCount);
            this.Refresh(range);

            if (isAnimated)
            {
                this.ScheduleMoveAnimation(true, oldIndex, newIndex, count);
            }
        }
        private void AfterMovingRows(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            // update cursor and selection
            if (CursorRange != null)
            {
                // A cursor inside the moved block travels by newIndex − oldIndex. A cursor between
                // the two positions shifts one block the other way. Example: moving 2 rows from 3
                // to 7 sends a cursor at row 4 to row 8 and a cursor at row 6 to row 4.
                if (CursorRange.Row >= oldIndex && CursorRange.Row < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row + (newIndex - oldIndex), CursorRange.Column));
                }
                else if ((CursorRange.Row >= Math.Min(oldIndex, newIndex)) && (CursorRange.Row < Math.Max(oldIndex, newIndex) + count))
                {
                    MoveCursor(new GridControlRange(CursorRange.Row + count * Math.Sign(oldIndex - newIndex), CursorRange.Column));
                }
            }

            if (SelectedRanges?.Count > 0)
            {
                // A range that exactly matches the moved block follows it to newIndex. Other
                // ranges may slide, grow when the block lands inside them, or shrink when part of
                // them leaves. Example: a range at row 10 with 3 rows, when 2 rows move from 3 to
                // 10, becomes row 8 with 5 rows.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    var row = r.Row;
                    var rowsCount = r.RowsCount;

                    if (row == oldIndex && rowsCount == count)
                    {
                        row = newIndex;
                    }
                    else if (newIndex > oldIndex)
                    {
                        if ((oldIndex + count) <= row)
                        {
                            // move after
                            if (newIndex >= row)
                            {
                                row -= count;

                                if (newIndex < row + rowsCount)
                                {
                                    // expand
                                    rowsCount += count;
                                }
                            }
                        }
                        else if ((oldIndex < row + rowsCount) && (newIndex >= row + rowsCount))
                        {
                            // collapse
                            rowsCount -= count;
                        }
                    }
                    else // newIndex < oldIndex
                    {
                        if (oldIndex >= row + rowsCount)
                        {
                            // move before
                            if (newIndex < row + rowsCount)
                            {
                                if (newIndex <= row)
                                {
                                    row += count;
                                }

                                if (newIndex > row)
                                {
                                    // expand
                                    rowsCount += count;
                                }
                            }
                        }
                        else if ((oldIndex + count) > row)
                        {
                            // collapse
                            if (newIndex < row)
                            {
                                row += count;
                            }

                            if (newIndex < (row))
                            {
                                rowsCount -= count;
                            }
                        }
                    }
                    // A range left with zero or fewer rows becomes a null entry in the sequence
                    // passed to MoveSelection.
                    return (rowsCount > 0) ? new GridControlRange(row, r.Column, rowsCount, r.ColumnsCount) : null;
                });

                _selectionHandler.MoveSelection(movedSelection, false);
            }
        }
        private void BeforeMovingColumns(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            // The column counterpart of BeforeMovingRows. It refreshes every column from the
            // smaller index through the far end of the moved block before the reorder.
            this.StopAnimations();

            var startingIndex = Math.Min(oldIndex, newIndex);
            var movingCount = Math.Abs(oldIndex - newIndex) + count;

            var range = new GridControlRange(0, startingIndex, Adapter.RowsCount, movingCount);
            this.Refresh(range);

            if (isAnimated)
            {
                this.ScheduleMoveAnimation(false, oldIndex, newIndex, count);
            }
        }
        private void AfterMovingColumns(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            // update cursor and selection
            if (CursorRange != null)
            {
                // Same cursor rule as for rows: inside the block it travels with the block, and
                // between the two positions it shifts by one block the opposite way.
                if (CursorRange.Column >= oldIndex && CursorRange.Column < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + (newIndex - oldIndex)));
                }
                else if ((CursorRange.Column >= Math.Min(oldIndex, newIndex)) && (CursorRange.Column < Math.Max(oldIndex, newIndex) + count))
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count * Math.Sign(oldIndex - newIndex)));
                }
            }
            if (SelectedRanges?.Count > 0)
            {
                // Remaps each selected column range with the same slide, expand and collapse rules
                // as AfterMovingRows. Ranges with no columns left become null.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    var column = r.Column;
                    var columnsCount = r.ColumnsCount;

                    if (column == oldIndex && columnsCount == count)
                    {
                        column = newIndex;
                    }
                    else if (newIndex > oldIndex)
                    {
                        if ((oldIndex + count) <= column)
                        {
                            // move after
                            if (newIndex >= column)
                            {
                                column -= count;

                                if (newIndex < column + columnsCount)
                                {
                                    // expand
                                    columnsCount += count;
                                }
                            }
                        }
                        else if ((oldIndex < column + columnsCount) && (newIndex >= column + columnsCount))
                        {
                            // collapse
                            columnsCount -= count;
                        }
                    }
                    else // newIndex < oldIndex
                    {
                        if (oldIndex >= column + columnsCount)
                        {
                            // move before
                            if (newIndex < column + columnsCount)
                            {
                                if (newIndex <= column)
                                {
                                    column += count;
                                }

                                if (newIndex > column)
                                {
                                    // expand
                                    columnsCount += count;
                                }
                            }
                        }
                        else if ((oldIndex + count) > column)
                        {
                            // collapse
                            if (newIndex < column)
                            {
                                column += count;
                            }

                            if (newIndex < (column))
                            {
                                columnsCount -= count;
                            }
                        }

                    }
                    return (columnsCount > 0) ? new GridControlRange(r.Row, column, r.RowsCount, columnsCount) : null;
                });

                _selectionHandler.MoveSelection(movedSelection, false);
            }
        }

        private void BeforeRemovingRows(int startingIndex, int count, bool isAnimated)
        {
            // Runs while the doomed rows still exist in the adapter, so their extent can still be
            // measured and their cells frozen for the collapse.
            this.StopAnimations();

            var removalRange = new GridControlRange(startingIndex, 0, count, Adapter.ColumnsCount);
            // bottomRange covers every row after the removed block, sized with the RowsCount from
            // before the removal.
            var bottomRange = new GridControlRange(startingIndex + count, 0, Adapter.RowsCount - (startingIndex + count), Adapter.ColumnsCount);

            // update mouse hover offset
            if (HoveringRow != -1 && HoveringRow >= startingIndex)
            {
                // A hover at or after the removal moves up by count and never goes below -1.
                // Example: removing 3 rows at row 5 moves hover 10 to 7, while hover 6 with a
                // count of 10 gives -4, which is clamped to -1.
                HoveringRow = Math.Max(-1, HoveringRow - count);
            }

            // The removed cells are frozen for the collapse only when the notification, the
            // IsAnimated property and the loaded state all allow it. Otherwise they are refreshed
            // away at once.
            if (isAnimated && IsAnimated && this.IsLoaded)
            {
                this.Freeze(removalRange);
            }
            else
            {
                this.Refresh(removalRange);
            }

            // Rendered cells below the removal move up by count before the adapter drops the rows.
            this.MoveRows(bottomRange, -count);
            // The total height of the removed rows. The collapse animation uses it to slide the
            // following rows back into place.
            var removedOffset = Adapter.GetRowOffset(startingIndex, startingIndex + count);

            // discard editors informed the model is about to remove from
            if (CursorRange != null && CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count)
            {
                FinishEditing(true, false);
            }
            if (isAnimated)
            {
                this.ScheduleCollapseAnimation(true, startingIndex, count, removedOffset);
            }
        }
        private void AfterRemovingRows(int startingIndex, int count)
        {
            // update cursor and selection
            if (CursorRange != null && startingIndex <= CursorRange.Row)
            {
                MoveCursor((startingIndex + count <= CursorRange.Row) ? new GridControlRange(CursorRange.Row - count, CursorRange.Column) : null);
            }
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2))
            {
                // Ranges that end above the removal stay. Any range that reaches startingIndex and
                // starts before startingIndex + count is dropped, including ranges that only
                // partly overlap the block or span it. All remaining ranges shift up by count.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    // selection is bellow removing position; do nothing
                    if (startingIndex > r.Row2)
                    {
                        return r;
                    }

                    // remove intersections
                    if (startingIndex + count > r.Row)
                    {
                        return null;
                    }

                    var shiftRange = new GridControlRange(r.Row - count, r.Column, r.RowsCount, r.ColumnsCount);
                    return shiftRange;
                });

                _selectionHandler.MoveSelection(movedSelection, false);
            }

            // Display ranges are recomputed only now, once the adapter reports the smaller row
            // count.
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        private void BeforeRemovingColumns(int startingIndex, int count, bool isAnimated)
        {
            // The column counterpart of BeforeRemovingRows: it freezes or refreshes the removed
            // columns, moves later cells left, measures the removed width, and cancels any edit in
            // them.
            this.StopAnimations();

            var removalRange = new GridControlRange(0, startingIndex, Adapter.RowsCount, count);
            var bottomRange = new GridControlRange(0, startingIndex + count, Adapter.RowsCount, Adapter.ColumnsCount - (startingIndex + count));

            // update mouse hover offset
            if (HoveringColumn != -1 && HoveringColumn >= startingIndex)
            {
                HoveringColumn = Math.Max(-1, HoveringColumn - count);
            }

            if (isAnimated && IsAnimated && this.IsLoaded)
            {
                this.Freeze(removalRange);
            }
            else
            {
                this.Refresh(removalRange);
            }

            this.MoveColumns(bottomRange, -count);
            var removedOffset = Adapter.GetColumnOffset(startingIndex, startingIndex + count);

            // discard editors informed the model is about to remove from
            if (CursorRange != null && CursorRange.Column >= startingIndex && CursorRange.Column < startingIndex + count)
            {
                FinishEditing(true, false);
            }
            if (isAnimated)
            {
                this.ScheduleCollapseAnimation(false, startingIndex, count, removedOffset);
            }
        }
        private void AfterRemovingColumns(int startingIndex, int count)
        {
            // update cursor and selection
            if (CursorRange != null && startingIndex <= CursorRange.Column)
            {
                MoveCursor((startingIndex + count <= CursorRange.Column) ? new GridControlRange(CursorRange.Row, CursorRange.Column - count) : null);
            }
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Column2))
            {
                // Same rule as for rows: ranges reaching into or past the removed block are
                // dropped, and ranges entirely after it shift left by count.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    // selection is bellow removing position; do nothing
                    if (startingIndex > r.Column2)
                    {
                        return r;
                    }

                    // remove intersections
                    if (startingIndex + count > r.Column)
                    {
                        return null;
                    }

                    var shiftRange = new GridControlRange(r.Row, r.Column - count, r.RowsCount, r.ColumnsCount);
                    return shiftRange;
                });

                _selectionHandler.MoveSelection(movedSelection, false);
            }

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        private void BeforeReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // Re-renders the replaced rows before the adapter changes. When fewer rows replace
            // more, the later rendered cells move up by the difference now; growth is handled in
            // AfterReplacingRows.
            this.StopAnimations();
            
            var oldRange = new GridControlRange(startingIndex, 0, oldItemsCount, Adapter.ColumnsCount);

            this.Refresh(oldRange);

            var shift = newItemsCount - oldItemsCount;
            if (shift < 0)
            {
                var bottomRange = new GridControlRange(startingIndex + oldItemsCount, 0, Adapter.RowsCount - shift - (startingIndex + oldItemsCount), Adapter.ColumnsCount);
                MoveRows(bottomRange, shift);
            }
        }
        private void AfterReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // When the row count changed, this updates the display ranges, freezing lines and
            // viewports. When the row count grew, the rows after the old block also move down by
            // shift.
            var shift = newItemsCount - oldItemsCount;

            if (shift != 0)
            {
                UpdateDisplayRanges();
                if (shift > 0)
                {
                    var bottomRange = new GridControlRange(startingIndex + oldItemsCount, 0, Adapter.RowsCount - shift - (startingIndex + oldItemsCount), Adapter.ColumnsCount);
                    MoveRows(bottomRange, shift);
                }

                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();
                UpdateViewport();
            }

            // update cursor and selection
            if (SelectedRanges?.Count > 0)
            {
                // Ranges overlapping the old block are dropped. Ranges starting after it shift by
                // the row delta, and ranges ending before it stay.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    // remove intersections
                    var r_above_old = (r.Row < startingIndex + oldItemsCount && !(r.Row2 < startingIndex));
                    var r_below_old = !r_above_old && !(startingIndex > r.Row);
                    if (r_above_old)
                    {
                        return null;
                    }

                    if (r_below_old && shift != 0)
                    {
                        return new GridControlRange(r.Row + shift, r.Column, r.RowsCount, r.ColumnsCount);
                    }

                    return r;
                });

                _selectionHandler.MoveSelection(movedSelection, true);
            }

            // The cursor is cleared whenever the row count changed, because its index may no
            // longer point at the same item.
            if (shift != 0)
            {
                // discard editors informed the model is about to remove from
                MoveCursor(null);
            }
        }

        private void BeforeReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // The column counterpart of BeforeReplacingRows: it refreshes the old columns and,
            // when the count shrinks, moves later cells left before the change.
            this.StopAnimations();

            var oldRange = new GridControlRange(0, startingIndex, Adapter.RowsCount, oldItemsCount);

            this.Refresh(oldRange);

            var shift = newItemsCount - oldItemsCount;
            if (shift < 0)
            {
                var bottomRange = new GridControlRange(0, startingIndex + oldItemsCount, Adapter.RowsCount, Adapter.ColumnsCount - shift - (startingIndex + oldItemsCount));
                MoveColumns(bottomRange, shift);
            }
        }
        private void AfterReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // When the column count changed, this recomputes display ranges and viewports, and
            // moves later cells right when the count grew.
            var shift = newItemsCount - oldItemsCount;

            if (shift != 0)
            {
                UpdateDisplayRanges();
                if (shift > 0)
                {
                    var bottomRange = new GridControlRange(0, startingIndex + oldItemsCount, Adapter.RowsCount, Adapter.ColumnsCount - shift - (startingIndex + oldItemsCount));
                    MoveColumns(bottomRange, newItemsCount - oldItemsCount);
                }

                UpdateViewport();
            }

            // update cursor and selection
            if (SelectedRanges?.Count > 0)
            {
                // Column ranges overlapping the old block are dropped, ranges after it shift by
                // the delta, and ranges before it stay.
                var movedSelection = SelectedRanges.Select(r =>
                {
                    // remove intersections
                    var r_above_old = (r.Column < startingIndex + oldItemsCount && !(r.Column2 < startingIndex));
                    var r_below_old = !r_above_old && !(startingIndex > r.Column);

                    if (r_above_old)
                    {
                        return null;
                    }

                    if (r_below_old && shift != 0)
                    {
                        return new GridControlRange(r.Row, r.Column + shift, r.RowsCount, r.ColumnsCount);
                    }

                    return r;
                });

                _selectionHandler.MoveSelection(movedSelection, true);
            }
        }

        private void BeforeResetingRows()
        {
            // Cancels any animation and re-renders everything while the old data still exists.
            this.StopAnimations();

            Refresh(null, true);
        }
        private void AfterResetingRows()
        {
            // After a reset no index can be trusted, so the hover row, the selection and the
            // cursor are all dropped, and the display ranges and overlays are rebuilt.
            HoveringRow = -1;

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            // update selection
            if (SelectedRanges != null)
            {
                _selectionHandler.MoveSelection(null, false);
            }

            MoveCursor(null);

            InvalidateSelectionLayer();
            this.ShowGridSelectionMenu(false);
        }

        private void BeforeResetingColumns()
        {
            // Same preparation as BeforeResetingRows, for a column reset.
            this.StopAnimations();

            Refresh(null, true);
        }
        private void AfterResetingColumns()
        {
            // Drops the hover column, selection and cursor, then rebuilds the display ranges and
            // overlays.
            HoveringColumn = -1;

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            // update selection
            if (SelectedRanges != null)
            {
                _selectionHandler.MoveSelection(null, false);
            }

            MoveCursor(null);

            InvalidateSelectionLayer();
            this.ShowGridSelectionMenu(false);
        }

        private void BeforeChangingRowsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            this.StopAnimations();

            // Hiding rows commits any edit in them (cancelEdits is false) without allowing a veto.
            if (!isVisible && CursorRange != null && CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count)
            {
                FinishEditing(false, false);
            }

            double removedOffset = 0;
            // Hidden rows are frozen for the collapse or refreshed right away, and their extent is
            // measured before they disappear. Showing rows skips this and only queues an expand
            // animation.
            if (!isVisible)
            {
                var range = new GridControlRange(startingIndex, 0, count, Adapter.ColumnsCount);
                if (isAnimated && IsAnimated && this.IsLoaded)
                {
                    this.Freeze(range);
                }
                else
                {
                    this.Refresh(range);
                }

                removedOffset = Adapter.GetRowOffset(startingIndex, startingIndex + count);
            }

            if (isAnimated)
            {
                if (isVisible)
                {
                    this.ScheduleExpandAnimation(true, startingIndex, count);
                }
                else
                {
                    this.ScheduleCollapseAnimation(true, startingIndex, count, removedOffset);
                }
            }
        }
        private void AfterChangingRowsVisibility(int startingIndex, int count, bool isVisible)
        {
            // Visibility changes keep row indices the same, so the cursor and selection stay
            // untouched; only the selection layer and the freezing lines update.
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        private void BeforeChangingColumnsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            // The column counterpart of BeforeChangingRowsVisibility.
            this.StopAnimations();

            if (!isVisible && CursorRange != null && CursorRange.Column >= startingIndex && CursorRange.Column < startingIndex + count)
            {
                FinishEditing(false, false);
            }

            double removedOffset = 0;
            if (!isVisible)
            {
                var range = new GridControlRange(0, startingIndex, Adapter.RowsCount, count);
                if (isAnimated && IsAnimated && this.IsLoaded)
                {
                    this.Freeze(range);
                }
                else
                {
                    this.Refresh(range);
                }

                removedOffset = Adapter.GetColumnOffset(startingIndex, startingIndex + count);
            }

            if (isAnimated)
            {
                if (isVisible)
                {
                    this.ScheduleExpandAnimation(false, startingIndex, count);
                }
                else
                {
                    this.ScheduleCollapseAnimation(false, startingIndex, count, removedOffset);
                }
            }
        }
        private void AfterChangingColumnsVisibility(int startingIndex, int count, bool isVisible)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }




        /// <summary>
        /// Set while a drag-drop reorder goes through the adapter, so the move notifications it
        /// causes do not schedule animations.
        /// </summary>
        private bool SuspendAnimations { get; set; } = false;
        /// <summary>
        /// Requests queued by the Schedule* methods and drained as a single batch by
        /// TriggerAnimations.
        /// </summary>
        private List<FlexGridAnimation> _animations = new List<FlexGridAnimation>();
        /// <summary>
        /// Lets only one batch run at a time; a later trigger waits until the running batch
        /// releases it.
        /// </summary>
        private SemaphoreSlim _animationsSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Guards the drop step of a row or column drag. It is released in OnDragCompleted's
        /// finally block and in CancelDrag.
        /// </summary>
        private SemaphoreSlim _draggingSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Cancellation source for the running batch, or null when none is running. StopAnimations
        /// cancels it.
        /// </summary>
        private CancellationTokenSource _animationCTS;

        internal void ScheduleExpandAnimation(bool isRow, int startingIndex, int count)
        {
            // Queues a request only when the control is loaded, IsAnimated is on, and animations
            // are not suspended. Requests that arrive before the next layout pass join the same
            // batch.
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Expand,
                    IsRow = isRow,
                    StartingIndex = startingIndex,
                    Count = count
                });

                TriggerAnimations();
            }
        }
        internal void ScheduleMoveAnimation(bool isRow, int oldIndex, int newIndex, int count)
        {
            // A move records both indices and the count; RunAnimationsAsync derives the sizes
            // itself.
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


                TriggerAnimations();
            }
        }
        internal void ScheduleCollapseAnimation(bool isRow, int startingIndex, int count, double offset)
        {
            // The removed extent is stored here because, by the time the batch runs, the adapter
            // no longer has those rows or columns.
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Collapse,
                    IsRow = isRow,
                    StartingIndex = startingIndex,
                    Count = count,
                    Offset = offset
                });

                TriggerAnimations();
            }
        }

        private void TriggerAnimations()
        {
            // Each call registers its own after-layout callback, but the first callback to run
            // drains the whole queue, and later ones find it empty. Any exception is swallowed,
            // and the finally block always clears the source and releases the semaphore.
            InvokeAfterLayout(async () =>
            {
                try
                {
                    await _animationsSemaphore.WaitAsync();

                    if (_animations.Count > 0)
                    {
                        // The queue is copied and then cleared, so requests scheduled while this
                        // batch runs start a new batch.
                        var animations = _animations.ToList();
                        _animations.Clear();

                        _animationCTS = new CancellationTokenSource();
                        await this.RunAnimationsAsync(animations, _animationCTS.Token);
                    }
                }
                catch
                {
                }
                finally
                {
                    _animationCTS = null;
                    _animationsSemaphore.Release();
                }
            });
        }

        private void StopAnimations()
        {
            // Cancels the running batch, whose cancellation registration resets the cells through
            // FinishAnimation. Requests still in the queue are not removed.
            _animationCTS?.Cancel();
        }

        private void InvokeAfterLayout(Func<Task> action)
        {
            // A one-shot LayoutUpdated handler removes itself before running the action, so the
            // action runs exactly once, after the next layout pass. The task the action returns is
            // not awaited here.
            EventHandler layoutUpdated = null;
            this.LayoutUpdated += layoutUpdated = delegate
            {
                this.LayoutUpdated -= layoutUpdated;

                action();
            };
        }

        private IEnumerable<GridControlCellView> GetAllCells()
        {
            // Every non-recycled cell view in the six panels and the manipulation layer. The
            // panels are used without null checks, so this needs the UI to be initialized.
            return this.ContentPanel.Children().Concat(
               this.TopLeftPanel.Children()).Concat(
               this.LeftPanel.Children()).Concat(
               this.TopPanel.Children()).Concat(
               this.BottomPanel.Children()).Concat(
               this.BottomLeftPanel.Children()).Concat(
               this.ManipulationLayer.GetAllCells()).OfType<GridControlCellView>().Where(cell => !cell.Holder.IsRecycled);
        }
        private IEnumerable<GridControlCellView> GetAllCellsByIndex(bool frozen, bool animatingRows, int i)
        {
            // Filters by the holder's frozen state and by row or column index. Collapse looks for
            // frozen cells, which are the ones Freeze kept for removed items; the other kinds look
            // for cells that are not frozen.
            return GetAllCells().Where(c => c.Holder.IsFrozen == frozen
               && (animatingRows ? c.Range.Row == i : c.Range.Column == i));
        }

        /// <summary>
        /// One queued request. Expand uses StartingIndex and Count; Collapse also uses Offset, the
        /// removed extent; Move uses OldIndex, NewIndex and Count. For Expand, Offset is filled in
        /// when the batch runs.
        /// </summary>
        class FlexGridAnimation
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
                Expand,
                Collapse,
                Move
            }
        }


        /// <summary>
        /// One row or column of rendered cells, with start and end values for translation, opacity
        /// and clip fraction that are interpolated by progress p, plus an optional z-index. IsOld
        /// marks cells frozen for removal.
        /// </summary>
        class FlexGridAnimationChange
        {
            public bool IsOld = false;
            public bool IsRow = true;
            public int Index = 0;
            public List<GridControlCellView> Cells = null;

            public double OffsetStart = 0;
            public double OffsetEnd = 0;
            public double OpacityStart = 1;
            public double OpacityEnd = 1;
            public double ClipStart = 0;
            public double ClipEnd = 0;
            public int? ZIndex = null;

            /// <summary>
            /// False when every value is neutral. Such entries are pruned before animating so their
            /// cells are never touched.
            /// </summary>
            public bool HasChanges => OffsetStart != 0 || OffsetEnd != 0
                || OpacityStart != 1 || OpacityEnd != 1
                || ClipStart != 0 || ClipEnd != 0
                || ZIndex.HasValue;

            /// <summary>
            /// Diagnostic text that lists only the non-neutral parts, separated by commas.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                if (OffsetStart != 0 || OffsetEnd != 0)
                {
                    sb.Append($"Offset({OffsetStart}=>{OffsetEnd})");
                }
                if (OpacityStart != 1 || OpacityEnd != 1)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append($"Opacity({OpacityStart}=>{OpacityEnd})");
                }
                if (ClipStart != 0 || ClipEnd != 0)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append($"Clip({ClipStart}=>{ClipEnd})");
                }
                if (ZIndex.HasValue)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append($"Z-Index({ZIndex.Value}");
                }

                return sb.ToString();
            }
        }

        private async Task RunAnimationsAsync(List<FlexGridAnimation> animations, CancellationToken cancellationToken)
        {
            var changes = new List<FlexGridAnimationChange>();
            // A batch must be all rows or all columns, and a Move cannot share a batch with other
            // requests. Otherwise the cells are reset and unfrozen immediately with no animation.
            var isRowAnimation = animations.All(a => a.IsRow);
            var isMixedAnimation = animations.Count > 1
                && animations.Any(a => a.Kind == FlexGridAnimation.AnimationKind.Move);
            if ((!isRowAnimation && !animations.All(a => !a.IsRow)) || isMixedAnimation)
            {
                this.FinishAnimation(changes);
                return;
            }

            foreach (var animation in animations)
            {
                // Offset becomes the total extent of the new items. Each new row clips in over its
                // share of the progress while fading in. Example: rows of 20, 30 and 50 (total
                // 100) get clip windows 0–0.2, 0.2–0.5 and 0.5–1.0.
                if (animation.Kind == FlexGridAnimation.AnimationKind.Expand)
                {
                    animation.Offset = isRowAnimation
                        ? Adapter.GetRowOffset(animation.StartingIndex, animation.StartingIndex + animation.Count)
                        : Adapter.GetColumnOffset(animation.StartingIndex, animation.StartingIndex + animation.Count);

                    double newClip = 0;
                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        double size = isRowAnimation ? Adapter.GetRowRenderHeight(i) : Adapter.GetColumnRenderWidth(i);

                        var change = GetOrCreateChange(changes, false, isRowAnimation, i);
                        if (change != null)
                        {
                            change.ClipStart = newClip / animation.Offset;
                            newClip += size;
                            change.ClipEnd = newClip / animation.Offset;

                            change.OpacityStart = 0;
                            change.OpacityEnd = 1;
                        }
                    }

                    // Rendered items after the insertion start pulled back by the inserted extent
                    // and slide to their new places. Frozen old cells at the same index, if any,
                    // slide forward instead.
                    foreach (var index in EnumerateVisibleColumnOrRows(isRowAnimation, animation.StartingIndex + animation.Count))
                    {
                        {
                            var change = GetOrCreateChange(changes, false, isRowAnimation, index);
                            if (change != null)
                            {
                                change.OffsetStart -= animation.Offset;
                            };

                            change = changes.FirstOrDefault(c => c.IsOld && c.Index == index);
                            if (change != null)
                            {
                                change.OffsetEnd += animation.Offset;
                            };
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Collapse)
                {
                    // compensate sums the extents of collapses earlier in the batch, so that
                    // removed cells end up where those earlier removals leave them.
                    var compensate = animations.Where(a => a.Kind == FlexGridAnimation.AnimationKind.Collapse && a.StartingIndex < animation.StartingIndex).Sum(a => a.Offset);

                    double newClip = 0;
                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        var change = GetOrCreateChange(changes, true, isRowAnimation, i);
                        if (change != null)
                        {
                            // Collapse windows run downward from 1. Each removed row's share is
                            // taken from its cells' current holder size, because the adapter no
                            // longer has the row.
                            change.ClipStart = 1 - newClip / animation.Offset;
                            newClip += isRowAnimation ? change.Cells.First().Holder.Position.Height : change.Cells.First().Holder.Position.Width;
                            change.ClipEnd = 1 - newClip / animation.Offset;

                            change.OpacityStart = 1;
                            change.OpacityEnd = 0;

                            change.OffsetEnd -= compensate;
                        }
                    }

                    // The index in the current layout where items following this removal now sit:
                    // the start index, plus items added before it, minus items removed before it.
                    // Example: a removal at 10 with an earlier expand of 2 and an earlier collapse
                    // of 3 gives 9.
                    var fromIndex = animation.StartingIndex + animations.Where(a => a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Expand).Sum(a => a.Count) - animations.Where(a => a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Collapse).Sum(a => a.Count);
                    // For rows, indices at or beyond RowsCount minus the frozen bottom rows belong
                    // to the bottom block and are not shifted, unless the removal itself started
                    // past that boundary. Columns use int.MaxValue, so no column is excluded.
                    var bottomFrozen = animation.IsRow ? Adapter.RowsCount - Adapter.GetFrozenBottomRows() : int.MaxValue;
                    var isNonFrozen = animation.StartingIndex > bottomFrozen;
                    foreach (var index in EnumerateVisibleColumnOrRows(isRowAnimation, fromIndex))
                    {
                        if (isNonFrozen || index < bottomFrozen)
                        {
                            var change = GetOrCreateChange(changes, false, isRowAnimation, index);
                            if (change != null)
                            {
                                // The following items start displaced by the removed extent and
                                // slide back to 0.
                                change.OffsetStart += animation.Offset;
                            };
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Move)
                {
                    // size is the extent measured at OldIndex over Count, and compensate is the
                    // extent between start and end. The moved cells, now at NewIndex, start offset
                    // by compensate in the opposite direction and are raised to z-index 7; the
                    // cells in between start offset by size at z-index 0. All of them slide to 0.
                    var size = isRowAnimation ? Adapter.GetRowOffset(animation.OldIndex, animation.OldIndex + animation.Count) : Adapter.GetColumnOffset(animation.OldIndex, animation.OldIndex + animation.Count);
                    var isHigher = animation.NewIndex > animation.OldIndex;
                    var start = isHigher ? animation.OldIndex : animation.NewIndex + animation.Count;
                    var end = isHigher ? animation.NewIndex : animation.OldIndex + animation.Count;

                    var compensate = isRowAnimation ? Adapter.GetRowOffset(start, end) : Adapter.GetColumnOffset(start, end);
                    var sizeMove = isHigher ? size : -size;
                    var compensateMove = isHigher ? -compensate : compensate;

                    for (int i = animation.NewIndex; i < animation.NewIndex + animation.Count; i++)
                    {
                        var change = GetOrCreateChange(changes, false, isRowAnimation, i);
                        if (change != null)
                        {
                            change.OffsetStart += compensateMove;
                            change.ZIndex = 7;
                        };
                    }

                    for (int i = start; i < end; i++)
                    {
                        var change = GetOrCreateChange(changes, false, isRowAnimation, i);
                        if (change != null)
                        {
                            change.OffsetStart += sizeMove;
                            change.ZIndex = 0;
                        };
                    }
                }
            }

            // Neutral entries are removed so that only cells which actually move, fade or clip are
            // touched each frame.
            RemoveUnnecessaryChanges(changes);

            foreach (var change in changes)
            {
                // Z-index is applied once, before the frames start.
                if (change.ZIndex != null)
                {
                    foreach (var cell in change.Cells)
                    {
                        cell.SetZIndex(change.ZIndex.Value);
                    }
                }
            }

            // If the batch is cancelled mid-run, this registration resets the cells and unfreezes
            // them. The normal path below calls FinishAnimation only when no cancellation was
            // requested, so the cleanup is not repeated.
            var cancellationRegistration = cancellationToken.Register(() =>
            {
                this.FinishAnimation(changes);
            });
            // Translation and opacity interpolate linearly in p. The clip maps p into the change's
            // window: before the window the cell is fully clipped, inside it the cell shows that
            // fraction along the animated axis, and past it the clip is removed. Example: window
            // 0.2–0.5 at p = 0.35 shows half the row's height.
            await UpdateAnimation.AnimateAsync((p) =>
            {
                foreach (var change in changes)
                {
                    foreach (var cell in change.Cells)
                    {
                        if (change.OffsetStart != 0 || change.OffsetEnd != 0)
                        {
                            var offset = change.OffsetStart + (change.OffsetEnd - change.OffsetStart) * p;
                            if (change.IsRow)
                            {
                                cell.SetRenderTranslateY(offset);
                            }
                            else
                            {
                                cell.SetRenderTranslateX(offset);
                            }
                        }

                        if (change.OpacityStart != 1 || change.OpacityEnd != 1)
                        {
                            cell.SetAlpha(change.OpacityStart + (change.OpacityEnd - change.OpacityStart) * p);
                        }

                        // When there is no window, both ends are 0 and the division gives infinity
                        // or NaN, so the last branch leaves the cell unclipped. Downward windows
                        // such as 1 to 0.8 show the whole cell at p = 0, half at 0.9, and nothing
                        // at 1.
                        var clip = (p - change.ClipStart) / (change.ClipEnd - change.ClipStart);
                        if (clip <= 0)
                        {
                            cell.SetClipToRect(new Rect(0, 0, 0, 0));
                        }
                        else if (clip < 1)
                        {
                            cell.SetClipToRect(new Rect(0, 0, cell.GetActualWidth() * (change.IsRow ? 1 : clip), cell.GetActualHeight() * (change.IsRow ? clip : 1)));
                        }
                        else
                        {
                            cell.SetClipToRect(null);
                        }
                    }
                }
            }, cancellationToken);
            cancellationRegistration.Dispose();

            if (!cancellationToken.IsCancellationRequested)
            {
                this.FinishAnimation(changes);
            }
        }

        /// <summary>
        /// Returns each touched cell to no translation and no clip. Recycled cells get opacity 0 so
        /// they stay invisible, and the others get 1. All frozen cells are released afterwards.
        /// </summary>
        private void FinishAnimation(List<FlexGridAnimationChange> changes)
        {
            // restore final state
            foreach (var change in changes)
            {
                foreach (var cell in change.Cells)
                {
                    cell.SetAlpha(!cell.Holder.IsRecycled ? 1 : 0);
                    cell.SetRenderTranslate(0, 0);
                    cell.SetClipToRect(null);
                }
            }
            Unfreeze();
        }

        private static void RemoveUnnecessaryChanges(List<FlexGridAnimationChange> changes)
        {
            // Removes entries in place; the index advances only when the entry is kept.
            int i = 0;
            while (i < changes.Count)
            {
                if (changes[i].HasChanges)
                {
                    i++;
                }
                else
                {
                    changes.RemoveAt(i);
                }
            }
        }

        private FlexGridAnimationChange GetOrCreateChange(List<FlexGridAnimationChange> changes, bool isOld, bool isRow, int index)
        {
            // Looks up the change for this old/new flag, row-or-column flag and index. If none
            // exists, it creates one from the rendered cells at that index, or returns null when
            // no such cells are rendered.
            var change = changes.FirstOrDefault(c => c.IsOld == isOld && c.Index == index && c.IsRow == isRow);
            if (change == null)
            {
                var cells = GetAllCellsByIndex(isOld, isRow, index).ToList();
                if (cells.Count > 0)
                {
                    change = new FlexGridAnimationChange()
                    {
                        IsOld = isOld,
                        Index = index,
                        IsRow = isRow,
                        Cells = cells
                    };

                    changes.Add(change);
                }
            }

            return change;
        }

        private IEnumerable<int> EnumerateVisibleColumnOrRows(bool animatingRows, int fromIndex)
        {
            // Distinct ascending row or column indices of rendered, non-frozen cells at or after
            // fromIndex.
            return GetAllCells()
                 .Where(c => !c.Holder.IsFrozen)
                 .Select(c => animatingRows ? c.Range.Row : c.Range.Column)
                 .Where(index => index >= fromIndex)
                 .Distinct()
                 .OrderBy(index => index);
        }

        #endregion


        #region Cursor

        public GridControlRange CursorRange => _cursorRange;

        internal bool SetCursor(int row, int column)
        {
            // Convenience overload that always allows the change to be cancelled.
            return SetCursor(new GridControlRange(row, column), true);
        }
        public bool SetCursor(GridControlRange range, bool cancellable)
        {
            // make sure range is valid
            if (range != null && !Adapter.IsValidRange(range))
            {
                return false;
            }

            // make sure the range is navigable
            if (range?.Intersects(Adapter.NavigableRange) != true)
            {
                return false;
            }

            // resolve actual cursor location
            range = range.Intersection(Adapter.NavigableRange);

            // exit if there is no change
            if (range == CursorRange)
            {
                return true;
            }

            // discard active edits; exit if editing could not be finished
            if (!FinishEditing(false, cancellable))
            {
                return false;
            }

            // ask model to change selection; exit if cancelled
            var e = new GridControlRangeEventArgs(cancellable, range);
            Adapter.OnCursorChanging(e);
            if (e.Cancel)
            {
                return false;
            }

            // do the actual selection change
            var oldCursorRange = CursorRange;
            _cursorRange = range;

            // invalidate previous selection
            if (oldCursorRange != null)
            {
                // Both the old and the new cursor cells are refreshed so each re-renders, and then
                // the selection layer is redrawn.
                Refresh(oldCursorRange);
            }

            // invalidate current selection
            if (CursorRange != null)
            {
                Refresh(CursorRange);
            }
            SelectionLayer?.InvalidateLayer();

            // raise the SelectionChanged event
            var eventArgs = new GridControlRangeEventArgs(false, range);
            Adapter.OnCursorChanged(eventArgs);

            return true;
        }
        internal void MoveCursor(GridControlRange range)
        {
            // Unlike SetCursor, there is no validation, no edit finishing and no veto. This is
            // used when rows or columns shift under the cursor or the data is replaced. The
            // virtual hooks run around the change, and the edit handler is told the new range
            // last.
            var oldCursorRange = this.CursorRange;
            if (range == oldCursorRange)
            {
                return;
            }

            var e = new GridControlRangeEventArgs(false, range);
            OnCursorChanging(e);

            // change selection
            _cursorRange = range;

            OnCursorChanged(e);

            _editHandler.MoveRange(range);
        }
        protected internal virtual void OnCursorChanging(GridControlRangeEventArgs e) { }
        protected internal virtual void OnCursorChanged(GridControlRangeEventArgs e) { }

        #endregion
        #region Editing

        /// <summary>
        /// Gets a value indicating whether cell editing is in progress.
        /// </summary>
        public FrameworkElement ActiveEditor => _editHandler.ActiveEditor;

        /// <summary>
        /// Represents the range of cell currently being edited.
        /// </summary>
        public GridControlRange EditorRange => _editHandler.EditorRange;

        /// <summary>
        /// Indicates whether the currently active editor should activate editing of all cells.
        /// </summary>
        public bool FullEdit => _editHandler.FullEdit;

        /// <summary>
        /// Indicates whether editing or movement is allowed for the given <paramref name="range"/>.
        /// </summary>
        /// <param name="range">Range where editing is to be started.</param>
        /// <param name="fullEdit">Indicates whether editors in all the cells should be activated.if false, all editors are activated.</param>
        /// <param name="focus">Indicates whether the cell should be focused.</param>
        /// <returns>True if editing or movement is allowed; otherwise, false.</returns>
        public virtual bool StartEditing(GridControlRange range, bool fullEdit = true, bool focus = true)
        {
            // Only the range's top-left row and column are passed to the edit handler.
            return _editHandler.StartEditing(range.Row, range.Column, fullEdit, focus);
        }
        /// <summary>
        /// Accepts or cancels changes in the cells that are currently edited.
        /// </summary>
        /// <param name="cancelEdits">Indicates whether the internal data should be 
        /// updated with the new cell value or the value should be canceled.</param>
        /// <returns>True if the editing has been successfully finished; otherwise, false.</returns>
        public bool FinishEditing(bool cancelEdits = false)
        {
            // The cancellable form, so a handler can refuse to finish the edit.
            return FinishEditing(cancelEdits, true);
        }
        /// <summary>
        /// Accepts or cancels changes in the cells that are currently edited.
        /// </summary>
        /// <param name="cancelEdits">Indicates whether the internal data should be 
        /// updated with the new cell value or the value should be canceled.</param>
        /// <param name="cancellable">Indicates whether the action may be canceled.</param>
        /// <returns>True if the editing has been successfully finished; otherwise, false.</returns>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            return _editHandler.FinishEditing(cancelEdits, cancellable);
        }
        #endregion


        #region Selection Events

        private void CreateAdorners()
        {
            // Called from InitializeUI once the template layers are known. Both layers get a
            // reference to this grid before the colors are pushed.
            this.ManipulationLayer.InitializeUI(this);
            this.SelectionLayer.InitializeUI(this);

            UpdateSelectionAdornersColors();
        }

        private void UpdateSelectionAdornersColors()
        {
            // Returns early until the control is loaded; the adorner-brush changes rely on this
            // method.
            if (!IsLoaded) return;

            SelectionLayer?.UpdateSelectionAdornersColors();
            ManipulationLayer?.UpdateResizingLineColor();
        }

        internal void InvalidateSelectionLayer()
        {
            if (!IsLoaded) return;
            if (SelectionLayer == null)
            {
                return;
            }

            SelectionLayer.InvalidateLayer();
        }

        internal void OnFrozenColumnsOrRowsChanged()
        {
            // Runs only once the control is loaded; before that, InitializeUI computes the display
            // ranges itself.
            if (IsLoaded)
            {
                UpdateDisplayRanges();
                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();
            }
        }
        internal Point ConvertToScreenPoint(Point point)
        {
            // The instance converters read zoom, frozen sizes, viewport, extent and offsets from
            // the scroll viewer on each call and pass them to the static overloads. ScrollViewer
            // must exist.
            var scrollViewer = this.ScrollViewer;
            var zoomFactor = scrollViewer.ZoomFactor;
            return ConvertToScreenPoint(point,
                zoomFactor, scrollViewer.GetFrozenWidth(), scrollViewer.GetFrozenHeight(), scrollViewer.GetFrozenBottomHeight(), scrollViewer.ViewportWidth, scrollViewer.ViewportHeight, scrollViewer.GetExtentHeight(), scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);
        }

        internal double ConvertToScreenOffsetX(double x, bool shiftOcculded = true)
        {
            var scrollViewer = this.ScrollViewer;
            var zoomFactor = scrollViewer.ZoomFactor;
            return ConvertToScreenOffsetX(x,
                zoomFactor, scrollViewer.GetFrozenWidth(), scrollViewer.ViewportWidth, scrollViewer.HorizontalOffset, shiftOcculded);
        }

        internal double ConvertToScreenOffsetY(double y, bool shiftOcculded = true)
        {
            var scrollViewer = this.ScrollViewer;
            var zoomFactor = scrollViewer.ZoomFactor;
            return ConvertToScreenOffsetY(y,
                zoomFactor, scrollViewer.GetFrozenHeight(), scrollViewer.GetFrozenBottomHeight(), scrollViewer.ViewportHeight, scrollViewer.GetExtentHeight(), scrollViewer.VerticalOffset, shiftOcculded);
        }

        internal Point ConvertFromScreenPoint(Point point)
        {
            var scrollViewer = this.ScrollViewer;
            var zoomFactor = scrollViewer.ZoomFactor;
            return ConvertFromScreenPoint(point,
                zoomFactor, scrollViewer.GetFrozenWidth(), scrollViewer.GetFrozenHeight(), scrollViewer.GetFrozenBottomHeight(), scrollViewer.ViewportWidth, scrollViewer.ViewportHeight, scrollViewer.GetExtentHeight(), scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);
        }

        internal double ConvertFromScreenOffsetX(double x)
        {
            var scrollViewer = this.ScrollViewer;
            var zoomFactor = scrollViewer.ZoomFactor;
            return ConvertFromScreenOffsetX(x,
                zoomFactor, scrollViewer.GetFrozenWidth(), scrollViewer.HorizontalOffset);
        }

        internal double ConvertFromScreenOffsetY(double y)
        {
            var scrollViewer = this.ScrollViewer;
            var zoomFactor = scrollViewer.ZoomFactor;
            return ConvertFromScreenOffsetY(y,
                zoomFactor, scrollViewer.GetFrozenHeight(), scrollViewer.GetFrozenBottomHeight(), scrollViewer.ViewportHeight, scrollViewer.GetExtentHeight(), scrollViewer.VerticalOffset);
        }


        internal static Point ConvertToScreenPoint(Point point, double zoomFactor, 
            double frozenLeft, double frozenTop, double frozenBottom, 
            double viewportWidth, double viewportHeight, 
            double extentHeight, double horizontalOffset, double verticalOffset)
        {
            return new Point(
                ConvertToScreenOffsetX(point.X, zoomFactor, frozenLeft, viewportWidth, horizontalOffset),
                ConvertToScreenOffsetY(point.Y, zoomFactor, frozenTop, frozenBottom, viewportHeight, extentHeight, verticalOffset));
        }
        internal static double ConvertToScreenOffsetX(double x, double zoomFactor, double frozenLeft, double viewportWidth, double horizontalOffset, bool shiftOcculded = true)
        {
            // A model x inside the frozen left block maps by zoom alone. Otherwise the offset is
            // subtracted, and with shiftOcculded the result is clamped between the frozen edge and
            // the viewport width. Example: frozen 100, zoom 2, offset 300 and x = 120 give −60,
            // which is clamped up to 200.
            if (x <= frozenLeft)
            {
                return x * zoomFactor;
            }
            else if (!shiftOcculded)
            {
                return x * zoomFactor - horizontalOffset;
            }
            else
            {
                return MathEx.Between(frozenLeft * zoomFactor, viewportWidth, x * zoomFactor - horizontalOffset);
            }
        }
        internal static double ConvertToScreenOffsetY(double y, double zoomFactor, double frozenTop, double frozenBottom, double viewportHeight, double extentHeight, double verticalOffset, bool shiftOcculded = true)
        {
            // There are three bands. Frozen top maps by zoom alone; frozen bottom is anchored to
            // the viewport's bottom edge; the middle scrolls and is clamped as in X. Example:
            // extent 1000, viewport 400, zoom 1, frozen bottom 50 and y = 980 give 400 + (980 −
            // 1000) = 380.
            if (y <= frozenTop)
            {
                return y * zoomFactor;
            }
            else if (y >= extentHeight - frozenBottom)
            {
                return (viewportHeight) + (y - extentHeight) * zoomFactor;
            }
            else if (!shiftOcculded)
            {
                return y * zoomFactor - verticalOffset;
            }
            else
            {
                return MathEx.Between(frozenTop * zoomFactor, viewportHeight - frozenBottom * zoomFactor, y * zoomFactor - verticalOffset);
            }
        }

        internal Rect GetRangePositionRect(GridControlRange range)
        {
            // The rectangle is built from the converted top-left and bottom-right corners. Because
            // of the clamping, a partly hidden range yields a shortened rectangle and a fully
            // hidden one can have zero size.
            double tableTop = Adapter.GetRowOffset(range.Row);
            double tableBottom = Adapter.GetRowOffset(range.Row + range.RowsCount);
            double tableLeft = Adapter.GetColumnOffset(range.Column);
            double tableRight = Adapter.GetColumnOffset(range.Column + range.ColumnsCount);

            var rectTopLeft = this.ConvertToScreenPoint(new Point(tableLeft, tableTop));
            var rectBottomRight = this.ConvertToScreenPoint(new Point(tableRight, tableBottom));
            return new Rect(rectTopLeft.X, rectTopLeft.Y, rectBottomRight.X - rectTopLeft.X, rectBottomRight.Y - rectTopLeft.Y);
        }


        internal static Point ConvertFromScreenPoint(Point point, double zoomFactor, 
            double frozenLeft, double frozenTop, double frozenBottom, 
            double viewportWidth, double viewportHeight,
            double extentHeight, double horizontalOffset, double verticalOffset)
        {
            return new Point(
                ConvertFromScreenOffsetX(point.X, zoomFactor, frozenLeft, horizontalOffset),
                ConvertFromScreenOffsetY(point.Y, zoomFactor, frozenTop, frozenBottom, viewportHeight, extentHeight, verticalOffset));
        }
        internal static double ConvertFromScreenOffsetX(double x, double zoomFactor, double frozenLeft, double horizontalOffset)
        {
            // The inverse of ConvertToScreenOffsetX for values that were not clamped. A screen x
            // inside the zoomed frozen width is divided by zoom; otherwise the offset is added
            // first. Example: zoom 2, offset 300 and screen x 260 give 280.
            if (x <= frozenLeft * zoomFactor)
            {
                return x / zoomFactor;
            }
            else
            {
                return (x + horizontalOffset) / zoomFactor;
            }
        }
        internal static double ConvertFromScreenOffsetY(double y, double zoomFactor, double frozenTop, double frozenBottom, double viewportHeight, double extentHeight, double verticalOffset)
        {
            // A screen y inside the zoomed frozen top maps by zoom alone. A screen y inside the
            // frozen bottom band is measured back from the end of the extent.
            if (y <= frozenTop * zoomFactor)
            {
                return y / zoomFactor;
            }
            else if (y >= viewportHeight - frozenBottom * zoomFactor)
            {
                return extentHeight + (y - viewportHeight) / zoomFactor;
            }
            else
            {
                return (y + verticalOffset) / zoomFactor;
            }
        }

        #endregion


        #region Interaction Events

        /// <summary>
        /// The cell hit when the pointer was pressed, set in OnDragPreview. OnDragDelta uses it as
        /// the fixed anchor when it rebuilds the selection.
        /// </summary>
        private GridControlRange _startingRange;
        /// <summary>
        /// The ranges kept during a selection drag: those that do not touch the anchor's selection
        /// range.
        /// </summary>
        private IReadOnlyList<GridControlRange> _startingSelection;

        private void SetStartingRange(GridControlRange range)
        {
            _startingRange = range;
        }
        private void InvalidateStartingSelection()
        {
            // Each drag step adds one fresh range to this snapshot. The range being dragged
            // intersects the anchor, so it is left out, which makes every step replace it rather
            // than add another copy.
            var deprecatedRanges = new List<GridControlRange>();
            var startingRange = Adapter.GetSelectionRange(_startingRange);

            // include all selected ranges outside of selection area
            if (_selectionHandler.SelectedRanges != null)
            {
                foreach (var range in _selectionHandler.SelectedRanges)
                {
                    if (!range.Intersects(startingRange))
                    {
                        deprecatedRanges.Add(range);
                    }
                }
            }

            _startingSelection = deprecatedRanges;
        }
        private bool AddSelectionRange(GridControlRange range)
        {
            // Expands the range over merged cells and clips it to the navigable cells. It then
            // moves the cursor to the new range's first row, keeping the current column, or column
            // 0 when there is no cursor. The selection is applied only if that cursor move
            // succeeds.
            range = ExpandToMergedRanges(range);

            var selectableRange = range.Intersection(Adapter.NavigableRange);
            if (selectableRange == null)
            {
                return false;
            }

            var origSelection = _startingSelection;

            var newSelection = new List<GridControlRange>(origSelection);
            newSelection.Add(selectableRange);
            if (SetCursor(selectableRange.Row, CursorRange?.Column ?? 0))
            {
                Select(newSelection, false);
                return true;
            }

            return false;
        }


        /// <summary>
        /// _manipulating*Edge holds an edge armed at press time. _resizing* holds the edge being
        /// resized during a drag and its starting size. _dragging* holds the item being reordered,
        /// and _dropIndex its current target.
        /// </summary>
        private int? _manipulatingColumnEdge { get; set; }
        private int? _manipulatingRowEdge { get; set; }

        private int? _resizingColumn { get; set; }
        private int? _resizingRow { get; set; }
        private double _resizingColumnWidth { get; set; }
        private double _resizingRowHeight { get; set; }

        private int? _draggingColumn { get; set; }
        private int? _draggingRow { get; set; }
        private int _dropIndex { get; set; }

        internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range)
        {
            return TryHitCell(e, out range, out _);
        }
        /// <summary>
        /// Hit-tests the cell view under the pointer at the current zoom and succeeds only when the
        /// cell's range is valid. An ArgumentException from the hit test counts as a miss, and both
        /// out values are then null.
        /// </summary>
        internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range, out GridControlCellView cell)
        {
            cell = null;
            try
            {
                cell = e.HitTest<GridControlCellView>(ZoomScale);
                if (cell != null)
                {
                    range = cell.Range;
                    if (range != null && Adapter.IsValidRange(range))
                    {
                        return true;
                    }
                }
            }
            catch (ArgumentException)
            {
                cell = null;
            }

            range = null;
            return false;
        }


        private Point GetPointerPositionInModelCoordinates(GaldaZoEventArgs e)
        {
            // The pointer position relative to the selection layer, converted into model
            // coordinates.
            var point = this.ConvertFromScreenPoint(e.GetPosition(this.SelectionLayer));
            return point;
        }

        internal GridControlRange GetRangeAtPosition(GaldaZoEventArgs e)
        {
            // Finds the single cell at the pointer's model position by offset lookup rather than
            // by visual hit testing.
            var point = GetPointerPositionInModelCoordinates(e);
            var row = Adapter.GetRowAtPosition(Adapter.FullRange, point.Y);
            var col = Adapter.GetColumnAtPosition(Adapter.FullRange, point.X);

            var range = new GridControlRange(row, col);
            return range;
        }

        internal GridControlRange GetRangeAtPosition(Point pt)
        {
            var row = Adapter.GetRowAtPosition(Adapter.FullRange, pt.Y);
            var col = Adapter.GetColumnAtPosition(Adapter.FullRange, pt.X);

            var range = new GridControlRange(row, col);
            return range;
        }


        internal void OnTapped(object sender, C1TappedEventArgs e)
        {
            // Ignored while an edge resize is armed, or when no valid cell is hit.
            if (this._manipulatingColumnEdge.HasValue || this._manipulatingRowEdge.HasValue)
            { 
                return;
            }

            if (!TryHitCell(e, out GridControlRange rng, out GridControlCellView cell))
            {
                return;
            }

            // Touch input, and pen input with the barrel button down, count as a tap. Cells that
            // can start a column or row drag never use the tap path.
            var isTapAction = (e.PointerDeviceType == C1PointerDeviceType.Touch
                            || e.PointerDeviceType == C1PointerDeviceType.Pen && GaldaZoEventArgs.GetIsBarrelButtonDown(e.OriginalEventArgs));


            isTapAction &= !Adapter.CanDragColumn(rng.Row, rng.Column) && !Adapter.CanDragRow(rng.Row, rng.Column);

            // Mouse-style input acts when IsDown is false; tap input acts when IsDown is true.
            if ((!isTapAction && !e.IsDown) || (isTapAction && e.IsDown))
            {
                this.Adapter.OnCellTapped(new GridControlTapEventArgs(true, rng, e));

                // Selection adorners are shown only for mouse input.
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;

                // focus on Grid when pressing on a cell
                // when a cell contains a focusable child that is a pressable element (e.g. a button),
                // tapping it does not yield focus to that element. It remains on Grid, which is unforntunate, but hard to fix.
                if (EditorRange == null)
                {
                    var focusedElement = Keyboard.FocusedElement as FrameworkElement;
                    if (focusedElement != this)
                    {
                        if (focusedElement == null || !focusedElement.GetParents(includeSelf: true, includeScalableParents: false).Any(p => p == cell))
                        {
                            Focus();
                        }
                    }
                }

                return;
            }
        }

        internal void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            var position = GetPointerPositionInModelCoordinates(e);

            // A double tap near a resizable column edge, and failing that a row edge, sets that
            // size to double.NaN and stops. Otherwise the hit cell's double tap goes to the
            // adapter and the event is marked handled.
            var col = GetClosestColumnEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (col >= 0)
            {
                var row = Adapter.GetRowAtPosition(Adapter.FullRange, position.Y);
                if (Adapter.CanSetColumnWidth(row, col))
                {
                    Adapter.SetColumnWidth(col, double.NaN);
                    return;
                }
            }

            var row1 = GetClosestRowEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (row1 >= 0)
            {
                col = Adapter.GetColumnAtPosition(Adapter.FullRange, position.X);

                if (Adapter.CanSetRowHeight(row1, col))
                {
                    Adapter.SetRowHeight(row1, double.NaN);
                    return;
                }
            }

            if (!TryHitCell(e, out GridControlRange p))
            {
                return;
            }

            Adapter.OnCellDoubleTapped(new GridControlTapEventArgs(true, p, e));

            e.Handled = true;
        }

        internal void OnHolding(object sender, C1TappedEventArgs e)
        {
            if (!TryHitCell(e, out GridControlRange p))
            {
                return;
            }

            // Forwards a long press on a valid cell to the adapter.
            this.Adapter.OnCellLongPressed(new GridControlTapEventArgs(true, p, e));
        }

        private void OnManipulationStarted(object sender, GaldaZoEventArgs e)
        {
            // Arms an edge resize when the press lands within the device's threshold of a
            // resizable column edge, checking row edges only if no column edge qualifies. The
            // manipulation layer shows the resize line only for mouse input.
            var position = GetPointerPositionInModelCoordinates(e);

            var col = GetClosestColumnEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (col >= 0)
            {
                var row = Adapter.GetRowAtPosition(Adapter.FullRange, position.Y);
                if (Adapter.CanSetColumnWidth(row, col))
                {
                    this._manipulatingColumnEdge = col;
                    this.ManipulationLayer.ResizingColumn = (e.PointerDeviceType == C1PointerDeviceType.Mouse) ? this._manipulatingColumnEdge : null;
                    return;
                }
            }

            var row1 = GetClosestRowEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
            if (row1 >= 0)
            {
                col = Adapter.GetColumnAtPosition(Adapter.FullRange, position.X);

                if (Adapter.CanSetRowHeight(row1, col))
                {
                    this._manipulatingRowEdge = row1;
                    this.ManipulationLayer.ResizingRow = (e.PointerDeviceType == C1PointerDeviceType.Mouse) ? this._manipulatingRowEdge : null;
                    return;
                }
            }
        }
        private void OnManipulationCompleted(object sender, GaldaZoEventArgs e)
        {
            // Disarms any edge and shows no resize line.
            if (this._manipulatingColumnEdge != null)
            {
                this._manipulatingColumnEdge = null;
                this.ManipulationLayer.ResizingColumn = null;
            }
            if (this._manipulatingRowEdge != null)
            {
                this._manipulatingRowEdge = null;
                this.ManipulationLayer.ResizingRow = null;
            }

            EnableScrollViewerInteraction();
        }


        internal void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            // Decides what the drag will be before it starts, in this order: a selection adorner
            // (captured at once, zero threshold); an edge resize (captured, no hold needed); a
            // reorder of a draggable column or row (mouse starts by holding); otherwise selection,
            // which is cancelled while a reorder is already running.
            if (!this.IsFocused)
            {
                this.Focus();
            }

            _draggingSelectionAdorner = e.HitTest<FrameworkElement>(ZoomScale)
                .GetParents(includeSelf: true, includeScalableParents: false)
                   .FirstOrDefault(uie => uie == this.SelectionLayer.TopAdorner || uie == this.SelectionLayer.BottomAdorner);

            if (_draggingSelectionAdorner != null)
            {
                e.CaptureElementOnPointerPressed = true;
                e.InitialThreshold = 0;
                return;
            }

            // resize
            {
                var position = GetPointerPositionInModelCoordinates(e);

                var col = GetClosestColumnEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
                if (col >= 0)
                {
                    var row = Adapter.GetRowAtPosition(Adapter.FullRange, position.Y);
                    if (Adapter.CanSetColumnWidth(row, col))
                    {
                        e.CaptureElementOnPointerPressed = true;
                        e.StartByHolding = false;
                        DisableScrollViewerInteraction(sender as FrameworkElement);
                        return;
                    }
                }

                var row1 = GetClosestRowEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
                if (row1 >= 0)
                {
                    col = Adapter.GetColumnAtPosition(Adapter.FullRange, position.X);

                    if (Adapter.CanSetRowHeight(row1, col))
                    {
                        e.CaptureElementOnPointerPressed = true;
                        e.StartByHolding = false;
                        DisableScrollViewerInteraction(sender as FrameworkElement);
                        return;
                    }
                }
            }

            if (!TryHitCell(e, out GridControlRange range))
            {
                return;
            }
            // Records the hit cell as the anchor for growing the selection.
            SetStartingRange(range);

            // reorder
            if (!IsDragging && Adapter.CanDragColumn(range.Row, range.Column))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }

                DisableScrollViewerInteraction(sender as FrameworkElement);
                return;
            }
            else if (!IsDragging && Adapter.CanDragRow(range.Row, range.Column))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }

                DisableScrollViewerInteraction(sender as FrameworkElement);
                return;
            }
            // select
            else
            {
                e.Cancel = IsDragging;
            }
        }

        private void DisableScrollViewerInteraction(FrameworkElement view)
        {
        }

        private void EnableScrollViewerInteraction()
        {
        }

        internal void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Adorner drags and non-mouse drags snapshot the existing selection so that the delta
            // steps can extend it.
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                InvalidateStartingSelection();
                HideSelectionAdorners();
            }

            // resize?
            if (this._manipulatingColumnEdge != null)
            {
                this._resizingColumn = this._manipulatingColumnEdge;
                _resizingColumnWidth = Adapter.GetColumnRenderWidth(this._resizingColumn.Value);

                HideSelectionAdorners();
            }
            else if (this._manipulatingRowEdge != null)
            {
                this._resizingRow = this._manipulatingRowEdge;
                _resizingRowHeight = Adapter.GetRowRenderHeight(this._resizingRow.Value);

                HideSelectionAdorners();
            }
            else
            {
                // reorder?
                if (!TryHitCell(e, out GridControlRange range))
                {
                    return;
                }
                if (!IsDragging && Adapter.CanDragColumn(range.Row, range.Column))
                {
                    this._draggingColumn = range.Column;
                    this._dropIndex = range.Column;

                    // The grab offset is the pointer's screen x minus the column's left edge on
                    // screen, so that later positions keep the column under the same grab point.
                    var x = Adapter.GetColumnOffset(range.Column);
                    var screenOffset = this.ConvertToScreenPoint(new Point(x, 0)).X;

                    this._dragPointerStartOffset = e.GetPosition(this).X - screenOffset;
                    ManipulationLayer.StartDraggingColumn(_draggingColumn.Value);
                    ManipulationLayer.UpdateColumnDraggingOffset(screenOffset);

                    HideSelectionAdorners();
                    SelectionLayer.ShowMarquee(false);
                }
                else if (!IsDragging && Adapter.CanDragRow(range.Row, range.Column))
                {
                    this._draggingRow = range.Row;
                    this._dropIndex = range.Row;

                    var y = Adapter.GetRowOffset(range.Row);
                    var screenOffset = this.ConvertToScreenPoint(new Point(0, y)).Y;

                    this._dragPointerStartOffset = e.GetPosition(this).Y - screenOffset;
                    ManipulationLayer.StartDraggingRow(_draggingRow.Value);
                    ManipulationLayer.UpdateRowDraggingOffset(screenOffset);

                    HideSelectionAdorners();
                    SelectionLayer.ShowMarquee(false);
                }
            }
        }

        private void HideSelectionAdorners()
        {
            this.SelectionLayer.ShowAdorners = false;
            this.ShowGridSelectionMenu(false);
        }

        internal void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // The adapter can cancel each resize step. The new size is the starting size plus the
            // cumulative translation divided by zoom, floored at 0. Example: width 80 dragged 40
            // screen pixels at zoom 2 gives 100.
            if (this._resizingColumn != null)
            {
                var args = new GridControlRangeEventArgs(true, new GridControlRange(-1, this._resizingColumn.Value));
                Adapter.OnResizingColumn(args);
                if (!args.Cancel)
                {
                    Adapter.SetColumnWidth(this._resizingColumn.Value,
                        Math.Max(0, _resizingColumnWidth + e.CumulativeTranslation.X / ZoomScale));
                }
            }
            else if (this._resizingRow != null)
            {
                var args = new GridControlRangeEventArgs(true, new GridControlRange(this._resizingRow.Value, -1));
                Adapter.OnResizingRow(args);
                if (!args.Cancel)
                {
                    Adapter.SetRowHeight(this._resizingRow.Value,
                        Math.Max(0, _resizingRowHeight + e.CumulativeTranslation.Y / ZoomScale));
                }
            }
            else if (this._draggingColumn != null)
            {
                // While reordering: auto-scroll near the edges, recompute the drop target, and
                // move the floating column with the pointer.
                var position = e.GetPosition(this);
                this.UpdateColumnAutoScroll(position);

                this.SwapColumnsIfPossible(position);

                this.ManipulationLayer.UpdateColumnDraggingOffset(position.X - this._dragPointerStartOffset);
            }
            else if (this._draggingRow != null)
            {
                var position = e.GetPosition(this);
                this.UpdateRowAutoScroll(position);

                this.SwapRowsIfPossible(position);

                this.ManipulationLayer.UpdateRowDraggingOffset(position.Y - this._dragPointerStartOffset);
            }
            else if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                // Dragging an adorner snaps the pointer to the nearest grid vertex and moves the
                // range's top-left edge (top adorner) or bottom-right edge (bottom adorner) there.
                // The range always keeps at least one row and one column, and columns change only
                // when the adapter allows multiple selection.
                bool isTopAdorner = _draggingSelectionAdorner == this.SelectionLayer.TopAdorner;
                bool isBottomAdorner = _draggingSelectionAdorner == this.SelectionLayer.BottomAdorner;

                var newRange = _startingRange;
                if (isTopAdorner || isBottomAdorner)
                {
                    var position = GetClosestVortex(GetPointerPositionInModelCoordinates(e));

                    if (isTopAdorner)
                    {
                        // Example: a range at row 4 with 3 rows and a vertex at row 2 gives ydiff
                        // −2, so the range becomes row 2 with 5 rows. A vertex at row 9 caps ydiff
                        // at 2, giving row 6 with 1 row.
                        var ydiff = Math.Min((int)position.Y - newRange.Row, newRange.RowsCount - 1);
                        if (ydiff != 0)
                        {
                            newRange = new GridControlRange(newRange.Row + ydiff, newRange.Column, newRange.RowsCount - ydiff, newRange.ColumnsCount);
                        }

                        var xdiff = Math.Min((int)position.X - newRange.Column, newRange.ColumnsCount - 1);
                        if (xdiff != 0 && Adapter.IsMultipleSelection)
                        {
                            newRange = new GridControlRange(newRange.Row, newRange.Column + xdiff, newRange.RowsCount, newRange.ColumnsCount - xdiff);
                        }
                    }
                    else if (isBottomAdorner)
                    {
                        // Example: a range at row 4 with 3 rows ends at vertex 7. A vertex at row
                        // 9 gives ydiff 2 and 5 rows; a vertex at row 2 caps ydiff at −2, leaving
                        // 1 row.
                        var ydiff = Math.Max((int)position.Y - (newRange.Row + newRange.RowsCount), -newRange.RowsCount + 1);
                        if (ydiff != 0)
                        {
                            newRange = new GridControlRange(newRange.Row, newRange.Column, newRange.RowsCount + ydiff, newRange.ColumnsCount);
                        }

                        var xdiff = Math.Max((int)position.X - (newRange.Column + newRange.ColumnsCount), -newRange.ColumnsCount + 1);
                        if (xdiff != 0 && Adapter.IsMultipleSelection)
                        {
                            newRange = new GridControlRange(newRange.Row, newRange.Column, newRange.RowsCount, newRange.ColumnsCount + xdiff);
                        }
                    }
                }
                else
                {
                    // Without an adorner, a non-mouse drag extends from the anchor cell to the
                    // cell under the pointer.
                    if (newRange == null)
                    {
                        return;
                    }
                    if (!TryHitCell(e, out GridControlRange p))
                    {
                        return;
                    }

                    newRange = newRange.Union(p);
                }
                AddSelectionRange(newRange);
            }
        }

        internal async void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            // A resize ends by raising the adapter's Resized notification and showing the adorners
            // again for mouse input.
            if (this._resizingColumn != null)
            {
                var model = Adapter;

                var args = new GridControlRangeEventArgs(false, new GridControlRange(-1, this._resizingColumn.Value));
                model.OnResizedColumn(args);

                this._resizingColumn = null;

                this.SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
            }
            if (this._resizingRow != null)
            {
                var model = Adapter;

                var args = new GridControlRangeEventArgs(false, new GridControlRange(this._resizingRow.Value, -1));
                model.OnResizedRow(args);

                this._resizingRow = null;

                this.SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
            }
            if (this._draggingColumn != null)
            {
				// A reorder ends by stopping auto-scroll and taking a final drop-target update.
				// Then, under the drag semaphore, the manipulation layer finishes its drop and the
				// adapter moves the item if the target differs. Animations are suspended during
				// that move. Exceptions are swallowed, and the finally block always clears the
				// drag state.
				StopAutoScrolling();

                var position = e.GetPosition(this);
                this.SwapColumnsIfPossible(position);

                try
                {
                    await _draggingSemaphore.WaitAsync();

                    await ManipulationLayer.DropColumnAsync();

                    SuspendAnimations = true;
                    if (this._draggingColumn.Value != this._dropIndex)
                    {
                        var model = Adapter;
                        await model.DropColumnAsync(this._draggingColumn.Value, this._dropIndex);
                    }
                }
                catch
                {

                }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingColumn = null;
                        _draggingSemaphore.Release();

                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
                    SelectionLayer.ShowMarquee(true);
                }
            }
            if (this._draggingRow != null)
            {
				StopAutoScrolling();

                var position = e.GetPosition(this);
                this.SwapRowsIfPossible(position);
                
                try
                {
                    await _draggingSemaphore.WaitAsync();

                    await ManipulationLayer.DropRowAsync();

                    if (this._draggingRow.Value != this._dropIndex)
                    {
                        SuspendAnimations = true;
                        var model = Adapter;
                        await model.DropRowAsync(this._draggingRow.Value, this._dropIndex);
                    }
                }
                catch
                {

                }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingRow = null;
                    _draggingSemaphore.Release();

                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
                    SelectionLayer.ShowMarquee(true);
                }
            }

            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Mouse)
            {
                // After an adorner drag or a non-mouse drag, the adorners and the selection menu
                // come back only for mouse input.
                _draggingSelectionAdorner = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Mouse;
                ShowGridSelectionMenu(e.PointerDeviceType == C1PointerDeviceType.Mouse);
            }
        }

        internal void CancelDrag()
        {
            // Abandons a reorder with the same cleanup as the drop's finally block, without moving
            // anything.
            if (this._draggingColumn != null || this._draggingRow != null)
            {
				StopAutoScrolling();
                this.SuspendAnimations = false;
                ManipulationLayer.StopDragging();
                _draggingColumn = null;
                _draggingRow = null;
                    _draggingSemaphore.Release();
            }
        }

        private bool IsDragging => this._draggingColumn != null || this._draggingRow != null;

        private int GetValidColumnDropIndex(int dragIndex, int dropIndex)
        {
            // Walks the candidate target back toward the dragged index one step at a time until
            // the adapter accepts a drop there. It returns the dragged index itself, meaning no
            // move, if no step is accepted. Example: dragging column 2 with candidate 6, where
            // drops at 6 and 5 are refused, gives 4.
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropColumn(dragIndex, dropIndex))
                {
                    return dropIndex;
                }

                dropIndex += Math.Sign(dragIndex - dropIndex);
            };
            return dragIndex;
        }
        private int GetValidRowDropIndex(int dragIndex, int dropIndex)
        {
            // Row counterpart of GetValidColumnDropIndex, using CanDropRow.
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropRow(dragIndex, dropIndex))
                {
                    return dropIndex;
                }

                dropIndex += Math.Sign(dragIndex - dropIndex);
            };
            return dragIndex;
        }
        private int CalculateColumnDropIndex(double position, int currentDropIndex)
        {
            // Starting from the current target's displaced position, it steps in the pointer's
            // direction and moves the target past each neighbour whose midpoint the pointer has
            // crossed. Example: target 3 spans 100–150 with neighbours 80 wide; a pointer at 200
            // crosses neighbour 4's midpoint at 190 but not neighbour 5's at 270, giving 4.
            double start = GetDisplacedColumnOffset(currentDropIndex);
            var direction = Math.Sign(position - start);
            if (direction == 0)
            {
                return currentDropIndex;
            }
            else if (direction == 1)
            {
                start += GetDisplacedColumnRenderWidth(currentDropIndex);
            }

            var newDropIndex = currentDropIndex;

            var i = newDropIndex + direction;
            while (i >= 0 && i < Adapter.ColumnsCount)
            {
                var width = GetDisplacedColumnRenderWidth(i);

                var mediumPoint = start + width / 2 * direction;
                if (Math.Sign(position - mediumPoint) != direction)
                {
                    break;
                }

                newDropIndex = i;
                i += direction;

                start += width * direction;
            }

            return newDropIndex;
        }

        private int CalculateRowDropIndex(double position, int currentDropIndex)
        {
            // Row counterpart of CalculateColumnDropIndex, using displaced row offsets and
            // heights.
            double start = GetDisplacedRowOffset(currentDropIndex);
            var direction = Math.Sign(position - start);
            if (direction == 0)
            {
                return currentDropIndex;
            }
            else if (direction == 1)
            {
                start += GetDisplacedRowRenderHeight(currentDropIndex);
            }

            var newDropIndex = currentDropIndex;

            var i = newDropIndex + direction;
            while (i >= 0 && i < Adapter.RowsCount)
            {
                var height = GetDisplacedRowRenderHeight(i);

                var mediumPoint = start + height / 2 * direction;
                if (Math.Sign(position - mediumPoint) != direction)
                {
                    break;
                }

                newDropIndex = i;
                i += direction;

                start += height * direction;
            };

            return newDropIndex;
        }

        private double GetDisplacedRowRenderHeight(int index)
        {
            // Sizes follow the manipulation layer's current displaced order, so each slot is
            // measured by the item that currently occupies it during the drag.
            return Adapter.GetRowRenderHeight(ManipulationLayer.GetDisplacedRowColumnAtIndex(index));
        }
        private double GetDisplacedColumnRenderWidth(int index)
        {
            return Adapter.GetColumnRenderWidth(ManipulationLayer.GetDisplacedRowColumnAtIndex(index));
        }
        private double GetDisplacedRowOffset(int index)
        {
            // Starts at the real offset of the first displaced index, then adds displaced heights
            // up to index.
            var totalRowsCount = ManipulationLayer.GetMinDisplacedRowColumn();
            var offset = Adapter.GetRowOffset(totalRowsCount);

            for (int i = totalRowsCount; i < index; i++)
            {
                var row = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                offset += Adapter.GetRowRenderHeight(row);
            }

            return offset;
        }
        private double GetDisplacedColumnOffset(int index)
        {
            // Starts at the real offset of the first displaced index, then adds displaced widths
            // up to index.
            var totalColumnsCount = ManipulationLayer.GetMinDisplacedRowColumn();
            var offset = Adapter.GetColumnOffset(totalColumnsCount);

            for (int i = totalColumnsCount; i < index; i++)
            {
                var row = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);
                offset += Adapter.GetColumnRenderWidth(row);
            }

            return offset;
        }

        private void SwapColumnsIfPossible(Point pointerPosition)
        {
            // Uses the dragged column's center: the pointer minus the grab offset plus half its
            // zoomed width, converted to model x. The layer swaps only when the valid target
            // actually changes.
            var cellCenter = Adapter.GetColumnRenderWidth(this._draggingColumn.Value) / 2 * ZoomScale;
            var position = this.ConvertFromScreenOffsetX(pointerPosition.X - this._dragPointerStartOffset + cellCenter);

            var newDropIndex = CalculateColumnDropIndex(position, this._dropIndex);
            newDropIndex = GetValidColumnDropIndex(this._draggingColumn.Value, newDropIndex);
            if (newDropIndex != this._dropIndex)
            {
                this._dropIndex = newDropIndex;
                ManipulationLayer.SwapColumns(newDropIndex);
            }
        }
        private void SwapRowsIfPossible(Point pointerPosition)
        {
            // The row counterpart of SwapColumnsIfPossible, using the dragged row's center and the
            // model y.
            var cellCenter = Adapter.GetRowRenderHeight(this._draggingRow.Value) / 2 * ZoomScale;
            var position = this.ConvertFromScreenOffsetY(pointerPosition.Y - this._dragPointerStartOffset + cellCenter);

            var newDropIndex = CalculateRowDropIndex(position, this._dropIndex);
            newDropIndex = GetValidRowDropIndex(this._draggingRow.Value, newDropIndex);
            if (newDropIndex != this._dropIndex)
            {
                this._dropIndex = newDropIndex;
                ManipulationLayer.SwapRows(newDropIndex);
            }
        }

        private void UpdateColumnAutoScroll(Point pointerPosition)
        {
            var freezeCount = Adapter.GetFrozenColumns();

            // Within _autoScrollLenght (100) of the scrolling area's left edge or the viewport's
            // right edge, the speed is eased by closeness up to 1500 per second. Example: 50 past
            // the left threshold gives distance 0.5 and speed −1500 × CircleIn(0.5).
            var distToLeft = (this.ScrollingLeft + _autoScrollLenght - pointerPosition.X) / _autoScrollLenght;
            var distToRight = (pointerPosition.X - (ViewportWidth - _autoScrollLenght)) / _autoScrollLenght;
            // Once over the frozen columns (distance 1 or more), leftward scrolling continues only
            // when no columns are frozen, all are frozen, or a drop across the frozen boundary is
            // refused; otherwise scrolling stops.
            if ((distToLeft > 0) && (distToLeft < 1 || freezeCount == 0 || freezeCount == Adapter.ColumnsCount || Adapter.CanDropColumn(freezeCount - 1, freezeCount) == false))
            {
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1d, distToLeft));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (distToRight > 0)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1d, distToRight));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                StopAutoScrolling();
            }
        }
        private void UpdateRowAutoScroll(Point pointerPosition)
        {
            var freezeCount = Adapter.GetFrozenRows();
            var bottomFreezeCount = Adapter.GetFrozenBottomRows();
            
            var distToTop = (this.ScrollingTop + _autoScrollLenght - pointerPosition.Y) / _autoScrollLenght;
            // The bottom threshold is measured above the zoomed frozen-bottom band, and the same
            // frozen-boundary rule applies at both ends.
            var distToBottom = (pointerPosition.Y - (ViewportHeight - ScrollViewer.GetFrozenBottomHeight()*ScrollViewer.ZoomFactor - _autoScrollLenght)) / _autoScrollLenght;
            if ((distToTop > 0) && (distToTop < 1 || freezeCount == 0 || freezeCount == Adapter.RowsCount || Adapter.CanDropRow(freezeCount - 1, freezeCount) == false))
            {
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1d, distToTop));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (distToBottom > 0 && (distToBottom < 1 || bottomFreezeCount == 0 || bottomFreezeCount == Adapter.RowsCount || Adapter.CanDropRow(bottomFreezeCount - 1, bottomFreezeCount) == false))
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0, 1d, distToBottom));
                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                StopAutoScrolling();
            }
        }

        private void StartOrContinueAutoScrolling(Point pointerPosition)
        {
            // The tick is subscribed to C1RenderThread.Rendering only once. Later calls only
            // update the pointer position that the tick reuses.
            if (!_isAutoScrolling)
            {
                _isAutoScrolling = true;
                _autoScrollTimeStamp = DateTime.Now;

                // same task manager used in animations
                C1RenderThread.Rendering += OnAutoScrollTick;
            }

            _autoScrollPointerPosition = pointerPosition;
        }
        private void StopAutoScrolling()
        {
            if (_isAutoScrolling)
            {
                _isAutoScrolling = false;

                C1RenderThread.Rendering -= OnAutoScrollTick;
            }
        }

        private DateTime _autoScrollTimeStamp = DateTime.MinValue;
        private Point _autoScrollPointerPosition = new Point();
        private double _autoScrollSpeed = 0;
        const double MAX_AUTO_SCROLL_SPEED = 1500;
        static C1Easing AUTO_SCROLL_EASING = C1Easing.CircleIn;
        private bool _isAutoScrolling = false;
        private double _autoScrollLenght = 100;

        private void OnAutoScrollTick(object sender, EventArgs e)
        {
            // Moves the offset by speed × elapsed seconds, clamped at 0, and stops itself once the
            // offset no longer changes. Example: speed −600 with 0.05 s elapsed moves 30 back.
            var timeDelta = (DateTime.Now - _autoScrollTimeStamp).TotalSeconds;
            _autoScrollTimeStamp = DateTime.Now;

            double? hOffset = null, vOffset = null;
            double timeDirection = _autoScrollSpeed * timeDelta;
            if (_draggingColumn != null)
            {
                hOffset = Math.Max(0, HorizontalOffset + timeDirection);
                if (DoubleEx.ApproximateEquals(hOffset.Value, HorizontalOffset))
                {
                    this.StopAutoScrolling();
                    return;
                }
            }
            else if (_draggingRow != null)
            {
                vOffset = Math.Max(0, VerticalOffset + timeDirection);
                if (DoubleEx.ApproximateEquals(vOffset.Value, VerticalOffset))
                {
                    this.StopAutoScrolling();
                    return;
                }
            }

            ChangeView(hOffset, vOffset, null, true);
            // The drop target is recomputed at the stored pointer position, because the content
            // has moved under it even though the pointer has not.
            if (_draggingColumn != null)
            {
                SwapColumnsIfPossible(_autoScrollPointerPosition);
            }
            else if (_draggingRow != null)
            {
                SwapRowsIfPossible(_autoScrollPointerPosition);
            }
        }

        private Point GetClosestVortex(Point position)
        {
            // Snaps a model point to the nearest grid vertex, given as column and row indices. It
            // returns the count when the point lies past every midpoint. Example: rows of 20 and y
            // = 35 give row 2, because 35 − 20 = 15 is not below 10 but 35 − 40 is.
            var row = 0;
            var column = 0;

            for (row = 0; row < Adapter.RowsCount; row++)
            {
                var rowOffset = Adapter.GetRowOffset(row);
                var rowHeight = Adapter.GetRowRenderHeight(row);

                if (position.Y - rowOffset < rowHeight / 2)
                {
                    break;
                }
            }

            for (column = 0; column < Adapter.ColumnsCount; column++)
            {
                var columnOffset = Adapter.GetColumnOffset(column);
                var columnWidth = Adapter.GetColumnRenderWidth(column);

                if (position.X - columnOffset < columnWidth / 2)
                {
                    break;
                }
            }

            return new Point(column, row);
        }

        private int GetClosestColumnEdge(Point position, double radius)
        {
            // Scans visible columns from one before the column under the point and returns the
            // last one whose right edge lies within radius, stopping once edges are beyond it. It
            // returns −1 when none qualifies, and a later column sharing an edge with an earlier
            // one wins.
            int closest = -1;
            for (int i = Math.Max(0, Adapter.GetColumnAtPosition(Adapter.FullRange, position.X) - 1); i < Adapter.ColumnsCount; i++)
            {
                if (Adapter.GetActualColumnInfo(i).IsVisible)
                {
                    var diff = Adapter.GetColumnOffset(i + 1) - position.X;
                    if (Math.Abs(diff) <= radius)
                    {
                        closest = i;
                    }
                    else if (diff > radius)
                    {
                        break;
                    }
                }
            }
            return closest;
        }

        private int GetClosestRowEdge(Point position, double radius)
        {
            // Row counterpart of GetClosestColumnEdge, scanning visible rows' bottom edges.
            int closest = -1;
            for (int i = Math.Max(0, Adapter.GetRowAtPosition(Adapter.FullRange, position.Y) - 1); i < Adapter.RowsCount; i++)
            {
                if (Adapter.GetActualRowInfo(i).IsVisible)
                {
                    var diff = Adapter.GetRowOffset(i + 1) - position.Y;
                    if (Math.Abs(diff) <= radius)
                    {
                        closest = i;
                    }
                    else if (diff > radius)
                    {
                        break;
                    }
                }
            }
            return closest;
        }

        private void OnPointerEntered(object sender, GaldaZoEventArgs e)
        {
        }

        private void OnPointerMoved(object sender, GaldaZoEventArgs e)
        {
            // While no resize is active, the pointer shows a west-east cursor near a resizable
            // column edge or a north-south cursor near a resizable row edge, with the row edge
            // winning when both apply. Scroll viewer interaction is switched off over such edges
            // so a press can resize instead of scrolling.
            if (_resizingColumn != null || _resizingRow != null)
            {
                return;
            }

            // resize
            {
                var canScroll = true;
                var cursor = CursorEx.Arrow;
                var position = GetPointerPositionInModelCoordinates(e);

                var col = GetClosestColumnEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
                if (col >= 0)
                {
                    var row = Adapter.GetRowAtPosition(Adapter.FullRange, position.Y);
                    if (Adapter.CanSetColumnWidth(row, col))
                    {
                        cursor = CursorEx.SizeWestEast;
                        canScroll = false;
                    }
                }

                var row1 = GetClosestRowEdge(position, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));
                if (row1 >= 0)
                {
                    col = Adapter.GetColumnAtPosition(Adapter.FullRange, position.X);

                    if (Adapter.CanSetRowHeight(row1, col))
                    {
                        cursor = CursorEx.SizeNorthSouth;
                        canScroll = false;
                    }
                }

                ScrollViewer.SetUserInteractionEnabled(canScroll);
                CursorEx.SetCursor(cursor);
            }
        }

        private void OnPointerExited(object sender, GaldaZoEventArgs e)
        {
            // Leaving the grid restores scrolling and the default cursor, and clears the hover
            // when hover tracking is on.
            ScrollViewer.SetUserInteractionEnabled(true);
            CursorEx.SetCursor(null);

            if (Adapter.IsMouseOverEnabled)
            {
                ClearHoverRange();
            }
        }

        #region GridControlAdapter.NotifyChanged

        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            // Moves the cursor to the tapped cell. If that succeeds, the cell is selected and
            // scrolled into view, keeping the existing ranges when Ctrl is held and the adapter
            // allows multiple ranges.
            if (SetCursor(e.CellRange, true) && e.CellRange != null)
            {
                var selectedRanges = new List<GridControlRange>();
                if (e.Event.IsCtrlPressed && Adapter.IsMultiRangeSelection)
                {
                    selectedRanges.AddRange(this.SelectedRanges);
                }
                selectedRanges.Add(this.CursorRange);

                Select(selectedRanges, true);
            }
        }

        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            // Starts editing the double-tapped cell with fullEdit set to false, and focuses it.
            StartEditing(e.CellRange, fullEdit: false, focus: true);
        }
        
        protected internal virtual void OnCellLongPressed(GridControlTapEventArgs e)
        {
        }

        #endregion

        #endregion


        #region Range Handling

        internal GridControlRange ExpandToMergedRanges(GridControlRange range)
        {
            // Grows the range until it stops changing, adding the merged range of every cell it
            // covers. The loop repeats because a newly included cell may belong to another merge.
            var origRange = range;
            var newRange = origRange;

            while (true)
            {
                foreach (var grid in origRange.Cells)
                {
                    var r = Adapter.GetMergedRange(grid);
                    newRange = newRange.Union(r);
                }
                if (newRange == origRange)
                {
                    break;
                }
                origRange = newRange;
            }

            return newRange;
        }

        #endregion


        #region Public Methods

        #region Event Handling

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            // Text input first runs the base handling, then goes to the adapter.
            Adapter.OnTextInput(e);
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // The keyboard handler sees keys in the preview stage; the adapter then decides
            // Handled for the bubbling KeyDown.
            _keyboardHandler.HandlePreviewKeyDown(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            e.Handled = Adapter.OnKeyDown(e);
        }
        internal bool HandleKeyDown(KeyEventArgs e)
        {
            return this.KeyboardHandler.HandleKeyDown(e);
        }
        internal void HandleInput(TextCompositionEventArgs e)
        {
            KeyboardHandler.HandleInput(e);
        }
        #endregion
        #region Focus
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // On focus, the cursor goes to its current cell, or to cell 0,0. The merged cell is
            // scrolled into view without animation and selected when selection is enabled.
            var currentRange = CursorRange ?? new GridControlRange(0, 0);
            if (SetCursor(currentRange, true))
            {
                var mergedRange = Adapter.GetMergedRange(currentRange);
                this.ScrollIntoView(mergedRange, disableAnimation: true);

                if (Adapter.IsSelectionEnabled)
                {
                    Select(mergedRange, scrollIntoView: false);
                }
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        #endregion
        #region Property Changed

        private void UpdateVerticalScrollBarVisibility()
        {
        }

        private void UpdateHorizontalScrollBarVisibility()
        {
        }

        internal Brush ActualForeground => Foreground;


        private void UpdateGridLinesBrush()
        {
            // The frozen-line brushes are updated before the full refresh.
            UpdateFrozenLinesBrush();
            Refresh(null, true);
        }
        private void UpdateFrozenLinesBrush()
        {
            ManipulationLayer?.UpdateFreezingLinesBrushes();
        }

        private void UpdateBackground()
        {
        }
        private void UpdateZoomMode()
        {
            if (this.ScrollViewer != null)
            {
                // Does nothing before the template supplies a scroll viewer; InitializeUI calls it
                // again.
                this.ScrollViewer.ZoomMode = (ZoomMode == GridZoomMode.Enabled) ? Core.ZoomMode.Enabled : Core.ZoomMode.Disabled;
            }
        }

        private void UpdateBorder()
        {
            Refresh(null, true);
        }

		internal void InvalidateAllColumnsDimensions()
		{
			// Raises a dimension change through the adapter's Changing and Changed notifications,
			// so this grid's own handlers run, and then refreshes everything.
			var newArgs = GridControlAdapterNotifyChange.CreateDimensionChange(-1, 1);
			this.Adapter.OnColumnsChanging(newArgs);
			this.Adapter.OnColumnsChanged(newArgs);
			this.Refresh(null, true);
		}

		internal void InvalidateAllRowsDimensions()
		{
			var newArgs = GridControlAdapterNotifyChange.CreateDimensionChange(-1, 1);
			this.Adapter.OnRowsChanging(newArgs);
			this.Adapter.OnRowsChanged(newArgs);
			this.Refresh(null, true);
		}

		protected override void OnBackgroundChanged()
        {
            // Updates the manipulation layer's drag cover color when the background changes.
            ManipulationLayer?.UpdateDragCoverViewColor();
        }
        private void UpdateScrollViewerBringFocus()
        {
            // Runs only after the template has been applied; InitializeUI calls it again so
            // earlier changes take effect.
            if (IsUIInitialized)
            {
                ScrollViewer.BringIntoViewOnFocusChange = KeyActionTab == GridTabAction.None;
            }
        }
        protected virtual void LoadDesignTimeData()
        {
        }
        #endregion
        #region Mouse Over

        protected internal virtual bool IsMouseOverRange(GridControlRange range)
        {
            // A cell range is hovered when it contains both the hovered row and the hovered
            // column.
            return range.ContainsRow(this.HoveringRow) && range.ContainsColumn(this.HoveringColumn);
        }

        private void ClearHoverRange()
        {
            // Resets the hover first, then refreshes only the previously hovered range as mapped
            // by GetHoverRange, so those cells re-render without the hover.
            int oldRow = HoveringRow;
            int oldColumn = HoveringColumn;

            HoveringRow = -1;
            HoveringColumn = -1;

            if (oldRow != -1 || oldColumn != -1)
            {
                this.UpdateMouseOver(this.Adapter.GetHoverRange(oldRow, oldColumn));
            }
        }

        internal void OnCellPointerEntered(GridControlInputEventArgs e)
        {
            if (Adapter.IsMouseOverEnabled)
            {
                // The old hover is cleared before the new one is set, so both the old and the new
                // ranges re-render.
                ClearHoverRange();

                HoveringRow = e.CellRange.Row;
                HoveringColumn = e.CellRange.Column;

                this.UpdateMouseOver(this.Adapter.GetHoverRange(e.CellRange.Row, e.CellRange.Column));
            }
        }
        internal void OnCellPointerExited(GridControlInputEventArgs e)
        {
            if (Adapter.IsMouseOverEnabled)
            {
                this.ClearHoverRange();
                HoveringRow = -1;
                HoveringColumn = -1;
            }
        }

        public void UpdateMouseOver(GridControlRange range)
        {
            // A null range means the full range. Each panel updates only its intersection with the
            // range.
            range = range != null ? range : Adapter.FullRange;

            if (this.ContentPanel != null)
            {
                var contentRange = range.Intersection(ContentPanel.DisplayRange);
                if (contentRange != null)
                {
                    this.ContentPanel.UpdateMouseOver(contentRange);
                }
            }
            if (this.TopLeftPanel != null)
            {
                var topLeftRange = range.Intersection(TopLeftPanel.DisplayRange);
                if (topLeftRange != null)
                {
                    this.TopLeftPanel.UpdateMouseOver(topLeftRange);
                }
            }
            if (this.TopPanel != null)
            {
                var topRange = range.Intersection(TopPanel.DisplayRange);
                if (topRange != null)
                {
                    this.TopPanel.UpdateMouseOver(topRange);
                }
            }
            if (this.LeftPanel != null)
            {
                var leftRange = range.Intersection(LeftPanel.DisplayRange);
                if (leftRange != null)
                {
                    this.LeftPanel.UpdateMouseOver(leftRange);
                }
            }
            if (this.BottomPanel != null)
            {
                var bottomRange = range.Intersection(BottomPanel.DisplayRange);
                if (bottomRange != null)
                {
                    this.BottomPanel.UpdateMouseOver(bottomRange);
                }
            }
            if (this.BottomLeftPanel != null)
            {
                var bottomLeftRange = range.Intersection(BottomLeftPanel.DisplayRange);
                if (bottomLeftRange != null)
                {
                    this.BottomLeftPanel.UpdateMouseOver(bottomLeftRange);
                }
            }
        }
        #endregion
        #region Printing

        internal GridControlRange GetPrintRange(GridScaleMode scaleMode)
        {
            // Selection mode prints the last selected range, or an empty range when nothing is
            // selected. Otherwise it prints every row and column except the frozen top rows and
            // frozen columns; frozen bottom rows are included.
            if (scaleMode == GridScaleMode.Selection)
            {
                return Selection ?? new GridControlRange(0, 0, 0, 0);
            }

            return new GridControlRange(Adapter.GetFrozenRows(), Adapter.GetFrozenColumns(), Adapter.RowsCount - Adapter.GetFrozenRows(), Adapter.ColumnsCount - Adapter.GetFrozenColumns());
        }

        internal void GetPageBreaks(GridControlRange printRange, GridScaleMode scaleMode, Size pageSize, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            // Fills rowBreaks and colBreaks with the last index on each page. Rows are paginated
            // only for ActualSize, PageWidth and Selection; columns only for ActualSize and
            // Selection.
            var zoomPageWidth = (pageSize.Width * zoom);
            var zoomPageHeight = (pageSize.Height * zoom);

            var horzPaginate = (scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.PageWidth || scaleMode == GridScaleMode.Selection);
            var vertPaginate = (scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.Selection);

            var left = Adapter.GetColumnOffset(Adapter.GetFrozenColumns());
            var top = Adapter.GetRowOffset(Adapter.GetFrozenRows());

            rowBreaks.Clear();
            var offset = top;
            // Heights accumulate from the frozen-row height. When the total passes the zoomed page
            // height, the previous row ends a page. Example: frozen rows end at 40, page height
            // 200, rows of 50 from row 1: totals 90, 140, 190, then 240 at row 4, so row 3 ends
            // the page and the count restarts at 90.
            for (int r = printRange.Row; r <= printRange.Row2 && horzPaginate; r++)
            {
                if (r >= Adapter.GetFrozenRows() || scaleMode == GridScaleMode.Selection)
                {
                    double rowSize;
                    offset += rowSize = Adapter.GetRowRenderHeight(r);
                    if (offset > zoomPageHeight)
                    {
                        rowBreaks.Add(r - 1);
                        offset = top + rowSize;
                    }
                }
            }

            // The last page ends at the print range's last row, unless the last break already
            // equals the adapter's final row.
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != Adapter.RowsCount - 1)
            {
                rowBreaks.Add(printRange.Row2);
            }

            colBreaks.Clear();
            offset = left;
            for (int c = printRange.Column; c <= printRange.Column2 && vertPaginate; c++)
            {
                if (c >= Adapter.GetFrozenColumns() || scaleMode == GridScaleMode.Selection)
                {
                    double colWidth;
                    offset += colWidth = Adapter.GetActualColumnInfo(c).RenderWidth;
                    if (offset > zoomPageWidth)
                    {
                        colBreaks.Add(c - 1);
                        offset = left + colWidth;
                    }
                }
            }

            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != Adapter.ColumnsCount - 1)
            {
                colBreaks.Add(printRange.Column2);
            }
        }

        protected double GetZoom(GridScaleMode scaleMode, Size pageSize)
        {
            // Shrink factor for fitting: 1 for ActualSize, Selection or an empty page. SinglePage
            // fits both dimensions, other modes fit width only, and the result never goes below 1.
            // Example: content 1000×1600 on a 500×400 page gives 4 for SinglePage and 2 otherwise.
            if (scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.Selection || pageSize.IsEmpty)
            {
                return 1;
            }

            var unscaledSize = Adapter.GetDesiredExtentSize(new GridControlRange(0, 0, Adapter.RowsCount, Adapter.ColumnsCount));

            var zoom = 1d;

            if (scaleMode == GridScaleMode.SinglePage)
            {
                var zoom1 = Math.Max(unscaledSize.Width / pageSize.Width, unscaledSize.Height / pageSize.Height);
                if (zoom1 > 1)
                {
                    zoom = zoom1;
                }
            }
            else
            {
                var zoom1 = unscaledSize.Width / pageSize.Width;
                if (zoom1 > 1)
                {
                    zoom = zoom1;
                }
            }

            return zoom;
        }

        public List<FrameworkElement> GetPageImages(GridControlRange range, GridScaleMode scaleMode, Size contentSize, int maxPages)
        {
            // Computes the zoom and the page breaks, then builds one visual per page.
            var zoom = GetZoom(scaleMode, contentSize);

            var rowBreaks = new List<int>();
            var colBreaks = new List<int>();

            GetPageBreaks(range, scaleMode, contentSize, zoom, rowBreaks, colBreaks);

            return GetPageImages(range, contentSize, maxPages, zoom, rowBreaks, colBreaks);
        }

        internal List<FrameworkElement> GetPageImages(GridControlRange rng, Size contentSize, int maxPages, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            // Pages are produced row band by row band, and column bands within each, while fewer
            // than maxPages exist. Each page runs from the previous break + 1, or the range start,
            // to its own break.
            var zoomPageHeight = contentSize.Height * zoom;
            var zoomPageWidth = contentSize.Width * zoom;

            var frozenRowsCount = Adapter.GetFrozenRows();
            var frozenColumnsCount = Adapter.GetFrozenColumns();

            var pages = new List<FrameworkElement>();
            for (var ri = 0; ri < rowBreaks.Count; ri++)
            {
                for (var ci = 0; ci < colBreaks.Count && pages.Count < maxPages; ci++)
                {
                    var firstRow = ri == 0 ? rng.Row : rowBreaks[ri - 1] + 1;
                    var lastRow = rowBreaks[ri];

                    var firstCol = ci == 0 ? rng.Column : colBreaks[ci - 1] + 1;
                    var lastCol = colBreaks[ci];

                    var page = GetPageImage(new GridControlRange(firstRow, firstCol, lastRow + 1 - firstRow, lastCol + 1 - firstCol), zoomPageWidth, zoomPageHeight, zoom, frozenRowsCount, frozenColumnsCount);
                    pages.Add(page);
                }
            }

            return pages;
        }

        internal FrameworkElement GetPageImage(GridControlRange range, double zoomPageWidth, double zoomPageHeight, double zoom, int frozenRowsCount, int frozenColumnsCount)
        {
            // Builds a page as a WPF Grid: the frozen top rows for the page's columns on top and
            // the page's cells below. When columns are frozen, a left column adds the frozen
            // corner and the frozen columns for the page's rows.
            var panel = GetCellsPanelForPrinting();
            panel.Viewport = new Rect(0, 0, zoomPageWidth , zoomPageHeight);
            panel.DisplayRange = new GridControlRange(0, range.Column, frozenRowsCount, range.ColumnsCount);
            panel.UpdateLayout();
            panel.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
            panel.HorizontalAlignment = HorizontalAlignment.Left;
            panel.VerticalAlignment = VerticalAlignment.Top;

            GridControlPanel panel1 = null;
            GridControlPanel panel2 = null;

            if (frozenColumnsCount > 0)
            {
                panel1 = GetCellsPanelForPrinting();
                panel1.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
                panel1.DisplayRange = new GridControlRange(0, 0, frozenRowsCount, frozenColumnsCount);
                panel1.UpdateLayout();
                panel1.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
                panel1.HorizontalAlignment = HorizontalAlignment.Left;
                panel1.VerticalAlignment = VerticalAlignment.Top;

                panel2 = GetCellsPanelForPrinting();
                panel2.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
                panel2.DisplayRange = new GridControlRange(range.Row, 0, range.RowsCount, frozenColumnsCount);
                panel2.UpdateLayout();
                panel2.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
                panel2.HorizontalAlignment = HorizontalAlignment.Left;
                panel2.VerticalAlignment = VerticalAlignment.Top;
            }

            var panel3 = GetCellsPanelForPrinting();
            panel3.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
            panel3.DisplayRange = range;
            panel3.UpdateLayout();
            panel3.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
            panel3.HorizontalAlignment = HorizontalAlignment.Left;
            panel3.VerticalAlignment = VerticalAlignment.Top;

            var pagePanel = new System.Windows.Controls.Grid() { FlowDirection = this.FlowDirection };
            pagePanel.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            pagePanel.RowDefinitions.Add(new RowDefinition());

            if (frozenColumnsCount > 0)
            {
                pagePanel.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                pagePanel.ColumnDefinitions.Add(new ColumnDefinition());
                System.Windows.Controls.Grid.SetRow(panel1, 0);
                System.Windows.Controls.Grid.SetColumn(panel1, 0);
                System.Windows.Controls.Grid.SetRow(panel, 0);
                System.Windows.Controls.Grid.SetColumn(panel, 1);
                System.Windows.Controls.Grid.SetRow(panel2, 1);
                System.Windows.Controls.Grid.SetRow(panel3, 1);
                System.Windows.Controls.Grid.SetColumn(panel2, 0);
                System.Windows.Controls.Grid.SetColumn(panel3, 1);
                pagePanel.AddChild(panel1);
                pagePanel.AddChild(panel);
                pagePanel.AddChild(panel2);
                pagePanel.AddChild(panel3);
            }
            else
            {
                System.Windows.Controls.Grid.SetRow(panel, 0);
                System.Windows.Controls.Grid.SetRow(panel3, 1);
                pagePanel.AddChild(panel);
                pagePanel.AddChild(panel3);
            }

            // The panels are laid out in zoomed page units, and the whole page is scaled by
            // 1/zoom, taking the background, foreground and font settings from the grid.
            var page = new C1Border() { Content = pagePanel };

            page.Background = Background;
            page.Foreground = Foreground;
            page.FontFamily = FontFamily;
            page.FontSize = FontSize;
            page.FontStyle = FontStyle;
            page.FontWeight = FontWeight;
            page.FontStretch = FontStretch;

            page.HorizontalAlignment = HorizontalAlignment.Left;
            page.VerticalAlignment = VerticalAlignment.Top;
            page.RenderTransform = new ScaleTransform { ScaleX = 1 / zoom, ScaleY = 1 / zoom };
            page.UpdateLayout();
            page.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));

            return page;
        }

        private GridControlPanel GetCellsPanelForPrinting()
        {
            // Printing panels are read-only and show no selection. Each one is tracked so
            // DisposePrintingCellsPanel can detach it later.
            var panel = new GridControlPanel(this);
            panel.FlowDirection = this.FlowDirection;
            panel.SaveCellsDesiredSize = false;
            panel.IsReadOnly = true;
            panel.ApplySelection = false;

            _createdCellsPanel.Add(panel);

            return panel;
        }
        List<GridControlPanel> _createdCellsPanel = new List<GridControlPanel>();
        internal void DisposePrintingCellsPanel()
        {
            // Removes each printing panel from its parent, refreshes it, and unlinks it from the
            // grid before the list is cleared.
            foreach (var panel in _createdCellsPanel)
            {
                panel.RemoveFromParent();
                panel.Refresh(null, true);
                panel.Grid = null;
            }
            _createdCellsPanel.Clear();
        }

        #endregion
        #endregion


        #region Object Model



        /// <summary>
        /// True between OnApplyTemplate and FinalizeUI. It guards code that needs the template
        /// parts.
        /// </summary>
        private bool IsUIInitialized { get; set; } = false;
        internal bool IsVirtualizationEnabled { get; set; } = true;

        #endregion

        #region Theme

        internal ThemeEx Theme
        {
            get => _getThemeFunc.Value;
        }

        #endregion

        #region Events Handling

        public C1GridControl()
        {
            // The theme is resolved lazily. After licensing is validated, the model side is built;
            // the UI side waits for OnApplyTemplate.
            _getThemeFunc = new Lazy<ThemeEx>(() => ThemeEx.ForContext(this));

            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1GridControl), this);

            InitializeModel();
        }
        public override void OnApplyTemplate()
        {
            // A template applied a second time first tears down the previous UI, then reads the
            // new parts.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();

            IsUIInitialized = true;
            InitializeUI();
        }
        protected override void Dispose(bool disposing)
        {
            // Teardown order: the UI first (animations, helpers, panels, layers), then the model,
            // then the theme if it was ever created.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                    FinalizeModel();

                    if (_getThemeFunc != null && _getThemeFunc.IsValueCreated)
                    {
                        _getThemeFunc.Value.Dispose();
                    }
                    _getThemeFunc = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            // Adapter and KeyboardHandler go through their setters so both are linked to this
            // grid. The edit and selection handlers are created only afterwards, which is why the
            // Adapter setter tolerates a missing _selectionHandler.
            Adapter = new GridControlAdapter();
            KeyboardHandler = new GridControlKeyboardHandler();
            UpdateAnimation = new GridUpdateAnimation() { Duration = TimeSpan.FromMilliseconds(500), Easing = C1.WPF.Core.C1Easing.CircleOut };
            // Overwrites the registered GridLinesWidth default with a value derived from screen
            // density.
            GridLinesWidth = DeviceEx.RuntimePlatform == "Android" ? 1 / DeviceEx.ForContext(this).ScreenDensity : Math.Max(1 / DeviceEx.ForContext(this).ScreenDensity, 0.5);

            _actualSellaRex = new CachedValue<Style>(GetSellaRex);
            _actualSelectionStyle = new CachedValue<Style>(GetSelectionStyle);
            _actualCursorStyle = new CachedValue<Style>(GetCursorStyle);

            _editHandler = new GridControlEditHandler(this);
            _selectionHandler = new GridControlSelectionHandler(this);

            ZoomScale = 1;
            _isAutoScrolling = false;
        }
        private void FinalizeModel()
        {
            // Clears references so the disposed control no longer holds handlers, caches, queued
            // animations or printing panels.
            _editHandler = null;
            _selectionHandler = null;
            _keyboardHandler = null;
            _adapter = null;

            _actualSellaRex.Dispose();
            _actualSelectionStyle.Dispose();
            _actualCursorStyle.Dispose();

            UpdateAnimation = null;

            _animations.Clear();
            _animations = null;
            _createdCellsPanel.Clear();
            _createdCellsPanel = null;
            _animationsSemaphore = null;
        }

        private void InitializeUI()
        {
            // The scroll viewer and the two layers are looked up by name in the template. The six
            // panels are created here and become the viewer's content and header slots.
            // ScrollViewer is used without a null check, so the template must provide it.
            if (ViewEx.IsDesignTime(this))
            {
                LoadDesignTimeData();
            }

            this.ScrollViewer = GetTemplateChild("ScrollViewer") as C1ScrollViewer;
            this.SelectionLayer = GetTemplateChild("SelectionLayer") as GridSelectionLayer;
            this.ManipulationLayer = GetTemplateChild("ManipulationLayer") as GridManipulationLayer;

            this.ContentPanel = new GridControlPanel(this);
            this.TopPanel = new GridControlPanel(this);
            this.BottomPanel = new GridControlPanel(this);
            this.LeftPanel = new GridControlPanel(this);
            this.TopLeftPanel = new GridControlPanel(this);
            this.BottomLeftPanel = new GridControlPanel(this);

            ScrollViewer.IsTabStop = false;
            ScrollViewer.UseLayoutRounding = false;
            ContentPanel.UseLayoutRounding = false;
            TopPanel.UseLayoutRounding = false;
            BottomPanel.UseLayoutRounding = false;
            LeftPanel.UseLayoutRounding = false;
            TopLeftPanel.UseLayoutRounding = false;
            BottomLeftPanel.UseLayoutRounding = false;

            ContentPanel.SnapsToDevicePixels = true;
            TopPanel.SnapsToDevicePixels = true;
            BottomPanel.SnapsToDevicePixels = true;
            LeftPanel.SnapsToDevicePixels = true;
            TopLeftPanel.SnapsToDevicePixels = true;
            BottomLeftPanel.SnapsToDevicePixels = true;

            this.ScrollViewer.Loaded += OnScrollViewerLoaded;
            this.ScrollViewer.SizeChanged += OnScrollViewerSizeChanged;
            // Zoom below 1 is not allowed; ChangeView clamps to the same limit.
            this.ScrollViewer.MinZoomFactor = 1;
            this.ScrollViewer.ViewChanging += OnScrollViewerViewChanging;
            this.ScrollViewer.ViewChanged += OnScrollViewerViewChanged;

            this.ScrollViewer.SetBinding(C1ScrollViewer.VerticalScrollBarVisibilityProperty, this, nameof(VerticalScrollBarVisibility), BindingMode.Default, null, true);
            this.ScrollViewer.SetBinding(C1ScrollViewer.HorizontalScrollBarVisibilityProperty, this, nameof(HorizontalScrollBarVisibility), BindingMode.Default, null, true);
            
			this.ScrollViewer.Content = ContentPanel;
			this.ScrollViewer.TopHeader = TopPanel;
			this.ScrollViewer.TopLeftHeader = TopLeftPanel;
			this.ScrollViewer.LeftHeader = LeftPanel;
			this.ScrollViewer.BottomHeader = BottomPanel;
			this.ScrollViewer.BottomLeftHeader = BottomLeftPanel;
            this.UpdateScrollViewerBringFocus();

            // The viewer's small scroll steps equal the default column width and the default row
            // height.
            this.ScrollViewer.HorizontalSmallChange = Adapter.DefaultColumn.Width.Value;
            this.ScrollViewer.VerticalSmallChange = Adapter.DefaultRow.Height.Value;

            dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, null);
            dragHelper.DragPreview += OnDragPreview;
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;

            tapHelper = new C1TapHelper(this, false, true, true);
            tapHelper.ManipulationStarted += OnManipulationStarted;
            tapHelper.ManipulationCompleted += OnManipulationCompleted;
            tapHelper.Tapped += OnTapped;
            tapHelper.DoubleTapped += OnDoubleTapped;
            tapHelper.Holding += OnHolding;

            hoverHelper = new C1HoverHelper(this);
            hoverHelper.PointerEntered += OnPointerEntered;
            hoverHelper.PointerMoved += OnPointerMoved;
            hoverHelper.PointerExited += OnPointerExited;

            // Adorners need the layers found above; display ranges are computed last, once every
            // panel exists.
            CreateAdorners();
            UpdateZoomMode();
            UpdateBackground();
            UpdateDisplayRanges();
        }
        private void FinalizeUI()
        {
            // Cancels animations, unhooks and finalizes the input helpers, disposes the panels and
            // layers, and resets the offsets and zoom so a new template starts at the origin.
            StopAnimations();

            if (tapHelper != null)
            {
                tapHelper.Tapped -= OnTapped;
                tapHelper.DoubleTapped -= OnDoubleTapped;
                tapHelper.Holding -= OnHolding;
                tapHelper.ManipulationStarted -= OnManipulationStarted;
                tapHelper.ManipulationCompleted -= OnManipulationCompleted;

                tapHelper.FinalizeHelper();
                tapHelper = null;
            }
            if (dragHelper != null)
            {
                dragHelper.DragPreview -= OnDragPreview;
                dragHelper.DragStarted -= OnDragStarted;
                dragHelper.DragDelta -= OnDragDelta;
                dragHelper.DragCompleted -= OnDragCompleted;

                dragHelper.FinalizeHelper();
                dragHelper = null;
            }
            if (hoverHelper != null)
            {
                hoverHelper.PointerEntered -= OnPointerEntered;
                hoverHelper.PointerMoved -= OnPointerMoved;
                hoverHelper.PointerExited -= OnPointerExited;

                hoverHelper.FinalizeHelper();
                hoverHelper = null;
            }

            this.ContentPanel?.Dispose();
            this.ContentPanel = null;
            this.LeftPanel?.Dispose();
            this.LeftPanel = null;
            this.TopPanel?.Dispose();
            this.TopPanel = null;
            this.BottomPanel?.Dispose();
            this.BottomPanel = null;
            this.TopLeftPanel?.Dispose();
            this.TopLeftPanel = null;
            this.BottomLeftPanel?.Dispose();
            this.BottomLeftPanel = null;

            if (this.ManipulationLayer != null)
            {
                this.ManipulationLayer.Dispose();
                this.ManipulationLayer = null;
            }
            if (this.SelectionLayer != null)
            {
                this.SelectionLayer.Dispose();
                this.SelectionLayer = null;
            }

            this.HorizontalOffset = this.VerticalOffset = 0;
            this.ZoomScale = 1d;
        }

        #endregion
    }
}
