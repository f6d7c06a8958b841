using System;
using System.Collections.Generic;
using System.Linq;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Animation;
using C1.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Composition;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;
using System.Runtime.InteropServices.WindowsRuntime;

namespace C1.Xaml.Tile
{
  /// <summary>
  /// Manages updating and animating C1Tile controls available on the current thread.
  /// </summary>
  /// <remarks>
  /// <para><b>C1TileService</b> is a static (shared in Visual Basic) class for updating
  /// and animating <see cref="C1TileBase"/> controls available on the current thread.</para>
  /// <para>The service registers tiles automatically and is ready to animate tiles as soon as
  /// they become visible and configured appropriately</para>
  /// <para>Tiles without the <see cref="FrameworkElement.Parent"/> property will never be animated.
  /// Hidden tiles of the tiles that are not actually rendered will not be animated
  /// either.</para>
  /// <para>Use the <see cref="FreezeTile"/> method to disable animation for an individual tile and
  /// the <see cref="UnfreezeTile"/> method to restore animation.</para>
  /// </remarks>
  public static class C1TileService
  {
    /// <summary>
    /// Each thread keeps its own lists, timer and random source, so the timer only touches tiles
    /// created on its own dispatcher thread. ThreadStatic fields get no per-thread initializer, so
    /// Initialize fills them lazily.
    /// </summary>
    [ThreadStatic]
    private static List<WeakReference> _enabledTiles;
    [ThreadStatic]
    private static List<WeakReference> _frozenTiles;
    [ThreadStatic]
    private static List<WeakReference> _suspendedTiles;

    [ThreadStatic]
    private static DispatcherTimer _timer;
    [ThreadStatic]
    private static Random _random;

    /// <summary>
    /// These settings are not ThreadStatic and are shared by every thread.
    /// </summary>
    private static int _maxAnimationNumber = 1;
    private static TimeSpan _updateInterval = TimeSpan.FromSeconds(5);
    private static int _maxSSeconds = 10;

    private static void Initialize()
    {
      // _random doubles as the "already initialized on this thread" marker. Unregister checks it
      // for the same purpose.
      if (_random == null)
      {
        _enabledTiles = new List<WeakReference>();
        _frozenTiles = new List<WeakReference>();
        _suspendedTiles = new List<WeakReference>();
        _random = new Random();
        _timer = new DispatcherTimer();
        _timer.Tick += OnTimerTick;
        StartTimer();
      }
    }

    /// <summary>
    /// Defines the maximal number of tiles to animate simultaneously.
    /// </summary>
    /// <remarks>Each animation may occur several times.</remarks>
    public static int MaxAnimationNumber 
    {
      get
      {
        return _maxAnimationNumber;
      }
      set
      {
        _maxAnimationNumber = value;
        StartTimer();
      }
    }

    /// <summary>
    /// Defines the interval between page animations.
    /// </summary>
    public static TimeSpan UpdateInterval 
    {
      get
      {
        return _updateInterval;
      }
      set
      {
        _updateInterval = value;
        // Integer division gives the number of half-second steps in the interval, e.g. 5 s gives
        // 5000 / 500 = 10. Ticks after the first are then spaced a random 0.5 to 5 s apart.
        // Intervals under 500 ms give 0, which leaves only the 500 ms step.
        _maxSSeconds = (int)value.TotalMilliseconds / 500;
        StartTimer();
      }
    }

    /// <summary>
    /// Identifies the <see cref="P:PreservePointerCapture" /> dependency
    /// property. 
    /// </summary>
    public readonly static DependencyProperty PreservePointerCaptureProperty =
        DependencyProperty.RegisterAttached("PreservePointerCapture", typeof(bool), typeof(C1TileService),
        new PropertyMetadata(false));

    /// <summary>
    /// Returns the value of the dependency property that indicates whether pointer capture should be preserved.
    /// </summary>
    /// <param name="obj">Target element.</param>
    /// <returns>The value of the <see cref="P:PreservePointerCapture" /> property.</returns>
    public static bool GetPreservePointerCapture(FrameworkElement obj) 
    {
      return (bool)obj.GetValue(PreservePointerCaptureProperty);
    }

