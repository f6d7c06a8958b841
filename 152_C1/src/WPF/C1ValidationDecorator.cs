using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    /// <summary>
    /// The state names declared here must match the strings passed to VisualStateHelper.GoToState
    /// below, because a control template uses these names for its visual states.
    /// </summary>
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    public class C1ValidationDecorator : Control
    {
        #region [.Fileds]

        internal bool _isLoaded;

        #endregion

        #region [.Prepare C1ValidationDecorator]

        private void SetCustomDefaultValues()
        {
            // This re-applies the current state without transitions on every layout pass, so the
            // template shows the right state even after layout changes that don't change
            // ValidationState.
            LayoutUpdated += (param0, param1) => ChangeVisualStateValidationStates(false);
        }

        #endregion

        #region [.UpdateVisualState Method]

        /// <summary>
        /// Change to the correct visual state for the validation decorator.
        /// </summary>
        /// <param name="useTransitions">
        /// True to use transitions when updating the visual state, false
        /// to snap directly to the new visual state.
        /// </param>
        protected void ChangeVisualStateValidationStates(bool useTransitions)
        {
            // Each ValidationState value maps to exactly one visual state of the same name. If the
            // value matches none of the three, the control stays in its current visual state.
            if (this.ValidationState == ValidationState.Valid)
            {
                VisualStateHelper.GoToState(this, "Valid", useTransitions);
            }

            if (this.ValidationState == ValidationState.InvalidFocused)
            {
                VisualStateHelper.GoToState(this, "InvalidFocused", useTransitions);
            }

            if (this.ValidationState == ValidationState.InvalidUnfocused)
            {
                VisualStateHelper.GoToState(this, "InvalidUnfocused", useTransitions);
            }
        }

        #endregion

        #region [.Dependency Properties]

        /// <summary>
        /// Gets or sets the ValidationState property, which dictates how to show validation states.
        /// </summary>
        public ValidationState ValidationState
        {
            get { return (ValidationState)GetValue(ValidationStateProperty); }
            set { SetValue(ValidationStateProperty, value); }
        }

        /// <summary>
        /// Identifies the ValidationState dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationStateProperty =
            DependencyProperty.Register("ValidationState", typeof(ValidationState), typeof(C1ValidationDecorator),
            new PropertyMetadata(ValidationState.Valid, OnValidationStatePropertyChanged));

        /// <summary>
        /// Runs whenever ValidationState changes. It animates the change, unlike the Loaded,
        /// LayoutUpdated and template paths, which snap to the new state.
        /// </summary>
        private static void OnValidationStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as C1ValidationDecorator;
            element.ChangeVisualStateValidationStates(true);
        }

        /// <summary>
        /// Gets or sets the element that the decorator is attached to.
        /// </summary>
        public FrameworkElement Target
        {
            get { return (FrameworkElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        /// <summary>
        /// Identifies the Target dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(FrameworkElement), typeof(C1ValidationDecorator), null);

        /// <summary>
        /// Specifies the radius for the corner of the decorator.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty);}
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Identifies the CornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1ValidationDecorator), null);

        #endregion

        #region [Ctors]

        /// <summary>
        /// Initializes a new instance of the C1ValidationDecorator class.
        /// </summary>
        public C1ValidationDecorator()
        {
            // This looks up the default template by this exact type, so a subclass uses the base
            // style unless it sets its own key.
            this.DefaultStyleKey = typeof(C1ValidationDecorator);
            // Applies the initial state once the control is in the tree, without transitions, so
            // it doesn't animate from the template's default state.
            this.Loaded += (param0, param1) => ChangeVisualStateValidationStates(false);

            this.SetCustomDefaultValues();
        }

        #endregion
            
        #region [.Override Methods]

        /// <summary>
        /// Builds the visual tree for the C1ValidationDecorator control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._isLoaded = true;

            // States can only be applied once the template's visual state groups exist, so the
            // state is set again right after the template is applied.
            this.ChangeVisualStateValidationStates(false);
        }

        #endregion
    }
}
