/*
 * Lays its children out in a horizontal strip one slot wide and scrolls them as an endless loop,
 * so the selected child sits in the visible slot and the others wrap around from the far end.
 * Every movement goes through Offset, which keeps a running translation modulo the strip width and
 * writes it into each child's TranslateTransform. Touch drags feed Offset directly, MoveNext and
 * MoveBack jump one slot, and snap animations feed it through the slider's value changes. Measure
 * fixes the slot size that all of this arithmetic uses.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Calendar
{
    public class C1LoopPanel : Windows.UI.Xaml.Controls.Panel
    {
        /// <summary>
        /// Distance moved during the current gesture; compared with half a slot width to decide
        /// whether a released drag changes the selection.
        /// </summary>
        private double _cumulativeOffset;
        /// <summary>
        /// Total translation applied to the strip, kept within the open range of minus to plus the
        /// strip width by the modulo in Offset.
        /// </summary>
        private double _offset;        
        /// <summary>
        /// Index of the child meant to occupy the visible slot; GetNextIndex and GetPrevIndex wrap
        /// it around the child count.
        /// </summary>
        internal int _selectedItem;

        /// <summary>
        /// Gates PrepareItems and AnimateToSelectedItem, and makes MeasureOverride measure only the
        /// selected child while false.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Length of the next snap animation; set to 400 ms for a snap back or derived from the
        /// flick speed.
        /// </summary>
        private TimeSpan _animationDuration;
        private Windows.UI.Xaml.Media.Animation.DoubleAnimation _snapAnimation;
        private Windows.UI.Xaml.Controls.Slider _slider;
        private Windows.UI.Xaml.Media.Animation.Storyboard _sb;

        /// <summary>
        /// Slot size stored by MeasureOverride; every child is arranged into one slot, and each
        /// offset step is a multiple of the width.
        /// </summary>
        private double
            _itemHeight,
            _itemWidth;

        /// <summary>
        /// Stops any pending timer, marks the panel as not loaded and detaches its handlers, so a
        /// later slider, storyboard or touch event does not move children of an unloaded panel.
        /// </summary>
        private void C1LoopPanel_Unloaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            StopTimer();
            this._isLoaded = false;

            Unloaded -= C1LoopPanel_Unloaded;
            _slider.ValueChanged -= OnSliderValueChanged;
            _sb.Completed -= _sb_Completed;

            ManipulationDelta -= OnManipulationDelta;
            ManipulationCompleted -= OnManipulationCompleted;
            ManipulationStarting -= OnManipulationStarting;
            ManipulationInertiaStarting -= OnManipulationInertiaStarting;
        }

        [DefaultValue(0)]
        public int InvisibleChildrenLayoutDelay { get; set; }

        /// <summary>
        /// True while a horizontal touch drag in an allowed direction is in progress; set in
        /// OnManipulationDelta, cleared in OnManipulationCompleted.
        /// </summary>
        private bool _isLooping;

        /// <summary>
        /// CanMove blocks all touch movement; CanMoveNext and CanMoveBack gate each direction for
        /// touch and for MoveNext and MoveBack.
        /// </summary>
        public bool CanMove { get; set; }
        public bool CanMoveNext { get; set; }
        public bool CanMoveBack { get; set; }

        public int SelectedIndex
        {
            get { return _selectedItem; }
        }

        public bool IsLooping
        {
            get { return _isLooping; }
        }

        Windows.UI.Xaml.DispatcherTimer _timer;

        public EventHandler SelectionChanged;

        public EventHandler<PrepareElementEventArgs> PrepareElement;

        /// <summary>
        /// The timer is one-shot: it is torn down before the hidden children are prepared.
        /// </summary>
        private void _timer_Tick(object sender, object e)
        {
            StopTimer();
            PrepareItems();
        }
        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= _timer_Tick;
                _timer = null;
            }
        }

        /// <summary>
        /// Makes every hidden child visible and lays it out, then raises PrepareElement for each
        /// child except the selected one; does nothing before the panel is loaded.
        /// </summary>
        private void PrepareItems()
        {  
            if (_isLoaded)
            {
                for (int index = 0; index < Children.Count; index++)
                {
                    var element = Children[index];
                    if (element.Visibility != Windows.UI.Xaml.Visibility.Visible)
                    {
                        element.Visibility = Windows.UI.Xaml.Visibility.Visible;
                        element.UpdateLayout();
                    }

                    if (index != _selectedItem)
                    {
                        OnPrepareElement(element);
                    }                    
                }
            }
        }

        private void OnSelectionChanged()
        {
            var changed = SelectionChanged;
            if (changed != null) changed.Invoke(this, null);
            // A pending timer is cancelled and the preparation is queued through C1BeginInvoke
            // instead of waiting for the tick.
            if (_timer != null)
            {
                StopTimer();
                PlatformIndependent.C1BeginInvoke(this, () =>
                {
                    PrepareItems();
                });
            }
        }

        private void OnPrepareElement(Windows.UI.Xaml.UIElement item)
        {
            var prepare = PrepareElement;
            if (prepare != null) prepare(this, new PrepareElementEventArgs(item));
        }

        /// <summary>
        /// Places child i at x = (i - 1) * slot width, so with no translation child 1 fills the
        /// visible slot and child 0 sits just to its left.
        /// </summary>
        protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size finalSize)
        {

            double x = -_itemWidth;
            var children = Children;
            int count = children.Count;
            for (int i = 0; i < count; ++i)
            {
                Windows.UI.Xaml.UIElement child = children[i];
                if (child != null)
                {
                    var area = new Windows.Foundation.Rect(x, 0, _itemWidth, _itemHeight);
                    if (child.Visibility == Windows.UI.Xaml.Visibility.Visible)
                        child.Arrange(area);

                    // Offset and OffsetChildren cast RenderTransform to TranslateTransform, so any
                    // other transform is replaced here.
                    if ((child.RenderTransform == null) ||
                        !(child.RenderTransform is Windows.UI.Xaml.Media.TranslateTransform))
                    {

                        child.RenderTransform = new Windows.UI.Xaml.Media.TranslateTransform();
                    }

                    x += _itemWidth;
                }
            }

            // Shifts the strip so the selected child is in view: Offset adds its argument to
            // _offset, so selecting index 0 leaves a net offset of +width and any index other than
            // 0 or 1 leaves -width.
            if (_selectedItem != 1)
            {
                Offset(_selectedItem == 0 ? _itemWidth - _offset : -_itemWidth - _offset);
            }
            return finalSize;
        }

        /// <summary>
        /// Measures children and returns a size that also becomes the slot size for
        /// ArrangeOverride.
        /// </summary>
        protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
        {

            bool infiniteSize = (double.IsInfinity(availableSize.Height) || double.IsInfinity(availableSize.Width));
            var children = Children;
            int count = children.Count;
            // Before loading, only the selected child is measured, and only when that index
            // exists.
            if (!_isLoaded && count >= _selectedItem+1)
            {
                for (int i = 0; i < count; ++i)
                {
                    if (i == _selectedItem)
                    {
                        children[i].Measure(availableSize);
                    }
                }                
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (children[i].Visibility == Windows.UI.Xaml.Visibility.Visible)
                    {
                        children[i].Measure(availableSize);
                    }
                }
            }
            

            // if we're unbounded, grow to the current height
            if (infiniteSize)
            {
                // With an unbounded dimension both dimensions are replaced by the largest desired
                // sizes; e.g. children wanting 200x100 and 250x80 give a 250x100 slot.
                double maxWidth = 0.0;
                double maxHeight = 0.0;
                for (int i = 0; i < count; ++i)
                {
                    Windows.UI.Xaml.UIElement child = children[i];
                    maxWidth = maxWidth < child.DesiredSize.Width ? child.DesiredSize.Width : maxWidth;
                    maxHeight = maxHeight < child.DesiredSize.Height ? child.DesiredSize.Height : maxHeight;
                }

                // Reflow with these new dimensions
                availableSize.Width = maxWidth;
                availableSize.Height = maxHeight;
            }


            // Store values for Arrange pass
            _itemWidth = availableSize.Width;
            _itemHeight = availableSize.Height;
            return availableSize;
        }

        /// <summary>
        /// On release of a touch drag, either moves the selection one slot in the drag's direction
        /// or snaps back to the current item.
        /// </summary>
        private void OnManipulationCompleted(object sender, Windows.UI.Xaml.Input.ManipulationCompletedRoutedEventArgs e)
        {
            _isLooping = false;

            if (e == null || e.PointerDeviceType != Windows.Devices.Input.PointerDeviceType.Touch)
                return;

            if (!CanMove)
                return;

            var pos = e.Cumulative.Translation;
            if ((pos.X > 0 && CanMoveBack) || ((pos.X < 0) && CanMoveNext))
            {
                // When exactly one slot has been dragged the distance is zero and no snap
                // animation starts.
                double distance = _itemWidth - Math.Abs(_cumulativeOffset);
                if (distance != 0)
                {
                    // More than half a slot decides; with a 300 wide slot, -180 selects the next
                    // item while -100 snaps back.
                    if (Math.Abs(_cumulativeOffset) > _itemWidth/2)
                    {
                        if (_cumulativeOffset < 0)
                        {
                            MoveSelectionNext();
                            AnimateToSelectedItem();
                        }
                        else
                        {
                            MoveSelectionBack();
                            AnimateToSelectedItem();
                        }
                    }
                    else
                    {
                        _animationDuration = TimeSpan.FromMilliseconds(400);
                        AnimateToSelectedItem();
                    }
                }
                e.Handled = true;
            }
        }

        private void OnManipulationStarting(object sender, Windows.UI.Xaml.Input.ManipulationStartingRoutedEventArgs e)
        {
            // A new gesture measures its own distance from zero.
            _cumulativeOffset = 0;
        }

        private void OnManipulationInertiaStarting(object sender, Windows.UI.Xaml.Input.ManipulationInertiaStartingRoutedEventArgs e)
        {
            // Marks the inertia start as handled; the flick itself is dealt with by the IsInertial
            // branch of OnManipulationDelta.
            e.Handled = true;
        }

        /// <summary>
        /// Jumps one slot without animation and raises SelectionChanged at once; MoveBack mirrors
        /// this with +width.
        /// </summary>
        internal void MoveNext()
        {
            if (CanMoveNext)
            {
                Offset(-_itemWidth);
                MoveSelectionNext();
                OnSelectionChanged();
            }
        }

        private void MoveSelectionNext()
        {
            
            _selectedItem = GetNextIndex();
        }

        /// <summary>
        /// Wraps from the last child to 0; with 3 children, 2 gives 0. With no children the index
        /// is kept.
        /// </summary>
        private int GetNextIndex()
        {
            if (Children.Count > 0)
            {
                if (_selectedItem != Children.Count - 1)
                {
                    return _selectedItem + 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return _selectedItem;
            }
        }
        internal void MoveBack()
        {
            if (CanMoveBack)
            {
                Offset(_itemWidth);
                MoveSelectionBack();
                OnSelectionChanged();
            }
            
        }
        private void MoveSelectionBack()
        {
            _selectedItem = GetPrevIndex();            
        }

        /// <summary>
        /// Wraps from 0 to the last child; with 3 children, 0 gives 2. With no children the index
        /// is kept.
        /// </summary>
        private int GetPrevIndex()
        {
            if (Children.Count > 0)
            {
                if (_selectedItem != 0)
                {
                    return _selectedItem - 1;
                }
                else
                {
                    return Children.Count - 1;
                }
            }
            else
            {
                return _selectedItem;
            }
        }

        /// <summary>
        /// Moves the strip while a finger drags, and turns a fast inertial flick into a one-slot
        /// move with a snap animation.
        /// </summary>
        private void OnManipulationDelta(object sender, Windows.UI.Xaml.Input.ManipulationDeltaRoutedEventArgs e)
        {                    
            //  Touch input defaults to responding to manipulation events, and 
            //  mouse input defaults to responding to mouse events.
            if (e == null || e.PointerDeviceType != Windows.Devices.Input.PointerDeviceType.Touch)            
                return;

            if (!CanMove)
                return;

            var pos = e.Delta.Translation;
            // Mostly vertical movement is ignored so vertical gestures are left alone.
            if (Math.Abs(pos.X) < Math.Abs(pos.Y))
                return;

            if ((pos.X > 0 && CanMoveBack) || ((pos.X < 0) && CanMoveNext))
            {
                _isLooping = true;
                if (e.IsInertial)
                {
                    var velocity = e.Velocities.Linear;
                    if (Math.Abs(velocity.X) > 1 && Math.Abs(_cumulativeOffset) < _itemWidth)
                    {
                        // The snap covers half a slot at the flick's horizontal speed; a 300 wide
                        // slot at speed 3 gives 50 ms.
                        _animationDuration = TimeSpan.FromMilliseconds((_itemWidth / 2) / Math.Abs(e.Velocities.Linear.X));
                        if (_cumulativeOffset < 0)
                        {
                            MoveSelectionNext();
                            AnimateToSelectedItem();
                            // Setting the cumulative offset to a full slot keeps later deltas of
                            // this gesture from moving the strip further.
                            _cumulativeOffset = (FlowDirection == Windows.UI.Xaml.FlowDirection.RightToLeft) ? _itemWidth : -_itemWidth;
                            e.Complete();
                        }
                        else if (_cumulativeOffset > 0)
                        {
                            MoveSelectionBack();                                
                            AnimateToSelectedItem();
                            _cumulativeOffset = (FlowDirection == Windows.UI.Xaml.FlowDirection.RightToLeft) ? -_itemWidth : _itemWidth;
                            e.Complete();
                        }
                    }
                    else
                    {
                        e.Complete();
                    }
                }
                // While a snap animation runs, the gesture is ended instead of fighting the
                // animation.
                if (_sb.GetCurrentState() != Windows.UI.Xaml.Media.Animation.ClockState.Active)
                {
                    if (!e.IsInertial && Math.Abs(_cumulativeOffset) < _itemWidth)
                    {
                        double offset = (FlowDirection == Windows.UI.Xaml.FlowDirection.RightToLeft) ? -pos.X : pos.X;
                        // Content follows the finger at half speed and is mirrored for
                        // right-to-left flow; a 40 pixel move shifts it 20.
                        Offset(offset / 2);
                    }
                }   
                else
                {
                    e.Complete();
                }
            }
        }


        /// <summary>
        /// Animates from the selected child's current translation to the one that puts its left
        /// edge at the panel's left edge.
        /// </summary>
        private void AnimateToSelectedItem()
        {
            if (_isLoaded)
            {
                var selectedChild = Children[_selectedItem];
                var transform = selectedChild.TransformToVisual(this);
                Windows.Foundation.Rect bounds = transform.TransformBounds(new Windows.Foundation.Rect(0, 0, selectedChild.DesiredSize.Width, selectedChild.DesiredSize.Height));


                var translation = selectedChild.RenderTransform as Windows.UI.Xaml.Media.TranslateTransform;
                if (translation != null)
                {
                    double from = translation.X;
                    _snapAnimation.From = from;
                    // bounds.X is how far the child is from the panel's origin; a translation of
                    // -120 with bounds.X of 180 animates to -300.
                    _snapAnimation.To = from - bounds.X;
                    _snapAnimation.Duration = _animationDuration;
                    // The slider is reset to the start value with its handler detached, so the
                    // reset itself does not shift the children.
                    _slider.ValueChanged -= OnSliderValueChanged;
                    _slider.Value = from;
                    _slider.ValueChanged += OnSliderValueChanged;
                    _sb.Begin();
                }
            }
        }

        /// <summary>
        /// Selection is reported only once the snap animation has finished.
        /// </summary>
        private void _sb_Completed(object sender, object e)
        {
            OnSelectionChanged();
        }

        /// <summary>
        /// Sets, not adds, the X translation of children in the half-open range [startIndex,
        /// endIndex); each child needs a TranslateTransform from ArrangeOverride.
        /// </summary>
        private void OffsetChildren(int startIndex, int endIndex, double offset)
        {
            if (Children.Count > 0)
            {
                for (int i = startIndex; i < endIndex; i++)
                {
                    var element = (Windows.UI.Xaml.Media.TranslateTransform)Children[i].RenderTransform;
                    if (element != null)
                    {
                        element.X = offset;
                    }
                }
            }
        }
        /// <summary>
        /// Adds a delta to the strip's translation and re-splits the children between the two wrap
        /// positions.
        /// </summary>
        private void Offset(double offset)
        {
            if (Children == null || Children.Count == 0)
                return;

            // While the preparation timer runs, the neighbour moving into view (next for a
            // leftward delta, previous otherwise) is shown and prepared right away.
            if (_timer != null && _timer.IsEnabled)
            {
                _timer.Stop();
                int index = (offset < 0) ? GetNextIndex() : GetPrevIndex();
                var child = Children[index];
                if (child.Visibility != Windows.UI.Xaml.Visibility.Visible)
                {
                    child.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    child.UpdateLayout();
                    OnPrepareElement(child);
                }
                _timer.Interval = TimeSpan.FromSeconds(5);
            }

            int count = Children.Count;
            double width = count * _itemWidth;

            // C# % keeps the dividend's sign; with 3 slots of 100, _offset 250 plus 100 gives 50.
            _offset = (_offset + offset) % width;

            // Accumulates within one slot; once a full slot is reached the count restarts from
            // this delta.
            if (Math.Abs(_cumulativeOffset) < _itemWidth)
            {
                _cumulativeOffset += offset;
            }
            else
            {
                _cumulativeOffset = offset;
            }

            // Whole slots shifted; with 3 slots of 100 and _offset 50, startIndex is 2, so child 2
            // moves to 100 - 250 = -150 and children 0 and 1 shift by 50.
            int _alpha = (int)(Math.Abs(_offset) / _itemWidth);
            int startIndex;
            double x1, x2;
            if (_offset > 0)
            {
                startIndex = count - _alpha - 1;
                if (_offset % width == 0)
                    startIndex++;

                x1 = _offset;
                x2 = _offset - width;
            }
            else
            {
                // With _offset -150 the whole-slot count is 1: child 0 gets 300 - 150 and lands at
                // 50, right of children 1 and 2 at -150 and -50.
                startIndex = _alpha;
                x2 = _offset;
                x1 = width + _offset;
            }
            OffsetChildren(startIndex, count, x2);
            OffsetChildren(0, startIndex, x1);
        }

        /// <summary>
        /// Each change of the slider value moves the strip by the difference.
        /// </summary>
        private void OnSliderValueChanged(object sender, Windows.UI.Xaml.Controls.Primitives.RangeBaseValueChangedEventArgs e)
        {
            Offset(e.NewValue - e.OldValue);
        }
        /// <summary>
        /// Clips drawing to the panel's bounds so children translated outside the visible slot are
        /// not shown.
        /// </summary>
        private void OnSizeChanged(object s, Windows.UI.Xaml.SizeChangedEventArgs e)
        {
            var rect = new Windows.UI.Xaml.Media.RectangleGeometry();
            rect.Rect = new Windows.Foundation.Rect(new Windows.Foundation.Point(), e.NewSize);
            Clip = rect;
        }
    }
}
