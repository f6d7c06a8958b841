#if WINRT
using C1.Xaml.Document;
using System;
using System.Collections.Generic;
using C1.Silverlight.SsrsViewer.Resources;
using System.Text;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml;
using Style = Windows.UI.Xaml.Style;

namespace C1.Xaml.SsrsViewer
{
    // A combo box that displays AllowedValues
    class ComboParamSection : BaseParamSection
    {
        // true if the user has selected a new value for the parameter
        bool _valueUpdated;

        ComboBox ComboBox { get { return (ComboBox)_inputElement; } }

        // Create an input element that allows choice from a list of values
        internal override Control CreateInputElement()
        {
            // 创建一个下拉框，含有选择值
            ComboBox res = new ComboBox();
            res.Width = 300;
            res.Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"];

            res.SelectionChanged += (sender, e) =>
                {
                    _valueUpdated = true;
                    HideErrText();
                };

            res.DropDownClosed += async (sender, e) =>
                {
                    if (_valueUpdated)
                    {
                        _valueUpdated = false;
                        // this will cause the control to be disabled
                        await OnValueChanged();
                    }
                };

            return res;
        }

        // Copy the AllowedValues into the ComboBox
        internal override void InternalCopyValueToSection()
        {
            // fill the combobox items with allowed values (avoiding duplicates)
            LabeledValues avalues = _p.AllowedValues;
            ComboBox cb = ComboBox;

            // remove the existing items
            ItemCollection items = cb.Items;
            items.Clear();

            // fill the items from the parameter                 
            int nullIndex = -1;
            object defaultValue = null;
            for (int i = 0; i < avalues.Count; i++)
            {
                LabeledValue lbv = avalues[i];
                defaultValue = lbv.Value;
                bool avar = false;
                for (int j = 0; j < i; j++)
                {
                    LabeledValue lbvVar = avalues[j];
                    if (lbv.Label == lbvVar.Label)
                    {
                        if (defaultValue != null)
                        {
                            avar = defaultValue.Equals(lbvVar.Value);
                        }
                        else
                        {
                            avar = lbvVar.Value == null;
                        }
                        if (avar)
                        {
                            break;
                        }
                    }
                }

                // don't duplicate, and start an empty parameter
                if (!avar)
                {
                    ComboBoxItem l = new ComboBoxItem();
                    // set the user readable string and tag
                    l.Content = lbv.Label;

                    if (defaultValue == null)
                    {
                        nullIndex = items.Count;
                        // 不将该项设置Tag 用于识别其是否为空
                    }
                    else
                    {
                        l.Tag = defaultValue;
                    }

                    items.Add(l);
                }
            }
            ComboBoxItem cmbItem;
            if (nullIndex < 0 && _p.Nullable)
            {
                // supply a "None" option
                cmbItem = new ComboBoxItem();
                cmbItem.Content = C1_SsrsViewer.NoneLabel;
                items.Insert(0, cmbItem);

                nullIndex = 0;
            }

            cb.IsEnabled = (items.Count > 0);

            // select the value passed from the server, or first value
            bool isSelected = false;
            defaultValue = _p.Value;
            for (int index = 0; index < items.Count; index++)
            {
                if (defaultValue == null)
                {
                    if ((((ComboBoxItem)items[index]).Tag) == null)
                    {
                        isSelected = true;
                    }
                }
                else if (defaultValue.Equals(((ComboBoxItem)items[index]).Tag))
                {
                    isSelected = true;
                }
                if (isSelected == true)
                {
                    cb.SelectedIndex = index;
                    break;
                }
            }
            if (!isSelected)
            {
                CopyValueToParameter();
                if (_p.Nullable)
                {
                    cb.SelectedIndex = nullIndex;
                }
                else
                {
                    // combobox item "Select" put in index 0 when the param don't nullable
                    ComboBoxItem comboSelect = new ComboBoxItem();
                    comboSelect.Content = C1_SsrsViewer.SelectorComboSelectText;
                    items.Insert(0, comboSelect);
                    cb.SelectedIndex = 0;
                }
            }
        }

