/*
 * Implements a scrolling, zoomable grid control that splits its rows and columns into nine panels:
 * a scrolling content panel, frozen top and bottom rows, frozen left and right columns, and the
 * four corners. An adapter supplies row and column counts, offsets and frozen counts.
 * UpdateDisplayRanges gives each panel its slice of cells. UpdateViewport turns the scroll
 * viewer's zoomed offsets into per-panel viewport rectangles in unzoomed units, and Refresh and
 * Freeze pass a range to each panel, clipped to that panel's slice. Scroll viewer events drive
 * viewport updates, optional snapping to row and column boundaries, and the ScrollPositionChanged
 * and PropertyChanged notifications.
 */
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Grid.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;

namespace C1.WPF.Grid
{
    [C1ControlAttribute(GenerateTheme = true)]
    [StyleTypedPropertyAttribute(
        Property = nameof(ScrollTipStyle),
        StyleTargetType = typeof(ToolTip)
        )]
    public partial class C1GridControl : C1View, INotifyPropertyChanged
    {
        #region Fields

        // adapters
        private GridControlAdapter _adapter;

        /// <summary>
        /// Replaced only through KeyboardHandler, which detaches the old handler from the grid and
        /// attaches the new one.
        /// </summary>
        private GridControlKeyboardHandler _keyboardHandler;

        private GridControlEditHandler _editHandler;

        /// <summary>
        /// Can be null when the Adapter setter runs, which is why that setter calls MoveSelection
        /// through a null-conditional.
        /// </summary>
        private GridControlSelectionHandler _selectionHandler;

        private C1TapHelper tapHelper;
        private C1DragHelper dragHelper;
        private C1HoverHelper hoverHelper;

        /// <summary>
        /// Default for CellPaddingProperty: 4 on the left and right, 0 on the top and bottom. It is
        /// read while the static DependencyProperty fields are initialized.
        /// </summary>
        internal static Thickness DefaultCellPadding = new Thickness(4, 0, 4, 0);
        internal static readonly double DefaultIconSize = 16;

        // cell panel
        private static Style DEFAULT_CELL_STYLE;
        /// <summary>
        /// The default styles are static, so every grid instance shares them.
        /// </summary>
        private static Style DEFAULT_SELECTION_STYLE;
        private static Style DEFAULT_CURSOR_STYLE;

        private GridControlRange _cursorRange;
        private IReadOnlyList<GridControlRange> _startingSelection;
        private GridControlRange _startingRange;
        private FrameworkElement _draggingSelectionAdorner;
        private double _dragPointerStartOffset;
        private bool _isAutoScrolling;
        private DateTime _autoScrollTimeStamp;
        private Point _autoScrollPointerPosition;
        private double _autoScrollSpeed;
        /// <summary>
        /// Upper bound of 1500 for the speed held in _autoScrollSpeed.
        /// </summary>
        private const double MAX_AUTO_SCROLL_SPEED = 1500;
        private static C1Easing AUTO_SCROLL_EASING;
        /// <summary>
        /// Lazy defers building the ThemeEx until its Value is first read, and then reuses that
        /// result.
        /// </summary>
        private Lazy<ThemeEx> _getThemeFunc;

        #endregion

        #region Static Constructor
        
        #endregion

        #region Properties

#pragma warning disable 1591

        /// <summary>
        /// Each registration below gives a default value and a static callback. The callback casts
        /// the sender back to C1GridControl and passes the typed old and new values to that
        /// instance's On...PropertyChanged method.
        /// </summary>
        public static readonly DependencyProperty ShowMarqueeProperty =
            DependencyProperty.Register("ShowMarquee", typeof(bool), typeof(C1GridControl),
                new PropertyMetadata(false, (d, e) => ((C1GridControl)d).OnShowMarqueePropertyChanged((bool)e.OldValue, (bool)e.NewValue)));
        [C1DependencyProperty] private bool _showMarquee;

        /// <summary>
        /// Defaults to GridTabAction.Cell.
        /// </summary>
        public static readonly DependencyProperty KeyActionTabProperty =
            DependencyProperty.Register("KeyActionTab", typeof(GridTabAction), typeof(C1GridControl),
                new PropertyMetadata(GridTabAction.Cell, (d, e) => ((C1GridControl)d).OnKeyActionTabPropertyChanged((GridTabAction)e.OldValue, (GridTabAction)e.NewValue)));

        /// <summary>
        /// Defaults to GridEnterAction.StayWithinSelection.
        /// </summary>
        public static readonly DependencyProperty KeyActionEnterProperty =
            DependencyProperty.Register(nameof(KeyActionEnter), typeof(GridEnterAction), typeof(C1GridControl),
                new PropertyMetadata(GridEnterAction.StayWithinSelection, (d, e) => ((C1GridControl)d).OnKeyActionEnterPropertyChanged((GridEnterAction)e.OldValue, (GridEnterAction)e.NewValue)));
        [C1DependencyProperty] private GridEnterAction _keyActionEnter;

        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register("ZoomMode", typeof(ZoomMode), typeof(C1GridControl),
                new PropertyMetadata(ZoomMode.Default, (d, e) => ((C1GridControl)d).OnZoomModePropertyChanged((ZoomMode)e.OldValue, (ZoomMode)e.NewValue)));

        /// <summary>
        /// Defaults to Pixel. When set to Dimension, OnScrollViewerScroll also snaps internal moves
        /// to row and column boundaries.
        /// </summary>
        public static readonly DependencyProperty ScrollModeProperty =
            DependencyProperty.Register(nameof(ScrollMode), typeof(GridScrollMode), typeof(C1GridControl),
                new PropertyMetadata(GridScrollMode.Pixel, (d, e) => ((C1GridControl)d).OnScrollModePropertyChanged((GridScrollMode)e.OldValue, (GridScrollMode)e.NewValue)));
        [C1DependencyProperty] private GridScrollMode _scrollMode;

