using C1.WPF.Core;

namespace C1.WPF.Input
{
    using System;
    using System.ComponentModel;
    using System.Windows.Interop;
    using System.Windows;
    using System.Windows.Data;
    using C1.WPF.ListView;
    using System.Windows.Media;

    public partial class C1NumericBox : C1View
    {
        #region ** fields

        /// <summary>
        /// Template parts. Text, Increase and Decrease must exist by the time InitializeUI runs;
        /// the validation decorator is optional.
        /// </summary>
        private C1TextBox _elementText;
        private C1RepeatButton _elementIncrease;
        private C1RepeatButton _elementDecrease;
        private C1ValidationDecorator _elementValidationDecorator;

        /// <summary>
        /// Identifies the <see cref="Format"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty =
            DependencyPropertyEx.Register<C1NumericBox, string>(
                nameof(Format), "F0", null, (c, o, n) => c.OnFormatChanged());

        /// <summary>
        /// Identifies the <see cref="Maximum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyPropertyEx.Register<C1NumericBox, double>(
                nameof(Maximum), +double.PositiveInfinity, null, (c, o, n) => c.OnMaximumChanged());

        /// <summary>
        /// Identifies the <see cref="Minimum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyPropertyEx.Register<C1NumericBox, double>(
                nameof(Minimum), -double.PositiveInfinity, null, (c, o, n) => c.OnMinimumChanged());

        /// <summary>
        /// Identifies the <see cref="Increment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty =
            DependencyPropertyEx.Register<C1NumericBox, double>(
                nameof(Increment), 1.0, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyPropertyEx.Register<C1NumericBox, double>(
                nameof(Value), 0.0, null, (c, o, n) => c.OnValueChanged(o, n), null, true);

        /// <summary>
        /// Identifies the <see cref="ShowButtons"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowButtonsProperty =
            DependencyPropertyEx.Register<C1NumericBox, bool>(
                nameof(ShowButtons), true, null, (c, o, n) => c.OnShowButtonsChanged());

        /// <summary>
        /// Identifies the <see cref="IsReadOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyPropertyEx.Register<C1NumericBox, bool>(
                nameof(IsReadOnly), false, null, (c, o, n) => c.OnIsReadOnlyChanged());

        /// <summary>
        /// Identifies the <see cref="TextAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyPropertyEx.Register<C1NumericBox, TextAlignment>(
                nameof(TextAlignment), TextAlignment.Right, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="SelectionStart"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionStartProperty =
            DependencyPropertyEx.Register<C1NumericBox, int>(
                nameof(SelectionStart), 0, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="SelectionLength"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionLengthProperty =
            DependencyPropertyEx.Register<C1NumericBox, int>(
                nameof(SelectionLength), 0, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="AllowNull"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowNullProperty =
            DependencyPropertyEx.Register<C1NumericBox, bool>(
                nameof(AllowNull), false, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="Delay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyPropertyEx.Register<C1NumericBox, int>(
                nameof(Delay), 300, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="Interval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyPropertyEx.Register<C1NumericBox, int>(
                nameof(Interval), 50, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="Placeholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyPropertyEx.Register<C1NumericBox, string>(
                nameof(Placeholder), null, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="HandleUpDownKeys"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HandleUpDownKeysProperty =
            DependencyPropertyEx.Register<C1NumericBox, bool>(
                nameof(HandleUpDownKeys), true, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="RangeValidationMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RangeValidationModeProperty =
            DependencyPropertyEx.Register<C1NumericBox, RangeValidationMode>(
                nameof(RangeValidationMode), RangeValidationMode.OnLostFocus, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="SelectOnFocus"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectOnFocusProperty =
            DependencyPropertyEx.Register<C1NumericBox, SelectOnFocusCondition>(
                nameof(SelectOnFocus), SelectOnFocusCondition.OnDefaultSelection, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="IncreaseIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncreaseIconTemplateProperty =
            DependencyPropertyEx.Register<C1NumericBox, C1IconTemplate>(
                nameof(IncreaseIconTemplate), C1IconTemplate.ChevronUp, null, (c, o, n) => {});

        /// <summary>
        /// Identifies the <see cref="DecreaseIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DecreaseIconTemplateProperty =
            DependencyPropertyEx.Register<C1NumericBox, C1IconTemplate>(
                nameof(DecreaseIconTemplate), C1IconTemplate.ChevronDown, null, (c, o, n) => {});

        #endregion

        #region ** clean initialization

        /// <summary>
        /// Applies the control template and attaches its parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The parts are fetched before InitializeUI, which needs them. Visual states are set
            // without transitions for the first layout.
            base.OnApplyTemplate();
            IsUIInitialized = true;
            
            _elementText = GetTemplateChild("Text") as C1TextBox;
            _elementIncrease = GetTemplateChild("Increase") as C1RepeatButton;
            _elementDecrease = GetTemplateChild("Decrease") as C1RepeatButton;
            _elementValidationDecorator = GetTemplateChild("ValidationDecorator") as C1ValidationDecorator;
            ChangeVisualStateCommon(useTransitions: false);
            ChangeVisualStateButtonsVisibility(useTransitions: false);
            InitializeUI();
        }

        /// <summary>
        /// The buttons and the decorator are disposed, and all part references are cleared. After
        /// that, the null-checked text paths do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                    _elementIncrease?.Dispose();
                    _elementDecrease?.Dispose();
                    _elementValidationDecorator?.Dispose();

                    _elementText = null;
                    _elementIncrease = null;
                    _elementDecrease = null;
                    _elementValidationDecorator = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            // remove setting error template in C1Validation control
            System.Windows.Controls.Validation.SetErrorTemplate(this, null);
            // UpdateFormat runs before the culture symbols are cached, and OnCultureChanged runs
            // it again once they are. The notifier's callback assigns Culture, which re-enters
            // OnCultureChanged.
            UpdateFormat(Format);
            OnCultureChanged(Culture);
            _langNotifier = new LanguageChangeNotifier(this, c => Culture = c);
        }

        private void InitializeUI()
        {
            // The caret and selection arithmetic counts characters from left to right, so the text
            // box stays LeftToRight even in right-to-left layouts.
            _elementText.FlowDirection = FlowDirection.LeftToRight;

            // TextTranslation parses user edits and caret changes. PreviewKeyDown handles stepping
            // keys before the text box sees them.
            _elementText.GotFocus += ElementText_GotFocus;
            _elementText.LostFocus += ElementText_LostFocus;
            _elementText.TextTranslation += ElementText_TextTranslation;
            // Select-on-focus is decided by ElementText_GotFocus through SelectOnFocus, so the
            // text box's own version is turned off.
            _elementText.SelectOnFocus = SelectOnFocusCondition.Never;
            _elementText.PreviewKeyDown += ElementTextOnPreviewKeyDown;
            _elementText.BindInputMethodProperties(this);

            // The initial text and selection are written before SelectionChanged is hooked, so
            // these writes do not copy the box's selection back into SelectionStart and
            // SelectionLength.
            UpdateTextFromValue();
            UpdateSelection();

            // Neither the text box nor the buttons are tab stops. Focus that reaches the control
            // is forwarded by OnGotFocus, and Tab is handled in OnKeyDown.
            _elementText.IsTabStop = false;
            _elementText.SelectionChanged += ElementText_SelectionChanged;

            _elementDecrease.IsTabStop = false;
            // The buttons follow the control's style and brush properties, so restyling the
            // control restyles them too.
            BindingEx.SetBinding(_elementDecrease, FrameworkElement.StyleProperty, this, nameof(DecreaseButtonStyle), BindingMode.Default, null, true);
            BindingEx.SetBinding(_elementDecrease, System.Windows.Controls.Control.BackgroundProperty, this, nameof(Background), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementDecrease, System.Windows.Controls.Control.ForegroundProperty, this, nameof(Foreground), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementDecrease, System.Windows.Controls.Control.BorderBrushProperty, this, nameof(BorderBrush), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementDecrease, C1RepeatButton.MouseOverBrushProperty, this, nameof(MouseOverBrush), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementDecrease, C1RepeatButton.PressedBrushProperty, this, nameof(PressedBrush), BindingMode.Default, null, false);
            _elementDecrease.Click += ElementDecrease_Click;

            _elementIncrease.IsTabStop = false;
            BindingEx.SetBinding(_elementIncrease, FrameworkElement.StyleProperty, this, nameof(IncreaseButtonStyle), BindingMode.Default, null, true);
            BindingEx.SetBinding(_elementIncrease, System.Windows.Controls.Control.BackgroundProperty, this, nameof(Background), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementIncrease, System.Windows.Controls.Control.ForegroundProperty, this, nameof(Foreground), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementIncrease, System.Windows.Controls.Control.BorderBrushProperty, this, nameof(BorderBrush), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementIncrease, C1RepeatButton.MouseOverBrushProperty, this, nameof(MouseOverBrush), BindingMode.Default, null, false);
            BindingEx.SetBinding(_elementIncrease, C1RepeatButton.PressedBrushProperty, this, nameof(PressedBrush), BindingMode.Default, null, false);
            _elementIncrease.Click += ElementIncrease_Click;

            // The decorator is optional, so its bindings are applied only when the template
            // provides it.
            if (_elementValidationDecorator != null)
            {
                BindingEx.SetBinding(_elementValidationDecorator, C1View.CornerRadiusProperty, this, nameof(CornerRadius), BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementValidationDecorator, System.Windows.Controls.Control.BorderThicknessProperty, this, nameof(BorderThickness), BindingMode.Default, null, false);
            }

            // Applies IsReadOnly now that the parts exist; a change made before the template was
            // applied found them null.
            HandleIsReadOnlyProperty();
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the control has focus.
        /// </summary>
        public bool IsFocused { get; private set; }

        #region **dynamic properties

        /// <summary>
        /// Specifies a format string that determines how the value is displayed.
        /// </summary>
        /// <value>Default value - "F0".</value>
        public string Format
    {
            get
            {
                return (string)GetValue(FormatProperty);
            }

            set
            {
                SetValue(FormatProperty, value);
            }
        }

        /// <summary>
        /// Each Format change rebuilds the edit format, the decimal limit and the value scale, then
        /// renders the text again.
        /// </summary>
        private void OnFormatChanged()
        {
            if (!UpdateFormat(Format))
            {
                throw new ArgumentException(string.Format("Invalid format {0}", Format));
            }
        }

        /// <summary>
        /// Specifies maximum value for the control. By default it is PositiveInfinity.
        /// </summary>
        public double Maximum
    {
            get
            {
                return (double)GetValue(MaximumProperty);
            }

            set
            {
                SetValue(MaximumProperty, value);
            }
        }


        private void OnMaximumChanged()
        {
            // A Maximum below Minimum is raised to Minimum, which re-enters this callback once.
            // When validation is not deferred to lost focus, an out-of-range Value is set to
            // Maximum, passing through OnValueChanged.
            if (Maximum < Minimum)
            {
                Maximum = Minimum;
            }
            else if (RangeValidationMode != RangeValidationMode.OnLostFocus && !IsInRange(Value))
            {
                Value = Maximum;
            }
        }

        /// <summary>
        /// Specifies minimum value for the control. By default it is NegativeInfinity.
        /// </summary>
        public double Minimum
    {
            get
            {
                return (double)GetValue(MinimumProperty);
            }

            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        private void OnMinimumChanged()
        {
            // A Minimum above Maximum is lowered to Maximum. When validation is not deferred to
            // lost focus, an out-of-range Value is set to Minimum.
            if (Minimum > Maximum)
            {
                Minimum = Maximum;
            }
            else if (RangeValidationMode != RangeValidationMode.OnLostFocus && !IsInRange(Value))
            {
                Value = Minimum;
            }
        }

        /// <summary>
        /// Specifies increment (step) used by the control when changing Value. By default it is 1. 
        /// </summary>
        public double Increment
    {
            get
            {
                return (double)GetValue(IncrementProperty);
            }

            set
            {
                SetValue(IncrementProperty, value);
            }
        }

        /// <summary>
        /// Value of the C1NumericInput control.
        /// </summary>
        public double Value
    {
            get
            {
                return (double)GetValue(ValueProperty);
            }

            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Applies the range and NaN rules after the property has changed, so an out-of-range
        /// assignment is stored first and then replaced. While AllowOutOfRangeValues is set, the
        /// value is taken as is.
        /// </summary>
        private void OnValueChanged(double oldValue, double newValue)
        {
            var newVal = Value;

            if (!AllowOutOfRangeValues)
            {
                if (double.IsNaN(newVal))
                {
                    if (!AllowNull)
                    {
                        newVal = DefaultValue; //set default value if AllowNull set to false
                    }
                }
                else
                {
                    // In OnTextModification mode an out-of-range value first reverts to oldValue.
                    // Clamping follows in every mode, because oldValue may itself lie outside a
                    // newer range.
                    if (RangeValidationMode == RangeValidationMode.OnTextModification &&
                        !IsInRange(newVal))
                    {
                        newVal = oldValue;
                    }

                    if (newVal < Minimum)
                    {
                        newVal = Minimum;
                    }
                    if (newVal > Maximum)
                    {
                        newVal = Maximum;
                    }
                }
            }

            bool isValueChanged;
            
            // NaN never equals NaN, so two NaNs are explicitly treated as no change.
            if (double.IsNaN(newVal) && double.IsNaN(Value))
            {
                isValueChanged = false;
            }
            else
            {
                isValueChanged = newVal != Value;
            }

            // Setting the corrected value re-enters this method. That nested call updates the text
            // and raises ValueChanged with the rejected value as OldValue, so only the final pass
            // raises the event.
            if (isValueChanged)
            {
                SetValue(ValueProperty, newVal);
            }
            else
            {
                // Also reached when coercion undid the assignment, so the text box is refreshed
                // even then.
                UpdateTextFromValue();
                OnValueChanged(new PropertyChangedEventArgs<double>
                {
                    OldValue = oldValue,
                    NewValue = Value
                });
            }
        }

        /// <summary>
        /// Specifies whether to display spinner buttons in the control. By default it is True.
        /// </summary>
        public bool ShowButtons
        {
            get
            {
                return (bool)GetValue(ShowButtonsProperty);
            }
            set
            {
                SetValue(ShowButtonsProperty, value);
            }
        }

        private void OnShowButtonsChanged()
        {
            ChangeVisualStateButtonsVisibility(useTransitions: true);
        }

        /// <summary>
        /// Indicates whether text is read-only. If readonly, only property Value can changed.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }

            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }

        private void OnIsReadOnlyChanged()
        {
            HandleIsReadOnlyProperty();
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the text content in the control. By default it is TextAligment.Right.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)GetValue(TextAlignmentProperty);
            }
            set
            {
                SetValue(TextAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Specifies the position where selection is started in edit box.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return (int)GetValue(SelectionStartProperty);
            }
            set
            {
                SetValue(SelectionStartProperty, value);
            }
        }

        /// <summary>
        /// Specifies the selection length. Part of edit text starting with
        /// <see cref="SelectionStart "/> value. 
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return (int)GetValue(SelectionLengthProperty);
            }
            set
            {
                SetValue(SelectionLengthProperty, value);
            }
        }

        /// <summary>
        /// Indicates whether <see cref="Value"/> can be NaN (Not a Number).
        /// If true, <see cref="Value"/> will be Double.NaN when the text is empty. 
        /// </summary>
        public bool AllowNull
        {
            get
            {
                return (bool)GetValue(AllowNullProperty);
            }
            set
            {
                SetValue(AllowNullProperty, value);
            }
        }

        /// <summary>
        /// Specifies the initial time delay in milliseconds between when the user clicks a spinner button and when the Increment or 
        /// Decrement events start. 
        /// </summary>
        public int Delay
        {
            get
            {
                return (int)GetValue(DelayProperty);
            }
            set
            {
                SetValue(DelayProperty, value);
            }
        }

        /// <summary>
        /// Specifies the time delay between Increment or Decrement events.
        /// </summary>
        public int Interval
        {
            get
            {
                return (int)GetValue(IntervalProperty);
            }
            set
            {
                SetValue(IntervalProperty, value);
            }
        }

        /// <summary>
        /// Specifies a string that is shown if <see cref="Text"/> is empty.
        /// </summary>
        public string Placeholder
        {
            get
            {
                return (string) GetValue(PlaceholderProperty);
            }
            set
            {
                SetValue(PlaceholderProperty, value);
            }
        }

        /// <summary>
        /// Indicates whether to handle the up/down arrow keys for changing the Value.
        /// </summary>
        public bool HandleUpDownKeys
        {
            get
            {
                return (bool)GetValue(HandleUpDownKeysProperty);
            }
            set
            {
                SetValue(HandleUpDownKeysProperty, value);
            }
        }

        /// <summary>
        /// Specifies whether value is less Minimum and greater Maximum.
        /// </summary>
        public RangeValidationMode RangeValidationMode
        {
            get
            {
                return (RangeValidationMode)GetValue(RangeValidationModeProperty);
            }
            set
            {
                SetValue(RangeValidationModeProperty, value);
            }
        }

        /// <summary>
        /// Specifies whether to select the text in the control when it receives the focus.
        /// </summary>
        public SelectOnFocusCondition SelectOnFocus
        {
            get
            {
                return ((SelectOnFocusCondition) GetValue(SelectOnFocusProperty));
            }
            set
            {
                SetValue(SelectOnFocusProperty, value);
            }
        }

        /// <summary>
        /// Specifies the style for the 'increase spinner' icon area.
        /// </summary>
        public C1IconTemplate IncreaseIconTemplate
        {
            get
            {
                return (C1IconTemplate) GetValue(IncreaseIconTemplateProperty);
            }

            set
            {
                SetValue(IncreaseIconTemplateProperty, value);
            }
        }

        /// <summary>
        /// Specifies the style for the 'decrease spinner' icon area.
        /// </summary>
        public C1IconTemplate DecreaseIconTemplate
        {
            get
            {
                return (C1IconTemplate) GetValue(DecreaseIconTemplateProperty);
            }

            set
            {
                SetValue(DecreaseIconTemplateProperty, value);
            }
        }

        /// <summary>
        /// Specifies the style for the 'decrease spinner' icon area.
        /// </summary>
        public Style DecreaseIconStyle
        {
            get { return (Style)GetValue(DecreaseIconStyleProperty); }
            set { SetValue(DecreaseIconStyleProperty, value); }
        }

        /// <summary>
        /// Specifies the style for the 'increase spinner' icon area.
        /// </summary>
        public Style IncreaseIconStyle
        {
            get { return (Style)GetValue(IncreaseIconStyleProperty); }
            set { SetValue(IncreaseIconStyleProperty, value); }
        }

        /// <summary>
        /// Specifies the style for the 'increase spinner' button.
        /// </summary>
        public Style IncreaseButtonStyle
        {
            get { return (Style)GetValue(IncreaseButtonStyleProperty); }
            set { SetValue(IncreaseButtonStyleProperty, value); }
        }

        /// <summary>
        /// Specifies the style for the 'decrease spinner' buttons.
        /// </summary>
        public Style DecreaseButtonStyle
        {
            get { return (Style)GetValue(DecreaseButtonStyleProperty); }
            set { SetValue(DecreaseButtonStyleProperty, value); }
        }

        /// <summary>
        /// Specifies the style for the 'Validation Decorator' element.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to draw control border during mouse over state.
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to draw control background during mouse over state.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to draw button background during mouse over state.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to draw control background during focused state.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to draw control text caret.
        /// </summary>
        public Brush CaretBrush
        {
            get { return (Brush)GetValue(CaretBrushProperty); }
            set { SetValue(CaretBrushProperty, value); }
        }

        #endregion

        #region ** visual states

        /// <summary>
        /// Priority is Disabled, then Focused, then MouseOver, then Normal. Focused follows
        /// IsFocused, which tracks focus inside the control.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
                return;
            }

            if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
                return;
            }

            if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
        }

        /// <summary>
        /// Runs without transitions when the template is applied and with transitions when
        /// ShowButtons changes.
        /// </summary>
        protected void ChangeVisualStateButtonsVisibility(bool useTransitions)
        {
            if (ShowButtons)
            {
                VisualStateManagerEx.GoToState(this, "ShowButtons", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "HideButtons", useTransitions);
            }
        }

        #endregion
    }
}
