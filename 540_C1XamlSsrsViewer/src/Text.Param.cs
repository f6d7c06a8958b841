/*
 * Builds the editors for date, floating-point, integer, string and time report parameters, each a
 * subclass of BaseParamSection overriding its hooks. Each section creates an input control
 * (DatePicker, TextBox or TimePicker), and some also build a checkbox header whose checked state
 * enables the control and marks the value as non-null. InternalCopyValueToSection loads _p.Value
 * into the controls, while IsNull, InternalCheckValue and CopyValueToParameter read the controls
 * back and write _p.Value. Editing a control clears any shown error text through HideErrText. The
 * checkbox field is set only in CreateHeader, so for nullable parameters that call must come
 * before loading, focusing or reading IsNull.
 */
using System;
using C1.Xaml;
using C1.Xaml.Document;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Style = Windows.UI.Xaml.Style;

namespace C1.Xaml.SsrsViewer
{
    internal class DateTimeParamSection : BaseParamSection
    {
        /// <summary>
        /// Set only by CreateHeader when the parameter is nullable, so every read of it here is
        /// guarded by _p.Nullable.
        /// </summary>
        private CheckBox _chkBox;

        /// <summary>
        /// Casts the base-class input element, which CreateInputElement supplies as a DatePicker.
        /// </summary>
        private DatePicker DatePicker { get { return (DatePicker)_inputElement; } }

        internal override void Focus()
        {
            // An unchecked box means the picker is disabled, so focus goes to the checkbox that
            // re-enables it.
            if (_p.Nullable && !_chkBox.IsChecked.Value)
            {
                _chkBox.Focus(FocusState.Programmatic);
            }
            else
            {
                base.Focus();
            }
        }

        /// <summary>
        /// Non-nullable parameters keep the base header; nullable ones get a checkbox labelled with
        /// the prompt, or with the name when there is no prompt.
        /// </summary>
        internal override UIElement CreateHeader()
        {
            if (!_p.Nullable)
            {
                return base.CreateHeader();
            }

            var ckb = new CheckBox
                          {
                              Style = (Style)_viewer._parametersControl.Resources["rpNullablePromptText"],
                              Content = _p.Prompt ?? _p.Name
                          };

            // The handlers reach the picker through _inputElement when the event fires, so they
            // need the input element to exist before the user toggles the box.
            ckb.Unchecked += delegate
            {
                DatePicker.IsEnabled = false;
            };
            ckb.Checked += delegate
            {
                DatePicker.IsEnabled = true;
            };

            _chkBox = ckb;

            return _chkBox;
        }

        internal override Control CreateInputElement()
        {
            var dp = new DatePicker
                         {
                             Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"]
                         };

            dp.DateChanged += delegate
            {
                HideErrText();
            };

            return dp;
        }

        internal override void InternalCopyValueToSection()
        {
            var isnull = false;
            DateTimeOffset dt;
            // Only a boxed DateTime counts as a value; null or any other type loads as null. For
            // example, a nullable parameter with a null value gets an unchecked box and a disabled
            // picker showing today's date.
            if (_p.Value is DateTime)
            {
                dt = (DateTime)_p.Value;
            }
            else
            {
                isnull = true;
                dt = DateTimeOffset.Now;
            }

            if (_p.Nullable)
            {
                _chkBox.IsChecked = !isnull;
                DatePicker.IsEnabled = !isnull;
            }

            // Only the calendar date is shown, and the time of day is dropped.
            DatePicker.Date = dt.Date;
        }

        internal override bool IsNull
        {
            // A non-nullable date is never null; a nullable one is null exactly when its box is
            // unchecked.
            get { return _p.Nullable ? !_chkBox.IsChecked.Value : false; }
        }

        /// <summary>
        /// Every picker state is accepted; the parameter receives either the picker's date or null.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            return true;
        }

