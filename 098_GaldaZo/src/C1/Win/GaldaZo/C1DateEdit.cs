using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Displays a date with WYSIWIG editing capabilities, validation support, mask support, drop-down calendar and spin button.
    /// </summary>
    [ToolboxItem(typeof(C1.Win.Util.Toolbox.LegacyItem))]
    [C1.Win.GaldaZo.Localization.C1Description("C1ControlLegacy", "This is a legacy control; use {0} instead.", "C1.Win.Calendar.C1DateEdit")]
    [DefaultEvent("ValueChanged")]
    [ToolboxBitmap(typeof(C1DateEdit), "C1DateEdit.png")]
    [LicenseProvider()]
    public class C1DateEdit : C1DropDownControl
    {
        private DateEditMonthCalendar calendar;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DateEdit"/> class.
        /// </summary>
        public C1DateEdit() : base(){
            // Shared by both constructors so the type lock and time retention default are the same
            // either way.
            this.Initialize();
        }

        private void Initialize()
        {
            // Set on the base directly because the DataType override here ignores every
            // assignment.
            base.DataType = typeof(DateTime);
            RetainTimeOnDateChange = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DateEdit"/> class with a runtime key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DateEdit(string runtimeKey)
            : base(runtimeKey) {
            this.Initialize();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The calendar may come from the default drop-down form; the field is cleared so later
            // Calendar reads make a fresh one.
            if (disposing && calendar != null)
            {
                calendar.Dispose();
                calendar = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the date-time field position when a control receives input focus.
        /// </summary>
        [DefaultValue(DateTimeField.Manual)]
        [C1.Win.GaldaZo.Localization.C1Category("Behavior")]
        [Localizable(true)]
        [C1.Win.GaldaZo.Localization.C1Description("C1DateEdit.InitialField", "Gets or sets the date-time field position when a control receives input focus.")]
        public DateTimeField InitialField {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the spinner moves to the minimum value when it reaches the maximum, or to the maximum when it reaches the minimum.
        /// </summary>
        [DefaultValue(false)]
        [C1.Win.GaldaZo.Localization.C1Category("Behavior")]
        [C1.Win.GaldaZo.Localization.C1Description("C1DateEdit.AllowSpinLoop", "Determines whether the spinner moves to the minimum value when it reaches the maximum, or to the maximum when it reaches the minimum.")]
        public bool AllowSpinLoop {
            get;
                set;
        }

        /// <summary>
        /// Lets the base spin logic ask whether stepping past a limit should wrap.
        /// </summary>
        internal override bool IsSpinLoopEnabled() {
            return AllowSpinLoop;
        }

        /// <summary>
        /// Indicates whether to retain the current time value when the date is changed via the drop down calendar.
        /// </summary>
        [Localizable(false)]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1.Win.GaldaZo.Localization.C1Category("Behavior")]
        [C1.Win.GaldaZo.Localization.C1Description("C1DateEdit.RetainTimeOnDateChange", "Indicates whether to retain the current time value when the date is changed via the drop down calendar.")]
        public bool RetainTimeOnDateChange {
            get;
            set;
        }

        /// <summary>
        /// Gets type of DropDown control.
        /// </summary>
        protected override string DefaultDropDownFormClassName
        {
            get { return "C1.Win.GaldaZo.DropDownCalendar"; }
        }

        /// <summary>
        /// Specifies the allowed value types in the editor.
        /// </summary>
        /// <value>DateTime type is allowed.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TypeRestrictionEnum TypeRestriction {
            get { return TypeRestrictionEnum.DateTime; }
        }

        /// <summary>
		/// Gets the <see cref="DateEditMonthCalendar"/>, which is used as the DropDownContainer.
		/// </summary>
        [C1.Win.GaldaZo.Localization.C1Description("C1DateEdit.Calendar", "The dropdown calendar object.")]
        [C1.Win.GaldaZo.Localization.C1Category("DropDown")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        public DateEditMonthCalendar Calendar {
            get {
                // Created lazily: the drop-down form's calendar is reused when there is one,
                // otherwise a standalone one with no host panel is made.
                if (calendar == null) {
                    if (DefaultDropDownForm is DropDownCalendar) {
                        calendar = ((DropDownCalendar)DefaultDropDownForm).Calendar;
                    } else {
                        calendar = new DateEditMonthCalendar(null);
                    }
                    if (CultureInfo != null) {
                        this.calendar.CurrentCulture = CultureInfo;
                        calendar.ActiveCalendar = CultureInfo.DateTimeFormat.Calendar;
                    }

                    // A Custom style on either side is kept so explicit calendar styling is not
                    // overwritten.
                    if (VisualStyle != VisualStyle.Custom && calendar.VisualStyle != VisualStyle.Custom) {
                        calendar.VisualStyle = VisualStyle;
                    }
                }
                // Right-to-left is copied on every read, so the calendar follows later changes on
                // this control.
                calendar.RightToLeft = RightToLeft;
                calendar.RightToLeftLayout = (RightToLeft == RightToLeft.Yes) ? true : false;
                return calendar;
            }
        }

        protected bool ShouldSerializeCalendar() {
            return true;
        }

        /// <summary>
        /// Gets or sets the format type of the text displayed in the control.
        /// </summary>
        /// <value>
        /// Enumeration value determining the formatting metod, including standard .NET format specifiers, 
        /// custom and programmatic formatting.
        /// </value>
        [DefaultValue(FormatTypeEnum.DefaultFormat)]
        [TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        [C1.Win.GaldaZo.Localization.C1Category("Format")]
        [C1.Win.GaldaZo.Localization.C1Description("C1DateEdit.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.")]
        public new FormatTypeEnum FormatType {
            get { return base.FormatType; }
            set { base.FormatType = value; }
        }

        internal static bool IsNullableSupported {
            get { return true; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Type DataType {
            get { return base.DataType; }
            // Assignments are ignored; the type is fixed to DateTime by Initialize.
            set {   }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TextDetached {
            get {
                return base.TextDetached;
            }
            set {
                base.TextDetached = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(false)]
        public string Text {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CausesValidation {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool NumericInput {
            get {
                return base.NumericInput;
            }
            set {
                base.NumericInput = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NumericInputKeyFlags NumericInputKeys {
            get {
                return base.NumericInputKeys;
            }
            set {
                base.NumericInputKeys = value;
            }
        }

        /// <summary>
        /// Provides a mechanism for modifying the behavior of the UpDown Button in a derived class without using delegates. 
        /// </summary>
        /// <param name="e">An <see cref="UpDownButtonClickEventArgs"/> that contains the event data.</param>
        protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            base.OnUpDownButtonClick(e);
            if (!e.Done)
            {
                bool editMode;
                int i;
                int i2;
                // With an editable text box the step acts on the text field under the caret, then
                // the text is pushed into Value.
                if (DropDownStyle != C1.Win.GaldaZo.DropDownStyle.DropDownList)
                {
                    if (0 < e.Delta)
                    {
                        for (i = 0; i < e.Delta; i++)
                        {
                            base.IncDateTimeInput();
                        }
                    }
                    else
                    {
                        for (i2 = 0; i2 < -e.Delta; i2++)
                        {
                            base.DecDateTimeInput();
                        }
                    }
                    editMode = base.EditMode;
                    // Edit mode is turned off just for the update so the new text is committed,
                    // then restored.
                    base.EditMode = false;
                    base.UpdateValueWithCurrentText();
                    base.EditMode = editMode;
                }
                else
                {
                    // For a drop-down list the step is whole days on Value; a null or non-date
                    // value leaves the control unchanged.
                    object addend = base.Value;
                    if (addend is DateTime)
                    {
                        DateTime time = (DateTime)addend;
                        base.Value = time.AddDays((double)e.Delta);
                    }
                }
            }
        }
        /// <summary>
        /// Updates the DataType.
        /// </summary>
        /// <param name="propertyType">The type of the data bound property. </param>
		protected override void UpdateDataType(Type propertyType) {
        }

        /// <summary>
        /// Occurs when the data type changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler DataTypeChanged {
            add { base.DataTypeChanged += value; }
            remove { base.DataTypeChanged -= value; }
        }

        /// <summary>
        /// Invokes the VisualStyleChanged event.
        /// </summary>
        protected override void OnVisualStyleChanged(EventArgs e) {
            base.OnVisualStyleChanged(e);
            if (calendar != null && VisualStyle != VisualStyle.Custom) {
                Calendar.VisualStyle = VisualStyle;
            }
        }

        /// <summary>
        /// Occurs when culture info is changed.
        /// </summary>
        protected override void OnCultureInfoSetup(CultureInfoSetupEventArgs e) {
            base.OnCultureInfoSetup(e);

            if (this.calendar != null) {
                if (e.CultureInfo != null) {
                    calendar.CurrentCulture = e.CultureInfo;
                    calendar.ActiveCalendar = e.CultureInfo.DateTimeFormat.Calendar;
                }
            }
        }

        /// <summary>
        /// Returns null when the value is not a DateTime, which callers read as "nothing to
        /// change".
        /// </summary>
        private object ApplyInterval(object value, bool increase, TimeSpan interval) {

            if (value is DateTime) {
                DateTime dt = (DateTime)value;
                if (increase) {
                    dt = dt.Add(interval);
                } else {
                    // Subtracting part by part drops ticks smaller than a millisecond, so stepping
                    // down can differ slightly from stepping up.
                    dt = dt.AddDays(-interval.Days);
                    dt = dt.AddHours(-interval.Hours);
                    dt = dt.AddMinutes(-interval.Minutes);
                    dt = dt.AddSeconds(-interval.Seconds);
                    dt = dt.AddMilliseconds(-interval.Milliseconds);
                }

                // Wrapping happens only on the side being moved toward; without AllowSpinLoop a
                // result beyond the limits is returned unchanged.
                if (AllowSpinLoop) {
                    if (increase && dt > Calendar.MaxDate) {
                        dt = Calendar.MinDate;
                    } else if (!increase && dt < Calendar.MinDate) {
                        dt = Calendar.MaxDate;
                    }
                }

                return dt;
            }

            return null;
        }

        /// <summary>
        /// Increments the value or sets the value to the next item in the list.
        /// </summary>
        public override void SpinUp() {
            TimeSpan ts = new TimeSpan(1, 0, 0, 0);
            UpDownButtonClickEventArgs e2 = new UpDownButtonClickEventArgs(1, false);
            // When focused the override steps the text field itself and completes the step, so
            // the day step below is not applied twice.
            if (Focused) { OnUpDownButtonClick(e2); return; }

            // The base handler may consume the step first; if it does the value is left to it.
            base.OnUpDownButtonClick(e2);
            if (e2.Done) { return; }

            object v = ApplyInterval(Value, true, ts);
            if (v != null) {
                Value = v;
            }
        }

        /// <summary>
        /// Approximates call to spin up the control, incrementing the value by time interval.
        /// </summary>
        public void SpinUp(TimeSpan increment) {
            UpDownButtonClickEventArgs e2 = new UpDownButtonClickEventArgs(1, false);
            if (Focused) OnUpDownButtonClick(e2);
            if (e2.Done) { return; }

            base.OnUpDownButtonClick(e2);
            if (e2.Done) { return; }

            object v = ApplyInterval(Value, true, increment);
            if (v != null) {
                Value = v;
            }
        }

        /// <summary>
        /// Decrements the value or sets the value to the previous item in the list.
        /// </summary>
        public override void SpinDown() {
            TimeSpan ts = new TimeSpan(1, 0, 0, 0);

            UpDownButtonClickEventArgs e2 = new UpDownButtonClickEventArgs(-1, false);
            if (Focused) { OnUpDownButtonClick(e2); return; }

            base.OnUpDownButtonClick(e2);
            if (e2.Done) { return; }

            object v = ApplyInterval(Value, false, ts);
            if (v != null) {
                Value = v;
            }
        }

        /// <summary>
        /// Approximates call to spin down the control, decrementing the value by time interval.
        /// </summary>
        public void SpinDown(TimeSpan decrement) {
            UpDownButtonClickEventArgs e2 = new UpDownButtonClickEventArgs(-1, false);
            if (Focused) OnUpDownButtonClick(e2);
            if (e2.Done) { return; }

            base.OnUpDownButtonClick(e2);
            if (e2.Done) { return; }

            object v = ApplyInterval(Value, false, decrement);
            if (v != null) {
                Value = v;
            }
        }

        /// <summary>
        /// Universal method to update the selection, you can reset the selection after caret position change.
        /// </summary>
        protected override void UpdateSelection() {
            // Selection is only set for non-empty text; a false GoToField result falls back to the
            // base behaviour.
            if (Text != string.Empty && Text != null) {
                if (!GoToField(this.InitialField, true)) {
                    base.UpdateSelection();
                }
            }
        }

        protected internal override string DefaultThemeRootPath {
            get { return @"GaldaZo\C1DateEdit\"; }
        }

        internal override void OnThemeChanged(object sender, ThemeHelper theme, VisualStyle vs) {
            base.OnThemeChanged(sender, theme, vs);
            // Calendar is read through the property, so a theme change creates the calendar if it
            // does not exist yet.
            this.Calendar.ThemeChanged(sender, vs);
        }
    }
}
