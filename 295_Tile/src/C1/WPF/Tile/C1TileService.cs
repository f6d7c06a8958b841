using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;

namespace C1.WPF.Tile
{
    /// <summary>
    /// Provides several convenient properties and methods for using the <see cref="C1Tile"/> control.
    /// </summary>
    /// <remarks>
    ///   <para>This class allows you to easily manage garbage collection of your C1Tile controls automatically. You only need 
    /// to unregistered your tile before you leave your form.</para>
    ///   <para>It also allow you to set <see cref="MaxAnimationNumber"/> which is used to control maximum Tile animation in the time.</para>
    /// </remarks>
    public static class C1TileService
    {
        #region C1TilePool class

        // static tiles pool class 
        // used to optimize memory usage, CPU time, and tiles animation scheduling
        static List<WeakReference> _enabledTiles = new List<WeakReference>();
        /// <summary>
        /// Frozen tiles are only remembered here; the timer never reads this list, so they are
        /// never picked for an update.
        /// </summary>
        static List<WeakReference> _frozenTiles = new List<WeakReference>();
        /// <summary>
        /// Tiles updated on a recent tick wait here until their _suspendCount reaches zero, then
        /// return to _enabledTiles.
        /// </summary>
        static List<WeakReference> _suspendedTiles = new List<WeakReference>();
        #endregion // C1TilePool class

        #region ** fields and constructor

        static DispatcherTimer _timer;
        static Random _random;
        static int _maxAnimationNumber;
        static TimeSpan _updateInterval;
        /// <summary>
        /// Upper bound, in 0.5 second steps, of the random delay between ticks; 10 steps gives a
        /// delay of 0.5 to 5 seconds.
        /// </summary>
        static int _maxSSeconds;

        static C1TileService()
        {
            _timer = new DispatcherTimer();
            _random = new Random();
            _maxAnimationNumber = 1;
            _updateInterval = TimeSpan.FromSeconds(5.0);
            // Matches the 5 second default interval: 5000 ms / 500 = 10.
            _maxSSeconds = 10; // 10 sec with 0.5 sec steps.
            PreservePointerCaptureProperty =
                DependencyProperty.RegisterAttached("PreservePointerCapture", typeof(bool), typeof(C1TileService),
                    new PropertyMetadata(false));

            PointerDownStoryboard = "PointerDownAnimation";
            ROTATION_FACTOR = 30;
            MIN_ROTATION = 6;
            PointerDownAnimationProperty =
                DependencyProperty.RegisterAttached("PointerDownAnimation", typeof(bool), typeof(C1TileService),
                    new PropertyMetadata(false, OnPointerDownAnimationChanged));

            // Assigning through the property also calls StartTimer, so the timer runs from the
            // first use of the class.
            _timer.Tick += OnTimerTick;
            // default max number of animations
            MaxAnimationNumber = 1;
        }
        #endregion // ** fields and constructor

        #region ** object model


        #region ** properties

        /// <summary>
        /// Gets or sets the maximum number of live tile animations that can occur in the same moment.
        /// </summary>
        /// <remarks>
        /// <para>Internally, <see cref="C1Tile"/> supports a simple and lightweight scheduler to control which tiles are animated in 
        /// a given moment. If, for example, your application has 10 tiles, some of them might start spinning constantly, 
        /// consuming your device battery and distracting the user.</para>
        /// <para>Setting <see cref="MaxAnimationNumber"/> solves this problem by scheduling the tiles animations in a smart way.</para>
        /// </remarks>
        public static int MaxAnimationNumber
        {
            get
            {
                return _maxAnimationNumber;
            }
            set
            {
                // Zero or less stops the timer on the next StartTimer call, which disables all
                // live tile updates.
                _maxAnimationNumber = value;
                StartTimer();
            }
        }