        internal override void CopyValueToParameter()
        {
            if (!IsNull)
            {
                // Stores the plain DateTime taken from the picker's DateTimeOffset, not the offset
                // value itself.
                _p.Value = DatePicker.Date.DateTime;
            }
            else
            {
                _p.Value = null;
            }
        }
    }

    /// <summary>
    /// Floating-point parameters are edited as free text and parsed on validation and on
    /// write-back.
    /// </summary>
    internal class FloatParamSection : BaseParamSection
    {
        private TextBox TextBox { get { return (TextBox)_inputElement; } }

        internal override Control CreateInputElement()
        {
            var tb = new TextBox
                         {
                             Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"],
                             Width = 300
                         };

            // The Number input scope asks touch keyboards to show digits; it does not stop other
            // characters from being typed.
            var inputScope = new Windows.UI.Xaml.Input.InputScope();
            var inputScopeName = new Windows.UI.Xaml.Input.InputScopeName(Windows.UI.Xaml.Input.InputScopeNameValue.Number);
            inputScope.Names.Add(inputScopeName);
            tb.InputScope = inputScope;

            tb.TextChanged += delegate
                                  {
                                      HideErrText();
                                  };

            return tb;
        }

        internal override void InternalCopyValueToSection()
        {
            // Only a boxed Double is shown, formatted with Locale; any other value, including
            // null, shows as blank text.
            TextBox.Text = (_p.Value is Double) ? ((Double)_p.Value).ToString(Locale) : String.Empty;
        }

        internal override bool IsNull
        {
            // Whitespace-only text counts as empty, and it means null only for nullable
            // parameters.
            get { return _p.Nullable && String.IsNullOrWhiteSpace(TextBox.Text); }
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            var ok = true;
            var text = TextBox.Text;
            // Non-blank text must parse through TryStringToDouble. For example, "1.2.3" fails,
            // puts that text into the ErrorParsingFloat message and returns false.
            if (!String.IsNullOrWhiteSpace(text))
            {
                Double dbl;
                if (!TryStringToDouble(text, out dbl))
                {
                    errMsg = String.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingFloat, text);
                    ok = false;
                }
            }
            else if (!_p.Nullable)
            {
                errMsg = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid;
            }

            return ok;
        }

        internal override void CopyValueToParameter()
        {
            var text = TextBox.Text;
            // Text that fails to parse, and blank text on a non-nullable parameter, both leave
            // _p.Value unchanged.
            if (!String.IsNullOrWhiteSpace(text))
            {
                Double dbl;
                if (TryStringToDouble(text, out dbl))
                {
                    _p.Value = dbl;
                }
            }
            else if (_p.Nullable)
            {
                _p.Value = null;
            }
        }
    }

    /// <summary>
    /// The integer counterpart of FloatParamSection, following the same flow with TryStringToInt32
    /// and the ErrorParsingInt message.
    /// </summary>
    internal class IntegerParamSection : BaseParamSection
    {
        private TextBox TextBox { get { return (TextBox)_inputElement; } }

        internal override Control CreateInputElement()
        {
            var tb = new TextBox
            {
                Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"],
                Width = 300
            };

            var inputScope = new Windows.UI.Xaml.Input.InputScope();
            var inputScopeName = new Windows.UI.Xaml.Input.InputScopeName(Windows.UI.Xaml.Input.InputScopeNameValue.Number);
            inputScope.Names.Add(inputScopeName);
            tb.InputScope = inputScope;

            tb.TextChanged += delegate
            {
                HideErrText();
            };

            return tb;
        }

        internal override void InternalCopyValueToSection()
        {
            // Only a boxed int is shown; a value of another numeric type, such as a long, shows as
            // blank text.
            TextBox.Text = (_p.Value is int) ? ((int)_p.Value).ToString(Locale) : String.Empty;
        }

        internal override bool IsNull
        {
            get { return _p.Nullable && String.IsNullOrWhiteSpace(TextBox.Text); }
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            var ok = true;
            var text = TextBox.Text;
            if (!String.IsNullOrWhiteSpace(text))
            {
                int val;
                if (!TryStringToInt32(text, out val))
                {
                    errMsg = String.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingInt, text);
                    ok = false;
                }
            }
            else if (!_p.Nullable)
            {
                errMsg = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid;
            }

            return ok;
        }

        internal override void CopyValueToParameter()
        {
            var text = TextBox.Text;
            // As in the float section, unparseable text and blank text on a non-nullable parameter
            // leave _p.Value unchanged.
            if (!String.IsNullOrWhiteSpace(text))
            {
                Int32 val;
                if (TryStringToInt32(text, out val))
                {
                    _p.Value = val;
                }
            }
            else if (_p.Nullable)
            {
                _p.Value = null;
            }
        }
    }

    /// <summary>
    /// String parameters use a checkbox header only when the parameter is both nullable and allows
    /// blanks, so that null (unchecked) can be told apart from empty text (checked and blank).
    /// </summary>
    internal class StringParamSection : BaseParamSection
    {
        private CheckBox _chkBox;

        private TextBox TextBox { get { return (TextBox)_inputElement; } }

        internal override void Focus()
        {
            // _chkBox is null when the base header was used, so the check guards both the null
            // case and the unchecked case.
            if (_chkBox != null && !_chkBox.IsChecked.Value)
            {
                _chkBox.Focus(FocusState.Programmatic);
            }
            else
            {
                base.Focus();
            }
        }

        internal override UIElement CreateHeader()
        {
            if (!_p.Nullable || !_p.AllowBlank)
            {
                return base.CreateHeader();
            }

            var ckb = new CheckBox
                          {
                              Style = (Style)_viewer._parametersControl.Resources["rpNullablePromptText"],
                              Content = _p.Prompt ?? _p.Name
                          };
            ckb.Unchecked += delegate
            {
                TextBox.IsEnabled = false;
            };
            ckb.Checked += delegate
            {
                TextBox.IsEnabled = true;
            };

            _chkBox = ckb;

            return _chkBox;
        }

        internal override Control CreateInputElement()
        {
            var tb = new TextBox
            {
                Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"],
                Width = 300
            };
            tb.TextChanged += delegate
            {
                HideErrText();
            };

            return tb;
        }

        internal override void InternalCopyValueToSection()
        {
            var val = _p.Value as string;
            TextBox.Text = val ?? String.Empty;

            if (_chkBox != null)
            {
                // A null value unchecks the box and disables the text box; an empty string checks
                // the box and shows blank text.
                _chkBox.IsChecked = !(val == null);
                TextBox.IsEnabled = !(val == null);
            }
        }

        internal override bool IsNull
        {
            get
            {
                // With AllowBlank, empty text is a real value, and null comes only from an
                // existing, unchecked box. Without it, empty text means null for nullable
                // parameters.
                if (_p.AllowBlank)
                {
                    return _chkBox != null ? !_chkBox.IsChecked.Value : false;
                }
                return _p.Nullable && String.IsNullOrEmpty(TextBox.Text);
            }
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && !_p.AllowBlank && String.IsNullOrEmpty(TextBox.Text))
            {
                errMsg = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid;
            }
            return true;
        }

        internal override void CopyValueToParameter()
        {
            if (_chkBox != null)
            {
                // When the checkbox exists it alone decides between null and the text, so a
                // checked box with empty text stores an empty string.
                if (_chkBox.IsChecked.Value)
                {
                    _p.Value = TextBox.Text;
                }
                else
                {
                    _p.Value = null;
                }
                return;
            }

            var text = TextBox.Text;
            // Values are chosen in order: non-empty text, then an empty string if blanks are
            // allowed, then null if nullable. For example, AllowBlank true with Nullable false and
            // empty text stores "". If none of these apply, the value is left unchanged.
            if (!String.IsNullOrEmpty(text))
            {
                _p.Value = text;
            }
            else if (_p.AllowBlank)
            {
                _p.Value = string.Empty;
            }
            else if (_p.Nullable)
            {
                _p.Value = null;
            }
        }
    }

    internal class TimeParamSection : BaseParamSection
    {
        private CheckBox _chkBox;
        /// <summary>
        /// Holds the loaded value, whose date part is kept so that writing back replaces only the
        /// time of day.
        /// </summary>
        private DateTime _dt;

        private TimePicker TimePicker { get { return (TimePicker)_inputElement; } }

        internal override void Focus()
        {
            if (_p.Nullable && !_chkBox.IsChecked.Value)
            {
                _chkBox.Focus(FocusState.Programmatic);
            }
            else
            {
                base.Focus();
            }
        }

        internal override UIElement CreateHeader()
        {
            if (!_p.Nullable)
            {
                return base.CreateHeader();
            }

            var ckb = new CheckBox
                          {
                              Style = (Style)_viewer._parametersControl.Resources["rpNullablePromptText"],
                              Content = _p.Prompt ?? _p.Name
                          };

            ckb.Unchecked += delegate
            {
                TimePicker.IsEnabled = false;
            };

            ckb.Checked += delegate
            {
                TimePicker.IsEnabled = true;
            };

            _chkBox = ckb;

            return _chkBox;
        }

        internal override Control CreateInputElement()
        {
            var tp = new TimePicker
                         {
                             Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"]
                         };

            tp.TimeChanged += delegate
            {
                HideErrText();
            };

            return tp;
        }

        internal override void InternalCopyValueToSection()
        {
            var isnull = false;
            if (_p.Value is DateTime)
            {
                _dt = (DateTime)_p.Value;
            }
            else
            {
                isnull = true;
                // For a null value the date becomes today's. For example, if the user then checks
                // the box and picks 14:30, the parameter becomes today at 14:30.
                _dt = DateTime.Now;
            }
            if (_p.Nullable)
            {
                _chkBox.IsChecked = !isnull;
                TimePicker.IsEnabled = !isnull;
            }

            // The picker shows only the time-of-day part of the loaded value.
            TimePicker.Time = _dt.TimeOfDay;
        }

        internal override bool IsNull
        {
            get { return _p.Nullable ? !_chkBox.IsChecked.Value : false; }
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            return true;
        }

        internal override void CopyValueToParameter()
        {
            if (!IsNull)
            {
                // Adds the picker's TimeSpan to the kept date at midnight. For example, a value
                // loaded at 09:00 on some day, with the picker changed to 17:15, is stored as that
                // same day at 17:15.
                _p.Value = _dt.Date + TimePicker.Time;
            }
            else
            {
                _p.Value = null;
            }
        }
    }
}
