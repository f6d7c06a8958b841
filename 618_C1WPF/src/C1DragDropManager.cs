using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace C1.WPF
{
    /// <summary>
    /// Manages drag-drop operations. You can use the DragDropManager class to drag-drop elements 
    /// inside and between C1DockControl, C1TabControl, C1TabControlPanel, C1ListBox, C1TreeView, 
    /// C1CollectionView, and MenuItem controls.
    /// </summary>
    public class C1DragDropManager
    {
        /// <summary>
        /// Gets or sets drag threshold in pixels. Drag threshold specifies minimum distance between 
        /// first mouse down and next mouse move that will trigger a drag operation.
        /// </summary>
        [System.ComponentModel.DefaultValue(8)]
        public int DragThreshold { get { return _dragThreshold; } set { _dragThreshold = value; } }

        /// <summary>
        /// Gets or sets an option to perform auto scrolling that occurs when a user drags 
        /// the mouse cursor to the edge of a scrollable UI, such as ListBox or ScrollViewer.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoScroll { get { return _autoScroll; } set { _autoScroll = value; } }

        /// <summary>
        /// Gets or sets the distance in pixels from the edge of a scrollable UI (such as ListBox 
        /// or ScrollViewer) that will cause auto-scrolling to occur.
        /// </summary>
        [System.ComponentModel.DefaultValue(5)]
        public int AutoScrollEdge { get { return _scrollEdge; } set { _scrollEdge = value; } }

        /// <summary>
        /// Gets or sets the distance in pixels that auto scrolling will attempt to scroll.
        /// </summary>
        [System.ComponentModel.DefaultValue(10)]
        public int AutoScrollStep { get { return _scrollStep; } set { _scrollStep = value; } }

        /// <summary>
        /// Gets or sets the interval delay in ms to change the scroll position when the mouse 
        /// cursor remains at the edge of a scrollable UI (such as ListBox or ScrollViewer) during 
        /// a drag-drop operation.
        /// </summary>
        [System.ComponentModel.DefaultValue(120)]
        public int AutoScrollDelay
        {
            // Writing the value also updates the duration of an already created auto-scroll
            // storyboard, so a change applies to the next scroll tick; negative values are clamped
            // to zero there.
            get { return _scrollDelay; }
            set 
            {
                _scrollDelay = value;
                if (_sbScroll != null)
                    _sbScroll.Duration = new Duration(TimeSpan.FromMilliseconds(Math.Max(0, value)));
            }
        }

        /// <summary>
        /// Occurs when a drag operation starts.
        /// </summary>
        public event DragDropEventHandler DragStart;
        /// <summary>
        /// Occurs when the mouse cursor with an associated drag visual image enters a drop target.
        /// A drop target is the element that the mouse cursor associated drag data is over.
        /// </summary>
        public event DragDropEventHandler DragEnter;
        /// <summary>
        /// Occurs when the mouse cursor with an associated drag visual image is dragged over 
        /// a drop target.
        /// </summary>
        public event DragDropEventHandler DragOver;
        /// <summary>
        /// Occurs when the mouse cursor with an associated drag visual image is dragged out, 
        /// regardless if it is in a drop target area.
        /// </summary>
        public event DragDropEventHandler DragLeave;
        /// <summary>
        /// Occurs when a drop operation completes inside a drop target.
        /// </summary>
        public event DragDropEventHandler DragDrop;
        /// <summary>
        /// Occurs when this drag-drop manager automatically scrolls a drop target UI.
        /// </summary>
        public event DragDropEventHandler DragAutoScroll;

        /// <summary>
        /// Per-source registration data: the modifier keys and effect passed at registration, plus
        /// the drag helper that watches the source for pointer movement.
        /// </summary>
        class DragSourceInfo
        {
            public readonly ModifierKeys Keys;
            public DragDropEffect Effect;

            // This is NOT exposed to public to avoid further confusion.
            internal C1DragHelper DragHelper;

            public DragSourceInfo(ModifierKeys keys, DragDropEffect effect)
            {
                Keys = keys;
                Effect = effect;
            }
        }

        /// <summary>
        /// Clears all drop targets registered by RegisterDropTarget(target, true).
        /// </summary>
        public void ClearTargets()
        {
            // Iterates over a copy because RegisterDropTarget(target, false) removes items from
            // _targets during the loop.
            foreach (UIElement target in new List<UIElement>(_targets))
                this.RegisterDropTarget(target, false);
        }

        /// <summary>
        /// Clears all drag sources registered by RegisterDragSource(source,DragDropEffect.None).
        /// </summary>
        public void ClearSources()
        {
            // Iterates over a copy of the keys because unregistering removes each entry from
            // _sources during the loop.
            foreach (UIElement source in new List<UIElement>(_sources.Keys))
                this.RegisterDragSource(source, DragDropEffect.None, ModifierKeys.None);
        }

        /// <summary>
        /// Registers/unregister a drag target.
        /// </summary>
        /// <param name="target">Drop target UI (WPF) element.</param>
        /// <param name="register">Pass true to register provided target and false to unregister it.</param>
        public void RegisterDropTarget(UIElement target, bool register)
        {
            // Registering twice or unregistering an absent target is a no-op, so _targets never
            // holds duplicates.
            int index = _targets.IndexOf(target);

            if (register)
            {
                if (index < 0)
                    _targets.Add(target);
            }
            else
            {
                if (index > -1)
                    _targets.RemoveAt(index);
            }
        }

        /// <summary>
        /// Registers/unregisters a drag source.
        /// </summary>
        /// <param name="source">Drag source UI (WPF) element.</param>
        /// <param name="effect">
        /// Drag-drop effect for this drag source. Pass DragDropEffect.None to unregister the source.
        /// </param>
        /// <param name="keys">Keys such as Ctrl or Alt to determine drag-drop effect.</param>
        /// <param name="handledEventsToo">
        /// true indicates that drag source identification works regardless of the event handled state.
        /// Otherwise, it will not work when the event is marked as handled.
        /// </param>
        public void RegisterDragSource(UIElement source, DragDropEffect effect, ModifierKeys keys, bool handledEventsToo = false)
        {
            // Re-registering a source first removes the existing entry and finalizes its drag
            // helper, so at most one helper and one DragDelta handler are attached per source.
            if (_sources.ContainsKey(source))
            {
                DragSourceInfo info = _sources[source];
                _sources.Remove(source);
                info.DragHelper.FinalizeHelper();
            }

            // DragDropEffect.None unregisters: the old entry is removed above and nothing new is
            // added.
            if (effect != DragDropEffect.None)
            {
                DragSourceInfo info = new DragSourceInfo(keys, effect);
                _sources[source] = info;
                // Assigned after the info is stored in _sources, so OnSourceDragDelta can always
                // find the entry for a helper that raises DragDelta.
                info.DragHelper = new C1DragHelper(source, C1DragHelperMode.TranslateXY, 1.0, false, handledEventsToo, false, false);
                info.DragHelper.DragDelta += this.OnSourceDragDelta;
            }
        }

        /// <summary>
        /// Unregisters a drag source.
        /// </summary>
        /// <param name="source">Drag source UI (WPF) element.</param>
        public void UnregisterDragSource(UIElement source)
        {
            this.RegisterDragSource(source, DragDropEffect.None, ModifierKeys.None);
        }

        /// <summary>
        /// Returns false when the popup canvas does not exist or cannot take mouse capture;
        /// DoDragDrop then aborts via Finish.
        /// </summary>
        bool CanDragDrop()
        {
            // There could be a situation where DoDragDrop wants to capture a mouse
            // but the mouse is already captured somewhere.
            if (_canvas != null)
            {
                bool res = _canvas.TryCaptureMouse();
                return res;
            }
            return false;
        }

        /// <summary>
        /// Starts a drag-drop operation.
        /// </summary>
        /// <param name="source">Drag source UI (WPF) element.</param>
        /// <param name="e">MouseEventArgs instance that should be used to set the initial position of the drag visual image.</param>
        /// <param name="effect">Type of drag-drop operation.</param>
        public void DoDragDrop(UIElement source, MouseEventArgs e, DragDropEffect effect)
        {
            if (source == null)
                return;

            // Stored before OnDragStart so handlers see them; handlers may change or clear them
            // through ApplyEventParameterValues.
            _effect = effect;
            _source = source;

            // Create a canvas/popup (drag-drop surface) that will be capturing the mouse...
            this.CreatePopup();

            // Position visual feedback markers...
            Thickness borderThickness = _targetMarker.BorderThickness;
            // The target marker is sized to the source plus its border on both sides, e.g. a
            // 100x20 source with a 3 px border gives a 106x26 marker.
            Size sourceRenderSize = GetElementSize(source);
            _targetMarker.Width = sourceRenderSize.Width + borderThickness.Left + borderThickness.Right;
            _targetMarker.Height = sourceRenderSize.Height + borderThickness.Top + borderThickness.Bottom;

            this.OnDragStart(e);

            // A DragStart handler cancels the drag by setting Effect to None or clearing the
            // source.
            if (_effect == DragDropEffect.None || _source == null)
                return; // user ignored the event

            // Without mouse arguments there is no position to place the markers at, so both are
            // hidden and the pointer offset is zero.
            if (e != null)
            {
                this.UpdateSourceMarkerPosition();
                // Captured after the source marker is placed and before the drop marker, which is
                // positioned using this offset.
                _ptOffset = GaldaZoEventArgs.GetPosition(e, source); // offset of mouse cursor relative to the beginning of the source 
                this.UpdateDropMarkerPosition(e);
                _sourceMarkerParent.Visibility = Visibility.Visible;
                _targetMarkerParent.Visibility = Visibility.Visible;
            }
            else
            {
                _sourceMarkerParent.Visibility = Visibility.Collapsed;
                _targetMarkerParent.Visibility = Visibility.Collapsed;
                _ptOffset = new Point(0, 0);
            }

            // Create AdornerLayer and initialize it to point to the drag visual.
            _adornerLayer = TopMostAdornerLayer(_source);
            // The canvas is hosted in the top-most adorner layer so the markers draw above the
            // window content; with no layer it is not shown.
            if (_adornerLayer != null)
            {
                _adorner = new UIElementAdorner(_adornerLayer, _canvas);
                _adornerLayer.Add(_adorner);
            }

            // Try to capture the mouse...it may fail.
            if (!this.CanDragDrop())
            {
                // abort drag operation...
                this.Finish();
                // Finish also removes the adorner added above, so an aborted drag leaves nothing
                // behind.
                return;
            }

            // Hook a key events...
            _saveFocus = PlatformIndependent.GetKeyboardFocusedElement() as Control;
            _keyMonitor.KeyDown += _canvas_KeyUpDown;
            _keyMonitor.KeyUp += _canvas_KeyUpDown;
            _keyMonitor.Focus();

            // Runs one move pass immediately so a target under the pointer gets DragEnter and the
            // feedback is set before any real mouse movement.
            this._canvas_MouseMove(_canvas, e);
        }

        /// <summary>
        /// Walks outward through nested adorner layers and returns the outermost one, or null when
        /// the element has none.
        /// </summary>
        private static AdornerLayer TopMostAdornerLayer(Visual v)
        {
            AdornerLayer baseLayer = AdornerLayer.GetAdornerLayer(v);
            while (true)
            {
                if (baseLayer == null)
                    return null;
                Visual vBase = VisualTreeHelper.GetParent(baseLayer) as Visual;
                if (vBase == null)
                    return baseLayer;
                AdornerLayer newBaseLayer = AdornerLayer.GetAdornerLayer(vBase);
                if (newBaseLayer == null)
                    return baseLayer;
                baseLayer = newBaseLayer;
            }
        }

        /// <summary>
        /// A drag starts once the Manhattan distance exceeds DragThreshold, e.g. a move of 5 px
        /// right and 4 px down (sum 9) passes the default threshold of 8.
        /// </summary>
        void OnSourceDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            DragSourceInfo info;
            if (_sources.TryGetValue(sender as UIElement, out info) == false)
                return;

            if (Math.Abs(e.CumulativeTranslation.X) + Math.Abs(e.CumulativeTranslation.Y) > this.DragThreshold)
            {
                // The helper's gesture is completed before the drag starts so it raises no further
                // deltas for this press.
                e.Complete();
                this.DoDragDrop((UIElement)sender, e.OriginalEventArgs as MouseEventArgs, info.Effect);
            }
        }

        /// <summary>
        /// Also called directly for the start of a drag and for modifier key changes, so e may be
        /// the initial or the last stored mouse event.
        /// </summary>
        void _canvas_MouseMove(object sender, MouseEventArgs e)
        {
            _lastMouseEvent = e;
            UIElement newTarget = null;

            // Hit test for available drop destinations
            UIElement[] roots = GetRoots();
            foreach (var root in roots)
            {
                FrameworkElement hitElement = root.InputHitTest(GaldaZoEventArgs.GetPosition(e, root)) as FrameworkElement;
                // The drop target is the nearest registered element among the hit element and its
                // ancestors, so drops on child elements reach their registered container.
                newTarget = hitElement.GetParents(true)
                                .FirstOrDefault(element => _targets.Contains(element));
                if (newTarget != null)
                    break;
            }

            // did I fall off of my original _target?
            if (_target != newTarget)
            {
                // Then raise the leave event, if a drop target was originally set
                if (_target != null)
                    this.OnDragLeave(e);

                // Set the new drop target
                _target = newTarget;

                // Raise a drop target event if onto a targeted element
                if (_target != null)
                    OnDragEnter(e);
            }

            // Raise the draggoing event, if there's a target
            if (_target != null)
                OnDragOver(e);

            // Perform auto scroll, if required
            this.PerformAutoScroll(e, roots);

            // Set appropriate feedback visualization
            var resultEffect = _target == null ? DragDropEffect.None : _effect;
            // Without a target the marker is dimmed and the default cursor is restored; Copy and
            // Move show a solid marker and a hand cursor.
            switch (resultEffect)
            {
                case DragDropEffect.None:
                    _targetMarker.Opacity = 0.25;
                    _canvas.Cursor = null;
                    break;
                case DragDropEffect.Copy:
                case DragDropEffect.Move:
                    _targetMarker.Opacity = 1.0;
                    _canvas.Cursor = Cursors.Hand;
                    break;
                default:
                    break;
            }
            this.UpdateDropMarkerPosition(e);
            _targetMarkerParent.Visibility = Visibility.Visible;
        }

        // In a part of drag-drop process in Extensions.C1TransformToVisual, VisualTreeHelper.GetParent(element)
        // may return null while still attached to the visual tree. Using a cache of parents refreshed
        // as necessary works around it while improving perf...
        static UIElement GetTopMostParent(UIElement element, Dictionary<DependencyObject, DependencyObject> parentsCache)
        {
            DependencyObject parent = element;
            while (true)
            {
                DependencyObject nextParent;
                if (!parentsCache.TryGetValue(parent, out nextParent))
                {
                    nextParent = VisualTreeHelper.GetParent(parent);
                    parentsCache.Add(parent, nextParent);
                }

                // Stepping to a Popup when the visual parent ends lets the walk continue from
                // popup content into the tree that owns the popup.
                if (nextParent is UIElement)
                {
                    parent = (UIElement)nextParent;
                }
                else if (nextParent != null)
                {
                    parent = nextParent;
                }
                else
                {
                    // If the element is the root of something popup, we can directly jump there...
                    var frameworkElement = parent as FrameworkElement;
                    if (frameworkElement == null)
                        break;
                    if (frameworkElement.Parent is Popup)
                        parent = frameworkElement.Parent;
                    else
                        break;
                }
            }
            return parent as UIElement;
        }

        UIElement[] GetRoots()
        {
            // The single root is the outermost ancestor of the canvas, used for hit testing and
            // auto-scroll.
            var ret = new UIElement[] { _canvas.GetParents(true).Last() };
            return ret;
        }

        private void _canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // DragDrop is raised only over a registered target; releasing capture then raises
            // LostMouseCapture, which ends the operation.
            if (_target != null)
                this.OnDragDrop(e);

            _canvas.ReleaseMouseCapture();
        }

        /// <summary>
        /// Every path that loses capture ends here, including the release after a drop, so cleanup
        /// happens once per drag.
        /// </summary>
        private void _canvas_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // simply end the operation...
            if (_target != null)
                this.OnDragLeave(e);
            this.Finish();
        }

        void _canvas_LayoutUpdated(object sender, EventArgs e)
        {
            // Layout updates can arrive while the canvas is detached; transforming to it would
            // then fail, so the marker update is skipped.
            if (!PlatformIndependent.IsInVisualTree(_canvas))
            {
                System.Diagnostics.Debug.WriteLine("DragDropManager: canvas is not in the live visual tree.");
                return;
            }
            this.UpdateSourceMarkerPosition();
        }

        private void _canvas_KeyUpDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    if (_target != null)
                        OnDragLeave(_lastMouseEvent);
                    Finish();
                    break;
                // Ctrl and Shift changes replay the last move so handlers can update the effect
                // without the pointer moving.
                case Key.LeftCtrl:
                case Key.LeftShift:
                case Key.RightCtrl:
                case Key.RightShift:
                    if (_lastMouseEvent != null)
                        this._canvas_MouseMove(_canvas, _lastMouseEvent);
                    break;
                default:
                    break;
            }
        }

        private void PerformAutoScroll(MouseEventArgs e, UIElement[] roots)
        {
            if (!_autoScroll)
                return;

            // A ScrollViewer supplied by an event handler replaces the search; otherwise the first
            // scrollable ScrollViewer under the pointer that actually scrolls wins.
            if (_userScroller != null)
            {
                PerformAutoScroll(e, _userScroller);
            }
            else
            {
                foreach (var root in roots)
                {
                    foreach (var elt in root.HitTestProjectionWorkaround(GaldaZoEventArgs.GetPosition(e, null)))
                    {
                        ScrollViewer scroller = elt as ScrollViewer;
                        if (scroller != null && (scroller.ScrollableHeight > 0 || scroller.ScrollableWidth > 0))
                        {
                            if (this.PerformAutoScroll(e, scroller))
                                break;
                        }
                    }
                }
            }
        }

        private bool PerformAutoScroll(MouseEventArgs e, ScrollViewer scroller)
        {
            Point pt = GaldaZoEventArgs.GetPosition(e, scroller);
            int autoScrollEdge = this.AutoScrollEdge;
            int autoScrollStep = Math.Max(0, AutoScrollStep);
            Point ptDelta = new Point(0, 0);

            // Steps are taken when the pointer is within AutoScrollEdge of a side, e.g. edge 5 and
            // width 200 scrolls left below x=5 and right above x=195.
            ptDelta.X = pt.X < autoScrollEdge ? -autoScrollStep : pt.X > scroller.ActualWidth - autoScrollEdge ? autoScrollStep : 0;
            ptDelta.Y = pt.Y < autoScrollEdge ? -autoScrollStep : pt.Y > scroller.ActualHeight - autoScrollEdge ? autoScrollStep : 0;
            if (ptDelta.X != 0.0 || ptDelta.Y != 0.0)
            {
                // The timer is restarted only when the offset really changed, so auto-scroll stops
                // by itself at the scroll limits.
                if (this.ApplyOffset(e, ptDelta, scroller))
                {
                    if (_sbScroll == null)
                    {
                        int ms = Math.Max(0, this.AutoScrollDelay);
                        _sbScroll = new Storyboard();
                        _sbScroll.Duration = new Duration(TimeSpan.FromMilliseconds(ms));
                        _sbScroll.Completed += _sbScroll_Completed;
                    }
                    // When the storyboard completes it runs another auto-scroll pass with the last
                    // mouse event, repeating every AutoScrollDelay ms while the pointer stays at
                    // the edge.
                    _sbScroll.Begin();
                    return true;
                }
            }
            return false;
        }

        bool ApplyOffset(MouseEventArgs e, Point delta, ScrollViewer scroller)
        {
            Point ptOrigin = new Point(scroller.HorizontalOffset, scroller.VerticalOffset);
            Point ptHeavyDelta = ptOrigin;
            ptHeavyDelta.X += delta.X;
            ptHeavyDelta.Y += delta.Y;
            // The new offset is clamped to 0..Scrollable size, e.g. offset 95 plus step 10 with
            // 100 scrollable gives 100.
            ptHeavyDelta.X = Math.Max(0, Math.Min(scroller.ScrollableWidth, ptHeavyDelta.X));
            ptHeavyDelta.Y = Math.Max(0, Math.Min(scroller.ScrollableHeight, ptHeavyDelta.Y));
            if (scroller.VerticalOffset != ptHeavyDelta.Y || scroller.HorizontalOffset != ptHeavyDelta.X)
            {
                scroller.ScrollToHorizontalOffset(ptHeavyDelta.X);
                scroller.ScrollToVerticalOffset(ptHeavyDelta.Y);
                var de = new DragDropEventArgs(e, _source, _target, _effect, scroller);
                this.OnDragAutoScroll(de);
                return true;
            }
            return false;
        }

        private void _sbScroll_Completed(object sender, EventArgs e)
        {
            if (_lastMouseEvent != null)
            {
                UIElement[] roots = GetRoots();
                this.PerformAutoScroll(_lastMouseEvent, roots);
            }
        }

        /// <summary>
        /// RenderSize can be zero before the first render pass, so the actual size is used in that
        /// case.
        /// </summary>
        Size GetElementSize(UIElement e)
        {
            Size size = e.RenderSize;
            if (size.Width == 0 && size.Height == 0 && e is FrameworkElement)
            {
                FrameworkElement fe = e as FrameworkElement;
                size = new Size(fe.ActualWidth, fe.ActualHeight);
            }
            return size;
        }

        void CreatePopup()
        {
            if (_canvas == null)
            {
                // create canvas for popup and register event handlers...
                _canvas = new Canvas();
                // The canvas is made very large so it covers the whole host and receives mouse
                // input anywhere during the drag.
                _canvas.Width = _canvas.Height = 30000;
                _canvas.MouseMove += _canvas_MouseMove;
                _canvas.MouseLeftButtonUp += _canvas_MouseLeftButtonUp;
                _canvas.LostMouseCapture += _canvas_LostMouseCapture;
                _canvas.LayoutUpdated += new EventHandler(_canvas_LayoutUpdated);
                // An invisible child control takes keyboard focus during the drag so the manager
                // gets Escape and modifier key events.
                _keyMonitor = new Control();
                _keyMonitor.Opacity = 0;
                _canvas.Children.Add(_keyMonitor);

                // Source marker (specifies the source of drag-drop operation)
                _sourceMarker = new Border();
                Color colorMarker = Color.FromArgb(0xe0, 0x6e, 0xa0, 0xd7);
                _sourceMarker.Background = GetMarkerBrush(colorMarker);
                _sourceMarker.BorderBrush = new SolidColorBrush(colorMarker);
                _sourceMarker.BorderThickness = new Thickness(3);
                _sourceMarker.CornerRadius = new CornerRadius(3);

                _sourceMarkerParent = new Border();
                _sourceMarkerParent.Child = _sourceMarker;

                _canvas.Children.Add(_sourceMarkerParent);

                // Target marker (specifies the drag-drop target visual)
                _targetMarker = new Border();
                colorMarker = Color.FromArgb(0xff, 0xfe, 0xb4, 0x56);
                _targetMarker.Background = GetMarkerBrush(colorMarker);
                _targetMarker.BorderBrush = new SolidColorBrush(colorMarker);
                _targetMarker.BorderThickness = new Thickness(3);
                _targetMarker.CornerRadius = new CornerRadius(3);

                _targetMarkerParent = new Border();
                _targetMarkerParent.Child = _targetMarker;
                _canvas.Children.Add(_targetMarkerParent);

                // The markers must not catch hit tests, or the drop target search would find the
                // markers instead of the elements under them.
                _sourceMarkerParent.IsHitTestVisible = false;
                _targetMarkerParent.IsHitTestVisible = false;
            }
        }

        Brush GetMarkerBrush(Color c)
        {
            LinearGradientBrush b = new LinearGradientBrush();
            b.StartPoint = new Point(0, 0);
            b.EndPoint = new Point(0, 1);
            for (int i = 0; i < 3; i++)
            {
                GradientStop gs = new GradientStop();
                // Alpha is 50 at the top and bottom and 100 in the middle, e.g. i=1 gives
                // 1*1*50+50=100.
                gs.Color = Color.FromArgb((byte)(i * (2 - i) * 50 + 50), c.R, c.G, c.B);
                gs.Offset = (double)i / 2;
                b.GradientStops.Add(gs);
            }
            return b;
        }

        void UpdateSourceMarkerPosition()
        {
            if (_source == null)
                return;

            // move source marker to relative source position...
            Point pt = _source.C1TransformToVisual(_canvas).Transform(new Point(0, 0));

            Thickness borderThickness = _sourceMarker.BorderThickness;
            _sourceMarkerParent.SetValue(Canvas.LeftProperty, pt.X - borderThickness.Left);
            _sourceMarkerParent.SetValue(Canvas.TopProperty, pt.Y - borderThickness.Top);
            Size sourceRenderSize = GetElementSize(_source);
            _sourceMarker.Width = sourceRenderSize.Width + borderThickness.Left + borderThickness.Right;
            _sourceMarker.Height = sourceRenderSize.Height + borderThickness.Top + borderThickness.Bottom;

            // clip a source marker where it is clipped by scrollers
            Rect rectClip = ((FrameworkElement)_source).GetAccumulatedClip(fe => fe is ScrollViewer);
            rectClip.X += borderThickness.Left;
            rectClip.Y += borderThickness.Top;
            _sourceMarker.Clip = new RectangleGeometry { Rect = rectClip };
            _sourceMarkerParent.Visibility = rectClip.Width == 0 || rectClip.Height == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        void UpdateDropMarkerPosition(MouseEventArgs e)
        {
            if (e != null)
            {
                Point pt = GaldaZoEventArgs.GetPosition(e, _canvas as UIElement);
                // Subtracting the grab offset keeps the marker at the same place relative to the
                // pointer as on the source when the drag started.
                _targetMarkerParent.SetValue(Canvas.LeftProperty, pt.X - _ptOffset.X);
                _targetMarkerParent.SetValue(Canvas.TopProperty, pt.Y - _ptOffset.Y);
            }
        }

        void Finish()
        {
            if (_adorner != null)
            {
                _adorner.Dispose();
                if (_adornerLayer != null)
                    _adornerLayer.Remove(_adorner);
                _adorner = null;
            }
            // Clearing _lastMouseEvent stops pending auto-scroll ticks and key replays from acting
            // on a finished drag.
            _source = _target = null;
            _lastMouseEvent = null;
            _canvas.Cursor = null;
            _keyMonitor.KeyDown -= _canvas_KeyUpDown;
            _keyMonitor.KeyUp -= _canvas_KeyUpDown;
            if (_saveFocus != null)
                _saveFocus.Focus();
        }


        #region ** object model

        /// <summary>
        /// Provides access to the popup control. Note: do not use this property to assign content 
        /// to the popup canvas.
        /// </summary>
        public Canvas Canvas 
        {
            get
            {
                this.CreatePopup();
                return _canvas;
            }
        }

        /// <summary>
        /// Provides access to the SourceMarker UI element.
        /// </summary>
        public Border SourceMarker 
        {
            get
            {
                this.CreatePopup();
                return _sourceMarker;
            }
        }

        /// <summary>
        /// Provides access to the TargetMarker UI element.
        /// </summary>
        public Border TargetMarker 
        {
            get 
            {
                this.CreatePopup();
                return _targetMarker;
            }
        }

        /// <summary>
        /// Called before the <see cref="E:C1.WPF.C1DragDropManager.DragStart"/> event occurs. 
        /// Subclasses can override this function to perform pre-processing. You can call the default  
        /// OnDragStart implementation from your subclass after your pre-processing is complete. 
        /// </summary>
        /// <param name="e">MouseEventArgs instance.</param>
        protected virtual void OnDragStart(RoutedEventArgs e)
        {
            // Each On* method passes the handler's changes to effect, source, target and scroll
            // viewer back into the manager's state.
            if (this.DragStart != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                this.DragStart(this, ea);
                this.ApplyEventParameterValues(ea);
            }
        }

        /// <summary>
        /// Called before the <see cref="E:C1.WPF.C1DragDropManager.DragEnter"/> event occurs. 
        /// Subclasses can override this function to perform pre-processing. You can call the 
        /// default OnDragEnter implementation from your subclass after your pre-processing is complete. 
        /// </summary>
        /// <param name="e">MouseEventArgs instance.</param>
        protected virtual void OnDragEnter(RoutedEventArgs e)
        {
            if (this.DragEnter != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                this.DragEnter(this, ea);
                this.ApplyEventParameterValues(ea);
            }
        }

        /// <summary>
        /// Called before the <see cref="E:C1.WPF.C1DragDropManager.DragOver"/> event occurs. 
        /// Subclasses can override this function to perform pre-processing. You can call the 
        /// default OnDragOver implementation from your subclass after your pre-processing is complete. 
        /// </summary>
        /// <param name="e">MouseEventArgs instance.</param>
        protected virtual void OnDragOver(RoutedEventArgs e)
        {
            if (this.DragOver != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                this.DragOver(this, ea);
                this.ApplyEventParameterValues(ea);
            }
        }

        /// <summary>
        /// Called before the <see cref="E:C1.WPF.C1DragDropManager.DragLeave"/> event occurs. 
        /// Subclasses can override this function to perform pre-processing. You can call the 
        /// default OnDragLeave implementation from your subclass after your pre-processing is complete. 
        /// </summary>
        /// <param name="e">MouseEventArgs instance.</param>
        protected virtual void OnDragLeave(RoutedEventArgs e)
        {
            if (this.DragLeave != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                this.DragLeave(this, ea);
                this.ApplyEventParameterValues(ea);
            }
        }

        /// <summary>
        /// Called before the <see cref="E:C1.WPF.C1DragDropManager.DragDrop"/> event occurs. 
        /// Subclasses can override this function to perform pre-processing. You can call the 
        /// default OnDragDrop implementation from your subclass after your pre-processing is complete.
        /// </summary>
        /// <param name="e">MouseEventArgs instance.</param>
        protected virtual void OnDragDrop(RoutedEventArgs e)
        {
            if (this.DragDrop != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                this.DragDrop(this, ea);
                this.ApplyEventParameterValues(ea);
            }
        }

        /// <summary>
        /// Called before the <see cref="E:C1.WPF.C1DragDropManager.DragAutoScroll"/> event occurs. 
        /// Subclasses can override this function to perform pre-processing. You can call the 
        /// default OnDragAutoScroll implementation from your subclass after your pre-processing is complete.
        /// </summary>
        /// <param name="e">DragDropEventArgs instance.</param>
        protected virtual void OnDragAutoScroll(DragDropEventArgs e)
        {
            if (this.DragAutoScroll != null)
                this.DragAutoScroll(this, e);
        }

        /// <summary>
        /// Handlers can redirect a drag through the event arguments, for example clearing
        /// DropTarget or choosing the ScrollViewer that auto-scroll uses.
        /// </summary>
        void ApplyEventParameterValues(DragDropEventArgs ea)
        {
            _effect = ea.Effect;
            _source = ea.DragSource;
            _target = ea.DropTarget;
            _userScroller = ea.ScrollViewer;
        }



        #endregion

        #region ** fields

        class DragSourceDictionary : Dictionary<UIElement, DragSourceInfo> { }
        DragSourceDictionary _sources = new DragSourceDictionary();
        List<UIElement> _targets = new List<UIElement>();
        Canvas _canvas;
        UIElement _source, _target;
        DragDropEffect _effect;
        int _dragThreshold = 8;
        int _scrollEdge = 5;
        int _scrollStep = 10;
        int _scrollDelay = 120;
        UIElementAdorner _adorner;
        AdornerLayer _adornerLayer;
        Control _keyMonitor;
        Control _saveFocus;
        Border _sourceMarker;
        Border _targetMarker;
        Border _sourceMarkerParent;
        Border _targetMarkerParent;
        Point _ptOffset; // offset of mouse cursor relative to the beginning of the source 
        MouseEventArgs _lastMouseEvent;
        bool _autoScroll = true;
        ScrollViewer _userScroller;
        Storyboard _sbScroll;
        #endregion

    }
}
