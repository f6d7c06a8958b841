/*
 * Handles keyboard, focus and text-change events of the inner text element and turns what the user
 * types into a numeric Value. ElementText_KeyDown records the last key and turns Up, Down, PageUp
 * and PageDown into steps. Each text change then reaches ElementText_TextTranslation, which
 * compares the new text with _lastCorrectSymbols and parses it with TryParseValue
 * (PrepareForParsing, CutDecimals, then division by _valueScale). It either commits a new Value or
 * restores the last accepted text. Focus handlers switch the edit and display formats and apply
 * deferred range checks. While the control writes the text itself, the counter behind
 * SuspendTextUpdate makes translation ignore that write.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Globalization;

namespace C1.WPF
{
  public partial class C1NumericBox
  {
    #region Events

#pragma warning disable RCS1213 // Remove unused member declaration.
    /// <summary>
    /// Keeps the IsFocused dependency property in step with the control's own focus; its change
    /// callback drives the Focused/Unfocused visual state.
    /// </summary>
    private void C1Control_LostFocus(object sender, RoutedEventArgs e)
    {
      IsFocused = false;
    }

    private void C1Control_GotFocus(object sender, RoutedEventArgs e)
    {
      IsFocused = true;
    }

    #endregion Events


    #region Methods

    private void C1NumericBox_MouseEnter(object sender, MouseEventArgs e)
    {

    }

    private void C1NumericBox_MouseLeave(object sender, MouseEventArgs e)
    {

    }

    /// <summary>
    /// When the text part is not focused yet, the click is swallowed and focus goes to the control.
    /// C1NumericBox_GotFocus then passes focus on to the text element, so the first click focuses
    /// the control instead of placing the caret.
    /// </summary>
    private void _elementText_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (!_elementText.IsFocused)
      {
        Focus();
        e.Handled = true;
      }
    }

    private void C1NumericBox_GotFocus(object sender, RoutedEventArgs e)
    {
      // IsTabStop is saved before Shift+Tab handling can clear it, so that ElementText_LostFocus
      // can restore it. Focus is forwarded to the text element only when editing is allowed.
      _isTabStopInternal = IsTabStop;
      if (_elementText != null && !IsReadOnly)
      {
        _elementText.Focus();
      }
      ChangeValidationErrorState(this);
    }

    private void C1NumericBox_LostFocus(object sender, RoutedEventArgs e)
    {
      ChangeValidationErrorState(this);
    }

    private void OnErrorEvent(object sender, RoutedEventArgs e)
    {
      ChangeValidationErrorState(sender as C1NumericBox);
    }

    /// <summary>
    /// Picks the validation visual state from the attached Validation errors. When there are
    /// errors, the focused or unfocused variant follows this instance's IsFocused.
    /// </summary>
    private void ChangeValidationErrorState(C1NumericBox numericBox)
    {
      var providerValidationError = Validation.GetErrors(numericBox);
      // If NumericBox has any error, it's invalid
      if (providerValidationError.Count > 0)
      {
        if (IsFocused)
          VisualStateHelper.GoToState(numericBox, "NumericInvalidFocused", false);
        else
          VisualStateHelper.GoToState(numericBox, "NumericInvalidUnfocused", false);
      }
      else
      {
        VisualStateHelper.GoToState(numericBox, "Valid", false);
      }
    }

    private void ElementText_KeyDown(object sender, KeyEventArgs e)
    {
      // In read-only mode every key-down is marked handled and nothing else runs.
      if (IsReadOnly)
      {
        e.Handled = true;
        return;
      }

      // Clearing IsTabStop lets Shift+Tab move focus backwards out of the text element instead of
      // onto the control itself; the saved value is put back when the text element loses focus.
      if(KeyboardUtil.Shift && e.Key == Key.Tab)
      {
        // For the TextBox to move focus from element
        _isTabStopInternal = IsTabStop;
        IsTabStop = false;
      }

      // Stored for ElementText_TextTranslation, which runs afterwards and must know whether Delete
      // or Back caused the change.
      _lastInputKey = e.Key;
      e.Handled = ProcessInputKey(e.Key);
    }

    /// <summary>
    /// Returns true (handled) for the four step keys whenever HandleUpDownKeys is on, even with
    /// Increment 0, so the text element never gets them. Up and Down step by Increment; PageUp and
    /// PageDown step by ten times Increment.
    /// </summary>
    private bool ProcessInputKey(Key key)
    {
      if (key != Key.Up && key != Key.Down && key != Key.PageUp && key != Key.PageDown)
        return false;

      if (!HandleUpDownKeys)
        return false;

      if (Increment != 0)
      {
        double delta = 0;
        switch (key)
        {
          case Key.Up:
            delta = Increment;
            break;
          case Key.PageUp:
            delta = Increment * 10;
            break;
          case Key.Down:
            delta = -Increment;
            break;
          case Key.PageDown:
            delta = -Increment * 10;
            break;
        }
        if (delta != 0)
        {
          // The step is in displayed units, so it is divided by the scale. With format "P0",
          // _valueScale is 100: Increment 1 adds 0.01 to Value, which shows as one percent more. A
          // NaN value jumps to DefaultValue instead, and the checked SetValue clamps the result to
          // the range.
          delta /= _valueScale;
          if (double.IsNaN(Value))
            SetValue(DefaultValue, true);
          else
            SetValue(Value + delta, true);
          SelectDefaultText();
        }
      }
      return true;
    }

    private void ElementText_TextTranslation(object sender, EventArgs e)
    {
      Debug.WriteLine("ElementText_TextTranslation: " + _elementText.Text);
      // The key is read and cleared first so that it applies only to this change.
      Key lastInputKey = _lastInputKey;
      _lastInputKey = Key.None;
      // Suspended means the control itself is writing the text; outside focus the change is
      // ignored unless _textTranslationNoMatterFocus is set.
      if (IsTextUpdateSuspended)
        return;

      if (!_textTranslationNoMatterFocus && PlatformIndependent.C1GetLogicalFocusedElement(this) != _elementText)
        return;

      double val;
      string translatedText = _elementText.Text;
      // Partial negative entries such as "-", "-0" or "-0." followed by zeros cannot be parsed
      // yet, so they are kept as the last accepted text. For the three shortest forms the caret
      // moves to the end.
      if (Regex.IsMatch(translatedText, "^-0*(\\.|\\" + _numberDecimalSeparator + ")?0*$"))
      {
        if (translatedText == "-" || translatedText == "-0" || translatedText == "-" + _numberDecimalSeparator)
          Select(translatedText.Length, 0);
        _lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(translatedText);
      }
      else
      {
        // A doubled separator in a negative zero, for example "-0,," with ',' as separator,
        // collapses to one separator, and the caret goes after it.
        if (Regex.IsMatch(translatedText, "^-0*(\\" + _numberDecimalSeparator + "\\" + _numberDecimalSeparator + ")?0*$"))
        {
          _elementText.Text = translatedText.Replace(_numberDecimalSeparator + _numberDecimalSeparator, _numberDecimalSeparator);
          int selStart = _elementText.Text.IndexOf(_numberDecimalSeparator) + 1;
          Select(selStart, 0);
        }
        else
        {
          string lastCorrectText = CompositeTextUtils.ConvertSymbolListToString(_lastCorrectSymbols);
          // Retain mode (empty edit format, or an exponential one) lets the typed text keep its
          // own shape, such as a trailing separator. Otherwise the text is always re-rendered from
          // Value.
          bool retainDecimalSeparator = _format == "" || IsExponential(_format);
          IList<string> translatedSymbols = CompositeTextUtils.ConvertToSymbolList(translatedText);
          // Describes the edit as an offset plus added and removed lengths between the last
          // accepted symbols and the new ones.
          var textChange = CompositeTextUtils.GetTextChange(_lastCorrectSymbols, translatedSymbols, _elementText.SelectionStart);

          // Reset in the finally block, so only text rendered during this translation can keep a
          // separator.
          _retainDecimalSeparator = retainDecimalSeparator; // this field is used in UpdateTextFromValue
          // In OnLostFocus mode the value is committed unchecked while typing, so SetValue does no
          // clamping; ElementText_LostFocus applies the range later.
          bool updateValidate = RangeValidationMode != RangeValidationMode.OnLostFocus;

          try
          {
            string[] symbols = null;

            // If the decimal separator was deleted, restore the text from the value
            // B104386
            if (!retainDecimalSeparator && textChange.AddedLength == 0 && textChange.RemovedLength == 1 && _lastCorrectSymbols[textChange.Offset] == _numberDecimalSeparator && (lastInputKey == Key.Delete || lastInputKey == Key.Back))
            {
              // Deleting the separator in a fixed-decimals format is refused. The text is rebuilt
              // from Value, and the caret lands before the separator for Back or after it for
              // Delete, so the key only moves across it.
              UpdateTextFromValue();
              Select(Text.IndexOf(_numberDecimalSeparator) + (lastInputKey == Key.Back ? 0 : 1), 0);
              return;
            }

            // The whole text has become the separator, for example all text selected and the
            // separator typed. The value becomes 0; if it is already 0, SetValue would not change
            // anything, so the text is rebuilt directly.
            if (IsDecimalSeparatorTyped(translatedText, lastInputKey))
            {
              // automatichally zero cleared. Force to update with zero.
              if (Value == 0)
                UpdateTextFromValue();
              else
                SetValue(0, updateValidate);

              // The caret goes after the separator. Without one it goes before an exponent mark,
              // or else to the end.
              int pos = _elementText.Text.IndexOf(_numberDecimalSeparator);
              if (pos >= 0)
                pos++;
              else
              {
                // example 128e2f4. We are deleting separator. no need move cursor
                pos = _elementText.Text.IndexOfAny(new char[] { 'E', 'e' });
                if (pos < 0)
                  pos = _elementText.Text.Length;
              }

              Select(pos, 0);
              return;
            }

            // A single typed separator or exponent mark ('e', 'E' or the E key, hex excluded) is
            // not inserted. The text is rebuilt from Value, and the caret jumps past the existing
            // separator or E, so typing "." in "12.50" moves into the decimals. Without retain
            // mode, handling ends there.
            if (textChange.AddedLength == 1)
            {
              string addedSymbol = translatedSymbols[textChange.Offset];
              if (IsDecimalSeparatorTyped(addedSymbol, lastInputKey))
                symbols = new string[] { _numberDecimalSeparator };
              else if (!_isHex && (addedSymbol.ToLower() == "e" || lastInputKey == Key.E))
                symbols = new string[] { "E", "e" };

              if (symbols != null)
              {
                // switch to another language could break this logic (T103349)
                if (retainDecimalSeparator && symbols[0] == _numberDecimalSeparator && !_lastCorrectSymbols.Contains(symbols[0]))
                {
                  if (addedSymbol == ".") // old language separator
                    translatedText = translatedText.Replace(".", _numberDecimalSeparator);
                }
                UpdateTextFromValue();
                foreach (string symbol in symbols)
                {
                  int symbolPos = _lastCorrectSymbols.IndexOf(symbol);
                  if (symbolPos >= 0)
                  {
                    Select(symbolPos + 1, 0);
                    break;
                  }
                }

                if (retainDecimalSeparator)
                {
                  if (translatedText == _numberDecimalSeparator)
                    translatedText = lastCorrectText + _numberDecimalSeparator;
                }
                else
                  return;
              }
            }

            // TryParseValue would parse leading e
            if ((!retainDecimalSeparator || translatedText.IndexOfAny(new char[] { 'e', 'E' }) < 0) && TryParseValue(translatedText, out val))
            {
              // Empty text parses as NaN, which becomes DefaultValue unless AllowNull is set.
              if (double.IsNaN(val) && !AllowNull)
                val = DefaultValue;
              // A value that was clamped or reverted has already been re-rendered, so the caret is
              // only placed when the value went through unchanged. GetTranslatedCursorPosition
              // keeps the caret next to the same digit after reformatting: "1234" with the caret
              // at the end becomes "1,234" with the caret still at the end.
              if (!val.Equals(Value))
              {
                string beforeTextValueChanged = translatedText;
                int beforeTextValueChangedSelectionStart = _elementText.SelectionStart;
                SetValue(val, updateValidate);
                // In case of "123,.." : after assignment NumericBox.Text would be "123.00",
                // but needed "123.,.."
                if (!updateValidate || IsInRange(val))
                {
                  int pos;
                  if (retainDecimalSeparator && symbols != null && symbols[0] == _numberDecimalSeparator)
                    pos = _elementText.Text.IndexOf(_numberDecimalSeparator) + 1;
                  else
                    pos = GetTranslatedCursorPosition(beforeTextValueChanged, _elementText.Text, beforeTextValueChangedSelectionStart);
                  Select(pos, 0);
                }
              }
              else
              {
                // The value is unchanged. In retain mode the typed text stays, with leading zeros
                // collapsed. Otherwise the text is re-rendered and the caret restored, unless the
                // added symbol was a group separator.
                if (retainDecimalSeparator)
                {
                  UpdateText(NormalizeEmptyFormatText(translatedText));
                  if (translatedText.Length == 1)
                    Select(1, 0);
                }
                else
                {
                  int save_SelectionStart = _elementText.SelectionStart;
                  UpdateTextFromValue();
                  if (!(textChange.AddedLength == 1 && textChange.Offset < translatedSymbols.Count && translatedSymbols[textChange.Offset] == _numberGroupSeparator))
                    Select(save_SelectionStart, 0);
                }
              }
            }
            else
            {
              // Text that cannot be parsed is discarded: retain mode puts back the last accepted
              // text and selection, other modes re-render from Value.
              if (retainDecimalSeparator)
              {
                UpdateText(lastCorrectText);
                UpdateSelection();
              }
              else
              {
                UpdateTextFromValue();
              }
            }
          }
          finally
          {
            _retainDecimalSeparator = false;
          }
          ChangeValidationErrorState(this);
        }
      }
    }

    internal void ElementIncrease_Click(object sender, RoutedEventArgs e)
    {
      // Focusing the control first passes focus to the text element through C1NumericBox_GotFocus.
      // The step is divided by _valueScale, as for the keys, and a NaN value becomes DefaultValue.
      Focus();
      if (double.IsNaN(Value))
        SetValue(DefaultValue, true);
      else
        SetValue(Value + Increment / _valueScale, true);
      SelectDefaultText();
    }

    internal void ElementDecrease_Click(object sender, RoutedEventArgs e)
    {
      // Mirror of ElementIncrease_Click with the step subtracted.
      Focus();
      if (double.IsNaN(Value))
        SetValue(DefaultValue, true);
      else
        SetValue(Value - Increment / _valueScale, true);
      SelectDefaultText();
    }

    private void ElementText_SelectionChanged(object sender, RoutedEventArgs e)
    {
      // Mirroring the text element's selection here lets UpdateSelection see equal values and skip
      // a redundant Select.
      SelectionStart = _elementText.SelectionStart;
      SelectionLength = _elementText.SelectionLength;
    }

    private void ElementText_GotFocus(object sender, RoutedEventArgs e)
    {
      Debug.WriteLine("ElementText_GotFocus: " + _elementText.Text);
      // The saved exponential caret is restored first, then UpdateTextFromValue switches the text
      // to the edit format. OnDefaultSelection selects all only when no selection was set (start
      // and length both 0).
      SetSelectionForExponential();
      UpdateTextFromValue();
      if (SelectOnFocus == SelectOnFocusCondition.Always || (SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection && SelectionStart == 0 && SelectionLength == 0))
      {
        SelectDefaultText();
      }
    }

    private void ElementText_LostFocus(object sender, RoutedEventArgs e)
    {
      Debug.WriteLine("ElementText_LostFocus: " + _elementText.Text);
      // The checked SetValue applies the range check deferred during typing. Re-rendering then
      // uses the display Format, because the text element is no longer focused.
      SaveSelectionForExponential();
      SetValue(Value, true);
      UpdateTextFromValue();

      // IsTabStop set to false from Increase and Decrease buttons clicks.
      // While textBox is in focus this property is changed.
      IsTabStop = _isTabStopInternal;
    }

    private void OnIsReadOnlyChanged(bool oldValue)
    {
      HandleIsReadOnlyProperty();
    }

    /// <summary>
    /// Each part may be missing from the template, so each one is checked for null; the buttons are
    /// disabled and the text is made read-only together.
    /// </summary>
    private void HandleIsReadOnlyProperty()
    {
      if (_elementDecrease != null)
      {
        _elementDecrease.IsEnabled = !IsReadOnly;
      }
      if (_elementIncrease != null)
      {
        _elementIncrease.IsEnabled = !IsReadOnly;
      }
      if (_elementText != null)
        _elementText.IsReadOnly = IsReadOnly;
    }

    /// <summary>
    /// Calls nest: each Suspend raises the counter and each Resume lowers it, never below zero.
    /// IsTextUpdateSuspended stays true while any call is still open.
    /// </summary>
    private void SuspendTextUpdate()
    {
      _textUpdateCounter++;
      Debug.WriteLine(string.Format("Suspended {0}", _textUpdateCounter));
    }

    private void ResumeTextUpdate()
    {
      ResumeTextUpdateImpl();
    }

    private void ResumeTextUpdateImpl()
    {
      Debug.WriteLine("Resume impl " + _textUpdateCounter);
      if (_textUpdateCounter > 0)
        _textUpdateCounter--;
    }

    private bool IsTextUpdateSuspended
    {
      get { return _textUpdateCounter > 0; }
    }

    /// <summary>
    /// After preparation, empty text succeeds as NaN and a lone separator as 0. X and D formats
    /// parse as long integers. Any other text is parsed as a double and then cut to _decimals
    /// without rounding: with F2, "1.239" gives 1.23. The result is divided by _valueScale, so "50"
    /// under P0 gives 0.5.
    /// </summary>
    private bool TryParseValue(string value, out double result)
    {
      result = 0;
      value = PrepareForParsing(value);

      bool converted;
      if (string.IsNullOrEmpty(value))
      {
        converted = true;
        result = double.NaN;
      }
      else if (_isHex)
      {
        long longResult;
        converted = long.TryParse(value, System.Globalization.NumberStyles.HexNumber, Culture.NumberFormat, out longResult);
        if (converted)
          result = longResult;
      }
      else if (_isDecimal)
      {
        long longResult;
        converted = long.TryParse(value, System.Globalization.NumberStyles.Integer, Culture.NumberFormat, out longResult);
        if (converted)
          result = longResult;
      }
      else if (value == _numberDecimalSeparator)
      {
        converted = true;
        result = 0;
      }
      else
      {
        converted = double.TryParse(value, System.Globalization.NumberStyles.Any, Culture.NumberFormat, out result);
        if (converted)
        {
          // check whether the numeric box has value with unnecessary amount of decimals (T101769)
          string cuttedDecimalsValue = CutDecimals(value);
          if (value == "")
            result = 0;
          else
          {
            double cuttedDecimalsResult;
            if (double.TryParse(cuttedDecimalsValue, System.Globalization.NumberStyles.Any, Culture.NumberFormat, out cuttedDecimalsResult))
            {
              result = cuttedDecimalsResult;
            }
          }
        }
      }

      if (converted)
        result = result / _valueScale;

      return converted;
    }

    private string PrepareForParsing(string value)
    {
      // Strips percent, per-mille and currency symbols and group separators. It maps "." to the
      // culture separator and turns non-ASCII digits into ASCII ones. In en-US, "$1,234.5" becomes
      // "1234.5" and "-.5" becomes "-0.5".
      if (string.IsNullOrEmpty(value) || value == " ")
        return value;

      value = value
        .Replace(_percentSymbol, "")
        .Replace(_perMilleSymbol, "")
        .Replace(_currencySymbol, "")
        .Replace(_numberGroupSeparator, "")
        .Replace(".", _numberDecimalSeparator);

      if (value.Equals(" "))
        value = string.Empty;

      value = ConvertToInvariantNumber(value);
      // Add zero to "-,* " B96815
      if (value.StartsWith("-" + _numberDecimalSeparator))
        value = value.Insert(1, "0");
      return value;
    }

    /* Cut decimals digits following the format decimals properties.
     * Example: 1.123456 -> 1.12, or 21.345 -> 21.34 or 203.09 -> 203, or 222 -> 222
     */
    private string CutDecimals(string value)
    {
      // A negative _decimals (empty, G or R format) means no limit. The separator is written only
      // when at least one decimal is kept, so F0 turns "203.09" into "203". The first non-digit
      // after the separator copies the rest unchanged, which keeps an exponent part.
      if (string.IsNullOrEmpty(value) || _decimals < 0)
        return value;

      value = value.Trim();

      int decimalSeparatorPos = value.IndexOf(_numberDecimalSeparator);
      if (decimalSeparatorPos < 0)
        return value;

      StringBuilder result = new StringBuilder(value.Length);
      result.Append(value.Substring(0, decimalSeparatorPos));
      int allowDigits = _decimals;
      int digitsAfterDot = 0;
      for (int i = decimalSeparatorPos + _numberDecimalSeparator.Length; i < value.Length; i++)
      {
        char ch = value[i];
        if (char.IsDigit(ch))
        {
          digitsAfterDot++;
          if (digitsAfterDot <= allowDigits)
          {
            if (digitsAfterDot == 1)
              result.Append(_numberDecimalSeparator);
            result.Append(ch);
          }
        }
        else
        {
          result.Append(value.Substring(i));
          break;
        }
      }
      return result.ToString();
    }

    private string ConvertToInvariantNumber(string str)
    {
      if (string.IsNullOrEmpty(str))
        return str;
      StringBuilder sb = new StringBuilder(str.Length);
      string originString = str;
      foreach (char ch in originString)
      {
        // Convert non-ASCII digits to ASCII digits
        sb.Append((char.IsDigit(ch) ? (ch > '9' ? (char)((int)'0' + (int)char.GetNumericValue(ch)) : ch) : ch));
      }
      return sb.ToString();
    }

    private static bool SubstrEqual(string substr, string str, int idx)
    {
      // True when str contains substr at index idx.
      return string.Compare(substr, 0, str, idx, substr != null ? substr.Length : 0) == 0;
    }

    private int GetTranslatedCursorPosition(string originalText, string translatedText, int originalPosition)
    {
      // The original position is kept when either text is empty, the caret is at 0, the format is
      // hex, or only one of the texts has an exponent mark.
      if (string.IsNullOrEmpty(originalText) || string.IsNullOrEmpty(translatedText) || originalPosition == 0 || _isHex)
      {
        return originalPosition;
      }

      int newPos = originalPosition;

      // Need to handle exponential
      var translatedExpIdx = translatedText.ToUpper().IndexOf("E");
      if ((originalText.ToUpper().IndexOf("E") >= 0) != (translatedExpIdx >= 0))
        return originalPosition;

      originalText = originalText.Trim();
      translatedText = translatedText.Trim();

      // Counting digits (necessary in order to keep digits immediately before the current position) 
      bool posAfterEnd = originalPosition == originalText.Length;
      // The prefix includes the character right after the caret (the last one when the caret is at
      // the end). If that character is a digit, the caret goes before the same digit in the new
      // text; otherwise it goes after the last counted digit. Digits are counted after leading
      // zeros. An exponent mark in the prefix keeps the old position.
      int strToCalcLength = Math.Min(originalPosition + 1, originalText.Length);
      originalText = originalText.Substring(0, strToCalcLength);
      char curSymb = originalText[strToCalcLength - 1];
      int origExpIdx = originalText.ToUpper().IndexOf("E");

      if (origExpIdx < 0)
      {
        // special case for signs
        if (IsSign(curSymb))
        {
          return IsSign(translatedText[0]) ? 1 : 0;
        }
        int origDigitCount;
        int digitIdx;
        CalculateDigits(originalText, true, -1, out origDigitCount, out digitIdx);
        if (origDigitCount > 0)
        {
          int transDigitCount;
          CalculateDigits(translatedText, true, origDigitCount, out transDigitCount, out digitIdx);
          if (digitIdx >= 0)
          {
            newPos = digitIdx;
            if (posAfterEnd || !char.IsDigit(curSymb) || transDigitCount < origDigitCount)
              newPos++;
          }
        }
      }
      return newPos;
    }

    private static bool IsSign(char ch)
    {
      return ch == '+' || ch == '-';
    }

    /// <summary>
    /// Returns the index of the first non-zero digit or separator, passing over signs and other
    /// characters: 0 for empty text, and the length for text that is all zeros.
    /// </summary>
    private int SkipLeadingZeros(string str)
    {
      if (string.IsNullOrEmpty(str))
        return 0;

      for (int pos = 0; pos < str.Length; pos++)
      {
        if (SubstrEqual(_numberDecimalSeparator, str, pos) || SubstrEqual(".", str, pos))
          return pos;
        char strChar = str[pos];
        if (char.IsDigit(strChar) && (char.GetNumericValue(strChar) != 0))
          return pos;
      }
      return str.Length;
    }

    /// <summary>
    /// Counts digits from the start, optionally past leading zeros, and stops at the Nth when
    /// stopAtDigitCount is positive. digitIdx is the index of the last digit counted: for "1,234"
    /// with a stop at 3, the count is 3 and the index is 3.
    /// </summary>
    private void CalculateDigits(string str, bool skipLeadingZeros, int stopAtDigitCount,
      out int digitCount, out int digitIdx)
    {
      digitCount = 0;
      digitIdx = -1;
      if (string.IsNullOrEmpty(str))
        return;

      int pos = 0;
      if (skipLeadingZeros)
        pos = SkipLeadingZeros(str);

      for (; pos < str.Length; pos++)
      {
        if (char.IsDigit(str[pos]))
        {
          digitCount++;
          digitIdx = pos;
          if (stopAtDigitCount > 0 && digitCount == stopAtDigitCount)
            break;
        }
      }
    }

    /// <summary>
    /// Collapses a leading run of zeros to a single zero and keeps a leading '-'. The first
    /// non-zero digit or separator copies the rest unchanged, so "000.5" with '.' as separator
    /// becomes "0.5".
    /// </summary>
    private string NormalizeEmptyFormatText(string strVal)
    {
      if (string.IsNullOrEmpty(strVal))
        return strVal;

      strVal = strVal.Trim();
      StringBuilder sb = new StringBuilder(strVal.Length);
      bool zeroAdded = false;
      bool normalizeStr = true;
      for (int i = 0; i < strVal.Length && normalizeStr; i++)
      {
        char ch = strVal[i];
        if ((i == 0 && ch == '-'))
        {
          normalizeStr = true;
          sb.Append(ch);
        }
        else if (char.IsDigit(ch))
        {
          normalizeStr = (char.GetNumericValue(ch) == 0);
          if (normalizeStr)
          {
            if (!zeroAdded)
            {
              sb.Append(ch);
              zeroAdded = true;
            }
          }
        }
        else
          normalizeStr = (ch != _numberDecimalSeparator[0]);

        if (!normalizeStr)
          sb.Append(strVal.Substring(i));
      }
      return sb.ToString();
    }

    private bool IsDecimalSeparatorTyped(string symbol, Key lastKey)
    {
      // Compares the symbol, or the whole text, with the culture's decimal separator.
      return symbol == _numberDecimalSeparator;
    }
#pragma warning restore RCS1213 // Remove unused member declaration.

    #endregion Methods
  }
}