        /// <summary>
        /// Matches the StyleTypedProperty attribute on the class, which declares ToolTip as the
        /// target type for this style.
        /// </summary>
        public static readonly DependencyProperty ScrollTipStyleProperty =
            DependencyProperty.Register(nameof(ScrollTipStyle), typeof(Style), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnScrollTipStylePropertyChanged((Style)e.OldValue, (Style)e.NewValue)));
        [C1DependencyProperty] private Style _scrollTipStyle;

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1GridControl),
                new PropertyMetadata(ScrollBarVisibility.Auto, (d, e) => ((C1GridControl)d).OnVerticalScrollBarVisibilityPropertyChanged((ScrollBarVisibility)e.OldValue, (ScrollBarVisibility)e.NewValue)));

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1GridControl),
                new PropertyMetadata(ScrollBarVisibility.Auto, (d, e) => ((C1GridControl)d).OnHorizontalScrollBarVisibilityPropertyChanged((ScrollBarVisibility)e.OldValue, (ScrollBarVisibility)e.NewValue)));

        /// <summary>
        /// Defaults to All, so grid lines are drawn on both axes unless this is changed.
        /// </summary>
        public static readonly DependencyProperty GridLinesVisibilityProperty =
            DependencyProperty.Register("GridLinesVisibility", typeof(GridLinesVisibility), typeof(C1GridControl),
                new PropertyMetadata(GridLinesVisibility.All, (d, e) => ((C1GridControl)d).OnGridLinesVisibilityPropertyChanged((GridLinesVisibility)e.OldValue, (GridLinesVisibility)e.NewValue)));

        /// <summary>
        /// The tagged backing field below names UpdateGridLinesBrush as the change callback for
        /// this brush.
        /// </summary>
        public static readonly DependencyProperty GridLinesBrushProperty =
            DependencyProperty.Register(nameof(GridLinesBrush), typeof(Brush), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnGridLinesBrushPropertyChanged((Brush)e.OldValue, (Brush)e.NewValue)));
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateGridLinesBrush))] private Brush _gridLinesBrush;

        public static readonly DependencyProperty FrozenLinesBrushProperty =
            DependencyProperty.Register(nameof(FrozenLinesBrush), typeof(Brush), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnFrozenLinesBrushPropertyChanged((Brush)e.OldValue, (Brush)e.NewValue)));
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFrozenLinesBrush))] private Brush _frozenLinesBrush;

        /// <summary>
        /// The default is written as 1.0 because WPF requires the metadata default to match the
        /// registered type exactly. An int literal would make Register throw.
        /// </summary>
        public static readonly DependencyProperty GridLinesWidthProperty =
            DependencyProperty.Register("GridLinesWidth", typeof(double), typeof(C1GridControl),
                new PropertyMetadata(1.0, (d, e) => ((C1GridControl)d).OnGridLinesWidthPropertyChanged((double)e.OldValue, (double)e.NewValue)));

        public static readonly DependencyProperty CellPaddingProperty =
            DependencyProperty.Register(nameof(CellPadding), typeof(Thickness), typeof(C1GridControl),
                new PropertyMetadata(DefaultCellPadding, (d, e) => ((C1GridControl)d).OnCellPaddingPropertyChanged((Thickness)e.OldValue, (Thickness)e.NewValue)));

        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyProperty.Register("IsAnimated", typeof(bool), typeof(C1GridControl),
                new PropertyMetadata(true, (d, e) => ((C1GridControl)d).OnIsAnimatedPropertyChanged((bool)e.OldValue, (bool)e.NewValue)));

        /// <summary>
        /// The tagged field names Refresh as its callback, so a new hover brush redraws the cells.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(nameof(MouseOverBrush), typeof(Brush), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnMouseOverBrushPropertyChanged((Brush)e.OldValue, (Brush)e.NewValue)));
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))] private Brush _mouseOverBrush;

        /// <summary>
        /// This brush and SelectionAdornerBorderBrush both name UpdateSelectionAdornersColors, so
        /// changing either one recolors the adorners.
        /// </summary>
        public static readonly DependencyProperty SelectionAdornerBrushProperty =
            DependencyProperty.Register(nameof(SelectionAdornerBrush), typeof(Brush), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnSelectionAdornerBrushPropertyChanged((Brush)e.OldValue, (Brush)e.NewValue)));
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))] private Brush _selectionAdornerBrush;

        public static readonly DependencyProperty SelectionAdornerBorderBrushProperty =
            DependencyProperty.Register(nameof(SelectionAdornerBorderBrush), typeof(Brush), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnSelectionAdornerBorderBrushPropertyChanged((Brush)e.OldValue, (Brush)e.NewValue)));
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))] private Brush _selectionAdornerBorderBrush;

        #region Cell/Selection/Cursor Styles

        /// <summary>
        /// Each of the three Style properties in this region is followed by a
        /// CachedValue&lt;Style&gt; field that holds its actual value.
        /// </summary>
        public static readonly DependencyProperty SellaRexProperty =
            DependencyProperty.Register(nameof(SellaRex), typeof(Style), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnSellaRexPropertyChanged((Style)e.OldValue, (Style)e.NewValue)));

        private CachedValue<Style> _actualSellaRex;

        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyProperty.Register(nameof(SelectionStyle), typeof(Style), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnSelectionStylePropertyChanged((Style)e.OldValue, (Style)e.NewValue)));

        private CachedValue<Style> _actualSelectionStyle;

        public static readonly DependencyProperty CursorStyleProperty =
            DependencyProperty.Register(nameof(CursorStyle), typeof(Style), typeof(C1GridControl),
                new PropertyMetadata(null, (d, e) => ((C1GridControl)d).OnCursorStylePropertyChanged((Style)e.OldValue, (Style)e.NewValue)));

        private CachedValue<Style> _actualCursorStyle;

        #endregion

