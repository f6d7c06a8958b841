using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    // The later input panel's members the FlexViewer's parameter sections (268_C1WinFlexViewer/src/*ParamSection.cs)
    // call, written from those callers: the numeric box's range and empty value, the text box's inner TextBox and
    // its multi-line settings, the menu's check-menu settings, the radio button's group name, the time picker's
    // time-of-day value and standard format. Each works on the component's element and hosted controls.

    public partial class InputNumericBox
    {
        private decimal _minimum = decimal.MinValue;
        private decimal _maximum = decimal.MaxValue;

        /// <summary>Gets or sets the smallest value the box takes; a larger Maximum is raised to it, the value
        /// is clamped.</summary>
        public decimal Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                if (_maximum < value)
                    _maximum = value;
                ClampValue();
            }
        }

        /// <summary>Gets or sets the largest value the box takes; a smaller Minimum is lowered to it, the value
        /// is clamped.</summary>
        public decimal Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                if (_minimum > value)
                    _minimum = value;
                ClampValue();
            }
        }

        /// <summary>Gets or sets whether the box holds no value (it shows empty); setting Value clears it.</summary>
        [DefaultValue(false)]
        public bool ValueIsNull
        {
            get { return XInputNumericBox.ValueIsNull; }
            set { XInputNumericBox.ValueIsNull = value; }
        }

        internal decimal Clamp(decimal value)
        {
            if (value < _minimum)
                return _minimum;
            if (value > _maximum)
                return _maximum;
            return value;
        }

        private void ClampValue()
        {
            if (!ValueIsNull && Value != Clamp(Value))
                Value = Clamp(Value);
        }
    }

    internal partial class XInputNumericBox
    {
        private bool _valueIsNull;

        internal bool ValueIsNull
        {
            get { return _valueIsNull; }
            set
            {
                if (_valueIsNull != value)
                {
                    _valueIsNull = value;
                    UpdateText();
                    InputNumericBox.RaiseBoundValueChanged(EventArgs.Empty);
                }
            }
        }
    }

    public partial class InputTextBox
    {
        /// <summary>Gets the hosted text box.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextBox TextBox
        {
            get { return XInputTextBox.TextBoxControl; }
        }

        /// <summary>Gets or sets whether the box takes several lines.</summary>
        [DefaultValue(false)]
        public bool Multiline
        {
            get { return TextBox.Multiline; }
            set { TextBox.Multiline = value; }
        }

        /// <summary>Gets or sets whether Return types a new line (else it is left to the panel).</summary>
        [DefaultValue(false)]
        public bool AcceptsReturn
        {
            get { return TextBox.AcceptsReturn; }
            set { TextBox.AcceptsReturn = value; }
        }

        /// <summary>Gets or sets whether a multi-line box wraps its lines.</summary>
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return TextBox.WordWrap; }
            set { TextBox.WordWrap = value; }
        }

        /// <summary>Gets or sets the most characters the box takes (typed text is cut there).</summary>
        [DefaultValue(250)]
        public int MaxLength
        {
            get { return TextBox.MaxLength; }
            set { TextBox.MaxLength = value; }
        }
    }

    public partial class InputMenu
    {
        /// <summary>Gets or sets whether clicking an item leaves the menu open (a menu of check items).</summary>
        [DefaultValue(false)]
        public bool NoHideOnItemClick
        {
            get { return XInputMenu.NoHideOnItemClick; }
            set { XInputMenu.NoHideOnItemClick = value; }
        }

        /// <summary>Gets or sets whether the drop-down shows a grip that resizes it.</summary>
        [DefaultValue(false)]
        public bool GripHandleVisible
        {
            get { return XInputMenu.GripHandleVisible; }
            set { XInputMenu.GripHandleVisible = value; }
        }

        /// <summary>Gets or sets the most items the drop-down shows before it scrolls (1 to 100; 0 for all).</summary>
        [DefaultValue(0)]
        public int MaxDropDownItems
        {
            get { return XInputMenu.MaxDropDownItems; }
            set
            {
                if (value != 0)
                {
                    InputUtil.ConstraintGE(value, 1, "MaxDropDownItems");
                    InputUtil.ConstraintLE(value, 100, "MaxDropDownItems");
                }
                XInputMenu.MaxDropDownItems = value;
            }
        }
    }

    public partial class InputRadioButton
    {
        private string _groupName;

        /// <summary>Gets or sets the name of the button's group: checking a button unchecks the buttons of its
        /// owner with the same group name only.</summary>
        [DefaultValue(null)]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = string.IsNullOrEmpty(value) ? null : value; }
        }

        private bool IsSameGroup(InputRadioButton rb)
        {
            return string.Equals(rb._groupName, _groupName, StringComparison.Ordinal);
        }
    }

    public partial class InputTimePicker
    {
        /// <summary>Gets or sets the time of day shown (the date part stays the picker's).</summary>
        public new TimeSpan Value
        {
            get { return base.Value.TimeOfDay; }
            set { base.Value = base.Value.Date.Add(value); }
        }

        /// <summary>Gets or sets the standard time format ("t" short, "T" long; any other format is Custom).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new InputTimeFormat StandardFormat
        {
            get
            {
                if (Format == "t")
                    return InputTimeFormat.ShortTime;
                if (Format == "T")
                    return InputTimeFormat.LongTime;
                return InputTimeFormat.Custom;
            }
            set
            {
                if (value == InputTimeFormat.ShortTime)
                    Format = "t";
                else if (value == InputTimeFormat.LongTime)
                    Format = "T";
            }
        }
    }
}
