/*
 * Builds the input panel for one SSRS report parameter and turns what the user enters into string
 * values for the server. The constructor chooses the controls from the parameter's valid values,
 * multi-value flag and type, then stacks a prompt (or a null check box), an error text per input
 * and the inputs in one StackPanel. Combo, list, date and toggle edits write into _values at once,
 * but text boxes are read back only by CheckValue, so CheckValue must run before AddValues copies
 * _values into ParameterValue entries. UpdateQueryBasedParameter refreshes the choices after the
 * viewer re-queries, and choosing a query parameter asks the viewer to refresh the others.
 */
namespace C1.Xaml.SsrsViewer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Windows.UI;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Input;
    using C1.Xaml.ImportServices.ReportExecutionXaml;

    /// <summary>
    /// Represent a SSRS parameter.
    /// </summary>
    internal class SsrsParameter
    {
        #region Consts

        /// <summary>
        /// Width applied to the text boxes, the selector combo and the multi-select list; the date
        /// picker and toggle switch do not get it.
        /// </summary>
        private const int InputFieldWidth = 300;

        #endregion Consts

        #region Fields

        /// <summary>
        /// Set once in the constructor; UpdateQueryBasedParameter reads new defaults and valid
        /// values from its argument but still takes its flags and ValidValues check from this
        /// instance.
        /// </summary>
        private ReportParameter _p;
        private C1SsrsViewer _viewer;
        private StackPanel _container;
        /// <summary>
        /// Parallel to _errTextBlocks: index i pairs an input with its error text and, for typed
        /// fields, with _values[i]. A combo or list created from valid values sits alone at index
        /// 0.
        /// </summary>
        private Control[] _inputElements;
        private TextBlock[] _errTextBlocks;

        /// <summary>
        /// Values as strings to be sent. Single-valued parameters keep exactly one slot, where null
        /// means nothing chosen; for multi-valued ones the length follows the defaults or the
        /// current list selection.
        /// </summary>
        private string[] _values;
        private bool _isMultiValue;
        /// <summary>
        /// _isNull only counts when _isNullable is true; CreateNullCheck sets both.
        /// </summary>
        private bool _isNull;
        private bool _isNullable;
        #endregion Fields

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SsrsParameter"/> class.
        /// </summary>
        /// <param name="p">Inner SSRS parameter.</param>
        internal SsrsParameter(ReportParameter p, C1SsrsViewer viewer)
        {
            _p = p;
            _viewer = viewer;

            // A value from the service proxy counts only when its Specified flag is set, so an
            // unspecified MultiValue is treated as false.
            var isMultiValue = p.MultiValueSpecified && p.MultiValue;
            var hasValidValue = p.ValidValues != null;
            _isMultiValue = isMultiValue;

            // Number of typed input fields. Multi-valued without valid values and defaults
            // {"1","2","3"} gives three fields; with no defaults it gives zero fields. With valid
            // values it stays 1, because one list or combo holds every choice.
            int count = 1;
            var defValues = p.DefaultValues;
            if (!isMultiValue)
            {
                _values = new string[1];
                if (defValues != null && defValues.Length > 0)
                {
                    _values[0] = defValues[0];
                }
            }
            else
            {
                // The default array itself is kept, not a copy, so CheckValue writes normalized
                // values into it.
                _values = defValues ?? (new string[] {});
                if (!hasValidValue)
                {
                    count = _values.Length;
                }
            }

            // Error texts are created before the inputs because a Create*Field call may run
            // SetError on a bad default, which writes into _errTextBlocks[i].
            _inputElements = new Control[count];
            _errTextBlocks = new TextBlock[count];

            for (int i = 0; i < count; i++)
            {
                var err = new TextBlock
                {
                    Style = (Style)viewer._parametersControl.Resources["rpErrText"],
                    Visibility = Visibility.Collapsed
                };
                _errTextBlocks[i] = err;
            }

            if (hasValidValue)
            {
                // One control at index 0 covers every choice.
                _inputElements[0] = isMultiValue ? CreateMultiValueList() : CreateSelectorCombo();
            }
            else
            {
                // An unspecified type falls back to String; a type outside the five cases below
                // leaves that input slot null.
                ParameterTypeEnum type = p.TypeSpecified ? p.Type : ParameterTypeEnum.String;
                for (int i = 0; i < count; i++)
                {
                    switch (type)
                    {
                        case ParameterTypeEnum.String:
                            _inputElements[i] = CreateStringField(i);
                            break;
                        case ParameterTypeEnum.Integer:
                            _inputElements[i] = CreateIntegerField(i);
                            break;
                        case ParameterTypeEnum.Float:
                            _inputElements[i] = CreateFloatField(i);
                            break;
                        case ParameterTypeEnum.DateTime:
                            _inputElements[i] = CreateDateTimeField(i);
                            break;
                        case ParameterTypeEnum.Boolean:
                            _inputElements[i] = CreateBooleanField(i);
                            break;
                    }
                }
            }

            _container = new StackPanel() { Style = (Style)viewer._parametersControl.Resources["rpContainer"] };

            // The null check box replaces the prompt and shows the prompt as its content. It is
            // offered only with a single input, and it must be built after the inputs because
            // CreateNullCheck reads _inputElements[0].
            if (p.NullableSpecified && p.Nullable && count == 1)
            {
                _container.Children.Add(CreateNullCheck());
            }
            else
            {
                var promptText = new TextBlock() { Style = (Style)viewer._parametersControl.Resources["rpPromptText"], Text = p.Prompt };
                _container.Children.Add(promptText);
            }

            // Each error text goes directly above its input.
            for (int i = 0; i < count; i++)
            {
                _container.Children.Add(_errTextBlocks[i]);
                _container.Children.Add(_inputElements[i]);
            }
        }

        #endregion ctor

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the value of this parameter no need update.
        /// </summary>
        internal bool HasDefaultValue
        {
            get
            {
                // True when the server reports the state HasValidValue, or when a nullable
                // parameter is set to null, so no further entry is needed.
                return (_p.StateSpecified && _p.State == ParameterStateEnum.HasValidValue) || (_isNullable && _isNull);
            }
        }

        /// <summary>
        /// Gets container element for ui.
        /// </summary>
        internal StackPanel Container
        {
            get
            {
                return _container;
            }
        }

        internal string Name
        {
            get
            {
                return _p.Name;
            }
        }

        #endregion Properties

        #region Element Creation

        /// <summary>
        /// Plain text box preloaded with the default. Typing only clears this field's error,
        /// because the lambda captures i; the text reaches _values[i] in CheckValue.
        /// </summary>
        private Control CreateStringField(int i)
        {
            var tb = new TextBox() { Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"], Width = InputFieldWidth };
            var val = _values[i];
            if (val != null)
            {
                tb.Text = val;
            }
            tb.TextChanged += (sender, e) =>
            {
                ClearError(i);
            };
            return tb;
        }

        /// <summary>
        /// The Number input scope only asks for a numeric on-screen keyboard and does not block
        /// other typing. A default that fails long.TryParse is not shown in the box but reported
        /// under it, without moving focus.
        /// </summary>
        private Control CreateIntegerField(int i)
        {
            var tb = new TextBox() { Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"], Width = InputFieldWidth };
            var scope = new InputScope();
            var scopeName = new InputScopeName(InputScopeNameValue.Number);
            scope.Names.Add(scopeName);
            tb.InputScope = scope;
            var val = _values[i];
            if (val != null)
            {
                long lval;
                if(!long.TryParse(val, out lval))
                {
                    SetError(i, string.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingInt, val), false);
                }
                else
                {
                    tb.Text = val;
                }
            }
            tb.TextChanged += (sender, e) =>
            {
                ClearError(i);
            };
            return tb;
        }

        /// <summary>
        /// Same pattern as the integer field, parsed with double.TryParse in the current culture;
        /// CheckValue later writes the parsed number back in the invariant culture, e.g. "1,5"
        /// typed under a comma-decimal culture is sent as "1.5".
        /// </summary>
        private Control CreateFloatField(int i)
        {
            var tb = new TextBox() { Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"], Width = InputFieldWidth };
            var scope = new InputScope();
            var scopeName = new InputScopeName(InputScopeNameValue.Number);
            scope.Names.Add(scopeName);
            tb.InputScope = scope;
            var val = _values[i];
            if (val != null)
            {
                double dval;
                if (!double.TryParse(val, out dval))
                {
                    SetError(i, string.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingFloat, val), false);
                }
                else
                {
                    tb.Text = val;
                }
            }
            tb.TextChanged += (sender, e) =>
            {
                ClearError(i);
            };
            return tb;
        }

        /// <summary>
        /// A default that DateTimeOffset.TryParse rejects leaves the picker at its initial date
        /// with an error shown; each later date change clears the error and rewrites _values[i] at
        /// once.
        /// </summary>
        private Control CreateDateTimeField(int i)
        {
            var dp = new DatePicker() { Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"] };
            var val = _values[i];
            if (val != null)
            {
                DateTimeOffset date;
                if(!DateTimeOffset.TryParse(val, out date))
                {
                    SetError(i, string.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingDate, val), false);
                }
                else
                {
                    dp.Date = date;
                }
            }
            dp.DateChanged += (sender, e) =>
            {
                ClearError(i);
                UpdateDateTimeField(i);
            };
            return dp;
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any letter case, so a default like "1" is
        /// reported as an error and the switch keeps its initial state. Each toggle writes "true"
        /// or "false" into _values[i].
        /// </summary>
        private Control CreateBooleanField(int i)
        {
            var ts = new ToggleSwitch() { Style = (Style)_viewer._parametersControl.Resources["rpBoolSwitch"] };
            ts.OnContent = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ToggleOnContent;
            ts.OffContent = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ToggleOffContent;
            var val = _values[i];
            if (val != null)
            {
                bool bval;
                if (!bool.TryParse(val, out bval))
                {
                    SetError(i, string.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingBool, val), false);
                }
                else
                {
                    ts.IsOn = bval;
                }
            }
            ts.Toggled += (sender, e) =>
            {
                ClearError(i);
                UpdateBooleanField(i);
            };
            return ts;
        }

        /// <summary>
        /// Marks the parameter nullable and starts it null when there is no default (empty array,
        /// or one null slot), disabling the input. Checking the box enables the input; unchecking
        /// disables it and hides its error, and CheckValue and AddValues then skip the input and
        /// send a single null.
        /// </summary>
        private Control CreateNullCheck()
        {
            _isNullable = true;
            if (_values.Length == 0 || (_values.Length == 1 && _values[0] == null))
            {
                _isNull = true;
                _inputElements[0].IsEnabled = false;
            }
            var cb = new CheckBox() { Style = (Style)_viewer._parametersControl.Resources["rpNullablePromptText"] };
            cb.Content = _p.Prompt;
            cb.IsChecked = !_isNull;
            // When this parameter feeds other parameters' queries, giving it a value again asks
            // the viewer to refresh the parameters that depend on it by name.
            cb.Checked += async (sender, e) =>
            {
                _isNull = false;
                _inputElements[0].IsEnabled = true;
                if (_p.QueryParameterSpecified && _p.QueryParameter)
                {
                    // Refresh other parameters, since this may change the other parameters (i.e. in nested query based parameters)
                    await _viewer.RefreshParameters(_p.Name);
                }
            };
            cb.Unchecked += (sender, e) =>
            {
                _isNull = true;
                _inputElements[0].IsEnabled = false;
                ClearError(0);
            };
            return cb;
        }

        /// <summary>
        /// A placeholder item is added only when there is no default, so list positions line up
        /// with vv only when a default exists. Example: default null puts the placeholder at 0 and
        /// selects it; default "B" matching vv[1] selects index 1 with no placeholder; a default
        /// matching nothing leaves SelectedIndex at -1, shows an error and clears _values[0].
        /// </summary>
        private Control CreateSelectorCombo()
        {
            var p = _p;
            var combo = new ComboBox() { Width = InputFieldWidth, Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"] };
            var vv = p.ValidValues;
            var val = _values[0];
            if (val == null)
            {
                // add empty item.
                var item = new ComboBoxItem();
                item.Content = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SelectorComboSelectText;
                item.Tag = null;
                combo.Items.Add(item);
            }

            for (int i = 0; i < vv.Length; i++)
            {
                var item = new ComboBoxItem();
                item.Content = vv[i].Label;
                item.Tag = vv[i].Value;
                combo.Items.Add(item);
            }

            int selectIndex = 0;
            if (val != null)
            {
                selectIndex = -1;
                for (int i = 0; i < vv.Length; i++)
                {
                    // C# string == compares contents ordinally and is case-sensitive, so "b" does
                    // not match "B".
                    if (vv[i].Value == val)
                    {
                        selectIndex = i;
                        break;
                    }
                }
                if (selectIndex < 0)
                {
                    SetError(0, string.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingValue, val), false);
                    _values[0] = null;
                }
            }

            // The index is set before SelectionChanged is subscribed, so the initial choice
            // triggers no error clearing and no refresh.
            combo.SelectedIndex = selectIndex;

            // Choosing the placeholder stores null in _values[0], which CheckValue later reports
            // as not selected; only a real value triggers the dependent refresh.
            combo.SelectionChanged += async (sender, e) =>
            {
                ClearError(0);
                string sval = null;
                if (e.AddedItems.Count > 0)
                {
                    var item = (ComboBoxItem)e.AddedItems[0];
                    sval = (string)item.Tag;
                }
                _values[0] = sval;
                if (sval != null && _p.QueryParameterSpecified && _p.QueryParameter)
                {
                    // Refresh other parameters, since this may change the other parameters (i.e. in nested query based parameters)
                    await _viewer.RefreshParameters(_p.Name);
                }
            };
            

            return combo;
        }

        /// <summary>
        /// Items whose value appears anywhere in _values start selected. Every selection change
        /// rebuilds _values from SelectedItems, so the values follow the order the list reports.
        /// </summary>
        private Control CreateMultiValueList()
        {
            var p = _p;
            var lb = new ListBox() { SelectionMode = SelectionMode.Multiple, Width = InputFieldWidth };
            foreach (var v in p.ValidValues)
            {
                var item = new ListBoxItem();
                item.Content = v.Label;
                item.Tag = v.Value;
                for (int i = 0; i < _values.Length; i++)
                {
                    if (_values[i] == v.Value)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
                lb.Items.Add(item);
            }
            lb.SelectionChanged += (sender, e) =>
            {
                ClearError(0);
                int count = lb.SelectedItems.Count;
                // A new array is made on each change; clearing the selection leaves it empty,
                // which CheckValue rejects.
                _values = new string[count];
                for (int i = 0; i < count; i++)
                {
                    var item = (ListBoxItem)lb.SelectedItems[i];
                    _values[i] = (string)item.Tag;
                }
            };
            return lb;
        }

        #endregion

        #region Params

        /// <summary>
        /// Applies a freshly queried description of this parameter. Single-valued parameters
        /// without valid values are left unchanged so typed text is kept. Multi-valued parameters
        /// without valid values get new fields for the new defaults; those with valid values get a
        /// rebuilt list; single-valued ones get a rebuilt combo.
        /// </summary>
        internal void UpdateQueryBasedParameter(ReportParameter p)
        {
            if (!_isMultiValue && _p.ValidValues == null)
            {
                return;
            }    
            var defValues = p.DefaultValues;
            var vv = p.ValidValues;
            if (_isMultiValue)
            {
                _values = defValues ?? (new string[] { });
                if (_p.ValidValues == null)
                {
                    // no valid values, remove all ui elements and recreate
                    var uie = _container.Children[0];
                    _container.Children.Clear();
                    _container.Children.Add(uie);

                    int count = _values.Length;
                    _inputElements = new Control[count];
                    _errTextBlocks = new TextBlock[count];

                    ParameterTypeEnum type = p.TypeSpecified ? p.Type : ParameterTypeEnum.String;
                    for (int i = 0; i < count; i++)
                    {
                        var err = new TextBlock
                        {
                            Style = (Style)_viewer._parametersControl.Resources["rpErrText"],
                            Visibility = Visibility.Collapsed
                        };
                        _errTextBlocks[i] = err;

                        Control c = null;
                        switch (type)
                        {
                            case ParameterTypeEnum.String:
                                c = CreateStringField(i);
                                break;
                            case ParameterTypeEnum.Integer:
                                c = CreateIntegerField(i);
                                break;
                            case ParameterTypeEnum.Float:
                                c = CreateFloatField(i);
                                break;
                            case ParameterTypeEnum.DateTime:
                                c = CreateDateTimeField(i);
                                break;
                            case ParameterTypeEnum.Boolean:
                                c = CreateBooleanField(i);
                                break;
                        }
                        _inputElements[i] = c;
                        _container.Children.Add(c);
                        _container.Children.Add(err);
                    }
                }
                else
                {
                    var lb = (ListBox)_inputElements[0];
                    // The new defaults are kept aside and written back after the items are
                    // rebuilt, so any SelectionChanged raised while clearing and re-adding cannot
                    // leave _values holding only part of the selection.
                    var selected = _values;
                    lb.Items.Clear();
                    for (int i = 0; i < vv.Length; i++)
                    {
                        var val = vv[i];
                        var item = new ListBoxItem();
                        item.Content = val.Label;
                        item.Tag = val.Value;
                        for (int k = 0; k < selected.Length; k++)
                        {
                            if (selected[k] == val.Value)
                            {
                                item.IsSelected = true;
                                break;
                            }
                        }
                        lb.Items.Add(item);
                    }
                    _values = selected;
                }
            }
            else
            {
                // Rebuilt like CreateSelectorCombo, except that a default matching no valid value
                // is dropped without showing an error.
                var combo = (ComboBox)_inputElements[0];
                combo.Items.Clear();
                string val = null;
                if (defValues != null && defValues.Length > 0)
                {
                    val = defValues[0];
                }

                if (val == null)
                {
                    // add empty item.
                    var item = new ComboBoxItem();
                    item.Content = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SelectorComboSelectText;
                    item.Tag = null;
                    combo.Items.Add(item);
                }

                for (int i = 0; i < vv.Length; i++)
                {
                    var item = new ComboBoxItem();
                    item.Content = vv[i].Label;
                    item.Tag = vv[i].Value;
                    combo.Items.Add(item);
                }

                int selectIndex = 0;
                if (val != null)
                {
                    selectIndex = -1;
                    for (int i = 0; i < vv.Length; i++)
                    {
                        if (vv[i].Value == val)
                        {
                            selectIndex = i;
                            break;
                        }
                    }
                    if (selectIndex < 0)
                    {
                        val = null;
                    }
                }
                // Null here means no default or no match, so CheckValue will ask the user to
                // choose.
                _values[0] = val;

                // The selection handler from CreateSelectorCombo is still subscribed, so a change
                // raised here runs it against the rebuilt items.
                combo.SelectedIndex = selectIndex;
            }
        }

        /// <summary>
        /// Show an error message for a specified input element.
        /// </summary>
        /// <param name="i">Index of an input element.</param>
        /// <param name="errMessage">Error message to show.</param>
        internal void SetError(int i, string errMessage, bool focus = true)
        {
            if (i < _inputElements.Length)
            {
                var tb = _errTextBlocks[i];
                tb.Visibility = Visibility.Visible;
                tb.Text = errMessage;
                if(focus)
                    _inputElements[i].Focus(FocusState.Programmatic);
            }
        }

        /// <summary>
        /// No bounds check: callers pass only indexes of inputs that exist.
        /// </summary>
        private void ClearError(int i)
        {
            var tb = _errTextBlocks[i];
            tb.Visibility = Visibility.Collapsed;
            tb.Text = string.Empty;
        }

        /// <summary>
        /// Validates and normalizes the entered values, stopping at the first failure with an error
        /// shown and focus moved there; fields checked before it have already written their values.
        /// A nullable parameter set to null passes without checks, and for valid-value controls
        /// only a selection is required.
        /// </summary>
        internal bool CheckValue()
        {
            if (_isNullable && _isNull)
            {
               return true;
            }

            if (_p.ValidValues != null)
            {
                if (_isMultiValue)
                {
                    if (_values.Length == 0)
                    {
                        SetError(0, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.NoSelectedItems);
                        return false;
                    }
                }
                else
                {
                    if (_values[0] == null)
                    {
                        SetError(0, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ValueIsNotSelected);
                        return false;
                    }
                }
            }
            else
            {
                ParameterTypeEnum type = _p.TypeSpecified ? _p.Type : ParameterTypeEnum.String;
                for (int i = 0; i < _inputElements.Length; i++)
                {
                    switch (type)
                    {
                        case ParameterTypeEnum.String:
                            {
                                string val = ((TextBox)_inputElements[i]).Text;
                                if(val.Length == 0)
                                {
                                    // check if blank allowed.
                                    bool notNubAllowed = !_p.AllowBlankSpecified || !_p.AllowBlank;
                                    if(notNubAllowed)
                                    {
                                        SetError(i, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid);
                                        return false;
                                    }
                                }
                                _values[i] = val;
                                break;
                            }
                        case ParameterTypeEnum.Integer:
                            {
                                string val = ((TextBox)_inputElements[i]).Text;
                                long lval;
                                // Parsing uses the current culture and the integer is written back
                                // in the invariant culture, so " 42" becomes "42".
                                if (val.Length == 0 || !long.TryParse(val, out lval))
                                {
                                    if (val.Length == 0)
                                    {
                                        SetError(i, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid);
                                    }
                                    else
                                    {
                                        SetError(i, string.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingInt, val));
                                    }
                                    return false;
                                }

                                _values[i] = lval.ToString(CultureInfo.InvariantCulture);
                                break;
                            }
                        case ParameterTypeEnum.Float:
                            {
                                string val = ((TextBox)_inputElements[i]).Text;
                                double dval;
                                if (val.Length == 0 || !double.TryParse(val, out dval))
                                {
                                    if (val.Length == 0)
                                    {
                                        SetError(i, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid);
                                    }
                                    else
                                    {
                                        SetError(i, string.Format(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingFloat, val));
                                    }
                                    return false;
                                }

                                // Stored in invariant form regardless of how the user typed it,
                                // e.g. "2.50" becomes "2.5".
                                _values[i] = dval.ToString(CultureInfo.InvariantCulture);
                                break;
                            }
                        case ParameterTypeEnum.DateTime:
                            {
                                // Date and boolean fields cannot be empty; reading the control
                                // here overwrites a default that failed to parse and never
                                // triggered a change event.
                                UpdateDateTimeField(i);
                                break;
                            }
                        case ParameterTypeEnum.Boolean:
                            {
                                UpdateBooleanField(i);
                                break;
                            }
                    }
                }
            }
            return true;
        }

        private void UpdateDateTimeField(int i)
        {
            // The "d" format gives the current culture's short date pattern, date part only, so
            // time and offset are dropped.
            _values[i] = ((DatePicker)_inputElements[i]).Date.ToString("d");
        }

        private void UpdateBooleanField(int i)
        {
            // Lowercase literals are always written, whatever case the default used.
            _values[i] = ((ToggleSwitch)_inputElements[i]).IsOn ? "true" : "false";
        }

        /// <summary>
        /// Convert ui value to string value and add to parameter list.
        /// </summary>
        internal void AddValues(List<ParameterValue> valueList)
        {
            if (_isNullable && _isNull)
            {
                valueList.Add(new ParameterValue() { Name = _p.Name, Value = null, });
            }
            else
            {
                for (int i = 0; i < _values.Length; i++)
                {
                    valueList.Add(new ParameterValue() { Name = _p.Name, Value = _values[i], });
                }
            }
        }

        #endregion Params
    }
}
