using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI;
using Windows.UI.Xaml.Input;
using RepeatButton = Windows.UI.Xaml.Controls.Primitives.RepeatButton;

namespace C1.Xaml
{
    public partial class C1NumericBox
    {
        #region Bracket properties

        #region CornerRadius

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius",
            typeof(CornerRadius),
            typeof(C1NumericBox),
            null);

        #endregion CornerRadius

        #region SelectOnFocus

        /// <summary>
        /// Identifies the <see cref="SelectOnFocus"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectOnFocusProperty = DependencyProperty.Register(
            "SelectOnFocus",
            typeof(SelectOnFocusCondition),
            typeof(C1NumericBox),
            new PropertyMetadata(SelectOnFocusCondition.OnDefaultSelection));

        #endregion SelectOnFocus

        #region FocusCuesVisibility

        /// <summary>
        /// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyProperty.Register(
            "FocusCuesVisibility",
            typeof(Visibility),
            typeof(C1NumericBox),
            new PropertyMetadata(Visibility.Visible));

        #endregion FocusCuesVisibility

        #region DisabledCuesVisibility

        /// <summary>
        /// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyProperty.Register(
            "DisabledCuesVisibility",
            typeof(Visibility),
            typeof(C1NumericBox),
            new PropertyMetadata(Visibility.Visible));

        #endregion DisabledCuesVisibility

        #region IsMouseOver

        /// <summary>
        /// Identifies the <see cref="IsMouseOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register(
            "IsMouseOver",
            typeof(bool),
            typeof(C1NumericBox),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsMouseOverPropertyChanged)));

        /// <summary>
        /// Must be true for IsMouseOverChanged to be raised; the shown code never sets it.
        /// </summary>
        private bool _throwIsMouseOverChanged;

        #endregion IsMouseOver
        #region ForceMouseOver

        /// <summary>
        /// Identifies the <see cref="ForceMouseOver"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register(
            "ForceMouseOver",
            typeof(bool),
            typeof(C1NumericBox),
            new PropertyMetadata(false, new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

        #endregion ForceMouseOver

        #region IsFocused

        /// <summary>
        /// Identifies the <see cref="IsFocused"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register(
            "IsFocused",
            typeof(bool),
            typeof(C1NumericBox),
            new PropertyMetadata(false, new PropertyChangedCallback(OnIsFocusedPropertyChanged)));

        #endregion IsFocused

        #region ValidationDecoratorStyle

        /// <summary>
        /// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register(
            "ValidationDecoratorStyle",
            typeof(Style),
            typeof(C1NumericBox),
            null);

        #endregion ValidationDecoratorStyle


        #region MouseOverBrush
        /// <summary>
        /// Identifies the MouseOverBrush property. This dependency property 
        /// indicates the brush for mouse over.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
            "MouseOverBrush",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion

        #region SelectionBackground
        /// <summary>
        /// Identifies the SelectionBackground property. This dependency property 
        /// indicates the brush of SelectionBackground.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty = DependencyProperty.Register(
            "SelectionBackground",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion

        #region SelectionForeground
        /// <summary>
        /// Identifies the SelectionForeground property. This dependency property 
        /// indicates the brush of SelectionForeground.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty = DependencyProperty.Register(
            "SelectionForeground",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion

        #region CaretBrush

        /// <summary>
        /// Identifies the CaretBrush property. This dependency property 
        /// indicates the brush of the caret.
        /// </summary>
        public static readonly DependencyProperty CaretBrushProperty = DependencyProperty.Register(
            "CaretBrush",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion
        #region PressedBrush

        /// <summary>
        /// Identifies the PressedBrush property. This dependency property 
        /// indicates the brush of the text area when text is pressed.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register(
            "PressedBrush",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion

        #region FocusBrush

        /// <summary>
        /// Identifies the FocusBrush property. This dependency property 
        /// indicates the brush of border of text area when have focused.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register(
            "FocusBrush",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion

        #region ButtonBackground

        /// <summary>
        /// Identifies the ButtonBackground property. This dependency property 
        /// indicates the brush of the Button's background.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty = DependencyProperty.Register(
            "ButtonBackground",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion


        #region ButtonForeground

        /// <summary>
        /// Identifies the ButtonForeground property. This dependency property 
        /// indicates the brush of the Button's foreground.
        /// </summary>
        public static readonly DependencyProperty ButtonForegroundProperty = DependencyProperty.Register(
            "ButtonForeground",
            typeof(Brush),
            typeof(C1NumericBox),
            null);

        #endregion

        #endregion Bracket properties

        #region Visual states
        /// <summary>
        /// Moves the control to the visual state that shows or hides the buttons.
        /// </summary>
        protected void ChangeVisualStateButtonsVisibility(bool useTransitions)
        {
            // Uses the ButtonsVisibilityStates group declared on the class; the template decides
            // what each state hides.
            if (ShowButtons)
                VisualStateHelper.GoToState(this, "ShowButtons", useTransitions);
            else
                VisualStateHelper.GoToState(this, "HideButtons", useTransitions);
        }

        /// <summary>
        /// Moves the control to the "normal", "mouse over" or "disabled" visual state.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Disabled takes precedence over mouse over, so a disabled control never shows the
            // hover state.
            if (IsEnabled)
            {
                if (IsMouseOver || ForceMouseOver)
                    VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                else
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        /// <summary>
        /// Moves the control to the "focused" or "unfocused" visual state.
        /// </summary>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            else
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
        }

        /// <summary>
        /// The mouse-over flag is cleared when the control is disabled, so re-enabling it does not
        /// show a stale hover state.
        /// </summary>
        private void Control_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsEnabled)
                IsMouseOver = false;
            ChangeVisualStateCommon(true);
        }
        #endregion Visual states
    }
}
