/*
 * Picks tiles at random for their next animation on one shared DispatcherTimer, and adds a
 * press-down zoom or tilt effect to any element through attached properties. Tiles move by weak
 * reference between three static lists: enabled (can be picked), suspended (animated recently,
 * sitting out) and frozen (ignored by the timer). Each tick counts down the suspended tiles and
 * moves finished ones back to enabled. It then calls UpdateTile on between one and
 * MaxAnimationNumber random enabled tiles, suspends them, and waits a random multiple of 500 ms
 * before the next tick. The pointer effect caches a storyboard in the element's resources and
 * captures the mouse; button up, lost capture or a move past a small threshold stops it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Input;

namespace C1.Silverlight.Tile
{
    /// <summary>
    /// Enumerates the directions for the slide animation.
    /// </summary>
    [Flags]
    public enum SlideDirection
    {
        /// <summary>
        /// The 'Up' slide direction
        /// </summary>
        Up = 0x1,
        /// <summary>
        /// The 'Left' slide direction
        /// </summary>
        Left = 0x2,
        /// <summary>
        /// The 'Down' slide direction
        /// </summary>
        Down = 0x4,
        /// <summary>
        /// The 'Right' slide direction
        /// </summary>
        Right = 0x8,
        /// <summary>
        /// All slide directions
        /// </summary>
        All = Up | Left | Down | Right,
    }

    /// <summary>
    /// Static service class for <see cref="C1TileBase"/> used to update tile animations.
    /// </summary>
    public static class C1TileService
    {
        #region fields
        /// <summary>
        /// Tiles the next tick may pick; weak references keep registration from holding a tile
        /// alive, and AddTile and the tick drop entries whose target is gone.
        /// </summary>
        private static List<WeakReference> _enabledTiles = new List<WeakReference>();
        /// <summary>
        /// Frozen tiles; the tick never reads this list, so only Register, FreezeTile and
        /// UnfreezeTile move tiles in or out.
        /// </summary>
        private static List<WeakReference> _frozenTiles = new List<WeakReference>();
        /// <summary>
        /// Recently animated tiles; each tile's _suspendCount drops by one per tick, and the tile
        /// returns to the enabled list when it reaches zero.
        /// </summary>
        private static List<WeakReference> _suspendedTiles = new List<WeakReference>();
        /// <summary>
        /// One timer serves every tile; OnTimerTick stops it first and restarts it only while
        /// enabled or suspended tiles remain.
        /// </summary>
        private static DispatcherTimer _timer = new DispatcherTimer();
        private static Random _random = new Random();
        /// <summary>
        /// Upper bound of tiles animated per tick; a value of zero or less makes StartTimer keep
        /// the timer stopped.
        /// </summary>
        private static int _maxAnimationNumber = 1;
        /// <summary>
        /// Used as the interval only for the first tick after StartTimer starts a stopped timer;
        /// later ticks use a random interval built from _maxSSeconds.
        /// </summary>
        private static TimeSpan _updateInterval = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Number of 500 ms steps in the update interval: the default 10 matches the default 5 s
        /// (5000 / 500), so later ticks wait between 0.5 s and 5 s.
        /// </summary>
        private static int _maxSSeconds = 10;
        #endregion fields

        #region ctor
        /// <summary>
        /// Setting MaxAnimationNumber here starts the timer even with no tiles; that first tick
        /// finds all lists empty and returns without restarting it.
        /// </summary>
        static C1TileService()
        {
            _timer.Tick += OnTimerTick;
            MaxAnimationNumber = 1;
        }
        #endregion ctor

        #region public

        #region methods
        /// <summary>
        /// Registers the <see cref="C1TileBase"/> for animations.
        /// </summary>
        /// <param name="tile">The <see cref="C1TileBase"/>.</param>
        /// <remarks>
        /// The Registration process is done internally by the <see cref="C1TileBase"/>.
        /// </remarks>
        public static void Register(C1TileBase tile)
        {
            // At design time the tile is not added and the timer is not started.
            if (IsDesignTime)
                return;
            // A tile that is already frozen goes straight to the frozen list, but StartTimer still
            // runs.
            AddTile(tile.IsFrozen ? _frozenTiles : _enabledTiles, tile);
            StartTimer();
        }
        /// <summary>
        /// Unregisters the <see cref="C1TileBase"/>.
        /// </summary>
        /// <param name="tile">The <see cref="C1TileBase"/>.</param>
        /// <remarks>
        /// The Unregistration process is done internally by the <see cref="C1TileBase"/>.
        /// </remarks>
        public static void Unregister(C1TileBase tile)
        {
            // The tile is removed from every list, so a caller need not know which list holds it;
            // each call drops only the first match.
            RemoveTile(_enabledTiles, tile);
            RemoveTile(_frozenTiles, tile);
            RemoveTile(_suspendedTiles, tile);
        }
        /// <summary>
        /// Compares targets by reference and stops after the first match; dead entries are not
        /// pruned here.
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
        private static void AddTile(List<WeakReference> list, C1TileBase tile)
        {
            // Walks backward so RemoveAt does not shift entries not yet visited; dead references
            // are pruned on the way, but the early return on a duplicate leaves earlier dead
            // entries in place.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!list[i].IsAlive)
                    list.RemoveAt(i);
                else if (list[i].Target == tile)
                    return; // Finally we have to insert at the end, but don't insert repeatedly
            }
            // A tile that was not found is appended once at the end.
            list.Add(new WeakReference(tile));
        }

        /// <summary>
        /// Freezes the tile.
        /// </summary>
        /// <param name="tile">The <see cref="C1TileBase"/> to be frozen.</param>
        public static void FreezeTile(C1TileBase tile)
        {
            // The timer is left running for other tiles; the tile keeps whatever _suspendCount it
            // had.
            RemoveTile(_suspendedTiles, tile);
            RemoveTile(_enabledTiles, tile);
            AddTile(_frozenTiles, tile);
        }
        /// <summary>
        /// Unfreezes the tile.
        /// </summary>
        /// <param name="tile">The <see cref="C1TileBase"/> to be unfrozen.</param>
        public static void UnfreezeTile(C1TileBase tile)
        {
            // The tile goes straight to the enabled list even if it was suspended, so the next
            // tick may pick it; StartTimer restarts a timer that had stopped for lack of tiles.
            RemoveTile(_suspendedTiles, tile);
            RemoveTile(_frozenTiles, tile);
            AddTile(_enabledTiles, tile);
            StartTimer();
        }

        #endregion methods

        #region properties
        /// <summary>
        /// Gets or sets the time interval to check if tile animations should be performed.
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
                // The cast binds to TotalMilliseconds before the integer division: 2 s gives 2000
                // / 500 = 4 steps, so later ticks wait 0.5 to 2 s. Below 500 ms the result is 0,
                // and Random.Next(1, 1) then yields 1, i.e. 500 ms.
                _maxSSeconds = (int)value.TotalMilliseconds / 500;
                // A non-positive interval stops a running timer; a running timer with valid
                // settings keeps its current interval until the next tick sets a new one.
                StartTimer();
            }
        }
        /// <summary>
        /// Gets or sets the maximum tile number to be animated at the same time.
        /// </summary>
        public static int MaxAnimationNumber
        {
            get
            {
                return _maxAnimationNumber;
            }
            set
            {
                // Zero or less stops the timer through StartTimer; a positive value restarts it if
                // it was stopped.
                _maxAnimationNumber = value;
                StartTimer();
            }
        }

        #endregion properties

        #endregion public

        #region private
        private static bool IsDesignTime
        {
            get
            {
                // GetIsInDesignMode needs an element instance, so a new TextBlock is created on
                // every read.
                return DesignerProperties.GetIsInDesignMode(new TextBlock());
            }
        }

        #region PreservePointerCapture property
        /// <summary>
        /// When true on the element, StopPointerAnimation leaves mouse capture in place;
        /// ClearPointerDownAnimation releases it regardless.
        /// </summary>
        public static readonly DependencyProperty PreservePointerCaptureProperty =
            DependencyProperty.RegisterAttached("PreservePointerCapture", typeof(bool), typeof(C1TileService), new PropertyMetadata(false));

        public static bool GetPreservePointerCapture(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PreservePointerCaptureProperty);
        }

        public static void SetPreservePointerCapture(FrameworkElement obj, bool value)
        {
            obj.SetValue(PreservePointerCaptureProperty, value);
        }
        #endregion

        #region PointerDownAnimation property

        /// <summary>
        /// Resource key for the cached storyboard; the companion key "removePointerDownStoryboard"
        /// marks storyboards created here, and only marked ones are removed when the effect stops.
        /// </summary>
        static readonly string PointerDownStoryboard = "PointerDownAnimation";
        /// <summary>
        /// Degrees of tilt per full element width (or height) of offset from the center: a press at
        /// the right edge of a 200 px element gives dx = 100 and -100 * 30 / 200 = -15 degrees.
        /// </summary>
        static int ROTATION_FACTOR = 30;
        /// <summary>
        /// Smallest tilt magnitude in degrees, so presses just outside the zoom zone still tilt
        /// visibly.
        /// </summary>
        static int MIN_ROTATION = 6;

        public static readonly DependencyProperty PointerDownAnimationProperty =
            DependencyProperty.RegisterAttached("PointerDownAnimation", typeof(bool), typeof(C1TileService), new PropertyMetadata(false, OnPointerDownAnimationChanged));

        public static bool GetPointerDownAnimation(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PointerDownAnimationProperty);
        }

        public static void SetPointerDownAnimation(FrameworkElement obj, bool value)
        {
            obj.SetValue(PointerDownAnimationProperty, value);
        }

        private static void OnPointerDownAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement ob = d as FrameworkElement;
            if (ob != null)
            {
                if ((bool)e.NewValue == true)
                {
                    // handledEventsToo is true, so the effect plays even when a child element has
                    // already handled the press.
                    ob.AddHandler(FrameworkElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(el_MouseLeftButtonDown), true);
                }
                else
                {
                    // Turning the property off removes all handlers, stops and drops the cached
                    // storyboard, and releases capture.
                    ClearPointerDownAnimation(ob);
                }
            }
        }

        private static void ClearPointerDownAnimation(FrameworkElement target)
        {
            if (target != null)
            {
                target.RemoveHandler(FrameworkElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(el_MouseLeftButtonDown));
                target.MouseLeftButtonUp -= new MouseButtonEventHandler(el_MouseLeftButtonUp);
                target.MouseMove -= new MouseEventHandler(el_MouseMove);
                target.LostMouseCapture -= new MouseEventHandler(el_LostMouseCapture);

                // The storyboard is stopped in any case, but removed from resources only when the
                // marker shows it was created by this service.
                if (target.Resources.Contains(PointerDownStoryboard))
                {
                    Storyboard st = target.Resources[PointerDownStoryboard] as Storyboard;
                    st.Stop();
                    if (target.Resources.Contains("removePointerDownStoryboard"))
                    {
                        target.Resources.Remove(PointerDownStoryboard);
                        target.Resources.Remove("removePointerDownStoryboard");
                    }
                }
                // Unlike StopPointerAnimation, capture is released here without checking
                // PreservePointerCapture.
                target.ReleaseMouseCapture();
            }
        }

        ///<summary>
        ///Stops the pointer animation.
        ///</summary>
        ///<remarks>
        ///<para>Users can use this method to stop in-progress mouse pointer down animation while the tile is attached with <see cref="PointerDownAnimationProperty"/></para>
        ///<para>Users should be able to refer to this method when attached file has animation issue.</para>
        ///</remarks>
        public static void StopPointerAnimation(FrameworkElement target) 
        {
            // The stored press position is shared by all elements, so it is reset whenever any
            // element's effect stops.
            _mouseDownPosition = new Point();
            if (target != null)
            {
                // Handlers are removed before capture is released, so the release does not
                // re-enter el_LostMouseCapture.
                target.MouseLeftButtonUp -= new MouseButtonEventHandler(el_MouseLeftButtonUp);
                target.MouseMove -= new MouseEventHandler(el_MouseMove);
                target.LostMouseCapture -= new MouseEventHandler(el_LostMouseCapture);

                if (target.Resources.Contains(PointerDownStoryboard))
                {
                    Storyboard st = target.Resources[PointerDownStoryboard] as Storyboard;
                    st.Stop();
                    if (target.Resources.Contains("removePointerDownStoryboard"))
                    {
                        target.Resources.Remove(PointerDownStoryboard);
                        target.Resources.Remove("removePointerDownStoryboard");
                    }
                } 
                
                if (!GetPreservePointerCapture(target))
                {
                    target.ReleaseMouseCapture();
                }
            }
        }

        /// <summary>
        /// Press position of the most recent press on any element; el_MouseMove measures drag
        /// distance from it.
        /// </summary>
        private static Point _mouseDownPosition;


        static void el_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (element != null)
            {
                // Stopping first removes a marked storyboard so the branch below rebuilds it for
                // this press point, and unhooks the handlers so the += lines below do not
                // subscribe them twice.
                StopPointerAnimation(element);

                Point pos = e.GetPosition(element);
                // Center of the element, used both as the zoom center and as the origin for the
                // press offset.
                Point lt = new Point(element.ActualWidth / 2, element.ActualHeight / 2);

                Storyboard storyboard = null;

                // Because a marked storyboard was just removed, the else branch only reuses a
                // storyboard stored under this key without the marker.
                if (!element.Resources.Contains(PointerDownStoryboard))
                {
                    storyboard = new Storyboard();
                    element.Resources.Add(PointerDownStoryboard, storyboard);
                    element.Resources.Add("removePointerDownStoryboard", true);
                    // A press within 20 px of the center on both axes shrinks the element;
                    // anything farther tilts it: on a 200 x 100 element, a press at (110, 55)
                    // gives dx = 10, dy = 5 and zooms.
                    double dx = pos.X - lt.X;
                    double dy = pos.Y - lt.Y;
                    //play zoom in&out animation
                    if (Math.Abs(dx) < 20 && Math.Abs(dy) < 20)
                    {
                        // Any existing RenderTransform that is not a ScaleTransform is replaced.
                        if (element.RenderTransform == null || !(element.RenderTransform is ScaleTransform))
                        {
                            element.RenderTransform = new ScaleTransform();
                        }

                        (element.RenderTransform as ScaleTransform).CenterX = lt.X;
                        (element.RenderTransform as ScaleTransform).CenterY = lt.Y;

                        // Both axes shrink from 100% to 95% over 100 ms and stay there while the
                        // storyboard holds; stopping it ends the effect.
                        DoubleAnimation da1 = new DoubleAnimation();
                        da1.To = 0.95;
                        da1.From = 1.0;
                        da1.Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(100));
                        Storyboard.SetTarget(da1, element);
                        da1.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(UIElement.RenderTransform).ScaleX"));
                        storyboard.Children.Add(da1);

                        DoubleAnimation da2 = new DoubleAnimation();
                        da2.To = 0.95;
                        da2.From = 1.0;
                        da2.Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(100));
                        Storyboard.SetTarget(da2, element);
                        da2.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(UIElement.RenderTransform).ScaleY"));
                        storyboard.Children.Add(da2);
                    }
                    else
                    {
                        // An existing projection is kept and animated as it is; one is created
                        // only when none is set.
                        if (element.Projection == null)
                        {
                            element.Projection = new PlaneProjection();
                        }


                        // The axis with the larger offset decides the tilt; equal offsets choose
                        // the vertical tilt around RotationX.
                        bool rotateHorizontalPlane = Math.Abs(dx) > Math.Abs(dy);

                        DoubleAnimation da1 = new DoubleAnimation();
                        Storyboard.SetTarget(da1, element);

                        DoubleAnimation da2 = new DoubleAnimation();
                        Storyboard.SetTarget(da2, element);


                        if (rotateHorizontalPlane)
                        {
                            da1.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(FrameworkElement.Projection).RotationY"));

                            // On a 200 px wide element a press at x = 180 gives dx = 80 and To =
                            // -80 * 30 / 200 = -12 degrees; the pivot then goes to
                            // CenterOfRotationX 0, the edge opposite the press.
                            da1.To = -dx * ROTATION_FACTOR / element.ActualWidth;

                            da2.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(FrameworkElement.Projection).CenterOfRotationX"));

                            da2.To = da1.To < 0 ? 0 : 1;
                        }
                        else
                        {

                            da1.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(FrameworkElement.Projection).RotationX"));

                            // A press below the center gives a positive angle and puts the pivot
                            // at CenterOfRotationY 0, again the edge opposite the press.
                            da1.To = dy * ROTATION_FACTOR / element.ActualHeight;

                            da2.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(FrameworkElement.Projection).CenterOfRotationY"));

                            da2.To = da1.To > 0 ? 0 : 1;
                        }

                        // Small angles are pushed out to the minimum keeping their sign: dx = 25
                        // on a 400 px element gives -1.875, which becomes -6.
                        if (Math.Abs(da1.To.Value) < MIN_ROTATION)
                        {
                            da1.To = Math.Sign(da1.To.Value) * MIN_ROTATION;
                        }

                        

                        da1.Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(100));
                        // The pivot change takes zero time, so the center is in place before the
                        // rotation shows.
                        da2.Duration = new Duration(TimeSpan.Zero);

                        storyboard.Children.Add(da1);
                        storyboard.Children.Add(da2);
                    }
                }
                else
                {
                    storyboard = element.Resources[PointerDownStoryboard] as Storyboard;
                }

                // Capture keeps button-up and move events coming to the element even when the
                // pointer leaves it.
                element.CaptureMouse();

                element.MouseLeftButtonUp += new MouseButtonEventHandler(el_MouseLeftButtonUp);
                element.LostMouseCapture += new MouseEventHandler(el_LostMouseCapture);
                element.MouseMove += new MouseEventHandler(el_MouseMove);
                _mouseDownPosition = e.GetPosition(element);
                storyboard.Begin();
            }
        }

        static void el_LostMouseCapture(object sender, MouseEventArgs e)
        {
            StopPointerAnimation(sender as FrameworkElement);
        }

        static void el_MouseMove(object sender, MouseEventArgs e)
        {
            FrameworkElement target = sender as FrameworkElement;
            if (target != null)
            {
                var position = e.GetPosition(target);
                // Drag threshold is 5% of the width, or 10 px when the width is 0 or NaN; on a 200
                // px element a move of 6 px right and 5 px down sums to 11 and stops the effect.
                double threshold = !double.IsNaN(target.ActualWidth) && target.ActualWidth != 0 ? target.ActualWidth * 0.05 : 10;

                if (Math.Abs(position.X - _mouseDownPosition.X) + Math.Abs(position.Y - _mouseDownPosition.Y) < threshold)
                    return;

                StopPointerAnimation(target);
            }
        }

        static void el_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {            
            StopPointerAnimation(sender as FrameworkElement);
        }

        #endregion

        private static void OnTimerTick(object sender, object e)
        {
            // Stopping first means the timer runs again only if the end of this method is reached.
            _timer.Stop();
            for (int i = _suspendedTiles.Count - 1; i >= 0; i--)
            {
                C1TileBase tile = _suspendedTiles[i].Target as C1TileBase;
                if (tile == null)
                {
                    _suspendedTiles.RemoveAt(i);
                    continue;
                }
                // A tile animated on tick N gets a count of 2, drops to 1 on tick N+1 and to 0 on
                // tick N+2, when it can be picked again, so it sits out one tick.
                tile._suspendCount--;
                if (tile._suspendCount == 0)
                {
                    _enabledTiles.Add(_suspendedTiles[i]);
                    _suspendedTiles.RemoveAt(i);
                }
            }
            if (_enabledTiles.Count > 0)
            {
                // Random.Next excludes its upper bound, so the count runs from 1 to
                // MaxAnimationNumber inclusive.
                int animationNumber = _random.Next(1, MaxAnimationNumber + 1);
                // Dead entries use up an iteration without animating anything; the loop also ends
                // when the enabled list runs out.
                for (int i = 0; i < animationNumber && _enabledTiles.Count > 0; i++)
                {
                    // The picked entry leaves the enabled list below, so no tile is animated twice
                    // in one tick.
                    int index = _random.Next(_enabledTiles.Count);
                    C1TileBase tile = _enabledTiles[index].Target as C1TileBase;
                    if (tile == null)
                    {
                        _enabledTiles.RemoveAt(index);
                        continue;
                    }
                    tile.UpdateTile();
                    tile._suspendCount = 2;
                    _suspendedTiles.Add(_enabledTiles[index]);
                    _enabledTiles.RemoveAt(index);
                }
            }
            else if (_suspendedTiles.Count == 0)
            {
                // With nothing enabled or suspended, the timer stays stopped until Register,
                // UnfreezeTile or a property setter calls StartTimer; frozen tiles alone do not
                // keep it running.
                return;
            }
            // While only suspended tiles remain, ticks continue so their counts can run down; the
            // wait is 1 to _maxSSeconds steps of 500 ms.
            _timer.Interval = TimeSpan.FromMilliseconds(_random.Next(1, _maxSSeconds + 1) * 500);
            _timer.Start();
        }

        private static void StartTimer()
        {
            // Starts a stopped timer only when both settings are positive, and stops a running one
            // when either is not; a running timer with valid settings is left unchanged.
            if (!_timer.IsEnabled)
            {
                if (_maxAnimationNumber > 0 && _updateInterval.TotalMilliseconds > 0)
                {
                    _timer.Interval = _updateInterval;
                    _timer.Start();
                }
            }
            else if (_maxAnimationNumber <= 0 || _updateInterval.TotalMilliseconds <= 0)
            {
                _timer.Stop();
            }
        }
        #endregion private
    }
}
