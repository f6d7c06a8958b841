/*
 * Lays children out as a horizontal ring of full-size items and scrolls it by giving each child a
 * TranslateTransform whose X is the shared ring offset, wrapped so items leaving one edge reappear
 * at the other. Touch drags feed Offset through OnManipulationDelta at half speed. Inertia or
 * OnManipulationCompleted then snaps to the next item, the previous one or back to the current
 * one; MoveNext and MoveBack make the same step at once. _offset, _cumulativeOffset and
 * _selectedItem are shared by all these paths, and ArrangeOverride must run before Offset because
 * OffsetChildren casts each RenderTransform to TranslateTransform. A DispatcherTimer, when
 * present, delays making hidden children visible and raising PrepareElement for them.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.Xaml;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Represents the control that requires two-dimensional displaying of items (vertically and horizontally).
  /// </summary>
  /// <remarks>
  /// The control allow circular navigation for TouchScreen only (CanMove property)..
  /// </remarks>
  public partial class C1LoopPanel : Panel
  {
    /// <summary>
    /// Gets or sets the delay time for children layout. 0 - no delay, -1 - automatic delay calculation.
    /// </summary>
    [DefaultValue(0)]
    public int InvisibleChildrenLayoutDelay { get; set; }


    /// <summary>
    /// Gets or sets a value indicating whether property for possibility to do circular navigation.
    /// </summary>
    public bool CanMove { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether property for possibility to do select next element via SelectedIndex property.
    /// </summary>
    public bool CanMoveNext { get; set; }


    /// <summary>
    /// Gets or sets a value indicating whether property for possibility to do select back element via SelectedIndex property.
    /// </summary>
    public bool CanMoveBack { get; set; }


    /// <summary>
    /// Gets the index of the currently selected item in the control.
    /// </summary>
    public int SelectedIndex
    {
      get
      {
        return this._selectedItem;
      }
    }

    /// <summary>
    /// Event fired when selected item is changed.
    /// </summary>
    public EventHandler SelectionChanged;

    /// <summary>
    /// Event fired when items is preparing.
    /// </summary>
    public EventHandler<PrepareElementEventArgs> PrepareElement;

    /// <summary>
    /// Drag distance of the current gesture, reset in OnManipulationStarting; once its magnitude
    /// reaches one item width the step counts as finished.
    /// </summary>
    private double _cumulativeOffset;
    /// <summary>
    /// Total translation of the ring, kept strictly between -range and range, where range is
    /// Children.Count times _itemWidth.
    /// </summary>
    private double _offset;
    /// <summary>
    /// Index of the child shown in the viewport; GetNextIndex and GetPrevIndex wrap it at both
    /// ends.
    /// </summary>
    internal int _selectedItem;
    private bool _isLoaded;
    private TimeSpan _animationDuration;
    private DoubleAnimation _snapAnimation;
    private Slider _slider;
    private Storyboard _sb;
    /// <summary>
    /// Every child gets the panel's whole measured size, so _itemWidth is also the distance of one
    /// selection step.
    /// </summary>
    private double _itemHeight;
    private double _itemWidth;
    /// <summary>
    /// True while a touch drag is moving items; OnManipulationCompleted clears it first, even when
    /// it then returns early.
    /// </summary>
    private bool _isLooping;
    private DispatcherTimer _timer;

    /// <summary>
    /// Stops the timer before preparing, so each start yields one tick.
    /// </summary>
    private void _timer_Tick(object sender, object e)
    {
      StopTimer();
      PrepareItems();
    }

    private void PrepareItems()
    {
      // Does nothing before load; afterwards hidden children are made visible and laid out at
      // once, and every child except the selected one is passed to PrepareElement handlers.
      if (this._isLoaded)
      {
        for (var i = 0; i < this.Children.Count; i++)
        {
          UIElement item = this.Children[i];
          if (item.Visibility != Visibility.Visible)
          {
            item.Visibility = Visibility.Visible;
            item.UpdateLayout();
          }
          if (i != this._selectedItem)
          {
            OnPrepareElement(item);
          }
        }
      }
    }


    /// <summary>
    /// Gets a value indicating the panel will looping.
    /// </summary>
    public bool IsLooping
    {
      get { return this._isLooping; }
    }

    private void OnSelectionChanged()
    {
      // Raises SelectionChanged with null args; then, if a timer exists, it is cancelled and
      // PrepareItems is handed to PlatformIndependent.C1BeginInvoke instead of being called
      // inline.
      if (SelectionChanged != null)
      {
        SelectionChanged(this, null);
      }
      if (this._timer != null)
      {
        StopTimer();
        PlatformIndependent.C1BeginInvoke(this, () => this.PrepareItems());
      }
    }

    private void OnPrepareElement(UIElement item)
    {
      if (this.PrepareElement != null)
      {
        PrepareElement(this, new PrepareElementEventArgs(item));
      }
    }

    /// <inheritdoc/>
    protected override Size ArrangeOverride(Size finalSize)
    {
      // Child i is placed at x = (i - 1) * _itemWidth, so child 1 starts at the left edge and
      // child 0 sits one item to its left; ring scrolling comes only from the transforms.
      double x = -this._itemWidth;
      var children = this.Children;
      var count = children.Count;
      for (var i = 0; i < count; i++)
      {
        UIElement child = children[i];
        if (child != null)
        {
          var rect = new Rect(x, 0, this._itemWidth, this._itemHeight);
          if (child.Visibility == Visibility.Visible)
          {
            child.Arrange(rect);
          }
          // OffsetChildren casts RenderTransform to TranslateTransform, so any other transform is
          // replaced here.
          if (child.RenderTransform == null || !(child.RenderTransform is TranslateTransform))
          {
            child.RenderTransform = new TranslateTransform();
          }
          x += this._itemWidth;
        }
      }

      // Realigns the ring for the selection: Offset adds its argument to _offset, so index 0
      // brings _offset to +_itemWidth and any index above 1 brings it to -_itemWidth. E.g.
      // _itemWidth 300, _offset 50, index 0 gives Offset(250) and _offset 300. Index 1 leaves the
      // transforms as they are.
      switch (this._selectedItem)
      {
        case 1: return finalSize;
        case 0:
          Offset(this._itemWidth - this._offset);
          return finalSize;
        default:
          Offset(-this._itemWidth - this._offset);
          return finalSize;
      }
    }

    /// <inheritdoc/>
    protected override Size MeasureOverride(Size availableSize)
    {
      bool infiniteSpace = double.IsInfinity(availableSize.Height) || double.IsInfinity(availableSize.Width);

      var children = this.Children;
      var visibleChildrenCount = children.Count;

      // Before load only the selected child is measured, if that index exists; afterwards every
      // visible child is.
      if (!this._isLoaded && visibleChildrenCount >= this._selectedItem + 1)
      {
        for (var i = 0; i < visibleChildrenCount; i++)
        {
          if (i == this._selectedItem)
          {
            children[i].Measure(availableSize);
          }
        }
      }
      else
      {
        for (var i = 0; i < visibleChildrenCount; i++)
        {
          if (children[i].Visibility == Visibility.Visible)
          {
            children[i].Measure(availableSize);
          }
        }
      }

      // An unbounded dimension becomes the largest child DesiredSize in it, and a finite one still
      // grows if a child wants more. E.g. width infinite, height 200, children 120x250 and 150x180
      // give 150x250.
      if (infiniteSpace)
      {
        double w = double.IsInfinity(availableSize.Width) ? 0.0 : availableSize.Width;
        double h = double.IsInfinity(availableSize.Height) ? 0.0 : availableSize.Height;

        for (var i = 0; i < visibleChildrenCount; i++)
        {
          UIElement child = children[i];

          if (w < child.DesiredSize.Width) w = child.DesiredSize.Width;

          if (h < child.DesiredSize.Height) h = child.DesiredSize.Height;
        }

        availableSize.Width = w;
        availableSize.Height = h;
      }

      // The panel asks for the whole size and gives that size to each item.
      this._itemWidth = availableSize.Width;
      this._itemHeight = availableSize.Height;


      return availableSize;
    }

    private void OnManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
      this._isLooping = false;

      if (e == null || e.PointerDeviceType != PointerDeviceType.Touch || !this.CanMove) return;

      var translation = e.Cumulative.Translation;
      // A rightward drag needs CanMoveBack, a leftward one CanMoveNext.
      if (!(((translation.X > 0) && this.CanMoveBack)
        || ((translation.X < 0) && this.CanMoveNext))) return;

      // A magnitude of exactly one item width means inertia already moved and animated the
      // selection, so nothing more happens. Otherwise a drag past half an item snaps on: with
      // _itemWidth 300, _cumulativeOffset -160 moves next, while -100 snaps back to the current
      // item over 400 ms.
      if (Math.Abs(this._itemWidth - Math.Abs(this._cumulativeOffset)) != 0)
      {
        if (Math.Abs(this._cumulativeOffset) > (this._itemWidth / 2))
        {
          if (this._cumulativeOffset < 0)
          {
            this.MoveSelectionNext();
            AnimateToSelectedItem();
          }
          else
          {
            this.MoveSelectionBack();
            AnimateToSelectedItem();
          }
        }
        else
        {
          this._animationDuration = TimeSpan.FromMilliseconds(400);
          AnimateToSelectedItem();
        }
      }
      e.Handled = true;
    }

    private void OnManipulationStarting(object sender, ManipulationStartingRoutedEventArgs e)
    {
      this._cumulativeOffset = 0;
    }

    private void OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
    {
      e.Handled = true;
    }

    internal void MoveNext()
    {
      if (!this.CanMoveNext) return;

      // Shifts the ring one item left, advances the index with wraparound and raises
      // SelectionChanged right away, with no animation.
      Offset(-this._itemWidth);
      MoveSelectionNext();
      OnSelectionChanged();
    }

    private void MoveSelectionNext()
    {
      this._selectedItem = GetNextIndex();
    }

    private int GetNextIndex()
    {
      // An empty panel keeps the current index; the last index wraps to 0.
      if (this.Children.Count <= 0) return this._selectedItem;

      if (this._selectedItem != this.Children.Count - 1)
      {
        return this._selectedItem + 1;
      }
      return 0;
    }

    internal void MoveBack()
    {
      if (!this.CanMoveBack) return;

      // Mirror of MoveNext: shifts one item right, steps the index back with wraparound, raises
      // SelectionChanged.
      Offset(this._itemWidth);
      MoveSelectionBack();
      OnSelectionChanged();
    }

    private void MoveSelectionBack()
    {
      this._selectedItem = this.GetPrevIndex();
    }

    private int GetPrevIndex()
    {
      // An empty panel keeps the current index; index 0 wraps to the last child.
      if (this.Children.Count <= 0) return this._selectedItem;

      if (this._selectedItem != 0)
      {
        return this._selectedItem - 1;
      }
      return this.Children.Count - 1;
    }

    private void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
      if (e == null || e.PointerDeviceType != PointerDeviceType.Touch || !this.CanMove) return;

      var translation = e.Delta.Translation;
      // Deltas more vertical than horizontal are ignored, as are directions blocked by CanMoveBack
      // or CanMoveNext.
      if (Math.Abs(translation.X) < Math.Abs(translation.Y)) return;

      if (!(((translation.X > 0) && this.CanMoveBack)
        || ((translation.X < 0) && this.CanMoveNext))) return;

      this._isLooping = true;

      if (e.IsInertial)
      {
        // During inertia with speed above 1 and less than one item dragged, the move is finished
        // by an animation lasting half an item width divided by the speed, e.g. 300 / 2 / 3 = 50
        // ms. _cumulativeOffset is then set to a full item width, so later deltas and
        // OnManipulationCompleted leave it alone.
        if (Math.Abs(e.Velocities.Linear.X) > 1
          && (Math.Abs(this._cumulativeOffset) < this._itemWidth))
        {
          this._animationDuration = TimeSpan.FromMilliseconds((this._itemWidth / 2) / Math.Abs(e.Velocities.Linear.X));

          if (this._cumulativeOffset < 0)
          {
            MoveSelectionNext();
            AnimateToSelectedItem();
            this._cumulativeOffset = FlowDirection == FlowDirection.RightToLeft ? this._itemWidth : -this._itemWidth;
            e.Complete();
          }
          else if (this._cumulativeOffset > 0)
          {
            MoveSelectionBack();
            AnimateToSelectedItem();
            this._cumulativeOffset = FlowDirection == FlowDirection.RightToLeft ? -this._itemWidth : this._itemWidth;
            e.Complete();
          }
        }
        else e.Complete();
      }

      // Direct drags move the ring by half the finger distance, mirrored for right-to-left flow,
      // and stop after one item; any delta arriving while _sb is active ends the manipulation.
      if (this._sb.GetCurrentState() != ClockState.Active)
      {
        if (!e.IsInertial && (Math.Abs(this._cumulativeOffset) < this._itemWidth))
        {
          var delta = FlowDirection == FlowDirection.RightToLeft ? -translation.X : translation.X;
          Offset(delta / 2);
        }
      }
      else e.Complete();

    }

    private void _sb_Completed(object sender, object e)
    {
      // Raises SelectionChanged when _sb completes; MoveSelectionNext and MoveSelectionBack raise
      // nothing themselves.
      OnSelectionChanged();
    }

    private void OffsetChildren(int startIndex, int endIndex, double offset)
    {
      var count = this.Children.Count;
      if (count > 0)
      {
        for (int i = startIndex; i < endIndex; i++)
        {
          // Children with no transform are skipped; a transform of another type would make the
          // cast throw, which ArrangeOverride prevents.
          var translateTransform = (TranslateTransform)this.Children[i].RenderTransform;
          if (translateTransform != null)
          {
            translateTransform.X = offset;
          }
        }
      }
    }

    private void Offset(double offset)
    {
      if (this.Children == null || this.Children.Count == 0) return;

      // While the delay timer runs, the neighbour about to scroll in is made visible and prepared
      // at once: the next child for a negative offset, the previous one for a positive offset. The
      // timer is stopped and its interval set to 5 seconds.
      if ((this._timer != null) && (this._timer.IsEnabled))
      {
        this._timer.Stop();
        int index = offset < 0 ? GetNextIndex() : GetPrevIndex();
        UIElement itemWillBeArranged = this.Children[index];
        if (itemWillBeArranged.Visibility != Visibility.Visible)
        {
          itemWillBeArranged.Visibility = Visibility.Visible;
          itemWillBeArranged.UpdateLayout();
          OnPrepareElement(itemWillBeArranged);
        }
        this._timer.Interval = TimeSpan.FromSeconds(5);
      }

      var count = this.Children.Count;
      var range = count * this._itemWidth;
      // C# % keeps the dividend's sign, so _offset stays strictly between -range and range.
      this._offset = (this._offset + offset) % range;

      // Grows until its magnitude reaches one item width; the next call starts it over from this
      // offset.
      if (Math.Abs(this._cumulativeOffset) < this._itemWidth)
      {
        this._cumulativeOffset += offset;
      }
      else
      {
        this._cumulativeOffset = offset;
      }

      var overpart = (int)(Math.Abs(this._offset) / this._itemWidth);

      int bottom;
      double offset1;
      double offset2;
      // overpart counts the whole items the ring has moved. Children from bottom on get offset1
      // and those before it offset2; the two differ by range, so wrapped items land one ring
      // length away. E.g. 3 children of width 100 and _offset 150 give bottom 1, children 1 and 2
      // at -150 and child 0 at 150, placing them at -150, -50 and 50; _offset -150 gives the same
      // positions.
      if (this._offset > 0)
      {
        bottom = count - overpart - 1;
        if (this._offset % range == 0) bottom++;

        offset2 = this._offset;
        offset1 = this._offset - range;
      }
      else
      {
        bottom = overpart;
        offset1 = this._offset;
        offset2 = range + this._offset;
      }
      OffsetChildren(bottom, count, offset1);
      OffsetChildren(0, bottom, offset2);
    }

    private void OnSliderValueChanged(object sender, RangeBaseValueChangedEventArgs e)
    {
      // Slider moves translate the ring by the change in slider value.
      Offset(e.NewValue - e.OldValue);
    }

    private void OnClipSizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Clips the panel to its new size so translated children outside it are not drawn.
      var g = new RectangleGeometry();
      g.Rect = new Rect(new Point(0, 0), e.NewSize);
      Clip = g;
    }
  }
}
