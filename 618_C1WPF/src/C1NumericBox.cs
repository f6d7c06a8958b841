/*
 * Core value logic: range clamping, culture symbols, format analysis, and rendering Value into the
 * text element. SetValue and OnValueChanged, the Value change callback, decide whether a new value
 * is clamped, reverted or replaced by DefaultValue; they then re-render the text and raise
 * ValueChanged. UpdateFormat derives _format, _decimals and _valueScale from Format for the
 * parsing code. UpdateTextFromValue renders with _format while the text element is focused and
 * editable and with Format otherwise, suspending text translation meanwhile. Select and
 * UpdateSelection push SelectionStart and SelectionLength to the text element.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Diagnostics;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using C1.Util.Licensing;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using SmartAssembly.Attributes;

namespace C1.WPF
{
  public partial class C1NumericBox
  {
    #region Properties

    /// <summary>
    /// True only around the unchecked Value write in SetValue; it makes OnValueChanged skip NaN
    /// replacement and clamping.
    /// </summary>
    private bool AllowOutOfRangeValues { get; set; }

    /// <summary>
    /// The value in [Minimum, Maximum] closest to zero: 0 when the range spans zero, Maximum when
    /// the range is all negative (-10..-3 gives -3), Minimum when it is all positive (5..10 gives
    /// 5).
    /// </summary>
    private double DefaultValue
    {
      get
      {
        if(Minimum <= 0)
        {
          if(Maximum >= 0)
            return 0;
          return Maximum;
        }
        return Minimum;
      }
    }

    private bool NeedLeadingZeroOffset { get; set; }

    private int PreviousSelection { get; set; }

    #endregion Properties

    #region Events

    /// <summary>
    /// Occurs when the <see cref="Value"/> property changes.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

    /// <summary>
    /// Raises the <see cref="ValueChanged"/> event.
    /// </summary>
    protected virtual void OnValueChanged(PropertyChangedEventArgs<double> e)
    {
      if (ValueChanged != null)
        ValueChanged(this, e);
    }

    #endregion Events

    #region Methods

    [DoNotObfuscate]
    internal void SetValue(double value, bool checkRange)
    {
      // An out-of-range value is written normally so that OnValueChanged clamps or reverts it. If
      // Value ends up equal to its old value, OnValueChanged runs again so the rejected text is
      // re-rendered from Value. A value in range is stored as is.
      if(checkRange && !IsInRange(value))
      {
        double oldValue = Value;
        Value = value;
        if(Value == oldValue)
          OnValueChanged(oldValue);
      }
      else
      {
        AllowOutOfRangeValues = true;
        Value = value;
        AllowOutOfRangeValues = false;
      }
    }

    private void OnValueChanged(double oldValue)
    {
      // Unless AllowOutOfRangeValues is set, NaN becomes DefaultValue when AllowNull is off. In
      // Always mode an out-of-range value reverts to the old one, and the result is then clamped:
      // with 0..10 in another mode, 12 becomes 10.
      Debug.WriteLine("OnValueChanged: " + (_elementText != null ? _elementText.Text : "null") + ";" + Value.ToString());
      double newValue = Value;
      if(!AllowOutOfRangeValues)
      {
        if(double.IsNaN(newValue))
        {
          if(!AllowNull)
            newValue = DefaultValue;
        }
        else 
        {
          if(RangeValidationMode == RangeValidationMode.Always)
          {
            if(!IsInRange(newValue))
            {
              newValue = oldValue;
            }
          }
          if(newValue < Minimum)
            newValue = Minimum;
          if(newValue > Maximum)
            newValue = Maximum;
        }
      }
      // A corrected value is written back, which re-enters this callback with nothing left to fix;
      // that final pass renders the text and raises ValueChanged. The NaN test is needed because
      // NaN != NaN would always be true.
      if((!double.IsNaN(newValue) || !double.IsNaN(Value)) && (newValue != Value))
        SetValue(ValueProperty, newValue);
      else
      {
        UpdateTextFromValue();
        OnValueChanged(new PropertyChangedEventArgs<double>() { OldValue = oldValue, NewValue = Value });
      }
    }

    private void OnMaximumChanged(double oldValue)
    {
      // A Maximum below Minimum is raised to Minimum, which runs this handler again. Otherwise,
      // outside OnLostFocus mode, an out-of-range Value is set to Maximum.
      if(Maximum < Minimum)
        Maximum = Minimum;
      else if (RangeValidationMode != RangeValidationMode.OnLostFocus && !IsInRange(Value))
        Value = Maximum;
    }

    private void OnMinimumChanged(double oldValue)
    {
      // Mirror of OnMaximumChanged.
      if(Minimum > Maximum)
        Minimum = Maximum;
      else if (RangeValidationMode != RangeValidationMode.OnLostFocus && !IsInRange(Value))
        Value = Minimum;
    }

    private bool IsInRange(double value)
    {
      // Both bounds are inclusive. NaN fails both comparisons, so it counts as in range only with
      // AllowNull.
      return (AllowNull && double.IsNaN(value)) || (value >= Minimum && value <= Maximum);
    }

    private void OnCultureChanged(CultureInfo oldValue)
    {
      // A null culture is refused by restoring the old one. Otherwise the symbols are cached and
      // the format is re-derived, because C and P take their decimals from the culture.
      if (Culture == null)
      {
        Culture = oldValue;
      }
      else
      {
        NumberFormatInfo formatInfo = Culture.NumberFormat;
        _numberGroupSeparator = formatInfo.NumberGroupSeparator;
        _numberDecimalSeparator = formatInfo.NumberDecimalSeparator;
        _percentSymbol = formatInfo.PercentSymbol;
        _perMilleSymbol = formatInfo.PerMilleSymbol;
        _currencySymbol = formatInfo.CurrencySymbol;
        if (Format != null)
        {
          UpdateFormat(Format);
        }
      }
    }

    private void OnAfterApplyTemplate()
    {
      HandleIsReadOnlyProperty();
    }

    internal bool BeginEdit(TextCompositionEventArgs inputEventArgs)
    {
      keyChar = inputEventArgs.Text;
      // Removing the handler before adding it keeps repeated calls from stacking copies.
      GotFocus -= NumericColumn_GotFocus;
      GotFocus += NumericColumn_GotFocus;
      return true; // use the default value and immediately start editing.
    }

    private void NumericColumn_GotFocus(object sender, RoutedEventArgs e)
    {
      // The handler removes itself, so the stored text is applied at most once.
      GotFocus -= NumericColumn_GotFocus;
      // ignore to focus value from RepeatButton: focus that comes from a spin button drops the
      // pending text without applying it
      if(!(e.OriginalSource is RepeatButton))
      {
        _elementText.Text = keyChar; 
        
        // Check if it's not a decimal separator
        if(keyChar != _numberDecimalSeparator)
          Select(keyChar.Length, 0);
      }
    }

    private string GetTextValue()
    {
      return _elementText.Text;
    }

    /// <summary>
    /// Counts digits, '-' and the separator before the position: in "$1,234.5" position 6 gives 4.
    /// </summary>
    private int GetCursorPositionWithoutSymbols(string text, int position)
    {
      int count = 0;
      for (int i = 0; i < position; i++)
      {
        if (char.IsDigit(text[i]) || text[i] == '-' || text[i] == _numberDecimalSeparator[0])
          count++;
      }
      return count;
    }

    private int GetDecimalSeparatorPosition(out bool afterDecimalSeparator)
    {
      string text = _elementText.Text;
      // With no separator, IndexOf returns -1 and the count is 0.
      afterDecimalSeparator = text.IndexOf(_numberDecimalSeparator) + 1 == SelectionStart;
      return GetCursorPositionWithoutSymbols(text, text.IndexOf(_numberDecimalSeparator));
    }

    /// <summary>
    /// Places the caret before the counted character numbered position+1. With
    /// beforeThousandSeparator it stops at a group separator reached after position counted
    /// characters. A trailing percent symbol is ignored, and otherwise the caret goes to the end.
    /// </summary>
    private void SetCursorPosition(int position, bool beforeThousandSeparator)
    {
      int count = 0;
      string text = _elementText.Text;
      if (!string.IsNullOrEmpty(text))
        text = text.TrimEnd(_percentSymbol[0]);
      _elementText.SelectionLength = 0;
      for (int i = 0; i < text.Length; i++)
      {
        if (char.IsDigit(text[i]) || text[i] == '-' || text[i] == _numberDecimalSeparator[0])
        {
          count++;
          if (count > position)
          {
            _elementText.SelectionStart = i;
            return;
          }
        }
        if (count == position && beforeThousandSeparator && text[i] == _numberGroupSeparator[0])
        {
          _elementText.SelectionStart = i;
          return;
        }
      }
      _elementText.SelectionStart = text.Length;
    }

    private void UpdateTextFromValue()
    {
      Debug.WriteLine("UpdateTextFromValue:" + (_elementText != null ? _elementText.Text : "null") + "; " + Value.ToString());
      // Suspension makes ElementText_TextTranslation ignore this write.
      SuspendTextUpdate();
      try
      {
        if (_elementText != null)
        {
          bool isEditing = PlatformIndependent.C1GetLogicalFocusedElement(this) == _elementText && !IsReadOnly;
          bool retainDecimalSeparator = _retainDecimalSeparator && isEditing;
          string format = isEditing ? _format : Format;
          string text;
          if (double.IsNaN(Value))
            text = "";
          else if (_isHex || _isDecimal)
            text = ((long)Value).ToString(format, Culture.NumberFormat);
          else
            text = Value.ToString(format, Culture.NumberFormat);

          if (isEditing)
          {
            // While editing, exponential text is rewritten in plain digits. A leading "0" before
            // the separator is dropped unless separators are retained ("0.5" becomes ".5").
            // Leading zeros still being typed are kept, and the result becomes the last accepted
            // text.
            if (IsExponential(text))
              text = ProcessExponential();
            if (!retainDecimalSeparator && text.Length > 1 && char.IsDigit(text[0]) && char.GetNumericValue(text[0]) == 0 && text[1] == _numberDecimalSeparator[0])
              text = text.Substring(1);
            if (retainDecimalSeparator && (_elementText.Text.Contains(_numberDecimalSeparator) || _elementText.Text.Contains(".")) && !text.Contains(_numberDecimalSeparator))
              text += _numberDecimalSeparator;
            if (!Format.StartsWith("X") && !Format.StartsWith("D") && IsLeadingZero(text))
              text = _elementText.Text;
            _lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(text);
          }
          _elementText.Text = text;
          UpdateSelection();
        }
      }
      finally
      {
        ResumeTextUpdate();
      }
    }

    private bool IsLeadingZero(string newText)
    {
      // True when the old text, with currency, sign and parentheses removed, equals the new text
      // apart from extra leading zeros or group separators: old "007" against new "7" gives true.
      if (newText.StartsWith(_numberDecimalSeparator))
        return false;

      string oldText = RemoveSymbols(_elementText.Text);
      newText = RemoveSymbols(newText);
      if (oldText.StartsWith(_numberGroupSeparator) && oldText.IndexOf("0") != 1)
        return false;

      while (oldText.StartsWith("0") || oldText.StartsWith(_numberGroupSeparator))
      {
        oldText = oldText.Substring(1);
        if (oldText.Equals(newText))
          return true;
      }
      return false;
    }

    private string RemoveSymbols(string text)
    {
      // Strips any leading currency symbols, '-' and '(' and one trailing ')'.
      while (text.Length > 0 && (text.StartsWith(_currencySymbol, StringComparison.Ordinal) || text.StartsWith("-") || text.StartsWith("(")))
        text = text.Substring(1);
      if (text.EndsWith(")"))
        text = text.Substring(0, text.Length - 1);
      return text;
    }

    private string ProcessExponential()
    {
      // Fixed notation with 99 decimals, trailing zeros trimmed, then a trailing separator
      // removed: 1.5E3 gives "1500", and zero gives "0".
      string text = Value.ToString("F99", Culture.NumberFormat).TrimEnd('0');
      if (Value == 0)
        return "0";
      if (text[text.Length - 1].ToString() == _numberDecimalSeparator)
        return text.Replace(_numberDecimalSeparator, string.Empty);
      return text;
    }

    private bool IsExponential(string text)
    {
      // Text counts as exponential only when it contains an E and Format contains E or G,
      // case-insensitively.
      return text.ToUpperInvariant().Contains("E")
        && (Format.ToUpperInvariant().Contains("E") || Format.ToUpperInvariant().Contains("G"));
    }

    private void SaveSelectionForExponential()
    {
      string text = _isHex || _isDecimal
        ? ((long)Value).ToString(Format, Culture.NumberFormat)
        : Value.ToString(Format, Culture.NumberFormat);
      if (IsExponential(text))
      {
        // The caret is saved on leaving and restored on entering, one position earlier when the
        // text began with '0'.
        if (_elementText.Text != string.Empty)
          NeedLeadingZeroOffset = _elementText.Text[0] == '0';
        PreviousSelection = _elementText.SelectionStart;
      }
    }

    private void SetSelectionForExponential()
    {
      string text = _isHex || _isDecimal
        ? ((long)Value).ToString(Format, Culture.NumberFormat)
        : Value.ToString(Format, Culture.NumberFormat);
      if (IsExponential(text))
        SelectionStart = NeedLeadingZeroOffset ? PreviousSelection - 1 : PreviousSelection;
    }

    /// <summary>
    /// Writes text under suspension and records it as the last accepted text.
    /// </summary>
    private void UpdateText(string newText)
    {
      if (_elementText == null)
        return;
      SuspendTextUpdate();
      try
      {
        _elementText.Text = newText;
        _lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(newText);
      }
      finally
      {
        ResumeTextUpdate();
      }
    }

    private bool UpdateFormat(string format)
    {
      // Every call resets the flags, so a format switch never keeps stale hex or decimal state.
      _format = "0";
      _isHex = false;
      _isDecimal = false;
      int percentCount = 0;
      int perMilleCount = 0;
      int scaleCommaCount = 0;

      // Empty format: no decimal limit and an empty edit format.
      if (format.Length == 0)
      {
        _decimals = -1;
        _format = string.Empty;
      }
      else if (Regex.IsMatch(format, @"^(F|N|C|P|D|E|G|R|X)\d{0,2}$", RegexOptions.IgnoreCase))
      {
        // Standard specifier with up to two digits. C and P take their decimals from the culture,
        // E uses 6, G and R have no limit and an empty edit format, and the rest use
        // NumberDecimalDigits; explicit digits override.
        char specifier = char.ToUpper(format[0]);
        switch (specifier)
        {
          case 'C':
            _decimals = Culture.NumberFormat.CurrencyDecimalDigits;
            break;
          case 'P':
            _decimals = Culture.NumberFormat.PercentDecimalDigits;
            percentCount = 1;
            break;
          case 'E':
            _decimals = 6;
            break;
          case 'G':
          case 'R':
            _decimals = -1;
            format = string.Empty;
            break;
          default:
            _decimals = Culture.NumberFormat.NumberDecimalDigits;
            break;
        }
        if (format.Length > 1 && char.IsDigit(format[1]))
        {
          int decimals;
          if (int.TryParse(format.Substring(1), out decimals))
            _decimals = decimals;
        }
        // "E2" becomes "#.00E0", "E0" becomes "0E0"; the letter keeps its case.
        if (specifier == 'E')
          format = (_decimals > 0 ? "#." + new string('0', _decimals) : "0") + format[0] + "0";
        _isHex = specifier == 'X';
        _isDecimal = specifier == 'D';
        _format = format;
      }
      else
      {
        // A custom format is scanned up to the first ';'. Commas between digit placeholders mean
        // grouping, and commas before the point or the end mean scaling. The scan counts %, ‰ and
        // decimal placeholders and copies the exponent section; the pattern is then rebuilt in
        // simpler form.
        _decimals = 0;
        bool useGrouping = false;
        string exponentFormat = null;
        bool escaped = false;
        bool decimalPointFound = false;
        bool exponentFound = false;
        bool digitFound = false;
        int commaCount = 0;
        int pos = 0;
        while (pos < format.Length)
        {
          int step = 1;
          if (escaped)
          {
            escaped = false;
          }
          else
          {
            char ch = format[pos];
            if (ch == ';')
              break;
            switch (ch)
            {
              case '\\':
                escaped = true;
                break;
              case '#':
              case '0':
                if (!exponentFound)
                {
                  if (decimalPointFound)
                    _decimals++;
                  else if (digitFound)
                  {
                    if (commaCount > 0)
                    {
                      useGrouping = true;
                      commaCount = 0;
                    }
                  }
                  else
                    digitFound = true;
                }
                break;
              case '.':
                if (!decimalPointFound && !exponentFound)
                {
                  scaleCommaCount = commaCount;
                  decimalPointFound = true;
                }
                break;
              case ',':
                commaCount++;
                break;
              case '%':
                percentCount++;
                break;
              case '‰':
                perMilleCount++;
                break;
              case 'E':
              case 'e':
                if (!exponentFound)
                {
                  Match match = ExpFormatRegex.Match(format.Substring(pos));
                  if (match.Success)
                  {
                    if (!decimalPointFound)
                      scaleCommaCount = commaCount;
                    exponentFormat = match.Value;
                    step = exponentFormat.Length;
                    exponentFound = true;
                  }
                }
                break;
            }
          }
          pos += step;
        }

        // Without a point or exponent, trailing commas scale: "#,," divides by 10^6.
        if (!decimalPointFound && !exponentFound)
          scaleCommaCount = commaCount;
        bool noDecimals = _decimals == 0;
        useGrouping = useGrouping && exponentFormat == null;
        // For example "#,##0.00%" becomes "#,#.00" plus the culture's percent symbol, with a scale
        // of 100.
        StringBuilder sb = new StringBuilder(noDecimals && !useGrouping ? "0" : "#");
        if (useGrouping)
          sb.Append(noDecimals ? ",0" : ",#");
        if (scaleCommaCount > 0)
          sb.Append(',', scaleCommaCount);
        if (!noDecimals)
        {
          sb.Append('.');
          sb.Append('0', _decimals);
        }
        if (exponentFormat != null)
          sb.Append(exponentFormat);
        if (percentCount > 0)
          sb.Insert(sb.Length, _percentSymbol, percentCount);
        if (perMilleCount > 0)
          sb.Insert(sb.Length, _perMilleSymbol, perMilleCount);
        _format = sb.ToString();
      }

      // Scale exponent: "0.0%" gives 2, so a typed 5 becomes Value 0.05.
      int scaleExponent = percentCount * 2 + (perMilleCount - scaleCommaCount) * 3;
      _valueScale = scaleExponent == 0 ? 1 : Math.Pow(10, scaleExponent);
      UpdateTextFromValue();
      return true;
    }

    internal void SelectDefaultText()
    {
      // Selects the whole text.
      SelectionStart = 0;
      SelectionLength = _elementText.Text.Length;
      UpdateSelection();
    }

    /// <summary>
    /// Selects a range of text in the control.
    /// </summary>
    /// <param name="start">The start index of the selection.</param>
    /// <param name="length">The length of the selection.</param>
    public void Select(int start, int length)
    {
      SelectionStart = start;
      SelectionLength = length;
      UpdateSelection();
    }

    private void UpdateSelection()
    {
      // Only pushes a selection that differs and has a non-negative start. Outside browser hosting
      // it waits until the text element has a presentation source; the requested values stay in
      // SelectionStart and SelectionLength meanwhile.
      if (_elementText != null
        && (_elementText.SelectionStart != SelectionStart || _elementText.SelectionLength != SelectionLength)
        && SelectionStart >= 0)
      {
        if (!BrowserInteropHelper.IsBrowserHosted)
        {
          PresentationSource source = PresentationSource.FromVisual(_elementText);
          if (source == null || source.RootVisual == null)
            return;
        }
        _elementText.Select(SelectionStart, SelectionLength);
      }
    }
    #endregion Methods
  }
}
