using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.UWP.Input
{
    /// <summary>
    /// C1ValidationDecorator that groups visual states of controls and it has Target property.
    /// </summary>
    /// <remarks>
    /// This class provides Target property. 
    /// 
    /// Also, if the input value of the control fails validation, then need to refresh the visual looks controls, is to focus out the control by Tab key and then 
    /// switch to the application. 
    /// </remarks>
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    public class C1ValidationDecorator : Control
    {
        /// <summary>
        /// Identifies the <see cref="ValidationState" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationStateProperty = DependencyProperty.Register("ValidationState", typeof(ValidationState), typeof(C1ValidationDecorator), new PropertyMetadata(ValidationState.Valid, OnValidationStatePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Target" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(FrameworkElement), typeof(C1ValidationDecorator), null);

        /// <summary>
        /// Identifies the <see cref="CornerRadius" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1ValidationDecorator), null);

        /// <summary>
        /// Set once the template has been applied.
        /// </summary>
        internal bool _isLoaded = false;

        /// <summary>
        /// Initializes the default values of the
        /// <see cref="C1ValidationDecorator"/> control that are used for control appearance design.
        /// </summary>
        private void SetCustomDefaultValues()
        {
        }

        /// <summary>
        /// Moves the control to the visual state that matches the current validation state.
        /// </summary>
        protected void ChangeVisualStateValidationStates(bool useTransitions)
        {
            // Each state moves to its own visual state; a value outside the three known ones
            // leaves the current visual state unchanged.
            if (this.ValidationState == ValidationState.Valid)
                this.GoToState("Valid", useTransitions);
            if (this.ValidationState == ValidationState.InvalidFocused)
                this.GoToState("InvalidFocused", useTransitions);
            if (this.ValidationState == ValidationState.InvalidUnfocused)
                this.GoToState("InvalidUnfocused", useTransitions);
        }


        #region ** object model

        /// <summary>
        /// Gets or sets a value indicating whether the user's text input is valid according to the
        /// constraints. An error template will appear for invalid input.
        /// </summary>
        /// <value>Default value is <c>ValidationState.Valid</c>.</value>
        public ValidationState ValidationState
        {
            get { return (ValidationState)GetValue(ValidationStateProperty); }
            set { SetValue(ValidationStateProperty, value); }
        }

        /// <summary>
        /// This method is invoked when the ValidationState property changes.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> this method is attached to.</param>
        /// <param name="e">Provides information on the property change.</param>
        private static void OnValidationStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1ValidationDecorator).ChangeVisualStateValidationStates(true);

        }


        /// <summary>
        /// Gets or sets the element for which we should have validation.
        /// </summary>
        public FrameworkElement Target
        {
            get { return (FrameworkElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }


        /// <summary>
        /// Gets or sets the control's border corner radius.         
        /// </summary>        
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ValidationDecorator"/> class.
        /// </summary>
        public C1ValidationDecorator()
        {
            // Makes the control pick up its default template by its own type.
            DefaultStyleKey = typeof(C1ValidationDecorator);

            // Set some custom default values that are not controlled by the Generic.xaml.
            // These will be loaded at run time from the OnApply Template.
            // These default values are used to initialize the initial look of the control
            // and set the control appearance at designe time.
            SetCustomDefaultValues();
        }


        /// <summary>
        /// Called before the OnApplyTemplate to get the named parts from the ControlTemplate.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Visual states exist only after the template is applied, so the current state is set
            // here without transitions so it appears at once.
            _isLoaded = true;

            ChangeVisualStateValidationStates(false);
        }
    }
}