        // 下拉框值是否为空
        internal override bool IsNull
        {
            get
            {
                int index = (ComboBox).SelectedIndex;
                return index < 0 || (((ComboBoxItem)ComboBox.Items[index]).Tag) == null;
            }
        }

        // 获取下拉框选择值
        internal override bool InternalCheckValue(ref string errMsg)
        {
            object value = null;
            ComboBox cb = ComboBox;
            int index = cb.SelectedIndex;
            if (index >= 0)
            {
                value = ((ComboBoxItem)cb.Items[index]).Tag;
            }
            if (!_p.Nullable && value == null)
            {
                errMsg = C1_SsrsViewer.ValueIsNotSelected;
            }
            return true;
        }

        // Save the value from the ComboBox into the parameter
        internal override void CopyValueToParameter()
        {
            int index = (ComboBox).SelectedIndex;
            object value = index >= 0 ? ((ComboBoxItem)ComboBox.Items[index]).Tag : null;
            if (value != null || _p.Nullable)
            {
                _p.Value = value;
            }
        }
    }

    // A list box that allows for multi-selection
    partial class CheckListParamSection : BaseParamSection
    {
        // keep track of the index of the null entry when in a combobox
        int _nullIndex;

        ListBox ListBox { get { return (ListBox)_inputElement; } }

        // Create the list box, allow multi-selection
        internal override Control CreateInputElement()
        {
            // 创建多选下拉框控件
            ListBox lb = new ListBox();
            lb.Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"];

            // allow multiple selection
            lb.SelectionMode = SelectionMode.Multiple;
            lb.Width = 300;

            lb.SelectionChanged += (sender, e) =>
            {
                HideErrText();
            };
            return lb;
        }

        // 判断多选下拉框值是否为null
        internal override bool IsNull
        {
            get
            {
                return _p.Nullable && ListBox.SelectedItems.Count == 0;
            }
        }

