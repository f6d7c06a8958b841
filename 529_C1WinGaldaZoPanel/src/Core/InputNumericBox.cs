using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Represents a numeric editor in an input panel: a text box that shows its value in a standard .NET
    /// numeric format and takes only a number. Written from its callers (the panel's binding, the text box
    /// element's clipboard handling, the designer's pattern converters).
    /// </summary>
    [ToolboxItem(false)]
    public partial class InputNumericBox : InputComponent
    {
        private InputNumberFormat _standardFormat = InputNumberFormat.Number;

        /// <summary>Initializes a new instance of the <see cref="InputNumericBox"/> class.</summary>
        public InputNumericBox()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputNumericBox(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputNumericBox;
        }

        internal XInputNumericBox XInputNumericBox
        {
            get { return (XInputNumericBox)XInputElement; }
        }

        /// <summary>Gets or sets the value.</summary>
        [DefaultValue(typeof(decimal), "0")]
        public decimal Value
        {
            get { return XInputNumericBox.Value; }
            set { XInputNumericBox.Value = value; }
        }

        /// <summary>Gets or sets the standard format the value is shown in.</summary>
        [DefaultValue(InputNumberFormat.Number)]
        public InputNumberFormat StandardFormat
        {
            get { return _standardFormat; }
            set
            {
                _standardFormat = value;
                XInputNumericBox.UpdateText();
            }
        }

        /// <summary>Gets or sets the box's text: the value in its format; a text set is read as typed.</summary>
        public override string Text
        {
            get { return XInputNumericBox.ValueIsNull ? string.Empty : Value.ToString(FormatString, CultureInfo.CurrentCulture); }
            set { XInputNumericBox.Parse(value); }
        }

        // a typed text ("text") or the value in the invariant culture ("value", as Save writes it)
        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            StandardFormat = XmlUtil.Read(node, "standardFormat", InputNumberFormat.Number);
            Minimum = XmlUtil.Read(node, "minimum", decimal.MinValue);
            Maximum = XmlUtil.Read(node, "maximum", decimal.MaxValue);
            Value = XmlUtil.Read(node, "value", 0m);
            string text = XmlUtil.Read<string>(node, "text", null);
            if (text != null)
                Text = text;
            ValueIsNull = XmlUtil.Read(node, "valueIsNull", false);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("numericBox");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "standardFormat", StandardFormat, InputNumberFormat.Number);
            XmlUtil.Write(writer, "minimum", Minimum, decimal.MinValue);
            XmlUtil.Write(writer, "maximum", Maximum, decimal.MaxValue);
            XmlUtil.Write(writer, "value", Value, 0m);
            XmlUtil.Write(writer, "valueIsNull", ValueIsNull, false);
            writer.WriteEndElement();
        }

        /// <summary>The value as the bound field holds it.</summary>
        public override object BoundValue
        {
            get { return Value; }
            set { Value = value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        }

        // the .NET format string of the standard format
        internal string FormatString
        {
            get
            {
                switch (_standardFormat)
                {
                    case InputNumberFormat.Currency: return "C";
                    case InputNumberFormat.Decimal: return "0";
                    case InputNumberFormat.Scientific: return "E";
                    case InputNumberFormat.FixedPoint: return "F";
                    case InputNumberFormat.Percent: return "P";
                    case InputNumberFormat.Number: return "N";
                    default: return "G";
                }
            }
        }
    }

    /// <summary>
    /// The numeric box's element: a text box element (InputTextBoxElement) whose text is the formatted value;
    /// typed text is parsed when the box is left, clipboard pastes take only numbers.
    /// </summary>
    internal partial class XInputNumericBox : XInputElement
    {
        private InputTextBoxElement _textBoxElement;
        private decimal _value;

        internal XInputNumericBox(InputNumericBox inputNumericBox)
            : base(inputNumericBox)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _textBoxElement = new InputTextBoxElement(this);
            Children.Add(_textBoxElement);
            TextBox.Multiline = false;
            TextBox.TabStop = false;
            TextBox.Validating += delegate { Parse(TextBox.Text); };
        }

        private InputNumericBox InputNumericBox
        {
            get { return (InputNumericBox)InputComponent; }
        }

        private TextBox TextBox
        {
            get { return _textBoxElement.TextBox; }
        }

        internal override Element ContentElement
        {
            get { return _textBoxElement; }
        }

        internal decimal Value
        {
            get { return _value; }
            set
            {
                // kept within Minimum..Maximum; a value set shows the box's number again
                value = InputNumericBox.Clamp(value);
                if (_value != value || _valueIsNull)
                {
                    _value = value;
                    _valueIsNull = false;
                    UpdateText();
                    InputNumericBox.RaiseBoundValueChanged(EventArgs.Empty);
                }
            }
        }

        internal void UpdateText()
        {
            if (TextBox != null)
                TextBox.Text = _valueIsNull ? string.Empty : _value.ToString(InputNumericBox.FormatString, CultureInfo.CurrentCulture);
        }

        // a number typed in any of the culture's notations becomes the value (an empty box, no value); anything
        // else restores the text; a change is committed
        internal void Parse(string text)
        {
            decimal d;
            bool wasNull = _valueIsNull;
            decimal old = _value;
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                ValueIsNull = true;
            else if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                Value = d;
            else
                UpdateText();
            if (wasNull != _valueIsNull || old != _value)
                InputNumericBox.RaiseChangeCommitted();
        }

        /// <summary>Takes a number from the clipboard; other text is ignored.</summary>
        internal void Paste()
        {
            string text = Clipboard.GetText();
            decimal d;
            if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                Value = d;
        }

        /// <summary>Removes the selected text (the value follows when the box is left).</summary>
        internal void ClearSelection()
        {
            TextBox.SelectedText = string.Empty;
        }

        /// <summary>Copies the selected text to the clipboard.</summary>
        internal void CopySelection()
        {
            if (TextBox.SelectionLength > 0)
                Clipboard.SetText(TextBox.SelectedText);
        }

        internal override void OnReadOnlyChanged()
        {
            base.OnReadOnlyChanged();
            TextBox.ReadOnly = ReadOnly;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            CustomMode = true;
            UpdateHW();
            CustomStyle cs = InputComponent.Style;
            Style = cs.GetElementStyle(this, xss[XCoreStyles.BoxElement]);
            _textBoxElement.Style = cs.GetTextStyle(xss[XElementStyles.UpDownTextBox], true);
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            CustomMode = false;
            UpdateHW();
            CustomStyle cs = InputComponent.Style;
            Style = cs.CustomizeStyle(tss[CoreStyles.UpDownTextBox]);
            _textBoxElement.Style = cs.GetTextStyle(tss[CoreStyles.UpDownTextBoxElementNoUpDown], true);
        }
    }

    /// <summary>
    /// Represents a time editor in an input panel: the date picker's editor showing the time of its value
    /// ("T" format).
    /// </summary>
    [ToolboxItem(false)]
    public partial class InputTimePicker : InputDatePicker
    {
        /// <summary>Initializes a new instance of the <see cref="InputTimePicker"/> class.</summary>
        public InputTimePicker()
        {
            Format = "T";
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputTimePicker;
        }

        // a time picker with no format of its own shows the long time, as a new one does
        internal override void Load(System.Xml.XmlNode node)
        {
            base.Load(node);
            if (XmlUtil.Read(node, "format", string.Empty).Length == 0)
                Format = "T";
        }
    }
}
