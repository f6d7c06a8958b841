/*
 * Implements the editing model of the numeric box: it turns the numeric Value into text for the
 * inner text box and turns what the user types back into a Value. Two strings drive formatting:
 * the display Format shown when the box is unfocused, and an edit pattern _format that
 * UpdateFormat derives from it, together with the decimal count, the hex and integer flags and the
 * value scale. Each text change from the inner text box arrives at ElementText_TextTranslation,
 * which compares it with the last accepted symbols, parses it through TryParseValue, writes Value
 * through SetValue and then rebuilds the text and maps the caret onto it. Code that writes text
 * itself wraps the write in SuspendTextUpdate and ResumeTextUpdate so the translation handler
 * ignores it. Arrow keys, page keys and the spinner buttons step Value by Increment divided by the
 * scale, and focus changes switch between the edit and display formats.
 */
using C1.WPF.ListView;
using C1.WPF;

namespace C1.WPF.Input
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using C1.WPF.Core;

    public partial class C1NumericBox
    {
        /// <summary>
        /// Raised only around one Value assignment in SetValue, so that OnValueChanged skips NaN
        /// defaulting and Minimum/Maximum clamping for that assignment.
        /// </summary>
        private bool AllowOutOfRangeValues { get; set; }

        /// <summary>
        /// Value used when the box must hold a number but has none, for example NaN without
        /// AllowNull or a step starting from NaN: the in-range value nearest to zero. With Minimum
        /// 5 and Maximum 10 it is 5, with -10 and -3 it is -3, and with any range containing zero
        /// it is 0.
        /// </summary>
        private double DefaultValue
        {
            get
            {
                if (Minimum > 0)
                {
                    return Minimum;
                }
                if (Maximum < 0)
                {
                    return Maximum;
                }
                return 0;
            }
        }
     /// <summary>
     /// Writes Value with or without range enforcement. With checkRange and an out-of-range value,
     /// the assignment is left to OnValueChanged, which replaces it according to
     /// RangeValidationMode and clamps it to Minimum/Maximum; example: Maximum 10, Value 10,
     /// stepping to 11 ends at 10. Otherwise the value is stored exactly, either because it is
     /// already in range or because the caller passed checkRange false.
     /// </summary>
     [global::SmartAssembly.Attributes.DoNotObfuscateAttribute]   
        internal void SetValue(double value, bool checkRange)
        {
            if (checkRange && !IsInRange(value))
            {
                var oldValue = Value;
                Value = value;
                if (Value == oldValue)
                {
                    // if the Value is the same as previous one, 
                    // we need to call "OnValueChanged" so TextBox has a chance to update its text
                    OnValueChanged(oldValue, value);
                }
            }
            else
            {
                // Value can be changed from outside via binding or explicit assignment,
                // Value change has already occurred, so we need to deactivate range checking here.
                AllowOutOfRangeValues = true;
                Value = value;
                AllowOutOfRangeValues = false;
            }
        }

        /// <summary>
        /// Checks if value is in the range of Maximum-Minimum values.
        /// </summary>
        private bool IsInRange(double value)
        {
            // NaN fails both comparisons, so it counts as in range only when AllowNull is set;
            // infinities pass when the matching bound is infinite, as with the default bounds.
            return (AllowNull && double.IsNaN(value)) || (value >= Minimum && value <= Maximum);
        }

        /// <summary>
        /// Caches the culture's group and decimal separators and its percent, per-mille and
        /// currency symbols, which the parsing and caret code reads on each text change. A null
        /// culture is rejected by restoring the old one before anything is read.
        /// </summary>
        private void OnCultureChanged(CultureInfo oldValue)
        {
            if (Culture == null)
            {
                Culture = oldValue;     // avoid throwing an exception and crashing the designer.
                return;
            }
            NumberFormatInfo numberFormat = Culture.NumberFormat;
            _numberGroupSeparator = numberFormat.NumberGroupSeparator;
            _numberDecimalSeparator = numberFormat.NumberDecimalSeparator;
            _percentSymbol = numberFormat.PercentSymbol;
            _perMilleSymbol = numberFormat.PerMilleSymbol;
            _currencySymbol = numberFormat.CurrencySymbol;
            // The C, P, F and N decimal counts come from the same NumberFormatInfo, so the edit
            // pattern is rebuilt; UpdateFormat also rewrites the text, so the new culture shows at
            // once.
            if (Format != null) UpdateFormat(Format);
        }

        /// <summary>
        /// Prepares the box for editing started by a keystroke elsewhere: the typed text is kept
        /// and a one-shot GotFocus handler is attached that puts it into the text box. Removing the
        /// handler before adding it keeps a single subscription when BeginEdit runs twice before
        /// focus arrives. It always returns true.
        /// </summary>
        internal bool BeginEdit(TextCompositionEventArgs inputEventArgs)
        {
            keyChar = inputEventArgs.Text;
            GotFocus -= NumericColumn_GotFocus;
            GotFocus += NumericColumn_GotFocus;

            return true;
        }

        /// <summary>
        /// Text of the keystroke that started editing, consumed by NumericColumn_GotFocus.
        /// </summary>
        string keyChar = string.Empty;

        private void NumericColumn_GotFocus(object sender, RoutedEventArgs e)
        {
            // The handler runs once. Focus arriving through a spinner button leaves the current
            // text alone.
            GotFocus -= NumericColumn_GotFocus;
            if (e.OriginalSource is System.Windows.Controls.Primitives.RepeatButton)
            {
                return;
            }
            // The typed text replaces the whole content, so editing starts from that key instead
            // of from the old value.
            _elementText.Text = keyChar;

            if (keyChar != _numberDecimalSeparator)
            {
                Select(keyChar.Length, 0);
            }
        }

        /// <summary>
        /// The getter reads the inner text box directly, while the setter stores into the internal
        /// TextProperty rather than into the text box.
        /// </summary>
        internal string Text
        {
            get { return GetTextValue(); }
            set { SetValue(TextProperty, (object)value); }
        }

        private string GetTextValue()
        {
            return _elementText.Text;
        }

        /// <summary>
        /// Counts the characters before position that carry numeric meaning: digits, '-' and the
        /// first character of the decimal separator. Group separators, currency and percent symbols
        /// are skipped, so the count survives reformatting. Example with en-US symbols: "$1,234.5"
        /// at position 6 gives 4 (the characters 1, 2, 3 and 4).
        /// </summary>
        private int GetCursorPositionWithoutSymbols(string text, int position)
        {
            int cursorPosition = 0;
            for (int i = 0; i < position; i++)
            {
                if (char.IsDigit(text[i]) ||
                        (text[i] == '-') ||
                        text[i] == _numberDecimalSeparator[0])
                {
                    cursorPosition++;
                }
            }

            return cursorPosition;
        }

        /// <summary>
        /// Returns the count of numeric characters before the decimal separator and reports whether
        /// the selection starts right after it. When the text has no separator, IndexOf gives -1,
        /// the count is 0, and the flag is true only when SelectionStart is 0.
        /// </summary>
        private int GetDecimalSeparatorPosition(out bool afterDecimalSeparator)
        {
            string text = _elementText.Text;
            afterDecimalSeparator = text.IndexOf(_numberDecimalSeparator) + 1 == SelectionStart;
            return GetCursorPositionWithoutSymbols(text, text.IndexOf(_numberDecimalSeparator));
        }

        /// <summary>
        /// Inverse of GetCursorPositionWithoutSymbols: puts the caret after position numeric
        /// characters, just before the next one. Example "1,234" with position 2: the third numeric
        /// character '3' is at index 3, so the caret lands after "1,2". With
        /// beforeThousandSeparator and position 1 the caret stops at index 1, before the comma,
        /// instead of at index 2 after it.
        /// </summary>
        private void SetCursorPosition(int position, bool beforeThousandSeparator)
        {
            int cursorPosition = 0;
            string text = _elementText.Text;
            if (!string.IsNullOrEmpty(text))
            {
                // Trailing percent characters are dropped, so a caret past the last digit lands
                // before the percent sign and not after it.
                text = text.TrimEnd(_percentSymbol[0]);
            }
            // Collapsing the selection first turns the SelectionStart writes below into plain
            // caret moves.
            _elementText.SelectionLength = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsDigit(text[i]) ||
                        (text[i] == '-') ||
                        text[i] == _numberDecimalSeparator[0])
                {
                    cursorPosition++;
                    if (cursorPosition > position)
                    {
                        _elementText.SelectionStart = i;
                        return;
                    }
                }

                if ((cursorPosition == position) && beforeThousandSeparator)
                {
                    if (text[i] == _numberGroupSeparator[0])
                    {
                        _elementText.SelectionStart = i;
                        return;
                    }
                }

            }
            // When there are fewer numeric characters than position, the caret goes to the end of
            // the trimmed text.
            _elementText.SelectionStart = text.Length;
        }

        /// <summary>
        /// Regenerates the text box content from Value. While the text box has logical focus and
        /// the box is editable, the edit pattern _format is used and the result is adjusted to
        /// match what the user is typing; otherwise the display Format is used. The write happens
        /// under SuspendTextUpdate so ElementText_TextTranslation does not parse it back, and the
        /// finally block keeps the counter balanced if formatting throws.
        /// </summary>
        private void UpdateTextFromValue()
        {
            SuspendTextUpdate();
            try
            {
                if (_elementText != null)
                {
                    var hasFocusedElement = this.C1GetLogicalFocusedElement() == _elementText && !IsReadOnly;
                    bool retain = _retainDecimalSeparator && hasFocusedElement;
                    string format = hasFocusedElement ? _format : Format;
                    string text;

                    // NaN, which only stays in Value under AllowNull, shows as an empty box.
                    if (double.IsNaN(Value))
                    {
                        text = "";
                    }
                    else
                    {
                        // Hex and D formats only take integers, so Value is truncated toward zero
                        // by the long cast: 12.7 with format X shows C.
                        text = _isHex || _isDecimal
                                            ? ((long)Value).ToString(format, Culture.NumberFormat)
                                            : Value.ToString(format, Culture.NumberFormat);
                    }

                    if (hasFocusedElement)
                    {
                        // An exponent shown while editing is replaced by the full fixed-point
                        // digits from ProcessExponential.
                        if (IsExponential(text))
                        {
                            text = ProcessExponential();
                        }
                        // Drops the zero before the decimal separator, so 0.5 edits as .5; this is
                        // skipped when a trailing separator is being retained.
                        if (!retain && text.Length > 1 && char.IsDigit(text[0]) && char.GetNumericValue(text[0]) == 0 && text[1] == _numberDecimalSeparator[0])
                        {
                            text = text.Substring(1);
                        }
                        // In free-form formats, while the user's text already has a separator, a
                        // trailing one is kept: typing "12." parses to 12, whose text "12" would
                        // otherwise lose the separator the user just typed.
                        if (retain)
                        {
                            if (_elementText.Text.Contains(_numberDecimalSeparator) || _elementText.Text.Contains("."))
                            {
                                if (!text.Contains(_numberDecimalSeparator))
                                {
                                    text = text + _numberDecimalSeparator;
                                }
                            }
                        }
                        // Except for hex and D formats, a text that differs from the current one
                        // only by leading zeros or group separators keeps the user's version, so
                        // typing "007" is not collapsed to "7" while editing.
                        if (String.IsNullOrEmpty(Format) || !Format.StartsWith("X") && !Format.StartsWith("D"))
                        {
                            if (IsLeadingZero(text))
                            {
                                text = _elementText.Text;
                            }
                        }
                        // These symbols become the baseline that the next text change is compared
                        // with.
                        _lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(text);
                    }
                    _elementText.Text = text;
                    // Re-applies the SelectionStart and SelectionLength properties, because
                    // assigning Text to a text box resets its selection.
                    UpdateSelection();
                }
            }
            finally
            {
                ResumeTextUpdate();
            }
        }

        /// <summary>
        /// Decides whether newText is the current text with some leading zeros or group separators
        /// removed, after RemoveSymbols strips sign, parentheses and currency from both. The
        /// current text is peeled one leading '0' or group separator at a time and compared after
        /// each step. Example: current "0,012" and new "12" match after three steps, so the caller
        /// keeps "0,012".
        /// </summary>
        private bool IsLeadingZero(string newText)
        {
            if (newText.StartsWith(_numberDecimalSeparator))
            {
                //decimal separator isn't leading zero
                return false;
            }
            string elemText = RemoveSymbols(_elementText.Text);
            newText = RemoveSymbols(newText);
            // A current text that starts with a group separator is matched only when a zero
            // follows it directly; otherwise no leading-zero match is tried.
            if (elemText.StartsWith(_numberGroupSeparator) && elemText.IndexOf("0") != 1)
            {
                return false;
            }
            while (elemText.StartsWith("0") || elemText.StartsWith(_numberGroupSeparator))
            {
                elemText = elemText.Substring(1);
                if (elemText.Equals(newText))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Strips any run of leading currency-symbol, '-' and '(' characters, one character per
        /// pass, and one trailing ')'. An accounting-style negative such as "($12)" therefore
        /// compares as "12".
        /// </summary>
        private string RemoveSymbols(string text)
        {
            while (text.Length > 0 && (text.StartsWith(_currencySymbol, StringComparison.Ordinal) || text.StartsWith("-") || text.StartsWith("(")))
            {
                text = text.Substring(1);
            }
            if (text.EndsWith(")"))
            {
                text = text.Substring(0, text.Length - 1);
            }
            return text;
        }

        /// <summary>
        /// Expands Value into plain fixed-point text with up to 99 decimals and no trailing zeros.
        /// Example: 2.5 gives "2.5", and 1E+20 gives the 21-digit integer once the dangling
        /// separator is removed. Zero returns "0" directly, because trimming "0.000…" would leave
        /// "0.".
        /// </summary>
        private string ProcessExponential()
        {
            var str = Value.ToString("F99", Culture.NumberFormat).TrimEnd('0');
            if (Value != 0)
            {
                if (str[str.Length - 1].ToString() == _numberDecimalSeparator)
                {
                    return str.Replace(_numberDecimalSeparator, string.Empty);
                }
                else
                {
                    return str;
                }
            }
            return "0";
        }

        /// <summary>
        /// True when the formatted text shows an exponent letter and the display Format (E or G,
        /// either case) can produce one. A null Format is treated as empty, so it never qualifies.
        /// </summary>
        private bool IsExponential(string text)
        {
            var format = Format ?? "";
            return text.ToUpperInvariant().Contains("E") &&
                (format.ToUpperInvariant().Contains("E") || format.ToUpperInvariant().Contains("G"));
        }

        /// <summary>
        /// Records at focus loss whether the edit text began with '0'; SetSelectionForExponential
        /// then restores the caret one position earlier.
        /// </summary>
        private bool NeedLeadingZeroOffset { get; set; } = false;

        /// <summary>
        /// Called on focus loss: when the display text will show an exponent, it remembers the edit
        /// caret so the caret can be restored after the edit text is regenerated on the next focus.
        /// </summary>
        private void SaveSelectionForExponential()
        {
            var text = _isHex || _isDecimal
                   ? ((long)Value).ToString(Format, Culture.NumberFormat)
                   : Value.ToString(Format, Culture.NumberFormat);
            if (IsExponential(text))
            {
                if (_elementText.Text != string.Empty)
                {
                    NeedLeadingZeroOffset = _elementText.Text[0] == '0';
                }
                PreviousSelection = _elementText.SelectionStart;
            }
        }

        /// <summary>
        /// Called on focus gain, before the text is regenerated. If the value still formats with an
        /// exponent, it restores the caret saved by SaveSelectionForExponential, shifted left by
        /// one when the saved text began with '0'; a saved caret of 4 with a leading zero gives 3.
        /// </summary>
        private void SetSelectionForExponential()
        {
            var text = _isHex || _isDecimal
                    ? ((long)Value).ToString(Format, Culture.NumberFormat)
                    : Value.ToString(Format, Culture.NumberFormat);
            if (IsExponential(text))
            {
                var offset = NeedLeadingZeroOffset ? PreviousSelection - 1 : PreviousSelection;
                SelectionStart = offset;
            }
        }

        /// <summary>
        /// Caret saved on focus loss for exponential values.
        /// </summary>
        private int PreviousSelection { get; set; }

        /// <summary>
        /// Writes text verbatim, unlike UpdateTextFromValue, and records it as the last accepted
        /// text; used when free-form input must stay as typed. It does nothing before the text box
        /// part is attached.
        /// </summary>
        private void UpdateText(string newText)
        {
            if (_elementText == null)
            {
                return;
            }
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

        /// <summary>
        /// Derives the editing state from a display format: _format (the pattern used while
        /// focused), _decimals (digits kept by CutDecimals, -1 for unlimited), the hex and integer
        /// flags, and _valueScale, the factor between Value and the number shown. Standard formats
        /// keep their string, except that E becomes a custom pattern and G and R become free-form;
        /// custom patterns are rebuilt into a simplified one. The text is then regenerated, and the
        /// result is always true.
        /// </summary>
        private bool UpdateFormat(string format)
        {
            _format = "0";
            _isHex = false;
            _isDecimal = false;
            var percentCount = 0;
            var perMilleCount = 0;
            var numberGroupSize = 0;

            // No format means free-form editing with unlimited decimals.
            if (string.IsNullOrEmpty(format))
            {
                _decimals = -1;
                _format = string.Empty;
            }
            else if (Regex.IsMatch(format, @"^(F|N|C|P|D|E|G|R|X)\d{0,2}$", RegexOptions.IgnoreCase))
            {
                // Standard format: a letter with up to two precision digits, such as "N2" or "x8".
                // The letter sets the default decimal count and the digits override it; D and X
                // fall into the default branch.
                var ch = char.ToUpper(format[0]);
                switch (ch)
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
                    case 'R': //Round-trip
                        _decimals = -1;
                        // G and R become free-form. Clearing format also skips the precision
                        // override below, so "G5" edits with unlimited decimals too.
                        format = string.Empty;
                        break;
                    default: //'F', 'N'
                        _decimals = Culture.NumberFormat.NumberDecimalDigits;
                        break;
                }
                // Precision digits override the default, so "C3" keeps 3 decimals whatever the
                // culture says; the regex allows at most two digits.
                if (format.Length > 1 && char.IsDigit(format[1]))
                {
                    try
                    {
                        _decimals = int.Parse(format.Substring(1));
                    }
                    catch
                    {
                    }
                }
                // E becomes an equivalent custom pattern with a fixed number of mantissa decimals:
                // "E" becomes "#.000000E0", "e2" becomes "#.00e0" and "E0" becomes "0E0".
                if (ch == 'E')
                {
                    format = 
                        (_decimals > 0 
                            ? ("#." + new string('0', _decimals))
                            : "0") +
                        format[0] + "0";
                }
                _isHex = ch == 'X';
                _isDecimal = ch == 'D';
                _format = format;
            }
            else
            {
                // Custom pattern: only the decimal count, grouping, thousands scaling, exponent
                // and percent/per-mille counts are read, and a new pattern is built from them.
                // Literal text and any other characters are left out of the edit pattern.
                _decimals = 0;
                var showLeadingZero = false;
                string exponentFormat = null;
                var isLiteral = false;
                var isInEpx = false;
                var isDigitalPlace = false;
                var commaPosition = 0;
                var isInDecimals = false;
                int charsToSkip;
                // Custom pattern scan. Only the section before the first ';' is read, and a
                // backslash skips the next character. Zeros and # after '.' count as decimals.
                // Commas followed by more digit places mark grouping. Commas left before '.', before
                // the exponent or at the end of the number part count as thousands scaling. % and
                // ‰ are counted.
                for (var i = 0; i < format.Length; i += charsToSkip)
                {
                    charsToSkip = 1;
                    // The character after a backslash is skipped whatever it is. The backslash
                    // case uses continue, which advances the loop by one, so this check sees the
                    // escaped character.
                    if (isLiteral)
                    {
                        isLiteral = false;
                        continue;
                    }
                    var ch = format[i];
                    if (ch == ';')
                    {
                        break;
                    }
                    switch (format[i])
                    {
                        case '\\':
                            isLiteral = true;
                            continue;
                        case '#':
                        case '0':
                            // Digit places after the exponent are not counted as decimals.
                            if (isInEpx)
                            {
                                continue;
                            }
                            if (isInDecimals)
                            {
                                _decimals++;
                                continue;
                            }
                            // A digit place after a comma that already has digits before it means
                            // grouping. The comma is removed from the scaling count, and
                            // showLeadingZero is set, which below adds a group separator to the
                            // pattern.
                            if (isDigitalPlace)
                            {
                                if (commaPosition > 0)
                                {
                                    showLeadingZero = true;
                                    commaPosition = 0;
                                }
                                continue;
                            }
                            isDigitalPlace = true;
                            continue;
                        case '.':
                            if (isInDecimals || isInEpx)
                            {
                                continue;
                            }
                            // Commas still pending when '.' is reached are thousands-scaling
                            // commas, as in "0,.00".
                            numberGroupSize = commaPosition;
                            isInDecimals = true;
                            continue;
                        case ',':
                            commaPosition++;
                            continue;
                        case '%':
                            percentCount++;
                            continue;
                        case '‰':
                            perMilleCount++;
                            continue;
                        case 'E':
                        case 'e':
                            if (isInEpx)
                            {
                                continue;
                            }
                            // An exponent needs 'E' or 'e', an optional sign and at least one
                            // zero, such as "E+00"; the whole match is copied to the pattern and
                            // skipped. An 'E' that does not match is ignored.
                            var m = ExpFormatRegex.Match(format.Substring(i));
                            if (m.Success)
                            {
                                if (!isInDecimals)
                                {
                                    numberGroupSize = commaPosition;
                                }
                                exponentFormat = m.Value;
                                charsToSkip = exponentFormat.Length;
                                isInEpx = true;
                            }
                            break;
                    }
                }

                // Commas at the end of a pattern with no decimals or exponent scale too: "0,,"
                // gives numberGroupSize 2.
                if (!isInDecimals && !isInEpx)
                {
                    numberGroupSize = commaPosition;
                }
                // Worked results: "#,##0" becomes "#,0", "#,##0.00" becomes "#,#.00", "0.00E+00"
                // becomes "#.00E+00", and "0.0%" becomes "#.0" followed by the culture percent
                // symbol.
                var isOnlyInteger = _decimals == 0;
                // A group separator is never combined with an exponent.
                showLeadingZero = showLeadingZero && exponentFormat == null;

                // Integer-only patterns start with "0" so that zero still shows a digit; with
                // decimals, "#" lets the edit text start at the separator.
                var sb = new StringBuilder(isOnlyInteger && !showLeadingZero ? "0" : "#");
                if (showLeadingZero)
                {
                    sb.Append(isOnlyInteger ? ",0" : ",#");
                }
                if (numberGroupSize > 0)
                {
                    sb.Append(',', numberGroupSize);
                }
                if (!isOnlyInteger)
                {
                    sb.Append('.');
                    sb.Append('0', _decimals);
                }
                if (exponentFormat != null)
                {
                    sb.Append(exponentFormat);

                }
                if (percentCount > 0)
                {
                    sb.Insert(sb.Length, _percentSymbol, percentCount);
                }
                if (perMilleCount > 0)
                {
                    sb.Insert(sb.Length, _perMilleSymbol, perMilleCount);
                }
                _format = sb.ToString();
            }

            // Each percent multiplies the shown number by 100, each per-mille by 1000, and each
            // scaling comma divides it by 1000. TryParseValue divides parsed text by _valueScale,
            // and stepping divides Increment by it. Example: "P0" gives scale 2, so typing 15
            // stores 0.15; "0,," gives scale -6, so typing 5 stores 5,000,000.
            var scale = percentCount * 2 + (perMilleCount - numberGroupSize) * 3;
            _valueScale = scale == 0 ? 1 : Math.Pow(10, scale);

            // Regenerates the text so that a format change, or a culture change through
            // OnCultureChanged, shows at once.
            UpdateTextFromValue();
            return true;
        }

        /// <summary>
        /// Selects text in edit box. This method has effect only in edit mode.
        /// </summary>
        internal void SelectDefaultText()
        {
            // The properties are set first; UpdateSelection then copies them to the text box if
            // they differ from its current selection.
            SelectionStart = 0;
            SelectionLength = _elementText.Text.Length;
            UpdateSelection();
        }

        /// <summary>
        /// Selects text in edit box. This method has effect only if the control is in edit mode.
        /// </summary>
        /// <param name="start">Start position of selection</param>
        /// <param name="length">Selects length</param>
        public void Select(int start, int length)
        {
            SelectionStart = start;
            SelectionLength = length;
            UpdateSelection();
        }

        /// <summary>
        /// Copies the SelectionStart/SelectionLength properties to the inner text box. Comparing
        /// first leaves the user's own selection untouched when the properties already agree, and a
        /// negative start is never applied.
        /// </summary>
        private void UpdateSelection()
        {
            if (_elementText != null)
            {
                // TFS#250327: only select text if textbox text selection changed
                // Note: if text was selected this way and then user clicked textbox making it 
                // selection inside it - returning this method to normal: we choose selection 
                // according to property values if it disagrees with text state
                if (_elementText.SelectionStart != SelectionStart || _elementText.SelectionLength != SelectionLength)
                {
                    if (SelectionStart >= 0)
                    {
                        // Checked the VSO bug 383730
                        // to avoid error when calling _elementText.Select don't perform when running into in browser
                        if (!BrowserInteropHelper.IsBrowserHosted)
                        {
                            // Outside browser hosting, a text box with no presentation source or
                            // root visual, for example one not yet shown, is skipped.
                            PresentationSource source = PresentationSource.FromVisual(_elementText);
                            if (source == null || source.RootVisual == null)
                            {
                                return;
                            }
                        }
                        _elementText.Select(SelectionStart, SelectionLength);
                    }
                }
            }
        }

        /// <summary>
        /// Focus given to the control passes on to the inner text box, which does the editing; the
        /// spinner handlers call Focus on the control after each click.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            _elementText?.Focus();
        }

        /// <summary>
        /// Tab and Shift+Tab move focus out of the control unless tab navigation is set to None for
        /// it; the inner text box and the spinner buttons are not tab stops.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (!e.Handled)
            {
                if (e.Key == Key.Tab)
                {
                    if (KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.None)
                    {
                        if (e.IsShiftPressed())
                        {
                            e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                        }
                        else
                        {
                            e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the validation visual states whenever keyboard focus enters or leaves the
        /// control or any of its parts.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            EnhancedValidationVisualStateManager.UpdateVisualStates(this);
        }

        /// <summary>
        /// Runs before the text box handles the key. The key is kept for
        /// ElementText_TextTranslation, which uses it to tell Delete from Backspace and to
        /// recognise the E key, and stepping keys are marked handled. A read-only box records
        /// nothing and does not step.
        /// </summary>
        private void ElementTextOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsReadOnly)
            {
                return;
            }
            _lastInputKey = e.Key;
            e.Handled = ProcessInputKey(e.Key);
        }

        /// <summary>
        /// Steps Value for Up/Down (±Increment) and PageUp/PageDown (±10 × Increment), divided by
        /// _valueScale so the step applies to the shown number: with "P0" and Increment 1, Up adds
        /// 0.01, shown as one percent more. A step from NaN goes to DefaultValue, and SetValue
        /// enforces the range. All four keys are consumed even when Increment is 0; with
        /// HandleUpDownKeys off the method returns false and the text box handles them.
        /// </summary>
        private bool ProcessInputKey(Key key)
        {
            if ((key == Key.Up) || (key == Key.Down) || (key == Key.PageUp) || (key == Key.PageDown))
            {                
                if (!HandleUpDownKeys)
                {
                    return false;
                }
                if (Increment != 0)
                {
                    double multiplier = 0;
                    switch (key)
                    {
                        case Key.Up: multiplier = Increment; break;
                        case Key.PageUp: multiplier = Increment * 10; break;
                        case Key.Down: multiplier = -Increment; break;
                        case Key.PageDown: multiplier = -Increment * 10; break;
                    }
                    if (multiplier != 0)
                    {
                        multiplier /= _valueScale;
                        if (double.IsNaN(Value))
                        {
                            SetValue(DefaultValue, checkRange: true);
                        }
                        else
                        {
                            SetValue(Value + multiplier, checkRange: true);
                        }
                        SelectDefaultText();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles each text change of the inner text box: it checks the edit against the last
        /// accepted text, updates Value and rewrites the text and caret. Free-form formats (empty
        /// or exponential _format) keep the user's text where possible, while fixed formats rebuild
        /// it from Value. Changes made while text update is suspended are ignored, and so are
        /// changes while the text box lacks logical focus, unless _textTranslationNoMatterFocus is
        /// set.
        /// </summary>
        private void ElementText_TextTranslation(object sender, EventArgs e)
        {
            // The last key is read and cleared before any early return, so it cannot carry over
            // into a later change.
            Key inputKey = _lastInputKey;
            _lastInputKey = Key.None;

            if (IsTextUpdateSuspended)
            {
                return;
            }
            if (!_textTranslationNoMatterFocus && this.C1GetLogicalFocusedElement() != _elementText)
            {
                return;
            }

            double newValue;
            var newText = _elementText.Text;

            //if text contains negative zero
            // enter '0-.000' -> '-0.000' or '0-' -> '-0'
            if (Regex.IsMatch(newText, @"^-0*(\.|\" + _numberDecimalSeparator + @")?0*$"))
            {
                // Texts such as "-", "-0" or "-0.00" cannot be told apart from zero as a Value, so
                // they are kept as typed and recorded as accepted; for the three shortest forms
                // the caret goes to the end.
                if (newText == "-" || newText == "-0" || newText == ("-" + _numberDecimalSeparator))
                {
                    Select(newText.Length, 0);
                }
                _lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(newText);
                return;
            }

            //if text contains decimal separator twice
            // enter ' -0,,0' -> ' -0,0'
            if (Regex.IsMatch(newText, @"^-0*(\" + _numberDecimalSeparator + @"\" + _numberDecimalSeparator + @")?0*$"))
            {
                // Only texts made of a minus, zeros and a doubled separator reach this point; the
                // pair collapses into one separator and the caret goes right after it.
                _elementText.Text = newText.Replace(_numberDecimalSeparator + _numberDecimalSeparator, _numberDecimalSeparator);
                int pos = _elementText.Text.IndexOf(_numberDecimalSeparator) + 1;
                Select(pos, 0);
                return;
            }

            // The previous accepted text, which free-form formats restore when the new text cannot
            // be parsed.
            var oldText = CompositeTextUtils.ConvertSymbolListToString(_lastCorrectSymbols);

            // Free-form editing covers an empty edit pattern (no format, G or R) and an
            // exponential one.
            bool formatWithDecimalSeparator = _format == "" || IsExponential(_format);
            //Description of changes that have been made in the new text compared to the old one
            IList<string> newSymbols = CompositeTextUtils.ConvertToSymbolList(newText);
            // The change is read below through its Offset, AddedLength and RemovedLength, relative
            // to the accepted symbols.
            var textChange = CompositeTextUtils.GetTextChange(_lastCorrectSymbols, newSymbols, _elementText.SelectionStart);

            // Lets UpdateTextFromValue keep a trailing separator during this change; the finally
            // block resets it.
            _retainDecimalSeparator = formatWithDecimalSeparator;
            // With OnLostFocus validation the value is stored unchecked while typing, and range
            // enforcement waits for ElementText_LostFocus.
            bool validateOnFly = RangeValidationMode != RangeValidationMode.OnLostFocus;

            try
            {
                string[] expectedDecSeps = null;
                // In fixed formats a single deleted separator is undone: the text is rebuilt and
                // the caret lands before the separator for Backspace and after it for Delete.
                // Example: "12.50" with Delete in front of the '.' shows "12.50" again with the
                // caret at 3.
                if (!formatWithDecimalSeparator && textChange.AddedLength == 0 &&
                    textChange.RemovedLength == 1 && _lastCorrectSymbols[textChange.Offset] == _numberDecimalSeparator)
                {
                    //When text has decimal separator we should not remove it
                    //When press [Delete] key.
                    if (inputKey == Key.Delete || inputKey == Key.Back)
                    {
                        UpdateTextFromValue();
                        Select(Text.IndexOf(_numberDecimalSeparator) + ((inputKey == Key.Back) ? 0 : 1), 0);
                        return;
                    }
                }
                // A text made only of the decimal separator starts a fraction from zero. Value
                // becomes 0, or the text is refreshed if it already is, and the caret goes after
                // the separator of the rebuilt text, otherwise before its exponent, otherwise to
                // the end. With "F2" the box shows ".00" with the caret at 1.
                if (IsDecimalSeparatorTyped(newText))
                {
                    if (Value == 0)
                    {
                        UpdateTextFromValue();
                    }
                    else
                    {
                        SetValue(0, validateOnFly);
                    }
                    int cursorPosition = _elementText.Text.IndexOf(_numberDecimalSeparator);
                    if (cursorPosition >= 0)
                    {
                        cursorPosition++;
                    }
                    else
                    {
                        cursorPosition = _elementText.Text.IndexOfAny(new char[] { 'E', 'e' });
                        if (cursorPosition < 0)
                        {
                            cursorPosition = _elementText.Text.Length;
                        }
                    }

                    Select(cursorPosition, 0);
                    return;
                }

                // When one symbol is added, a separator, or an E in non-hex formats (by character
                // or by key), is taken as a request to jump to the existing separator or exponent
                // rather than to insert one.
                if (textChange.AddedLength == 1)
                {
                    var typedSymbol = newSymbols[textChange.Offset];
                    if (IsDecimalSeparatorTyped(typedSymbol))
                    {
                        expectedDecSeps = new[] { _numberDecimalSeparator };
                    }
                    else if (!_isHex)
                    {
                        if (typedSymbol.ToLower() == "e" || inputKey == Key.E)
                        {
                            expectedDecSeps = new[] { "E", "e" };
                        }
                    }

                    if (expectedDecSeps != null)
                    {
                        // In a free-form format with no separator yet, a typed '.' is accepted as
                        // the culture's separator, so "12." parses the same under a comma culture.
                        if (formatWithDecimalSeparator && expectedDecSeps[0] == _numberDecimalSeparator
                            && !_lastCorrectSymbols.Contains(expectedDecSeps[0]) && typedSymbol == ".")
                        {
                            newText = newText.Replace(".", _numberDecimalSeparator);
                        }

                        // The text is rebuilt from Value, which removes the inserted symbol, and
                        // the caret goes just after the first separator or exponent letter found
                        // in the previous accepted symbols.
                        UpdateTextFromValue();
                        foreach (var decSep in expectedDecSeps)
                        {
                            // position for decimal separator
                            int pos = _lastCorrectSymbols.IndexOf(decSep);
                            if (pos >= 0)
                            {
                                Select(pos + 1, 0);
                                break;
                            }
                        }
                        // Fixed formats stop here with the symbol dropped, while free-form formats
                        // go on to parse newText.
                        if (formatWithDecimalSeparator)
                        {
                            if (newText == _numberDecimalSeparator)
                            {
                                newText = oldText + _numberDecimalSeparator;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // Free-form text containing an exponent letter is not parsed here; it falls
                // through to restoring the last accepted text.
                if (formatWithDecimalSeparator && newText.IndexOfAny(new[] { 'e', 'E' }) >= 0)
                {
                    //do nothing
                }
                else
                {
                    if (TryParseValue(newText, out newValue))
                    {
                        // An emptied box parses as NaN; without AllowNull it becomes DefaultValue
                        // instead.
                        if (Double.IsNaN(newValue) && !AllowNull)
                        {
                            newValue = DefaultValue;
                        }
                        // Equals treats NaN as equal to NaN, so clearing an already empty box
                        // counts as no change.
                        if (!newValue.Equals(Value))
                        {
                            string oldNormalText = newText;
                            int oldNormalCursor = _elementText.SelectionStart;
                            SetValue(newValue, validateOnFly);
                            // Out-of-range input under on-the-fly validation has already been
                            // replaced by SetValue, so the text and caret it produced are left as
                            // they are.
                            if (validateOnFly && !IsInRange(newValue))
                            {
                                // if value is not in range, do not perform any text/selection fix
                                return;
                            }

                            // #147882 
                            int newCursorPosition;
                            // A separator just typed in a free-form format puts the caret after
                            // the separator; any other edit maps the old caret onto the
                            // reformatted text by digit count.
                            if (formatWithDecimalSeparator && expectedDecSeps != null && expectedDecSeps[0] == _numberDecimalSeparator)
                            {
                                newCursorPosition = _elementText.Text.IndexOf(_numberDecimalSeparator) + 1;
                            }
                            else
                            {
                                newCursorPosition = GetTranslatedCursorPosition(oldNormalText, _elementText.Text, oldNormalCursor);
                            }
                            Select(newCursorPosition, 0);
                        }
                        else
                        {
                            // The value is unchanged, for example after a trailing zero is added.
                            // Free-form formats keep the typed text with leading zeros collapsed
                            // by NormalizeEmptyFormatText, and a one-character text gets its caret
                            // at the end.
                            if (formatWithDecimalSeparator)
                            {
                                UpdateText(NormalizeEmptyFormatText(newText));
                                if (newText.Length == 1)
                                {
                                    Select(1, 0);
                                    return;
                                }
                            }
                            else
                            {
                                // Fixed formats rebuild the text from Value and put the caret back
                                // where it was.
                                var selStart = _elementText.SelectionStart;
                                UpdateTextFromValue();

                                // TFS#127293: not very robust, but it looks like this will do
                                if (textChange.AddedLength == 1 && textChange.Offset < newSymbols.Count && newSymbols[textChange.Offset] == _numberGroupSeparator)
                                {
                                    // A typed group separator leaves the caret where the rebuild
                                    // put it.
                                    return;
                                }
                                Select(selStart, 0);
                            }

                        }

                        return;
                    }
                }

                // Parsing failed: free-form formats restore the last accepted text and selection,
                // and fixed formats rebuild the text from Value, so characters that cannot be
                // parsed do not stay in the box.
                if (formatWithDecimalSeparator)
                {
                    UpdateText(oldText);
                    UpdateSelection();
                    return;
                }
                UpdateTextFromValue();
            }
            finally
            {
                // Always cleared, so the separator is retained only for text rebuilt during this
                // change.
                _retainDecimalSeparator = false;
            }
        }

        /// <summary>
        /// Spinner up button: the same step as the Up key, or DefaultValue when Value is NaN; then
        /// all text is selected and focus returns to the control, which passes it to the text box.
        /// </summary>
        internal void ElementIncrease_Click(object sender, RoutedEventArgs e)
        {
            if (double.IsNaN(Value))
            {
                SetValue(DefaultValue, checkRange: true);
            }
            else
            {
                SetValue(Value + Increment / _valueScale, checkRange: true);
            }
            SelectDefaultText();
            this.Focus();
        }

        /// <summary>
        /// Spinner down button, the mirror image of ElementIncrease_Click with Increment
        /// subtracted.
        /// </summary>
        internal void ElementDecrease_Click(object sender, RoutedEventArgs e)
        {
            if (double.IsNaN(Value))
            {
                SetValue(DefaultValue, checkRange: true);
            }
            else
            {
                SetValue(Value - Increment / _valueScale, checkRange: true);
            }
            SelectDefaultText();
            this.Focus();
        }

        /// <summary>
        /// Mirrors the user's selection into the properties, so UpdateSelection finds nothing to
        /// change until code sets a different selection.
        /// </summary>
        private void ElementText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            SelectionStart = _elementText.SelectionStart;
            SelectionLength = _elementText.SelectionLength;
        }

        /// <summary>
        /// On focus the text switches to the edit pattern, after SetSelectionForExponential has
        /// restored any saved caret. The whole text is selected when SelectOnFocus is Always, or
        /// when it is OnDefaultSelection and nothing is selected.
        /// </summary>
        private void ElementText_GotFocus(object sender, RoutedEventArgs e)
        {
            SetSelectionForExponential();
            UpdateTextFromValue();
            if (SelectOnFocus == SelectOnFocusCondition.Always ||
                SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection && SelectionStart == 0 && SelectionLength == 0)
            {
                SelectDefaultText();
            }
        }

        /// <summary>
        /// On focus loss the caret is saved for exponential values, and SetValue re-checks Value
        /// against the range, which enforces limits that OnLostFocus validation put off while
        /// typing. The text is then regenerated.
        /// </summary>
        private void ElementText_LostFocus(object sender, RoutedEventArgs e)
        {
            SaveSelectionForExponential();
            SetValue(Value, checkRange: true);
            UpdateTextFromValue();
        }

        /// <summary>
        /// Read-only disables both spinner buttons and makes the text box read-only; any of these
        /// parts that the template does not provide are skipped.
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
            {
                _elementText.IsReadOnly = IsReadOnly;
            }
        }

        /// <summary>
        /// Nesting counter: each Suspend is matched by a Resume in a finally block, and
        /// IsTextUpdateSuspended stays true while any suspension is open.
        /// </summary>
        void SuspendTextUpdate()
        {
            _textUpdateCounter++;
        }

        void ResumeTextUpdate()
        {
            ResumeTextUpdateImpl();
        }

        /// <summary>
        /// The counter never goes below zero, so a Resume with no matching Suspend has no effect.
        /// </summary>
        void ResumeTextUpdateImpl()
        {
            if (_textUpdateCounter > 0)
            {
                _textUpdateCounter--;
            }
        }

        private bool IsTextUpdateSuspended { get { return _textUpdateCounter > 0; } }

        /// <summary>
        /// Parses edit text into a Value. The text is cleaned by PrepareForParsing, then read as
        /// hex for X, as an integer for D, or as a double whose extra decimals are cut to
        /// _decimals, and finally divided by _valueScale. Example with "F2": "3.14159" is cut to
        /// "3.14" and gives 3.14; with "P0", "12.5%" becomes "12" and gives 0.12.
        /// </summary>
        private bool TryParseValue(string value, out double result)
        {
            result = 0;

            value = PrepareForParsing(value);
            bool success;
            if (string.IsNullOrEmpty(value))
            {
                success = true;
                // Empty text means no number; callers map NaN to DefaultValue unless AllowNull is
                // set.
                result = double.NaN;
            }
            else if (_isHex)
            {
                long longResult;
                // HexNumber accepts hex digits and surrounding white space only, with no sign and
                // no prefix.
                success = long.TryParse(value, NumberStyles.HexNumber, Culture.NumberFormat, out longResult);
                if (success) result = longResult;
            }
            else if (_isDecimal)
            {
                long longResult;
                success = long.TryParse(value, NumberStyles.Integer, Culture.NumberFormat, out longResult);
                if (success) result = longResult;
            }
            else if (value == _numberDecimalSeparator)
            {
                success = true;
                result = 0;
            }
            else
            {
                // The first parse checks the whole text; if the truncated text parses as well, its
                // value replaces the result.
                success = double.TryParse(value, NumberStyles.Any, Culture.NumberFormat, out result);
                if (success)
                {
                    string strVal = CutDecimals(value);
                    if (value == "")
                    {
                        result = 0;
                    }
                    else
                    {
                        double doubleResult;
                        if (double.TryParse(strVal, NumberStyles.Any, Culture.NumberFormat, out doubleResult))
                        {
                            result = doubleResult;
                        }
                    }
                }
            }
            // Scaling comes last, so every branch, hex and integer included, honours percent and
            // comma scaling; NaN stays NaN.
            if (success) result = result / _valueScale;
            return success;
        }

        /// <summary>
        /// Prepares typed text for parsing: it removes percent, per-mille, currency and group
        /// symbols, maps '.' to the culture separator, turns a lone space into empty text, converts
        /// non-ASCII digits and adds the zero in "-.5". Group separators go before the '.' mapping,
        /// so where '.' is the group separator "1.234,5" becomes "1234,5" instead of gaining a
        /// second decimal separator.
        /// </summary>
        private string PrepareForParsing(string value)
        {
            if (string.IsNullOrEmpty(value) || value == " ")
            {
                return value;
            }
            value = value
                .Replace(_percentSymbol, "")
                .Replace(_perMilleSymbol, "")
                .Replace(_currencySymbol, "")
                .Replace(_numberGroupSeparator, "")
                .Replace(".", _numberDecimalSeparator); //for '.'
            if (value.Equals(" "))
            {
                value = string.Empty;
            }
            value = ConvertToInvariantNumber(value);
            if (value.StartsWith("-" + _numberDecimalSeparator))
            {
                value = value.Insert(1, "0");
            }

            return value;
        }

        /// <summary>
        /// Truncates, without rounding, the digits after the decimal separator to _decimals and
        /// keeps whatever follows the first non-digit after them, such as an exponent. With
        /// _decimals 2, "3.14159" gives "3.14" and "1.2345E3" gives "1.23E3"; with 0 the separator
        /// goes too, so "12.5" gives "12". A negative _decimals, as in free-form formats, leaves
        /// the text unchanged.
        /// </summary>
        private string CutDecimals(string value)
        {
            if (string.IsNullOrEmpty(value) || _decimals < 0)
            {
                return value;
            }
            value = value.Trim();

            int index = value.IndexOf(_numberDecimalSeparator);
            if (index < 0)
            {
                return value;
            }
            var strVal = new StringBuilder(value.Length);
            //Replacing part of integer
            strVal.Append(value.Substring(0, index));

            var decCount = _decimals;
            var count = 0;
            //Replacing part of decimal 
            for (var i = index + _numberDecimalSeparator.Length; i < value.Length; i++)
            {
                var ch = value[i];
                if (char.IsDigit(ch))
                {
                    count++;
                    if (count <= decCount)
                    {
                        if (count == 1)
                        {
                            strVal.Append(_numberDecimalSeparator);
                        }
                        strVal.Append(ch);
                    }
                }
                else
                {
                    strVal.Append(value.Substring(i));
                    break;
                }
            }
            return strVal.ToString();
        }

        /// <summary>
        /// Rewrites digits from other Unicode digit sets as ASCII digits by their numeric value, so
        /// an Arabic-Indic five becomes '5' before the culture parser sees it.
        /// </summary>
        private string ConvertToInvariantNumber(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            var sb = new StringBuilder(str.Length);
            foreach (char ch in str)
            {
                sb.Append(char.IsDigit(ch) && ch > '9'
                    ? (char)('0' + (int)char.GetNumericValue(ch))
                    : ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Tests whether str holds substr starting at idx, comparing substr's length of characters
        /// with string.Compare.
        /// </summary>
        private static bool SubstrEqual(string substr, string str, int idx)
        {
            return string.Compare(substr, 0, str, idx, substr != null ? substr.Length : 0) == 0;
        }

        /// <summary>
        /// Maps a caret in the text the user typed onto the reformatted text by counting
        /// significant digits. The original is cut one character past the caret, leading zeros are
        /// skipped and the digits counted, and the caret goes before the same-numbered digit of the
        /// new text. It moves one further when the caret was at the end, when the character after
        /// it is not a digit, or when the new text has fewer digits. Example: "1234" reformatted as
        /// "1,234" maps caret 2 to 3 ("1,2|34") and caret 4 to 5.
        /// </summary>
        private int GetTranslatedCursorPosition(string originalText, string translatedText, int originalPosition)
        {
            // Empty texts, hex text and a caret at the start are returned unchanged.
            if (string.IsNullOrEmpty(originalText) || string.IsNullOrEmpty(translatedText) || originalPosition == 0 || _isHex)
            {
                return originalPosition;
            }

            var translatedPosition = originalPosition;

            // Not accurate but it should cover the most cookie case
            var translatedExpIdx = translatedText.ToUpper().IndexOf("E");
            // When only one of the texts shows an exponent the digits cannot be matched, so the
            // caret stays where it was.
            if ((originalText.ToUpper().IndexOf("E") >= 0) != (translatedExpIdx >= 0))
            {
                return originalPosition;
            }

            originalText = originalText.Trim();
            translatedText = translatedText.Trim();
            bool atLastCharacter = originalPosition == originalText.Length;
            int cutIdx = Math.Min(originalPosition + 1, originalText.Length);
            originalText = originalText.Substring(0, cutIdx);
            char originalCh = originalText[cutIdx - 1];
            if (originalText.ToUpper().IndexOf("E") < 0)
            {
                // The character after the caret (or the last one when the caret is at the end) is
                // a sign, so the caret goes after the new text's sign if it has one, and to 0
                // otherwise.
                if (IsSign(originalCh))
                {
                    return IsSign(translatedText[0]) ? 1 : 0;
                }

                int origDigitCount;
                int origDigitIdx;
                // For positions before the firse non zero number
                CalculateDigits(originalText, true, -1, out origDigitCount, out origDigitIdx);
                // With no significant digit before the caret, as in "0.0", the original position
                // is kept.
                if (origDigitCount > 0)
                {
                    int translatedDigitCount;
                    int translatedIndex;
                    CalculateDigits(translatedText, true, origDigitCount, out translatedDigitCount, out translatedIndex);
                    if (translatedIndex >= 0)
                    {
                        translatedPosition = translatedIndex;

                        // Fix the 1.00 -> 1|.0 translation issue caused by the NumberFormat.Round
                        if (atLastCharacter || !char.IsDigit(originalCh) || (translatedDigitCount < origDigitCount))
                        {
                            translatedPosition += 1;
                        }
                    }
                }
            }
            return translatedPosition;
        }

        private static bool IsSign(char ch)
        {
            return ch == '+' || ch == '-';
        }

        /// <summary>
        /// Returns the index of the first non-zero digit or decimal separator (the culture's or
        /// '.'), skipping zeros and any other characters before it; a text of zeros only gives its
        /// length. Example: "-00.5" gives 3.
        /// </summary>
        private int SkipLeadingZeros(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            for (int i = 0; i < str.Length; i++)
            {
                if (SubstrEqual(_numberDecimalSeparator, str, i) || SubstrEqual(".", str, i))
                {
                    return i;
                }

                var ch = str[i];
                if (char.IsDigit(ch) && char.GetNumericValue(ch) != 0)
                {
                    return i;
                }
            }
            return str.Length;
        }

        /// <summary>
        /// Counts digits from the start, or from SkipLeadingZeros, and reports the index of the
        /// last one counted. With stopAtDigitCount above zero the scan ends at that digit and gives
        /// its index; with no digit, digitIdx stays -1.
        /// </summary>
        private void CalculateDigits(string str, bool skipLeadingZeros, int stopAtDigitCount, out int digitCount, out int digitIdx)
        {
            digitCount = 0;
            digitIdx = -1;

            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            int start = 0;
            if (skipLeadingZeros)
            {
                start = SkipLeadingZeros(str);
            }

            for (int i = start; i < str.Length; i++)
            {
                if (char.IsDigit(str[i]))
                {
                    digitCount++;
                    digitIdx = i;
                    // We don't need to continue for digits after reaching the specified digit count 
                    // because we go through the text from left to right
                    if (stopAtDigitCount > 0 && digitCount == stopAtDigitCount)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Collapses a run of leading zeros into one and keeps a leading minus; at the first
        /// non-zero digit or decimal separator the rest of the text is appended unchanged. Example:
        /// "-000.5" gives "-0.5" and "000" gives "0".
        /// </summary>
        private string NormalizeEmptyFormatText(string strVal)
        {
            if (string.IsNullOrEmpty(strVal))
            {
                return strVal;
            }
            // "000023.54" -> "23.54"
            strVal = strVal.Trim();
            var sb = new StringBuilder(strVal.Length);
            var first = false;
            var isOk = true;
            for (var i = 0; i < strVal.Length && isOk; i++)
            {
                var ch = strVal[i];
                if (i == 0 && ch == '-')
                {
                    isOk = true;
                    sb.Append(ch);
                }
                else if (char.IsDigit(ch))
                {
                    isOk = char.GetNumericValue(ch) == 0;
                    if (isOk && !first)
                    {
                        sb.Append(ch);
                        first = true;
                    }
                }
                else
                {
                    isOk = ch != _numberDecimalSeparator[0];
                }
                if (!isOk)
                {
                    sb.Append(strVal.Substring(i));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only an exact match counts, so a multi-character separator must arrive whole.
        /// </summary>
        private bool IsDecimalSeparatorTyped(string symbol)
        {
            return symbol == _numberDecimalSeparator;
        }

        /// <summary>
        /// Set by OnApplyTemplate and cleared by Dispose.
        /// </summary>
        private bool IsUIInitialized { get; set; }
    }
}
