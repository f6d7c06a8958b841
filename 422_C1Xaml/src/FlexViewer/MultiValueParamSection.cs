/*
 * Edits a multi-value parameter as text, one value per line in a multi-line text box. Values are
 * shown by formatting each array element with ValueToString. They are read back by splitting the
 * text on line breaks and parsing each line with GetValue for the parameter's data type. Empty
 * lines are allowed and give no value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Windows.UI.Xaml;
using Style = Windows.UI.Xaml.Style;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    internal class MultiValueParamSection : BaseParamSection
    {
        TextBox TextBox
        {
            get
            {
                return (_inputElement as TextBox);
            }
        }

        internal override FrameworkElement CreateInputElement()
        {
            TextBox tb = new TextBox();
            tb.Style = (Style)_pView.Resources["rpTextCombo"];

            tb.Height = MultiValueHeight;
            tb.AcceptsReturn = true;
            // With no wrapping, a long value never appears split across two lines.
            tb.TextWrapping = TextWrapping.NoWrap;

            tb.TextChanged += (sender, e) =>
            {
                HideErrText();
            };

            return (tb);
        }

        internal override void InternalCopyValueToSection()
        {
            bool found = false;
            // A single value is shown as a one-line list, and null elements are left out, so [1,
            // null, 3] shows 1 and 3 on two lines.
            object value = CoerceValue(_p.Value);
            if (value != null)
            {
                object[] arr = value as object[];
                if (arr == null)
                {
                    arr = new object[] { value };
                }
                StringBuilder sb = new StringBuilder();
                for(int i=0; i<arr.Length; i++)
                {
                    string s = ValueToString(arr[i]);
                    if (s!=null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        sb.Append(s);
                    }
                }
                TextBox.Text = Convert.ToString(sb);
                found = true;
            }
            if (!found)
            {
                TextBox.Text = string.Empty;
            }
        }

        internal override bool IsNull
        {
            get
            {
                return _p.Nullable && string.IsNullOrEmpty(TextBox.Text);
            }
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            string s = TextBox.Text;
            // An empty box on a non-nullable parameter sets the message yet returns true, so
            // CheckValue shows it and CopyValueToParameter leaves the value as it is.
            if(!_p.Nullable && string.IsNullOrEmpty(s))
            {
                errMsg = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.EmptyNotValid;
                return (true);
            }
            // Splits on any line break with empty lines kept; GetValue accepts them and they
            // give no value.
            var lines = s.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            object v;
            // Stops at the first line that fails to parse and returns false, so nothing is copied;
            // for an Integer parameter, the lines "1" and "x" report the error for x. If every
            // line parses, errMsg ends null and the error line is hidden.
            foreach(string line in lines)
            {
                errMsg = GetValue(line, out v);
                if (errMsg != null)
                {
                    return (false);
                }
            }
            return (true);
        }

		internal override void CopyValueToParameter()
		{
            string s = TextBox.Text;
            if (string.IsNullOrEmpty(s))
            {
                if (_p.Nullable)
                {
                    _p.Value = null;
                }
                return;
            }

            // Lines that give no value are dropped, so "1", "", "2" becomes [1, 2]. Text made only
            // of line breaks yields an empty array, not null.
            var lines = s.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            var list = new List<object>();
            object v;
            foreach (string line in lines)
            {
                GetValue(line, out v);
                if (v != null)
                {
                    list.Add(v);
                }
            }
            _p.Value = list.ToArray();
        }
	}
}
