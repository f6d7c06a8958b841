using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The date picker's element: a text box that shows the date in the picker's format and parses what is typed,
    /// and a drop-down button that opens the calendar (XInputDatePickerPane in a DatePickerPopupForm). While the
    /// calendar is open it edits <see cref="EditableValue"/>; CalendarCommitChanges takes it as the value,
    /// CalendarCancelChanges drops it. Written from its callers (InputDatePicker, XInputCalendar, the pane and the
    /// popup form), on the pattern of the combo box's element.
    /// </summary>
    internal class XInputDatePicker : XInputDropDown
    {
        private HitTestableDockPanel _dockPanel;
        private InputTextBoxElement _textBoxElement;
        private RowPanel _dropDownCell;

        private DateTime _value = DateTime.Today;
        private DateTime _editableValue = DateTime.Today;
        private bool _valueIsNull;
        private string _format = "d";
        private DateTimeFormatInfo _dateFormat;
        private string _cueBanner = string.Empty;
        private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
        private bool _showToday = true;
        private bool _isReadOnly;

        internal XInputDatePicker(InputDatePicker inputDatePicker)
            : base(inputDatePicker)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _dockPanel = new HitTestableDockPanel(this);
            _textBoxElement = new InputTextBoxElement(this);
            _dropDownCell = new RowPanel();
            Children.Add(_dockPanel);
            _dockPanel.AddChild(DropDownElement, DockStyle.Right);
            _dockPanel.AddChild(_textBoxElement, DockStyle.Fill);
            DropDownElement.Children.Add(_dropDownCell);

            TextBox textBox = _textBoxElement.TextBox;
            textBox.Multiline = false;
            textBox.TabStop = false;
            textBox.Validating += TextBox_Validating;
            // the component is still being built, so its date format (and its PrepareDateFormat) is not asked yet
            textBox.Text = _value.ToString(_format, CultureInfo.CurrentCulture);
        }

        private InputDatePicker InputDatePicker
        {
            get { return (InputDatePicker)InputComponent; }
        }

        /// <summary>The text box the date is typed in.</summary>
        internal TextBox TextBox
        {
            get { return _textBoxElement.TextBox; }
        }

        internal override Element ContentElement
        {
            get { return _dockPanel; }
        }

        #region value and format

        /// <summary>The picker's date.</summary>
        internal DateTime Value
        {
            get { return _value; }
            set
            {
                if (_value != value || _valueIsNull)
                {
                    _value = value;
                    _valueIsNull = false;
                    _editableValue = value;
                    UpdateText();
                    InputDatePicker.RaiseValueChanged();
                }
            }
        }

        /// <summary>True when the picker holds no date (its text is empty).</summary>
        internal bool ValueIsNull
        {
            get { return _valueIsNull; }
            set
            {
                if (_valueIsNull != value)
                {
                    _valueIsNull = value;
                    UpdateText();
                    InputDatePicker.RaiseValueChanged();
                }
            }
        }

        /// <summary>The date the open calendar shows and moves; it becomes the value on commit.</summary>
        internal DateTime EditableValue
        {
            get { return _editableValue; }
            set { _editableValue = value; }
        }

        /// <summary>The format string the date is shown in ("d" by default).</summary>
        internal string Format
        {
            get { return _format; }
            set
            {
                if (_format != value)
                {
                    _format = string.IsNullOrEmpty(value) ? "d" : value;
                    _dateFormat = null;
                    UpdateText();
                    InputDatePicker.RaiseFormatChanged();
                }
            }
        }

        /// <summary>The culture's date format the picker shows and parses with; handlers of the picker's
        /// PrepareDateFormat may change it when it is made.</summary>
        internal DateTimeFormatInfo DateFormat
        {
            get
            {
                if (_dateFormat == null)
                {
                    _dateFormat = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
                    InputDatePicker.RaisePrepareDateFormat();
                }
                return _dateFormat;
            }
        }

        internal string CueBanner
        {
            get { return _cueBanner; }
            set { _cueBanner = value ?? string.Empty; }
        }

        internal HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                _textAlign = value;
                TextBox.TextAlign = value;
            }
        }

        /// <summary>Whether the calendar shows today's date at its bottom.</summary>
        internal bool ShowToday
        {
            get { return _showToday; }
            set { _showToday = value; }
        }

        internal bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                TextBox.ReadOnly = value;
            }
        }

        private void UpdateText()
        {
            TextBox.Text = _valueIsNull ? string.Empty : _value.ToString(_format, DateFormat);
        }

        // what is typed becomes the value when it parses; an empty text clears it; else the text goes back;
        // a change is committed
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            string text = TextBox.Text.Trim();
            DateTime date;
            bool wasNull = _valueIsNull;
            DateTime old = _value;
            if (text.Length == 0)
                ValueIsNull = true;
            else if (DateTime.TryParse(text, DateFormat, DateTimeStyles.None, out date))
                Value = date;
            else
                UpdateText();
            RaiseChangeCommitted(wasNull, old);
        }

        private void RaiseChangeCommitted(bool wasNull, DateTime old)
        {
            if (wasNull != _valueIsNull || old != _value)
                InputComponent.RaiseChangeCommitted();
        }

        #endregion

        #region calendar

        /// <summary>The calendar's date becomes the value (a change is committed) and the calendar closes.</summary>
        internal void CalendarCommitChanges()
        {
            bool wasNull = _valueIsNull;
            DateTime old = _value;
            Value = _editableValue;
            RaiseChangeCommitted(wasNull, old);
            IsDroppedDown = false;
            InputDatePicker.RaiseDateClick();
        }

        /// <summary>The calendar closes and the value stays.</summary>
        internal void CalendarCancelChanges()
        {
            _editableValue = _value;
            IsDroppedDown = false;
        }

        internal override void OnDroppingDown()
        {
            _editableValue = _valueIsNull ? DateTime.Today : _value;
            base.OnDroppingDown();
        }

        internal override XInputDropDownPane CreateDropDownPane()
        {
            return new XInputDatePickerPane(this);
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new DatePickerPopupForm(this);
        }

        #endregion

        #region styles

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            CustomMode = true;
            UpdateHW();
            CustomStyle customStyle = InputComponent.Style;
            Style = customStyle.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
            _dockPanel.Style = xss[XCoreStyles.BoxElement];
            _textBoxElement.Style = customStyle.GetTextStyle(xss[XElementStyles.ComboTextBox], true);
            DropDownElement.Style = xss[XCoreStyles.SpreadContents];
            _dropDownCell.Style = xss[XElementStyles.DatePickerDropDown];
            _dropDownCell.Size = xss.ZoomSize(xss.InputStyle.GlyphSet.GetSize(StyleGlyph.DateDropDown));
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            CustomMode = false;
            UpdateHW();
            CustomStyle customStyle = InputComponent.Style;
            Style = customStyle.CustomizeStyle(tss[CoreStyles.TopAlignedElement]);
            UpdatePadding();
            _dockPanel.Style = tss[CoreStyles.OuterElement];
            _textBoxElement.Style = customStyle.GetTextStyle(tss[CoreStyles.TextBoxElement], true);
            DropDownElement.Style = tss[CoreStyles.DropDownDateElement];
            _dropDownCell.Style = tss[CoreStyles.DropDownDateArrow];
        }

        #endregion
    }
}
