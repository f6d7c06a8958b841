using System;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF acro form base radio and check box field.
    /// </summary>
    public abstract class PdfRadioCheckBase : PdfFieldBase
    {
        private CheckmarkType _type;

        /// <summary>
        /// Gets or sets the check-mark type which indicate checked value of field.
        /// </summary>
        public CheckmarkType CheckmarkType
        {
            get
            {
                // An unset type resolves by subclass: radio buttons read Circle and check boxes
                // read Check. The stored value stays Default.
                if (_type == CheckmarkType.Default)
                {
                    if (this is PdfRadioButton)
                    {
                        return CheckmarkType.Circle;
                    }
                    else if (this is PdfCheckBox)
                    {
                        return CheckmarkType.Check;
                    }
                }
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Gets or sets whether field is checked.
        /// </summary>
        public bool Checked
        {
            get
            {
                // Only a stored bool true counts as checked. Strings and other objects read as
                // unchecked.
                if (!(_value is bool)) return false;
                return (bool)_value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Gets or sets text of the field.
        /// </summary>
        public override string Text
        {
            get
            {
                // Text is always exactly "Yes" or "Off", whatever was stored.
                if (!(_value is bool) || !(bool)_value) return "Off";
                return "Yes";
            }
            set
            {
                // Only "Yes" or "True", compared case-sensitively, check the field. Null, "yes"
                // and everything else store false.
                _value = (value != null && (value.Equals("Yes") || value.Equals("True")));
            }
        }

        /// <summary>
        /// Gets or sets default text of the field.
        /// </summary>
        public override string DefaultText
        {
            get
            {
                if (!(_defaultValue is bool) || !(bool)_defaultValue) return "Off";
                return "Yes";
            }
            set
            {
                // Default text follows the same rule, so "true" in lower case stores false.
                _defaultValue = (value != null && (value.Equals("Yes") || value.Equals("True")));
            }
        }
    }
}
