/*
 * Declares the control's template parts and visual states, its per-instance parsing state, and its
 * construction. The constructor wires visual-state refreshes to Loaded and IsEnabledChanged and
 * tracks focus. SetCustomDefaultValues then parses the initial Format, loads the culture symbols
 * and links language changes to Culture. The Initialize*Part methods run from OnApplyTemplate once
 * the named parts are found, and attach the handlers defined in C1NumericBox.Events.cs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using C1.Util.Licensing;

namespace C1.WPF
{
  /// <summary>
  /// C1NumericBox is a control for inputing, viewing and formatting numeric data.
  /// </summary>
  [TemplatePart(Name = TextElementName, Type = typeof(C1TextBoxBase))]
  [TemplatePart(Name = IncreaseElementName, Type = typeof(RepeatButton))]
  [TemplatePart(Name = DecreaseElementName, Type = typeof(RepeatButton))]
  [TemplateVisualState(GroupName = "ButtonsVisibilityStates", Name = "ShowButtons")]
  [TemplateVisualState(GroupName = "ButtonsVisibilityStates", Name = "HideButtons")]
  [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
  [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
  [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
  [TemplateVisualState(GroupName = "FocusStates", Name = "Focused")]
  [TemplateVisualState(GroupName = "FocusStates", Name = "Unfocused")]
  [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "Valid")]
  [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "InvalidUnfocused")]
  [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "InvalidFocused")]
  [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
  [LicenseProvider]
  public partial class C1NumericBox : Control
  {
    #region Constants

    /// <summary>
    /// Matches an exponent section at the start of its input: 'e' or 'E', an optional sign, then
    /// one or more '0'. UpdateFormat copies that section into the edit format.
    /// </summary>
    private static readonly Regex ExpFormatRegex = new Regex(@"^(e|E)(\+|\-)?0+");

    #endregion Constants

    #region Fields

    /// <summary>
    /// Filled by OnCultureChanged; parsing and caret code compare characters against these symbols.
    /// </summary>
    private string _numberGroupSeparator;
    private string _numberDecimalSeparator;
    private string _percentSymbol;
    private string _perMilleSymbol;
    private string _currencySymbol;
    /// <summary>
    /// Maximum number of decimals kept while editing; -1 means no limit.
    /// </summary>
    private int _decimals;
    private LanguageChangeNotifier _langNotifier;

    /// <summary>
    /// Edit format derived from Format by UpdateFormat; it is used only while the text element is
    /// focused and editable.
    /// </summary>
    private string _format = string.Empty;
    /// <summary>
    /// Ratio between the typed number and Value, 10^(2·percent + 3·(per mille − scaling commas)):
    /// "P" gives 100 and "#,," gives 0.000001.
    /// </summary>
    private double _valueScale = 1;
    private int _textUpdateCounter;

    /// <summary>
    /// Set for the X and D standard formats; such text is parsed as, and rendered from, a long.
    /// </summary>
    private bool _isHex = false;
    private bool _isDecimal = false;
    // Save the original value of IsTabStop
    private bool _isTabStopInternal = false;

    // Symbols value to string. Incorrect input should not change the old value.
    private IList<string> _lastCorrectSymbols = new List<string>();

    private bool _retainDecimalSeparator = false;

    // Save the key on KeyDown to handle Tab, Delete and Back keys on TextTranslation event
    private Key _lastInputKey = Key.None;

    /// <summary>
    /// Text that started editing through BeginEdit; written into the text element on the next
    /// focus.
    /// </summary>
    private string keyChar = string.Empty;

    private bool _textTranslationNoMatterFocus = false;
    private bool _throwIsMouseOverChanged = true;

    #endregion Fields

    #region Initialization

    static C1NumericBox()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(C1NumericBox), new FrameworkPropertyMetadata(typeof(C1NumericBox)));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1NumericBox"/> class.
    /// </summary>
    public C1NumericBox()
    {
      // States snap without transitions when the control first appears.
      Loaded += delegate
      {
        ChangeVisualStateButtonsVisibility(false);
        ChangeVisualStateCommon(false);
        ChangeVisualStateFocus(false);
      };
      IsEnabledChanged += delegate
      {
        ChangeVisualStateCommon(true);
      };
      GotFocus += C1Control_GotFocus;
      LostFocus += C1Control_LostFocus;
      SetCustomDefaultValues();
    }

    private void SetCustomDefaultValues()
    {
      C1.Util.Licensing.LicenseHelper.License(typeof(C1NumericBox), this);
      // The default error template is not used; validation is shown through visual states
      Validation.SetErrorTemplate(this, null);
      // OnCultureChanged loads the culture symbols and runs UpdateFormat again with them.
      UpdateFormat(this.Format);
      OnCultureChanged(this.Culture);
      // Any culture the notifier reports is written to Culture, whose change handler refreshes the
      // symbols and the format.
      _langNotifier = new LanguageChangeNotifier(this, c =>
      {
        this.Culture = c;
      });
      Loaded += delegate
      {
        ChangeValidationErrorState(this);
      };
    }

    private void InitializeTextPart()
    {
      // Right-to-left cultures would otherwise reverse the digit order.
      _elementText.FlowDirection = FlowDirection.LeftToRight;

      GotFocus += C1NumericBox_GotFocus;
      LostFocus += C1NumericBox_LostFocus;

      MouseEnter += C1NumericBox_MouseEnter;
      MouseLeave += C1NumericBox_MouseLeave;

      _elementText.PreviewMouseLeftButtonDown += _elementText_PreviewMouseLeftButtonDown;
      _elementText.GotFocus += ElementText_GotFocus;
      _elementText.LostFocus += ElementText_LostFocus;
      _elementText.TextTranslation += ElementText_TextTranslation;
      // Selecting on focus is done by ElementText_GotFocus instead.
      _elementText.SelectOnFocus = SelectOnFocusCondition.Never;
      _elementText.PreviewKeyDown += ElementText_KeyDown;
      AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));
      Extensions.BindInputMethodProperties(_elementText, this);
      UpdateTextFromValue();
      UpdateSelection();
      // Hooked last, after the initial text and selection have been applied.
      _elementText.SelectionChanged += ElementText_SelectionChanged;
    }

    private void InitializeDecreasePart()
    {
      _elementDecrease.Click += ElementDecrease_Click;
    }

    private void InitializeIncreasePart()
    {
      _elementIncrease.Click += ElementIncrease_Click;
    }

    #endregion Initialization
  }
}
