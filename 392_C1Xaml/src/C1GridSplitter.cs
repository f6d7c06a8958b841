using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{ /// <summary>
  /// The <see cref="C1GridSplitter"/> class represents a splitter bar 
  /// between <see cref="Grid"/> cells that allows a user to resize columns or rows by dragging.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A standard grid splitter only works on columns with star sizes and rows with star sizes.  
  /// When a splitter is horizontal, it lets the user change the heights of a pair of star rows by dragging: 
  /// the splitter can change size (and the associated star proportions) in the direction of the resize. 
  /// When a splitter is vertical, it lets the user change the widths of a pair of star columns. The star 
  /// column arrangements are (by default) automatically fixed at the next drag action.
  /// </para>
  /// <para>
  /// The splitter is sometimes used in an unconventional manner to fix rows or columns to a pixel size.  This 
  /// unconventional use of Grids and the splitter provides a UI design in which panes of content change size based 
  /// on their content’s requirements as the window size changes, while some fixed sized columns or rows guarantee 
  /// efficient use of screen space. For example, application users can be presented with panes containing various 
  /// content which can be dynamically resized, while a toolbar’s height and a status bar at the bottom might be 
  /// fixed on a pixel basis.
  /// </para>
  /// <para>
  /// A <see cref="C1GridSplitter"/> behaves this way when only one of its adjacent columns or rows is star sized: 
  /// the width or height of the other one becomes fixed at the size that the user selects with a drag.  
  /// When doing this, the column or row <see cref="ColumnDefinition.Width"/>/<see cref="RowDefinition.Height"/>, 
  /// <see cref="ColumnDefinition.MinWidth"/>/<see cref="RowDefinition.MinHeight"/>
  /// and <see cref="ColumnDefinition.MaxWidth"/>/<see cref="RowDefinition.MaxHeight"/>  should be set explicitly so that the value 
  /// is not the arbitrary default <see cref="F:System.Double.NaN"/> value.  This ensures that a user’s drag has a fixed starting point.
  /// </para>
  /// </remarks>
  [TemplatePart(Name = HorizontalElementName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = VerticalElementName, Type = typeof(FrameworkElement))]
  [TemplateVisualState(GroupName = FocusStatesGroupName, Name = FocusedStateName)]
  [TemplateVisualState(GroupName = FocusStatesGroupName, Name = UnfocusedStateName)]
  [StyleTypedProperty(Property = nameof(PreviewStyle), StyleTargetType = typeof(Control))]
  public class C1GridSplitter : Control
  {
    #region Public
    /// <summary>
    /// Occurs when a drag operation has been completed.
    /// </summary>
    public event EventHandler DraggingCompleted;

    /// <summary>
    /// Identifies the <see cref="ResizeBehavior"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ResizeBehaviorProperty =
      DependencyProperty.Register(nameof(ResizeBehavior), typeof(GridResizeBehavior), typeof(C1GridSplitter),
        new PropertyMetadata(GridResizeBehavior.BasedOnAlignment));

    /// <summary>
    /// Gets or sets the which column or row will be resized based on a user's drag.  
    /// The default is <see cref="GridResizeBehavior.BasedOnAlignment"/>.
    /// </summary>
    public GridResizeBehavior ResizeBehavior
    {
      get
      {
        return (GridResizeBehavior)GetValue(ResizeBehaviorProperty);
      }
      set
      {
        SetValue(ResizeBehaviorProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="ResizeDirection"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ResizeDirectionProperty =
      DependencyProperty.Register(nameof(ResizeDirection), typeof(GridResizeDirection), typeof(C1GridSplitter),
        new PropertyMetadata(GridResizeDirection.Auto, OnResizeDirectionChanged));

    /// <summary>
    /// Gets or sets the direction to resize columns or rows on drag.  The default is <see cref="GridResizeDirection.Auto"/>.
    /// </summary>
    public GridResizeDirection ResizeDirection
    {
      get
      {
        return (GridResizeDirection)GetValue(ResizeDirectionProperty);
      }
      set
      {
        SetValue(ResizeDirectionProperty, value);
      }
    }

    //------------------------------------------------------
    //
    //  Event Handlers
    //
    //------------------------------------------------------

    private static void OnResizeDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1GridSplitter source = (C1GridSplitter)d;
      GridResizeDirection oldResizeDirection = (GridResizeDirection)e.OldValue;
      GridResizeDirection newResizeDirection = source.ResizeDirection;
      source.OnResizeDirectionChanged(oldResizeDirection, newResizeDirection);
    }

    /// <summary>
    /// Called when the <see cref="ResizeDirection"/> property changes.
    /// </summary>
    /// <param name="oldResizeDirection">Old value.</param>
    /// <param name="newResizeDirection">New value.</param>
    protected virtual void OnResizeDirectionChanged(GridResizeDirection oldResizeDirection, GridResizeDirection newResizeDirection)
    {
      // The cursor and the visible template both depend on the effective direction, so both are
      // refreshed whenever the direction changes.
      this.SetResizeCursor();
      this.UpdateOrientation();
    }

    /// <summary>
    /// Identifies the <see cref="KeyboardIncrement"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty KeyboardIncrementProperty =
      DependencyProperty.Register(nameof(KeyboardIncrement), typeof(double), typeof(C1GridSplitter),
        new PropertyMetadata(DefaultKeyboardIncrement));

    /// <summary>
    /// Gets or sets the increment of pixels while resizing with keyboard arrow keys.  The default is 10 pixels.
    /// </summary>
    public double KeyboardIncrement
    {
      get
      {
        return (double)GetValue(KeyboardIncrementProperty);
      }
      set
      {
        SetValue(KeyboardIncrementProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="ShowsPreview"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowsPreviewProperty =
      DependencyProperty.Register(nameof(ShowsPreview), typeof(bool), typeof(C1GridSplitter),
        new PropertyMetadata(false));
    
    private GridSplitterPreviewControl _previewControl;
    /// <summary>
    /// Gets or sets whether or not to show a preview of resizing during dragging.  The default is False.
    /// </summary>
    /// <remarks>
    /// When showing a preview, the splitting will not actually occur until the 
    /// user releases the mouse or completes keyboard resizing.  This allows users
    /// to cancel a resize in progress with the ESC key instead of needing to 
    /// resize back to the original location.
    /// </remarks>
    public bool ShowsPreview
    {
      get
      {
        return (bool)GetValue(ShowsPreviewProperty);
      }
      set
      {
        SetValue(ShowsPreviewProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="PreviewStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PreviewStyleProperty =
      DependencyProperty.Register(nameof(PreviewStyle), typeof(Style), typeof(C1GridSplitter),
        new PropertyMetadata(null));

    /// <summary>
    /// Gets or sets the style to apply to the preview control.
    /// </summary>
    public Style PreviewStyle
    {
      get
      {
        return (Style)GetValue(PreviewStyleProperty);
      }
      set
      {
        SetValue(PreviewStyleProperty, value);
      }
    }

    #endregion

    #region Protected
    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      _elementHorizontal = GetTemplateChild(HorizontalElementName) as FrameworkElement;
      _elementVertical = GetTemplateChild(VerticalElementName) as FrameworkElement;

      this.UpdateOrientation();
      this.UpdateVisualState();
    }

    private void OnSplitterLoaded(object s, RoutedEventArgs e)
    {
      this.SetResizeCursor();
    }

    private void OnSplitterUnloaded(object s, RoutedEventArgs e)
    {
      this.SetCursor(null);
      // An unload in mid-drag drops the drag state and removes any preview from the parent grid.
      this.FinishDragging();
    }

    /// <summary>
    /// Called before the MouseEnter event occurs.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnPointerEntered(PointerRoutedEventArgs e)
    {
      this.SetResizeCursor();

      this.UpdateVisualState();
    }

    /// <summary>
    /// Handles the MouseLeftButtonDown event to resize Columns or Rows.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnPointerPressed(PointerRoutedEventArgs e)
    {
      // Any earlier drag or preview is cleared first so that a second press cannot stack state on
      // top of it.
      this.FinishDragging();

      _parentGrid = this.GetGrid();
      _lastPosition = e.GetCurrentPoint(_parentGrid).Position;

      // With a preview, the drag only starts on the first move while in contact (see
      // OnPointerMoved), and it works on a copy of the grid.
      if (!this.ShowsPreview)
      {
        this.StartDirectDragging(e);
        e.Handled = true;
      }

      base.OnPointerPressed(e);
    }

    /// <summary>
    /// Handles the MouseMove event to resize Columns or Rows.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnPointerMoved(PointerRoutedEventArgs e)
    {
      if (e.Pointer.IsInContact)
      {
        // The first contact move with no drag active starts a preview drag. After that, only the
        // pointer that began the drag moves the splitter.
        if (_resizeData == null && this.ShowsPreview)
        {
          this.StartPreviewDragging(e);
          e.Handled = true;
        }
        else if (_resizeData != null && _dragPointer == e.Pointer.PointerId)
        {
          Point newPosition = e.GetCurrentPoint(_parentGrid).Position;
          // Moves of 2 pixels or less are ignored, and _lastPosition is only advanced after a real
          // move. Tiny jitters therefore accumulate until they exceed the threshold instead of
          // being lost.
          if (_lastPosition.Distance(newPosition) > 2.0)
          {
            this.ContinueDragging(newPosition);
            _lastPosition = newPosition;
          }
          e.Handled = true;
        }
      }

      base.OnPointerMoved(e);
    }

    /// <summary>
    /// Handles <see cref="UIElement.PointerCaptureLost"/> to clean up state in a <see cref="UIElement"/>.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnPointerCaptureLost(PointerRoutedEventArgs e)
    {
      // A preview splitter losing capture commits its result to the owning splitter, so the drag
      // still ends if release is never delivered.
      if (_parentSplitter != null && _resizeData != null)
      {
        _parentSplitter.PreviewGridSplitter_DraggingCompleted(this, null);
      }
      base.OnPointerCaptureLost(e);
    }

    protected override void OnManipulationStarting(ManipulationStartingRoutedEventArgs e)
    {
      // Manipulations are marked handled so that touch drags are not also taken over by scrolling
      // or other manipulation handlers.
      e.Handled = true;
      base.OnManipulationStarting(e);
    }

    /// <summary>
    /// Called before the MouseLeftbuttonUp event occurs.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnPointerReleased(PointerRoutedEventArgs e)
    {
      // Only the pointer that started the drag can end it. DraggingCompleted is raised only for a
      // drag that really began.
      if (_resizeData != null && _dragPointer == e.Pointer.PointerId)
      {
        this.ReleasePointerCapture(e.Pointer);
        this.FinishDragging();
        if (DraggingCompleted != null)
        {
          this.DraggingCompleted(this, EventArgs.Empty);
        }
      }

      base.OnPointerReleased(e);
    }

    /// <summary>
    /// Called before the KeyDown event occurs.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnKeyDown(KeyRoutedEventArgs e)
    {
      switch (e.Key)
      {
        case Windows.System.VirtualKey.Left:
          // Left and Right are mirrored in right-to-left layout so that the arrow moves the bar
          // visually in the direction pressed.
          e.Handled = this.KeyboardMoveSplitter(FlipForRTL(-this.KeyboardIncrement), 0);
          break;
        case Windows.System.VirtualKey.Up:
          e.Handled = this.KeyboardMoveSplitter(0, -this.KeyboardIncrement);
          break;
        case Windows.System.VirtualKey.Right:
          e.Handled = this.KeyboardMoveSplitter(FlipForRTL(this.KeyboardIncrement), 0);
          break;
        case Windows.System.VirtualKey.Down:
          e.Handled = this.KeyboardMoveSplitter(0, this.KeyboardIncrement);
          break;
        case Windows.System.VirtualKey.Escape:
          if (_resizeData != null)
          {
            this.CancelDragging();
            e.Handled = true;
          }
          break;
        default:
          base.OnKeyDown(e);
          break;
      }
    }

    /// <summary>
    /// Initiate resize data and perform the direction resize process.
    /// </summary>
    /// <param name="horizontalChange">Horizontal resize value</param>
    /// <param name="verticalChange">Vertical resize value</param>
    /// <returns>Returns true and perform resize process if there is no resizeData, otherwise, returns false.</returns>
    internal bool InitializeAndMoveSplitter(double horizontalChange, double verticalChange)
    {
      // This returns false while a drag is in progress, so arrow keys do nothing mid-drag.
      // _resizeData is cleared afterwards because a keyboard step is a one-shot resize, not a
      // capture.
      if (_resizeData != null) return false;

      if (_parentGrid == null)
      {
        _parentGrid = this.Parent as Grid;
      }

      this.InitializeData();
      if (_resizeData == null)
      {
        return false;
      }
      this.MoveSplitter(horizontalChange, verticalChange);
      _resizeData = null;
      return true;
    }

    #endregion

    #region Private
    internal FrameworkElement _elementHorizontal;
    internal const string HorizontalElementName = "HorizontalTemplate";

    internal FrameworkElement _elementVertical;
    internal const string VerticalElementName = "VerticalTemplate";

    private const string FocusStatesGroupName = "FocusStates";
    private const string FocusedStateName = "Focused";
    private const string UnfocusedStateName = "Unfocused";

    private const double DefaultKeyboardIncrement = 10.0;

    private Nullable<uint> _dragPointer;
    private Point _lastPosition;
    private ResizeData _resizeData;
    private Grid _parentGrid;

    private Grid _previewPopupHostGrid;
    private Popup _previewPopup;
    private Grid _previewGrid;
    private C1GridSplitter _previewGridSplitter;

    private C1GridSplitter _parentSplitter;

    private bool KeyboardMoveSplitter(double horizontalChange, double verticalChange)
    {
      return this.IsEnabled && InitializeAndMoveSplitter(horizontalChange, verticalChange);
    }

    private void MoveSplitter(double horizontalChange, double verticalChange)
    {
      // Only the component along the effective direction is used. For example, Up/Down keys do
      // nothing for a column splitter because their horizontal change is 0.
      double delta = _resizeData.ResizeDirection == GridResizeDirection.Columns ? horizontalChange : verticalChange;

      DefinitionAbstraction definition1 = _resizeData.Definition1;
      DefinitionAbstraction definition2 = _resizeData.Definition2;

      if (definition1 != null && definition2 != null)
      {
        double definition1Size = GetActualLength(definition1);
        double definition2Size = GetActualLength(definition2);

        // if definitions have not been auto-split before, check if they have been
        // modified since we saved off the original sizes
        if (_resizeData.SplitBehavior == SplitBehavior.Split &&
            !DoubleUtil.AreClose(definition1Size + definition2Size, _resizeData.OriginalDefinition1ActualLength + _resizeData.OriginalDefinition2ActualLength))
        {
          // Someone else changed the sizes, so bail
          CancelDragging();
          return;
        }

        double[] constraints = GetDeltaConstraints();  // contains min/max delta
        double minDelta = constraints[0];
        double maxDelta = constraints[1];

        // apply constraint to incoming delta
        delta = Math.Min(Math.Max(delta, minDelta), maxDelta);

        // apply new sizes directly to columns
        double definition1PixelsNew = definition1Size + delta;
        double definition2PixelsNew = definition2Size - delta;

        SetLengths(definition1PixelsNew, definition2PixelsNew);
      }
    }

    private void SetLengths(double definition1Pixels, double definition2Pixels)
    {
      // Split mode turns every star definition into fixed pixels at its current actual size, not
      // just the resized pair. Otherwise the remaining stars would re-share space and shift the
      // other columns while the pair is being resized.
      if (_resizeData.SplitBehavior == SplitBehavior.Split)
      {
        IEnumerable definitions = _resizeData.ResizeDirection == GridResizeDirection.Columns
                             ? _resizeData.Grid.ColumnDefinitions
                             : (IEnumerable)_resizeData.Grid.RowDefinitions;
        int index = 0;
        foreach (var obj in definitions)
        {
          DefinitionAbstraction definition = new DefinitionAbstraction(obj as DependencyObject);

          if (index == _resizeData.Definition1Index)
          {
            SetDefinitionLength(definition, new GridLength(definition1Pixels, GridUnitType.Pixel));
          }
          else if (index == _resizeData.Definition2Index)
          {
            SetDefinitionLength(definition, new GridLength(definition2Pixels, GridUnitType.Pixel));
          }
          else if (IsStar(definition))
          {
            SetDefinitionLength(definition, new GridLength(GetActualLength(definition), GridUnitType.Pixel));
          }

          index++;
        }
      }
      else if (_resizeData.SplitBehavior == SplitBehavior.ResizeDefinition1)
      {
        // new GridLength(double) produces a pixel length. The other definition keeps its star
        // sizing and takes up the remainder.
        SetDefinitionLength(_resizeData.Definition1, new GridLength(definition1Pixels));
      }
      else
      {
        SetDefinitionLength(_resizeData.Definition2, new GridLength(definition2Pixels));
      }
    }

    /// <summary>
    /// Called before the GotFocus event occurs. 
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnGotFocus(RoutedEventArgs e)
    {
      this.UpdateVisualState();
    }

    /// <summary>
    /// Called before the LostFocus event occurs. 
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnLostFocus(RoutedEventArgs e)
    {
      this.UpdateVisualState();
    }

    private GridResizeDirection GetEffectiveResizeDirection()
    {
      // An explicit direction wins. Under Auto, a non-stretched horizontal alignment means
      // columns, and a non-stretched vertical alignment means rows. When both are stretched, the
      // comparison of the two sides decides.
      if (this.ResizeDirection == GridResizeDirection.Columns)
      {
        return GridResizeDirection.Columns;
      }
      else if (this.ResizeDirection == GridResizeDirection.Rows)
      {
        return GridResizeDirection.Rows;
      }
      else if (this.HorizontalAlignment != HorizontalAlignment.Stretch)
      {
        // if horizontally aligned, the direction is columns
        return GridResizeDirection.Columns;
      }
      else if (this.HorizontalAlignment == HorizontalAlignment.Stretch
        && this.VerticalAlignment != VerticalAlignment.Stretch)
      {
        // if vertically aligned, the direction is rows
        return GridResizeDirection.Rows;
      }
      else if (this.HorizontalAlignment == HorizontalAlignment.Stretch &&
                this.VerticalAlignment == VerticalAlignment.Stretch &&
                this.ActualWidth <= this.ActualHeight)
      {
        // if it has a layout where the width is smaller than the height, it is typically
        // a vertical splitter, otherwise it is a horizontal splitter
        return GridResizeDirection.Columns;
      }

      // cannot determine, default to rows
      return GridResizeDirection.Rows;
    }

    private GridResizeBehavior GetEffectiveResizeBehavior(GridResizeDirection direction)
    {
      if (this.ResizeBehavior == GridResizeBehavior.CurrentAndNext)
      {
        return GridResizeBehavior.CurrentAndNext;
      }
      else if (this.ResizeBehavior == GridResizeBehavior.PreviousAndCurrent)
      {
        return GridResizeBehavior.PreviousAndCurrent;
      }
      else if (this.ResizeBehavior == GridResizeBehavior.PreviousAndNext)
      {
        return GridResizeBehavior.PreviousAndNext;
      }
      else
      {
        // resize behavior is BasedOnAlignment.  We analize horizontal / vertical to determine
        // whether a BasedOnAlignment should affect previous and next element or current and next.
        if (direction == GridResizeDirection.Rows)
        {
          if (this.VerticalAlignment == VerticalAlignment.Top)
          {
            return GridResizeBehavior.PreviousAndCurrent;
          }
          else if (this.VerticalAlignment == VerticalAlignment.Bottom)
          {
            return GridResizeBehavior.CurrentAndNext;
          }

          return GridResizeBehavior.PreviousAndNext;
        }
        else
        {
          if (this.HorizontalAlignment == HorizontalAlignment.Left)
          {
            return GridResizeBehavior.PreviousAndCurrent;
          }
          else if (this.HorizontalAlignment == HorizontalAlignment.Right)
          {
            return GridResizeBehavior.CurrentAndNext;
          }

          return GridResizeBehavior.PreviousAndNext;
        }
      }
    }

    private void SetResizeCursor()
    {
      if (this.GetEffectiveResizeDirection() == GridResizeDirection.Columns)
      {
        this.SetCursor(new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.SizeWestEast, 1));
      }
      else
      {
        this.SetCursor(new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.SizeNorthSouth, 1));
      }
    }

    private void UpdateVisualState()
    {
      // For visual state trigger interactions
      if (this.FocusState == FocusState.Unfocused)
      {
        VisualStateManager.GoToState(this, UnfocusedStateName, /*useTransitions*/ true);
      }
      else
      {
        VisualStateManager.GoToState(this, FocusedStateName, /*useTransitions*/ true);
      }
    }

    private void UpdateOrientation()
    {
      if (this.GetEffectiveResizeDirection() == GridResizeDirection.Columns)
      {
        if (_elementHorizontal != null)
        {
          _elementHorizontal.Visibility = Visibility.Collapsed;
        }
        if (_elementVertical != null)
        {
          _elementVertical.Visibility = Visibility.Visible;
        }
      }
      else
      {
        if (_elementHorizontal != null)
        {
          _elementHorizontal.Visibility = Visibility.Visible;
        }
        if (_elementVertical != null)
        {
          _elementVertical.Visibility = Visibility.Collapsed;
        }
      }
    }

    private void StartPreviewDragging(PointerRoutedEventArgs e)
    {
      // The preview copies the parent grid's definitions into a grid inside a popup spanning the
      // whole parent. An invisible splitter in that copy does the actual resizing, and the parent
      // is only updated on completion.
      _parentGrid = this.GetGrid();

      _previewPopup = new Popup();
      _previewPopup.Width = _parentGrid.ActualWidth;
      _previewPopup.Height = _parentGrid.ActualHeight;
      _previewPopup.IsOpen = true;


      _previewPopupHostGrid = new Grid();
      _previewPopupHostGrid.VerticalAlignment = VerticalAlignment.Stretch;
      _previewPopupHostGrid.HorizontalAlignment = HorizontalAlignment.Stretch;

      _parentGrid.Children.Add(_previewPopupHostGrid);

      if (_parentGrid.RowDefinitions.Count > 0)
      {
        // The host is spanned over all rows and columns so that it covers the full parent area.
        Grid.SetRowSpan(_previewPopupHostGrid, _parentGrid.RowDefinitions.Count);
      }
      if (_parentGrid.ColumnDefinitions.Count > 0)
      {
        Grid.SetColumnSpan(_previewPopupHostGrid, _parentGrid.ColumnDefinitions.Count);
      }

      _previewPopupHostGrid.Children.Add(_previewPopup);

      _previewGrid = new Grid();
      _previewGrid.Width = _parentGrid.ActualWidth;
      _previewGrid.Height = _parentGrid.ActualHeight;

      foreach(RowDefinition definition in _parentGrid.RowDefinitions)
      {
        GridLength originalHeight = definition.Height;
        double originalMaxHeight = definition.MaxHeight;
        double originalMinHeight = definition.MinHeight;
        var newDefinition = new RowDefinition();
        newDefinition.Height = originalHeight;
        newDefinition.MaxHeight = originalMaxHeight;
        newDefinition.MinHeight = originalMinHeight;
        _previewGrid.RowDefinitions.Add(newDefinition);
      }
      foreach (ColumnDefinition definition in _parentGrid.ColumnDefinitions)
      {
        GridLength originalWidth = definition.Width;
        double originalMaxWidth = definition.MaxWidth;
        double originalMinWidth = definition.MinWidth;
        var newDefinition = new ColumnDefinition();
        newDefinition.Width = originalWidth;
        newDefinition.MinWidth = originalMinWidth;
        // An infinite maximum width is not copied, so the copy keeps its default.
        if (!double.IsInfinity(originalMaxWidth))
        {
          newDefinition.MaxWidth = originalMaxWidth;
        }
        _previewGrid.ColumnDefinitions.Add(newDefinition);
      }

      _previewGridSplitter = new C1GridSplitter();
      // The copied splitter is transparent. The user sees the preview border instead, which
      // follows it through the shared layout.
      _previewGridSplitter.Opacity = 0;
      _previewGridSplitter.ShowsPreview = false;
      _previewGridSplitter.Width = this.Width;
      _previewGridSplitter.Height = this.Height;
      _previewGridSplitter.Margin = this.Margin;
      _previewGridSplitter.VerticalAlignment = this.VerticalAlignment;
      _previewGridSplitter.HorizontalAlignment = this.HorizontalAlignment;
      _previewGridSplitter.ResizeBehavior = this.ResizeBehavior;
      _previewGridSplitter.ResizeDirection = this.ResizeDirection;
      _previewGridSplitter.KeyboardIncrement = this.KeyboardIncrement;
      _previewGridSplitter._parentSplitter = this;

      Grid.SetColumn(_previewGridSplitter, Grid.GetColumn(this));
      int columnSpan = Grid.GetColumnSpan(this);
      if (columnSpan > 0)
      {
        Grid.SetColumnSpan(_previewGridSplitter, columnSpan);
      }

      Grid.SetRow(_previewGridSplitter, Grid.GetRow(this));
      int rowSpan = Grid.GetRowSpan(this);
      if (rowSpan > 0)
      {
        Grid.SetRowSpan(_previewGridSplitter, rowSpan);
      }

      _previewGrid.Children.Add(_previewGridSplitter);

      Border borderShowingPreview = new Border();
      borderShowingPreview.Width = this.Width;
      borderShowingPreview.Height = this.Height;
      borderShowingPreview.Margin = this.Margin;
      borderShowingPreview.VerticalAlignment = this.VerticalAlignment;
      borderShowingPreview.HorizontalAlignment = this.HorizontalAlignment;

      Grid.SetColumn(borderShowingPreview, Grid.GetColumn(this));
      if (columnSpan > 0)
      {
        Grid.SetColumnSpan(borderShowingPreview, columnSpan);
      }

      Grid.SetRow(borderShowingPreview, Grid.GetRow(this));
      if (rowSpan > 0)
      {
        Grid.SetRowSpan(borderShowingPreview, rowSpan);
      }

      _previewGrid.Children.Add(borderShowingPreview);

      _previewControl = new GridSplitterPreviewControl();
      _previewControl.Bind(this);

      borderShowingPreview.Child = _previewControl;
      _previewPopup.Child = _previewGrid;

      // The copy's grid and start point are set directly because it is not created through a
      // pointer press of its own.
      _previewGridSplitter._parentGrid = _previewGrid;
      _previewGridSplitter._lastPosition = e.GetCurrentPoint(_previewGrid).Position;
      _previewGrid.UpdateLayout();
      _previewGridSplitter.StartDirectDragging(e);

      _previewGridSplitter.DraggingCompleted += new EventHandler(PreviewGridSplitter_DraggingCompleted);
    }

    private void PreviewGridSplitter_DraggingCompleted(object sender, EventArgs e)
    {
        // The preview grid was built from the parent's definitions, so index i refers to the same
        // definition in both grids. Only the length is copied back; min and max stay unchanged.
        for(int i = 0; i < _previewGrid.RowDefinitions.Count; i++)
      {
        _parentGrid.RowDefinitions[i].Height = _previewGrid.RowDefinitions[i].Height;
      }
      for (int i = 0; i < _previewGrid.ColumnDefinitions.Count; i++)
      {
        _parentGrid.ColumnDefinitions[i].Width = _previewGrid.ColumnDefinitions[i].Width;
      }
      FinishDragging();
      if (DraggingCompleted != null)
      {
        this.DraggingCompleted(this, EventArgs.Empty);
      }
    }

    private void InitializeData()
    {
      if (_parentGrid != null)
      {
        _resizeData = new ResizeData();
        _resizeData.Grid = _parentGrid;
        _resizeData.ResizeDirection = this.GetEffectiveResizeDirection();
        _resizeData.ResizeBehavior = this.GetEffectiveResizeBehavior(_resizeData.ResizeDirection);
        // The thinner side is taken as the splitter's thickness, whatever its orientation.
        _resizeData.SplitterLength = Math.Min(ActualWidth, ActualHeight);
        // If no valid pair of definitions is found, _resizeData stays null and callers treat the
        // drag as impossible.
        if (!this.SetupDefinitionsToResize())
        {
          _resizeData = null;
        }
      }
    }

    private void StartDirectDragging(PointerRoutedEventArgs e)
    {
      _dragPointer = e.Pointer.PointerId;
      
      this.InitializeData();

      // The pointer is captured only after setup succeeds, so a failed setup leaves no capture
      // behind.
      if (_resizeData == null)
      {
        // Cannot resize
        this.FinishDragging();
        return;
      }

      // The drag has been a success.  Take mouse capture.
      this.CapturePointer(e.Pointer);

      this.Focus(FocusState.Programmatic);
    }

    private void ContinueDragging(Point position)
    {
      // The delta is relative to the last applied position, not to the drag start, because each
      // move resizes from the current actual lengths.
      this.MoveSplitter(position.X - _lastPosition.X, position.Y - _lastPosition.Y);
    }

    private bool SetupDefinitionsToResize()
    {
      var length = this.GetValue(_resizeData.ResizeDirection == GridResizeDirection.Columns ? Grid.ColumnSpanProperty : Grid.RowSpanProperty);
      {
        // A splitter spanning more than one definition along the resize direction never
        // initialises a resize.
        if ((int)length == 1)
        {
          // spanned elements can't be resized
          Grid grid = _resizeData.Grid;
          int resizingDefinitionIndex;
          int index;
          var location = this.GetValue(_resizeData.ResizeDirection == GridResizeDirection.Columns ? Grid.ColumnProperty : Grid.RowProperty);
          switch (_resizeData.ResizeBehavior)
          {
            case GridResizeBehavior.CurrentAndNext:
              {
                resizingDefinitionIndex = (int)location;
                index = (int)location + 1;
                break;
              }
            case GridResizeBehavior.PreviousAndCurrent:
              {
                resizingDefinitionIndex = (int)location - 1;
                index = (int)location;
                break;
              }
            case GridResizeBehavior.PreviousAndNext:
            default:
              {
                resizingDefinitionIndex = (int)location - 1;
                index = (int)location + 1;
                break;
              }
          }
          int numDefinitions = _resizeData.ResizeDirection == GridResizeDirection.Columns
                             ? grid.ColumnDefinitions.Count
                             : grid.RowDefinitions.Count;
          // Both indices must exist in the grid. A splitter in the first or last definition, for
          // example, has no previous or next definition, so no drag is set up.
          if (resizingDefinitionIndex >= 0 && index < numDefinitions)
          {
            _resizeData.SplitterIndex = (int)location;
            _resizeData.Definition1Index = resizingDefinitionIndex;
            _resizeData.Definition1 = GetGridDefinition(grid, resizingDefinitionIndex, _resizeData.ResizeDirection);
            _resizeData.OriginalDefinition1Length = _resizeData.Definition1.Size;
            _resizeData.OriginalDefinition1ActualLength = GetActualLength(_resizeData.Definition1);
            _resizeData.Definition2Index = index;
            _resizeData.Definition2 = GetGridDefinition(grid, index, _resizeData.ResizeDirection);
            _resizeData.OriginalDefinition2Length = _resizeData.Definition2.Size;
            _resizeData.OriginalDefinition2ActualLength = GetActualLength(_resizeData.Definition2);

            // get the split behavior
            bool star1 = IsStar(_resizeData.Definition1);
            if (star1 && IsStar(_resizeData.Definition2))
            {
              // Easiest to handle: both definitions are star, so split it up.
              _resizeData.SplitBehavior = SplitBehavior.Split;
            }
            else
            {
              // only definition1 is star == resize definition 2; all other cases resize definition 1
              _resizeData.SplitBehavior = star1 ? SplitBehavior.ResizeDefinition2 : SplitBehavior.ResizeDefinition1;
            }
            return true;
          }
        }
      }

      return false;
    }

    private void CancelDragging()
    {
      // A preview splitter forwards cancellation to its owner, which removes the popup. With a
      // preview the real grid was never changed, so only direct drags need to restore the original
      // sizes.
      if (_parentSplitter != null)
      {
        this.FinishDragging();
        _parentSplitter.CancelDragging();
      }
      else
      {
        if (!this.ShowsPreview)
        {
          // Put everything back to the way it was
          SetLengths(_resizeData.OriginalDefinition1ActualLength, _resizeData.OriginalDefinition2ActualLength);
        }
      }
      this.FinishDragging();
    }

    private void FinishDragging()
    {
      RemovePreview();
      _dragPointer = null;
      _resizeData = null;
    }

    private void RemovePreview()
    {
      // The handler is detached and the host removed only while a preview exists. Removing a host
      // that is not present leaves the children unchanged.
      if (_previewGridSplitter != null && _parentGrid != null)
      {
        _previewGridSplitter.DraggingCompleted -= new EventHandler(PreviewGridSplitter_DraggingCompleted);
        if (_previewPopup != null)
        {
          _previewPopup.IsOpen = false;
        }
        _parentGrid.Children.Remove(_previewPopupHostGrid);
      }
    }

    private Grid GetGrid()
    {
      // Only the direct parent counts. Any other parent throws, including from a pointer press.
      Grid grid = this.Parent as Grid;
      if (grid == null)
      {
        throw new InvalidOperationException("C1GridSplitter only works when hosted in a Grid.");
      }
      return grid;
    }

    private static bool IsStar(DefinitionAbstraction definition)
    {
      // A definition wraps either a column or a row. When it is not a column, it is assumed to be
      // a row.
      return (definition.AsColumnDefinition != null)
               ? definition.AsColumnDefinition.Width.IsStar
               : definition.AsRowDefinition.Height.IsStar;
    }

    private static DefinitionAbstraction GetGridDefinition(Grid grid, int index, GridResizeDirection direction)
    {
      return (direction == GridResizeDirection.Columns)
               ? new DefinitionAbstraction(grid.ColumnDefinitions[index])
               : new DefinitionAbstraction(grid.RowDefinitions[index]);
    }

    private double FlipForRTL(double value)
    {
      return this.FlowDirection == FlowDirection.RightToLeft ? -value : value;
    }

    private static double GetActualLength(DefinitionAbstraction definition)
    {
      return (definition.AsColumnDefinition != null)
               ? definition.AsColumnDefinition.ActualWidth
               : definition.AsRowDefinition.ActualHeight;
    }

    private double[] GetDeltaConstraints()
    {
      double min;
      double max;

      double definition1Pixels = GetActualLength(_resizeData.Definition1);
      double minDefinition1Pixels = _resizeData.Definition1.MinSize;
      double maxDefinition1Pixels = _resizeData.Definition1.MaxSize;

      double definition2Pixels = GetActualLength(_resizeData.Definition2);
      double minDefinition2Pixels = _resizeData.Definition2.MinSize;
      double maxDefinition2Pixels = _resizeData.Definition2.MaxSize;

      // When the splitter sits in one of the resized definitions, that definition may not shrink
      // below the splitter's own thickness, so the bar can never be squeezed out of view.
      if (_resizeData.SplitterIndex == _resizeData.Definition1Index)
      {
        minDefinition1Pixels = Math.Max(minDefinition1Pixels, _resizeData.SplitterLength);
      }
      else if (_resizeData.SplitterIndex == _resizeData.Definition2Index)
      {
        minDefinition2Pixels = Math.Max(minDefinition2Pixels, _resizeData.SplitterLength);
      }

      // Both definitions change by opposite amounts, so the allowed delta range is the narrower of
      // the two ranges. For example, with size1=100, min1=20, size2=50 and max2=80, min is
      // -Math.Min(80, 30) = -30, because definition 2 can only grow by 30.
      if (_resizeData.SplitBehavior == SplitBehavior.Split)
      {
        // Constrain by:
        //   size1 >= minSize1
        //   size1 <= maxSize1
        //   size2 >= minSize2
        //   size2 <= maxSize2
        // where
        //   size1 = originalSize + delta
        //   size2 = originalSize - delta
        min = -Math.Min(definition1Pixels - minDefinition1Pixels, maxDefinition2Pixels - definition2Pixels);
        max = Math.Min(maxDefinition1Pixels - definition1Pixels, definition2Pixels - minDefinition2Pixels);
      }
      else if (_resizeData.SplitBehavior == SplitBehavior.ResizeDefinition1)
      {
        // Only definition 1 is written here, so only its own min and max limit the delta.
        // Definition 2 is left free to absorb the change as star space.
        min = minDefinition1Pixels - definition1Pixels;
        max = maxDefinition1Pixels - definition1Pixels;
      }
      else
      {
        // Only definition 2 is written, at size2 - delta. Keeping it within [min2, max2] therefore
        // bounds delta to [size2 - max2, size2 - min2], which is the mirrored form of the branch
        // above.
        min = definition2Pixels - maxDefinition2Pixels;
        max = definition2Pixels - minDefinition2Pixels;
      }

      return new double[2] { min, max };
    }

    /// <summary>
    /// Lengths are written through the dependency property, which works for both column and row
    /// definitions.
    /// </summary>
    private static void SetDefinitionLength(DefinitionAbstraction definition, GridLength length)
    {
      if (definition.AsColumnDefinition != null)
      {
        definition.AsColumnDefinition.SetValue(ColumnDefinition.WidthProperty, length);
      }
      else
      {
        definition.AsRowDefinition.SetValue(RowDefinition.HeightProperty, length);
      }
    }

    #endregion
  }
}
