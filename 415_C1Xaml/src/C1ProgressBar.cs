using System;
using System.ComponentModel;
using System.Globalization;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{

    // Represents a display of progress toward completion of one or more tasks, using the indeterminate or
    // determinate mode.
    // 
    [TemplateVisualState(Name = "Determinate", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Indeterminate", GroupName = "CommonStates")]
    public class C1ProgressBar : RangeBase
    {
        // Template settings for C1ProgressBar instance.
        private C1ProgressBarTemplateSettings _templateSettings;
        internal bool _isLoaded;

        // Set custom default prop value
        private void SetCustomDefaultValues()
        {
            _templateSettings = new C1ProgressBarTemplateSettings(this);
        }

        // Initialize after apply template
        private void OnAfterApplyTemplate()
        {
        }

        // Template settings.
        public C1ProgressBarTemplateSettings TemplateSettings
        {
            get { return _templateSettings; }
        }

        // Update animation
        private void OnIsIndeterminateChanged(bool oldValue)
        {
            UpdateIndeterminateStoryboard();
        }

        // Update animation
        private void UpdateIndeterminateStoryboard()
        {
            return;
        }

        // Change vissual state
        // 
        // @param useTransitions Use transition animation or not.
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Two separate checks on the same flag, so exactly one of Determinate or Indeterminate
            // is entered on each call.
            if (IsIndeterminate)
            {
                VisualStateHelper.GoToState(this, "Indeterminate", useTransitions);
            }
            if (!IsIndeterminate)
            {
                VisualStateHelper.GoToState(this, "Determinate", useTransitions);
            }
        }

        // Gets or sets a value indicating whether progress
        // is indeterminate or determinate.
        // 
        // true if progress is indeterminate; otherwise, false.
        public bool IsIndeterminate
        {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }

        // Identifies the IsIndeterminate dependency property.
        // The identifier for the IsIndeterminate
        // dependency property.
        public static readonly DependencyProperty IsIndeterminateProperty
            = DependencyProperty.Register("IsIndeterminate",
                typeof(bool),
                typeof(C1ProgressBar),
                new PropertyMetadata(false, OnIsIndeterminatePropertyChanged));

        // IsIndeterminate property changed handler.
        // 
        // @param d C1ProgressBar that changed its IsIndeterminate.
        // 
        // @param e Event arguments.
        private static void OnIsIndeterminatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast uses "as", so a sender of another type would fail on the next line; the
            // property is registered only on C1ProgressBar, so d is always one.
            C1ProgressBar source = d as C1ProgressBar;
            bool oldValue = (bool)e.OldValue;
            source.OnIsIndeterminateChanged(oldValue);
            // Runs after OnIsIndeterminateChanged so the storyboard update comes before the visual
            // state switch, and the switch is animated because the change happens at run time.
            source.ChangeVisualStateCommon(true);
        }

        // Identifies the CornerRadius dependency property.
        // The identifier for the CornerRadius
        // dependency property.
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1ProgressBar), null);

        // Gets or sets the rounding radius for creating curved corners on the ProgressBar.
        // 
        // The corner radius.
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        // Identifies the IndeterminateForeground dependency property.
        // The identifier for the IndeterminateForeground
        // dependency property.
        public static readonly DependencyProperty IndeterminateForegroundProperty =
            DependencyProperty.Register("IndeterminateForeground", typeof(Brush), typeof(C1ProgressBar), null);

        // Gets or sets a brush with which to paint the ProgressBar when it is displaying in indeterminate mode.
        // 
        // A Brush instance that indicates the foreground
        // color.
        public Brush IndeterminateForeground
        {
            get { return (Brush)GetValue(IndeterminateForegroundProperty); }
            set { SetValue(IndeterminateForegroundProperty, value); }
        }

        // Applies the Template
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            // Set before verification so that a template with no errors leaves the control marked
            // loaded; the error branch clears it again.
            _isLoaded = true;

            #region Verify that Template may be applied

            // errors starts empty and nothing in this method appends to it, so in this class only
            // the else branch runs.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                // It's fine to not apply template when no Style has been set.
                if (Template == null)
                    return;

                // Otherwise, verify that Template may be applied.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ProgressBar.\nDetails: {0}", errors));
            }
            else
            {
                // Visual state is set without transitions so a newly applied template appears
                // directly in its current mode.
                ChangeVisualStateCommon(false);
                this.OnAfterApplyTemplate();
            }

            #endregion Verify that Template may be applied
        }

        // Updates the visual state when a related property changes.
        private void OnStateChanged(object s, DependencyPropertyChangedEventArgs e)
        {
            ChangeVisualStateCommon(true);
        }
    }

    // Represents the template settings for the C1ProgressBar instance.
    // 
    public partial class C1ProgressBarTemplateSettings : INotifyPropertyChanged
    {
        private C1ProgressBar _progressBar;

        // Raise property changed event.
        // 
        // @param propertyName Property name.
        private void RaisePropertyChanged(string propertyName)
        {
            // Checks for listeners first, so raising a change with no subscribers does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Gets value for Indicator width.
        public double IndicatorWidth
        {
            get
            {
                Thickness pad = _progressBar.Padding;
                Thickness border = _progressBar.BorderThickness;
                // Usable width is the actual width less left and right padding and border, clamped
                // at 0 so a very narrow control never gives a negative width. For example, width
                // 200, padding 2+2 and border 1+1 give 194.
                double width = Math.Max(0, _progressBar.ActualWidth - pad.Left - pad.Right - border.Left - border.Right);
                // Scales the usable width by the fraction of the range reached. With 194 px,
                // Minimum 0, Maximum 100 and Value 25, this gives 48.5. If Maximum equals Minimum,
                // the divisor is zero and the result is not a finite number.
                return (width * (_progressBar.Value - _progressBar.Minimum) / (_progressBar.Maximum - _progressBar.Minimum));
            }
        }

        // Gets value for ellipse diameter.
        public double EllipseDiameter
        {
            get
            {
                // Three size bands split at 180 and 280 px, and the same bands are used by
                // EllipseOffset and ContainerAnimationStartPosition. A width of exactly 180 falls
                // in the small band, and exactly 280 falls in the middle band.
                if (_progressBar.ActualWidth <= 180)
                    return 4;
                else if (_progressBar.ActualWidth > 280)
                    return 6;
                else
                    return 5;
            }
        }

        // Gets value for ellipse offset.
        public double EllipseOffset
        {
            get
            {
                if (_progressBar.ActualWidth <= 180)
                    return 4;
                else if (_progressBar.ActualWidth > 280)
                    return 9;
                else
                    return 7;
            }
        }

        // Gets value for container start animation position.
        public double ContainerAnimationStartPosition
        {
            get
            {
                if (_progressBar.ActualWidth <= 180)
                    return -34;
                else if (_progressBar.ActualWidth > 280)
                    return -63;
                else
                    return -50.5;
            }
        }

        // Gets value for container end animation position.
        public double ContainerAnimationEndPosition
        {
            // The end position is a fixed fraction of the width, shifted by the band's start
            // position. For example, at 400 px wide the start is -63, so the end is about 174.1 -
            // 63, or 111.1.
            get { return _progressBar.ActualWidth / 2.297677 + ContainerAnimationStartPosition; }
        }

        // Gets value for ellipse well animation position.
        public double EllipseAnimationWellPosition
        {
            // The ellipses rest at one third of the width and end at two thirds (see
            // EllipseAnimationEndPosition). At 300 px that is 100 and 200.
            get { return _progressBar.ActualWidth / 3; }
        }

        // Gets value for ellipse end animation position.
        public double EllipseAnimationEndPosition
        {
            get { return EllipseAnimationWellPosition * 2; }
        }

        // Gets value for indicator length delta.
        public double IndicatorLengthDelta
        {
            get
            {
                // Multiplying by 0 means this value is always 0, whatever the width.
                return _progressBar.ActualWidth * 0;
            }
        }

        // Occurs when a property value changes.
        public event PropertyChangedEventHandler PropertyChanged;

        // Handles C1ProgressBar SizeChanged event to update related template parameters and the clip.
        // 
        // @param sender C1ProgressBar that raised the SizeChanged event.
        // 
        // @param e Event arguments.
        void OnProgressBarSizeChanged(object s, SizeChangedEventArgs e)
        {
            // Every size-dependent value is announced here because the getters compute from
            // ActualWidth and store nothing. A binding refreshes only when its name is raised.
            RaisePropertyChanged("EllipseDiameter");
            RaisePropertyChanged("EllipseOffset");
            RaisePropertyChanged("ContainerAnimationStartPosition");
            RaisePropertyChanged("ContainerAnimationEndPosition");
            RaisePropertyChanged("EllipseAnimationWellPosition");
            RaisePropertyChanged("EllipseAnimationEndPosition");
            RaisePropertyChanged("IndicatorLengthDelta");
            RaisePropertyChanged("IndicatorWidth");

            // The clip is rebuilt to the new size so the moving indicator stays inside the
            // control's bounds.
            _progressBar.Clip = new RectangleGeometry { Rect = new Rect(0, 0, _progressBar.ActualWidth, _progressBar.ActualHeight) };
        }

        // Handles C1ProgressBar ValueChanged event to update the indicator width.
        // 
        // @param sender The Progressbar.
        // 
        // @param e Event arguments.
        void OnProgressBarValueChanged(object s, RangeBaseValueChangedEventArgs e)
        {
            // Only IndicatorWidth depends on Value, so only that name is raised here.
            RaisePropertyChanged("IndicatorWidth");
        }
    }

}
