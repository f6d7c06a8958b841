using System;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Edits a text parameter in a single-line text box.
    /// </summary>
    class StringParamSection : BaseParamSection
    {
        InputTextBox _textBox;

        /// <summary>
        /// Gets a value which indicates whether to check null value.
        /// </summary>
        internal override bool NeedNullCheck
        {
            get
            {
                // A null check is needed only when blank values are allowed.
                return _p.AllowBlank;
            }
        }

        internal override void CreateBody(InputComponentCollection coll)
        {
            // create input control
            _textBox = new InputTextBox();

            // set infinite input length as 32K as that is not specified        
            int l = Parameter.MaxLength;
            // A MaxLength of zero or less means no limit was given, and 32767 is used as the cap.
            if (l <= 0)
                l = 32767;

            _textBox.MaxLength = l;

            // common handler for all value changes
            _textBox.ChangeCommitted += (sender, e) => OnValueChanged();

            // add to layout
            coll.Add(_textBox);
        }
        internal override void InternalUpdateWidth(int width)
        {
            _textBox.Width = width;
        }
        internal override void InternalCopyValueToSection()
        {
            // render empty string by default
            bool dataCopied = false;
            // IsNull should be ignored when AllowBlank is false,
            // because if you define IsNull=true, you must not have empty value
            if (!_p.AllowBlank || !IsNull)
            {
                if (_p.Value is System.String)
                {
                    _textBox.Text = (string)_p.Value;
                    dataCopied = true;
                }
            }

            if (!dataCopied)
            {
                _textBox.Text = string.Empty;
                // With AllowBlank set and a non-null value, an empty string is written back, so a
                // non-string value becomes "" in the parameter.
                if (_p.AllowBlank && !IsNull)
                {
                    CopyValueToParameter();
                }
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // get contents of the editor and use it if requested or the
            // text itself is not empty
            string s = _textBox.Text;
            // With AllowBlank set, an empty box stores ""; otherwise it stores null.
            _p.Value = (_p.AllowBlank || !string.IsNullOrEmpty(s)) ? s : null;
        }

        /// <summary>
        /// With AllowBlank set, an empty box still counts as having a value.
        /// </summary>
        internal override bool HasValue()
        {
            // just make sure the string box contains some value
            return _p.AllowBlank || !string.IsNullOrEmpty(_textBox.Text);
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            // Empty text is an error only when blank and null are both disallowed. The result
            // stays true, and the message goes through errMsg.
            if (!_p.AllowBlank && !_p.Nullable && string.IsNullOrEmpty(_textBox.Text))
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            }
            return true;
        }

        internal override void UpdateEnabled(bool enabled)
        {
            _textBox.Enabled = enabled;
        }
        internal override void InternalFocus()
        {
            _textBox.Focus();
        }
    }
}
