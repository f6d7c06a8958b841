using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF
{
  public partial class C1NumericBox
  {
    #region Culture

    /// <summary>
    /// Identifies the Culture dependency property.
    /// </summary>
    [Obsolete("The Culture property is obsolete, use the FrameworkElement.Language property instead.", false)]
    public static readonly DependencyProperty CultureProperty
      = DependencyProperty.Register(
        "Culture",
        typeof(CultureInfo),
        typeof(C1NumericBox),
        new PropertyMetadata(
          CultureInfo.CurrentCulture,
          OnCulturePropertyChanged));

    /// <summary>
    /// Gets or sets the culture used to format and parse the value.
    /// </summary>
    [Obsolete("The Culture property is obsolete, use the FrameworkElement.Language property instead.", false)]
    public CultureInfo Culture
    {
      get { return (CultureInfo)GetValue(CultureProperty); }
      set { SetValue(CultureProperty, value); }
    }

    /// <summary>
    /// All callbacks below cast d without checking. They are registered only for C1NumericBox, so d
    /// is always one.
    /// </summary>
    private static void OnCulturePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1NumericBox numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      CultureInfo oldValue = (CultureInfo)e.OldValue;
      numericBox.OnCultureChanged(oldValue);
    }

    #endregion Culture


    #region Format

    /// <summary>
    /// Allows you to specify the format for value display.
    /// </summary>
    /// <example>
    /// Standard format strings for the C1NumericBox are described at the following page.
    /// 
    /// For example, to format control's value as currency with two decimal places, use "C2";
    /// for scientific format use "E2".
    ///  
    /// To allow the user to enter and edit currency values, set the Format property to "C2", 
    /// and then use the Culture property to specify the currency symbol you want to use.
    /// For example, to display the Euro symbol for the values in C1NumericBox, 
    /// set the format to "C2" and the Culture property to a French culture,
    /// for example "fr-FR" or "fr-BE" (France and Belgium).
    /// </example>
    public static readonly DependencyProperty FormatProperty
      = DependencyProperty.Register(
        "Format",
        typeof(string),
        typeof(C1NumericBox),
        new PropertyMetadata(
          "F0",
          OnFormatPropertyChanged));

    /// <summary>
    /// Gets or sets the format used to display the value.
    /// </summary>
    public string Format
    {
      get { return (string)GetValue(FormatProperty); }
      set { SetValue(FormatProperty, value); }
    }

    private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1NumericBox numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      string oldValue = (string)e.OldValue;
      numericBox.OnFormatChanged(oldValue);
    }

    /// <summary>
    /// UpdateFormat currently always succeeds. On failure the previous format would be restored
    /// before throwing.
    /// </summary>
    private void OnFormatChanged(string oldValue)
    {
      if (!UpdateFormat(Format))
      {
        string newFormat = Format;
        Format = oldValue;
        throw new ArgumentException(string.Format("Invalid format {0}", newFormat));
      }
    }
    #endregion Format


    #region Maximum
    /// <summary>
    /// Gets or sets the maximum value for <see cref="P:System.Windows.Controls.C1.NumericBox.Value"/>.
    /// The default value is <b>double.PositiveInfinity</b>.
    /// </summary>
    public double Maximum
    {
      get { return (double)GetValue(MaximumProperty); }
      set { SetValue(MaximumProperty, value); }
    }

    /// <summary>
    /// Maximum value for <see cref="P:System.Windows.Controls.C1.NumericBox.Value"/>.
    /// </summary>
    public static readonly DependencyProperty MaximumProperty
      = DependencyProperty.Register(
        "Maximum",
        typeof(double),
        typeof(C1NumericBox),
        new PropertyMetadata(
          double.PositiveInfinity, 
          OnMaximumPropertyChanged));

    private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1NumericBox numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      double oldValue = (double)e.OldValue;
      numericBox.OnMaximumChanged(oldValue);
    }

    #endregion Maximum


    #region Minimum
    /// <summary>
    /// Gets or sets the minimum value for <see cref="P:System.Windows.Controls.C1.NumericBox.Value"/>.
    /// The default value is <b>double.NegativeInfinity</b>.
    /// </summary>
    public double Minimum
    {
      get { return (double)GetValue(MinimumProperty); }
      set { SetValue(MinimumProperty, value); }
    }

    /// <summary>
    /// Minimum value for <see cref="P:System.Windows.Controls.C1.NumericBox.Value"/>.
    /// </summary>
    public static readonly DependencyProperty MinimumProperty
      = DependencyProperty.Register(
        "Minimum",
        typeof(double),
        typeof(C1NumericBox),
        new PropertyMetadata(
          double.NegativeInfinity,
          OnMinimumPropertyChanged));

    private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1NumericBox numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      double oldValue = (double)e.OldValue;
      numericBox.OnMinimumChanged(oldValue);
    }

    #endregion Minimum


    #region Increment
    /// <summary>
    /// Gets or sets the increment value for <see cref="P:System.Windows.Controls.C1.NumericBox.Value"/>.
    /// The default value is 1.
    /// </summary>
    public double Increment
    {
      get { return (double)GetValue(IncrementProperty); }
      set { SetValue(IncrementProperty, value); }
    }

    /// <summary>
    /// Difference between two values, i.g. Value(n+1) = Value(n) +- Increment
    /// </summary>
    public static readonly DependencyProperty IncrementProperty
      = DependencyProperty.Register(
        "Increment",
        typeof(double),
        typeof(C1NumericBox),
        new PropertyMetadata(1.0)
        );

    #endregion Increment


    #region Value
    ///<summary>
    /// Gets or sets the value assigned to the numeric box.
    ///</summary>
    public double Value
    {
      get { return (double)GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
    }

    /// <summary>
    /// Identifies the Value dependency property.
    /// </summary>
    public static readonly DependencyProperty ValueProperty
      = DependencyProperty.Register(
        "Value",
        typeof(double),
        typeof(C1NumericBox),
        new PropertyMetadata(
          0.0,
          OnValuePropertyChanged)
        );

    private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1NumericBox numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      double oldValue = (double)e.OldValue;
      numericBox.OnValueChanged(oldValue);
    }

    #endregion Value


    #region ShowButtons
    /// <summary>
    /// Gets or sets the buttons to display within the control.
    /// </summary>
    public bool ShowButtons
    {
      get { return (bool)GetValue(ShowButtonsProperty); }
      set { SetValue(ShowButtonsProperty, value); }
    }

    /// <summary>
    /// Identifies the ShowButtons dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowButtonsProperty
      = DependencyProperty.Register(
        "ShowButtons",
        typeof(bool),
        typeof(C1NumericBox),
        new PropertyMetadata(
            true, OnShowButtonsPropertyChanged)
        );

    private static void OnShowButtonsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      numericBox.ChangeVisualStateButtonsVisibility(true);
    }

    #endregion ShowButtons


    #region IsReadOnly
    /// <summary>
    /// Gets or sets a value indicating whether the numeric box is read-only. 
    /// This is a dependency property.
    /// </summary>
    public bool IsReadOnly
    {
      get { return (bool)GetValue(IsReadOnlyProperty); }
      set { SetValue(IsReadOnlyProperty, value); }
    }

    /// <summary>
    /// Read-only flag.
    /// </summary>
    /// <exclude/>
    public static readonly DependencyProperty IsReadOnlyProperty
      = DependencyProperty.Register(
        "IsReadOnly",
        typeof(bool),
        typeof(C1NumericBox),
        new PropertyMetadata(
          false,
          OnIsReadOnlyPropertyChanged)
        );

    private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1NumericBox numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      bool oldValue = (bool)e.OldValue;
      numericBox.OnIsReadOnlyChanged(oldValue);
    }

    #endregion IsReadOnly


    #region TextAlignment
    /// <summary>
    /// Gets or sets the TextAlignment value.
    /// The default is <b>Right</b>.
    /// </summary>
    public TextAlignment TextAlignment
    {
      get { return (TextAlignment)GetValue(TextAlignmentProperty); }
      set { SetValue(TextAlignmentProperty, value); }
    }

    /// <summary>
    /// TextAlignment value.
    /// </summary>
    public static readonly DependencyProperty TextAlignmentProperty
      = DependencyProperty.Register(
        "TextAlignment",
        typeof(TextAlignment),
        typeof(C1NumericBox),
        new PropertyMetadata(TextAlignment.Right)
        );

    #endregion TextAlignment


    #region Text
    /// <summary>
    /// Reads the inner text box directly. The setter writes only the TextProperty value and does
    /// not update the text box.
    /// </summary>
    internal string Text
    {
      get
      {
        return GetTextValue();
      }
      set { SetValue(TextProperty, value); }
    }

    /// <summary>
    /// Registered under TextElementName, so the property name is "Text", the same as the template
    /// part.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal static readonly DependencyProperty TextProperty
      = DependencyProperty.Register(
        TextElementName,
        typeof(string),
        typeof(C1NumericBox),
        null);

    #endregion Text


    #region SelectionStart
    /// <summary>
    /// Gets or sets the start index of the selection text. 
    /// The default value 0.
    /// </summary>
    public int SelectionStart
    {
      get { return (int)GetValue(SelectionStartProperty); }
      set { SetValue(SelectionStartProperty, value); }
    }

    /// <summary>
    /// Start index of the selection text.
    /// </summary>
    public static readonly DependencyProperty SelectionStartProperty
      = DependencyProperty.Register(
          "SelectionStart",
          typeof(int),
          typeof(C1NumericBox),
          new PropertyMetadata(0)
       );

    #endregion SelectionStart


    #region SelectionLength
    /// <summary>
    /// Gets or sets the length of the selection text.
    /// The default value 0.
    /// </summary>
    public int SelectionLength
    {
      get { return (int)GetValue(SelectionLengthProperty); }
      set { SetValue(SelectionLengthProperty, value); }
    }

    /// <summary>
    /// Length of the selection text.
    /// </summary>
    public static readonly DependencyProperty SelectionLengthProperty
      = DependencyProperty.Register(
            "SelectionLength",
            typeof(int),
            typeof(C1NumericBox),
            new PropertyMetadata(0)
      );

    #endregion SelectionLength


    #region AllowNull
    /// <summary>
    /// Gets or sets whether leaving text in the NumericBox empty will cause the <see cref="Value"/> property to be set double.NaN.
    /// The default is <c>false</c>.
    /// </summary>
    public bool AllowNull
    {
      get { return (bool)GetValue(AllowNullProperty); }
      set { SetValue(AllowNullProperty, value); }
    }

    /// <summary>
    /// Whether empty text creates NaN value.
    /// </summary>
    public static readonly DependencyProperty AllowNullProperty
      = DependencyProperty.Register(
            "AllowNull",
            typeof(bool),
            typeof(C1NumericBox),
            new PropertyMetadata(
              false)
            );

    #endregion AllowNull


    #region Delay
    /// <summary>
    /// Gets or sets the delay to wait before starting repetition. 
    /// The default value is 300.
    /// </summary>
    public int Delay
    {
      get { return (int)GetValue(DelayProperty); }
      set { SetValue(DelayProperty, value); }
    }

    /// <summary>
    /// Specifies the amount of time, in milliseconds, to wait before repeating begins.
    /// </summary>
    public static readonly DependencyProperty DelayProperty
      = DependencyProperty.Register(
        "Delay",
        typeof(int),
        typeof(C1NumericBox),
        new PropertyMetadata(300));

    #endregion Delay


    #region Interval
    /// <summary>
    /// Gets or sets the amount of time between repetitions.
    /// The default value is 50.
    /// </summary>
    public int Interval
    {
      get { return (int)GetValue(IntervalProperty); }
      set { SetValue(IntervalProperty, value); }
    }

    /// <summary>
    /// Specifies the amount of time, in milliseconds, between repetitions after they start.
    /// </summary>
    public static readonly DependencyProperty IntervalProperty
      = DependencyProperty.Register(
        "Interval",
        typeof(int),
        typeof(C1NumericBox),
        new PropertyMetadata(
            50,
            OnIntervalPropertyChanged));

    private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1NumericBox numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      int oldValue = (int)e.OldValue;
      numericBox.OnIntervalChanged(oldValue);
    }

    private void OnIntervalChanged(int oldValue)
    {

    }

    #endregion Interval


    #region Watermark
    /// <summary>
    /// Gets or sets the Watermark value.
    /// Text is displayed in the empty control.
    /// </summary>
    public object Watermark
    {
      get { return GetValue(WatermarkProperty); }
      set { SetValue(WatermarkProperty, value); }
    }

    /// <summary>
    /// Watermark.
    /// </summary>
    public static readonly DependencyProperty WatermarkProperty
      = DependencyProperty.Register(
        "Watermark",
        typeof(object),
        typeof(C1NumericBox),
        null);
    #endregion Watermark


    #region HandleUpDownKeys
    /// <summary>
    /// Gets or sets a value that enables or disables handling Up and Down keys as increment and decrement commands.
    /// The default value is <b>true</b>.
    /// See <see cref="Increment"/>.
    /// </summary>
    public bool HandleUpDownKeys
    {
      get { return (bool)GetValue(HandleUpDownKeysProperty); }
      set { SetValue(HandleUpDownKeysProperty, value); }
    }

    /// <summary>
    /// Enables or disables handling Up and Down keys as increment and decrement commands.
    /// </summary>
    public static readonly DependencyProperty HandleUpDownKeysProperty
      = DependencyProperty.Register(
        "HandleUpDownKeys",
        typeof(bool),
        typeof(C1NumericBox),
        new PropertyMetadata(true)
        );

    #endregion HandleUpDownKeys


    #region RangeValidationMode
    /// <summary>
    /// Gets or sets when value in numeric box should be validated against given range.
    /// </summary>
    public RangeValidationMode RangeValidationMode
    {
      get { return (RangeValidationMode)GetValue(RangeValidationModeProperty); }
      set { SetValue(RangeValidationModeProperty, value); }
    }

    /// <summary>
    /// Identifies the RangeValidationMode dependency property.
    /// </summary>
    public static readonly DependencyProperty RangeValidationModeProperty
      = DependencyProperty.Register(
        "RangeValidationMode",
        typeof(RangeValidationMode),
        typeof(C1NumericBox),
        new PropertyMetadata(C1.WPF.RangeValidationMode.OnLostFocus)
        );

    #endregion RangeValidationMode


    #region CornerRadius
    /// <summary>
    /// Gets or sets the radius for the corners of the button.
    /// </summary>
    public CornerRadius CornerRadius
    {
      get { return (CornerRadius)GetValue(CornerRadiusProperty); }
      set { SetValue(CornerRadiusProperty, value); }
    }

    /// <summary>
    /// CornerRadius
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty
      = DependencyProperty.Register(
        nameof(CornerRadius),
        typeof(CornerRadius),
        typeof(C1NumericBox),
        null);

    #endregion CornerRadius


    #region SelectOnFocus
    /// <summary>
    /// A <see cref="SelectOnFocusCondition"/> value that indicates under which conditions the control selects 
    /// its text when it gains focus.
    /// </summary>
    public SelectOnFocusCondition SelectOnFocus
    {
      get { return (SelectOnFocusCondition)GetValue(SelectOnFocusProperty); }
      set { SetValue(SelectOnFocusProperty, value); }
    }

    /// <summary>
    /// Identifies the SelectOnFocus dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectOnFocusProperty
      = DependencyProperty.Register(
        "SelectOnFocus",
        typeof(SelectOnFocusCondition),
        typeof(C1NumericBox),
        new PropertyMetadata(
            SelectOnFocusCondition.OnDefaultSelection)
        );

    #endregion SelectOnFocus


    #region FocusCuesVisibility
    /// <summary>
    /// Gets or sets a value that indicates whether focus cue is visible. 
    /// The default value is <b>Visibility.Visible</b>.
    /// </summary>
    public Visibility FocusCuesVisibility
    {
      get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
      set { SetValue(FocusCuesVisibilityProperty, value); }
    }

    /// <summary>
    /// Identifies the FocusCuesVisibility dependency property.
    /// </summary>
    public static readonly DependencyProperty FocusCuesVisibilityProperty
      = DependencyProperty.Register(
        "FocusCuesVisibility",
        typeof(Visibility),
        typeof(C1NumericBox),
        new PropertyMetadata(Visibility.Visible)
        );

    #endregion FocusCuesVisibility


    #region DisabledCuesVisibility
    /// <summary>
    /// Gets or sets a value that indicates whether disabled cue is visible. 
    /// The default value is <b>Visibility.Visible</b>.
    /// </summary>
    public Visibility DisabledCuesVisibility
    {
      get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
      set { SetValue(DisabledCuesVisibilityProperty, value); }
    }

    /// <summary>
    /// Identifies the DisabledCuesVisibility dependency property.
    /// </summary>
    public static readonly DependencyProperty DisabledCuesVisibilityProperty
      = DependencyProperty.Register(
        "DisabledCuesVisibility",
        typeof(Visibility),
        typeof(C1NumericBox),
        new PropertyMetadata(Visibility.Visible)
        );

    #endregion DisabledCuesVisibility


    #region IsMouseOver
    /// <exclude/>
    public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

    /// <summary>
    /// Handles changes to the <see cref="UIElement.IsMouseOver"/> property.
    /// </summary>
    private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);

      // Suppressed while _throwIsMouseOverChanged is false. The visual state is updated either
      // way.
      if (numericBox.IsMouseOverChanged != null && numericBox._throwIsMouseOverChanged)
      {
        // Raise event
        numericBox.IsMouseOverChanged(numericBox,
          new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
      }
      // Change state
      numericBox.ChangeVisualStateCommon(true);
    }

    #endregion IsMouseOver


    #region ForceMouseOver
    /// <summary>
    /// Flag.
    /// </summary>
    internal bool ForceMouseOver
    {
      get { return (bool)GetValue(ForceMouseOverProperty); }
      set { SetValue(ForceMouseOverProperty, value); }
    }

    /// <summary>
    /// Identifies the ForceMouseOver dependency property.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal static readonly DependencyProperty ForceMouseOverProperty
      = DependencyProperty.Register(
        "ForceMouseOver",
        typeof(bool),
        typeof(C1NumericBox),
        new PropertyMetadata(
          new PropertyChangedCallback(OnForceMouseOverPropertyChanged)
        ));

    private static void OnForceMouseOverPropertyChanged(DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      var numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      numericBox.ChangeVisualStateCommon(true);
    }

    #endregion ForceMouseOver


    #region IsFocused
    /// <summary>
    /// Flag.
    /// </summary>
    public bool IsFocused
    {
      get { return (bool)GetValue(IsFocusedProperty); }
      // Driven by the control's GotFocus/LostFocus. It changes the Focused/Unfocused state.
      internal set { SetValue(IsFocusedProperty, value); }
    }

    /// <summary>
    /// Identifies the IsFocused dependency property.
    /// </summary>
    public static readonly DependencyProperty IsFocusedProperty
      = DependencyProperty.Register(
            "IsFocused",
            typeof(bool),
            typeof(C1NumericBox),
            new PropertyMetadata(
              new PropertyChangedCallback(OnIsFocusedPropertyChanged)
            ));

    private static void OnIsFocusedPropertyChanged(DependencyObject d
      , DependencyPropertyChangedEventArgs e)
    {
      var numericBox = d as C1NumericBox;
      Debug.Assert(numericBox != null);
      numericBox.ChangeVisualStateFocus(true);
    }

    #endregion IsFocused


    #region ValidationDecoratorStyle
    /// <summary>
    /// Style for ValidationDecorator.
    /// </summary>
    public Style ValidationDecoratorStyle
    {
      get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
      set { SetValue(ValidationDecoratorStyleProperty, value); }
    }

    /// <summary>
    /// ValidationDecoratorStyle
    /// </summary>
    public static readonly DependencyProperty ValidationDecoratorStyleProperty
      = DependencyProperty.Register(
        nameof(ValidationDecoratorStyle),
        typeof(Style),
        typeof(C1NumericBox),
        null);

    #endregion ValidationDecoratorStyle

    #region MouseOverBrush
    /// <summary>
    /// The MouseOverBrush.
    /// </summary>
    public Brush MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="MouseOverBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty
      = DependencyProperty.Register(
        nameof(MouseOverBrush),
        typeof(Brush),
        typeof(C1NumericBox),
        null);
    #endregion MouseOverBrush


    #region SelectionBackground
    /// <summary>
    /// Gets or sets the selection background brush.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Brush SelectionBackground
    {
      get { return (Brush)GetValue(SelectionBackgroundProperty); }
      set { SetValue(SelectionBackgroundProperty, value); }
    }

    /// <summary>
    /// Identifies the SelectionBackground dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionBackgroundProperty
      = DependencyProperty.Register(
        nameof(SelectionBackground),
        typeof(Brush),
        typeof(C1NumericBox),
        null);

    #endregion SelectionBackground


    #region Foreground
    /// <summary>
    /// Gets or sets the selection foreground brush.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Brush SelectionForeground
    {
      get { return (Brush)GetValue(SelectionForegroundProperty); }
      set { SetValue(SelectionForegroundProperty, value); }
    }

    /// <summary>
    /// Identifies the SelectionForeground dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionForegroundProperty
      = DependencyProperty.Register(
        nameof(SelectionForeground),
        typeof(Brush),
        typeof(C1NumericBox),
        null);

    #endregion Foreground


    #region CaretBrush
    /// <summary>
    /// The CaretBrush.
    /// </summary>
    public Brush CaretBrush
    {
      get { return (Brush)GetValue(CaretBrushProperty); }
      set { SetValue(CaretBrushProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="CaretBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CaretBrushProperty
      = DependencyProperty.Register(
        nameof(CaretBrush),
        typeof(Brush),
        typeof(C1NumericBox),
        null);
    #endregion CaretBrush


    #region PressedBrush
    /// <summary>
    /// The PressedBrush.
    /// </summary>
    public Brush PressedBrush
    {
      get { return (Brush)GetValue(PressedBrushProperty); }
      set { SetValue(PressedBrushProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="PressedBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PressedBrushProperty
      = DependencyProperty.Register(
        nameof(PressedBrush),
        typeof(Brush),
        typeof(C1NumericBox),
        null);
    #endregion PressedBrush


    #region FocusBrush
    /// <summary>
    /// The FocusBrush.
    /// </summary>
    public Brush FocusBrush
    {
      get { return (Brush)GetValue(FocusBrushProperty); }
      set { SetValue(FocusBrushProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="FocusBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FocusBrushProperty
      = DependencyProperty.Register(
        nameof(FocusBrush),
        typeof(Brush),
        typeof(C1NumericBox),
        null);
    #endregion FocusBrush


    #region ButtonBackground
    /// <summary>
    /// The ButtonBackground.
    /// </summary>
    public Brush ButtonBackground
    {
      get { return (Brush)GetValue(ButtonBackgroundProperty); }
      set { SetValue(ButtonBackgroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ButtonBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonBackgroundProperty
      = DependencyProperty.Register(
        nameof(ButtonBackground),
        typeof(Brush),
        typeof(C1NumericBox),
        null);
    #endregion ButtonBackground


    #region ButtonForeground
    /// <summary>
    /// The ButtonForeground.
    /// </summary>
    public Brush ButtonForeground
    {
      get { return (Brush)GetValue(ButtonForegroundProperty); }
      set { SetValue(ButtonForegroundProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="ButtonForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonForegroundProperty
      = DependencyProperty.Register(
        nameof(ButtonForeground),
        typeof(Brush),
        typeof(C1NumericBox),
        null);
    #endregion ButtonForeground


    #region VisualStates
    /// <summary>
    /// Changes the visual state of the control based on the ShowButtons property.
    /// </summary>
    /// <param name="useTransitions">
    /// true to use transitions when updating the visual state, false to
    /// snap directly to the new visual state.
    /// </param>
    protected void ChangeVisualStateButtonsVisibility(bool useTransitions)
    {
      if (ShowButtons)
        VisualStateHelper.GoToState(this, "ShowButtons", useTransitions);
      else
        VisualStateHelper.GoToState(this, "HideButtons", useTransitions);
    }

    /// <summary>
    /// Changes the visual state of the control based on its current state.
    /// </summary>
    /// <param name="useTransitions">
    /// true to use transitions when updating the visual state, false to
    /// snap directly to the new visual state.
    /// </param>
    protected void ChangeVisualStateCommon(bool useTransitions)
    {
      // MouseOver takes precedence over Normal, Disabled is used when the control is not enabled
      if (IsEnabled)
      {
        // ForceMouseOver shows the MouseOver state while the pointer is elsewhere.
        if (IsMouseOver || ForceMouseOver)
          VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
        else
          VisualStateHelper.GoToState(this, "Normal", useTransitions);
      }
      else
        VisualStateHelper.GoToState(this, "Disabled", useTransitions);
    }

    /// <summary>
    /// Changes the visual state of the control based on the IsFocused property.
    /// </summary>
    /// <param name="useTransitions">
    /// true to use transitions when updating the visual state, false to
    /// snap directly to the new visual state.
    /// </param>
    protected void ChangeVisualStateFocus(bool useTransitions)
    {
      if (IsFocused)
        VisualStateHelper.GoToState(this, "Focused", useTransitions);
      else
        VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
    }
    #endregion VisualStates
  }
}