    /// <summary>
    /// Sets the value of the dependency property that indicates whether pointer capture should be preserved.
    /// </summary>
    /// <param name="obj">Target element.</param>
    /// <param name="value">The value of the <see cref="P:PreservePointerCapture" /> property.</param>
    public static void SetPreservePointerCapture(FrameworkElement obj, bool value) 
    {
      obj.SetValue(PreservePointerCaptureProperty, value);
    }

    #region PointerDownAnimation

    private static readonly string PointerDownStoryboard = "PointerDownAnimation";
    private static int ROTATION_FACTOR = 30;
    private static int MIN_ROTATION = 6;

    /// <summary>
    /// Identifies the <see cref="P:PointerDownAnimation" /> dependency
    /// property. 
    /// </summary>
    public readonly static DependencyProperty PointerDownAnimationProperty =
        DependencyProperty.RegisterAttached("PointerDownAnimation", typeof(bool), typeof(C1TileService),
        new PropertyMetadata(false, OnPointerDownAnimationChanged));

    /// <summary>
    /// Returns the value of the dependency property that indicates if the control should animate when pointed down.
    /// </summary>
    /// <param name="obj">Target element.</param>
    /// <returns>The value of the <see cref="P:PointerDownAnimation" /> property.</returns>
    public static bool GetPointerDownAnimation(FrameworkElement obj) 
    {
      return (bool)obj.GetValue(PointerDownAnimationProperty);
    }

    /// <summary>
    /// Sets the value of the dependency property that indicates if the control should animate when pointed down.
    /// </summary>
    /// <param name="obj">Target element.</param>
    /// <param name="value">The value of the <see cref="P:PointerDownAnimation" /> property.</param>
    public static void SetPointerDownAnimation(FrameworkElement obj, bool value) 
    {
      obj.SetValue(PointerDownAnimationProperty, value);
    }

    private static void OnPointerDownAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var el = d as FrameworkElement;
      if (el != null)
      {
        // Add or remove event handler
        if ((bool)e.NewValue == true)
        {
          // handledEventsToo is true, so the animation still starts when the control itself marks
          // the press as handled.
          el.AddHandler(FrameworkElement.PointerPressedEvent, new PointerEventHandler(el_PointerPressed), true);
        }
        else
        {
          ClearPointerDownAnimation(el);
        }
      }
    }

    private static void ClearPointerDownAnimation(FrameworkElement target)
    {
      if (target != null)
      {
        target.RemoveHandler(FrameworkElement.PointerPressedEvent, new PointerEventHandler(el_PointerPressed));
        target.PointerMoved -= HandlePointerMoved;
        target.PointerCaptureLost -= el_PointerCaptureLost;
        target.RemoveHandler(FrameworkElement.PointerReleasedEvent, new PointerEventHandler(el_PointerReleased));

        if (target.Resources.ContainsKey(PointerDownStoryboard))
        {
          (target.Resources[PointerDownStoryboard] as Storyboard).Stop();

          // The storyboard is removed only when this service created it, as the flag marks. A
          // storyboard placed in Resources under the same key by the element's owner is stopped
          // but kept.
          if (target.Resources.ContainsKey("removePointerDownStoryboard"))
          {
            target.Resources.Remove(PointerDownStoryboard);
            target.Resources.Remove("removePointerDownStoryboard");
          }
        }

        target.ReleasePointerCaptures();
      }
    }

    private static void el_PointerReleased(object sender, PointerRoutedEventArgs e)
    {
      StopPointerAnimation(sender as FrameworkElement, e);
    }

    private static void el_PointerCaptureLost(object sender, PointerRoutedEventArgs e)
    {
      StopPointerAnimation(sender as FrameworkElement, e);
    }

    /// <summary>
    /// Stops the animation if the control animated on PointerDown was moved.
    /// </summary>
    /// <param name="sender">Target element.</param>
    /// <param name="e">Specifies arguments of PointerMoved event.</param>
    public static void HandlePointerMoved(object sender, PointerRoutedEventArgs e)
    {
      uint pointerId = e.Pointer.PointerId;
      // Any change from the pressed position, however small, ends the animation.
      if (trackPoints.ContainsKey(pointerId) && trackPoints[pointerId] != e.GetCurrentPoint(Window.Current.Content).Position)
      {
        StopPointerAnimation(sender as FrameworkElement, e);
      }
    }

