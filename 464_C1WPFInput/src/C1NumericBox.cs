namespace C1.WPF.Input
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using C1.WPF.Core;
    using C1.WPF.ListView;
    using C1.Util.Licensing;
    using System.ComponentModel;
    using System.Windows.Controls.Primitives;
    using System.Resources;

    // Numeric entry control that holds a double Value and shows it through the template parts
    // listed above. InitializeUI uses Text, Increase and Decrease without null checks, so a
    // template must supply them; ValidationDecorator may be absent. The Model partial holds the
    // text logic, and the Primitives partial holds the properties and the template wiring.
    [C1.CodeGeneration.C1ControlAttribute(GenerateCommonApi = true)]
    [C1.CodeGeneration.C1TemplatePartAttribute(Name = "Text", Type = typeof(C1TextBox))]
    [C1.CodeGeneration.C1TemplatePartAttribute(Name = "Increase", Type = typeof(C1RepeatButton))]
    [C1.CodeGeneration.C1TemplatePartAttribute(Name = "Decrease", Type = typeof(C1RepeatButton))]
    [C1.CodeGeneration.C1TemplatePartAttribute(Name = "ValidationDecorator", Type = typeof(C1ValidationDecorator))]
    [C1.CodeGeneration.C1VisualStateAttribute(Name = "ShowButtons", GroupName = "ButtonsVisibility", Condition = "ShowButtons")]
    [C1.CodeGeneration.C1VisualStateAttribute(Name = "HideButtons", GroupName = "ButtonsVisibility")]
    [System.Windows.StyleTypedPropertyAttribute(Property = "DecreaseIconStyle", StyleTargetType = typeof(System.Windows.Controls.ContentControl))]
    [System.Windows.StyleTypedPropertyAttribute(Property = "IncreaseIconStyle", StyleTargetType = typeof(System.Windows.Controls.ContentControl))]
    [System.Windows.StyleTypedPropertyAttribute(Property = "IncreaseButtonStyle", StyleTargetType = typeof(C1.WPF.Core.C1RepeatButton))]
    [System.Windows.StyleTypedPropertyAttribute(Property = "DecreaseButtonStyle", StyleTargetType = typeof(C1.WPF.Core.C1RepeatButton))]
    [System.Windows.StyleTypedPropertyAttribute(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    [System.Windows.TemplatePartAttribute(Name = "Text", Type = typeof(C1TextBox))]
    [System.Windows.TemplatePartAttribute(Name = "Increase", Type = typeof(C1.WPF.Core.C1RepeatButton))]
    [System.Windows.TemplatePartAttribute(Name = "Decrease", Type = typeof(C1.WPF.Core.C1RepeatButton))]
    [System.Windows.TemplatePartAttribute(Name = "ValidationDecorator", Type = typeof(C1ValidationDecorator))]
    [System.Windows.TemplateVisualStateAttribute(Name = "Normal", GroupName = "CommonStates")]
    [System.Windows.TemplateVisualStateAttribute(Name = "MouseOver", GroupName = "CommonStates")]
    [System.Windows.TemplateVisualStateAttribute(Name = "Focused", GroupName = "CommonStates")]
    [System.Windows.TemplateVisualStateAttribute(Name = "Disabled", GroupName = "CommonStates")]
    [System.Windows.TemplateVisualStateAttribute(Name = "ShowButtons", GroupName = "ButtonsVisibilityStates")]
    [System.Windows.TemplateVisualStateAttribute(Name = "HideButtons", GroupName = "ButtonsVisibilityStates")]
    public partial class C1NumericBox : C1View
    {
        // The internal Text setter stores into this property, while the Text getter reads the
        // template text box directly.
        internal static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1NumericBox, string>(
                nameof(Text)
                );

        // Divisor between the number the user sees and Value, rebuilt by UpdateFormat from percent
        // signs, per-mille signs and scaling commas. The custom format "0.0%" gives 10^2 = 100, so
        // typing "50" stores 0.5, and one arrow step with Increment 1 adds 0.01, which shows as
        // +1%.
        private double _valueScale = 1;
        // Last text accepted from the user, split into symbols. TextTranslation compares each new
        // input against it and falls back to it when the input is rejected.
        private IList<string> _lastCorrectSymbols = new List<string>();
        // Matches the exponent section of a custom format, such as "E+00" or "e0": E or e, an
        // optional sign, then one or more zeros. UpdateFormat copies the match verbatim and skips
        // past it.
        private static readonly Regex ExpFormatRegex = new Regex("^(e|E)(\\+|\\-)?0+");

        #region fields

        // UpdateFormat overwrites this field with the edit-time format it derives from Format.
        // UpdateTextFromValue uses this field instead of Format while the text box has focus and
        // is editable.
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private string _format = "F0";

        /// <summary>
        /// Specifies maximum value for the control. By default it is PositiveInfinity.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private double _maximum = + double.PositiveInfinity;

        /// <summary>
        /// Specifies minimum value for the control. By default it is NegativeInfinity.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private double _minimum = + double.NegativeInfinity;

        /// <summary>
        /// Specifies increment (step) used by the control when changing Value. By default it is 1.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private double _increment = 1;

        [C1.CodeGeneration.C1DependencyPropertyAttribute(OnChangedNeedsValues = true, TwoWayBindingByDefault = true)]
        private double _value;

        /// <summary>
        /// Specifies whether to display spinner buttons in the control. By default it is True.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private bool _showButtons = true;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private bool _isReadOnly;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private TextAlignment _textAlignment = TextAlignment.Right;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private int _selectionStart;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private int _selectionLength;

        // NaN stands for an empty value. With this false, empty text and NaN assignments are
        // replaced by DefaultValue.
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private bool _allowNull;

        /// <summary>
        /// Specifies the initial time delay in milliseconds between when the user clicks a spinner button and when the Increment or Decrement events start.
        /// </summary>     
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private int _delay = 300;

        /// <summary>
        /// Specifies the time delay between Increment or Decrement events.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private int _interval = 50;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private string _placeholder;

        /// <summary>
        ///  Indicates whether to handle the up/down arrow keys for changing the Value.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private bool _handleUpDownKeys = true;

        /// <summary>
        /// Specifies the style for the 'increase spinner' icon area.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private C1IconTemplate _increaseIconTemplate = C1IconTemplate.ChevronUp;

        /// <summary>
        /// Specifies the style for the 'decrease spinner' icon area.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private C1IconTemplate _decreaseIconTemplate = C1IconTemplate.ChevronDown;

        /// <summary>
        /// Specifies whether value is less Minimum and greater Maximum.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private RangeValidationMode _rangeValidationMode = RangeValidationMode.OnLostFocus;

        /// <summary>
        /// Specifies whether to select the text in the control when it receives the focus.
        /// </summary>
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private SelectOnFocusCondition _selectOnFocus = SelectOnFocusCondition.OnDefaultSelection;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Style _decreaseIconStyle;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Style _increaseIconStyle;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Style _increaseButtonStyle;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Style _decreaseButtonStyle;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Style _validationDecoratorStyle;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Brush _mouseOverBorderBrush;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Brush _mouseOverBrush;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Brush _pressedBrush;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Brush _focusBrush;

        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private Brush _caretBrush;

        #endregion
        #region ** events

        /// <summary>
        /// Occurs when the value is changed
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">Event data holding the old and new values</param>
        protected virtual void OnValueChanged(PropertyChangedEventArgs<double> e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        #endregion

        #region ** fields

        // Number symbols cached from the culture by OnCultureChanged. Several places index [0] of
        // these strings, so they are expected to be non-empty.
        string _numberGroupSeparator;
        string _numberDecimalSeparator;
        string _percentSymbol;
        string _perMilleSymbol;
        string _currencySymbol;
        // Fraction digits allowed while editing. -1 means no limit, and CutDecimals then leaves
        // input untouched.
        int _decimals;
        // Nesting count kept by SuspendTextUpdate. While it is above zero, TextTranslation ignores
        // changes, so text written by the control is not parsed back as user input.
        int _textUpdateCounter;
        // Set for the X and D formats. Those format and parse through long, because .NET accepts X
        // and D only for integral types.
        bool _isHex;
        bool _isDecimal;
        private LanguageChangeNotifier _langNotifier;
        // True only while TextTranslation runs with a free-form or exponent format, so that
        // UpdateTextFromValue keeps a separator the user just typed.
        bool _retainDecimalSeparator;
        // Key seen by the last PreviewKeyDown. TextTranslation reads and clears it to tell
        // Backspace from Delete.
        Key _lastInputKey;

        /// <summary>
        /// Identifies the <see cref="IncreaseIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncreaseIconStyleProperty =
            DependencyPropertyEx.Register<C1NumericBox, Style>(
                nameof(IncreaseIconStyle), null);

        /// <summary>
        /// Identifies the <see cref="DecreaseIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DecreaseIconStyleProperty =
            DependencyPropertyEx.Register<C1NumericBox, Style>(
                nameof(DecreaseIconStyle), null);

        /// <summary>
        /// Identifies the <see cref="IncreaseButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncreaseButtonStyleProperty =
            DependencyPropertyEx.Register<C1NumericBox, Style>(
                nameof(IncreaseButtonStyle), null);

        /// <summary>
        /// Identifies the <see cref="DecreaseButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DecreaseButtonStyleProperty =
            DependencyPropertyEx.Register<C1NumericBox, Style>(
                nameof(DecreaseButtonStyle), null);

        /// <summary>
        /// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty =
            DependencyPropertyEx.Register<C1NumericBox, Style>(
                nameof(ValidationDecoratorStyle), null);

        /// <summary>
        /// Identifies the <see cref="MouseOverBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty =
            DependencyPropertyEx.Register<C1NumericBox, Brush>(
                nameof(MouseOverBorderBrush), null);

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1NumericBox, Brush>(
                nameof(MouseOverBrush), null);

        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyPropertyEx.Register<C1NumericBox, Brush>(
                nameof(PressedBrush), null);

        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyPropertyEx.Register<C1NumericBox, Brush>(
                nameof(FocusBrush), null);

        /// <summary>
        /// Identifies the <see cref="CaretBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CaretBrushProperty =
            DependencyPropertyEx.Register<C1NumericBox, Brush>(
                nameof(CaretBrush), null);

        /// <summary>
        /// Gets or sets the <see cref="CultureInfo"/> used by this control. This is a dependency property.
        /// </summary>
        [Obsolete("The Culture property is obsolete, use the FrameworkElement.Language property instead.")]
        public static readonly DependencyProperty CultureProperty = DependencyProperty.Register(
            "Culture", typeof(CultureInfo), typeof(C1NumericBox),
            new PropertyMetadata(CultureInfo.CurrentCulture, OnCulturePropertyChanged));

        bool _textTranslationNoMatterFocus;

        #endregion

        #region ** clean initialization

        static C1NumericBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1NumericBox), new FrameworkPropertyMetadata(typeof(C1NumericBox)));
        }

        public C1NumericBox()
        {
            LicenseHelper.Validate(typeof(C1NumericBox), this);
            this.IsEnabledChanged += (s, e) => this.ChangeVisualStateCommon(true);
            this.MouseEnter += (s, e) => this.ChangeVisualStateCommon(true);
            this.MouseLeave += (s, e) => this.ChangeVisualStateCommon(true);
            // GotFocus and LostFocus bubble up from the inner text box, so IsFocused tracks focus
            // anywhere inside the control and drives the Focused visual state.
            this.GotFocus += (s, e) => { this.IsFocused = true; this.ChangeVisualStateCommon(true); };
            this.LostFocus += (s, e) => { this.IsFocused = false; this.ChangeVisualStateCommon(true); };

            // Runs before any template is applied, so _elementText is still null here. Every text
            // path reached from UpdateFormat and OnCultureChanged has to tolerate that.
            InitializeModel();
        }

        #endregion

        #region Obsolete properties
        /// <summary>
        /// Gets or sets the <see cref="CultureInfo"/> used by this control.
        /// </summary>
        [Obsolete("The Culture property is obsolete, use the FrameworkElement.Language property instead.")]
        public CultureInfo Culture
        {
            get
            {
                return (CultureInfo)GetValue(CultureProperty);
            }
            set
            {
                SetValue(CultureProperty, value);
            }
        }

        // The old culture is passed along so OnCultureChanged can restore it when null is
        // assigned.
        private static void OnCulturePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1NumericBox numBox = d as C1NumericBox;
            CultureInfo oldCulture = (CultureInfo)e.OldValue;

            numBox.OnCultureChanged(oldCulture);
        }
        #endregion

    }
}
