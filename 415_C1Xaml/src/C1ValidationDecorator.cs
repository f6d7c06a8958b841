/*
 * A templated control that shows its ValidationState value as one of three visual states: "Valid",
 * "InvalidFocused" or "InvalidUnfocused". Setting ValidationState runs a static change callback,
 * which moves the control to the matching state with transitions. Applying the template moves it
 * to the current state without transitions. Target and CornerRadius are plain dependency
 * properties with no change callbacks in this class.
 */
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    [TemplateVisualStateAttribute(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualStateAttribute(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualStateAttribute(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    public class C1ValidationDecorator : Control
    {
        /// <summary>
        /// Set to true in OnApplyTemplate after the base template has been applied.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// The default is Valid. The change callback runs only when the value actually changes, so
        /// a control that keeps the default gets its first visual state from OnApplyTemplate
        /// instead.
        /// </summary>
        public static readonly DependencyProperty ValidationStateProperty
            = DependencyProperty.Register("ValidationState", typeof(ValidationState), typeof(C1ValidationDecorator), new PropertyMetadata(ValidationState.Valid, OnValidationStatePropertyChanged));

        public static readonly DependencyProperty CornerRadiusProperty
            = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1ValidationDecorator), null);
        public static readonly DependencyProperty TargetProperty
            = DependencyProperty.Register("Target", typeof(FrameworkElement), typeof(C1ValidationDecorator), null);

        public C1ValidationDecorator()
        {
            // Makes the platform look up the default style keyed by this type, which supplies the
            // template that defines the named states.
            DefaultStyleKey = typeof(C1ValidationDecorator);
            SetCustomDefaultValues();
        }

        private void SetCustomDefaultValues()
        {
        }

        /// <summary>
        /// The three checks compare against distinct values, so at most one GoToState call runs.
        /// Any other ValidationState value leaves the visual state unchanged.
        /// </summary>
        protected void ChangeVisualStateValidationStates(bool useTransitions)
        {
            // Move to the visual state for the current property value.
            if (ValidationState == ValidationState.Valid)
            {
                VisualStateHelper.GoToState(this, "Valid", useTransitions);
            }

            if (ValidationState == ValidationState.InvalidFocused)
            {
                VisualStateHelper.GoToState(this, "InvalidFocused", useTransitions);
            }

            if (ValidationState == ValidationState.InvalidUnfocused)
            {
                VisualStateHelper.GoToState(this, "InvalidUnfocused", useTransitions);
            }
        }


        public ValidationState ValidationState
        {
            get
            {
                return (ValidationState)GetValue(ValidationStateProperty);
            }
            set
            {
                SetValue(ValidationStateProperty, value);
            }
        }

        private static void OnValidationStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ValidationDecorator owner = d as C1ValidationDecorator;
            // Passes true so that a change made while the control is live plays the template's
            // transitions.
            owner.ChangeVisualStateValidationStates(true);
        }


        public FrameworkElement Target
        {
            get
            {
                return (FrameworkElement)GetValue(TargetProperty);
            }
            set
            {
                SetValue(TargetProperty, value);
            }
        }



        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }





        protected override void OnApplyTemplate()
        {
            string error = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            if (!string.IsNullOrEmpty(error))
            {
                // Backup plan for the case when something bad happens.
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new System.InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ValidationDecorator.\nDetails: {0}", error));
                }
            }
            else
            {
                // The template's states now exist, so the current value is applied without
                // transitions and the first display shows the right state at once.
                ChangeVisualStateValidationStates(false);
            }
        }
    }

}
