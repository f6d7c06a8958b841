using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using C1.Win.GaldaZo;
using C1.Util.Licensing;
using System.Drawing.Design;

using C1.Win.Calendar.Localization;
using C1.Win.C1Themes;
using C1.Globalization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.Calendar
{
	/// <summary>
	/// Represents an editor with a drop-down that displays and edits date and/or time values.
	/// </summary>
	[C1AboutNameAttribute("C1.Win.Calendar.C1DateEdit")]
	[LicenseProviderAttribute()]
	[ToolboxBitmapAttribute(typeof(C1DateEdit), "C1DateEdit.png")]
	[ToolboxItem(true)]
	[DefaultEvent("ValueChanged")]
	[C1Description("C1DateEdit", "Represents an editor with a drop-down that displays and edits date and/or time values.")]
	public class C1DateEdit : C1DropDownControl, IC1ThemeControl
	{
		#region fields
		private CalendarSettings _calendarSettings = new CalendarSettings();
		/// <summary>
		/// True until SetupMonths has pushed the current offset, dimensions, limits and selection
		/// into the calendar. The month getters re-run SetupMonths while this is set.
		/// </summary>
		private bool _monthsChanged = true;
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DateEdit"/> class.
		/// </summary>
		public C1DateEdit()
			: base(RuntimeKey.Key)
		{
			ProviderInfo.Validate(typeof(C1DateEdit), this);

			base.DataType = typeof(DateTime);
			RetainTimeOnDateChange = true;
			ValueChangedBehavior = ValueChangedBehaviorEnum.FireOnAnyChange;
			// Field initializers run before the constructor body, so the settings object is always
			// present here.
			if (_calendarSettings != null)
			{
				_calendarSettings.CurrentCulture = CultureInfo;
				// If the calendar is not yet built, the settings get getters instead of fixed
				// months, so the first/last month is computed on first read.
				if (DropDownCalendar != null)
				{
					if (DropDownCalendar.Initialized)
					{
						_calendarSettings.SetFirstLastMonth(DropDownCalendar.FirstMonth, DropDownCalendar.LastMonth);
					}
					else
					{
						_calendarSettings.SetFirstLastMonthGetters(GetFirstMonth, GetLastMonth);
					}
				}
				_calendarSettings.MinDateChangedInternal += new EventHandler(_calendarSettings_MinDateChangedInternal);
				_calendarSettings.MaxDateChangedInternal += new EventHandler(_calendarSettings_MaxDateChangedInternal);
				_calendarSettings.CalendarDimensionsChangedInternal += new EventHandler(_calendarSettings_CalendarDimensionsChangedInternal);
				_calendarSettings.SelectedDateChangedInternal += new EventHandler(_calendarSettings_SelectedDateChangedInternal);
				_calendarSettings.MonthOffsetChangedInternal += new EventHandler(_calendarSettings_MonthOffsetChangedInternal);
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1DateEdit"/> and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; 
		/// false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _calendarSettings != null)
			{
				// These handlers must be removed before the settings are disposed, so no change
				// raised during disposal reaches a control that is being torn down.
				_calendarSettings.MinDateChangedInternal -= new EventHandler(_calendarSettings_MinDateChangedInternal);
				_calendarSettings.MaxDateChangedInternal -= new EventHandler(_calendarSettings_MaxDateChangedInternal);
				_calendarSettings.CalendarDimensionsChangedInternal -= new EventHandler(_calendarSettings_CalendarDimensionsChangedInternal);
				_calendarSettings.SelectedDateChangedInternal -= new EventHandler(_calendarSettings_SelectedDateChangedInternal);
				_calendarSettings.MonthOffsetChangedInternal -= new EventHandler(_calendarSettings_MonthOffsetChangedInternal);
				_calendarSettings.MinDateChangedInternal -= new EventHandler(_calendarSettings_MinDateChangedInternal);
				_calendarSettings.MaxDateChangedInternal -= new EventHandler(_calendarSettings_MaxDateChangedInternal);
				_calendarSettings.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region CalendarSettings events
		private void _calendarSettings_MinDateChangedInternal(object sender, EventArgs e)
		{
			// NoDate marks an empty value and is never clamped. Only a real date lying below the
			// new minimum is moved up to it.
			if (Value is DateTime && (DateTime)Value != CalendarSettings.NoDate)
			{
				DateTime val = (DateTime)Value;
				if (val != CalendarSettings.NoDate && val < _calendarSettings.MinDate)
				{
					Value = _calendarSettings.MinDate;
				}
			}
			UpdateMonths();
		}

		private void _calendarSettings_MaxDateChangedInternal(object sender, EventArgs e)
		{
			// As with the minimum: a real date above the new maximum is pulled down to it, and
			// NoDate is left alone.
			if (Value is DateTime && (DateTime)Value != CalendarSettings.NoDate)
			{
				DateTime val = (DateTime)Value;
				if (val != CalendarSettings.NoDate && val > _calendarSettings.MaxDate)
				{
					Value = _calendarSettings.MaxDate;
				}
			}
			UpdateMonths();
		}

		private void _calendarSettings_CalendarDimensionsChangedInternal(object sender, EventArgs e)
		{
			if (DropDownCalendar != null)
			{
				// The new grid size must reach the calendar before its first and last month are
				// read back. Otherwise the settings would record the old range.
				DropDownCalendar.CalendarDimensions = _calendarSettings.CalendarDimensions;
				SetFirstLastMonth(DropDownCalendar.FirstMonth, DropDownCalendar.LastMonth);
			}
			UpdateMonths();
		}

		private void _calendarSettings_SelectedDateChangedInternal(object sender, EventArgs e)
		{
			UpdateMonths();
		}

		private void _calendarSettings_MonthOffsetChangedInternal(object sender, EventArgs e)
		{
			UpdateMonths();
		}

		private void UpdateMonths()
		{
			// The month range is computed lazily. The flag marks it stale, and the getters handed
			// to the settings call SetupMonths on the next read.
			_monthsChanged = true;
			if (DropDownCalendar != null)
			{
				_calendarSettings.SetFirstLastMonthGetters(GetFirstMonth, GetLastMonth);
			}
		}
		#endregion

		#region public

		#region properties
		/// <summary>
		/// Gets or sets the date-time field position when a control receives input focus.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DateEdit.InitialField", "Gets or sets the date-time field position when a control receives input focus.")]
		[Localizable(true)]
		[DefaultValue(DateTimeField.Month)]
		public DateTimeField InitialField
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether the spinner moves to the minimum value when it reaches the maximum, 
		/// or to the maximum when it reaches the minimum.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DateEdit.AllowSpinLoop", "Determines whether the spinner moves to the minimum value when it reaches the maximum, or to the maximum when it reaches the minimum.")]
		[DefaultValue(false)]
		public bool AllowSpinLoop
		{
			get;
			set;
		}

		internal bool GetAllowLoop()
		{
			return AllowSpinLoop;
		}

		/// <summary>
		/// Indicates whether to retain the current time value when the date is changed via the drop down calendar.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DateEdit.RetainTimeOnDateChange", "Indicates whether to retain the current time value when the date is changed via the drop down calendar.")]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(false)]
		public bool RetainTimeOnDateChange
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value that represents string name of drop-down form class.
		/// </summary>
		protected override string DefaultDropDownFormClassName
		{
			get
			{
				return "C1.Win.Calendar.DropDownCalendar";
			}
		}

		/// <summary>
		/// Gets or sets type of restrictions for input text in the control.
		/// </summary>
		public override TypeRestrictionEnum TypeRestriction
		{
			get
			{
				// Input is always limited to numeric characters, and this cannot be overridden.
				return TypeRestrictionEnum.Numeric;
			}
		}

		/// <summary>
		/// Gets the settings associated with this <see cref="C1DateEdit"/>.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1DateEdit.Calendar", "Gets the settings of drop down calendar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public CalendarSettings Calendar
		{
			get
			{
				return _calendarSettings;
			}
		}

		/// <summary>
		/// Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.  
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1DateEdit.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.")]
		[DefaultValue(FormatTypeEnum.StandardFormat)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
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

        internal static bool UseNativeNumbers
        {
            get
            {
                // This always returns true.
                return true;
            }
        }
		#endregion

		#region unused/hidden properties
		/// <summary>
		/// Gets a value indicating the data type of <see cref="C1EditBase.TypeValidator"/>. For internal use only.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type DataType
		{
			get
			{
				return base.DataType;
			}
			// The data type is fixed to DateTime in the constructor, so assignments are ignored.
			set
			{
			}
		}

		/// <summary>
		/// For compatibility reason.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool TextDetached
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
		/// Gets value of text.
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text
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
		/// Hide it from design
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool CausesValidation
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
		/// Hide it from design.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool NumericInput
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
		/// Determines the keys that are permitted if the <see cref="NumericInput"/> option is enabled.        
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new NumericInputKeyFlags NumericInputKeys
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
		#endregion

		#endregion

		#region internal

		#region properties
		internal DropDownCalendar DropDownCalendar
		{
			get
			{
				return DropDownForm as DropDownCalendar;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Used to select specify fields in case InitalField is set.
		/// </summary>
		protected override void UpdateSelection()
		{
			// An empty or null text has no fields to select. When GoToField cannot place the caret
			// on InitialField, the base selection is used instead.
			if (Text != string.Empty && Text != null && !GoToField(InitialField, true))
			{
				base.UpdateSelection();
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (_calendarSettings != null)
			{
				// A null font makes the settings treat the control's font as not set when it
				// equals the default font. Only a font that differs from the default is passed on.
				_calendarSettings.ControlFont = Control.DefaultFont == Font ? null : Font;
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			base.OnUpDownButtonClick(e);
			if (!e.Done)
			{
				// In DropDownList style there are no editable fields, so each spin step moves the
				// whole value by days. For example, Delta = -2 moves it two days back. A
				// non-DateTime value is left unchanged.
				if (DropDownStyle == DropDownStyle.DropDownList)
				{
					if (Value is DateTime)
					{
						DateTime val = (DateTime)Value;
						Value = val.AddDays(e.Delta);
					}
					return;
				}
				// In the other styles each unit of Delta steps the current field once. For
				// example, Delta = 3 calls IncDateTimeInput three times, and zero does nothing.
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
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="propertyType"></param>
		protected override void UpdateDataType(Type propertyType)
		{
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			// The calendar is not updated while the user is typing, so a partial edit never moves
			// its selection. Only a committed DateTime value is passed to it.
			if (!EditMode && Value is DateTime)
			{
				DateTime date;
				if (Value is DateTime)
				{
					date = (DateTime)Value;
					if (DropDownCalendar != null)
					{
						DropDownCalendar.SelectedDate = date;
					}
				}
			}
		}

		/// <summary>
		/// Occurs each time the control's data type changes.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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
		/// For internal use only.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);
			if (_calendarSettings != null)
			{
				_calendarSettings.VisualStyle = VisualStyle;
			}
		}

		/// <summary>
		/// Sets the CultureInfo object used by the <see cref="C1EditBase"/> 
		/// to determine properties related to the current culture.
		/// </summary>
		/// <remarks>This method is frequently needed when the control's 
		/// <see cref="C1.Win.GaldaZo.C1EditBase.FormatType"/> property is set to
		/// either UseValueFormat or UseEditFormat.</remarks>
		/// <param name="cultureInfo"></param>
		public new void SetCultureInfo(CultureInfo cultureInfo)
		{
			base.SetCultureInfo(cultureInfo);
			_calendarSettings.CurrentCulture = CultureInfo;
			_calendarSettings.Calendar = CultureInfo.Calendar;
		}

		/// <summary>
		/// Raises the <see cref="C1EditBase.CultureInfoSetup"/> event.
		/// </summary>
		/// <remarks>This method allows you to set up a <see cref="C1EditBase.FormatInfo"/> in case <see cref="C1EditBase.CultureInfoSetupEventArgs.CultureInfo"/> is 
		/// not the culture which the control should accept.</remarks>
		/// <param name="e">A <see cref="C1.Win.GaldaZo.CultureInfoSetupEventArgs"/> that contains the event data.</param>
		protected override void OnCultureInfoSetup(C1.Win.GaldaZo.CultureInfoSetupEventArgs e)
		{
			base.OnCultureInfoSetup(e);
			if (_calendarSettings != null && e.CultureInfo != null)
			{
				_calendarSettings.CurrentCulture = e.CultureInfo;
				// An explicit calendar is stored only when the format calendar differs in type
				// from the culture's default one. Null means the culture's own calendar is used.
				if (e.CultureInfo.DateTimeFormat.Calendar.GetType() != e.CultureInfo.Calendar.GetType())
				{
					_calendarSettings.Calendar = e.CultureInfo.DateTimeFormat.Calendar;
				}
				else
				{
					_calendarSettings.Calendar = null;
				}
			}
		}

		/// <summary>
		/// Is used to increment date/time (specific field if <see cref="C1.Win.GaldaZo.C1TextBox.FormatType" /> = MaskFormat.Standard)
		/// </summary>
		public override void SpinUp()
		{
			TimeSpan increment = new TimeSpan(1, 0, 0, 0);
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(1, false);
			// When focused, the override runs first so that field-wise spinning can handle the
			// step. The base handler then gets a chance to mark the step done. Only if neither
			// handles it does the value move by one day.
			if (Focused)
				OnUpDownButtonClick(args);
			if (args.Done)
				return;
			base.OnUpDownButtonClick(args);
			if (args.Done)
				return;
			// A null result means Value is not a DateTime, and then nothing is assigned.
			object val = GetIncrementedValue(Value, true, increment);
			if (val != null)
				Value = val;
		}

		/// <summary>
		/// Is used to decrement date/time (specific field if <see cref="C1.Win.GaldaZo.C1TextBox.FormatType" /> = MaskFormat.Standard)
		/// </summary>
		public override void SpinDown()
		{
			TimeSpan decrement = new TimeSpan(1, 0, 0, 0);
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(-1, false);
			if (Focused)
				OnUpDownButtonClick(args);
			if (args.Done)
				return;
			base.OnUpDownButtonClick(args);
			if (args.Done)
				return;
			object val = GetIncrementedValue(Value, false, decrement);
			if (val != null)
				Value = val;
		}

		/// <summary>
		/// Displays the drop-down window.
		/// </summary>
		/// <seealso cref="CloseDropDown"/>
		/// <seealso cref="HideDropDown"/>
		/// <seealso cref="HideDropDownWithoutCancel"/>
		public override void OpenDropDown()
		{
			// SetupCalendarView runs before base.OpenDropDown so that an existing calendar already
			// shows current settings when it appears. It returns false when no calendar form
			// exists yet.
			bool setupExecuted = SetupCalendarView();
			base.OpenDropDown();
			// When the form is only created on opening, the first setup call found no calendar, so
			// the settings are applied again now that it exists and the layout is rebuilt to
			// match.
			if (!setupExecuted && DropDownFormCreationTime == CreationTime.WhenOpenDropDown)
			{
				SetupCalendarView();
				DropDownCalendar.RearrangeLayout();
			}
			if (DropDownCalendar != null && Value is DateTime)
			{
				// If the calendar holds a different day than Value and it is not NoDate, the
				// calendar wins: Value takes its date and the date-changed event fires. Only the
				// date parts are compared, so a differing time of day alone never triggers this.
				if (((DateTime)Value).Date != DropDownCalendar.SelectedDate.Date && DropDownCalendar.SelectedDate != CalendarSettings.NoDate)
				{
					Value = DropDownCalendar.SelectedDate;
					FireDateValueChanged(new NullableDateTimeEventArgs(DropDownCalendar.SelectedDate,
						DropDownCalendar.SelectedDate == CalendarSettings.NoDate));
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="C1EditBase.DropDownClosed"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DropDownClosedEventArgs"/> that contains the event data.</param>
		protected override void OnDropDownClosed(DropDownClosedEventArgs e)
		{
			base.OnDropDownClosed(e);
			if (DropDownCalendar != null)
			{
				// The calendar view is expected to be the third child control of the drop-down
				// form. FinishEdit receives the inverse of SyncValueWithSelection.
				if (DropDownCalendar.Controls[2] is C1CalendarView cv)
				{
					cv.FinishEdit(!_calendarSettings.SyncValueWithSelection);
				}
			}
		}

		private object GetIncrementedValue(object value, bool increment, TimeSpan incValue)
		{
			if (value is DateTime)
			{
				DateTime val = (DateTime)value;
				if (increment)
				{
					val = val.Add(incValue);
				}
				else
				{
					// Going down subtracts each component separately. For example, a TimeSpan of 1
					// day and 2 hours removes 1 day and then 2 hours.
					val = val.AddDays(-1 * incValue.Days);
					val = val.AddHours(-1 * incValue.Hours);
					val = val.AddMinutes(-1 * incValue.Minutes);
					val = val.AddSeconds(-1 * incValue.Seconds);
					val = val.AddMilliseconds(-1 * incValue.Milliseconds);
				}
				// Looping only happens when the step crosses a limit. Going above MaxDate wraps to
				// MinDate, and going below MinDate wraps to MaxDate. Without looping, the value is
				// returned even if it lies outside the limits.
				if (AllowSpinLoop)
				{
					if (increment && val > Calendar.MaxDate)
					{
						val = Calendar.MinDate;
					}
					else if (!increment && val < Calendar.MinDate)
					{
						val = Calendar.MaxDate;
					}
				}
				return val;
			}
			return null;
		}

		/// <summary>
		/// Increments the control's value by a custom value.
		/// </summary>
		/// <param name="increment">Increment value</param>
		public void SpinUp(TimeSpan increment)
		{
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(1, false);
			if (Focused)
				OnUpDownButtonClick(args);
			if (args.Done)
				return;
			base.OnUpDownButtonClick(args);
			if (args.Done)
				return;
			object val = GetIncrementedValue(Value, true, increment);
			if (val != null)
				Value = val;
		}

		/// <summary>
		/// Decrements the control's value by a custom value.
		/// </summary>
		/// <param name="decrement">Decrement value</param>
		public void SpinDown(TimeSpan decrement)
		{
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(-1, false);
			if (Focused)
				OnUpDownButtonClick(args);
			if (args.Done)
				return;
			base.OnUpDownButtonClick(args);
			if (args.Done)
				return;
			object val = GetIncrementedValue(Value, false, decrement);
			if (val != null)
				Value = val;
		}

		private System.Globalization.Calendar GetCalendar()
		{
			// Matching is by the calendar type's class name against the enum name, for example
			// "HijriCalendar". "Default" keeps the calendar from the settings.
			string calType = Enum.GetName(typeof(CalendarType), EditFormat.CalendarType);
			if (_calendarSettings.Calendar == null || _calendarSettings.Calendar.GetType().Name != calType)
			{
				if (calType != "Default")
				{
					try
					{
						System.Globalization.Calendar cal = null;
						foreach (System.Globalization.Calendar calItem in CultureInfo.OptionalCalendars)
						{
							if (calItem.GetType().Name == calType)
							{
								cal = calItem;
								// A JapaneseCalendar found among the culture's optional calendars
								// is replaced by the shared JapaneseCalendarEx instance.
								if (calItem is JapaneseCalendar)
								{
									cal = JapaneseCalendarEx.DefaultInstance;
								}
								break;
							}
						}
						// If the culture offers no calendar of the requested type, or enumerating
						// them throws ArgumentException, the calendar from the settings is used.
						if (cal != null)
						{
							return cal;
						}
					}
					catch (ArgumentException)
					{
					}
				}
				else
				{
					return _calendarSettings.Calendar;
				}
			}
			return _calendarSettings.Calendar;
		}

		internal DateTime GetSelectedDate()
		{
			// When the settings have no selection, the calendar opens on the current Value. NoDate
			// is returned only when neither of them holds a date.
			if (_calendarSettings.SelectedDate == CalendarSettings.NoDate)
			{
				if (Value is DateTime)
				{
					DateTime date = (DateTime)Value;
					return date;
				}
			}
			return _calendarSettings.SelectedDate;
		}

		private bool SetupCalendarView()
		{
			if (DropDownCalendar != null)
			{
				// BeginUpdate and EndUpdate bracket the whole copy, so the many property sets
				// below do not each redraw or re-lay out the calendar.
				DropDownCalendar.BeginUpdate();
				DropDownCalendar.InitHelperValues();
				DropDownCalendar.ShowToolTips = _calendarSettings.ShowToolTips;
				DropDownCalendar.VisualStyle = _calendarSettings.VisualStyle;
				DropDownCalendar.CurrentCulture = _calendarSettings.CurrentCulture;

				// The calendar and its limits are set before the colours and bolded dates, since
				// those depend on which dates are valid.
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

				SetupMonths();

				DropDownCalendar.EndUpdate();
				return true;
			}
			return false;
		}

		private void SetupMonths()
		{
			if (DropDownCalendar == null)
				return;
			// The offset and dimensions are set before the limits and selection, and the
			// first/last month is read back only after all of them, so the recorded range matches
			// what is shown. The flag is cleared last.
			DropDownCalendar.BeginUpdate();
			DropDownCalendar.CurrentMonthDisplayOffset = _calendarSettings.CurrentMonthDisplayOffset;
			DropDownCalendar.CalendarDimensions = _calendarSettings.CalendarDimensions;
			DropDownCalendar.MinDate = _calendarSettings.MinDate;
			DropDownCalendar.MaxDate = _calendarSettings.MaxDate;
			DropDownCalendar.SelectedDate = GetSelectedDate();
			SetFirstLastMonth(DropDownCalendar.FirstMonth, DropDownCalendar.LastMonth);
			DropDownCalendar.EndUpdate();
			_monthsChanged = false;
		}

		/// <summary>
		/// This is used as a getter by the settings. It refreshes the months first if they are
		/// stale. It assumes the calendar form exists.
		/// </summary>
		private DateTime GetFirstMonth()
		{
			if (_monthsChanged)
			{
				SetupMonths();
			}
			return DropDownCalendar.FirstMonth;
		}

		private DateTime GetLastMonth()
		{
			if (_monthsChanged)
			{
				SetupMonths();
			}
			return DropDownCalendar.LastMonth;
		}

		internal void FireDisplayRangeChanged(DateRangeEventArgs e)
		{
			if (_calendarSettings != null)
			{
				_calendarSettings.FireDisplayRangeChanged(e);
			}
		}

		internal void FireBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
		{
			if (_calendarSettings != null)
			{
				_calendarSettings.FireBeforeDayTooltipShow(e);
			}
		}

		internal void FireDayFormatting(DayFormattingEventArgs e)
		{
			if (_calendarSettings != null)
			{
				_calendarSettings.FireDayFormatting(e);
			}
		}

		internal void FireTodayButtonClick(EventArgs e)
		{
			if (_calendarSettings != null)
			{
				_calendarSettings.FireTodayButtonClick(e);
			}
		}

		internal void FireClearButtonClick(EventArgs e)
		{
			if (_calendarSettings != null)
			{
				_calendarSettings.FireClearButtonClick(e);
			}
		}

		internal void FireDateValueChanged(NullableDateTimeEventArgs e)
		{
			if (_calendarSettings != null)
			{
				// While the drop-down is open and SyncValueWithSelection is on, choosing a date in
				// the calendar updates Value at once. A null date never clears Value here.
				if (_calendarSettings.SyncValueWithSelection && !e.DateIsNull && DroppedDown)
				{
					Value = e.Date;
				}
				_calendarSettings.FireDateValueChanged(e);
			}
		}

		internal void FireDateValueSelected(NullableDateTimeEventArgs e)
		{
			if (_calendarSettings != null)
			{
				_calendarSettings.FireDateValueSelected(e);
			}
		}

		internal void SetFirstLastMonth(DateTime firstMonth, DateTime lastMonth)
		{
			if (_calendarSettings != null)
			{
				_calendarSettings.SetFirstLastMonth(firstMonth, lastMonth);
			}
		}
		#endregion

		#endregion

		#region Theming

		/// <summary>
		/// Gets the default root path for this control.
		/// </summary>
		protected override string DefaultThemeRootPath
		{
			get
			{
				return "C1CalendarView\\C1DateEdit\\";
			}
		}

		/// <summary>
		/// Gets the default Theme path of the VisualStyle property.
		/// </summary>
		protected internal virtual string DefaultThemeVisualStylePath
		{
			get
			{
				return DefaultThemeRootPath + "VisualStyle";
			}
		}

		/// <summary>
		/// Gets the default Theme path of the C1 Calendar's of the control.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarPath
		{
			get { return DefaultThemeRootPath + "Calendar\\"; }
		}

		/// <summary>
		/// Gets the default Theme path of the BackColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBackColorPath
		{
			get { return DefaultThemeCalendarPath + "BackColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the BackgroundImage property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBackgroundImagePath
		{
			get { return DefaultThemeCalendarPath + "BackgroundImage"; }
		}

		/// <summary>
		/// Gets the default Theme path of the BackgroundImageLayout property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBackgroundImageLayoutPath
		{
			get { return DefaultThemeCalendarPath + "BackgroundImageLayout"; }
		}

		/// <summary>
		/// Gets the default Theme path of the BorderColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarBorderColorPath
		{
			get { return DefaultThemeCalendarPath + "BorderColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the ForeColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarForeColorPath
		{
			get { return DefaultThemeCalendarPath + "ForeColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the TitleFont property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTitleFontPath
		{
			get { return DefaultThemeCalendarPath + "TitleFont"; }
		}

		/// <summary>
		/// Gets the default Theme path of the DayNamesFont property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarDayNamesFontPath
		{
			get { return DefaultThemeCalendarPath + "DayNamesFont"; }
		}

		/// <summary>
		/// Gets the default Theme path of the SelectionBackColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarSelectionBackColorPath
		{
			get { return DefaultThemeCalendarPath + "SelectionBackColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the SelectionForeColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarSelectionForeColorPath
		{
			get { return DefaultThemeCalendarPath + "SelectionForeColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the TitleBackColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTitleBackColorPath
		{
			get { return DefaultThemeCalendarPath + "TitleBackColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the TitleForeColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTitleForeColorPath
		{
			get { return DefaultThemeCalendarPath + "TitleForeColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the TodayBorderColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTodayBorderColorPath
		{
			get { return DefaultThemeCalendarPath + "TodayBorderColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the TrailingForeColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarTrailingForeColorPath
		{
			get { return DefaultThemeCalendarPath + "TrailingForeColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the DayNamesColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarDayNamesColorPath
		{
			get { return DefaultThemeCalendarPath + "DayNamesColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the ArrowColor property.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarArrowColorPath
		{
			get { return DefaultThemeCalendarPath + "ArrowColor"; }
		}

		/// <summary>
		/// Gets the default Theme path of the Buttons resources.
		/// </summary>
		protected internal virtual string DefaultThemeCalendarButtonsPath
		{
			get { return DefaultThemeCalendarPath + "Buttons\\"; }
		}

		/// <summary>
		/// Called when the theme changes.
		/// </summary>
		/// <param name="theme">Theme file name or assembly name with resource name.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ThemeChanged(object theme)
		{
			// The flag is set only while the base theme change runs, so the settings can tell
			// theme-driven changes apart from user changes.
			Calendar.ThemeChanging = true;
			base.ThemeChanged(theme);
			Calendar.ThemeChanging = false;
		}

		/// <summary>
		/// Called when the theme changes.
		/// </summary>
		/// <param name="theme">Theme file name or assembly name with resource name.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnThemeChanged(object theme)
		{
			// A null theme resets only the buttons and skips loading a theme into the calendar.
			if (theme == null)
			{
				if (DropDownCalendar != null)
				{
					DropDownCalendar.BeginUpdate();
					UpdateButtonsTheme(theme);
					DropDownCalendar.EndUpdate();
				}
				return;
			}

			if (DropDownCalendar != null)
			{
				DropDownCalendar.BeginUpdate();
				DropDownCalendar.ResetCalendarTheme();
			}

			var themeProxy = new C1ThemeProxy(theme);
			// The theme is loaded into the calendar renderer only when the theme's visual style is
			// Custom, which is also the default when the theme gives no value. A named style is
			// left for the VisualStyle property to apply.
			if (themeProxy.GetEnum<VisualStyle>(DefaultThemeVisualStylePath, VisualStyle.Custom) == VisualStyle.Custom)
			{
				if (Calendar.Renderer.Vsd != null)
					Calendar.Renderer.Vsd.LoadTheme(themeProxy, this);
				if (DropDownCalendar != null)
				{
					UpdateButtonsTheme(theme);
				}
			}

			if (DropDownCalendar != null)
			{
				DropDownCalendar.EndUpdate();
			}
		}

		private void UpdateButtonsTheme(object theme)
		{
			foreach (var item in DropDownCalendar.Controls)
			{
				if (item is C1Button item1)
				{
					// The RootPath property is looked up by reflection, including non-public
					// members. Buttons without it keep their own path but still receive the theme.
					var p = ((C1Button)item1).GetType().GetProperty("RootPath", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					if (p != null)
					{
						p.SetValue(item1, DefaultThemeCalendarButtonsPath, null);
					}
					item1.ThemeChanged(theme);
				}
			}
		}
		#endregion
	}
}
