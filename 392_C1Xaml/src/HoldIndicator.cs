/*
 * Builds a hold-feedback square hosted in a popup and animates it in and out. The constructor puts
 * a 90 by 90 bordered square inside a Popup, opens the popup right away, and prepares two
 * storyboards: one grows the square to full scale and opacity, the other shrinks it back to 0.2
 * scale and fades it out. Show and Hide only run these storyboards, and nothing here closes the
 * popup, so the square's visibility comes from its opacity alone.
 */
using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
    class HoldIndicator
    {
        private Storyboard _open = new Storyboard();
        private Storyboard _close = new Storyboard();

        public HoldIndicator()
        {
            this.Popup = new Popup();
            
            // The square starts transparent at 0.2 scale, the same values the close storyboard
            // ends on, so the first Show grows it from the same state as any later one.
            var border = new Border()
            {
                BorderThickness = new Thickness(2),
                BorderBrush = new SolidColorBrush(Color.FromArgb(255, 28, 28, 28)),
                Background = new SolidColorBrush(Color.FromArgb(12, 128, 128, 128)),
                RenderTransform = new ScaleTransform() {
                    CenterX = 50, CenterY = 50, ScaleX = 0.2, ScaleY = 0.2 }, 
                Height = 90,
                Width = 90,
                Opacity = 0
            };
            this.Popup.Child = border;

            // Opening now shows nothing yet because the square's opacity is 0; Show makes it
            // visible by animation instead of by toggling IsOpen.
            this.Popup.IsOpen = true;

            _open = new Storyboard();
            // The open animations have no From, so each starts at the current value and holds its
            // end value. Scale goes from 0.2 to 1 over 0.2 seconds, while opacity reaches 1 after
            // only 0.1 seconds, so the square is fully visible while still growing.
            var da = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.2)),
                FillBehavior = FillBehavior.HoldEnd,
                To = 1,
            };
            Storyboard.SetTarget(da, border);
            Storyboard.SetTargetProperty(da, "(UIElement.RenderTransform).(ScaleTransform.ScaleY)");
            _open.Children.Add(da);

            var da2 = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.2)),
                FillBehavior = FillBehavior.HoldEnd,
                To = 1,
            };
            Storyboard.SetTarget(da2, border);
            Storyboard.SetTargetProperty(da2, "(UIElement.RenderTransform).(ScaleTransform.ScaleX)");
            _open.Children.Add(da2);

            var da3 = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.1)),
                FillBehavior = FillBehavior.HoldEnd,
                To = 1,
            };
            Storyboard.SetTarget(da3, border);
            Storyboard.SetTargetProperty(da3, "(UIElement.Opacity)");

            _open.Children.Add(da3);

            _close = new Storyboard();
            // With no From, closing starts from wherever open left the scale and eases it back to
            // 0.2 on a cubic curve, while opacity fades to 0 in half that time.
            var da4 = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.2)),
                To = 0.2,
                EasingFunction = new CubicEase()
            };
            Storyboard.SetTarget(da4, border);
            Storyboard.SetTargetProperty(da4, "(UIElement.RenderTransform).(ScaleTransform.ScaleY)");
            _close.Children.Add(da4);

            var da5 = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.2)),
                To = 0.2,
                EasingFunction = new CubicEase()
            };
            Storyboard.SetTarget(da5, border);
            Storyboard.SetTargetProperty(da5, "(UIElement.RenderTransform).(ScaleTransform.ScaleX)");
            _close.Children.Add(da5);

            var da6 = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.1)),
                To = 0, 
                EasingFunction = new CubicEase()
            };
            Storyboard.SetTarget(da6, border);
            Storyboard.SetTargetProperty(da6, "(UIElement.Opacity)");

            _close.Children.Add(da6);

        }

        /// <summary>
        /// Show and Hide may interleave quickly when a hold is followed by a press. Each one first
        /// settles the opposite storyboard if it is still running, then starts its
        /// own from the current values.
        /// </summary>
        public void Show()
        {
            // Skipping to the fill leaves the close end values of 0.2 scale and 0 opacity, so the
            // open storyboard grows the square from its hidden size.
            if (_close.GetCurrentState() == ClockState.Active)
                _close.SkipToFill();
            _open.Begin();
        }

        public void Hide()
        {
            if (_open.GetCurrentState() == ClockState.Active)
                _open.SkipToFill();
            _close.Begin();
        }

        /// <summary>
        /// The popup is exposed so a caller can add it to a panel and set its offsets before
        /// calling Show.
        /// </summary>
        public Popup Popup { get; private set; }
        
    }
}
