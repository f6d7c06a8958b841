using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    using System.Globalization;
    using System.Windows.Markup;

    /// <summary>
    /// Represents a ValidationDecorator.
    /// </summary>
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    public class C1ValidationDecorator : Control
    {
        internal bool _isLoaded;

        /// <summary>
        /// Identifies the ValidationState dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationStateProperty =
            DependencyProperty.Register(
                "ValidationState",
                typeof(ValidationState),
                typeof(C1ValidationDecorator),
                new PropertyMetadata(
                    ValidationState.Valid,
                    new PropertyChangedCallback(OnValidationStatePropertyChanged)));

        /// <summary>
        /// Identifies the Target dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register(
                "Target",
                typeof(FrameworkElement),
                typeof(C1ValidationDecorator),
                null);

        /// <summary>
        /// Identifies the CornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
                "CornerRadius",
                typeof(CornerRadius),
                typeof(C1ValidationDecorator),
                null);

        static C1ValidationDecorator()
        {
            // Set the default style mechanism
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(C1ValidationDecorator),
                new FrameworkPropertyMetadata(typeof(C1ValidationDecorator)));
        }

        private void SetCustomDefaultValues()
        {
            // Re-applying the state without transitions on every layout pass keeps the visuals in
            // step with ValidationState even if a state change was lost before the template
            // loaded.
            LayoutUpdated +=(a, b) => { ChangeVisualStateValidationStates(false); };
        }

        /// <summary>
        /// Changes the validation visual state of the control.
        /// </summary>
        /// <param name="useTransitions">Whether to use visual transitions to change visual states.</param>
        protected void ChangeVisualStateValidationStates(bool useTransitions)
        {
            // Any value other than Valid or InvalidFocused falls through to InvalidUnfocused.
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

        /// <summary>
        /// Gets or sets the state of the validation.
        /// </summary>
        /// <value>The state of the validation.</value>
        public ValidationState ValidationState
        {
            get { return (ValidationState)GetValue(ValidationStateProperty); }
            set { SetValue(ValidationStateProperty, value); }
        }

        private static void OnValidationStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = d as C1ValidationDecorator;
            Debug.Assert(decorator != null);

            decorator.ChangeVisualStateValidationStates(true);
        }

        /// <summary>
        /// Gets or sets the target element of the decorator.
        /// </summary>
        /// <value>The target.</value>
        public FrameworkElement Target
        {
            get { return (FrameworkElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the CornerRadius of decorators.
        /// </summary>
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
            // VisualState needs to be initialized after loading in case an animated theme is loaded
            Loaded += (a, b) => { ChangeVisualStateValidationStates(false); };

            SetCustomDefaultValues();
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="C1ValidationDecorator"/> control
        /// when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();

            // The errors string is never filled in here, so _isLoaded stays true and the final
            // branch always runs; the error branch only matters if template part checks are added.
            _isLoaded = true;


            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ValidationDecorator.\nDetails: {0}", errors));
                }
            }
            else
            {
                ChangeVisualStateValidationStates(false);
            }
        }
    }
}