    private static Dictionary<uint, Point> trackPoints = new Dictionary<uint, Point>();

    /// <summary>
    /// Stops the animation if the control animated on PointerDown.
    /// </summary>
    /// <param name="target">Target element.</param>
    /// <param name="e">Specifies arguments of event.</param>
    public static void StopPointerAnimation(FrameworkElement target, PointerRoutedEventArgs e)
    {
      if (target != null)
      {
        trackPoints.Remove(e.Pointer.PointerId);
        target.PointerMoved -= HandlePointerMoved;
        target.PointerCaptureLost -= el_PointerCaptureLost;
        target.RemoveHandler(FrameworkElement.PointerReleasedEvent, new PointerEventHandler(el_PointerReleased));

        if (target.Resources.ContainsKey(PointerDownStoryboard))
        {
          (target.Resources[PointerDownStoryboard] as Storyboard).Stop();

          if (target.Resources.ContainsKey("removePointerDownStoryboard"))
          {
            target.Resources.Remove(PointerDownStoryboard);
            target.Resources.Remove("removePointerDownStoryboard");
          }
        }

        // With PreservePointerCapture set, the element keeps the pointer capture it took in
        // el_PointerPressed.
        if (!GetPreservePointerCapture(target))
        {
          target.ReleasePointerCapture(e.Pointer);
        }
      }
    }

    private static void el_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
      var el = sender as FrameworkElement;