        // 检验多选下拉框值的有效性
        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && ListBox.SelectedItems.Count == 0)
            {
                errMsg = C1_SsrsViewer.ValueIsNotSelected;
            }
            return true;
        }

        // 获取多选下拉框选择的值
        internal override void CopyValueToParameter()
        {
            IList<object> selecteds = ListBox.SelectedItems;
            int n = selecteds.Count;

            // don't set to empty array -> set to null if nullable
            if (n == 0)
            {
                if (_p.Nullable)
                {
                    _p.Value = null;
                }
                return;
            }

            var values = new object[n];
            for (int i = 0; i < n; i++)
            {
                values[i] = ((ListBoxItem)selecteds[i]).Tag;
            }
            _p.Value = values;
        }
    }

    class MultiValueParamSection : BaseParamSection
    {
        TextBox TextBox { get { return (TextBox)_inputElement; } }

        // 创建多行编辑框
        internal override Control CreateInputElement()
        {
            // 创建一个包含多行编辑框的参数节
            TextBox tb = new TextBox();
            tb.Width = 300;
            tb.Height = 100;
            tb.AcceptsReturn = true;
            tb.TextWrapping = TextWrapping.NoWrap;
            tb.Style = (Style)_viewer._parametersControl.Resources["rpTextCombo"];

            // respond to text changes
            tb.TextChanged += (sender, e) =>
                {
                    HideErrText();
                };

            return tb;
        }

        // Put the value in a text box, 1 value per line
        internal override void InternalCopyValueToSection()
        {
            bool isSetValue = false;
            object pValue = _p.Value;
            if (pValue != null)
            {
                object[] values = pValue as object[];
                if (values == null)
                {
                    values = new object[] { pValue };
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < values.Length; i++)
                {
                    string s = ValueToString(values[i]);
                    if (s != null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        sb.Append(s);
                    }
                }
                TextBox.Text = sb.ToString();
                isSetValue = true;
            }
            if (!isSetValue)
            {
                TextBox.Text = string.Empty;
            }
        }

        // Returns true if there is no text in the TextBox
        internal override bool IsNull
        {
            get { return _p.Nullable && string.IsNullOrEmpty(TextBox.Text); }
        }

        // Check whether the value in the TextBox is compatible with the parameter
        internal override bool InternalCheckValue(ref string errMsg)
        {
            string txt = TextBox.Text;
            if (!_p.Nullable && string.IsNullOrEmpty(txt))
            {
                errMsg = C1_SsrsViewer.EmptyNotValid;
                return true;
            }
            string[] lines = txt.Split(new string [] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            foreach (string line in lines)
            {
                object val;
                errMsg = GetValue(line, out val);
                if (errMsg != null)
                {
                    return false;
                }
            }
            return true;
        }

        // Save the unencoded value from the TextBox into the parameter
        internal override void CopyValueToParameter()
        {
            string txt = TextBox.Text;
            if (string.IsNullOrEmpty(txt))
            {
                if (_p.Nullable)
                {
                    _p.Value = null;
                }
                return;
            }
            List<object> values = new List<object>();
            string[] lines = txt.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            foreach (string line in lines)
            {
                object val;
                GetValue(line, out val);
                if (val != null)
                {
                    values.Add(val);
                }
            }

            _p.Value = values.ToArray();
        }
    }

    // A checkbox that contains a ToggleSwitch on/off
    class BooleanParamSection : BaseParamSection
    {
        CheckBox _chkBox;

        ToggleSwitch ToggleSwitch {  get { return (ToggleSwitch)_inputElement; } }

        // 通过单选按钮，引导用户输入参数
        internal override void Focus()
        {
            if (_p.Nullable)
            {
                if (!_chkBox.IsChecked.Value)
                {
                    _chkBox.Focus(FocusState.Programmatic);
                    return;
                }
            }
            base.Focus();
        }

        // Create a checkbox in the header if param is nullable
        internal override UIElement CreateHeader()
        {
            if (!_p.Nullable)
            {
                return base.CreateHeader();
            }
            CheckBox chkBox = new CheckBox();
            chkBox.Style = (Style)_viewer._parametersControl.Resources["rpNullablePromptText"];
            chkBox.Content = (_p.Prompt ?? _p.Name);
            chkBox.Unchecked += (sender, e) =>
                {
                    ToggleSwitch.IsEnabled = false;
                };
            chkBox.Checked += (sender, e) =>
                {
                    ToggleSwitch.IsEnabled = true;
                };

            _chkBox = chkBox;

            return _chkBox;
        }

        // Create a switch that will turn on/off
        internal override Control CreateInputElement()
        {
            // 创建一个开启/关闭 开关
            ToggleSwitch res = new ToggleSwitch();
            res.Style = (Style)_viewer._parametersControl.Resources["rpBoolSwitch"];
            // 开关开启关闭状态描述文字
            res.OnContent = C1_SsrsViewer.ToggleOnContent;
            res.OffContent = C1_SsrsViewer.ToggleOffContent;

            // notice changes of state
            res.Toggled += async (sender, e) =>
                {
                    HideErrText();
                    // this will cause the control to be disabled
                    await OnValueChanged();
                };
            return res;
        }

        // 将参数值赋值到单选框
        internal override void InternalCopyValueToSection()
        {
            bool isNull = false;
            if (_p.Value is bool)
            {
                ToggleSwitch.IsOn = (bool)_p.Value;
            } 
            else
            {
                isNull = true;
            }
            if (_p.Nullable)
            {
                 _chkBox.IsChecked = !isNull;
                ToggleSwitch.IsEnabled = !isNull;
            }
        }

        // 开关值是否为空
        internal override bool IsNull
        {
            get
            {
                if (_p.Nullable)
                {
                    return !_chkBox.IsChecked.Value;
                }
                return false;
            }
        }

        // 获取开关的状态
        internal override bool InternalCheckValue(ref string errMsg)
        {
            // we always have a valid true/false value
            return true;
        }

        // Copy the state of the switch to the parameter
        internal override void CopyValueToParameter()
        {
            if (!IsNull)
            {
                _p.Value = ToggleSwitch.IsOn;
            }
            else
            {
                _p.Value = null;
            }
        }
    }
}
#endif