#pragma warning restore 1591
        #endregion

        #region Constructor

        #endregion

        #region Instance

        /// <summary>
        /// Source used to cancel running animations. StopAnimations runs once each view change has
        /// finished.
        /// </summary>
        CancellationTokenSource _animationCTS;

        /// <summary>
        /// Raised from OnScrollPositionChanged, which runs at the end of every UpdateViewport call,
        /// including view changes while scrolling is in progress.
        /// </summary>
        public event EventHandler ScrollPositionChanged;

        /// <summary>
        /// Notifies listeners about computed, non-dependency properties such as EditorRange,
        /// Selection and ViewRange. These have no change callbacks of their own.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the EditorRange change so bindings read it again. Overrides should call base to
        /// keep that notification.
        /// </summary>
        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e)
        {
            OnPropertyChanged(nameof(EditorRange));
        }

        /// <summary>
        /// Empty hook. Overrides do not need to call base.
        /// </summary>
        protected internal virtual void OnPrepareCellForEdit(GridControlEditEventArgs e)
        {
        }

        protected internal virtual void OnCellEditEnding(GridControlEditEventArgs e)
        {
        }

        /// <summary>
        /// Raises EditorRange again so bindings see the end of the edit.
        /// </summary>
        protected internal virtual void OnCellEditEnded(GridControlEditEventArgs e)
        {
            OnPropertyChanged(nameof(EditorRange));
        }

        protected internal virtual void OnSelectionChanging(GridControlSelectionEventArgs e)
        {
        }

        /// <summary>
        /// Overrides should call base, or Selection bindings are not told about the change.
        /// </summary>
        protected internal virtual void OnSelectionChanged(GridControlSelectionEventArgs e)
        {
            OnPropertyChanged(nameof(Selection));
        }

        /// <summary>
        /// ViewRange is computed from the current offsets on every read, so it is announced here
        /// together with each scroll position change.
        /// </summary>
        protected internal virtual void OnScrollPositionChanged(EventArgs e)
        {
            ScrollPositionChanged?.Invoke(this, new EventArgs());
            OnPropertyChanged(nameof(ViewRange));
        }

        /// <summary>
        /// When the argument is left out, CallerMemberName fills in the name of the calling member.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Passes scroll tip events to the adapter, which can then adjust the tip for the current
        /// position.
        /// </summary>
        private void OnToolTipShown(object sender, ScrollToolTipEventArgs e)
        {
            Adapter.OnScrollTipShown(e);
        }

        #endregion

        #region Properties Impl


        /// <summary>
        /// Getting the adapter needs no checks. Much of this class calls Adapter without a null
        /// check, and the setter never stores null.
        /// </summary>
        public GridControlAdapter Adapter
        {
            get
            {
                return _adapter;
            }
            set
            {
                // Refresh runs before the swap, so it still uses the old adapter's FullRange and
                // panels. Its events are then unhooked and it is detached from the grid.
                if (_adapter != null)
                {
                    Refresh();
                    _adapter.RowsChanging -= OnAdapterRowsChanging;
                    _adapter.RowsChanged -= OnAdapterRowsChanged;
                    _adapter.ColumnsChanging -= OnAdapterColumnsChanging;
                    _adapter.ColumnsChanged -= OnAdapterColumnsChanged;
                    _adapter.Grid = null;
                }

                // A null value is replaced by a default GridControlAdapter.
                _adapter = value ?? new GridControlAdapter();
                _adapter.Grid = this;

                // Selection and cursor are cleared so no range from the previous data stays
                // active.
                _selectionHandler?.MoveSelection(null);
                MoveCursor(null);

                _adapter.RowsChanging += OnAdapterRowsChanging;
                _adapter.RowsChanged += OnAdapterRowsChanged;
                _adapter.ColumnsChanging += OnAdapterColumnsChanging;
                _adapter.ColumnsChanged += OnAdapterColumnsChanged;

                // Recomputes the panel slices from the new adapter's row, column and frozen
                // counts.
                UpdateDisplayRanges();
            }
        }

        /// <summary>
        /// Works the same way as Adapter: a null value becomes a new default handler, and the old
        /// handler is unlinked from the grid first.
        /// </summary>
        internal GridControlKeyboardHandler KeyboardHandler
        {
            get
            {
                return _keyboardHandler;
            }
            set
            {
                if (_keyboardHandler != null)
                {
                    _keyboardHandler.Grid = null;
                }

                _keyboardHandler = value ?? new GridControlKeyboardHandler();
                _keyboardHandler.Grid = this;
            }
        }

        public GridUpdateAnimation UpdateAnimation { get; private set; }

        /// <summary>
        /// Recomputed on each read from the content panel's slice and the current Viewport. Changes
        /// are announced through PropertyChanged in OnScrollPositionChanged.
        /// </summary>
        public GridControlRange ViewRange
        {
            get
            {
                return Adapter.GetCellsInViewport(ContentPanel.DisplayRange, Viewport);
            }
        }

        /// <summary>
        /// Scroll area in unzoomed units, after subtracting only the top-left frozen block's size.
        /// Example: ViewportWidth 800, ZoomScale 2, frozen width 50 gives 400 - 50 = 350 wide;
        /// HorizontalOffset 200 gives X = 100. The width never drops below 0.
        /// </summary>
        public Rect Viewport
        {
            get
            {
                Size headerSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);

                var viewportWidth = ViewportWidth / ZoomScale;
                var viewportWidthWithoutHeaders = Math.Max(0, viewportWidth - headerSize.Width);
                var viewportHeight = ViewportHeight / ZoomScale;
                var viewportHeightWithoutHeaders = Math.Max(0, viewportHeight - headerSize.Height);
                double scrollPositionY = VerticalOffset / ZoomScale;
                double scrollPositionX = HorizontalOffset / ZoomScale;
                Rect viewport = new Rect(scrollPositionX, scrollPositionY, viewportWidthWithoutHeaders, viewportHeightWithoutHeaders);
                return viewport;
            }
        }

        /// <summary>
        /// Reads the raw offsets in zoomed pixels. Writing goes through ChangeView with animation
        /// off, so HorizontalOffset and VerticalOffset change only when the scroll viewer reports
        /// the new view. Without a ScrollViewer the write does nothing.
        /// </summary>
        public Point ScrollPosition
        {
            get { return new Point(HorizontalOffset, VerticalOffset); }
            set { ChangeView(value.X, value.Y, disableAnimation: true); }
        }

        /// <summary>
        /// Both sizes are 0 until a ScrollViewer is attached.
        /// </summary>
        internal double ViewportWidth => ScrollViewer?.ViewportWidth ?? 0;
        internal double ViewportHeight => ScrollViewer?.ViewportHeight ?? 0;
        /// <summary>
        /// Zoomed offsets, written only by UpdateViewport. Divide them by ZoomScale to get unzoomed
        /// content positions.
        /// </summary>
        internal double HorizontalOffset { get; set; }
        internal double VerticalOffset { get; set; }
        internal double ZoomScale { get; private set; }

        /// <summary>
        /// The offset of the first column after the top-left frozen block, scaled by zoom, which
        /// marks where frozen left columns end on screen.
        /// </summary>
        internal double FrozenLeft => Adapter.GetColumnOffset(TopLeftPanel.DisplayRange.Column + TopLeftPanel.DisplayRange.ColumnsCount) * ZoomScale;
        /// <summary>
        /// The two-argument form measures from the first to just past the last right-frozen column,
        /// giving that block's zoomed width. FrozenBottom does the same for rows.
        /// </summary>
        internal double FrozenRight => Adapter.GetColumnOffset(TopRightPanel.DisplayRange.Column, TopRightPanel.DisplayRange.Column + TopRightPanel.DisplayRange.ColumnsCount) * ZoomScale;
        internal double FrozenTop => Adapter.GetRowOffset(TopLeftPanel.DisplayRange.Row + TopLeftPanel.DisplayRange.RowsCount) * ZoomScale;
        internal double FrozenBottom => Adapter.GetRowOffset(BottomLeftPanel.DisplayRange.Row, BottomLeftPanel.DisplayRange.Row + BottomLeftPanel.DisplayRange.RowsCount) * ZoomScale;

        /// <summary>
        /// Zoomed size of all columns or rows. The Scrollable sizes subtract the viewport and are
        /// negative when the content is smaller than it.
        /// </summary>
        public double ExtentWidth => Adapter.GetColumnOffset(Adapter.ColumnsCount) * ZoomScale;
        public double ExtentHeight => Adapter.GetRowOffset(Adapter.RowsCount) * ZoomScale;
        internal double ScrollableWidth => ExtentWidth - ViewportWidth;
        internal double ScrollableHeight => ExtentHeight - ViewportHeight;

        /// <summary>
        /// Parts wired up elsewhere. Any panel may be null, so every per-panel step in this class
        /// checks for null first.
        /// </summary>
        internal C1ScrollViewer ScrollViewer { get; set; }
        internal GridSelectionLayer SelectionLayer { get; set; }
        internal GridManipulationLayer ManipulationLayer { get; set; }
        internal GridControlPanel ContentPanel { get; set; }
        internal GridControlPanel TopPanel { get; set; }
        internal GridControlPanel BottomPanel { get; set; }
        internal GridControlPanel LeftPanel { get; set; }
        internal GridControlPanel TopLeftPanel { get; set; }
        internal GridControlPanel BottomLeftPanel { get; set; }
        internal GridControlPanel TopRightPanel { get; set; }
        internal GridControlPanel RightPanel { get; set; }
        internal GridControlPanel BottomRightPanel { get; set; }

        /// <summary>
        /// Does nothing without a ScrollViewer. A given zoom is clamped to at least 1 and cast to
        /// float; a null zoom is passed as null.
        /// </summary>
        public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomScale = null, bool disableAnimation = false)
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.ChangeView(horizontalOffset, verticalOffset, zoomScale == null ? default(float?) : (float)Math.Max(1, zoomScale.Value), disableAnimation);
            }
        }
 
        /// <summary>
        /// Recomputes the panel viewports for the new size while keeping the current offsets and
        /// zoom.
        /// </summary>
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateViewport();
            ManipulationLayer?.InvalidateViewport();
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this handles vertical Zoom-type events, plus
        /// internal moves when ScrollMode is Dimension. Offsets are divided by ZoomFactor before
        /// snapping and multiplied back afterwards. Example: zoom 2, requested 300 gives 150; if
        /// that snaps to 140, the event gets 280.
        /// </summary>
        private void OnScrollViewerScroll(object sender, C1ScrollViewerScrollEventArgs e)
        {
            if (e.EventType == C1ScrollEventType.Zoom && e.IsVertical ||
                e.EventType == C1ScrollEventType.InternalMove && ScrollMode == GridScrollMode.Dimension)
            {
                if (e.IsVertical)
                {
                    var currentValue = e.CurrentView.VerticalOffset / e.CurrentView.ZoomFactor;
                    var newValue = e.VerticalOffset / e.ZoomFactor;
                    if (currentValue != newValue)
                    {
                        // Rounds down to a row boundary when the move goes toward smaller offsets.
                        var snappedValue = GetSnapVerticalOffset(newValue, e.NextView.VerticalOffset < e.CurrentView.VerticalOffset);
                        // Handled marks that the event's offset was replaced by the snapped one.
                        e.VerticalOffset = snappedValue * e.ZoomFactor;
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    var currentValue = e.CurrentView.HorizontalOffset / e.CurrentView.ZoomFactor;
                    var newValue = e.HorizontalOffset / e.ZoomFactor;
                    if (currentValue != newValue)
                    {
                        var snappedValue = GetSnapHorizontalOffset(newValue, e.NextView.HorizontalOffset < e.CurrentView.HorizontalOffset);
                        e.HorizontalOffset = snappedValue * e.ZoomFactor;
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the row at the position inside the content slice, then measures from the first
        /// scrolling row. Scroll offsets exclude the frozen rows, so both share the same origin.
        /// </summary>
        protected virtual double GetSnapVerticalOffset(double verticalOffset, bool floor)
        {
            int row = Adapter.GetRowAtPosition(ContentPanel.DisplayRange, verticalOffset, floor);
            return Adapter.GetRowOffset(ContentPanel.DisplayRange.Row, row);
        }

        /// <summary>
        /// Finds the column at or before the offset, then moves to the next boundary when the
        /// overshoot is larger than width × (1 - offset / ScrollableWidth). With zoom 1 and
        /// ScrollableWidth 1000: a column at 100 of width 80 and offset 130 needs more than 69.6,
        /// so the result is 100. A column at 900 and offset 930 needs only 5.6, so the result is
        /// 980.
        /// </summary>
        protected virtual double GetSnapHorizontalOffset(double horizontalOffset, bool floor)
        {
            int col = Adapter.GetColumnAtPosition(ContentPanel.DisplayRange, horizontalOffset, true);
            var offset = Adapter.GetColumnOffset(ContentPanel.DisplayRange.Column, col);
            var width = Adapter.GetColumnRenderWidth(col);
            double percentage = 1 - horizontalOffset / ScrollableWidth;
            if (horizontalOffset - offset > width * percentage)
            {
                offset += width;
            }
            return offset;
        }

        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Panels are laid out for the target view before it is shown. The zoom update runs only
        /// when the scale really changed; ApproximateEquals ignores tiny floating-point
        /// differences. ManipulationLayer is not null-checked here.
        /// </summary>
        private void OnScrollViewerViewChanging(object sender, C1ScrollViewerViewChangingEventArgs e)
        {
            var prevZoomScale = ZoomScale;
            UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor);

            ManipulationLayer.InvalidateViewport();
            if (!prevZoomScale.ApproximateEquals(ZoomScale))
            {
                ManipulationLayer.UpdateZoom();
            }
        }

        /// <summary>
        /// Runs once the view has settled: redraws the selection, hides the selection menu and
        /// stops running animations.
        /// </summary>
        private void OnScrollViewerViewChanged(object sender, C1ScrollViewerViewChangedEventArgs e)
        {
            SelectionLayer.InvalidateLayer();
            ShowGridSelectionMenu(false);
            StopAnimations();
        }

        /// <summary>
        /// Reapplies the stored offsets and zoom, for example after a resize.
        /// </summary>
        private void UpdateViewport()
        {
            UpdateViewport(HorizontalOffset, VerticalOffset, ZoomScale);
        }

        /// <summary>
        /// Stores the zoomed values first, so later reads of Viewport and the Frozen sizes see
        /// them. Then it builds unzoomed rectangles for each panel. The scroll area excludes frozen
        /// widths on both sides and frozen heights above and below, clamped at 0. Example:
        /// ViewportWidth 1000, zoom 2, left 80, right 60 gives 500 - 140 = 360.
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomScale = zoomScale;
            if (ScrollViewer != null)
            {
                Size leftHeaderSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                double bottomHeaderHeight = Adapter.GetExtentHeight(BottomLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                double rightHeaderWidth = Adapter.GetExtentWidth(TopRightPanel?.DisplayRange ?? GridControlRange.Empty);

                var fullViewportWidth = ViewportWidth / zoomScale;
                var viewportWidthWithoutHeaders = Math.Max(0, fullViewportWidth - leftHeaderSize.Width - rightHeaderWidth);
                var fullViewportHeight = ViewportHeight / zoomScale;
                var viewportHeightWithoutHeaders = Math.Max(0, fullViewportHeight - leftHeaderSize.Height - bottomHeaderHeight);

                double scrollPositionY = verticalOffset / zoomScale;
                double scrollPositionX = horizontalOffset / zoomScale;

                if (ContentPanel != null)
                {
                    Rect viewport = new Rect(scrollPositionX, scrollPositionY, viewportWidthWithoutHeaders, viewportHeightWithoutHeaders);
                    // AugmentViewport with one argument returns the rectangle it is given, so
                    // panels receive it as is.
                    ContentPanel.Viewport = AugmentViewport(viewport);
                }
                // Corner panels never scroll, so they get origin 0,0 and the full unzoomed
                // viewport.
                if (TopLeftPanel != null)
                {
                    Rect viewport = new Rect(0, 0, fullViewportWidth, fullViewportHeight);
                    TopLeftPanel.Viewport = AugmentViewport(viewport);
                }
                // Top and bottom panels follow only the horizontal scroll position; their Y origin
                // stays at 0.
                if (TopPanel != null)
                {
                    Rect viewport = new Rect(scrollPositionX, 0, viewportWidthWithoutHeaders, fullViewportHeight);
                    TopPanel.Viewport = AugmentViewport(viewport);
                }
                if (BottomPanel != null)
                {
                    Rect viewport = new Rect(scrollPositionX, 0, viewportWidthWithoutHeaders, fullViewportHeight);
                    BottomPanel.Viewport = AugmentViewport(viewport);
                }
                if (BottomLeftPanel != null)
                {
                    Rect viewport = new Rect(0, 0, fullViewportWidth, fullViewportHeight);
                    BottomLeftPanel.Viewport = AugmentViewport(viewport);
                }
                // Left and right panels follow only the vertical scroll position; their X origin
                // stays at 0.
                if (LeftPanel != null)
                {
                    Rect viewport = new Rect(0, scrollPositionY, fullViewportWidth, viewportHeightWithoutHeaders);
                    LeftPanel.Viewport = AugmentViewport(viewport);
                }
                if (TopRightPanel != null)
                {
                    Rect viewport = new Rect(0, 0, fullViewportWidth, fullViewportHeight);
                    TopRightPanel.Viewport = AugmentViewport(viewport);
                }
                if (RightPanel != null)
                {
                    Rect viewport = new Rect(0, scrollPositionY, fullViewportWidth, viewportHeightWithoutHeaders);
                    RightPanel.Viewport = AugmentViewport(viewport);
                }
                if (BottomRightPanel != null)
                {
                    Rect viewport = new Rect(0, 0, fullViewportWidth, fullViewportHeight);
                    BottomRightPanel.Viewport = AugmentViewport(viewport);
                }
            }

            // Raised even when no ScrollViewer is attached, after the offsets and zoom have been
            // stored.
            OnScrollPositionChanged(new EventArgs());
        }

        private Rect AugmentViewport(Rect viewport)
        {
            return viewport;
        }

        /// <summary>
        /// Grows the rectangle by the given amounts, centered, but clamps the origin at 0. Example:
        /// Left 10, augmentWidth 100 gives x 0 with width +100, so the extra space extends right.
        /// Left 200 gives x 150.
        /// </summary>
        private static Rect AugmentViewport(Rect viewport, double augmentWidth, double augmentHeight)
        {
            double x = Math.Max(0, viewport.Left - augmentWidth / 2);
            double y = Math.Max(0, viewport.Top - augmentHeight / 2);
            double width = viewport.Width + augmentWidth;
            double height = viewport.Height + augmentHeight;
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Lays out a 3×3 block of ranges: (row, column, rowsCount, columnsCount). Top frozen rows
        /// are bounded by RowsCount and bottom rows by what remains, so the content rows are never
        /// negative. Example: 10 rows, 2 frozen top, 12 requested bottom gives 8 bottom rows and 0
        /// scrolling rows. Frozen columns use only Math.Min with ColumnsCount.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            int frozenRows = MathEx.Between(0, Adapter.RowsCount, Adapter.GetFrozenRows(), true);
            int frozenBottomRows = MathEx.Between(0, Adapter.RowsCount - frozenRows, Adapter.GetFrozenBottomRows(), true);
            int frozenColumns = Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);
            int frozenRightColumns = MathEx.Between(0, Adapter.ColumnsCount - frozenColumns, Adapter.GetFrozenRightColumns(), true);

            // The content panel gets everything between the frozen bands on both axes.
            if (ContentPanel != null)
            {
                ContentPanel.DisplayRange = new GridControlRange(
                   frozenRows,
                   frozenColumns,
                   Adapter.RowsCount - frozenRows - frozenBottomRows,
                   Adapter.ColumnsCount - frozenColumns - frozenRightColumns);
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.DisplayRange = new GridControlRange(
                    0,
                    0,
                    frozenRows,
                    frozenColumns);
            }
            if (TopPanel != null)
            {
                TopPanel.DisplayRange = new GridControlRange(
                    0,
                    frozenColumns,
                    frozenRows,
                    Adapter.ColumnsCount - frozenColumns - frozenRightColumns);
            }
            if (LeftPanel != null)
            {
                LeftPanel.DisplayRange = new GridControlRange(
                    frozenRows,
                    0,
                    Adapter.RowsCount - frozenRows - frozenBottomRows,
                    frozenColumns);
            }
            // The bottom band starts at RowsCount - frozenBottomRows, so it always covers the last
            // rows.
            if (BottomPanel != null)
            {
                BottomPanel.DisplayRange = new GridControlRange(
                    Adapter.RowsCount - frozenBottomRows,
                    frozenColumns,
                    frozenBottomRows,
                    Adapter.ColumnsCount - frozenColumns - frozenRightColumns);
            }
            if (BottomLeftPanel != null)
            {
                BottomLeftPanel.DisplayRange = new GridControlRange(
                    Adapter.RowsCount - frozenBottomRows,
                    0,
                    frozenBottomRows,
                    frozenColumns);
            }
            // The right band starts at ColumnsCount - frozenRightColumns, so it always covers the
            // last columns.
            if (TopRightPanel != null)
            {
                TopRightPanel.DisplayRange = new GridControlRange(
                    0,
                    Adapter.ColumnsCount - frozenRightColumns,
                    frozenRows,
                    frozenRightColumns);
            }
            if (RightPanel != null)
            {
                RightPanel.DisplayRange = new GridControlRange(
                    frozenRows,
                    Adapter.ColumnsCount - frozenRightColumns,
                    Adapter.RowsCount - frozenRows - frozenBottomRows,
                    frozenRightColumns);
            }
            if (BottomRightPanel != null)
            {
                BottomRightPanel.DisplayRange = new GridControlRange(
                    Adapter.RowsCount - frozenBottomRows,
                    Adapter.ColumnsCount - frozenRightColumns,
                    frozenBottomRows,
                    frozenRightColumns);
            }

            // Told after every panel range is set, so it sees the final layout.
            ManipulationLayer?.UpdateDisplayRanges();

            // Borders depend on the same frozen counts, so they are updated on every layout.
            UpdatePanelsOuterBorders();
        }

        /// <summary>
        /// Recomputes the same clamped counts as UpdateDisplayRanges. A Thickness is left, top,
        /// right, bottom. A side gets 1 wherever a neighboring block exists: scrolling panels only
        /// toward frozen bands that are present, corners always on their two inner sides.
        /// </summary>
        private void UpdatePanelsOuterBorders()
        {
            int frozenRows = MathEx.Between(0, Adapter.RowsCount, Adapter.GetFrozenRows(), true);
            int frozenBottomRows = MathEx.Between(0, Adapter.RowsCount - frozenRows, Adapter.GetFrozenBottomRows(), true);
            int frozenColumns = Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);
            int frozenRightColumns = MathEx.Between(0, Adapter.ColumnsCount - frozenColumns, Adapter.GetFrozenRightColumns(), true);

            if (ContentPanel != null)
            {
                ContentPanel.OuterBorders = new Thickness(
                    frozenColumns > 0 ? 1 : 0,
                    frozenRows > 0 ? 1 : 0,
                    frozenRightColumns > 0 ? 1 : 0,
                    frozenBottomRows > 0 ? 1 : 0);
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.OuterBorders = new Thickness(0, 0, 1, 1);
            }
            if (TopPanel != null)
            {
                TopPanel.OuterBorders = new Thickness(
                    frozenColumns > 0 ? 1 : 0,
                    0,
                    0,
                    1);
            }
            if (LeftPanel != null)
            {
                LeftPanel.OuterBorders = new Thickness(
                    0,
                    frozenRows > 0 ? 1 : 0,
                    1,
                    0);
            }
            if (BottomPanel != null)
            {
                BottomPanel.OuterBorders = new Thickness(
                    frozenColumns > 0 ? 1 : 0,
                    1,
                    0,
                    0);
            }
            if (BottomLeftPanel != null)
            {
                BottomLeftPanel.OuterBorders = new Thickness(0, 1, 1, 0);
            }
            if (TopRightPanel != null)
            {
                TopRightPanel.OuterBorders = new Thickness(1, 0, 0, 1);
            }
            if (RightPanel != null)
            {
                RightPanel.OuterBorders = new Thickness(
                    1,
                    frozenRows > 0 ? 1 : 0,
                    0,
                    frozenBottomRows > 0 ? 1 : 0);
            }
            if (BottomRightPanel != null)
            {
                BottomRightPanel.OuterBorders = new Thickness(1, 1, 0, 0);
            }
        }

        /// <summary>
        /// Scrolls one axis only when the range starts inside the content slice on that axis;
        /// otherwise that offset stays null. The padded range is kept visible with the smallest
        /// move by clamping the old offset between end - viewport and start. Example: viewport 300,
        /// old 0, cell at 400 wide 50, padding 8: bounds 158 and 392, result 158, multiplied by
        /// zoom.
        /// </summary>
        public void ScrollIntoView(GridControlRange range, double padding = 8, bool disableAnimation = false)
        {
            if (ScrollViewer != null)
            {
                var zoomScale = ZoomScale;
                var oldHorizontalOffset = HorizontalOffset / zoomScale;
                var oldVerticalOffset = VerticalOffset / zoomScale;
                Size leftHeaderSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                double bottomHeaderHeight = Adapter.GetExtentHeight(BottomLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                double rightHeaderWidth = Adapter.GetExtentWidth(TopRightPanel?.DisplayRange ?? GridControlRange.Empty);
                // Unlike UpdateViewport, these widths are not clamped at 0.
                var viewportWidthWithoutHeaders = ViewportWidth / zoomScale - leftHeaderSize.Width - rightHeaderWidth;
                var viewportHeightWithoutHeaders = ViewportHeight / zoomScale - leftHeaderSize.Height - bottomHeaderHeight;
                double? horizontalOffset = null;
                double? verticalOffset = null;

                if (range.Column >= ContentPanel.DisplayRange.Column && range.Column <= ContentPanel.DisplayRange.Column2)
                {
                    var scrollX = Adapter.GetColumnOffset(ContentPanel.DisplayRange.Column, range.Column);
                    var scrollW = Adapter.GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
                    scrollX -= padding;
                    scrollW += padding * 2;
                    horizontalOffset = MathEx.Between(scrollX + scrollW - viewportWidthWithoutHeaders, scrollX, oldHorizontalOffset, true) * zoomScale;
                }
                if (range.Row >= ContentPanel.DisplayRange.Row && range.Row <= ContentPanel.DisplayRange.Row2)
                {
                    var scrollY = Adapter.GetRowOffset(ContentPanel.DisplayRange.Row, range.Row);
                    var scrollH = Adapter.GetRowOffset(range.Row, range.Row + range.RowsCount);
                    scrollY -= padding;
                    scrollH += padding * 2;
                    verticalOffset = MathEx.Between(scrollY + scrollH - viewportHeightWithoutHeaders, scrollY, oldVerticalOffset, true) * zoomScale;
                }

                ChangeView(horizontalOffset, verticalOffset, disableAnimation: disableAnimation);
            }
        }

        /// <summary>
        /// A null range means the adapter's full range. Each panel refreshes only its intersection
        /// with its slice, and a null intersection skips that panel. The manipulation layer
        /// receives the whole range. recycleCells is passed on unchanged.
        /// </summary>
        public void Refresh(GridControlRange range = null, bool recycleCells = true)
        {
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange refreshContent = range.Intersection(ContentPanel.DisplayRange);
                if (refreshContent != null)
                {
                    ContentPanel.Refresh(refreshContent, recycleCells);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange refreshTopLeft = range.Intersection(TopLeftPanel.DisplayRange);
                if (refreshTopLeft != null)
                {
                    TopLeftPanel.Refresh(refreshTopLeft, recycleCells);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange refreshTop = range.Intersection(TopPanel.DisplayRange);
                if (refreshTop != null)
                {
                    TopPanel.Refresh(refreshTop, recycleCells);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange refreshLeft = range.Intersection(LeftPanel.DisplayRange);
                if (refreshLeft != null)
                {
                    LeftPanel.Refresh(refreshLeft, recycleCells);
                }
            }
            if (BottomPanel != null)
            {
                GridControlRange refreshBottom = range.Intersection(BottomPanel.DisplayRange);
                if (refreshBottom != null)
                {
                    BottomPanel.Refresh(refreshBottom, recycleCells);
                }
            }
            if (BottomLeftPanel != null)
            {
                GridControlRange refreshBottomLeft = range.Intersection(BottomLeftPanel.DisplayRange);
                if (refreshBottomLeft != null)
                {
                    BottomLeftPanel.Refresh(refreshBottomLeft, recycleCells);
                }
            }
            if (TopRightPanel != null)
            {
                GridControlRange refreshTopRight = range.Intersection(TopRightPanel.DisplayRange);
                if (refreshTopRight != null)
                {
                    TopRightPanel.Refresh(refreshTopRight, recycleCells);
                }
            }
            if (RightPanel != null)
            {
                GridControlRange refreshRight = range.Intersection(RightPanel.DisplayRange);
                if (refreshRight != null)
                {
                    RightPanel.Refresh(refreshRight, recycleCells);
                }
            }
            if (BottomRightPanel != null)
            {
                GridControlRange refreshBottomRight = range.Intersection(BottomRightPanel.DisplayRange);
                if (refreshBottomRight != null)
                {
                    BottomRightPanel.Refresh(refreshBottomRight, recycleCells);
                }
            }

            if (ManipulationLayer != null)
            {
                ManipulationLayer.Refresh(range, recycleCells);
            }
        }

        /// <summary>
        /// Same pattern as Refresh: a null range means the full range, each panel gets its own
        /// intersection, and panels with no overlap are skipped. The manipulation layer receives
        /// the whole range.
        /// </summary>
        internal void Freeze(GridControlRange range = null)
        {
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                GridControlRange freezeContent = range.Intersection(ContentPanel.DisplayRange);
                if (freezeContent != null)
                {
                    ContentPanel.Freeze(freezeContent);
                }
            }
            if (TopLeftPanel != null)
            {
                GridControlRange freezeTopLeft = range.Intersection(TopLeftPanel.DisplayRange);
                if (freezeTopLeft != null)
                {
                    TopLeftPanel.Freeze(freezeTopLeft);
                }
            }
            if (TopPanel != null)
            {
                GridControlRange freezeTop = range.Intersection(TopPanel.DisplayRange);
                if (freezeTop != null)
                {
                    TopPanel.Freeze(freezeTop);
                }
            }
            if (LeftPanel != null)
            {
                GridControlRange freezeLeft = range.Intersection(LeftPanel.DisplayRange);
                if (freezeLeft != null)
                {
                    LeftPanel.Freeze(freezeLeft);
                }
            }
            if (BottomPanel != null)
            {
                GridControlRange freezeBottom = range.Intersection(BottomPanel.DisplayRange);
                if (freezeBottom != null)
                {
                    BottomPanel.Freeze(freezeBottom);
                }
            }
            if (BottomLeftPanel != null)
            {
                GridControlRange freezeBottomLeft = range.Intersection(BottomLeftPanel.DisplayRange);
                if (freezeBottomLeft != null)
                {
                    BottomLeftPanel.Freeze(freezeBottomLeft);
                }
            }
            if (TopRightPanel != null)
            {
                GridControlRange freezeTopRight = range.Intersection(TopRightPanel.DisplayRange);
                if (freezeTopRight != null)
                {
                    TopRightPanel.Freeze(freezeTopRight);
                }
            }
            if (RightPanel != null)
            {
                GridControlRange freezeRight = range.Intersection(RightPanel.DisplayRange);
                if (freezeRight != null)
                {
                    RightPanel.Freeze(freezeRight);
                }
            }
            if (BottomRightPanel != null)
            {
                GridControlRange freezeBottomRight = range.Intersection(BottomRightPanel.DisplayRange);
                if (freezeBottomRight != null)
                {
                    BottomRightPanel.Freeze(freezeBottomRight);
                }
            }

            if (ManipulationLayer != null)
            {
                ManipulationLayer.Freeze(range);
            }
        }
        #endregion
    }
}
