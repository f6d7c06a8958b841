/*
 * Adds touch panning to a ScrollViewer that is assigned a behavior instance through the
 * TouchBehavior attached property. Attaching finds the element being scrolled: the Content, or the
 * first FrameworkElement child when the Content is an ItemsPresenter, waiting for Loaded or layout
 * if it is not there yet. Each layout pass of that element checks whether anything is scrollable
 * and creates or finalizes a C1DragHelper on it. Touch drags then set the offsets as the offsets
 * at drag start minus the cumulative translation, while non-touch drags are cancelled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace C1.WPF
{
    public class ScrollViewerTouchBehavior : FrameworkElement
    {
        #region Attached Properties

        /// <summary>
        /// Setting a new behavior detaches the old instance and attaches the new one to the
        /// ScrollViewer it was set on. On a non-ScrollViewer the ScrollViewer property becomes
        /// null.
        /// </summary>
        public static readonly DependencyProperty TouchBehaviorProperty =
            DependencyProperty.RegisterAttached("TouchBehavior", typeof(ScrollViewerTouchBehavior), typeof(ScrollViewerTouchBehavior), new PropertyMetadata(null, (d, a) =>
            {
                if (a.OldValue != null)
                {
                    var o = (ScrollViewerTouchBehavior)a.OldValue;
                    o.OnDetaching();
                    o.ScrollViewer = d as ScrollViewer;
                }
                if (a.NewValue != null)
                {
                    var n = (ScrollViewerTouchBehavior)a.NewValue;
                    n.ScrollViewer = d as ScrollViewer;
                    n.OnAttached();
                }
            }));

        /// <summary>
        /// Inertia is fixed into the drag helper mode when the helper is created, so a change
        /// detaches and re-attaches. The next layout pass then rebuilds the helper with the new
        /// mode.
        /// </summary>
        public static readonly DependencyProperty HasInertiaProperty = DependencyProperty.Register(
            nameof(ScrollViewerTouchBehavior.HasInertia), typeof(bool), typeof(ScrollViewerTouchBehavior), new PropertyMetadata(true, (d, a) =>
            {
                var behavior = d as ScrollViewerTouchBehavior;
                if (behavior.ScrollViewer != null)
                {
                    behavior.OnDetaching();
                    behavior.OnAttached();
                }
            }));

        /// <summary>
        /// Read only when a helper is created and in IsCrossSlide, so a change takes effect at the
        /// next helper creation or drag.
        /// </summary>
        public static readonly DependencyProperty PanningDirectionProperty = DependencyProperty.Register(
            nameof(ScrollViewerTouchBehavior.PanningDirection), typeof(Orientation), typeof(ScrollViewerTouchBehavior), new PropertyMetadata(Orientation.Vertical));

        /// <summary>
        /// When true, the drag helper is limited to the panning axis and cross-direction drags are
        /// ignored in OnDragDelta.
        /// </summary>
        public static readonly DependencyProperty IgnoreSwipeProperty = DependencyProperty.Register(
            nameof(ScrollViewerTouchBehavior.IgnoreSwipe), typeof(bool), typeof(ScrollViewerTouchBehavior), new PropertyMetadata(false));

        public static ScrollViewerTouchBehavior GetTouchBehavior(ScrollViewer scrollViewer)
        {
            return (ScrollViewerTouchBehavior)scrollViewer.GetValue(TouchBehaviorProperty);
        }

        public static void SetTouchBehavior(ScrollViewer scrollViewer, ScrollViewerTouchBehavior value)
        {
            scrollViewer.SetValue(TouchBehaviorProperty, value);
        }

        #endregion
        public bool HasInertia
        {
            get { return (bool)this.GetValue(HasInertiaProperty); }
            set { this.SetValue(HasInertiaProperty, value); }
        }

        public Orientation PanningDirection
        {
            get { return (Orientation)this.GetValue(PanningDirectionProperty); }
            set { this.SetValue(PanningDirectionProperty, value); }
        }

        public bool IgnoreSwipe
        {
            get { return (bool)this.GetValue(IgnoreSwipeProperty); }
            set { this.SetValue(IgnoreSwipeProperty, value); }
        }

        /// <summary>
        /// Set by the attached-property callback before OnAttached runs; every other method depends
        /// on it.
        /// </summary>
        private ScrollViewer ScrollViewer { get; set; }

        #region Attaching/Detaching
        private void OnAttached()
        {
            // Content may not exist before loading, so attaching is retried on Loaded.
            if (ScrollViewer.Content == null)
            {
                ScrollViewer.Loaded += (s, e) => OnAttached();
            }
            else
            {
                var scrollViewerContent = ScrollViewer.Content as FrameworkElement;
                // For items controls the element that scrolls is inside the ItemsPresenter. If it
                // is not generated yet, attaching finishes on a later layout pass.
                if (ScrollViewer.Content is ItemsPresenter)
                {
                    var itemsPresenter = (ScrollViewer.Content as ItemsPresenter);
                    scrollViewerContent = itemsPresenter.GetChildren<FrameworkElement>().FirstOrDefault();
                    if (scrollViewerContent == null)
                    {
                        itemsPresenter.LayoutUpdated += OnItemsPresenterLayoutUpdated;
                    }
                }
                if (scrollViewerContent != null)
                {
                    SetScrollViewerContent(scrollViewerContent);
                }
            }
        }
        #endregion

        private void OnItemsPresenterLayoutUpdated(object sender, EventArgs e)
        {
            var itemsPresenter = ScrollViewer.Content as ItemsPresenter;
            if (itemsPresenter != null)
            {
                var scrollViewerContent = itemsPresenter.GetChildren<FrameworkElement>().FirstOrDefault();
                if (scrollViewerContent != null)
                {
                    // The handler unsubscribes itself once the child is found, so the lookup runs
                    // only until the panel exists.
                    itemsPresenter.LayoutUpdated -= OnItemsPresenterLayoutUpdated;
                    SetScrollViewerContent(scrollViewerContent);
                }
            }
        }

        private void SetScrollViewerContent(FrameworkElement scrollViewerContent)
        {
            // Content implementing IScrollInfo scrolls itself and may report offsets in units
            // other than pixels, which OnDragDelta must scale.
            _discreteScrolling = scrollViewerContent is IScrollInfo;
            _scrollViewerContent = scrollViewerContent;
            _scrollViewerContent.LayoutUpdated += OnScrollViewerContentLayoutUpdated;
        }

        private C1DragHelper _dragHelper;
        double _initialHorizontalOffset;
        double _initialVerticalOffset;
        private void OnScrollViewerContentLayoutUpdated(object sender, EventArgs e)
        {
            // The helper exists only while content overflows in some direction. The flag makes
            // creation or finalization happen only on a change, not on every layout pass.
            var listenForDragGesture = ScrollViewer.ScrollableWidth > 0 || ScrollViewer.ScrollableHeight > 0;
            if (_listenDragGesture != listenForDragGesture)
            {
                _listenDragGesture = listenForDragGesture;
                if (listenForDragGesture)
                {
                    // By default both axes are free, with the rail modes for each axis.
                    var mode = C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateY | C1DragHelperMode.TranslateRailX | C1DragHelperMode.TranslateRailY;
                    if (IgnoreSwipe)
                    {
                        if (PanningDirection == Orientation.Vertical)
                        {
                            // With IgnoreSwipe the helper is restricted to the panning axis.
                            mode = C1DragHelperMode.TranslateY | C1DragHelperMode.TranslateRailY;
                        }
                        else
                        {
                            mode = C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateRailX;
                        }
                    }
                    if (HasInertia) mode |= C1DragHelperMode.Inertia;
                    // The helper listens on the content element with a 20-unit gesture threshold
                    // before a drag is recognised.
                    _dragHelper = new C1DragHelper(_scrollViewerContent, mode, GESTURE_THRESHOLD, false, true, false, false);
                    _dragHelper.DragPreview += OnDragStarting;
                    _dragHelper.DragStarted += OnDragStarted;
                    _dragHelper.DragDelta += OnDragDelta;
                }
                else
                {
                    // Content stopped being scrollable, so the helper is finalized. Scrollability
                    // returning creates a fresh one.
                    _dragHelper.FinalizeHelper();
                }
            }
        }

        /// <summary>
        /// Undoes everything OnAttached and the layout handler set up. Resetting the flag lets the
        /// next layout pass create a new helper.
        /// </summary>
        private void OnDetaching()
        {
            if (_dragHelper != null)
            {
                _dragHelper.FinalizeHelper();
            }
            _listenDragGesture = false;
            if (ScrollViewer != null)
            {
                var itemsPresenter = ScrollViewer.Content as ItemsPresenter;
                if (itemsPresenter != null)
                {
                    itemsPresenter.LayoutUpdated -= OnItemsPresenterLayoutUpdated;
                }
            }
            if (_scrollViewerContent != null)
            {
                _scrollViewerContent.LayoutUpdated -= OnScrollViewerContentLayoutUpdated;
            }
        }

        private void OnDragStarting(object sender, C1DragPreviewEventArgs e)
        {
            if (e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                // Mouse and pen drags are cancelled so that they keep their normal ScrollViewer
                // behavior.
                e.Cancel = true;
            }
        }

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Records the drag direction for IsCrossSlide and the starting offsets that
            // OnDragDelta subtracts from.
            _direction = e.Direction;
            _initialHorizontalOffset = ScrollViewer.HorizontalOffset;
            _initialVerticalOffset = ScrollViewer.VerticalOffset;
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Offsets move opposite to the finger: dragging down by 50 from a vertical offset of
            // 200 scrolls to 150.
            if (e.PointerDeviceType == C1PointerDeviceType.Touch && ScrollViewer != null && (!IgnoreSwipe || !IsCrossSlide))
            {
                if (_discreteScrolling)
                {
                    if (ScrollViewer.ActualWidth > 0 && ScrollViewer.ActualHeight > 0)
                    {
                        // Converts the pixel drag into viewport units. For example, an
                        // ActualHeight of 400 and a ViewportHeight of 10 give scaleY 40, so a
                        // 120-pixel drag moves the offset by 3. The horizontal offset is not
                        // scaled.
                        var scaleY = ScrollViewer.ActualHeight / ScrollViewer.ViewportHeight;
                        ScrollViewer.ScrollToHorizontalOffset(_initialHorizontalOffset - e.CumulativeTranslation.X);
                        ScrollViewer.ScrollToVerticalOffset(_initialVerticalOffset - (e.CumulativeTranslation.Y / scaleY));
                    }
                }
                else
                {
                    ScrollViewer.ScrollToHorizontalOffset(_initialHorizontalOffset - e.CumulativeTranslation.X);
                    ScrollViewer.ScrollToVerticalOffset(_initialVerticalOffset - e.CumulativeTranslation.Y);
                }
            }
        }

        #region Private
        private bool _discreteScrolling = false;
        private bool _listenDragGesture = false;
        /// <summary>
        /// Distance a pointer must travel before the drag helper treats the motion as a drag.
        /// </summary>
        internal const double GESTURE_THRESHOLD = 20;
        FrameworkElement _scrollViewerContent;
        private C1DragDirection _direction;
        /// <summary>
        /// True when the drag's direction is across the panning direction, for example a horizontal
        /// drag while panning vertically.
        /// </summary>
        private bool IsCrossSlide => ((PanningDirection == Orientation.Vertical && _direction == C1DragDirection.Horizontal)
                                            || (PanningDirection == Orientation.Horizontal && _direction == C1DragDirection.Vertical));
        #endregion
    }
}
