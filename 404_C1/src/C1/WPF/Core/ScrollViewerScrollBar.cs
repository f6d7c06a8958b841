using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Derived from ScrollBar. This acts as the default scrollbar used in the scollviewer template.
    /// Adds extra functionality for minimizing and maximizing appearance of scrollbar.
    /// </summary>
    public class ScrollViewerScrollBar : ScrollBar
    {
        /// <summary>
        /// This is the thickness factor of the track while minimized, about 0.1176.
        /// </summary>
        private const double MinimizedScale = 0.117647058823529411764705882352941;
        private const double MinimizedTranslate = -2;
        /// <summary>
        /// With a count of 1, only one minimize or maximize runs at a time, so their animations
        /// never overlap.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        private RepeatButton _lineUpButton;
        private RepeatButton _lineDownButton;
        /// <summary>
        /// This holds the stamp of the latest request. A request that finds a newer stamp after its
        /// wait returns without acting.
        /// </summary>
        private DateTime _timeStamp;

        /// <summary>
        /// Gets or sets whether the scrollbar can minimize
        /// </summary>
        public bool CanMinimize { get; set; } = false;

        /// <summary>
        /// Specifies whether the scrollbar is minimized to the 11.8% size.
        /// </summary>
        public bool IsMinimized { get; private set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollViewerScrollBar"/> class.
        /// </summary>
        public ScrollViewerScrollBar()
        {
            // The style is resolved under the ScrollBar key, so the theme's ScrollBar style
            // applies to this derived type.
            this.SetResourceReference(StyleProperty, typeof(ScrollBar));
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (Orientation == Orientation.Vertical)
            {
                // The standard PART names are tried first, then the alternate names. Either button
                // may stay null, and later code checks for that.
                _lineUpButton = GetTemplateChild("PART_LineUpButton") as RepeatButton
                    ?? GetTemplateChild("DecreaseRepeat") as RepeatButton;
                _lineDownButton = GetTemplateChild("PART_LineDownButton") as RepeatButton
                    ?? GetTemplateChild("IncreaseRepeat") as RepeatButton;
            }
            else // Orientation == Orientation.Horizontal
            {
                _lineUpButton = GetTemplateChild("PART_LineLeftButton") as RepeatButton
                    ?? GetTemplateChild("DecreaseRepeat") as RepeatButton;
                _lineDownButton = GetTemplateChild("PART_LineRightButton") as RepeatButton
                    ?? GetTemplateChild("IncreaseRepeat") as RepeatButton;
            }

            // The scale is listed before the translation, so the shift applies to the
            // already-shrunk track.
            var group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new TranslateTransform());
            Track.RenderTransform = group;

            if (Orientation == Orientation.Vertical) // Vertical
            {
                // The origin sits on the right edge, so a vertical track narrows toward that edge.
                // The horizontal case below uses the bottom edge.
                Track.RenderTransformOrigin = new Point(1, 0.5);
                // The track starts in its minimized form when CanMinimize is true, matching the
                // initial IsMinimized value of true.
                Track.SetRenderScaleX(CanMinimize ? MinimizedScale : 1);
                Track.SetRenderTranslateX(CanMinimize ? MinimizedTranslate : 0);
            }
            else if (Track.IsDirectionReversed) // Horizontal Reversed
            {
                Track.RenderTransformOrigin = new Point(0, 0.5);
                Track.SetRenderScaleX(CanMinimize ? MinimizedScale : 1);
                Track.SetRenderTranslateX(CanMinimize ? -MinimizedTranslate : 0);
            }
            else // Horizontal
            {
                Track.RenderTransformOrigin = new Point(0.5, 1);
                Track.SetRenderScaleY(CanMinimize ? MinimizedScale : 1);
                Track.SetRenderTranslateY(CanMinimize ? MinimizedTranslate : 0);
            }

            UpdateMinimizedVisualState(CanMinimize);
        }

        /// <summary>
        /// Gets a value that indicates if the scrollbar is not minimized.
        /// </summary>
        public bool IsMaximized => !IsMinimized;

        internal bool ActualIsMinimized => CanMinimize && IsMinimized;
        internal bool ActualIsMaximized => !ActualIsMinimized;

        /// <summary>
        /// Occurs when the scrollbar is done minimizing. 
        /// </summary>
        public event EventHandler Minimized;

        /// <summary>
        /// Occurs when the scrollbar is done maximizing.
        /// </summary>
        public event EventHandler Maximized;

        /// <summary>
        /// This is async void because it overrides an event handler. Waiting 200 ms and then
        /// checking IsMouseOver again keeps a passing cursor from expanding the bar.
        /// </summary>
        protected override async void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // Ignore mouse over events lasting less than 200 ms.
            await Task.Delay(200);
            if (IsMouseOver)
                await MaximizeAsync();
        }

        protected override async void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving starts minimizing at once, with no delay.
            await MinimizeAsync();
        }

        /// <summary>
        /// Updates visual appearance of scrollbar when it's minimized.
        /// </summary>
        private void UpdateMinimizedVisualState(bool isMinimized)
        {
            // The template must contain a Grid. The first Grid found among the children is the one
            // that gets its background changed.
            var grid = ViewEx.GetChildren(this, false, true).OfType<Grid>().FirstOrDefault();

            if (isMinimized)
            {
                // Set to TRANSPARENT rather than NULL to prevent
                // rendering an empty background (invalid hit test).
                grid.Background = new SolidColorBrush(Colors.Transparent);
                Background = new SolidColorBrush(Colors.Transparent);
                BorderBrush = new SolidColorBrush(Colors.Transparent);
                // Opacity 0 hides the buttons, but they keep their layout space and can still be
                // hit-tested.
                if (_lineUpButton != null) _lineUpButton.Opacity = 0;
                if (_lineDownButton != null) _lineDownButton.Opacity = 0;
            }
            else // restore to theme's default values
            {
                // Clearing the local values brings back the style or theme values instead of
                // assigning fixed brushes.
                grid.ClearValue(Panel.BackgroundProperty);
                ClearValue(BackgroundProperty);
                ClearValue(BorderBrushProperty);
                if (_lineUpButton != null) _lineUpButton.Opacity = 1.0;
                if (_lineDownButton != null) _lineDownButton.Opacity = 1.0;
            }
        }

        private async Task MaximizeAsync()
        {
            if (!CanMinimize)
                return;

            try
            {
                // The stamp is taken before waiting, so any request queued after this one makes
                // this one stale.
                var ts = DateTime.Now;
                _timeStamp = ts;
                await _semaphore.WaitAsync();
                if (_timeStamp != ts)
                    return;

                if (IsMinimized)
                {
                    IsMinimized = false;
                    await C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), easing: C1Easing.CircleOut, action: (p) =>
                    {
                        if (Orientation == Orientation.Vertical)
                        {
                            // The scale changes geometrically. At p = 0 it is 0.1176, at p = 0.5
                            // about 0.343, and at p = 1 it is 1.
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * (1 - p)));
                            Track.SetRenderTranslateX(MinimizedTranslate * (1 - p));
                        }
                        else if (Track.IsDirectionReversed)
                        {
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * (1 - p)));
                            Track.SetRenderTranslateX(-MinimizedTranslate * (1 - p));
                        }
                        else
                        {
                            Track.SetRenderScaleY(Math.Exp(Math.Log(MinimizedScale) * (1 - p)));
                            Track.SetRenderTranslateY(MinimizedTranslate * (1 - p));
                        }
                    });
                    // The chrome is restored only after the track has grown. Minimizing hides the
                    // chrome first and then shrinks the track.
                    UpdateMinimizedVisualState(false);
                    Maximized?.Invoke(this, new EventArgs());
                    // The semaphore stays held for 1500 ms after expanding, so a minimize waits at
                    // least that long. A newer request that arrives in that time replaces it
                    // through the stamp.
                    await Task.Delay(1500);
                }
            }
            finally
            {
                // The release runs on every path, including the early return for a stale request.
                _semaphore.Release();
            }
        }

        private async Task MinimizeAsync()
        {
            if (!CanMinimize)
                return;

            try
            {
                var ts = DateTime.Now;
                _timeStamp = ts;
                await _semaphore.WaitAsync();
                if (_timeStamp != ts)
                    return;

                if (!IsMinimized)
                {
                    IsMinimized = true;
                    UpdateMinimizedVisualState(true);
                    Minimized?.Invoke(this, new EventArgs());
                    await C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), easing: C1Easing.CircleOut, action: (p) =>
                    {
                        if (Orientation == Orientation.Vertical)
                        {
                            // At p = 1 the scale reaches MinimizedScale and the shift reaches
                            // MinimizedTranslate.
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * p));
                            Track.SetRenderTranslateX(MinimizedTranslate * p);
                        }
                        else if (Track.IsDirectionReversed)
                        {
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * p));
                            Track.SetRenderTranslateX(-MinimizedTranslate * p);
                        }
                        else
                        {
                            Track.SetRenderScaleY(Math.Exp(Math.Log(MinimizedScale) * p));
                            Track.SetRenderTranslateY(MinimizedTranslate * p);
                        }
                    });
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