      if (el != null)
      {
        // Stop animation if needed
        StopPointerAnimation(el, e);

        // The position of the pointer
        Point pt = e.GetCurrentPoint(el).Position;
        // Stored in window coordinates so the move check is not affected by the element's own tilt
        // or shrink.
        trackPoints[e.Pointer.PointerId] = e.GetCurrentPoint(Window.Current.Content).Position;

        // The center of the element
        Point center = new Point(el.ActualWidth / 2, el.ActualHeight / 2);

        Storyboard storyboard = null;

        // The direction where pressed
        if (!el.Resources.ContainsKey(PointerDownStoryboard))
        {
          storyboard = new Storyboard();
          el.Resources.Add(PointerDownStoryboard, storyboard);
          el.Resources.Add("removePointerDownStoryboard", true);

          double dX = pt.X - center.X;
          double dY = pt.Y - center.Y;

          // No real direction, shrink
          if (Math.Abs(dX) < center.X / 10 && Math.Abs(dY) < center.Y / 10)
          {
            if (el.RenderTransform == null || !(el.RenderTransform is ScaleTransform))
            {
              el.RenderTransform = new ScaleTransform();
            }

            (el.RenderTransform as ScaleTransform).CenterX = center.X;
            (el.RenderTransform as ScaleTransform).CenterY = center.Y;

            DoubleAnimation scaleXAnimation = new DoubleAnimation();
            scaleXAnimation.To = 0.95;
            scaleXAnimation.From = 1;
            scaleXAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            Storyboard.SetTarget(scaleXAnimation, el);
            scaleXAnimation.SetValue(Storyboard.TargetPropertyProperty, "(UIElement.RenderTransform).ScaleX");
            storyboard.Children.Add(scaleXAnimation);

            DoubleAnimation scaleYAnimation = new DoubleAnimation();
            scaleYAnimation.To = 0.95;
            scaleYAnimation.From = 1;
            scaleYAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            Storyboard.SetTarget(scaleYAnimation, el);
            scaleYAnimation.SetValue(Storyboard.TargetPropertyProperty, "(UIElement.RenderTransform).ScaleY");
            storyboard.Children.Add(scaleYAnimation);
          }
          else // Rotate element
          {
            if (el.Projection == null)
            {
              el.Projection = new PlaneProjection();
            }

            // larger adjustment in X direction
            bool adjustEinXDirection = Math.Abs(dX) > Math.Abs(dY);

            DoubleAnimation rotationXAnimation = new DoubleAnimation();
            Storyboard.SetTarget(rotationXAnimation, el);

            DoubleAnimation centerXAnimation = new DoubleAnimation();
            Storyboard.SetTarget(centerXAnimation, el);

            if (adjustEinXDirection)
            {
              rotationXAnimation.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).RotationY");
              // The rotation grows with distance from the centre. For width 200 and dX = 50 it is
              // -50 * 30 / 200 = -7.5 degrees, and at the edge (dX = 100) it is -15.
              rotationXAnimation.To = -dX * ROTATION_FACTOR / el.ActualWidth;
              centerXAnimation.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).CenterOfRotationX");
              // The pivot goes to the edge opposite the press. A press on the right gives a
              // negative angle and pivot 0 (the left edge), so the pressed side sinks.
              centerXAnimation.To = rotationXAnimation.To < 0 ? 0 : 1;
            }
            else
            {
              rotationXAnimation.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).RotationX");
              rotationXAnimation.To = dY * ROTATION_FACTOR / el.ActualHeight;
              centerXAnimation.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).CenterOfRotationY");
              // Same rule for the vertical axis: a press below the centre gives a positive angle
              // and pivots on the top edge.
              centerXAnimation.To = rotationXAnimation.To > 0 ? 0 : 1;
            }

            // correct minimal value
            if (Math.Abs(rotationXAnimation.To.Value) < MIN_ROTATION)
            {
              rotationXAnimation.To = Math.Sign(rotationXAnimation.To.Value) * MIN_ROTATION;
            }

            rotationXAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            // Zero duration moves the pivot at once, before the rotation plays.
            centerXAnimation.Duration = new Duration(TimeSpan.Zero);

            storyboard.Children.Add(rotationXAnimation);
            storyboard.Children.Add(centerXAnimation);
          }
        }
        else
        {
          // A storyboard kept in Resources is reused as is, so its direction is not recomputed
          // from this press.
          storyboard = el.Resources[PointerDownStoryboard] as Storyboard;
        }

        // Capture keeps move, release and capture-lost events coming to this element while the
        // pointer is down.
        el.CapturePointer(e.Pointer);
        el.PointerMoved += HandlePointerMoved;
        el.PointerCaptureLost += el_PointerCaptureLost;
        el.AddHandler(FrameworkElement.PointerReleasedEvent, new PointerEventHandler(el_PointerReleased), true);

        storyboard.Begin();
      }
    }

    #endregion PointerDownAnimation

    private static void OnTimerTick(object sender, object e)
    {
      // Stopped first so the new random Interval below takes effect when the timer is started
      // again.
      _timer.Stop();
      // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
      for (int i = _suspendedTiles.Count - 1; i >= 0; i--)
      {
        C1TileBase c1Tile = _suspendedTiles[i].Target as C1TileBase;
        if (c1Tile == null)
        {
          _suspendedTiles.RemoveAt(i);
          continue;
        }
        c1Tile._suspendCount--;
        if (c1Tile._suspendCount == 0)
        {
          _enabledTiles.Add(_suspendedTiles[i]);
          _suspendedTiles.RemoveAt(i);
        }
      }

      if (_enabledTiles.Count > 0)
      {
        // Next's upper bound is exclusive, so between 1 and MaxAnimationNumber tiles are updated
        // this tick.
        int itemsToAnimate = _random.Next(1, MaxAnimationNumber + 1);
        // Stops early when fewer tiles are enabled than were picked, so a tile is never picked
        // twice in one tick.
        for (int cnt = 0; cnt < itemsToAnimate && _enabledTiles.Count > 0; cnt++)
        {
          int index = _random.Next(_enabledTiles.Count);
          C1TileBase c1Tile = _enabledTiles[index].Target as C1TileBase;
          if (c1Tile == null)
          {
            _enabledTiles.RemoveAt(index);
            continue;
          }
          c1Tile.UpdateTile();
          // A freshly updated tile sits out two ticks. Each tick decrements the count, and the
          // tile returns to _enabledTiles when it reaches 0.
          c1Tile._suspendCount = 2;
          _suspendedTiles.Add(_enabledTiles[index]);
          _enabledTiles.RemoveAt(index);
        }
      }
      else if (_suspendedTiles.Count == 0)
      {
        // With no enabled or suspended tiles, the timer stays stopped. Register and UnfreezeTile
        // restart it through StartTimer.
        return;
      }

      // Next's upper bound is exclusive, so this picks 1.._maxSSeconds steps of 500 ms. This
      // random spacing replaces the fixed UpdateInterval used for the first tick.
      _timer.Interval = TimeSpan.FromMilliseconds(_random.Next(1, _maxSSeconds + 1) * 500);
      _timer.Start();
    }
    
    /// <summary>
    /// Registers the given tile for animation.
    /// </summary>
    /// <param name="tile">The tile to register.</param>
    public static void Register(C1TileBase tile)
    {
      // Tiles are never registered in the designer, so no timer runs there.
      if (!IsDesignTime)
      {
        Initialize();
        AddTile(tile.IsFrozen ? _frozenTiles : _enabledTiles, tile);
        StartTimer();
      }
    }

    /// <summary>
    /// Removes the given tile from animation.
    /// </summary>
    /// <param name="tile">The tile to unregister.</param>
    public static void Unregister(C1TileBase tile)
    {
      // the _random might be null on UnLoaded if OnLoaded operation run wrong. 
      if (_random != null)
      {
        RemoveTile(_enabledTiles, tile);
        RemoveTile(_frozenTiles, tile);
        RemoveTile(_suspendedTiles, tile);
      }
    }

    private static void RemoveTile(List<WeakReference> list, C1TileBase tile)
    {
      for (int i = 0; i < list.Count; i++)
      {
        // Matches by reference and removes only the first entry found.
        if (list[i].Target == tile)
        {
          list.RemoveAt(i);
          break;
        }
      }
    }

    private static void AddTile(List<WeakReference> list, C1TileBase tile)
    {
      // Prunes entries whose tiles were collected while checking for duplicates, so a tile is
      // listed at most once.
      for (int i = list.Count - 1; i >= 0; i--)
      {
        if (!list[i].IsAlive)
        {
          list.RemoveAt(i);
        }
        else
        {
          if (list[i].Target == tile)
          {
            return;
          }
        }
      }
      list.Add(new WeakReference(tile));
    }
    
    /// <summary>
    /// Freezes the animation for the given C1Tile control.
    /// </summary>
    /// <param name="tile">The C1Tile control to freeze its animation.</param>
    public static void FreezeTile(C1TileBase tile)
    {
      Initialize();
      // Removed from every active list first so the timer can no longer pick or re-enable a frozen
      // tile.
      RemoveTile(_suspendedTiles, tile);
      RemoveTile(_enabledTiles, tile);
      AddTile(_frozenTiles, tile);
    }

    /// <summary>
    /// Unfreezes the animation for the given C1Tile control.
    /// </summary>
    /// <param name="tile">The C1Tile control to unfreeze its animation.</param>
    public static void UnfreezeTile(C1TileBase tile)
    {
      Initialize();
      // A suspended tile goes straight back to enabled rather than waiting out its remaining
      // ticks.
      RemoveTile(_suspendedTiles, tile);
      RemoveTile(_frozenTiles, tile);
      AddTile(_enabledTiles, tile);
      StartTimer();
    }

    private static bool IsDesignTime
    {
      get
      {
        return DesignMode.DesignModeEnabled;
      }
    }

    private static void StartTimer()
    {
      if (_timer == null)
      {
        return;
      }
      if (_timer.IsEnabled)
      {
        // A running timer is stopped when either setting is not positive. Otherwise its current
        // interval is left alone.
        if (_maxAnimationNumber <= 0 || _updateInterval.TotalMilliseconds <= 0)
        {
          _timer.Stop();
        }
      }
      else
      {
        if (_maxAnimationNumber > 0 && _updateInterval.TotalMilliseconds > 0)
        {
          // The first tick after a start uses UpdateInterval, while later ticks use the random
          // spacing from OnTimerTick.
          _timer.Interval = _updateInterval;
          _timer.Start();
        }
      }
    }

  }

}
