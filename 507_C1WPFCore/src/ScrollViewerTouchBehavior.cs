/*
 * Lets a ScrollViewer be panned by touch drags. An instance is attached through the TouchBehavior
 * attached property and finds the element inside the ScrollViewer; once that content can scroll,
 * it creates a C1DragHelper whose drag events move the ScrollViewer offsets. Attaching is put off
 * until the ScrollViewer has content (on Loaded) or until an ItemsPresenter has produced a child
 * (on LayoutUpdated). Each later layout pass of the content then creates or finalizes the drag
 * helper as scrollability changes. Changing HasInertia detaches and attaches again so the helper
 * is rebuilt, while PanningDirection and IgnoreSwipe decide which drag axes the helper tracks and
 * which drags are applied.
 */
#nullable enable

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    /// <summary>
    /// Defines the attached properties that enable touch panning of <see cref="ScrollViewer"/> elements.
    /// </summary>
    public class ScrollViewerTouchBehavior : FrameworkElement
    {
        /// <summary>
        /// Represents the <see cref="DependencyProperty"/> that defines
        /// the <see cref="GetTouchBehavior"/> and <see cref="SetTouchBehavior"/> methods.
        /// </summary>
        public static readonly DependencyProperty TouchBehaviorProperty =
            DependencyProperty.RegisterAttached("TouchBehavior", typeof(ScrollViewerTouchBehavior), typeof(ScrollViewerTouchBehavior),
                new PropertyMetadata(null, (d, args) =>
                {
                    // The previous behavior detaches first, which finalizes its drag helper and
                    // removes its layout handlers, before the new behavior takes over the
                    // ScrollViewer.
                    if (args.OldValue is ScrollViewerTouchBehavior oldBehavior)
                    {
                        oldBehavior.OnDetaching();
                        oldBehavior.ScrollViewer = d as ScrollViewer;
                    }
                    if (args.NewValue is ScrollViewerTouchBehavior newBehavior)
                    {
                        // ScrollViewer must be assigned before OnAttached, because OnAttached
                        // reads ScrollViewer.Content right away.
                        newBehavior.ScrollViewer = d as ScrollViewer;
                        newBehavior.OnAttached();
                    }
                }));

        /// <summary>
        /// Gets the instance of <see cref="ScrollViewerTouchBehavior"/> attached to the <see cref="ScrollViewer"/>.
        /// </summary>
        public static ScrollViewerTouchBehavior? GetTouchBehavior(ScrollViewer scrollViewer)
        {
            return (ScrollViewerTouchBehavior?)scrollViewer.GetValue(TouchBehaviorProperty);
        }

        /// <summary>
        /// Sets the instance of <see cref="ScrollViewerTouchBehavior"/> attached to the <see cref="ScrollViewer"/>.
        /// </summary>
        public static void SetTouchBehavior(ScrollViewer scrollViewer, ScrollViewerTouchBehavior value)
        {
            scrollViewer.SetValue(TouchBehaviorProperty, value);
        }

        /// <summary>
        /// Represents the <see cref="DependencyProperty"/> that defines the <see cref="HasInertia"/> property.
        /// </summary>
        public static readonly DependencyProperty HasInertiaProperty =
            DependencyProperty.Register("HasInertia", typeof(bool), typeof(ScrollViewerTouchBehavior),
                new PropertyMetadata(true, (d, a) =>
                {
                    // The change only matters once a ScrollViewer is attached. Detaching finalizes
                    // the current helper and resets _listenDragGesture, so the next content layout
                    // pass creates a new helper with or without the Inertia flag.
                    var behavior = d as ScrollViewerTouchBehavior;
                    if (behavior.ScrollViewer != null)
                    {
                        behavior.OnDetaching();
                        behavior.OnAttached();
                    }
                }));

        /// <summary>
        /// Gets or sets whether inertia will be enabled.
        /// </summary>
        public bool HasInertia
        {
            get { return (bool)GetValue(HasInertiaProperty); }
            set { SetValue(HasInertiaProperty, value); }
        }

        /// <summary>
        /// Represents the <see cref="DependencyProperty"/> that defines the <see cref="PanningDirection"/> property.
        /// </summary>
        public static readonly DependencyProperty PanningDirectionProperty =
            DependencyProperty.Register("PanningDirection", typeof(Orientation), typeof(ScrollViewerTouchBehavior),
                new PropertyMetadata(Orientation.Vertical));

        /// <summary>
        /// Gets or sets the direction in which the panning should occur.
        /// </summary>
        public Orientation PanningDirection
        {
            get { return (Orientation)GetValue(PanningDirectionProperty); }
            set { SetValue(PanningDirectionProperty, value); }
        }

        /// <summary>
        /// Represents the <see cref="DependencyProperty"/> that defines the <see cref="IgnoreSwipe"/> property.
        /// </summary>
        public static readonly DependencyProperty IgnoreSwipeProperty =
            DependencyProperty.Register("IgnoreSwipe", typeof(bool), typeof(ScrollViewerTouchBehavior),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets whether to perform swipe touch gestures and ignore them in ScrollViewer.
        /// </summary>
        public bool IgnoreSwipe
        {
            get { return (bool)GetValue(IgnoreSwipeProperty); }
            set { SetValue(IgnoreSwipeProperty, value); }
        }

        /// <summary>
        /// Assigned by the TouchBehavior change callback; the attach and drag handlers below read
        /// it and rely on that assignment having happened first.
        /// </summary>
        private ScrollViewer? ScrollViewer { get; set; }

        private C1DragHelper? _dragHelper;
        /// <summary>
        /// Scroll offsets captured when a drag starts. Each delta is applied against these rather
        /// than the current offset, because the drag helper reports cumulative translation.
        /// </summary>
        private double _initialHorizontalOffset;
        private double _initialVerticalOffset;

        /// <summary>
        /// True when the content implements IScrollInfo; in that case OnDragDelta rescales the
        /// vertical drag distance.
        /// </summary>
        private bool _discreteScrolling;

        /// <summary>
        /// Whether a drag helper is currently live. It is compared with scrollability on each
        /// layout pass, so a helper is only created or finalized when that state changes.
        /// </summary>
        private bool _listenDragGesture;

        private FrameworkElement? _scrollViewerContent;

        /// <summary>
        /// Passed to C1DragHelper as its gesture threshold.
        /// </summary>
        internal const double GESTURE_THRESHOLD = 20;

        private void OnAttached()
        {
            // With no content there is nothing to attach drag handling to, so attaching is tried
            // again when the ScrollViewer raises Loaded.
            if (ScrollViewer.Content == null)
            {
                ScrollViewer.Loaded += (s, e) => OnAttached();
                return;
            }

            FrameworkElement? scrollViewerContent = ScrollViewer.Content as FrameworkElement;
            // For an items control the ScrollViewer's content is an ItemsPresenter, and the first
            // element from its GetChildren is used instead. If there is none yet,
            // OnItemsPresenterLayoutUpdated waits for one.
            if (ScrollViewer.Content is ItemsPresenter itemsPresenter)
            {
                scrollViewerContent = itemsPresenter.GetChildren(true, true).FirstOrDefault();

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

        private void OnItemsPresenterLayoutUpdated(object? sender, EventArgs e)
        {
            // The handler unsubscribes as soon as a child is found, so SetScrollViewerContent runs
            // only once per wait.
            if (ScrollViewer.Content is ItemsPresenter itemsPresenter)
            {
                FrameworkElement? scrollViewerContent = itemsPresenter.GetChildren(true, true).FirstOrDefault();
                if (scrollViewerContent != null)
                {
                    itemsPresenter.LayoutUpdated -= OnItemsPresenterLayoutUpdated;
                    SetScrollViewerContent(scrollViewerContent);
                }
            }
        }

        private void SetScrollViewerContent(FrameworkElement scrollViewerContent)
        {
            _discreteScrolling = scrollViewerContent is System.Windows.Controls.Primitives.IScrollInfo;
            _scrollViewerContent = scrollViewerContent;
            _scrollViewerContent.LayoutUpdated += OnScrollViewerContentLayoutUpdated;
        }

        private void OnScrollViewerContentLayoutUpdated(object? sender, EventArgs e)
        {
            // Runs on every layout pass of the content. For example, 300 px of content in a 200 px
            // viewport gives ScrollableHeight 100, so a helper is created; if the content shrinks
            // to 150 px, both scrollable sizes are 0 and the helper is finalized.
            bool allowDragGesture = ScrollViewer.ScrollableWidth > 0 || ScrollViewer.ScrollableHeight > 0;
            if (_listenDragGesture != allowDragGesture)
            {
                _listenDragGesture = allowDragGesture;
                if (allowDragGesture)
                {
                    // By default drags on both axes are tracked. With IgnoreSwipe only the
                    // PanningDirection axis is kept, so Vertical keeps only TranslateY and
                    // TranslateRailY.
                    C1DragHelperMode dragHelperMode = C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateY | C1DragHelperMode.TranslateRailX | C1DragHelperMode.TranslateRailY;

                    if (IgnoreSwipe)
                    {
                        if (PanningDirection == Orientation.Vertical)
                        {
                            dragHelperMode = C1DragHelperMode.TranslateY | C1DragHelperMode.TranslateRailY;
                        }
                        else
                        {
                            dragHelperMode = C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateRailX;
                        }
                    }

                    if (HasInertia)
                    {
                        dragHelperMode |= C1DragHelperMode.Inertia;
                    }

                    _dragHelper = new C1DragHelper(_scrollViewerContent, dragHelperMode, GESTURE_THRESHOLD, false, true, false, false, false);
                    _dragHelper.DragPreview += OnDragPreview;
                    _dragHelper.DragStarted += OnDragStarted;
                    _dragHelper.DragDelta += OnDragDelta;
                } else
                {
                    _dragHelper.FinalizeHelper();
                }
            }
        }

        private void OnDetaching()
        {
            // Finalizing the helper and clearing _listenDragGesture means that a later attach
            // creates a new helper on the next content layout pass.
            if (_dragHelper != null)
            {
                _dragHelper.FinalizeHelper();
            }
            _listenDragGesture = false;

            if (ScrollViewer != null)
            {
                if (ScrollViewer.Content is ItemsPresenter itemsPresenter)
                {
                    itemsPresenter.LayoutUpdated -= OnItemsPresenterLayoutUpdated;
                }
            }

            if (_scrollViewerContent != null)
            {
                _scrollViewerContent.LayoutUpdated -= OnScrollViewerContentLayoutUpdated;
            }
        }

        private void OnDragPreview(object? sender, C1DragPreviewEventArgs e)
        {
            // Only touch drags pan the content; mouse and other pointer drags are cancelled here
            // at preview.
            if (e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                e.Cancel = true;
            }
        }

        private C1DragDirection _direction;

        private void OnDragStarted(object? sender, C1DragStartedEventArgs e)
        {
            // The direction decided when the drag starts is kept for the whole drag and is read by
            // IsCrossSlide.
            _direction = e.Direction;

            _initialHorizontalOffset = ScrollViewer.HorizontalOffset;
            _initialVerticalOffset = ScrollViewer.VerticalOffset;
        }

        private void OnDragDelta(object? sender, C1DragDeltaEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                if (ScrollViewer != null)
                {
                    // With IgnoreSwipe set, drags across PanningDirection are left alone;
                    // otherwise every touch drag scrolls.
                    if (!IgnoreSwipe || !IsCrossSlide)
                    {
                        if (_discreteScrolling)
                        {
                            if (ScrollViewer.ActualWidth > 0 && ScrollViewer.ActualHeight > 0)
                            {
                                // The ratio converts pixel drag distance into the units of
                                // ViewportHeight. For example, ActualHeight 400 and ViewportHeight
                                // 10 give 40, so a 120 px downward drag lowers the vertical offset
                                // by 3 from its starting value. The horizontal offset is not
                                // rescaled.
                                double verticalTouchableScale = ScrollViewer.ActualHeight / ScrollViewer.ViewportHeight;
                                ScrollViewer.ScrollToHorizontalOffset(_initialHorizontalOffset - e.CumulativeTranslation.X);
                                ScrollViewer.ScrollToVerticalOffset(_initialVerticalOffset - e.CumulativeTranslation.Y / verticalTouchableScale);
                            }
                        }
                        else
                        {
                            // Offsets move opposite to the finger: dragging down 50 px from
                            // vertical offset 200 scrolls to 150, which reveals content above.
                            ScrollViewer.ScrollToHorizontalOffset(_initialHorizontalOffset - e.CumulativeTranslation.X);
                            ScrollViewer.ScrollToVerticalOffset(_initialVerticalOffset - e.CumulativeTranslation.Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the drag's starting direction is perpendicular to PanningDirection, for
        /// example a horizontal drag while panning vertically.
        /// </summary>
        private bool IsCrossSlide => (PanningDirection == Orientation.Vertical && _direction == C1DragDirection.Horizontal) || (PanningDirection == Orientation.Horizontal && _direction == C1DragDirection.Vertical);
    }
}
