using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.ApplicationModel;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Tile
{
    /// <summary>
    /// Defines a service that animates C1Tiles.
    /// </summary>
    public static class C1TileService
    {
        static C1TileService()
        {
            _timer.Tick += OnTimerTick;
            MaxAnimationNumber = 1;
        }

        private static List<WeakReference> _enabledTiles = new List<WeakReference>();
        private static List<WeakReference> _frozenTiles = new List<WeakReference>();
        private static List<WeakReference> _suspendedTiles = new List<WeakReference>();
        private static DispatcherTimer _timer = new DispatcherTimer();
        private static Random _random = new Random();

        private static int _maxAnimationNumber = 1;

        /// <summary>
        /// Gets or sets the maximum number of tiles updated at the same time.
        /// </summary>
        public static int MaxAnimationNumber
        {
            get { return _maxAnimationNumber; }

            set
            {
                _maxAnimationNumber = value;
                StartTimer();
            }
        }

        private static TimeSpan _updateInterval = TimeSpan.FromSeconds(5);
        private static int _maxSSeconds = 10;

        /// <summary>
        /// Gets or sets the interval for the next update.
        /// Actual interval will be randomly selected in multiples of half a second up to this interval.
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
                // The cast binds to TotalMilliseconds before the division, so this is integer
                // division that truncates. For example, 5 s gives 5000 / 500 = 10 steps, and 1.2 s
                // gives 1200 / 500 = 2 steps. Anything under 500 ms gives 0, which OnTimerTick
                // still treats as one step.
                _maxSSeconds = (int)value.TotalMilliseconds / 500;
                StartTimer();
            }
        }

        /// <summary>
        /// The identifier for the PreservePointerCaptureProperty DependencyProperty.
        /// This parameter represents a dependency property that will be attached
        /// on the owning FrameworkElement.
        /// </summary>
        /// <remarks>
        /// Set value of this property to true if you want capture to be preserved.<br/>
        /// This parameter will be used when the pointer down animation is stopped.
        /// </remarks>
        public static readonly DependencyProperty PreservePointerCaptureProperty =
            DependencyProperty.RegisterAttached(
                "PreservePointerCapture",
                typeof(bool),
                typeof(C1TileService),
                new PropertyMetadata(false)
            );

        /// <summary>
        /// Gets the PreservePointerCapture dependency property value.
        /// </summary>
        /// <param name="obj">FrameworkElement that contains property value.</param>
        /// <returns>Current value of PreservePointerCapture property.</returns>
        public static bool GetPreservePointerCapture(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PreservePointerCaptureProperty);
        }

        /// <summary>
        /// Sets the PreservePointerCapture dependency property.
        /// </summary>
        /// <param name="obj">FrameworkElement that contains property value.</param>
        /// <param name="value">New value of PreservePointerCapture property.</param>
        public static void SetPreservePointerCapture(FrameworkElement obj, bool value)
        {
            obj.SetValue(PreservePointerCaptureProperty, value);
        }

        private static readonly string PointerDownStoryboard = "PointerDownAnimation";
        // Determines speed of rotation
        private static int ROTATION_FACTOR = 30;
        private static int MIN_ROTATION = 6;

        /// <summary>
        /// The identifier for the PointerDownAnimationProperty DependencyProperty.
        /// This parameter represents a dependency property that will be attached
        /// on the owning FrameworkElement.
        /// </summary>
        /// <remarks>
        /// When enabled, an animation is run when user clicks on the tile.<br/>
        /// Animation consists of scaling if pointer is pressed in or 3D rotation if pointer is pressed at the edge of tile.
        /// </remarks>
        public static readonly DependencyProperty PointerDownAnimationProperty =
            DependencyProperty.RegisterAttached(
                "PointerDownAnimation",
                typeof(bool),
                typeof(C1TileService),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(OnPointerDownAnimationChanged))
            );

        /// <summary>
        /// Gets the PointerDownAnimation dependency property value.
        /// </summary>
        /// <param name="obj">FrameworkElement that contains property value.</param>
        /// <returns>Current value of PointerDownAnimation property.</returns>
        public static bool GetPointerDownAnimation(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PointerDownAnimationProperty);
        }

        /// <summary>
        /// Sets the PointerDownAnimation dependency property.
        /// </summary>
        /// <param name="obj">FrameworkElement that contains property value.</param>
        /// <param name="value">New value of PointerDownAnimation property.</param>
        public static void SetPointerDownAnimation(FrameworkElement obj, bool value)
        {
            obj.SetValue(PointerDownAnimationProperty, value);
        }

        private static void OnPointerDownAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;

            if (target != null)
            {
                if ((bool)e.NewValue)
                {
                    // Passing handledEventsToo as true makes the press animation run even when a
                    // child control has already handled the pressed event.
                    target.AddHandler(FrameworkElement.PointerPressedEvent, new PointerEventHandler(el_PointerPressed), true);
                }
                else
                {
                    ClearPointerDownAnimation(target);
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
                    var sb = target.Resources[PointerDownStoryboard] as Storyboard;
                    sb.Stop();
                    if (target.Resources.ContainsKey("removePointerDownStoryboard"))
                    {
                        target.Resources.Remove(PointerDownStoryboard);
                        target.Resources.Remove("removePointerDownStoryboard");
                    }
                }
                // All captures are released here, whatever PreservePointerCapture is set to.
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

        private static Dictionary<uint, Point> trackPoints = new Dictionary<uint, Point>();

        /// <summary>
        /// Stops the pointer animation if the pointer has moved since it was pressed.
        /// </summary>
        /// <param name="sender">Sender FrameworkElement</param>
        /// <param name="e">Pointer event arguments</param>
        public static void HandlePointerMoved(object sender, PointerRoutedEventArgs e)
        {
            uint pointerId = e.Pointer.PointerId;

            if (trackPoints.ContainsKey(pointerId) && trackPoints[pointerId] != e.GetCurrentPoint(Window.Current.Content).Position)
            {
                StopPointerAnimation(sender as FrameworkElement, e);
            }
        }

        /// <summary>
        /// Stops pointer animation and releases pointer capture.
        /// </summary>
        /// <param name="target">Target FrameworkElement.</param>
        /// <param name="e">Allows messaging passed to handlers of routed events.</param>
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
                    var sb = target.Resources[PointerDownStoryboard] as Storyboard;
                    sb.Stop();
                    if (target.Resources.ContainsKey("removePointerDownStoryboard"))
                    {
                        target.Resources.Remove(PointerDownStoryboard);
                        target.Resources.Remove("removePointerDownStoryboard");
                    }
                }
                // With PreservePointerCapture set, the element keeps the pointer capture after the
                // animation stops.
                if (!GetPreservePointerCapture(target))
                {
                    target.ReleasePointerCapture(e.Pointer);
                }
            }
        }

        private static void el_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            FrameworkElement target = sender as FrameworkElement;
            if (target != null)
            {
                // Any earlier press state on this element is cleared first, so the handlers
                // attached below are not stacked on repeated presses.
                StopPointerAnimation(target, e);

                Point mousePoint = e.GetCurrentPoint(target).Position;

                // The press position is stored in window coordinates per pointer id.
                // HandlePointerMoved compares against it, so any movement at all ends the
                // animation.
                trackPoints[e.Pointer.PointerId] = e.GetCurrentPoint(Window.Current.Content).Position;
                // Despite its name, this point is the centre of the element, not the pointer
                // position.
                Point pointerPos = new Point(target.ActualWidth / 2, target.ActualHeight / 2);
                Storyboard storyboard = null;

                // The storyboard is built once, on the first press, and is cached in Resources.
                // Later presses replay it with the direction chosen on that first press until
                // StopPointerAnimation removes it. The "removePointerDownStoryboard" marker tells
                // the stop code that this service added the storyboard and may remove it.
                if (!target.Resources.ContainsKey(PointerDownStoryboard))
                {
                    storyboard = new Storyboard();
                    target.Resources.Add(PointerDownStoryboard, storyboard);
                    target.Resources.Add("removePointerDownStoryboard", true);

                    double x = mousePoint.X - pointerPos.X;
                    double y = mousePoint.Y - pointerPos.Y;
                    // A press within a tenth of the half-size of the centre scales the element
                    // down. For a 200x200 element that is within 10 px of (100,100). Any other
                    // press tilts the element instead.
                    if (Math.Abs(x) < pointerPos.X / 10 && Math.Abs(y) < pointerPos.Y / 10)
                    {
                        // An existing RenderTransform that is not a ScaleTransform is replaced,
                        // because the animation paths below expect a ScaleTransform.
                        if (target.RenderTransform == null || !(target.RenderTransform is ScaleTransform))
                        {
                            target.RenderTransform = new ScaleTransform();
                        }
                        (target.RenderTransform as ScaleTransform).CenterX = pointerPos.X;
                        (target.RenderTransform as ScaleTransform).CenterY = pointerPos.Y;

                        DoubleAnimation scaleXAnim = new DoubleAnimation();
                        scaleXAnim.To = 0.95;
                        scaleXAnim.From = 1;
                        scaleXAnim.Duration = new Duration(TimeSpan.FromMilliseconds(100));

                        Storyboard.SetTarget(scaleXAnim, target);
                        scaleXAnim.SetValue(Storyboard.TargetPropertyProperty, "(UIElement.RenderTransform).ScaleX");
                        storyboard.Children.Add(scaleXAnim);

                        DoubleAnimation scaleYAnim = new DoubleAnimation();
                        scaleYAnim.To = 0.95;
                        scaleYAnim.From = 1;
                        scaleYAnim.Duration = new Duration(TimeSpan.FromMilliseconds(100));

                        Storyboard.SetTarget(scaleYAnim, target);
                        scaleYAnim.SetValue(Storyboard.TargetPropertyProperty, "(UIElement.RenderTransform).ScaleY");
                        storyboard.Children.Add(scaleYAnim);
                    }
                    else
                    {
                        if (target.Projection == null)
                        {
                            target.Projection = new PlaneProjection();
                        }
                        // The element rotates about the axis that matches the larger offset from
                        // the centre, and tilts away from the press point.
                        bool rotateXisMouseX = Math.Abs(x) > Math.Abs(y);

                        DoubleAnimation rotationAnim = new DoubleAnimation();
                        Storyboard.SetTarget(rotationAnim, target);

                        DoubleAnimation centerRotationAnim = new DoubleAnimation();
                        Storyboard.SetTarget(centerRotationAnim, target);

                        if (rotateXisMouseX)
                        {
                            rotationAnim.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).RotationY");
                            // The angle is the offset scaled by ROTATION_FACTOR over the size. For
                            // example, a press 80 px right of centre on a 200 px element gives -80
                            // * 30 / 200 = -12 degrees, and the press edge is at most 15 degrees.
                            rotationAnim.To = -x * ROTATION_FACTOR / target.ActualWidth;
                            centerRotationAnim.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).CenterOfRotationX");
                            // The pivot is set to the edge opposite the press, so the pressed side
                            // sinks. With a zero duration the pivot jumps there immediately.
                            centerRotationAnim.To = (rotationAnim.To < 0) ? 0 : 1;
                        }
                        else
                        {
                            rotationAnim.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).RotationX");
                            rotationAnim.To = y * ROTATION_FACTOR / target.ActualHeight;
                            centerRotationAnim.SetValue(Storyboard.TargetPropertyProperty, "(FrameworkElement.Projection).CenterOfRotationY");
                            centerRotationAnim.To = (rotationAnim.To > 0) ? 0 : 1;
                        }

                        // Small tilts are raised to MIN_ROTATION so the press stays visible. For
                        // example, -2 becomes -6. A To value of exactly 0 keeps sign 0 and stays
                        // at 0.
                        if (Math.Abs((double)rotationAnim.To) < MIN_ROTATION)
                        {
                            rotationAnim.To = Math.Sign((double)rotationAnim.To) * MIN_ROTATION;
                        }
                        rotationAnim.Duration = new Duration(TimeSpan.FromMilliseconds(100));
                        centerRotationAnim.Duration = new Duration(TimeSpan.Zero);

                        storyboard.Children.Add(rotationAnim);
                        storyboard.Children.Add(centerRotationAnim);
                    }
                }
                else
                {
                    storyboard = target.Resources[PointerDownStoryboard] as Storyboard;
                }
                target.CapturePointer(e.Pointer);
                target.PointerMoved += HandlePointerMoved;
                target.PointerCaptureLost += el_PointerCaptureLost;
                target.AddHandler(FrameworkElement.PointerReleasedEvent, new PointerEventHandler(el_PointerReleased), true);
                storyboard.Begin();
            }
        }

        private static void OnTimerTick(object sender, object e)
        {
            // The timer is stopped first so that Interval can be reassigned below. When nothing is
            // left to animate, the early return leaves it stopped, and only StartTimer restarts
            // it.
            _timer.Stop();
            // The loop runs backwards so that RemoveAt does not shift entries that have not been
            // visited yet. Each tick counts a suspended tile down by one, so a tile refreshed with
            // a count of 2 sits out one full tick and becomes eligible again on the second tick
            // after its update.
            for (int i = _suspendedTiles.Count - 1; i >= 0; i--)
            {
                C1TileBase tile = _suspendedTiles[i].Target as C1TileBase;
                if (tile == null)
                {
                    _suspendedTiles.RemoveAt(i);
                    continue;
                }
                tile._suspendCount--;
                if (tile._suspendCount == 0)
                {
                    _enabledTiles.Add(_suspendedTiles[i]);
                    _suspendedTiles.RemoveAt(i);
                }
            }
			if (_enabledTiles.Count > 0)
			{
				// Random.Next has an exclusive upper bound, so this draws between 1 and
				// MaxAnimationNumber tiles inclusive. The loop guard stops early if fewer enabled
				// tiles remain.
				int number = _random.Next(1, MaxAnimationNumber + 1);

				for (int i = 0; i < number && _enabledTiles.Count > 0; i++)
				{
					int index = _random.Next(_enabledTiles.Count);
					C1TileBase tile = _enabledTiles[index].Target as C1TileBase;
					if (tile == null)
					{
						_enabledTiles.RemoveAt(index);
						continue;
					}
					tile.UpdateTile();
					// A tile moves from enabled to suspended as soon as it is updated. Because of
					// this, it cannot be picked twice in the same tick, and it rests before its
					// next update.
					tile._suspendCount = 2;
					_suspendedTiles.Add(_enabledTiles[index]);
					_enabledTiles.RemoveAt(index);
				}
			}
			else if (_suspendedTiles.Count == 0)
			{
				return;
			}

			// Each tick picks a new random interval of 1 to _maxSSeconds half-second steps, so a 5
			// s UpdateInterval gives a wait between 500 ms and 5000 ms. This is at least 500 ms
			// even when _maxSSeconds is 0, because Random.Next(1, 1) returns 1.
			_timer.Interval = TimeSpan.FromMilliseconds(_random.Next(1, _maxSSeconds + 1) * 500);
            _timer.Start();
        }

        /// <summary>
        /// Registers tile in the service.
        /// </summary>
        /// <param name="tile">C1Tile instance that will be animated.</param>
        public static void Register(C1TileBase tile)
        {
            // In the designer no tile is tracked and the timer is never started.
            if (!IsDesignTime)
            {
                // A tile registered while IsFrozen is set goes into the frozen list and is not
                // animated until UnfreezeTile is called.
                AddTile(tile.IsFrozen ? _frozenTiles : _enabledTiles, tile);
                StartTimer();
            }
        }

        /// <summary>
        /// Unregisters tile from the service.
        /// </summary>
        /// <param name="tile">C1Tile instance that will no longer be animated.</param>
        public static void Unregister(C1TileBase tile)
        {
            RemoveTile(_enabledTiles, tile);
            RemoveTile(_frozenTiles, tile);
            RemoveTile(_suspendedTiles, tile);
        }

        /// <summary>
        /// Only the first match is removed. AddTile never adds duplicates, so the first match is
        /// the only one.
        /// </summary>
        private static void RemoveTile(List<WeakReference> list, C1TileBase tile)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Target == tile)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Dead weak references are pruned while scanning for the tile, and the scan returns early
        /// if the tile is already present. So a tile appears at most once per list, though entries
        /// after a match are not pruned.
        /// </summary>
        private static void AddTile(List<WeakReference> list, C1TileBase tile)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!list[i].IsAlive)
                {
                    list.RemoveAt(i);
                }
                else if (list[i].Target == tile)
                {
                    return;
                }
            }
            list.Add(new WeakReference(tile));
        }

        /// <summary>
        /// Freezes tile in the service.
        /// </summary>
        /// <param name="tile">C1Tile instance that will no longer be animated.</param>
        /// <remarks>
        /// Example of use: when user opens application bar.
        /// Unlike tile being enabled via Unregister/Register, it will remember state when unfrozen in the service.
        /// </remarks>
        public static void FreezeTile(C1TileBase tile)
        {
            // The tile is taken out of the suspended and enabled lists before being added to the
            // frozen list, so a frozen tile is never picked by the timer.
            RemoveTile(_suspendedTiles, tile);
            RemoveTile(_enabledTiles, tile);
            AddTile(_frozenTiles, tile);
        }

        /// <summary>
        /// Unfreezes tile in the service.
        /// </summary>
        /// <param name="tile">C1Tile instance that will be animated.</param>
        /// <remarks>
        /// Example of use: when user opens application bar.
        /// Unlike tile being enabled via Unregister/Register, it will remember state when unfrozen in the service.
        /// </remarks>
        public static void UnfreezeTile(C1TileBase tile)
        {
            // Unfreezing puts the tile straight back into the enabled list with no suspension.
            // StartTimer is then called because the timer may have stopped once every tile was
            // frozen.
            RemoveTile(_suspendedTiles, tile);
            RemoveTile(_frozenTiles, tile);
            AddTile(_enabledTiles, tile);
            StartTimer();
        }

        private static bool IsDesignTime
        {
            get { return DesignMode.DesignModeEnabled; }
        }

        /// <summary>
        /// The timer runs only while both MaxAnimationNumber and UpdateInterval are positive.
        /// Setting either to zero or a negative value stops it. A timer that is already running
        /// keeps its current interval, and a new value only takes effect on the next tick.
        /// </summary>
        private static void StartTimer()
        {
            if (_timer.IsEnabled)
            {
                if (_maxAnimationNumber <= 0 || _updateInterval.TotalMilliseconds <= 0)
                {
                    _timer.Stop();
                }
            }
            else
            {
                if (_maxAnimationNumber > 0 && _updateInterval.TotalMilliseconds > 0)
                {
                    _timer.Interval = _updateInterval;
                    _timer.Start();
                }
            }
        }
    }
}
