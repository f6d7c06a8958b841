using System;
using System.Collections.Generic;

using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Edits a multi-value parameter as a multi-line text box with one value per line. Values go to
    /// the parameter as an object[] of the parameter's data type.
    /// </summary>
    class MultiValueParamSection : BaseParamSection
    {
        InputTextBox _textBox;

        internal override void CreateBody(InputComponentCollection coll)
        {
            // create input control
            _textBox = new InputTextBox();
            _textBox.Multiline = true;
            _textBox.AcceptsReturn = true;
            _textBox.WordWrap = false;
            _textBox.TextBox.ScrollBars = ScrollBars.Vertical;
            _textBox.VerticalAlign = InputContentAlignment.Spread;

            // common handler for all value changes
            _textBox.ChangeCommitted += (sender, e) => OnValueChanged();

            // add to layout
            coll.Add(_textBox);
            UpdateFont();
        }
        internal override void UpdateFont()
        {
            // Line height is rounded up by the +0.99 before the int cast, then multiplied by four
            // lines, plus 9 pixels. For example, a height of 15.2 gives 16 * 4 + 9 = 73.
            _textBox.Height = (int)(InputPanel.Font.GetHeight(DxConst.DpiK * 96f) + 0.99f) * 4 + 9;
        }
        internal override void InternalUpdateWidth(int width)
        {
            _textBox.Width = width;
        }
        internal override void InternalCopyValueToSection()
        {
            // need to be very defensive here to display a parameter value
            bool dataCopied = false;
            object v = CoerceValue(_p.Value);

            // these may be something like "1, 2, 3".
            if (v != null)
            {
                // Anything that is not an object[] is shown below as a single value, including
                // other array or list types.
                object[] values = v as object[];

                // while the client code may just provide one simple value
                // We will try our best to treat him as an array and show him its value.
                if (values == null)
                {
                    values = new object[] { v };
                }

                StringBuilder sb = new StringBuilder();

                // populate data from the value array
                for (int i = 0; i < values.Length; i++)
                {
                    // convert the value to string in culture-aware way
                    string s = ValueToString(values[i]);

                    // skip null items
                    if (s != null)
                    {
                        // Null and DBNull items produce no line, so there can be fewer lines than
                        // array items.
                        if (sb.Length > 0)
                            sb.Append(Environment.NewLine);
                        sb.Append(s);
                    }
                }

                _textBox.Text = sb.ToString();
                dataCopied = true;
            }

            if (!dataCopied)
            {
                // Reached only when the coerced value is null.
                _textBox.Text = string.Empty;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // skip empty data
            if (string.IsNullOrEmpty(_textBox.Text))
            {
                // Empty text clears the parameter to null rather than storing an empty array.
                _p.Value = null;
                return;
            }

            List<object> values = new List<object>();

            // get each line from the editor
            foreach (string line in _textBox.TextBox.Lines)
            {
                object v;

                // and try to convert it to our value type, using culture-aware
                // parsers
                GetValue(line, out v);

                // skip incorrect values
                if (v != null)
                {
                    // Blank and unparsable lines are dropped without notice, so text made only of
                    // blank lines stores an empty array, not null.
                    values.Add(v);
                }
            }

            // write the collected values to the parameter as an array
            _p.Value = values.ToArray();
        }

        internal override bool HasValue()
        {
            // Any text counts as a value, even text made only of blank lines.
            return !string.IsNullOrEmpty(_textBox.Text);
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            // if value must be present, check that
            if (!_p.Nullable && string.IsNullOrEmpty(_textBox.Text))
            {
                // A missing required value sets errMsg but still returns true. Only an unparsable
                // line returns false.
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
                return true;
            }

            // check if any line is not actually convertible to our parameter type
            foreach (string line in _textBox.TextBox.Lines)
            {
                object v;

                // Blank lines pass here, because GetValue reports no error for empty input.
                errMsg = GetValue(line, out v);
                if (errMsg != null)
                {
                    return false;
                }
            }

            return true;
        }

        internal override void InternalFocus()
        {
            _textBox.Focus();
        }        

        /// <summary>
        /// Converts the value read from the document to something that we could
        /// display in our editor. This is used to support culture-dependent formatting
        /// of dates and numbers.
        /// </summary>
        private string ValueToString(object value)
        {
            // need to be defensive here
            if (value == null || value is DBNull)
                return null;

            // Strings are returned unchanged, with no culture formatting.
            if (value is string)
                return (string)value;

            // GetValue parses with the same UI culture, so the text shown here reads back as the
            // same type.
            CultureInfo ci = CultureInfo.CurrentUICulture;

            if (value is int)
                return ((int)value).ToString(ci);
            if (value is double)
                return ((double)value).ToString(ci);
            if (value is long)
                return ((long)value).ToString(ci);
            if (value is decimal)
                return ((decimal)value).ToString(ci);
            if (value is float)
                return ((float)value).ToString(ci);
            if (value is sbyte)
                return ((sbyte)value).ToString(ci);
            if (value is byte)
                return ((byte)value).ToString(ci);
            if (value is short)
                return ((short)value).ToString(ci);
            if (value is ushort)
                return ((ushort)value).ToString(ci);
            if (value is uint)
                return ((uint)value).ToString(ci);
            if (value is ulong)
                return ((ulong)value).ToString(ci);
            // The "G" format gives short date plus long time, which DateTime.TryParse reads back
            // under the same culture.
            if (value is DateTime)
                return ((DateTime)value).ToString("G", ci);

            if (value is bool)
            {
                // The localized labels are matched case-insensitively in GetValue, so booleans
                // round-trip through the text.
                if ((bool)value)
                    return _fvp.ParameterStrings.TrueLabel;
                return _fvp.ParameterStrings.FalseLabel;
            }

            // use standard ToString call as the last measure
            return value.ToString();
        }

        /// <summary>
        /// Converts the string representation to object of requested type. 
        /// To support culture-dependent formats of dates and numbers this method
        /// calls culture-aware methods to convert the string input value.
        /// </summary>
        /// <param name="s">The string value to convert.</param>
        /// <param name="v">Receives converted value.</param>
        /// <returns>An error message, or null if the conversion succeeded.</returns>
        string GetValue(string s, out object v)
        {
            // assume the value is null
            v = null;

            // empty string represents a null value
            if (string.IsNullOrEmpty(s))
                return null;

            // Date, DateTime and Time all parse into DateTime, and Text never fails. Any other
            // type, and any failed parse, falls through to the error message.
            switch (Parameter.DataType)
            {
                // bool supports specific literals (localized)
                case ParameterType.Bool:
                    // The third argument true makes the comparison ignore case.
                    if (string.Compare(s, _fvp.ParameterStrings.TrueLabel, true) == 0)
                    {
                        v = true;
                        return null;
                    }
                    if (string.Compare(s, _fvp.ParameterStrings.FalseLabel, true) == 0)
                    {
                        v = false;
                        return null;
                    }
                    break;

                // all date types use culture-aware date/time format
                case ParameterType.Date:
                case ParameterType.DateTime:
                case ParameterType.Time:
                    {
                        DateTime dt;
                        // With DateTimeStyles.None, a time-only entry gets today's date and a
                        // date-only entry gets midnight.
                        if (DateTime.TryParse(s, CultureInfo.CurrentUICulture, DateTimeStyles.None, out dt))
                        {
                            v = dt;
                            return null;
                        }
                    }
                    break;

                // double parameters use culture-aware numbers (as well
                // as invariant numbers)
                case ParameterType.Double:
                    {
                        double d;
                        if (TryStringToDouble(s, out d))
                        {
                            v = d;
                            return null;
                        }
                    }
                    break;

                case ParameterType.Integer:
                    {
                        int i;
                        if (int.TryParse(s, out i))
                        {
                            v = i;
                            return null;
                        }
                    }
                    break;

                // for text parameters, just store the straight-forward conversion (we cannot fail here)
                case ParameterType.Text:
                    // The line is kept exactly as typed, including leading and trailing spaces.
                    v = s;
                    return null;
            }

            // generic string for incomplete parameter types
            return string.Format(
                _fvp.ParameterStrings.InvalidValueFmt,
                s,
                Parameter.DataType);
        }

        /// <summary>
        /// Tries the UI culture first and falls back to the invariant culture only if that fails.
        /// NumberStyles.Any also admits currency symbols, exponents and parentheses for negatives.
        /// </summary>
        private bool TryStringToDouble(string s, out double value)
        {
            if (double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentUICulture, out value))
            {
                return true;
            }

            return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }
    }
}