        /// <summary>
        /// Gets or sets the interval used to update <see cref="C1Tile"/> controls.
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
                // An interval under 500 ms gives 0, and Random.Next(1, 1) then always returns 1,
                // so ticks come every 500 ms.
                _maxSSeconds = (int)(((TimeSpan)value).TotalMilliseconds / (500));
                // Interval is applied only when the timer is started; a running timer keeps its
                // current random interval.
                StartTimer();
            }
        }

        /// <summary>
        /// Gets the value of the PreservePointerCapture attached property.
        /// </summary>
        /// <param name="obj">UIElement from which the property value is read.</param>
        /// <returns>Property value.</returns>
        public static bool GetPreservePointerCapture(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PreservePointerCaptureProperty);
        }

        /// <summary>
        /// Sets the value of the PreservePointerCapture property.
        /// </summary>
        /// <param name="obj">UIElement which should receive the new property value.</param>
        /// <param name="value">Property value.</param>
        public static void SetPreservePointerCapture(FrameworkElement obj, bool value)
        {
            obj.SetValue(PreservePointerCaptureProperty, value);
        }


        /// <summary>
        /// Identifies the PreservePointerCapture attached property.
        /// </summary>
        public static readonly DependencyProperty PreservePointerCaptureProperty;

        /// <summary>
        /// Gets the value of the PointerDownAnimation attached property.
        /// </summary>
        public static bool GetPointerDownAnimation(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PointerDownAnimationProperty);
        }

        /// <summary>
        /// Sets the value of the PointerDownAnimation attached property.
        /// </summary>
        public static void SetPointerDownAnimation(FrameworkElement obj, bool value)
        {
            obj.SetValue(PointerDownAnimationProperty, value);
        }

        /// <summary>
        /// Called when the PointerDownAnimation dependency property changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPointerDownAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;

            if (element == null) return;

            if ((bool)e.NewValue)
            {
                // The handler is registered with handledEventsToo, so tiles whose own code marks
                // the press as handled still play the effect.
                element.AddHandler(FrameworkElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(el_MouseLeftButtonDown), true); // true -> event will be fired even when it is handled.
            }
            else
            {
                // Setting the property to false removes the press handler as well, unlike
                // StopPointerAnimation.
                ClearPointerDownAnimation(element);
            }
        }

        /// <summary>
        /// Clears the pointer down animation.
        /// </summary>
        /// <param name="target">The target.</param>
        private static void ClearPointerDownAnimation(FrameworkElement target)
        {
            if (target != null)
            {
                // remove event handlers
                target.RemoveHandler(FrameworkElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(el_MouseLeftButtonDown));
                target.MouseLeftButtonUp -= el_MouseLeftButtonUp;
                target.MouseMove -= el_MouseMove;
                target.LostMouseCapture -= el_LostMouseCapture;

                // stop storyboard and cleanup resources
                if (target.Resources.Contains(PointerDownStoryboard))
                {
                    var st = target.Resources[PointerDownStoryboard] as Storyboard;
                    st.Stop();

                    // The marker key tells storyboards created by this class apart from one the
                    // element supplies under the same key; only the former are removed.
                    if (target.Resources.Contains("removePointerDownStoryboard"))
                    {
                        target.Resources.Remove(PointerDownStoryboard);
                        target.Resources.Remove("removePointerDownStoryboard");
                    }
                }

                // Capture is always released here, whatever PreservePointerCapture says.
                target.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Stops the pointer animation.
        /// </summary>
        public static void StopPointerAnimation(FrameworkElement target)
        {
            // _mouseDownPosition is shared by all elements, since only one element can hold mouse
            // capture at a time.
            _mouseDownPosition = default(Point);

            if (target != null)
            {
                // remove event handlers - but do NOT call ClearPointerDownAnimation as it would remove all
                target.MouseLeftButtonUp -= el_MouseLeftButtonUp;
                target.MouseMove -= el_MouseMove;
                target.LostMouseCapture -= el_LostMouseCapture;

                // stop animation
                if (target.Resources.Contains(PointerDownStoryboard))
                {
                    var st = target.Resources[PointerDownStoryboard] as Storyboard;
                    st.Stop();

                    if (target.Resources.Contains("removePointerDownStoryboard"))
                    {
                        target.Resources.Remove(PointerDownStoryboard);
                        target.Resources.Remove("removePointerDownStoryboard");
                    }
                }

                // With PreservePointerCapture set, the element keeps capture after the effect
                // ends, for example so its own drag logic can go on.
                if (!GetPreservePointerCapture(target))
                {
                    target.ReleaseMouseCapture();
                }
            }
        }

        /// <summary>
        /// MouseLeftButtonDown handler to create PointerDownAnimation
        /// Used on windows.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private static void el_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null) return;
            // Clears handlers and state left from an earlier press so handlers are never attached
            // twice.
            StopPointerAnimation(element);

            // create sb if needed            
            var storyboard = CreatePointerDownStoryboard(element);

            // Capture makes the button-up and move events reach this element even when the pointer
            // leaves it.
            element.CaptureMouse();

            // add handlers
            element.MouseLeftButtonUp += el_MouseLeftButtonUp;
            // LostMouseCapture ends the effect if another element or the system takes the capture.
            element.LostMouseCapture += el_LostMouseCapture;
            element.MouseMove += el_MouseMove;

            // The start position is the reference for the move tolerance in el_MouseMove.
            _mouseDownPosition = e.GetPosition(element);
            storyboard.Begin();
        }

        /// <summary>
        /// Creates the pointer down storyboard.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        private static Storyboard CreatePointerDownStoryboard(FrameworkElement element)
        {
            Storyboard storyboard = null;

            if (!element.Resources.Contains(PointerDownStoryboard))
            {
                storyboard = new Storyboard();
                // Because the storyboard is removed again on release, it is built anew on every
                // press, with the element's current size.
                element.Resources.Add(PointerDownStoryboard, storyboard);
                element.Resources.Add("removePointerDownStoryboard", true);

                var center = new Point(element.ActualWidth / 2, element.ActualHeight / 2);

                // scale transform
                if (element.RenderTransform == null || !(element.RenderTransform is ScaleTransform))
                {
                    // Center is set to half the actual size so the element shrinks toward its
                    // middle; e.g. a 200x100 element scales around (100, 50).
                    element.RenderTransform = new ScaleTransform();
                }
                (element.RenderTransform as ScaleTransform).CenterX = center.X;
                (element.RenderTransform as ScaleTransform).CenterY = center.Y;

                var scaleXAnimation = new DoubleAnimation();
                // Shrinks to 95% in 100 ms; the element snaps back to full size when the
                // storyboard is stopped.
                scaleXAnimation.To = 0.95;
                scaleXAnimation.From = 1.0;
                scaleXAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));

                Storyboard.SetTarget(scaleXAnimation, element);
                scaleXAnimation.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(UIElement.RenderTransform).ScaleX"));
                storyboard.Children.Add(scaleXAnimation);

                var scaleYAnimation = new DoubleAnimation();
                scaleYAnimation.To = 0.95;
                scaleYAnimation.From = 1.0;
                scaleYAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));

                Storyboard.SetTarget(scaleYAnimation, element);
                scaleYAnimation.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(UIElement.RenderTransform).ScaleY"));
                storyboard.Children.Add(scaleYAnimation);
            }
            else
            {
                storyboard = (element.Resources[PointerDownStoryboard] as Storyboard);
            }
            return storyboard;
        }

        /// <summary>
        /// Lost mouse capture - cancel animation.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private static void el_LostMouseCapture(object sender, MouseEventArgs e)
        {
            StopPointerAnimation(sender as FrameworkElement);
        }

        /// <summary>
        /// MouseMove handler - based on distance between mouse down and mouse move, the animation is ended.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private static void el_MouseMove(object sender, MouseEventArgs e)
        {
            var sst = sender as FrameworkElement;
            if (sst != null)
            {
                var mp = e.GetPosition(sst);

                // Treat MouseMove as manipulation -> it shouldn't be part of gesture (for example tap gesture).
                var tolerance = (!double.IsNaN(sst.ActualWidth) && sst.ActualWidth != 0) ? sst.ActualWidth * 0.05 : 10;
                // Manhattan distance from the press point; smaller moves count as a tap and keep
                // the effect running.
                if (System.Math.Abs(mp.X - _mouseDownPosition.X) + System.Math.Abs(mp.Y - _mouseDownPosition.Y) < tolerance)
                {
                    // ignore manipulation 
                    return;
                }

                StopPointerAnimation(sst);
            }
        }

        /// <summary>
        /// MouseLeftButtonUp to end animation.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        static void el_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StopPointerAnimation(sender as FrameworkElement);
        }
        #endregion // ** properties

        #region ** public methods
        /// <summary>
        /// Registers a <see cref="C1Tile"/> to be managed by the scheduler.
        /// </summary>
        /// <param name="tile">The <see cref="C1Tile"/> to register.</param>
        static public void Register(C1TileBase tile)
        {
            // The design-time check keeps tiles in a designer from being scheduled or starting the
            // timer.
            if (!IsDesignTime)
            {
                // A tile already frozen when registered goes straight to the frozen list and is
                // never updated until unfrozen.
                AddTile(tile.IsFrozen ? _frozenTiles : _enabledTiles, tile);
                StartTimer();
            }
        }
        /// <summary>
        /// Removes a <see cref="C1Tile"/> from the scheduler.
        /// </summary>
        /// <param name="tile">The <see cref="C1Tile"/> to remove.</param>
        static public void Unregister(C1TileBase tile)
        {
            // A tile can be in any of the three lists, so all of them are searched.
            RemoveTile(_enabledTiles, tile);
            RemoveTile(_frozenTiles, tile);
            RemoveTile(_suspendedTiles, tile);
        }
        /// <summary>
        /// Forces a specific <see cref="C1Tile"/> control to be immutable.
        /// </summary>
        /// <param name="tile">The <see cref="C1Tile"/> to freeze.</param>
        /// <remarks>
        ///   <para>Tiles that are frozen do <b>not</b> participate in the scheduler. This means that 
        /// your <see cref="C1Tile"/> control will never change its standard <see cref="C1Tile.BackSide"/> content until is is 
        /// <see cref="UnfreezeTile"/>d.</para>
        ///   <para>Use this method if you need to guarantee that your <see cref="C1Tile"/> always represents a consistent element.
        /// </para>
        /// </remarks>
        static public void FreezeTile(C1TileBase tile)
        {
            // The tile is removed from both other lists first, so it ends up in only one list.
            RemoveTile(_suspendedTiles, tile);
            RemoveTile(_enabledTiles, tile);
            AddTile(_frozenTiles, tile);
        }
        /// <summary>
        /// Forces a specific <see cref="C1Tile"/> control to be mutable.
        /// </summary>
        /// <param name="tile">The <see cref="C1Tile"/> to unfreeze.</param>
        /// <remarks>
        ///   <para>Tiles that are unfrozen start participating in the scheduler again.</para>
        ///   <para>This is the default behavior for all <see cref="C1Tile"/>s and will be overridden by calls
        /// to <see cref="Unregister"/> and <see cref="FreezeTile"/>.</para>
        /// </remarks>
        static public void UnfreezeTile(C1TileBase tile)
        {
            RemoveTile(_suspendedTiles, tile);
            RemoveTile(_frozenTiles, tile);
            AddTile(_enabledTiles, tile);
            // Restarts the timer, which may have stopped when no live tiles were left.
            StartTimer();
        }
        #endregion // public methods

        #endregion // ** object model

        #region ** private methods

        static bool IsDesignTime
        {
            get
            {
                // A new TextBlock is created on each call, so this is not free.
                return DesignerProperties.GetIsInDesignMode(new TextBlock());
            }
        }
        static void StartTimer()
        {
            if (_timer.IsEnabled)
            {
                // A running timer is never restarted, so new interval values apply from the next
                // tick.
                if ((_maxAnimationNumber <= 0) || (_updateInterval.TotalMilliseconds <= 0))
                {
                    _timer.Stop();
                }
            }
            else if ((_maxAnimationNumber > 0) && (_updateInterval.TotalMilliseconds > 0))
            {
                _timer.Interval = _updateInterval;
                _timer.Start();
            }
        }

        // timer tick handler (animations scheduler)
        static void OnTimerTick(object sender, object e)
        {
            // The timer is stopped for the whole pass and then restarted with a new random
            // interval.
            _timer.Stop();
            // for suspended tiles remove expired tiles or move them to residing list
            for (int i = _suspendedTiles.Count - 1; i >= 0; i--)
            {
                var wrTile = _suspendedTiles[i];
                C1TileBase t = wrTile.Target as C1TileBase;
                if (t == null)
                {
                    _suspendedTiles.RemoveAt(i);
                    continue;
                }
                // Each tick uses up one turn of the suspension set when the tile was updated.
                t._suspendCount--;
                // move tiles to residing list after suspend period expired.
                if (t._suspendCount == 0)
                {
                    _enabledTiles.Add(_suspendedTiles[i]);
                    _suspendedTiles.RemoveAt(i);
                }
            }
            // if have enabled tiles, process tiles switch
            if (_enabledTiles.Count > 0)
            {
                // Between 1 and MaxAnimationNumber tiles are updated per tick, e.g. 1 to 3 for a
                // value of 3.
                int count = _random.Next(1, MaxAnimationNumber + 1);
                // A dead reference still uses up one of the count turns, so fewer tiles may update
                // on that tick.
                for (int i = 0; i < count && _enabledTiles.Count > 0; i++)
                {
                    // find tile to update
                    int index = _random.Next(_enabledTiles.Count);
                    var wrTile = _enabledTiles[index];
                    C1TileBase tile = wrTile.Target as C1TileBase;
                    if (tile == null)
                    {
                        _enabledTiles.RemoveAt(index);
                        continue;
                    }
                    // update tile
                    tile.UpdateTile();
                    // move from residing to suspended tiles list
                    tile._suspendCount = 2;    // release it after 2 turns
                    // Moving the tile out of _enabledTiles ensures the same tile cannot be picked
                    // twice in one tick.
                    _suspendedTiles.Add(_enabledTiles[index]);
                    _enabledTiles.RemoveAt(index);
                }
            }
            else if (_suspendedTiles.Count == 0)
            {   // do not have live tiles, exit timer loop
                // The timer stays stopped until Register, UnfreezeTile or a property setter starts
                // it again.
                return;
            }
            // add some randomness to next loop shot.  
            _timer.Interval = TimeSpan.FromMilliseconds((_random.Next(1, _maxSSeconds + 1)) * 500);
            _timer.Start();
        }
        static void RemoveTile(List<WeakReference> list, C1TileBase tile)
        {
            // Only the first match is removed; AddTile keeps each list free of duplicates.
            for (int i = 0; i < list.Count; i++)
            {
                WeakReference wrTile = list[i];
                C1TileBase target = wrTile.Target as C1TileBase;
                if (target == tile)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }
        static void AddTile(List<WeakReference> list, C1TileBase tile)
        {
            // cleanup empty entries in the list and avoid duplicates.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                WeakReference wrTile = list[i];
                // Dead entries are dropped while the list is scanned for duplicates.
                if (!wrTile.IsAlive)
                {
                    list.RemoveAt(i);
                }
                else if (list[i].Target == tile)
                {
                    // A tile already present is not added again.
                    return;
                }
            }
            list.Add(new WeakReference(tile));
        }
        #endregion

        #region ** PointerDownAnimation fields

        /// <summary>
        /// Identifies the PointerDownAnimation attached property.
        /// </summary>
        public static readonly DependencyProperty PointerDownAnimationProperty;


        private static readonly string PointerDownStoryboard;

        /// <summary>
        /// Rotation factor
        /// </summary>
        static int ROTATION_FACTOR;

        /// <summary>
        /// Minimum rotation factor
        /// </summary>
        static int MIN_ROTATION;

        /// <summary>
        /// Mouse down position
        /// </summary>
        static Point _mouseDownPosition;

        #endregion // pointerdownanimation fields
    }
}
