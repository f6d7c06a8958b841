/*
 * A control placed in a Grid that resizes the two neighbouring rows or columns when dragged with a
 * pointer or moved with the arrow keys. In direct mode, a press captures the pointer and
 * InitializeData snapshots the two definitions into _resizeData. Each later move goes through
 * ContinueDragging and MoveSplitter, which clamps the delta with GetDeltaConstraints and writes it
 * with SetLengths, and release clears the state and raises DraggingCompleted. In preview mode, the
 * first move opens a popup over a copy of the grid, where an invisible nested splitter does the
 * direct drag. Its completion copies the copied lengths back to the real grid. A non-null
 * _resizeData marks a resize in progress, and FinishDragging resets it together with _dragPointer
 * and any preview.
 */
using System;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
    /// <summary>
    /// Represents an area of the user interface that can be resized by dragging a <see cref="C1GridSplitter"/> with the mouse.
    /// </summary>
    [TemplateVisualState(GroupName = FocusStatesGroupName, Name = FocusedStateName)]
    [TemplateVisualState(GroupName = FocusStatesGroupName, Name = UnfocusedStateName)]
    [TemplatePart(Name = HorizontalElementName, Type = typeof(FrameworkElement))]
    [StyleTypedProperty(Property = "PreviewStyle", StyleTargetType = typeof(Control))]
    [TemplatePart(Name = VerticalElementName, Type = typeof(FrameworkElement))]
    public class C1GridSplitter : Control
    {
        /// <summary>
        /// An event fired when the drag completes.
        /// </summary>
        public event EventHandler DraggingCompleted;

        #region ** ResizeBehavior

        /// <summary>
        /// Gets or sets the resize behavior for a C1GridSplitter, supporting the ability to
        /// easily resize the first adjacent element, the second, or split the extra space between them <see cref="GridResizeBehavior"/>.
        /// </summary>
        public GridResizeBehavior ResizeBehavior
        {
            get { return (GridResizeBehavior)GetValue(ResizeBehaviorProperty); }
            set { SetValue(ResizeBehaviorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ResizeBehavior"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ResizeBehaviorProperty =
            DependencyProperty.Register("ResizeBehavior",
            typeof(GridResizeBehavior),
            typeof(C1GridSplitter),
            new PropertyMetadata(GridResizeBehavior.BasedOnAlignment));

        /// <summary>
        /// Gets or sets the ResizeDirection of a C1GridSplitter <see cref="GridResizeDirection"/>.
        /// </summary>
        public GridResizeDirection ResizeDirection
        {
            get { return (GridResizeDirection)GetValue(ResizeDirectionProperty); }
            set { SetValue(ResizeDirectionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ResizeDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ResizeDirectionProperty =
            DependencyProperty.Register("ResizeDirection",
            typeof(GridResizeDirection),
            typeof(C1GridSplitter),
            new PropertyMetadata(GridResizeDirection.Auto, OnResizeDirectionChanged));
 
        /// <summary>
        /// Static change callback that forwards to the instance virtual. The new value is read back
        /// from the property rather than from e.NewValue.
        /// </summary>
        private static void OnResizeDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (C1GridSplitter)d;
            var oldResizeDirection = (GridResizeDirection)e.OldValue;
            var newResizeDirection = behavior.ResizeDirection;
            behavior.OnResizeDirectionChanged(oldResizeDirection, newResizeDirection);
        }
 
        /// <summary>
        /// Called when the <see cref="ResizeDirection"/> property changes.
        /// </summary>
        /// <param name="oldResizeDirection">Old value.</param>
        /// <param name="newResizeDirection">New value.</param>
        protected virtual void OnResizeDirectionChanged(GridResizeDirection oldResizeDirection, GridResizeDirection newResizeDirection)
        {
            // The cursor and the visibility of the template parts both depend on the effective
            // direction, so both are refreshed whenever the direction changes.
            SetResizeCursor();
            UpdateOrientation();
        }
 
        /// <summary>
        /// Gets or sets the amount of distance by which the splitter is moved when it has the focus <see cref="Double"/>.
        /// </summary>
        public double KeyboardIncrement
        {
            get { return (double)GetValue(KeyboardIncrementProperty); }
            set { SetValue(KeyboardIncrementProperty, value); }
        }
 
        /// <summary>
        /// Identifies the <see cref="KeyboardIncrement"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyboardIncrementProperty =
            DependencyProperty.Register("KeyboardIncrement",
            typeof(double),
            typeof(C1GridSplitter),
            new PropertyMetadata(DefaultKeyboardIncrement));

        #endregion

        #region ** ShowsPreview

        /// <summary>
        /// Gets or sets a value indicating whether the C1GridSplitter control displays a preview of the
        /// grid length as it changes while the user drags the splitter <see cref="Boolean"/>.
        /// </summary>
        public bool ShowsPreview
        {
            get { return (bool)GetValue(ShowsPreviewProperty); }
            set { SetValue(ShowsPreviewProperty, value); }
        }
 
        /// <summary>
        /// Identifies the <see cref="ShowsPreview"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowsPreviewProperty =
            DependencyProperty.Register("ShowsPreview",
            typeof(bool),
            typeof(C1GridSplitter),
            new PropertyMetadata(false));

        #endregion // ShowsPreview

        #region ** PreviewStyle

        /// <summary>
        /// Gets or sets the style for the <see cref="GridSplitterPreviewControl"/>.
        /// </summary>
        public Style PreviewStyle
        {
            get { return (Style)GetValue(PreviewStyleProperty); }
            set { SetValue(PreviewStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PreviewStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PreviewStyleProperty =
            DependencyProperty.Register("PreviewStyle",
            typeof(Style),
            typeof(C1GridSplitter),
            new PropertyMetadata(null));

        #endregion // PreviewStyle

        #region Template Parts

        /// <summary>
        /// Template part made visible for row resizing and collapsed for column resizing by
        /// UpdateOrientation.
        /// </summary>
        internal const string HorizontalElementName = "HorizontalTemplate";
        internal FrameworkElement _elementHorizontal;

        /// <summary>
        /// Template part made visible for column resizing and collapsed for row resizing.
        /// </summary>
        internal const string VerticalElementName = "VerticalTemplate";
        internal FrameworkElement _elementVertical;
        #endregion // Template Parts

        #region VisualStates

        private const string FocusStatesGroupName = "FocusStates";

        private const string FocusedStateName = "Focused";
        private const string UnfocusedStateName = "Unfocused";

        #endregion // VisualStates

        /// <summary>
        /// Pixels moved per arrow key press unless KeyboardIncrement is set.
        /// </summary>
        private const double DefaultKeyboardIncrement = 10.0;

        /// <summary>
        /// Pointer position, relative to _parentGrid, of the last move that was actually applied;
        /// ContinueDragging computes each delta from it.
        /// </summary>
        private Point _lastPosition;
        /// <summary>
        /// Grid whose definitions are resized. For the hidden preview splitter this is the preview
        /// grid, assigned in StartPreviewDragging rather than found through Parent.
        /// </summary>
        private Grid _parentGrid;
        /// <summary>
        /// Grid added to the real grid, spanning all of its rows and columns, that hosts the
        /// preview popup; removing it from the real grid ends the preview.
        /// </summary>
        private Grid _previewPopupHostGrid;
        private Popup _previewPopup;
        private Grid _previewGrid;
        /// <summary>
        /// Invisible splitter inside the preview grid that performs the actual drag while the
        /// preview is shown.
        /// </summary>
        private C1GridSplitter _previewGridSplitter;
        private GridSplitterPreviewControl _previewControl;
        /// <summary>
        /// Id of the pointer that owns the current drag, or null when none; moves and releases from
        /// other pointers are ignored.
        /// </summary>
        private uint? _dragPointer;

        /// <summary>
        /// Snapshot of the definitions being resized. It is non-null only during a pointer drag or
        /// for the duration of a single keyboard move.
        /// </summary>
        private ResizeData _resizeData;
        /// <summary>
        /// Set only on the hidden splitter created by StartPreviewDragging, so that capture loss
        /// and cancellation reach the visible splitter that owns the preview.
        /// </summary>
        private C1GridSplitter _parentSplitter;     // used for nested splitters in preview mode.

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as-cast leaves the field null when the template lacks the part;
            // UpdateOrientation checks for null before using either part.
            _elementHorizontal = GetTemplateChild(HorizontalElementName) as FrameworkElement;
            _elementVertical = GetTemplateChild(VerticalElementName) as FrameworkElement;

            UpdateOrientation();
            UpdateVisualState();
        }

        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            SetResizeCursor();
            UpdateVisualState();
        }

        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            // Clears any leftover drag or preview before a new press is handled.
            FinishDragging();

            // GetGrid throws InvalidOperationException when the parent is not a Grid, so pressing
            // a splitter hosted elsewhere raises that exception.
            _parentGrid = GetGrid();
            _lastPosition = e.GetCurrentPoint(_parentGrid).Position;
            // In preview mode the press only records the position; the preview drag starts on the
            // first move with contact, in OnPointerMoved.
            if (!ShowsPreview)
            {
                StartDirectDragging(e);
                e.Handled = true;
            }

            base.OnPointerPressed(e);
        }

        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            if (e.Pointer.IsInContact)
            {
                // In preview mode this splitter's own _resizeData is never set, because the hidden
                // splitter created by StartPreviewDragging captures the pointer and does the
                // resizing.
                if (_resizeData == null && ShowsPreview)
                {
                    StartPreviewDragging(e);
                    e.Handled = true;
                }
                else if (_resizeData != null && _dragPointer == e.Pointer.PointerId)
                {
                    var position = e.GetCurrentPoint(_parentGrid).Position;
                    // Moves of 2 or less, as measured by Extensions.Distance, are ignored without
                    // updating _lastPosition. Small steps therefore add up until they pass the
                    // threshold and are then applied as one delta.
                    if (Extensions.Distance(_lastPosition, position) > 2)
                    {
                        ContinueDragging(position);
                        // Updated only after a move is applied, so the next delta is measured from
                        // the last applied position.
                        _lastPosition = position;
                    }

                    e.Handled = true;
                }
            }

            base.OnPointerMoved(e);
        }

        protected override void OnPointerCaptureLost(PointerRoutedEventArgs e)
        {
            // Only the hidden preview splitter reacts here. Losing capture during its drag commits
            // the preview through the owner's completion handler, just as a release would.
            if (_parentSplitter != null && _resizeData != null && _dragPointer == e.Pointer.PointerId)
            {
                _parentSplitter.PreviewGridSplitter_DraggingCompleted(this, null);
            }

            base.OnPointerCaptureLost(e);
        }

        protected override void OnManipulationStarting(ManipulationStartingRoutedEventArgs e)
        {
            // prevent platform from interpreting drag/flick as ScrollViewer.Scrolled event.
            e.Handled = true;
            base.OnManipulationStarting(e);
        }

        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            // On the hidden preview splitter, the DraggingCompleted raised here is handled by the
            // visible splitter, which copies the preview lengths to the real grid.
            if (_resizeData != null && _dragPointer == e.Pointer.PointerId)
            {
                // _resizeData is cleared before the capture is released. A PointerCaptureLost
                // caused by the release then sees no active drag and does not run completion a
                // second time.
                FinishDragging();
                ReleasePointerCapture(e.Pointer);
                if (DraggingCompleted != null)
                    DraggingCompleted(this, EventArgs.Empty);
            }

            base.OnPointerReleased(e);
        }

        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                case VirtualKey.Left:
                    // Left and Right pass through FlipForRTL, so with a right-to-left
                    // FlowDirection Left moves the splitter by +KeyboardIncrement. The key is
                    // marked handled only when a move was performed. A row splitter also reports
                    // Left and Right as handled, because MoveSplitter simply uses the zero
                    // vertical component.
                    e.Handled = KeyboardMoveSplitter(FlipForRTL(-KeyboardIncrement), 0);
                    break;
                case VirtualKey.Up:
                    e.Handled = KeyboardMoveSplitter(0, -KeyboardIncrement);
                    break;
                case VirtualKey.Right:
                    e.Handled = KeyboardMoveSplitter(FlipForRTL(KeyboardIncrement), 0);
                    break;
                case VirtualKey.Down:
                    e.Handled = KeyboardMoveSplitter(0, KeyboardIncrement);
                    break;
                case VirtualKey.Escape:
                    // Escape cancels only during an active drag; otherwise it is neither handled
                    // nor passed to the base class.
                    if (_resizeData != null)
                    {
                        CancelDragging();
                        e.Handled = true;
                    }
                    break;

                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// Performs one complete resize outside a pointer drag. It refuses while a drag holds
        /// _resizeData and returns false when there is no Grid parent or the definitions cannot be
        /// set up. Unlike GetGrid, it does not throw for a non-Grid parent.
        /// </summary>
        internal bool InitializeAndMoveSplitter(double horizontalChange, double verticalChange)
        {
            if (_resizeData != null)
                return false;

            if (_parentGrid == null)
                _parentGrid = Parent as Grid;

            InitializeData();
            if (_resizeData == null)
                return false;

            MoveSplitter(horizontalChange, verticalChange);
            // Cleared right after the move so that a keyboard step never leaves the splitter in
            // the dragging state.
            _resizeData = null;
            return true;
        }

        private bool KeyboardMoveSplitter(double horizontalChange, double verticalChange)
        {
            // A disabled splitter ignores arrow keys and returns false, so the key event is left
            // unhandled.
            return IsEnabled && InitializeAndMoveSplitter(horizontalChange, verticalChange);
        }

        private void MoveSplitter(double horizontalChange, double verticalChange)
        {
            // Only the component along the resize direction is used; the other is discarded.
            var change = _resizeData.ResizeDirection == GridResizeDirection.Columns ? horizontalChange : verticalChange;
            var definition1 = _resizeData.Definition1;
            var definition2 = _resizeData.Definition2;

            if (definition1 != null && definition2 != null)
            {
                // Get the current actual length of each definition
                var definition1Pixels = GetActualLength(definition1);
                var definition2Pixels = GetActualLength(definition2);

                // See if the user is trying to resize when something with a Split 
                // behavior is already at its actual size.  The only way to test this is
                // to see if its pixel total is the same as the previous pixel total.
                if (_resizeData.SplitBehavior == SplitBehavior.Split
                    && !DoubleUtil.AreClose(
                        definition1Pixels + definition2Pixels,
                        _resizeData.OriginalDefinition1ActualLength + _resizeData.OriginalDefinition2ActualLength))
                {
                    // In Split mode, a changed total means the layout moved under the drag.
                    // Cancelling restores the original lengths in direct mode and discards the
                    // preview in preview mode.
                    CancelDragging();
                    return;
                }

                var deltaConstraints = GetDeltaConstraints();
                var minChange = deltaConstraints[0];
                var maxChange = deltaConstraints[1];

                // Clamps the delta to the allowed range, for example a change of 100 with a range
                // of [-40, 60] becomes 60.
                change = Math.Min(Math.Max(change, minChange), maxChange);

                // Handle all the splitter behavior cases.
                var pixels1 = definition1Pixels + change;
                // One definition grows by exactly what the other loses, so their sum is unchanged.
                var pixels2 = definition2Pixels - change;

                // Now set the lengths.
                SetLengths(pixels1, pixels2);
            }
        }

        /// <summary>
        /// Sets the actual lengths of each of the two definitions to a specified value.
        /// </summary>
        /// <remarks>
        /// We use this because definitions can end up with different pixel lengths than 
        /// the ones we set (Example: a pixel definition with a 10 pixel setting will be 
        /// measured at 10 pixels long, but may actually appear to be 13 pixels long).
        /// </remarks>
        private void SetLengths(double definition1Pixels, double definition2Pixels)
        {
            // Split mode writes every star definition as a star weight equal to its pixel size,
            // which reproduces the current layout exactly. For example, 1* and 3* columns at 100
            // and 300 pixels moved by +50 become 150* and 250*, and any other star column keeps
            // its pixel count as its weight.
            if (_resizeData.SplitBehavior == SplitBehavior.Split)
            {
                // Preset the lengths of the two resized definitions and of all
                // other star definitions to star values proportional to their
                // actual lengths obtained during measure.
                var definitions = _resizeData.ResizeDirection == GridResizeDirection.Columns
                    ? (System.Collections.IEnumerable)_resizeData.Grid.ColumnDefinitions
                    : _resizeData.Grid.RowDefinitions;

                // Position within the definitions collection, compared against the stored indices
                // of the two resized definitions.
                var index = 0;

                foreach (DependencyObject definitionBase in definitions)
                {
                    var definition = new DefinitionAbstraction(definitionBase);
                    if (index == _resizeData.Definition1Index)
                    {
                        SetDefinitionLength(definition, new GridLength(definition1Pixels, GridUnitType.Star));
                    }
                    else if (index == _resizeData.Definition2Index)
                    {
                        SetDefinitionLength(definition, new GridLength(definition2Pixels, GridUnitType.Star));
                    }
                    else if (IsStar(definition))
                    {
                        // Non-star definitions, pixel or Auto, are left untouched.
                        SetDefinitionLength(definition, new GridLength(GetActualLength(definition), GridUnitType.Star));
                    }

                    ++index;
                }
            }
            else if (_resizeData.SplitBehavior == SplitBehavior.ResizeDefinition1)
            {
                // Only the first definition is given an absolute pixel length; the second keeps
                // its own setting and takes whatever space the grid leaves it.
                SetDefinitionLength(_resizeData.Definition1, new GridLength(definition1Pixels));
            }
            else
            {
                // Mirrors the branch above for the case where only the second definition is
                // resized.
                SetDefinitionLength(_resizeData.Definition2, new GridLength(definition2Pixels));
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            UpdateVisualState();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            UpdateVisualState();
        }

        #region Determining Resize Direction and Behavior

        /// <summary>
        /// Gets the resize direction to take with this splitter.
        /// </summary>
        private GridResizeDirection GetEffectiveResizeDirection()
        {
            // An explicit Columns or Rows value wins. For Auto, a non-stretched
            // HorizontalAlignment gives Columns, and a stretched horizontal with a non-stretched
            // vertical gives Rows.
            if (ResizeDirection == GridResizeDirection.Columns)
                return GridResizeDirection.Columns;
            else if (ResizeDirection == GridResizeDirection.Rows)
                return GridResizeDirection.Rows;

            // Try to infer it from alignment...
            if (HorizontalAlignment != HorizontalAlignment.Stretch)
                return GridResizeDirection.Columns;

            if (HorizontalAlignment == HorizontalAlignment.Stretch && VerticalAlignment != VerticalAlignment.Stretch)
                return GridResizeDirection.Rows;

            if (HorizontalAlignment == HorizontalAlignment.Stretch && VerticalAlignment == VerticalAlignment.Stretch)
            {
                // With both alignments stretched, the shape decides: a splitter that is narrower
                // than or as wide as it is tall resizes columns, so a 5 by 200 splitter gives
                // Columns and a 200 by 5 one gives Rows.
                if (ActualWidth <= ActualHeight)
                    return GridResizeDirection.Columns;
                return GridResizeDirection.Rows;
            }

            return GridResizeDirection.Rows;
        }

        /// <summary>
        /// Gets the effective resize behavior to use for a splitter.
        /// </summary>
        /// <param name="direction">The resize direction being used for the splitter.</param>
        private GridResizeBehavior GetEffectiveResizeBehavior(GridResizeDirection direction)
        {
            // Any of the three explicit behaviors is returned as is; other values fall through to
            // the alignment rules below.
            if (ResizeBehavior == GridResizeBehavior.CurrentAndNext)
                return GridResizeBehavior.CurrentAndNext;
            else if (ResizeBehavior == GridResizeBehavior.PreviousAndCurrent)
                return GridResizeBehavior.PreviousAndCurrent;
            else if (ResizeBehavior == GridResizeBehavior.PreviousAndNext)
                return GridResizeBehavior.PreviousAndNext;

            if (direction == GridResizeDirection.Rows)
            {
                // Top or Left alignment resizes the previous definition and the splitter's own,
                // Bottom or Right resizes its own and the next one, and any other alignment
                // resizes the definitions on both sides of the splitter's cell.
                if (this.VerticalAlignment == VerticalAlignment.Top)
                    return GridResizeBehavior.PreviousAndCurrent;
                else if (VerticalAlignment == VerticalAlignment.Bottom)
                    return GridResizeBehavior.CurrentAndNext;
                else
                    return GridResizeBehavior.PreviousAndNext;
            }
            else
            {
                if (HorizontalAlignment == HorizontalAlignment.Left)
                    return GridResizeBehavior.PreviousAndCurrent;
                else if (HorizontalAlignment == HorizontalAlignment.Right)
                    return GridResizeBehavior.CurrentAndNext;
                else
                    return GridResizeBehavior.PreviousAndNext;
            }
        }

        #endregion

        private void SetResizeCursor()
        {
            var direction = GetEffectiveResizeDirection();
            // The cursor follows the effective direction, so it changes when alignment or size
            // changes the Auto result.
            if (direction == GridResizeDirection.Columns)
                this.SetCursor(new CoreCursor(CoreCursorType.SizeWestEast, 1));
            else
                this.SetCursor(new CoreCursor(CoreCursorType.SizeNorthSouth, 1));
        }

        private void UpdateVisualState()
        {
            // Every focus state other than Unfocused, whether pointer, keyboard or programmatic,
            // maps to the Focused visual state.
            if (FocusState == FocusState.Unfocused)
                VisualStateManager.GoToState(this, UnfocusedStateName, true);
            else
                VisualStateManager.GoToState(this, FocusedStateName, true);
        }

        private void UpdateOrientation()
        {
            var direction = GetEffectiveResizeDirection();
            // A column splitter is a vertical bar, so the vertical part is shown and the
            // horizontal part is collapsed; the row case is the reverse.
            if (direction == GridResizeDirection.Columns)
            {
                if (_elementHorizontal != null)
                    _elementHorizontal.Visibility = Visibility.Collapsed;

                if (_elementVertical != null)
                    _elementVertical.Visibility = Visibility.Visible;
            }
            else
            {
                if (_elementHorizontal != null)
                    _elementHorizontal.Visibility = Visibility.Visible;

                if (_elementVertical != null)
                    _elementVertical.Visibility = Visibility.Collapsed;
            }
        }

        private void StartPreviewDragging(PointerRoutedEventArgs e)
        {
            _parentGrid = GetGrid();
            // The popup is sized to the real grid. Its host grid is added to the real grid and
            // spans every row and column, so the overlay covers the whole grid.
            _previewPopup = new Popup() { Width = _parentGrid.ActualWidth, Height = _parentGrid.ActualHeight, };

            _previewPopup.IsOpen = true;
            _previewPopupHostGrid = new Grid() {VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch};
            _parentGrid.Children.Add(_previewPopupHostGrid);
            if (_parentGrid.RowDefinitions.Count > 0)
                Grid.SetRowSpan(_previewPopupHostGrid, _parentGrid.RowDefinitions.Count);
            if (_parentGrid.ColumnDefinitions.Count > 0)
                Grid.SetColumnSpan(_previewPopupHostGrid, _parentGrid.ColumnDefinitions.Count);
            _previewPopupHostGrid.Children.Add(_previewPopup);
            _previewGrid = new Grid { Width = _parentGrid.ActualWidth, Height = _parentGrid.ActualHeight };

            // The preview grid copies each row's height and limits, so a drag there computes the
            // same lengths the real grid would.
            foreach (var row in _parentGrid.RowDefinitions)
            {
                var definition = new RowDefinition();
                definition.Height = row.Height;
                definition.MaxHeight = row.MaxHeight;
                definition.MinHeight = row.MinHeight;
                _previewGrid.RowDefinitions.Add(definition);
            }

            foreach (var column in _parentGrid.ColumnDefinitions)
            {
                var width = column.Width;
                var maxWidth = column.MaxWidth;
                var minWidth = column.MinWidth;

                var definition = new ColumnDefinition();
                definition.Width = width;
                definition.MinWidth = minWidth;
                // Column MaxWidth is copied only when finite, while row MaxHeight is copied as is.
                if (!double.IsInfinity(column.MaxWidth))
                    definition.MaxWidth = maxWidth;
                _previewGrid.ColumnDefinitions.Add(definition);
            }

            // A fully transparent twin with the same size, alignment, settings and cell as this
            // splitter. ShowsPreview is false on it, so it drags directly on the preview grid.
            _previewGridSplitter = new C1GridSplitter();
            _previewGridSplitter.Opacity = 0;
            _previewGridSplitter.ShowsPreview = false;
            _previewGridSplitter.Width = Width;
            _previewGridSplitter.Height = Height;
            _previewGridSplitter.Margin = Margin;
            _previewGridSplitter.VerticalAlignment = VerticalAlignment;
            _previewGridSplitter.HorizontalAlignment = HorizontalAlignment;
            _previewGridSplitter.ResizeBehavior = ResizeBehavior;
            _previewGridSplitter.ResizeDirection = ResizeDirection;
            _previewGridSplitter.KeyboardIncrement = KeyboardIncrement;
            _previewGridSplitter._parentSplitter = this;
            Grid.SetColumn(_previewGridSplitter, Grid.GetColumn(this));
            int columnSpan = Grid.GetColumnSpan(this);
            // Spans are copied only when positive.
            if (columnSpan > 0)
                Grid.SetColumnSpan(_previewGridSplitter, columnSpan);
            Grid.SetRow(_previewGridSplitter, Grid.GetRow(this));
            int rowSpan = Grid.GetRowSpan(this);
            if (rowSpan > 0)
                Grid.SetRowSpan(_previewGridSplitter, rowSpan);
            _previewGrid.Children.Add(_previewGridSplitter);

            // This border occupies the same cell and holds the visible preview control bound to
            // this splitter, so the user sees the preview move while the real grid stays
            // unchanged.
            var border = new Border() { Width = Width, Height = Height, Margin = Margin, VerticalAlignment = VerticalAlignment, HorizontalAlignment = HorizontalAlignment };
            Grid.SetColumn(border, Grid.GetColumn(this));
            if (columnSpan > 0)
                Grid.SetColumnSpan(border, columnSpan);
            Grid.SetRow(border, Grid.GetRow(this));
            if (rowSpan > 0)
                Grid.SetRowSpan(border, rowSpan);
            _previewGrid.Children.Add(border);

            _previewControl = new GridSplitterPreviewControl();
            _previewControl.Bind(this);
            border.Child = _previewControl;
            _previewPopup.Child = _previewGrid;
            // Set directly because the hidden splitter never runs OnPointerPressed, which is where
            // _parentGrid is normally assigned.
            _previewGridSplitter._parentGrid = _previewGrid;
            // The starting position is taken in preview grid coordinates, which are the
            // coordinates the hidden splitter measures later moves in.
            _previewGridSplitter._lastPosition = e.GetCurrentPoint(_previewGrid).Position;
            // Forces a layout pass so the copied definitions have ActualWidth and ActualHeight
            // values before InitializeData reads them.
            _previewGrid.UpdateLayout();
            // The hidden splitter captures the pointer and takes focus, so later moves, the
            // release and Escape all go to it.
            _previewGridSplitter.StartDirectDragging(e);

            // When the hidden drag ends, this splitter commits the preview lengths to the real
            // grid.
            _previewGridSplitter.DraggingCompleted += PreviewGridSplitter_DraggingCompleted;
        }

        private void PreviewGridSplitter_DraggingCompleted(object sender, EventArgs e)
        {
            // Copies lengths by index; the preview grid was built with the same definition counts
            // as the real grid. In Split mode the copied values are the star weights written by
            // SetLengths.
            for (int i = 0; i < _previewGrid.RowDefinitions.Count; i++)
            {
                _parentGrid.RowDefinitions[i].Height = _previewGrid.RowDefinitions[i].Height;
            }

            for (int i = 0; i < _previewGrid.ColumnDefinitions.Count; i++)
            {
                _parentGrid.ColumnDefinitions[i].Width = _previewGrid.ColumnDefinitions[i].Width;
            }

            // Closes the popup and removes the host grid before DraggingCompleted is raised to
            // outside listeners.
            FinishDragging();

            if (DraggingCompleted != null)
                DraggingCompleted(this, EventArgs.Empty);
        }

        private void InitializeData()
        {
            // Without a parent grid nothing is set up and _resizeData stays null, which callers
            // treat as failure.
            if (_parentGrid != null)
            {
                _resizeData = new ResizeData();
                _resizeData.Grid = _parentGrid;
                _resizeData.ResizeDirection = GetEffectiveResizeDirection();
                _resizeData.ResizeBehavior = GetEffectiveResizeBehavior(_resizeData.ResizeDirection);
                // The smaller dimension is the splitter's thickness, for example 5 for a 5 by 200
                // splitter; GetDeltaConstraints uses it as a minimum size.
                _resizeData.SplitterLength = Math.Min(ActualWidth, ActualHeight);

                if (!SetupDefinitionsToResize())
                {
                    _resizeData = null;
                }
            }
        }

        private void StartDirectDragging(PointerRoutedEventArgs e)
        {
            // The pointer id is recorded before setup; if setup fails, FinishDragging clears it
            // again.
            _dragPointer = e.Pointer.PointerId;
            InitializeData();

            if (_resizeData == null)
            {
                FinishDragging();
                return;
            }

            // Capture keeps delivering moves and the release even when the pointer leaves the
            // splitter. Focus lets Escape and the arrow keys reach it.
            CapturePointer(e.Pointer);
            Focus(FocusState.Pointer);
        }

        private void ContinueDragging(Point position)
        {
            // The delta is relative to the last applied position, not the press position, so each
            // call moves the splitter by one increment.
            var deltaX = position.X - _lastPosition.X;
            var deltaY = position.Y - _lastPosition.Y;
            MoveSplitter(deltaX, deltaY);
        }

        // Returns true if everything went okay
        private bool SetupDefinitionsToResize()
        {
            // The splitter must span exactly one definition along the resize direction; any other
            // span makes the setup fail.
            var gridSpan = (int)GetValue(_resizeData.ResizeDirection == GridResizeDirection.Columns
                ? Grid.ColumnSpanProperty
                : Grid.RowSpanProperty);

            if (gridSpan != 1)
                return false;

            var grid = _resizeData.Grid;

            // Find the definitions to resize, but don't precompute any lengths yet.
            // We'll need to do some reconciliation later when the user actually 
            // drags the splitter.
            var resizeDefinitionIndex = (int)GetValue(_resizeData.ResizeDirection == GridResizeDirection.Columns
                ? Grid.ColumnProperty
                : Grid.RowProperty);

            int definition1Index, definition2Index;

            // For a splitter in column 2, CurrentAndNext resizes columns 2 and 3,
            // PreviousAndCurrent resizes 1 and 2, and PreviousAndNext resizes 1 and 3.
            switch (_resizeData.ResizeBehavior)
            {
                case GridResizeBehavior.CurrentAndNext:
                    definition1Index = resizeDefinitionIndex;
                    definition2Index = resizeDefinitionIndex + 1;
                    break;

                case GridResizeBehavior.PreviousAndCurrent:
                    definition1Index = resizeDefinitionIndex - 1;
                    definition2Index = resizeDefinitionIndex;
                    break;

                default:
                    definition1Index = resizeDefinitionIndex - 1;
                    definition2Index = resizeDefinitionIndex + 1;
                    break;
            }

            var gridDefinitionsCount = _resizeData.ResizeDirection == GridResizeDirection.Columns
                ? grid.ColumnDefinitions.Count
                : grid.RowDefinitions.Count;

            // Fails when a neighbour is missing. For example, with three columns and the splitter
            // in column 2, CurrentAndNext would need column 3 and is rejected.
            if (definition1Index < 0 || definition2Index >= gridDefinitionsCount)
                return false;

            _resizeData.SplitterIndex = resizeDefinitionIndex;

            _resizeData.Definition1Index = definition1Index;
            _resizeData.Definition1 = GetGridDefinition(grid, definition1Index, _resizeData.ResizeDirection);
            // The original lengths are kept so that CancelDragging can restore the actual pixel
            // sizes.
            _resizeData.OriginalDefinition1Length = _resizeData.Definition1.Size;
            _resizeData.OriginalDefinition1ActualLength = GetActualLength(_resizeData.Definition1);

            _resizeData.Definition2Index = definition2Index;
            _resizeData.Definition2 = GetGridDefinition(grid, definition2Index, _resizeData.ResizeDirection);
            _resizeData.OriginalDefinition2Length = _resizeData.Definition2.Size;
            _resizeData.OriginalDefinition2ActualLength = GetActualLength(_resizeData.Definition2);

            // Both star gives Split, only the first star resizes the second, and every other mix,
            // including neither star, resizes the first.
            var star1 = IsStar(_resizeData.Definition1);
            if (star1 && IsStar(_resizeData.Definition2))
                _resizeData.SplitBehavior = SplitBehavior.Split;
            else
            {
                _resizeData.SplitBehavior = star1
                    ? SplitBehavior.ResizeDefinition2
                    : SplitBehavior.ResizeDefinition1;
            }

            return true;
        }

        private void CancelDragging()
        {
            // On the hidden preview splitter, cancelling also cancels the owner, which discards
            // the preview without touching the real grid.
            if (_parentSplitter != null)
            {
                FinishDragging();
                _parentSplitter.CancelDragging();
            }
            else if (!ShowsPreview)
                SetLengths(_resizeData.OriginalDefinition1ActualLength, _resizeData.OriginalDefinition2ActualLength);

            FinishDragging();
        }

        private void FinishDragging()
        {
            RemovePreview();
            _dragPointer = null;
            _resizeData = null;
        }

        private void RemovePreview()
        {
            // Acts only when a preview was built. It unsubscribes from the hidden splitter, closes
            // the popup and detaches the host grid from the real grid.
            if (_previewGridSplitter != null && _parentGrid != null)
            {
                _previewGridSplitter.DraggingCompleted -= PreviewGridSplitter_DraggingCompleted;
                if (_previewPopup != null)
                    _previewPopup.IsOpen = false;
                _parentGrid.Children.Remove(_previewPopupHostGrid);
            }
        }

        private Grid GetGrid()
        {
            // Only a direct Grid parent is accepted; anything else throws.
            var grid = Parent as Grid;

            if (grid == null)
                throw new InvalidOperationException("C1GridSplitter only works when hosted in a Grid.");

            return grid;
        }

        private static bool IsStar(DefinitionAbstraction definition)
        {
            // A non-null column view means the definition is a column; otherwise it is treated as
            // a row.
            return definition.AsColumnDefinition != null
                ? definition.AsColumnDefinition.Width.IsStar
                : definition.AsRowDefinition.Height.IsStar;
        }

        private static DefinitionAbstraction GetGridDefinition(Grid grid, int index, GridResizeDirection direction)
        {
            // The index is expected to be in range, which SetupDefinitionsToResize checks before
            // calling this.
            return direction == GridResizeDirection.Columns
                ? new DefinitionAbstraction(grid.ColumnDefinitions[index])
                : new DefinitionAbstraction(grid.RowDefinitions[index]);
        }

        private double FlipForRTL(double value)
        {
            // Any flow direction other than LeftToRight negates the value, for example 10 becomes
            // -10.
            return FlowDirection == FlowDirection.LeftToRight ? value : -value;
        }

        private static double GetActualLength(DefinitionAbstraction definition)
        {
            if (definition.AsColumnDefinition != null)
                return definition.AsColumnDefinition.ActualWidth;
            return definition.AsRowDefinition.ActualHeight;
        }

        // Used to calculate the minimum and maximum change allowed for the given GridDefinition set.
        private double[] GetDeltaConstraints()
        {
            double min, max;

            var split1 = GetActualLength(_resizeData.Definition1);
            var min1 = _resizeData.Definition1.MinSize;
            var max1 = _resizeData.Definition1.MaxSize;

            var split2 = GetActualLength(_resizeData.Definition2);
            var min2 = _resizeData.Definition2.MinSize;
            var max2 = _resizeData.Definition2.MaxSize;

            // Take into account splitter length
            if (_resizeData.SplitterIndex == _resizeData.Definition1Index)
                min1 = Math.Max(min1, _resizeData.SplitterLength);
            else if (_resizeData.SplitterIndex == _resizeData.Definition2Index)
                min2 = Math.Max(min2, _resizeData.SplitterLength);

            // See if this is a Split behavior or a non-Split behavior.
            if (_resizeData.SplitBehavior == SplitBehavior.Split)
            {
                // Min change: use whichever is smaller - the #1 shrinking to its minimum or the #2 growing to its max
                // Max change: use whichever is smaller - the #1 growing to its max or the #2 shrinking to its minimum
                min = -Math.Min(split1 - min1, max2 - split2);
                max = Math.Min(max1 - split1, split2 - min2);
            }
            else if (_resizeData.SplitBehavior == SplitBehavior.ResizeDefinition1)
            {
                // Just take the pixel sizes of the measured sizes and use the min/max change allowed.
                min = min1 - split1;
                // For example, with split1 = 100, min1 = 20 and max1 = 150, the range is [-80,
                // 50].
                max = max1 - split1;
            }
            else
            {
                // Just take the pixel sizes of the measured sizes and use the min/max change allowed.
                min = split2 - max2;
                // A positive change shrinks the second definition, so with split2 = 300, min2 = 50
                // and max2 = 400 the range is [-100, 250].
                max = split2 - min2;
            }

            return new[] { min, max, };
        }

        private static void SetDefinitionLength(DefinitionAbstraction definition, GridLength length)
        {
            // Writes through SetValue on the definition's Width or Height dependency property.
            if (definition.AsColumnDefinition != null)
                definition.AsColumnDefinition.SetValue(ColumnDefinition.WidthProperty, length);
            else
                definition.AsRowDefinition.SetValue(RowDefinition.HeightProperty, length);
        }

        private void OnSplitterLoaded(object sender, RoutedEventArgs e)
        {
            // Refreshes the cursor once the splitter is in the tree and its size is known.
            SetResizeCursor();
        }

        private void OnSplitterUnloaded(object sender, RoutedEventArgs e)
        {
            // Clears the cursor and ends any drag or preview, so nothing stays attached to the
            // grid after the splitter leaves the tree.
            this.SetCursor(null);
            FinishDragging();
        }
    }
}
