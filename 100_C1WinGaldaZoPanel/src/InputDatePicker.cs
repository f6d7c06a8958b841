/*
 * A date input component that holds no date of its own: its properties read and write through an
 * XInputDatePicker element, which CreateElement builds and which is reached by casting
 * XInputElement. Load and Save move its settings to and from an XML node. Both use the invariant
 * culture for the date and treat a missing attribute as its default, so the two methods must
 * change together. BoundValue converts between data-binding values and the date, with DBNull
 * standing for an empty date. The internal Raise methods fire the public events and do nothing
 * once the component is disposed.
 */
namespace C1.Win.GaldaZoPanel
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Xml;
    using C1.Win.GaldaZoPanel.Localization;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Globalization;
    [DefaultEvent("ValueChanged")]
    public class InputDatePicker : InputDropDown
    {
        public InputDatePicker(): base()
        {
        }

        /// <summary>
        /// Every property below casts XInputElement to XInputDatePicker, so the element made here
        /// must be that type before any of them is used.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new XInputDatePicker(this);
        }

        /// <summary>
        /// An absent or empty "value" attribute calls ResetValue, making the date null. A null date
        /// therefore survives a Save and Load round trip, because Save omits the attribute in that
        /// case.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            LoadProperties(node, ElementKeys.DatePicker);
            string value = InputUtil.Read(node, "value", string.Empty);
            if (value.Length > 0)
            {
                // Parsing with InvariantCulture matches the culture Save writes with, so a file
                // saved on one machine reads back the same on another.
                Value = DateTime.Parse(value, CultureInfo.InvariantCulture);
            }
            else
            {
                ResetValue();
            }
            // Each fallback here equals the default that Save leaves out: an empty format,
            // ShowToday true and ReadOnly false.
            Format = InputUtil.Read(node, "format", string.Empty);
            ShowToday = InputUtil.Read(node, "showToday", true);
            ReadOnly = InputUtil.Read(node, "readOnly", false);
            value = InputUtil.Read(node, "textAlign", string.Empty);
            if (value.Length > 0)
            {
                // Enum.Parse is case-sensitive in this overload and throws on a name that is not a
                // HorizontalAlignment member. Save writes TextAlign.ToString(), which gives
                // exactly such a member name.
                TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), value);
            }
            else
            {
                TextAlign = HorizontalAlignment.Left;
            }
            CueBanner = InputUtil.Read(node, "cueBanner", string.Empty);
        }

        internal override void Save(XmlWriter writer)
        {
            // The runtime type picks the element name, while both names share the DatePicker
            // property keys.
            writer.WriteStartElement(this is InputTimePicker ? "timePicker" : "datePicker");
            SaveProperties(writer, ElementKeys.DatePicker);
            // The value attribute is written only when a date is set. Leaving it out is what makes
            // Load reset the date to null.
            if (ShouldSerializeValue())
            {
                writer.WriteAttributeString("value", Value.ToString(CultureInfo.InvariantCulture));
            }
            InputUtil.Write(writer, "format", Format, string.Empty);
            InputUtil.Write(writer, "showToday", ShowToday, true);
            InputUtil.Write(writer, "readOnly", ReadOnly, false);
            // Left is not written because Load falls back to Left when the attribute is absent.
            if (TextAlign != HorizontalAlignment.Left)
            {
                writer.WriteAttributeString("textAlign", TextAlign.ToString());
            }
            InputUtil.Write(writer, "cueBanner", CueBanner, string.Empty);
            writer.WriteEndElement();
        }
        [Bindable(true)]
        [C1Category("Data"), C1Description("InputDatePicker.Value", "The date value assigned to the component.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime Value
        {
            get
            {
                return XInputDatePicker.Value;
            }
            set
            {
                XInputDatePicker.Value = value;
            }
        }

        /// <summary>
        /// ShouldSerializeValue and ResetValue follow the designer pattern for Value. The date is
        /// serialized only when it is set, and resetting means null rather than some default date.
        /// </summary>
        protected bool ShouldSerializeValue()
        {
            return !ValueIsNull;
        }

        protected void ResetValue()
        {
            ValueIsNull = true;
        }
        /// <summary>
        /// The null state is hidden from designer serialization because the Value serialize and
        /// reset pair above already carries it.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Data"), C1Description("InputDatePicker.ValueIsNull", "Indicates whether the selected date is null.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ValueIsNull
        {
            get
            {
                return XInputDatePicker.ValueIsNull;
            }
            set
            {
                XInputDatePicker.ValueIsNull = value;
            }
        }

        /// <summary>
        /// A null date is exposed as DBNull.Value, so a bound data source sees an empty database
        /// value rather than a DateTime.
        /// </summary>
        public override object BoundValue
        {
            get
            {
                if (ValueIsNull)
                {
                    return DBNull.Value;
                }
                return Value;
            }
            set
            {
                // A null reference is treated like DBNull, so both clear the date the same way.
                if (value == null)
                {
                    value = DBNull.Value;
                }
                // Comparing with the current bound value first skips writes that change nothing.
                // object.Equals compares boxed DateTime values by value.
                if (!object.Equals(BoundValue, value))
                {
                    if (value is DateTime)
                    {
                        Value = (DateTime)value;
                        return;
                    }
                    else if (value is DBNull)
                    {
                        ValueIsNull = true;
                        return;
                    }
                    else if (value is IConvertible)
                    {
                        // Other convertible values are converted with DateFormat as the format
                        // provider. A conversion that fails throws out of the setter. For example,
                        // a string that does not parse throws FormatException, and an int throws
                        // InvalidCastException.
                        Value = ((IConvertible)value).ToDateTime(DateFormat);
                        return;
                    }
                    else
                    {
                        // A value that is neither a date, DBNull nor IConvertible clears the date
                        // instead of throwing.
                        ValueIsNull = true;
                    }
                }
            }
        }
        /// <summary>
        /// This is the format info that the Text and BoundValue setters use to parse incoming
        /// values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DateTimeFormatInfo DateFormat
        {
            get
            {
                return XInputDatePicker.DateFormat;
            }
        }
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        [C1Category("Format")]
        [C1Description("InputDatePicker.Format", "The custom date format string.")]
        [DefaultValue("")]
        public string Format
        {
            get
            {
                return XInputDatePicker.Format;
            }
            set
            {
                XInputDatePicker.Format = value;
            }
        }
        /// <summary>
        /// The standard format is derived from Format and is never stored. For example, an empty
        /// Format or "d" reads as ShortDate, "M" reads as MonthDay, and any other string reads as
        /// Custom.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Category("Format")]
        [C1Description("InputDatePicker.StandardFormat", "Sets the standard date format.")]
        public InputDateFormat StandardFormat
        {
            get
            {
                string format = Format;
                if (format.Length == 0 || format == "d")
                {
                    return InputDateFormat.ShortDate;
                }
                if (format == "D")
                {
                    return InputDateFormat.LongDate;
                }
                if (format == "m" || format == "M")
                {
                    return InputDateFormat.MonthDay;
                }
                if (format == "y" || format == "Y")
                {
                    return InputDateFormat.YearMonth;
                }
                return InputDateFormat.Custom;
            }
            set
            {
                // Setting the kind that is already in effect leaves Format untouched, so a Format
                // of "M" stays "M" rather than being rewritten to "m". Assigning Custom matches no
                // branch and also leaves Format unchanged.
                if (value != StandardFormat)
                {
                    if (value == InputDateFormat.ShortDate)
                    {
                        Format = string.Empty;
                    }
                    else if (value == InputDateFormat.LongDate)
                    {
                        Format = "D";
                    }
                    else if (value == InputDateFormat.MonthDay)
                    {
                        Format = "m";
                    }
                    else if (value == InputDateFormat.YearMonth)
                    {
                        Format = "y";
                    }
                }
            }
        }
        /// <summary>
        /// This always returns false because Format is serialized itself and StandardFormat is
        /// computed from it.
        /// </summary>
        protected bool ShouldSerializeStandardFormat()
        {
            return false;
        }
        /// <summary>
        /// The getter returns the raw text box text, which need not be a valid date.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Bindable(false)]
        [Localizable(false)]
        public override string Text
        {
            get
            {
                return XInputDatePicker.TextBox.Text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // The setter parses with DateFormat. Any text that fails to parse, including the
                // empty string, makes the date null rather than throwing. With
                // NoCurrentDateDefault, a time-only string gets DateTime's minimum date instead of
                // today.
                if (Text != value)
                {
                    DateTime date;
                    if (value.Length > 0 && DateTime.TryParse(value, DateFormat, DateTimeStyles.NoCurrentDateDefault, out date))
                    {
                        Value = date;
                    }
                    else
                    {
                        this.ValueIsNull = true;
                    }
                }
            }
        }
        [DefaultValue(true)]
        [C1Category("Appearance"), C1Description("InputDatePicker.ShowToday", "Indicates whether the today date is displayed at the bottom of the Calendar.")]
        public bool ShowToday
        {
            get
            {
                return XInputDatePicker.ShowToday;
            }
            set
            {
                XInputDatePicker.ShowToday = value;
            }
        }
        [DefaultValue(false)]
        [C1Category("Behavior"), C1Description("InputDatePicker.ReadOnly", "Indicates whether the contents of the component can be changed.")]
        public bool ReadOnly
        {
            get
            {
                return XInputElement.ReadOnly;
            }
            set
            {
                // UpdateReadOnly runs only on a real change. It pushes the base class's IsReadOnly
                // to the element, not this flag directly.
                if (XInputElement.ReadOnly != value)
                {
                    XInputElement.ReadOnly = value;
                    UpdateReadOnly();
                }
            }
        }

        [C1Category("Appearance"), C1Description("InputDatePicker.TextAlign", "Gets or sets how text is aligned in the InputDatePicker.")]
        [Localizable(true)]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return XInputDatePicker.TextAlign;
            }
            set
            {
                XInputDatePicker.TextAlign = value;
            }
        }

        [C1Description("InputDatePicker.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
        [DefaultValue("")]
        [Localizable(true)]
        [C1Category("Appearance")]
        public string CueBanner
        {
            get
            {
                return XInputDatePicker.CueBanner;
            }
            set
            {
                XInputDatePicker.CueBanner = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ContextMenu ContextMenu
        {
            get
            {
                return XInputDatePicker.TextBox.ContextMenu;
            }
            set
            {
                XInputDatePicker.TextBox.ContextMenu = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextBox TextBox
        {
            get
            {
                return XInputDatePicker.TextBox;
            }
        }
        /// <summary>
        /// The IsDisposed check stops text events from reaching handlers once the component is
        /// disposed.
        /// </summary>
        internal override void RaiseTextChanged()
        {
            if (!IsDisposed)
            {
                OnTextChanged(EventArgs.Empty);
            }
        }
        #region Events
        [C1Description("InputDatePicker.ValueChanged", "Fires when the Value property changes.")][C1Category("Action")] public event EventHandler ValueChanged;
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged!=null) {ValueChanged(this, e);}
        }
        /// <summary>
        /// A date change also changes the displayed text, so ValueChanged handlers run first and
        /// the text-change notification follows.
        /// </summary>
        internal void RaiseValueChanged()
        {
            if (!IsDisposed)
            {
                OnValueChanged(EventArgs.Empty);
                NotifyTextChanged(EventArgs.Empty);
            }
        }
        [C1Description("InputDatePicker.PrepareDateFormat", "Fires when the DateFormat property is recreated.")][C1Category("Format")]public event PrepareDateTimeFormatEventHandler PrepareDateFormat;
        protected virtual void OnPrepareDateFormat(PrepareDateTimeFormatEventArgs e)
        {
            if (PrepareDateFormat!=null) {PrepareDateFormat(this, e); }
        }
        /// <summary>
        /// Handlers receive the same DateTimeFormatInfo that DateFormat returns.
        /// </summary>
        internal void RaisePrepareDateFormat()
        {
            if (!IsDisposed)
            {
                OnPrepareDateFormat(new PrepareDateTimeFormatEventArgs(DateFormat));
            }
        }
        [C1Description("InputDatePicker.FormatChanged", "Fires when the Format property changes.")][C1Category("PropertyChanged", "Property Changed")]public event EventHandler FormatChanged;
        protected virtual void OnFormatChanged(EventArgs e)
        {
            if (FormatChanged!=null) {FormatChanged(this, e); }
        }
        internal void RaiseFormatChanged()
        {
            if (!IsDisposed)
            {
                OnFormatChanged(EventArgs.Empty);
            }
        }
        [C1Description("InputDatePicker.DateClick", "Fires when a date is clicked in the drop-down calendar.")][C1Category("Action")]public event EventHandler DateClick;
        protected virtual void OnDateClick(EventArgs e)
        {
            if (DateClick!=null) {DateClick(this, e); }
        }
        internal void RaiseDateClick()
        {
            if (!IsDisposed)
            {
                OnDateClick(EventArgs.Empty);
            }
        }
        #endregion
        /// <summary>
        /// The item type NewItemType.InputDatePicker is returned for this kind of component.
        /// </summary>
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputDatePicker;
        }

        /// <summary>
        /// Both the element width and the component width default to 100.
        /// </summary>
        protected override int DefaultElementWidth
        {
            get
            {
                return 100;
            }
        }
        protected override int DefaultWidth
        {
            get
            {
                return 100;
            }
        }

        protected override InputContentAlignment NotSetVerticalAlign
        {
            get
            {
                return InputContentAlignment.Near;
            }
        }

        /// <summary>
        /// The hosted control is the inner text box, so base-class logic that works on the
        /// contained control acts on the text box.
        /// </summary>
        internal override Control ContainedControl
        {
            get
            {
                return TextBox;
            }
        }

        /// <summary>
        /// The element gets the base class's combined IsReadOnly state, not only this component's
        /// ReadOnly property.
        /// </summary>
        internal override void UpdateReadOnly()
        {
            XInputDatePicker.IsReadOnly = IsReadOnly;
        }

        /// <summary>
        /// The cast throws InvalidCastException if XInputElement holds any type other than the one
        /// CreateElement assigns.
        /// </summary>
        internal XInputDatePicker XInputDatePicker
        {
            get
            {
                return (XInputDatePicker)XInputElement;
            }
        }
    }
}
