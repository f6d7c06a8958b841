/*
 * Scroll bar that can shrink its track to a thin strip and grow it back when the mouse hovers.
 * When CanMinimize is set, the template is given a scale-and-translate render transform that
 * starts in the thin state, and hovering runs MaximizeAsync while leaving runs MinimizeAsync. Both
 * async methods share one semaphore and one timestamp, so only one animation runs at a time and a
 * queued request gives up if a newer one arrived while it waited. The bar's background, border and
 * line buttons are hidden while it is minimized and restored after it is maximized.
 */
using global::System;
using global::System.Linq;
using global::System.Threading;
using global::System.Threading.Tasks;
using global::System.Windows;
using global::System.Windows.Controls;
using global::System.Windows.Controls.Primitives;
using global::System.Windows.Input;
using global::System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents the scrollbar of <see cref="global::System.Windows.Controls.ScrollViewer" />.
    /// </summary>
    public class ScrollViewerScrollBar : global::System.Windows.Controls.Primitives.ScrollBar
    {
        /// <summary>
        /// Track scale along its thickness while minimized. The animations interpolate the
        /// logarithm of this value, so the scale changes geometrically rather than linearly.
        /// </summary>
        private const double MinimizedScale = 0.11764705882352941;
        /// <summary>
        /// Offset paired with the minimized scale. Reversed horizontal bars use its negation.
        /// </summary>
        private const double MinimizedTranslate = -2d;
        /// <summary>
        /// Held by an animation from start to finish, so maximize and minimize never animate the
        /// track at the same time.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        private RepeatButton _lineUpButton;
        private RepeatButton _lineDownButton;
        /// <summary>
        /// Records the most recent maximize or minimize request. A request that finds this changed
        /// after getting the semaphore has been superseded and returns.
        /// </summary>
        private DateTime _timeStamp;

        /// <summary>
        /// Gets a value indicating whether this scrollbar is minimized.
        /// </summary>
        public bool IsMinimized
        {
            get;
            private set;
        } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollViewerScrollBar" /> class.
        /// </summary>
        public ScrollViewerScrollBar()
        {
            // Binds to the default ScrollBar style resource so the bar follows the ambient
            // ScrollBar theme.
            SetResourceReference(StyleProperty, typeof(global::System.Windows.Controls.Primitives.ScrollBar));
        }

        /// <summary>
        /// Implements any custom template application logic.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (Orientation == Orientation.Vertical)
            {
                // Looks up the standard part name first and falls back to the alternate name, so
                // either template naming works. Either button may still be null.
                _lineUpButton = GetTemplateChild("PART_LineUpButton") as RepeatButton ?? GetTemplateChild("DecreaseRepeat") as RepeatButton;
                _lineDownButton = GetTemplateChild("PART_LineDownButton") as RepeatButton ?? GetTemplateChild("IncreaseRepeat") as RepeatButton;
            }
            else
            {
                _lineUpButton = GetTemplateChild("PART_LineLeftButton") as RepeatButton ?? GetTemplateChild("DecreaseRepeat") as RepeatButton;
                _lineDownButton = GetTemplateChild("PART_LineRightButton") as RepeatButton ?? GetTemplateChild("IncreaseRepeat") as RepeatButton;
            }

            // Replaces the track's render transform with a new scale and translate pair. The
            // SetRender* calls below and in the animations act on this pair.
            TransformGroup group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new TranslateTransform());
            Track.RenderTransform = group;
            if (Orientation == Orientation.Vertical)
            {
                // The origin sits on the edge the track shrinks toward. Vertical bars use the
                // right edge (x = 1), reversed horizontal bars the left edge with a positive
                // translate, and other horizontal bars the bottom edge (y = 1).
                Track.RenderTransformOrigin = new Point(1d, 0.5d);
                Track.SetRenderScaleX(CanMinimize ? MinimizedScale : 1d);
                Track.SetRenderTranslateX(CanMinimize ? MinimizedTranslate : 0d);
            }
            else if (Track.IsDirectionReversed)
            {
                Track.RenderTransformOrigin = new Point(0d, 0.5d);
                Track.SetRenderScaleX(CanMinimize ? MinimizedScale : 1d);
                Track.SetRenderTranslateX(CanMinimize ? -MinimizedTranslate : 0d);
            }
            else
            {
                Track.RenderTransformOrigin = new Point(0.5, 1);
                Track.SetRenderScaleY(CanMinimize ? MinimizedScale : 1d);
                Track.SetRenderTranslateY(CanMinimize ? MinimizedTranslate : 0d);
            }

            // The track and the bar's visual state start in the same state: minimized when
            // CanMinimize is set, otherwise full size.
            UpdateMinimizedVisualState(CanMinimize);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the scrollbar can be minimized to provide a
        /// better visual way to pan a large view.
        /// </summary>
        public bool CanMinimize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this scrollbar is maximized.
        /// </summary>
        public bool IsMaximized
        {
            get
            {
                return !IsMinimized;
            }
        }

        internal bool ActualIsMinimized
        {
            get
            {
                // IsMinimized starts as true even when the bar cannot shrink, so this combines it
                // with CanMinimize to give the state that is actually shown.
                return CanMinimize && IsMinimized;
            }
        }

        internal bool ActualIsMaximized
        {
            get
            {
                return !ActualIsMinimized;
            }
        }

        /// <summary>
        /// Occurs when this scrollbar minimized.
        /// </summary>
        public event global::System.EventHandler Minimized;

        /// <summary>
        /// Occurs when this scrollbar maximized.
        /// </summary>
        public event global::System.EventHandler Maximized;

        /// <summary>
        /// Raises the <c>MouseEnter</c> event that occurs when a mouse enters this scroll bar area.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs" /> that contains event data.</param>
        protected override async void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The bar expands only if the pointer is still over it after 200 ms, so a pointer
            // passing across it does not trigger an expansion.
            await Task.Delay(200);
            if (IsMouseOver)
            {
                await MaximizeAsync();
            }
        }

        /// <summary>
        /// Raises the <c>MouseLeave</c> event that occurs when a mouse leaves this scroll bar area.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs" /> that contains event data.</param>
        protected override async void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving needs no delay. The request waits on the semaphore instead, so any running
            // expansion and its hold period finish first.
            await MinimizeAsync();
        }

        private void UpdateMinimizedVisualState(bool isMinimized)
        {
            // Uses the first Grid among the bar's children as its backdrop. If no Grid is found,
            // the visual state is left unchanged, including the button opacity.
            Grid grid = this
            .GetChildren(false, true)
            .OfType<Grid>()
            .FirstOrDefault();
            if (grid == null)
            {
                return;
            }

            if (isMinimized)
            {
                grid.Background = new SolidColorBrush(Colors.Transparent);
                Background = new SolidColorBrush(Colors.Transparent);
                BorderBrush = new SolidColorBrush(Colors.Transparent);
                if (_lineUpButton != null)
                {
                    _lineUpButton.Opacity = 0;
                }

                if (_lineDownButton != null)
                {
                    _lineDownButton.Opacity = 0;
                }
            }
            else
            {
                // Clearing the local values, rather than setting brushes, lets the style or
                // template values apply again.
                grid.ClearValue(BackgroundProperty);
                ClearValue(BackgroundProperty);
                ClearValue(BorderBrushProperty);
                if (_lineUpButton != null)
                {
                    _lineUpButton.Opacity = 1;
                }

                if (_lineDownButton != null)
                {
                    _lineDownButton.Opacity = 1;
                }
            }
        }

        private async Task MaximizeAsync()
        {
            if (!CanMinimize)
            {
                return;
            }

            try
            {
                // Takes the timestamp before waiting. If a newer request replaces it while this
                // call waits, the check below ends this call without animating.
                DateTime timeStamp = DateTime.Now;
                _timeStamp = timeStamp;
                await _semaphore.WaitAsync();
                if (_timeStamp != timeStamp)
                {
                    return;
                }

                if (IsMinimized)
                {
                    // The flag is set before animating, so the visual state it stands for does not
                    // match the track until the animation ends.
                    IsMinimized = false;
                    await C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, (double p) =>
                    {
                        if (Orientation == Orientation.Vertical)
                        {
                            // The scale is MinimizedScale raised to (1 − p). At p = 0 it is about
                            // 0.118, at p = 0.5 about 0.343 (its square root), and at p = 1 it is
                            // 1. The translate moves linearly from −2 to 0.
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * (1d - p)));
                            Track.SetRenderTranslateX(MinimizedTranslate * (1d - p));
                            return;
                        }

                        if (Track.IsDirectionReversed)
                        {
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * (1d - p)));
                            Track.SetRenderTranslateX(-MinimizedTranslate * (1d - p));
                            return;
                        }

                        Track.SetRenderScaleY(Math.Exp(Math.Log(MinimizedScale) * (1d - p)));
                        Track.SetRenderTranslateY(MinimizedTranslate * (1d - p));
                    });

                    // The background and buttons return only after the track has fully grown, so
                    // they do not show around a thin track.
                    UpdateMinimizedVisualState(false);
                    Maximized?.Invoke(this, new EventArgs());
                    // Keeps the semaphore for 1.5 s after expanding, so a minimize queued by a
                    // quick mouse leave waits and the bar stays open at least that long.
                    await Task.Delay(1500);
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task MinimizeAsync()
        {
            if (!CanMinimize)
            {
                return;
            }

            try
            {
                DateTime timeStamp = DateTime.Now;
                _timeStamp = timeStamp;
                await _semaphore.WaitAsync();
                if (_timeStamp != timeStamp)
                {
                    return;
                }

                // Minimizing reverses maximizing: the backdrop and buttons are hidden at once, the
                // Minimized event fires, and then the track shrinks.
                if (!IsMinimized)
                {
                    IsMinimized = true;
                    UpdateMinimizedVisualState(true);
                    Minimized?.Invoke(this, new EventArgs());
                    await C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, (double p) =>
                    {
                        if (Orientation == Orientation.Vertical)
                        {
                            // Runs the maximize curve in reverse. With p = 1 the scale reaches
                            // MinimizedScale and the translate reaches −2 (or +2 for reversed
                            // horizontal bars).
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * p));
                            Track.SetRenderTranslateX(MinimizedTranslate * p);
                            return;
                        }

                        if (Track.IsDirectionReversed)
                        {
                            Track.SetRenderScaleX(Math.Exp(Math.Log(MinimizedScale) * p));
                            Track.SetRenderTranslateX(-MinimizedTranslate * p);
                            return;
                        }

                        Track.SetRenderScaleY(Math.Exp(Math.Log(MinimizedScale) * p));
                        Track.SetRenderTranslateY(MinimizedTranslate * p);
                    });
                }
            }
            finally
            {
                // Released in finally so that a superseded request, which returns early, still
                // frees the semaphore for the next one.
                _semaphore.Release();
            }
        }
    }
}
