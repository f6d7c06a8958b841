using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using C1.Win.SuperTooltip;
using System.Drawing;
using C1.Win.Util.Toolbox;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Determines DateTime input logic used in the <see cref="C1DateEdit"/> control.
    /// </summary>
	[LicenseProvider]
	[
    global::System.Drawing.ToolboxBitmap(typeof(C1DateEdit), "C1DateEdit.png"),
    ToolboxItem(typeof(LegacyItem)),
	DefaultEvent("ValueChanged")
	]
    [C1Description("C1ControlLegacy",
        "This is a legacy control; use {0} instead.",
        "C1.Win.Calendar.C1DateEdit")]
	public class C1DateEdit : C1DropDownControl
	{
		private DateEditMonthCalendar _calendar;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DateEdit"/> class.
		/// </summary>
		public C1DateEdit()
		{
			Init();
		}

	    /// <summary>
	    /// Shared by both constructors; the DataType setter is empty, so the base property is
	    /// written directly.
	    /// </summary>
	    private void Init()
	    {
            base.DataType = typeof(DateTime);
	        RetainTimeOnDateChange = true;
	    }

        /// <summary>For internal use.</summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DateEdit(string runtimeKey) : base(runtimeKey)
	    {
	        Init();
	    }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="C1DateEdit" /> is reclaimed by garbage collection.
        /// </summary>
		protected override void Dispose(bool disposing)
        {
            // Releases the calendar this control holds, which may belong to the default drop-down
            // form.
            if (disposing && _calendar != null)
            {
                _calendar.Dispose();
                _calendar = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the date-time field position when a control receives input focus.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DateEdit.InitialField", "Gets or sets the date-time field position when a control receives input focus.")]
        [Localizable(true)]
        [DefaultValue(DateTimeField.Manual)]
        public DateTimeField InitialField { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the spin buttons 
		/// moves the input dates to the minimum value when it reaches the maximum 
		/// value, or to the maximum value when it reaches the minimum value.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DateEdit.AllowSpinLoop", "Determines whether the spinner moves to the minimum value when it reaches the maximum, or to the maximum when it reaches the minimum.")]
		[DefaultValue(false)]
		public bool AllowSpinLoop { get; set; }

		internal override bool GetAllowLoop()
		{
			return AllowSpinLoop;
		}

        /// <summary>
        /// Gets or sets a value indicating whether the current control value's time part 
        /// will be retained on drop down Calendar date pick.  Default True.
        /// </summary>
        /// <remarks>
        /// If set to true, the drop down Calendar date pick will 
        /// retain the time param of the current control value
        /// when a user chooses to pick a new date. 
        /// </remarks>
        [C1Description("C1DateEdit.RetainTimeOnDateChange", "Indicates whether to retain the current time value when the date is changed via the drop down calendar.")]
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Localizable(false)]
        [DefaultValue(true)]
        public bool RetainTimeOnDateChange { get; set; }

		/// <summary>See the base class for details.</summary>
        protected override string DefaultDropDownFormClassName
		{
			get{ return "C1.Win.GaldaZo.DropDownCalendar"; }
		}

		/// <summary>See the base class for details.</summary>
		public override TypeRestrictionEnum TypeRestriction
		{
			get { return TypeRestrictionEnum.DateTime; }
		}

		/// <summary>
		/// Gets the calendar object of the <see cref="C1DateEdit"/> control.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1DateEdit.Calendar", "The dropdown calendar object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public DateEditMonthCalendar Calendar
		{
			get
			{
				// Created lazily; it reuses the drop-down form's calendar when one exists, so both
				// show the same state.
				if (_calendar == null)
				{
					if (DefaultDropDownForm is DropDownCalendar )
					{
						_calendar = ((DropDownCalendar)DefaultDropDownForm).Calendar;
					}
					else
					{
						_calendar = new DateEditMonthCalendar(null);
					}
					if (CultureInfo != null)
                    {
                        // apply the culture
                        _calendar.CurrentCulture = CultureInfo;
						_calendar.Calendar = CultureInfo.DateTimeFormat.Calendar;
					}

                    // A Custom style on either side is left alone so user-set calendar styling is
                    // not overwritten.
                    if (VisualStyle != VisualStyle.Custom && _calendar.VisualStyle != VisualStyle.Custom)
                    {
                        _calendar.VisualStyle = this.VisualStyle;
                    }
				}
                // Right-to-left is copied on every read, so the calendar follows later changes to
                // this control.
                _calendar.RightToLeft = this.RightToLeft;
                _calendar.RightToLeftLayout = this.RightToLeft == RightToLeft.Yes;

				return _calendar;
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Calendar"/> property should be persisted.
		/// </summary>
		/// <returns>true if the Calendar property should be persisted; otherwise, false. </returns>
		protected bool ShouldSerializeCalendar()
		{
			return true;
		}

        /// <summary>
        /// Gets or sets value determining the formatting metod, including standard .NET format specifiers, 
        /// custom and programmatic formatting.
        /// </summary>
		[C1Category("Format")]
		[C1Description("C1DateEdit.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.")]
        [DefaultValue(FormatTypeEnum.DefaultFormat)]
        [RefreshProperties( RefreshProperties.Repaint )]
		[Localizable(true)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter))]
		public new FormatTypeEnum FormatType
		{
			get { return base.FormatType; }
			set { base.FormatType = value; }
		}
	
		internal static bool UseNativeNumbers
		{
			get 
			{
				return true;
			}
		}

        /// <summary>Do not use.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override System.Type DataType
		{
			get { return base.DataType; }
            set { }
		}

		/// <summary>Do not use.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		new public bool TextDetached
		{
			get { return base.TextDetached; }
			set { base.TextDetached = value; }
		}

        /// <summary>Do not use.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		new public string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

        /// <summary>Do not use.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		new public bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

        /// <summary>Do not use.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		new public bool NumericInput
		{
			get { return base.NumericInput; }
			set { base.NumericInput = value; }
		}

        /// <summary>Do not use.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		new public NumericInputKeyFlags NumericInputKeys
		{
			get { return base.NumericInputKeys; }
			set { base.NumericInputKeys = value; }
		}

        /// <summary>
        /// Raises the <see cref="UpDownButtonClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="UpDownButtonClickEventArgs"/> that contains the event data.</param>
        /// <remarks>
        /// Fires after 
        /// the internal handler of the button logic is executed. For NavigableDropDown
        /// DropDownStyle this will move the selected nav item up or down a given item.
        /// I.e. for the default Calendar drop down, this will move the selected day backwards
        /// or forward a day.
        /// </remarks>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			base.OnUpDownButtonClick (e);
			// Stops when a handler or the base has already consumed the click.
			if (e.Done)
				return;
			// In editable styles the text fields are stepped once per unit of Delta, then the
			// value is refreshed from the text with edit mode off temporarily. In DropDownList
			// style, whole days are added directly instead.
			if (DropDownStyle != DropDownStyle.DropDownList)
			{
				if (e.Delta > 0)
				{
					for (int i = 0; i < e.Delta; i++)
					{
						IncDateTimeInput();
					}
				}
				else
				{
					for (int i = 0; i < -e.Delta; i++)
					{
						DecDateTimeInput();
					}
				}
				// The old edit mode is restored after the update, so stepping does not leave the
				// control in or out of edit mode.
				bool oldEditMode = EditMode;
				EditMode = false;
				UpdateValueWithCurrentText();
				EditMode = oldEditMode;
			}
			else
			{
				object oldValue = Value;
				// A null or DBNull value is left unchanged.
				if (oldValue is System.DateTime)
				{
					System.DateTime dt = (System.DateTime)oldValue;
					Value = dt.AddDays(e.Delta);
				}
			}
		}

		/// <summary>Do not use.</summary>
		protected override void UpdateDataType(Type propertyType)
		{
		}

        /// <summary>Do not use.</summary>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		new public event EventHandler DataTypeChanged
		{
			add	{ base.DataTypeChanged += value; }
			remove { base.DataTypeChanged -= value; }
		}

        #region Common
        /// <inheritdoc/>
        protected override void OnVisualStyleChanged(EventArgs e)
        {
            base.OnVisualStyleChanged(e);

            if (_calendar != null && VisualStyle != VisualStyle.Custom)
            {
                Calendar.VisualStyle = this.VisualStyle;
            }
        }

        #endregion

		/// <summary>
        /// Raises the <see cref="CultureInfoSetup"/> event.
		/// </summary>
        /// <param name="e">The <see cref="CultureInfoSetupEventArgs"/> that contains the event data.</param>
        protected override void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
		{
			base.OnCultureInfoSetup (e);

			if (_calendar != null && e.CultureInfo != null)
			{
				_calendar.CurrentCulture = e.CultureInfo;
				_calendar.Calendar = e.CultureInfo.DateTimeFormat.Calendar;
			}
		}

		/// <summary>
		/// Returns null for anything that is not a DateTime, so callers leave Value untouched.
		/// </summary>
		private object GetIncrementedValue(object value, bool increment, TimeSpan incValue)
		{
			if (value is System.DateTime)
			{
				System.DateTime dt = (System.DateTime)value;
				if (increment)
				{
					dt = dt.Add(incValue);
				}
				else
				{
					// Each component is subtracted separately, so the result matches subtracting
					// the whole span. Like the increment path, this can throw when it passes
					// DateTime limits.
					dt = dt.AddDays(-1 * incValue.Days);
					dt = dt.AddHours(-1 * incValue.Hours);
					dt = dt.AddMinutes(-1 * incValue.Minutes);
					dt = dt.AddSeconds(-1 * incValue.Seconds);
					dt = dt.AddMilliseconds(-1 * incValue.Milliseconds);
				}

				// Wrapping only checks the bound in the direction of travel. Example: with MaxDate
				// Jan 31, stepping up from Jan 31 by one day lands on MinDate, not on Feb 1.
				if (this.AllowSpinLoop)
				{
					if (increment && dt > this.Calendar.MaxDate)
					{
						dt = this.Calendar.MinDate;
					}
					else if (!increment && dt < this.Calendar.MinDate)
					{
						dt = this.Calendar.MaxDate;
					}
				}

				return dt;
			}
			return null;
		}

        /// <inheritdoc />
        public override void SpinUp()
        {
            // One day; this is the step for the spin up button.
            TimeSpan decValue = new TimeSpan(1, 0, 0, 0);
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
            // The overridable handler runs only while focused, and it completes the step itself;
            // otherwise the base handler runs, and the step stops if the click was marked Done.
            if (Focused)
            {
                OnUpDownButtonClick(e);
                return;
            }
            base.OnUpDownButtonClick(e);

            if (e.Done)
                return;

            object newValue = GetIncrementedValue(Value, true, decValue);
            if (newValue != null)
            {
                Value = newValue;
            }
        }
        
        /// <summary>
        /// Increments the current <see cref="Value"/> of control 
        /// by the value represented by the specified parameter.
        /// </summary>
        /// <param name="increment">
        /// The value the current <see cref="Value"/> will be incremented by.
        /// </param>
        public void SpinUp(System.TimeSpan increment)
        {
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
            if (Focused)
            {
                OnUpDownButtonClick(e);
            }
            if (e.Done)
            {
                return;
            }
            else
            {
                base.OnUpDownButtonClick(e);
            }

            if (e.Done)
                return;

            object newValue = GetIncrementedValue(Value, true, increment);
            if (newValue != null)
            {
                Value = newValue;
            }
        }

        /// <inheritdoc />
        public override void SpinDown()
        {
            // One day, subtracted by GetIncrementedValue because increment is false.
            TimeSpan incValue = new TimeSpan(1, 0, 0, 0);
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
            if (Focused)
            {
                OnUpDownButtonClick(e);
                return;
            }
            base.OnUpDownButtonClick(e);

            if (e.Done)
                return;

            object newValue = GetIncrementedValue(Value, false, incValue);
            if (newValue != null)
            {
                Value = newValue;
            }
        }

        /// <summary>
        /// Decrements the current <see cref="Value"/> of control 
        /// by the value represented by the specified parameter.
        /// </summary>
        /// <param name="decrement">
        /// The value the current <see cref="Value"/> will be decremented by.
        /// </param>
        public void SpinDown(System.TimeSpan decrement)
        {
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
            if (Focused)
            {
                OnUpDownButtonClick(e);
            }
            if (e.Done)
            {
                return;
            }
            else
            {
                base.OnUpDownButtonClick(e);
            }

            if (e.Done)
                return;

            object newValue = GetIncrementedValue(Value, false, decrement);
            if (newValue != null)
            {
                Value = newValue;
            }
        }

        /// <inheritdoc />
		protected override void UpdateSelection()
		{
			// The base selection is used only when there is text and the initial field could not
			// be selected.
			if (Text != string.Empty && Text != null && !GoToField( InitialField, true ))
			{
				base.UpdateSelection();
			}
		}			
        #region Theming

        /// <summary>
        /// Gets the theme root path, which is always 'GaldaZo\\C1DateEdit\\'.
        /// </summary>
        protected internal override string DefaultThemeRootPath
        {
            get
            {
                return "GaldaZo\\C1DateEdit\\";
            }
        }

        /// <summary>
        /// Refreshes the theme for the DateEdits calendar.
        /// </summary>
        internal override void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, VisualStyle visualStyle)
        {
            base.OnThemeChanged(theme, themeDescriptor, visualStyle);

            Calendar.ThemeChanged(theme, visualStyle);
        }
        #endregion
    }
}
