/*
 * Gives a templated control a validation look by moving it among three visual states in one group.
 * The ValidationState dependency property drives this: each change of its value runs the change
 * callback, which goes to the matching state with transitions. OnApplyTemplate sets the starting
 * state without transitions once the template is in place. Target and CornerRadius are only stored
 * as dependency properties, and no code in this class reads them.
 */
using System;
using System.Globalization;
using Windows.Foundation;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;


namespace C1.Xaml
{
    /// <summary>
    /// These state names must match the strings passed to VisualStateHelper.GoToState below, or the
    /// template's states will not be found by name.
    /// </summary>
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    public class C1ValidationDecorator : Control
    {
        /// <summary>
        /// Set to true in OnApplyTemplate, and set back to false only on the path where errorInfo
        /// is non-empty.
        /// </summary>
        internal bool _isLoaded = false;

        /// <summary>
        /// Identifies the <see cref="ValidationState"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationStateProperty =
            DependencyProperty.Register(
                "ValidationState", 
                typeof(ValidationState),
                typeof(C1ValidationDecorator),
                new PropertyMetadata(ValidationState.Valid, OnValidationStatePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Target"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register(
                "Target",
                typeof(FrameworkElement),
                typeof(C1ValidationDecorator),
                null);

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
                "CornerRadius",
                typeof(CornerRadius),
                typeof(C1ValidationDecorator),
                null);

        /// <summary>
        /// Initializes the class type information for the C1ValidationDecorator class.
        /// </summary>
        static C1ValidationDecorator()
        {
        }

        private void SetCustomDefaultValues()
        {
        }

        /// <summary>
        /// Any ValidationState other than Valid or InvalidFocused falls through to
        /// InvalidUnfocused.
        /// </summary>
        protected void ChangeVisualStateValidationStates(bool useTransitions)
        {
            if (ValidationState == ValidationState.Valid)
            {
                VisualStateHelper.GoToState(this, "Valid", useTransitions);
            }
            else if (ValidationState == ValidationState.InvalidFocused)
            {
                VisualStateHelper.GoToState(this, "InvalidFocused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "InvalidUnfocused", useTransitions);
            }
        }

        public ValidationState ValidationState
        {
            get { return (ValidationState)GetValue(ValidationStateProperty); }
            set { SetValue(ValidationStateProperty, value); }
        }

        /// <summary>
        /// Runs only when the stored value changes, so setting Valid on a new control does not fire
        /// it, because Valid is already the default.
        /// </summary>
        private static void OnValidationStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1ValidationDecorator).ChangeVisualStateValidationStates(true);
        }

        public FrameworkElement Target
        {
            get { return (FrameworkElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ValidationDecorator"/> class.
        /// </summary>
        public C1ValidationDecorator()
        {
            // Makes the platform apply the default style whose target type is
            // C1ValidationDecorator, which supplies the template with the three states.
            DefaultStyleKey = typeof(C1ValidationDecorator);
            SetCustomDefaultValues();
        }

        protected override void OnApplyTemplate()
        {
            var errorInfo = String.Empty;

            // The base call comes first so the template is applied before any visual state is
            // chosen.
            base.OnApplyTemplate();

            _isLoaded = true;

            // With a non-empty errorInfo, a control with no template returns quietly, and outside
            // design mode the call throws with the details. In design mode it returns without
            // setting a state.
            if (!String.IsNullOrEmpty(errorInfo))
            {
                _isLoaded = false;

                if (Template == null)
                {
                    return;
                }
                else if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        String.Format(CultureInfo.InvariantCulture,
                            "Template cannot be applied to C1ValidationDecorator.\nDetails: {0}", errorInfo));
                }
            }
            else
            {
                // Set the initial visual state
                ChangeVisualStateValidationStates(false);
            }
        }
    }
}
