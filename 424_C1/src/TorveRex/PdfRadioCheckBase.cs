namespace C1.TorveRex
{
    /// <summary>
    /// Provides methods related to PDF AcroForms radio buttons and check boxes.
    /// </summary>
    public abstract class PdfRadioCheckBase : PdfFieldBase
    {
        private CheckmarkType _type;

        /// <summary>
        /// Gets or sets the type of the checkmark/radio button image to use.
        /// </summary>
        public CheckmarkType CheckmarkType
        {
            get
            {
                // Unspecified resolves by subclass: radio buttons get a circle, check boxes a
                // check. Any other subclass gets Unspecified back.
                if (_type == CheckmarkType.Default)
                {
                    if (this is PdfRadioButton)
                        return CheckmarkType.Circle;
                    if (this is PdfCheckBox)
                        return CheckmarkType.Check;
                }
                return _type;
            }
            set { _type = value; }
        }

        /// <summary>
        /// Gets or sets value that determines if the object is checked.
        /// </summary>
        public bool Checked
        {
            // Any value that isn't a bool, such as null or a string, reads as unchecked.
            get { return _value is bool ? (bool)_value : false; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets value that represents object's value (used in export).
        /// </summary>
        public override string Text
        {
            get
            {
                // The export value is always "Yes" or "Off", whatever string was assigned.
                if (_value is bool && (bool)_value)
                    return "Yes";
                return "Off";
            }
            set
            {
                // Only the exact, case-sensitive strings "Yes" and "True" check the field. "yes",
                // "1" or null store false.
                _value = "Yes".Equals(value) || "True".Equals(value);
            }
        }

        /// <summary>
        /// Gets or sets value that defines the default value of the object.
        /// Used to reset the field to its initial state.
        /// </summary>
        public override string DefaultText
        {
            get
            {
                if (_defaultValue is bool && (bool)_defaultValue)
                    return "Yes";
                return "Off";
            }
            set
            {
                // Same rule as Text: only "Yes" or "True" give a checked default.
                _defaultValue = "Yes".Equals(value) || "True".Equals(value);
            }
        }
    }
}
