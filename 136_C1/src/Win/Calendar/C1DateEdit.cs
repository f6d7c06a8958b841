namespace C1.Win.Calendar
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using C1.Win.GaldaZo;
	using C1.Util.Licensing;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using C1.Framework;
	using C1.Win.C1Themes;
	using C1.Win.C1Themes.Shared;
	using C1.Win.Calendar.Localization;

	/// <summary>
	/// The <see cref="C1DateEdit"/> is a <see cref="C1DropDownControl"/> that is optimized
	/// for accepting date input, and for which the drop-down element displays a <see cref="C1CalendarView"/>
	/// control for selecting a date and navigating through multiple dates.
	/// </summary>
	[ToolboxBitmap(typeof(C1DateEdit), "C1DateEdit.png")]
	[ToolboxItem(true)]
	[C1AboutName("C1.Win.Calendar.C1DateEdit")]
	[LicenseProvider()]
	[DefaultEvent("ValueChanged")]
	[C1Description("C1DateEdit", "Represents an editor with a drop-down that displays and edits date and/or time values.")]
	public class C1DateEdit : C1DropDownControl
	{
		#region Fields

		CalendarSettings _calendarSettings = new CalendarSettings();
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new instance of <see cref="C1DateEdit"/> control.
		/// </summary>
		public C1DateEdit() : base(RuntimeKey.Key)
		{
			ProviderInfo.Validate(typeof(C1DateEdit), this);
			// This goes through the base property because this class's DataType setter ignores
			// assignments, which keeps the type fixed to DateTime.
			base.DataType = typeof(DateTime);
			RetainTimeOnDateChange = true;
			ValueChangedBehavior = ValueChangedBehaviorEnum.FireOnAnyChange;
			// The settings are created in the field initializer, so they are always present at
			// this point. The drop-down form may not exist yet, which is why the month range is
			// stored only when it does.
			if (_calendarSettings != null)
			{
				_calendarSettings.CurrentCulture = CultureInfo;
				if (DropDownCalendar != null)
				{
					_calendarSettings.SetFirstLastMonth(DropDownCalendar.FirstMonth, DropDownCalendar.LastMonth);
				}
				// These handlers keep the value within the range and the drop-down layout in line
				// with the settings. Dispose detaches them again.
				_calendarSettings.MinDateChangedInternal += _calendarSettings_MinDateChangedInternal;
				_calendarSettings.MaxDateChangedInternal += _calendarSettings_MaxDateChangedInternal;
				_calendarSettings.CalendarDimensionsChangedInternal += _calendarSettings_CalendarDimensionsChangedInternal;
			}
		}
		#endregion
		#region Dispose

		/// <summary>
		/// Releases the unmanaged resources used by the object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">If true releases both managed resources and unmanaged resources, else release only unmanaged resources</param>
		protected override void Dispose(bool disposing)
		{
			// The settings are disposed only when disposing is true. The handlers are removed
			// first, so a late event cannot reach this control.
			if (disposing)
			{
				if (_calendarSettings != null)
				{
					_calendarSettings.MinDateChangedInternal -= _calendarSettings_MinDateChangedInternal;
					_calendarSettings.MaxDateChangedInternal -= _calendarSettings_MaxDateChangedInternal;
					_calendarSettings.CalendarDimensionsChangedInternal -= _calendarSettings_CalendarDimensionsChangedInternal;
					((IDisposable)_calendarSettings).Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Private methods

		void _calendarSettings_MinDateChangedInternal(object sender, EventArgs e)
		{
			// A new MinDate pulls an existing value that is earlier than it up to MinDate. A null,
			// non-DateTime or NoDate value is not touched.
			if (Value is DateTime && (DateTime)Value != CalendarSettings.NoDate)
			{
				DateTime date = (DateTime)Value;
				if (date != CalendarSettings.NoDate && date < _calendarSettings.MinDate)
				{
					Value = _calendarSettings.MinDate;
				}
			}
		}
		void _calendarSettings_MaxDateChangedInternal(object sender, EventArgs e)
		{
			// A new MaxDate pulls an existing value that is later than it down to MaxDate. A null,
			// non-DateTime or NoDate value is not touched.
			if (Value is DateTime && (DateTime)Value != CalendarSettings.NoDate)
			{
				DateTime date = (DateTime)Value;
				if (date != CalendarSettings.NoDate && date > _calendarSettings.MaxDate)
				{
					Value = _calendarSettings.MaxDate;
				}
			}
		}
		#endregion

		#region Internal properties
		void _calendarSettings_CalendarDimensionsChangedInternal(object sender, EventArgs e)
		{
			if (DropDownCalendar != null)
			{
				// The dimensions are pushed straight to an existing drop-down. The visible month
				// range that results is then stored back in the settings.
				DropDownCalendar.CalendarDimensions = _calendarSettings.CalendarDimensions;
				SetFirstLastMonth(DropDownCalendar.FirstMonth, DropDownCalendar.LastMonth);
			}
		}
		#endregion

		#region Public properties

		#region Behavior

		/// <summary>
		/// Gets or sets the date-time field position when a control receives input focus.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(DateTimeField.DayOfMonth)]
		[Localizable(true)]
		[C1Description("C1DateEdit.InitialField", "Gets or sets the date-time field position when a control receives input focus.")]
		public DateTimeField InitialField { get; set; }
		/// <summary>
		/// Determines whether the spinner moves to the minimum value when it reaches the maximum, or to the maximum when it reaches the minimum. 
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DateEdit.AllowSpinLoop", "Determines whether the spinner moves to the minimum value when it reaches the maximum, or to the maximum when it reaches the minimum.")]
		public bool AllowSpinLoop { get; set; }
		internal bool GetAllowLoop()
		{
			return AllowSpinLoop;
		}
		/// <summary>
		/// Indicates whether to retain the current time value when the date is changed via the drop down calendar.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[Localizable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("C1DateEdit.RetainTimeOnDateChange", "Indicates whether to retain the current time value when the date is changed via the drop down calendar.")]
		public bool RetainTimeOnDateChange { get; set; }

		#endregion

		/// <summary>
		/// Gets the name of drop-down form.
		/// </summary>
		/// <returns></returns>
		protected override string DefaultDropDownFormClassName
		{
			get { return "C1.Win.Calendar.DropDownCalendar"; }
		}

		#endregion		

		/// <summary>
		/// Determines what characters are valid in the control. This property is read-only for this control.
		/// </summary>
		public override C1.Win.GaldaZo.TypeRestrictionEnum TypeRestriction
		{
			get { return TypeRestrictionEnum.DateTime; }
		}
		/// <summary>
		/// Gets or sets the options which determine the display and behavior of the calendar.
		/// </summary>
		[C1Category("DropDown")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1DateEdit.Calendar", "Gets the settings of drop down calendar.")]
		[Localizable(true)]
		public CalendarSettings Calendar
		{
			get
			{
				return _calendarSettings;
			}
		}
		#region Format

		/// <summary>
		/// Format type property.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1DateEdit.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.")]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new FormatTypeEnum FormatType
		{
			get
			{
				return base.FormatType;
			}
			set
			{
				base.FormatType = value;
			}
		}

		/// <summary>
		/// Always <c>true</c>.
		/// </summary>
		/// <exclude/>
		internal static bool UseNativeNumbers
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Hidden properties
		// Control class properties

		#region Text
		/// <summary>
		/// This property does not apply here since value can be set in Value property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Type DataType
		{
			get
			{
				return base.DataType;
			}
			set
			{
				/* do nothing */
			}
		}
		/// <summary>
		/// This property does not apply to this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public bool TextDetached
		{
			get
			{
				return base.TextDetached;
			}
			set
			{
				base.TextDetached = value;
			}
		}
		/// <summary>
		/// This property does not apply to the textbox since value is set by Value property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		new public string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// This property does not apply to this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}

		/// <summary>
		/// This property does not apply here since value can be set in Value property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public bool NumericInput
		{
			get
			{
				return base.NumericInput;
			}
			set
			{
				base.NumericInput = value;
			}
		}
		/// <summary>
		/// This property does not apply here since value can be set in Value property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public NumericInputKeyFlags NumericInputKeys
		{
			get
			{
				return base.NumericInputKeys;
			}
			set
			{
				base.NumericInputKeys = value;
			}
		}

		internal DropDownCalendar DropDownCalendar
		{
			get
			{
				return this.DropDownForm as DropDownCalendar;
			}
		}
		#endregion
		#endregion

		#region Protected/internal methods
		#region Base class overrides

		/// <summary>
		/// Highlights part of date-time input, used when control gets focus.
		/// </summary>
		protected override void UpdateSelection()
		{
			// C1DateEdit
			if (Text != "" && Text != null)
			{
				// try to go to set initial field
				if (!GoToField(InitialField, true))
				{
					// if not successfull (due to incorrect condition)
					// update available field
					base.UpdateSelection();
				}
			}
		}

		#region Event firing support
		/// <summary>
		/// Handle changes in Font Property.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (_calendarSettings != null)
				_calendarSettings.ControlFont = System.Windows.Forms.Control.DefaultFont == Font ? null : Font;
		}

		/// <summary>
		/// Raises the <see cref="UpDownButtonClick"/> event when one of the spinner buttons is clicked. 
		/// </summary>
		/// <exclude/>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			base.OnUpDownButtonClick(e);

			// Done means an event handler has already dealt with the click, so the default
			// stepping is skipped.
			if (e.Done) return;

			// In DropDownList style the text cannot be edited field by field, so the whole value
			// moves by Delta days instead. A non-DateTime value is left unchanged.
			if (DropDownStyle != DropDownStyle.DropDownList)
			{
				// increment/decrement date field
				if (e.Delta > 0)
				{
					// Each unit of Delta steps the selected date-time field once, in the direction
					// given by its sign.
					for (int i = 0; i < e.Delta; i++)
						IncDateTimeInput();
				}
				else
				{
					for (int i = 0; i < -e.Delta; i++)
						DecDateTimeInput();
				}
			}
			else
			{
				if (Value is DateTime)
				{
					DateTime time = (DateTime)Value;
					Value = time.AddDays(e.Delta);
				}
			}
		}
		#endregion

		#endregion
		/// <summary>
		/// Used internally to update data type.
		/// </summary>
		/// <param name="propertyType"></param>
		/// <exclude/>
		protected override void UpdateDataType(System.Type propertyType)
		{
			/* do nothing */
		}


		/// <summary>
		/// Raises the <c>ValueChanged</c> event.
		/// </summary>
		/// <exclude/>
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			// Any value other than DBNull is cast to DateTime here, and the drop-down selection
			// follows that value.
			if (Value != System.DBNull.Value)
			{
				if (DropDownCalendar != null)
					DropDownCalendar.SelectedDate = (DateTime)Value;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public new event EventHandler DataTypeChanged
		{
			add
			{
				base.DataTypeChanged += value;
			}
			remove
			{
				base.DataTypeChanged -= value;
			}
		}
		/// <summary>
		/// VisualStyle changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);
			// A Custom style is not passed on, so calendar colours that a theme has already
			// applied are kept.
			if (_calendarSettings != null && this.VisualStyle != VisualStyle.Custom)
			{
				_calendarSettings.VisualStyle = VisualStyle;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Sets the culture of C1DateEdit.
		/// </summary>
		public void SetCultureInfo(CultureInfo cultureInfo)
		{
			base.SetCultureInfo(cultureInfo);
			// The settings take the culture and calendar from the resolved CultureInfo property,
			// not from the argument that was passed in.
			_calendarSettings.CurrentCulture = CultureInfo;
			_calendarSettings.Calendar = CultureInfo.Calendar;
		}

		/// <summary>
		/// Raises the <see cref="CultureInfoSetup"/> event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
		{
			base.OnCultureInfoSetup(e);
			if (_calendarSettings != null && e.CultureInfo != null)
			{
				_calendarSettings.CurrentCulture = e.CultureInfo;
				// A calendar is stored only when the culture formats dates with a calendar type
				// that differs from its default one. Otherwise it is set to null, so the culture's
				// own calendar applies.
				if (e.CultureInfo.DateTimeFormat.Calendar.GetType() != e.CultureInfo.Calendar.GetType())
					_calendarSettings.Calendar = e.CultureInfo.DateTimeFormat.Calendar;
				else
					_calendarSettings.Calendar = null;
			}
		}
		/// <summary>
		/// Increments the date or time value based on the current selection.
		/// </summary>
		public override void SpinUp()
		{
			// A plain spin moves the value by exactly one day.
			TimeSpan ts = new TimeSpan(1, 0, 0, 0);
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
			// The control's own override runs only while it has focus; it steps the focused date
			// field through the text editing path. The base handler is always called next.
			if (this.Focused)
			{
				OnUpDownButtonClick(e);
				if (e.Done) return;
			}
			// Whenever this line is reached, the base handler is called a second time with the
			// same event arguments. Either handler can set Done to stop the default day step that
			// follows.
			base.OnUpDownButtonClick(e);
			if (e.Done) return;

			object o = GetIncrementedValue(Value, true, ts);
			if (o != null) Value = o;

		}

		/// <summary>
		/// Decrements the date or time value based on the current selection. 
		/// </summary>
		public override void SpinDown()
		{
			TimeSpan ts = new TimeSpan(1, 0, 0, 0);
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
			if (this.Focused)
			{
				OnUpDownButtonClick(e);
				if (e.Done) return;
			}
			base.OnUpDownButtonClick(e);
			if (e.Done) return;

			object o = GetIncrementedValue(Value, false, ts);
			if (o != null) Value = o;
		}
		/// <summary>
		/// Opens the drop-down at the current position.
		/// </summary>
		public override void OpenDropDown()
		{
			// The drop-down is configured before it is opened so that it shows the current
			// settings, range and calendar.
			SetupCalendarView();
			base.OpenDropDown();
			// After opening, if the calendar has a real selected date whose day differs from the
			// current value, the control adopts that date and raises DateValueChanged. Only the
			// date parts are compared, so a difference in time of day alone causes no change.
			if (DropDownCalendar != null &&
				Value is DateTime &&
				((DateTime)Value).Date != DropDownCalendar.SelectedDate.Date &&
				DropDownCalendar.SelectedDate != CalendarSettings.NoDate)
			{
				Value = DropDownCalendar.SelectedDate;
				// The NoDate check above has already excluded the empty case, so the flag passed
				// here is always false.
				FireDateValueChanged(new NullableDateTimeEventArgs(
					DropDownCalendar.SelectedDate, DropDownCalendar.SelectedDate == CalendarSettings.NoDate));
			}
		}
		/// <summary>
		/// Raises the <see cref="DropDownClosed"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DropDownClosed"/> that contains the event data. </param>
		protected override void OnDropDownClosed(DropDownClosedEventArgs e)
		{
			base.OnDropDownClosed(e);
			if (DropDownCalendar != null)
			{
				// The calendar view is expected at index 2 of the drop-down's controls. If the
				// control at that index is not a C1CalendarView, nothing is finished.
				C1CalendarView view = DropDownCalendar.Controls[2] as C1CalendarView;
				if (view != null)
				{
					view.FinishEdit();
				}
			}
		}
        /// <summary>
        /// Gets the incremented or decremented date and time value.
        /// </summary>
        /// <param name="value">The current value.</param>
        /// <param name="increment">
        /// It's <c>true</c> if the value should be incremented, <c>false</c> – if the value should be decremented.
        /// </param>
        /// <param name="incValue">
        /// The value indicating how much the current value should be incremented or decremented.
        /// </param>
        /// <returns>The incremented or decremented value.</returns>
		private object GetIncrementedValue(object value, bool increment, TimeSpan incValue)
        {
            // Only a DateTime can be stepped. For DBNull or any other value this returns null, and
            // callers then leave Value as it is.
            if (value is DateTime)
            {
                DateTime dTime = (DateTime)value;
                if (increment)
                {
                    // Incrementing adds the whole span at once, ticks included.
                    dTime = dTime.Add(incValue);
                }
                else
                {
                    // Decrementing subtracts each component of the span separately. Only Days
                    // through Milliseconds are applied, so ticks finer than a millisecond are
                    // dropped; for example, a span of 1 day 2 hours moves the value back by 1 day
                    // and then by 2 hours.
                    dTime = dTime.AddDays(-1 * incValue.Days);
                    dTime = dTime.AddHours(-1 * incValue.Hours);
                    dTime = dTime.AddMinutes(-1 * incValue.Minutes);
                    dTime = dTime.AddSeconds(-1 * incValue.Seconds);
                    dTime = dTime.AddMilliseconds(-1 * incValue.Milliseconds);
                }
                if(AllowSpinLoop)
                {
                    if (increment && dTime > this.Calendar.MaxDate)
                        dTime = this.Calendar.MinDate;
                    else if (!increment && dTime < this.Calendar.MinDate)
                        dTime = this.Calendar.MaxDate;
                }
                return dTime;

            }
            else
                return null;
        }
		/// <summary>
		/// Increments the date or time value based on increment.
		/// </summary>
        /// <param name="increment">
        /// A <see cref="TimeSpan"/> object indicating by which value to increment the current selected 
        /// date or time value in the control.
        /// </param>
		public void SpinUp(TimeSpan increment)
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
			if (this.Focused)
			{
				OnUpDownButtonClick(e);
				if (e.Done) return;
			}
			base.OnUpDownButtonClick(e);
			if (e.Done) return;

			object o = GetIncrementedValue(Value, true, increment);
			if (o != null) Value = o;
		}
		/// <summary>
		/// Decrements the date or time value based on decrement.
		/// </summary>
        /// <param name="decrement">
        /// A <see cref="TimeSpan"/> object indicating by which value to decrement the current selected 
        /// date or time value in the control.
        /// </param>
		public void SpinDown(TimeSpan decrement)
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
			if (this.Focused)
			{
				OnUpDownButtonClick(e);
				if (e.Done) return;
			}
			base.OnUpDownButtonClick(e);
			if (e.Done) return;

			object o = GetIncrementedValue(Value, false, decrement);
			if (o != null) Value = o;

		}

		Calendar GetCalendar()
		{
			string c = System.Enum.GetName(typeof(CalendarType), EditFormat.CalendarType);
            // The calendar is looked up again only when the stored one is missing or its type name
            // differs from the CalendarType chosen in EditFormat. If they match, the stored
            // calendar is returned as it is.
            if (_calendarSettings.Calendar == null ||
                _calendarSettings.Calendar.GetType().Name != c)
            {
                // "Default" means no lookup is needed, so the stored calendar, which may be null,
                // is used.
                if (c != "Default")
                {
                    try
                    {
                        Calendar result = null;
                        Calendar[] calendars = CultureInfo.OptionalCalendars;
                        // Only calendars the current culture lists as optional are considered. If
                        // none has a matching type name, the stored calendar is used.
                        foreach(Calendar calendar in calendars)
                        {
                            if (calendar.GetType().Name == c)
                            {
                                result = calendar;
                                // A matching JapaneseCalendar is swapped for the shared
                                // JapaneseCalendarEx instance rather than the culture's own
                                // object.
                                if (calendar is JapaneseCalendar)
                                    return C1.Globalization.JapaneseCalendarEx.DefaultInstance;
                                break;
                            }
                        }
                        if (result != null)
                            return result;
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                else
                    return _calendarSettings.Calendar;
            }
            return _calendarSettings.Calendar;
        }

		void SetupCalendarView()
		{
			if (DropDownCalendar != null)
			{
				// The helper values are initialised first, and the layout is rearranged only after
				// every property has been copied. The resulting month range is then stored back in
				// the settings.
				DropDownCalendar.InitHelperValues();
				DropDownCalendar.ShowToolTips = _calendarSettings.ShowToolTips;
				DropDownCalendar.CurrentMonthDisplayOffset = _calendarSettings.CurrentMonthDisplayOffset;
				DropDownCalendar.VisualStyle = _calendarSettings.VisualStyle;
				DropDownCalendar.CurrentCulture = _calendarSettings.CurrentCulture;
				DropDownCalendar.Calendar = GetCalendar();
				DropDownCalendar.MinDate = _calendarSettings.MinDate;
				DropDownCalendar.MaxDate = _calendarSettings.MaxDate;
				DropDownCalendar.BackColor = _calendarSettings.BackColor;
				DropDownCalendar.BackImage = _calendarSettings.BackImage;
				DropDownCalendar.BackImageScaling = _calendarSettings.BackImageScaling;
				DropDownCalendar.BorderColor = _calendarSettings.BorderColor;
				DropDownCalendar.ForeColor = _calendarSettings.ForeColor;
				DropDownCalendar.SelectionForeColor = _calendarSettings.SelectionForeColor;
				DropDownCalendar.SelectionBackColor = _calendarSettings.SelectionBackColor;
				DropDownCalendar.LineColor = _calendarSettings.LineColor;
				DropDownCalendar.ArrowColor = _calendarSettings.ArrowColor;
				DropDownCalendar.TodayBorderColor = _calendarSettings.TodayBorderColor;
				DropDownCalendar.TrailingForeColor = _calendarSettings.TrailingForeColor;
				DropDownCalendar.DayNamesColor = _calendarSettings.DayNamesColor;
				DropDownCalendar.TitleBackColor = _calendarSettings.TitleBackColor;
				DropDownCalendar.TitleForeColor = _calendarSettings.TitleForeColor;
				DropDownCalendar.SelectedDate = _calendarSettings.SelectedDate;
				DropDownCalendar.CalendarDimensions = _calendarSettings.CalendarDimensions;
				DropDownCalendar.FirstDayOfWeek = _calendarSettings.FirstDayOfWeek;
				DropDownCalendar.CaptionFormat = _calendarSettings.CaptionFormat;
				DropDownCalendar.DayNameLength = _calendarSettings.DayNameLength;
				DropDownCalendar.TitleHeight = _calendarSettings.TitleHeight;
				DropDownCalendar.Font = _calendarSettings.Font;
				DropDownCalendar.TitleFont = _calendarSettings.TitleFont;
				DropDownCalendar.WeekNumbersFont = _calendarSettings.WeekNumbersFont;
				DropDownCalendar.DayNamesFont = _calendarSettings.DayNamesFont;
				DropDownCalendar.BoldedDates = _calendarSettings.BoldedDates;
				DropDownCalendar.AnnuallyBoldedDates = _calendarSettings.AnnuallyBoldedDates;
				DropDownCalendar.MonthlyBoldedDates = _calendarSettings.GetMontlyBoldedDates();
				DropDownCalendar.DisabledDates = _calendarSettings.DisabledDates;
				DropDownCalendar.ShowToday = _calendarSettings.ShowToday;
				DropDownCalendar.ShowTodayCircle = _calendarSettings.ShowTodayCircle;
				DropDownCalendar.ShowTodayButton = _calendarSettings.ShowTodayButton;
				DropDownCalendar.ShowClearButton = _calendarSettings.ShowClearButton;
				DropDownCalendar.TodayText = _calendarSettings.TodayText;
				DropDownCalendar.ClearText = _calendarSettings.ClearText;
				DropDownCalendar.CalendarWeekRule = _calendarSettings.CalendarWeekRule;
				DropDownCalendar.ShowWeekNumbers = _calendarSettings.ShowWeekNumbers;
				DropDownCalendar.RightToLeft = _calendarSettings.RightToLeft;
				DropDownCalendar.RightToLeftLayout = _calendarSettings.RightToLeftLayout;
				DropDownCalendar.TitleNavigation = _calendarSettings.TitleNavigation;
				DropDownCalendar.RearrangeLayout();
                SetFirstLastMonth(DropDownCalendar.FirstMonth, DropDownCalendar.LastMonth);
			}
		}

		internal void FireBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
		{
			if (_calendarSettings != null)
				_calendarSettings.FireBeforeDayTooltipShow(e);
		}
		internal void FireDayFormatting(DayFormattingEventArgs e)
		{
			if (_calendarSettings != null)
				_calendarSettings.FireDayFormatting(e);
		}
		internal void FireTodayButtonClick(EventArgs e)
		{
			if (_calendarSettings != null)
				_calendarSettings.FireTodayButtonClick(e);
		}
		internal void FireClearButtonClick(EventArgs e)
		{
			if (_calendarSettings != null)
				_calendarSettings.FireClearButtonClick(e);
		}
		internal void FireDateValueChanged(NullableDateTimeEventArgs e)
		{
			if (_calendarSettings != null)
				_calendarSettings.FireDateValueChanged(e);
		}
		internal void FireDateValueSelected(NullableDateTimeEventArgs e)
		{
			if (_calendarSettings != null)
				_calendarSettings.FireDateValueSelected(e);
		}

		internal void SetFirstLastMonth(DateTime firstMonth, DateTime lastMonth)
		{
			if (_calendarSettings != null)
				_calendarSettings.SetFirstLastMonth(firstMonth, lastMonth);
		}
		#endregion

		#region theming 

		#region Theme properties
		/// <summary>
		/// Gets the default path for the XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeRootPath
		{
			get
			{
				return "C1CalendarView\\C1DateEdit\\";
			}
		}
		/// <summary>
		/// Gets the path for the Calendar VisualStyle property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeVisualStylePath
		{
			get
			{
				return DefaultThemeRootPath + "VisualStyle";
			}
		}
		/// <summary>
		/// Gets the path for the Calendar settings in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarPath
		{
			get
			{
				return DefaultThemeRootPath + "Calendar\\";
			}
		}
		/// <summary>
		/// Gets the path for the calendar BackColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBackColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "BackColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar BackImage property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBackgroundImagePath
		{
			get
			{
				return DefaultThemeCalendarPath + "BackgroundImage";
			}
		}

		/// <summary>
		/// Gets the path for the calendar BackImageScaling property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBackgroundImageLayoutPath
		{
			get
			{
				return DefaultThemeCalendarPath + "BackgroundImageLayout";
			}
		}
		/// <summary>
		/// Gets the path for the calendar BorderColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBorderColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "BorderColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar ForeColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarForeColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "ForeColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar TitleFont property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTitleFontPath
		{
			get
			{
				return DefaultThemeCalendarPath + "TitleFont";
			}
		}
		/// <summary>
		/// Gets the path for the calendar DayNamesFont property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarDayNamesFontPath
		{
			get
			{
				return DefaultThemeCalendarPath + "DayNamesFont";
			}
		}
		/// <summary>
		/// Gets the path for the calendar SelectionBackColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarSelectionBackColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "SelectionBackColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar SelectionForeColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarSelectionForeColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "SelectionForeColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar TitleBackColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTitleBackColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "TitleBackColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar TitleForeColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTitleForeColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "TitleForeColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar TodayBorderColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTodayBorderColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "TodayBorderColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar TrailingForeColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTrailingForeColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "TrailingForeColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar DayNamesColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarDayNamesColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "DayNamesColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar ArrowColor property in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarArrowColorPath
		{
			get
			{
				return DefaultThemeCalendarPath + "ArrowColor";
			}
		}
		/// <summary>
		/// Gets the path for the calendar buttons in an XML theme file.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarButtonsPath
		{
			get
			{
				return DefaultThemeCalendarPath + "Buttons\\";
			}
		}

		/// <summary>
		/// Loads the appearance settings of the control using the specified theme.
		/// </summary>
		/// <param name="theme">The theme.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnThemeChanged(object theme)
		{
			// Clearing the theme falls back to the Office2007Blue visual style.
			if (theme == null)
			{
				VisualStyle = VisualStyle.Office2007Blue;
			}
			else
			{
				// RootPath is found through reflection and set only if it exists, so that theme
				// lookups are read under this control's theme path.
				var property = GetType().GetProperty("RootPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
				if (property != null)
				{
					property.SetValue(this, DefaultThemeRootPath, null);
				}
				if (DropDownCalendar != null)
				{
					DropDownCalendar.ResetCalendarTheme();
				}
				var themeProxy = new C1ThemeProxy(theme);
				var visualStyle = themeProxy.GetEnum<VisualStyle>(DefaultThemeVisualStylePath, VisualStyle.Custom);
				//under custom theme visual style isn't specified; if it is in the theme we shouldn't change it.			
				if (visualStyle == VisualStyle.Custom)
				{
					VisualStyle = VisualStyle.Office2010Blue;
					this.VisualStyle = VisualStyle.Custom;

					#region calendar
					if (themeProxy.HasValue(DefaultThemeCalendarBackColorPath))
						this.Calendar.BackColor = themeProxy.GetColor(DefaultThemeCalendarBackColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarBackgroundImagePath))
						this.Calendar.BackImage = themeProxy.GetImage(DefaultThemeCalendarBackgroundImagePath);
					if (themeProxy.HasValue(DefaultThemeCalendarBackgroundImageLayoutPath))
						this.Calendar.BackImageScaling = themeProxy.GetEnum<C1.Framework.ImageScaling>(DefaultThemeCalendarBackgroundImageLayoutPath, C1.Framework.ImageScaling.Clip);
					if (themeProxy.HasValue(DefaultThemeCalendarBorderColorPath))
						this.Calendar.BorderColor = themeProxy.GetColor(DefaultThemeCalendarBorderColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarForeColorPath))
						this.Calendar.ForeColor = themeProxy.GetColor(DefaultThemeCalendarForeColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarTitleFontPath))
						this.Calendar.TitleFont = themeProxy.GetFont(DefaultThemeCalendarTitleFontPath);
					if (themeProxy.HasValue(DefaultThemeCalendarDayNamesFontPath))
						this.Calendar.DayNamesFont = themeProxy.GetFont(DefaultThemeCalendarDayNamesFontPath);
					if (themeProxy.HasValue(DefaultThemeCalendarSelectionBackColorPath))
						this.Calendar.SelectionBackColor = themeProxy.GetColor(DefaultThemeCalendarSelectionBackColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarSelectionForeColorPath))
						this.Calendar.SelectionForeColor = themeProxy.GetColor(DefaultThemeCalendarSelectionForeColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarTitleBackColorPath))
						this.Calendar.TitleBackColor = themeProxy.GetColor(DefaultThemeCalendarTitleBackColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarTitleForeColorPath))
						this.Calendar.TitleForeColor = themeProxy.GetColor(DefaultThemeCalendarTitleForeColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarTodayBorderColorPath))
						this.Calendar.TodayBorderColor = themeProxy.GetColor(DefaultThemeCalendarTodayBorderColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarTrailingForeColorPath))
						this.Calendar.TrailingForeColor = themeProxy.GetColor(DefaultThemeCalendarTrailingForeColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarDayNamesColorPath))
						this.Calendar.DayNamesColor = themeProxy.GetColor(DefaultThemeCalendarDayNamesColorPath);
					if (themeProxy.HasValue(DefaultThemeCalendarArrowColorPath))
						this.Calendar.ArrowColor = themeProxy.GetColor(DefaultThemeCalendarArrowColorPath);

					if (DropDownCalendar != null)
					{
						// Every C1Button inside the drop-down is pointed at the calendar's Buttons
						// path before it receives the theme.
						foreach (Control ctrl in DropDownCalendar.Controls)
						{
							C1Button button = ctrl as C1Button;
							if (button != null)
							{
								property = button.GetType().GetProperty("RootPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
								if (property != null)
								{
									property.SetValue(button, DefaultThemeCalendarButtonsPath, null);
								}
								button.ThemeChanged(theme);
							}
						}
					}
					#endregion
				}
			}
		}
		#endregion
		#endregion
	}
}
