/*
 * Sets up the static part of the MisaViar control and the public object model built on it. A
 * static constructor registers the class's dependency properties, each with a default value and,
 * where one is given, a change callback. It also creates the named CalviNix command objects and
 * registers commands when not running in a design tool. CLR wrappers read and write those
 * registered properties, so setting a value runs any callback in its metadata. Navigation methods
 * move VisualStartTime by configured steps, or to a relative position between Start and End. The
 * appointment methods build a new Appointment and let a user event handler veto or replace it;
 * they then either open the edit path or add the appointment in place.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using C1.Silverlight.Schedule;
using C1.Silverlight.Schedule.UIPrint;
using System.Globalization;
using C1.MisaVia;
using System.Diagnostics.CodeAnalysis;
using C1.Silverlight.Utils;
using C1.Silverlight.DateTimeEditors;
using C1.Util.Localization;
using System.Windows.Threading;

namespace C1.Silverlight.Schedule
{
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
		/// <summary>
		/// Runs once, before the type is first used. Defaults computed here, such as DateTime.Today
		/// for SelectedDateTime, Start and End, therefore reflect the day the type was first
		/// touched, not the day each control is created.
		/// </summary>
		static MisaViar()
		{
            // A property registered with a plain default and no callback only stores its value.
            // One registered with a callback, such as GroupPageSize below with default 2, runs the
            // named handler whenever its effective value changes.
            IsGroupedProperty = DependencyProperty.Register("IsGrouped", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

            SelectedGroupItemProperty = DependencyProperty.Register("SelectedGroupItem", typeof(SchedulerGroupItem), typeof(MisaViar), new PropertyMetadata(null));
            GroupPageSizeProperty = DependencyProperty.Register("GroupPageSize", typeof(int), typeof(MisaViar), new PropertyMetadata(2, OnGroupPageSizeChanged));
            CanNavigateNextGroupProperty = DependencyProperty.Register("CanNavigateNextGroup", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));
            CanNavigatePreviousGroupProperty = DependencyProperty.Register("CanNavigatePreviousGroup", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));
            IsTotalGroupItemEnabledProperty = DependencyProperty.Register("IsTotalGroupItemEnabled", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

			// Each command object is created from a name string and the owning type; all of them
			// exist before RegisterCommands runs at the end of this constructor.
			NavigateToPreviousGroupCommand = new CalviNix("NavigateToPreviousGroup", typeof(MisaViar));
			NavigateToNextGroupCommand = new CalviNix("NavigateToNextGroup", typeof(MisaViar));
            HideGroupCommand = new CalviNix("HideGroupCommand", typeof(MisaViar));

			SelectedDateTimeProperty = DependencyProperty.Register("SelectedDateTime", typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.Today.Date, OnSelectedDateTimeChanged));
			SelectedDateTimeIntervalProperty = DependencyProperty.Register("SelectedDateTimeInterval", typeof(DateTimeInterval), typeof(MisaViar), new PropertyMetadata(null, OnSelectedDateTimeIntervalPropertyChanged));
			SelectedVisualIntervalProperty = DependencyProperty.Register("SelectedVisualInterval", typeof(VisualInterval), typeof(MisaViar), new PropertyMetadata(null, OnSelectedVisualIntervalChanged));
			SelectedIntervalAppointmentProperty = DependencyProperty.Register("SelectedIntervalAppointment", typeof(IntervalAppointment), typeof(MisaViar), new PropertyMetadata(null, OnSelectedIntervalAppointmentChanged));
			SelectedAppointmentProperty = DependencyProperty.Register("SelectedAppointment", typeof(C1.MisaVia.Appointment), typeof(MisaViar), new PropertyMetadata(null, OnSelectedAppointmentChanged));

			// Registered with null metadata, so the value defaults to the type default and no
			// change handler runs. The same holds for VisualEndTime (DateTime.MinValue),
			// ActiveReminders and VisualIntervalGroupStyles.
			VisualIntervalGroupDescriptionsProperty = DependencyProperty.Register("VisualIntervalGroupDescriptions",
				typeof(IntervalGroupDescriptionCollection), typeof(MisaViar), null);
			VisibleDatesProperty = DependencyProperty.Register("VisibleDates", typeof(DateList), typeof(MisaViar), new PropertyMetadata(null));
			// VisualStartTime starts at DateTime.MinValue, so OnVisualStartTimeChanged runs as
			// soon as any other value is assigned.
			VisualStartTimeProperty = DependencyProperty.Register("VisualStartTime",
				typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.MinValue, OnVisualStartTimeChanged));
			VisualEndTimeProperty = DependencyProperty.Register("VisualEndTime", typeof(DateTime), typeof(MisaViar), null);
			// The 30-minute default is also the length NewAppointmentDialog() gives a new
			// appointment when nothing is selected.
			VisualIntervalScaleProperty = DependencyProperty.Register("VisualIntervalScale", 
				typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.FromMinutes(30), OnVisualIntervalScaleChanged));
			SmallVisualIntervalScaleProperty = DependencyProperty.Register("SmallVisualIntervalScale",
				typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.Zero, OnSmallVisualIntervalScaleChanged));
			VisualTimeSpanProperty = DependencyProperty.Register("VisualTimeSpan",
				typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.FromDays(0), OnVisualTimeSpanChanged));
			// Start defaults to one year before and End to one year after the initial day, so a
			// fresh control spans two years with SelectedDateTime in the middle.
			StartProperty =
				DependencyProperty.Register("Start", typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.Today.AddYears(-1), OnStartChanged));
			EndProperty = DependencyProperty.Register("End", typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.Today.AddYears(1), OnEndChanged));
			// Assigned before the registration below because that metadata reads the field at this
			// point; assigning it later would leave the registered default at 0.
			DEFAULT_ALLDAY_AREA_HEIGHT = 54d;
			AllDayAreaHeightProperty = DependencyProperty.Register("AllDayAreaHeight",
				typeof(double), typeof(MisaViar), new PropertyMetadata(DEFAULT_ALLDAY_AREA_HEIGHT));

			HasVisibleAppointmentsProperty = DependencyProperty.Register("HasVisibleAppointments",
				typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

			BoldedDatesProperty = DependencyProperty.Register("BoldedDates", typeof(DateList), typeof(MisaViar), new PropertyMetadata(null));

			ActiveRemindersProperty = DependencyProperty.Register("ActiveReminders", typeof(ReadOnlyObservableCollection<Reminder>), typeof(MisaViar), null);

			// LargeStartTimeChange defaults to zero, but the large increment and decrement methods
			// ignore that default and page by VisualTimeSpan until a local value is set.
			// SmallStartTimeChange defaults to seven days.
			LargeStartTimeChangeProperty = DependencyProperty.Register("LargeStartTimeChange", 
				typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.Zero));
			SmallStartTimeChangeProperty = DependencyProperty.Register("SmallStartTimeChange",
				typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.FromDays(7)));

			DecrementStartTimeSmallCommand = new CalviNix("DecrementStartTimeSmall", typeof(MisaViar));
			DecrementStartTimeLargeCommand = new CalviNix("DecrementStartTimeLarge", typeof(MisaViar));
			IncrementStartTimeSmallCommand = new CalviNix("IncrementStartTimeSmall", typeof(MisaViar));
			IncrementStartTimeLargeCommand = new CalviNix("IncrementStartTimeLarge", typeof(MisaViar));
			SetRelativeStartTimeCommand = new CalviNix("SetRelativeStartTime", typeof(MisaViar));

			NavigateToPreviousAppointmentCommand = new CalviNix("NavigateToPreviousAppointment", typeof(MisaViar));
			NavigateToNextAppointmentCommand = new CalviNix("NavigateToNextAppointment", typeof(MisaViar));
			EditAppointmentDialogCommand = new CalviNix("EditAppointmentDialog", typeof(MisaViar));
			NewAppointmentDialogCommand = new CalviNix("NewAppointmentDialog", typeof(MisaViar));
			EditRecurrenceDialogCommand = new CalviNix("EditRecurrenceDialog", typeof(MisaViar));
			SelectFromListDialogCommand = new CalviNix("SelectFromListDialog", typeof(MisaViar));
			DeleteAppointmentCommand = new CalviNix("DeleteAppointment", typeof(MisaViar));
            ChangeStyleCommand = new CalviNix("ChangeStyle", typeof(MisaViar));
            ImportCommand = new CalviNix("Import", typeof(MisaViar));
            ExportCommand = new CalviNix("Export", typeof(MisaViar));
			DismissCommand = new CalviNix("Dismiss", typeof(MisaViar));
			SnoozeCommand = new CalviNix("Snooze", typeof(MisaViar));

			TodayBackgroundProperty = DependencyProperty.Register("TodayBackground",
				typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));
           
			CurrentTimeBrushProperty = DependencyProperty.Register("CurrentTimeBrush", 
				typeof (Brush), typeof(MisaViar), new PropertyMetadata(null));

			ControlBackgroundProperty = DependencyProperty.Register("ControlBackground",
				typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            ControlForegroundProperty = DependencyProperty.Register("ControlForeground",
                typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            AppointmentForegroundProperty = DependencyProperty.Register("AppointmentForeground",
                typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

			AlternatingBackgroundProperty = DependencyProperty.Register("AlternatingBackground",
				typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

			SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground",
				typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

			ThemeProperty = DependencyProperty.Register("Theme", typeof(ResourceDictionary), typeof(MisaViar), new PropertyMetadata(null, OnThemeChanged));

			ViewTypeProperty = DependencyProperty.Register("ViewType",
				typeof(ViewType), typeof(MisaViar), new PropertyMetadata(ViewType.Month, OnViewTypeChanged));
			OneDayStyleProperty = DependencyProperty.Register("OneDayStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnOneDayStyleChanged));
			WorkingWeekStyleProperty = DependencyProperty.Register("WorkingWeekStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnWorkingWeekStyleChanged));
			WeekStyleProperty = DependencyProperty.Register("WeekStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnWeekStyleChanged));
			TimeLineStyleProperty = DependencyProperty.Register("TimeLineStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnTimeLineStyleChanged));
			MonthStyleProperty = DependencyProperty.Register("MonthStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnMonthStyleChanged));

			VisualIntervalTemplateProperty = DependencyProperty.Register("VisualIntervalTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null));
			VisualIntervalPanelProperty = DependencyProperty.Register("VisualIntervalPanel", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null));
			IntervalAppointmentTemplateProperty = DependencyProperty.Register("IntervalAppointmentTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null, OnIntervalAppointmentTemplateChanged));
			GroupHeaderTemplateProperty = DependencyProperty.Register("GroupHeaderTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null, OnGroupHeaderTemplateChanged));
			EditAppointmentTemplateProperty = DependencyProperty.Register("EditAppointmentTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null));
			EditRecurrenceTemplateProperty = DependencyProperty.Register("EditRecurrenceTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null));
			ShowRemindersTemplateProperty = DependencyProperty.Register("ShowRemindersTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null));
			SelectFromListTemplateProperty = DependencyProperty.Register("SelectFromListTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null));

			VisualIntervalGroupStylesProperty = DependencyProperty.Register("VisualIntervalGroupStyles", typeof(IntervalGroupStyleCollection), typeof(MisaViar), null);

			ViewStyleSelectorProperty = DependencyProperty.Register("ViewStyleSelector", typeof(C1StyleSelector), typeof(MisaViar), new PropertyMetadata(null));

			SettingsProperty = DependencyProperty.Register("Settings", typeof(MisaViarSettings), typeof(MisaViar), new PropertyMetadata(null, OnSettingsChanged));
			CalendarHelperProperty = DependencyProperty.Register("CalendarHelper", typeof(CalendarHelper), typeof(MisaViar), new PropertyMetadata(null, OnCalendarHelperChanged));
			// These are .NET date format strings. "dddd MMM d" gives full weekday, abbreviated
			// month and day number; "D" is the culture's long date pattern.
			DayViewDayHeaderFormatProperty = DependencyProperty.Register("DayViewDayHeaderFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("dddd MMM d"));
			WeekViewDayHeaderFormatProperty = DependencyProperty.Register("WeekViewDayHeaderFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("D"));
			MonthViewDayHeaderMonthFormatProperty = DependencyProperty.Register("MonthViewDayHeaderMonthFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("MMMM"));
			// The % makes "d" a single custom specifier (day number without padding); "d" alone
			// would mean the short date pattern.
			MonthViewDayHeaderDayFormatProperty = DependencyProperty.Register("MonthViewDayHeaderDayFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("%d"));
			MonthViewHeaderFormatProperty = DependencyProperty.Register("MonthViewHeaderFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("dddd"));
			TimeFormatProperty = DependencyProperty.Register("TimeFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("", OnTimeFormatChanged));
			PreviousAppointmentTextProperty = DependencyProperty.Register("PreviousAppointmentText", typeof(string), typeof(MisaViar), new PropertyMetadata(null, OnPrevNextChanged));
            NextAppointmentTextProperty = DependencyProperty.Register("NextAppointmentText", typeof(string), typeof(MisaViar), new PropertyMetadata(null, OnPrevNextChanged));
            EmptyGroupNameProperty = DependencyProperty.Register("EmptyGroupName", typeof(string), typeof(MisaViar), new PropertyMetadata(null, OnEmptyGroupNameChanged));

            IsDragDropDisabledProperty = DependencyProperty.Register("IsDragDropDisabled", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));
            IsInPlaceEditingDisabledProperty = DependencyProperty.Register("IsInPlaceEditingDisabled", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));
            ShowWorkTimeOnlyProperty = DependencyProperty.Register("ShowWorkTimeOnly", typeof(bool), typeof(MisaViar), new PropertyMetadata(false, OnShowWorkTimeOnlyChanged));
            ShowNavigationPanelsProperty = DependencyProperty.Register("ShowNavigationPanels", typeof(bool), typeof(MisaViar), new PropertyMetadata(true));

            // Skipped inside design tools, so the properties and command objects still exist there
            // but the commands are not registered.
            if (!DesignerProperties.IsInDesignTool)
			{
				RegisterCommands();
			}
        }

        /// <summary>
        /// Returns the backing field directly. It is not a dependency property, so it cannot be a
        /// binding target or be set by a style.
        /// </summary>
        [C1Description("MisaViar.DataStorage", "The MisaViaStorage object.")]
        [C1Category("Data")]
        public MisaViaStorage DataStorage
        {
            get 
            {
                return _dataStorage;
            }
        }

        /// <summary>
        /// Getter only. Because the property was registered without a default, this is null until
        /// something stores a collection in ActiveRemindersProperty.
        /// </summary>
        public ReadOnlyObservableCollection<Reminder> ActiveReminders
        {
            get
            {
                return (ReadOnlyObservableCollection<Reminder>)GetValue(ActiveRemindersProperty);
            }
        }

        /// <summary>
        /// Assigning a different value runs OnSelectedDateTimeChanged through the property
        /// metadata; assigning the same value runs nothing.
        /// </summary>
        public DateTime SelectedDateTime
        {
            get
            {
                return (DateTime)GetValue(SelectedDateTimeProperty);
            }
            set
            {
                SetValue(SelectedDateTimeProperty, value);
            }
        }

        /// <summary>
        /// Getter only. When this is not null, NewAppointmentDialog() and NewInplaceAppointment
        /// prefer its Start and End over any other bounds.
        /// </summary>
        public DateTimeInterval SelectedDateTimeInterval
        {
            get
            {
                return (DateTimeInterval)GetValue(SelectedDateTimeIntervalProperty);
            }
        }

		public IntervalAppointment SelectedIntervalAppointment
		{
			get
			{
				return (IntervalAppointment)GetValue(SelectedIntervalAppointmentProperty);
			}
			set
			{
				SetValue(SelectedIntervalAppointmentProperty, value);
			}
		}

		public Appointment SelectedAppointment
		{
			get
			{
				return (Appointment)GetValue(SelectedAppointmentProperty);
			}
			set
			{
				SetValue(SelectedAppointmentProperty, value);
			}
		}

		/// <summary>
		/// Each write triggers OnVisualStartTimeChanged; SetRelativeStartTime moves the view by
		/// assigning this property.
		/// </summary>
		public DateTime VisualStartTime
		{
			get
			{
				return (DateTime)GetValue(VisualStartTimeProperty);
			}
			set
			{
				SetValue(VisualStartTimeProperty, value);
			}
		}

		[C1Description("MisaViar.VisibleDates", "Gets the list of currently visible dates.")]
		[C1Category("Behavior")]
		public DateList VisibleDates
		{
			get
			{
				return (DateList)GetValue(VisibleDatesProperty);
			}

		}

		/// <summary>
		/// Also the page size for DecrementStartTimeLarge and IncrementStartTimeLarge while
		/// LargeStartTimeChange has no local value.
		/// </summary>
		public TimeSpan VisualTimeSpan
		{
			get
			{
				return (TimeSpan)GetValue(VisualTimeSpanProperty);
			}
			set
			{
				SetValue(VisualTimeSpanProperty, value);
			}
		}

		public DateTime VisualEndTime
		{
			get
			{
				return (DateTime)GetValue(VisualEndTimeProperty);
			}
		}

		public TimeSpan VisualIntervalScale
		{
			get
			{
				return (TimeSpan)GetValue(VisualIntervalScaleProperty);
			}
			set
			{
				SetValue(VisualIntervalScaleProperty, value);
			}
		}

		public TimeSpan SmallVisualIntervalScale
		{
			get
			{
				return (TimeSpan)GetValue(SmallVisualIntervalScaleProperty);
			}
			set
			{
				SetValue(SmallVisualIntervalScaleProperty, value);
			}
		}

        [TypeConverter(typeof(DateTimeTypeConverter))]
		[C1Description("MisaViar.Start", "Defines a beginning of an overall period of time that can be represented by the control.")]
		[C1Category("Calendar")]
		public DateTime Start
		{
			get
			{
				return (DateTime)GetValue(StartProperty);
			}
			set
			{
				SetValue(StartProperty, value);
			}
		}
        /// <summary>
        /// True only when Start holds a local value, so a default or styled value reports false.
        /// ShouldSerialize-prefixed methods are the convention designers use to decide whether to
        /// write a property out.
        /// </summary>
        protected internal bool ShouldSerializeStart()
        {
            return ReadLocalValue(StartProperty) != DependencyProperty.UnsetValue;
        }

        [TypeConverter(typeof(DateTimeTypeConverter))]
		[C1Description("MisaViar.End", "Defines an end of an overall period of time that can be represented by the control.")]
		[C1Category("Calendar")]
		public DateTime End
		{
			get
			{
				return (DateTime)GetValue(EndProperty);
			}
			set
			{
				SetValue(EndProperty, value);
			}
		}
        /// <summary>
        /// Same rule as ShouldSerializeStart, applied to End.
        /// </summary>
        protected internal bool ShouldSerializeEnd()
        {
            return ReadLocalValue(EndProperty) != DependencyProperty.UnsetValue;
        }

		public IntervalGroupDescriptionCollection VisualIntervalGroupDescriptions
		{
			get
			{
				return (IntervalGroupDescriptionCollection)GetValue(VisualIntervalGroupDescriptionsProperty);
			}
			set
			{
				SetValue(VisualIntervalGroupDescriptionsProperty, value);
			}
		}

		/// <summary>
		/// A local value of TimeSpan.Zero still counts as set. In that case the large step methods
		/// pass a zero shift instead of falling back to VisualTimeSpan.
		/// </summary>
		public TimeSpan LargeStartTimeChange
		{
			get
			{
				return (TimeSpan)GetValue(LargeStartTimeChangeProperty);
			}
			set
			{
				SetValue(LargeStartTimeChangeProperty, value);
			}
		}

		/// <summary>
		/// The step for the small increment and decrement, and the snapping unit in
		/// SetRelativeStartTime.
		/// </summary>
		public TimeSpan SmallStartTimeChange
		{
			get
			{
				return (TimeSpan)GetValue(SmallStartTimeChangeProperty);
			}
			set
			{
				SetValue(SmallStartTimeChangeProperty, value);
			}
		}

		public bool HasVisibleAppointments
		{
			get
			{
				return (bool)GetValue(HasVisibleAppointmentsProperty);
			}
		}

		[C1Description("MisaViar.BoldedDates", "Gets the list of bolded dates.")]
		[C1Category("Behavior")]
		public DateList BoldedDates
		{
			get
			{
				return (DateList)GetValue(BoldedDatesProperty);
			}
		}

		public VisualInterval SelectedVisualInterval
		{
			get
			{
				return (VisualInterval)GetValue(SelectedVisualIntervalProperty);
			}
			set
			{
				SetValue(SelectedVisualIntervalProperty, value);
			}
		}

        /// <summary>
        /// Passes the negated small step; with the default, that is seven days back.
        /// </summary>
        public void DecrementStartTimeSmall()
        {
			ShiftStartTime(-SmallStartTimeChange);
        }

        /// <summary>
        /// Pages backward by VisualTimeSpan unless LargeStartTimeChange has a local value. A
        /// default or styled value does not count, because ReadLocalValue sees only local values.
        /// </summary>
        public void DecrementStartTimeLarge()
        {
			if (ReadLocalValue(LargeStartTimeChangeProperty) == DependencyProperty.UnsetValue)
			{
				ShiftStartTime(-VisualTimeSpan);
			}
			else
			{
				ShiftStartTime(-LargeStartTimeChange);
			}
		}

        public void IncrementStartTimeSmall()
        {
			ShiftStartTime(SmallStartTimeChange);
        }

        /// <summary>
        /// Mirror of DecrementStartTimeLarge with a positive shift.
        /// </summary>
        public void IncrementStartTimeLarge()
        {
			if (ReadLocalValue(LargeStartTimeChangeProperty) == DependencyProperty.UnsetValue)
			{
				ShiftStartTime(VisualTimeSpan);
			}
			else
			{
				ShiftStartTime(LargeStartTimeChange);
			}
		}

        /// <summary>
        /// Maps a coefficient in [0,1] onto the Start–End range. It then moves VisualStartTime
        /// toward that point in whole SmallStartTimeChange steps, so the view keeps its current
        /// step alignment rather than landing exactly on the target.
        /// </summary>
        public void SetRelativeStartTime(double coefficient)
        {
			// An inverted range has no valid position, so nothing moves.
			if (Start > End)
			{
				return;
			}

            // Clamps the coefficient, so -0.5 acts as 0 (Start) and 1.5 acts as 1 (End).
            if (coefficient < 0) { coefficient = 0; }
            else if (coefficient > 1) { coefficient = 1; }

			// The target point. With a 100-day range and coefficient 0.25, it is 25 days after
			// Start; the tick product is computed in double and cast back to long.
			DateTime totalByCoeff = Start.AddTicks((long)(((End - Start).Ticks) * coefficient));
			TimeSpan step = SmallStartTimeChange;
            TimeSpan shift = totalByCoeff - VisualStartTime;
			// Integer division truncates toward zero: a 10-day shift with a 7-day step gives 1
			// step, i.e. 7 days forward. A zero step makes this division throw.
			long numOfSteps = shift.Ticks / step.Ticks;
			// For a negative shift, truncation would stop short of the target, so one more step
			// back is taken. For example, -10 days / 7 days gives -1, which becomes -2, moving 14
			// days back.
			if (numOfSteps < 0)
			{
				numOfSteps--;
			}

			// The new value differs from the old one only by whole steps, and assigning it runs
			// the VisualStartTime change callback.
			VisualStartTime = VisualStartTime.AddTicks(numOfSteps * step.Ticks);
		}

		// before displaying a dialog - call a user event
		public void EditAppointmentDialog(Appointment appointment)
		{
			// Handlers of the editing event see the appointment first; setting Handled ends the
			// method before any dialog is considered.
			AppointmentActionEventArgs eEditing = new AppointmentActionEventArgs(appointment);
			OnUserEditingAppointment(eEditing);
			if (eEditing.Handled)
			{
				return;
			}
			// An appointment without ParentRecurrence goes straight to EditAppointmentInternal.
			// One that belongs to a recurrence shows the recurrence choice dialog only when
			// CanShowDialog and CanShowAppointment both return true; otherwise nothing happens.
			if (appointment.ParentRecurrence == null)
			{
				EditAppointmentInternal(appointment);
			}
			else if (CanShowDialog() && CanShowAppointment())
			{
				ShowRecChoiceDialog(appointment, false);
			}
        }

		/// <summary>
		/// Raises the same editing event as EditAppointmentDialog but skips the recurrence check.
		/// Unless a handler sets Handled, the passed appointment always goes to
		/// EditAppointmentInternal.
		/// </summary>
		private void EditSilentAppointmentDialog(Appointment appointment)
		{
			AppointmentActionEventArgs eEditing = new AppointmentActionEventArgs(appointment);
			OnUserEditingAppointment(eEditing);
			if (eEditing.Handled)
			{
				return;
			}
			EditAppointmentInternal(appointment);
		}

		/// <summary>
		/// Takes start, end and owner from the interval and goes through the overload that infers
		/// all-day from midnight bounds.
		/// </summary>
		public void NewAppointmentDialog(VisualInterval forInterval)
		{
			NewAppointmentDialog(forInterval.StartTime, forInterval.EndTime, forInterval.Owner);
		}

		/// <summary>
		/// Creates an appointment for in-place editing rather than a dialog; does nothing when
		/// IsInPlaceEditingDisabled is true.
		/// </summary>
		internal void NewInplaceAppointment(VisualInterval forInterval)
		{
			if (IsInPlaceEditingDisabled)
			{
				return;
			}

			DateTime start = forInterval.StartTime;
			DateTime end = forInterval.EndTime;
			// A current selection overrides the interval bounds, so a multi-cell selection sets
			// the whole span; the owner still comes from forInterval.
			if (SelectedDateTimeInterval != null)
			{
				start = SelectedDateTimeInterval.Start;
				end = SelectedDateTimeInterval.End;
			}

			Appointment app = new Appointment();
			// Reminder defaults are copied from Settings before the user event, so handlers see
			// them already applied.
			app.ReminderSet = Settings.SetReminder;
			app.ReminderTimeBeforeStart = Settings.ReminderTimeBeforeStart;
            app.Start = start;
            app.End = end;
            // All-day only when both bounds are at midnight and end is later. So 0:00 to the next
            // day's 0:00 is all-day, while equal midnight bounds are not.
            if (start == start.Date && end == end.Date && end > start)
            {
                app.AllDayEvent = true;
            }
			// The parent collection and owner are set before InitializeAppointmentByPane and
			// before the event, so handlers receive an appointment already attached to this
			// control's collection and group.
			app.ParentCollection = _appCollection;
			app.SetOwner(forInterval.Owner, null, _groupBy);
			_currView.InitializeAppointmentByPane(app);

			AddingAppointmentEventArgs e = new AddingAppointmentEventArgs(app);
			OnUserAddingAppointment(e);

			// Handled cancels the creation. Otherwise the handler's e.Appointment is used, which
			// may be a replacement, and a null value also cancels.
			if (e.Handled)
			{
				return;
			}
			else	// default value
			{
				app = e.Appointment;
				if (app == null)
				{
					return;
				}
			}

			// Unlike the dialog path, the appointment is added to the collection here and
			// selected, and both flags are set; EditAppointmentInternal is not called.
			_appCollection.Add(app);
			SelectedAppointment = app;
			_needFocusSelectedAppointment = true;
			_needEditSelectedApp = true;
		}

		public void NewAppointmentDialog()
		{
			// Without a selection, the appointment starts at the unrounded DateTime.Now and lasts
			// one VisualIntervalScale. At 10:07 with the 30-minute default, it runs 10:07 to
			// 10:37.
			DateTime start = (SelectedDateTimeInterval != null) ? SelectedDateTimeInterval.Start : DateTime.Now;
			DateTime end = (SelectedDateTimeInterval != null) ? SelectedDateTimeInterval.End : start.Add(VisualIntervalScale);
			// The owner comes from SelectedGroupItem, or is null when no group item is selected;
			// all-day is inferred by the three-argument overload.
			NewAppointmentDialog(start, end, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
		}

		/// <summary>
		/// Here the all-day flag is taken as given rather than inferred from the bounds.
		/// </summary>
		public void NewAppointmentDialog(DateTime start, DateTime end, bool? allDayEvent)
		{
			NewAppointmentDialog(start, end, allDayEvent, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
		}

		/// <summary>
		/// Builds the appointment, raises the adding event and opens the edit path; this method
		/// does not add the appointment to _appCollection.
		/// </summary>
		public void NewAppointmentDialog(DateTime start, DateTime end, bool? allDayEvent, BaseObject groupOwner)
		{
			Appointment app = new Appointment();
			app.ReminderSet = Settings.SetReminder;
			app.ReminderTimeBeforeStart = Settings.ReminderTimeBeforeStart;
			app.Start = start;
			app.End = end;
			// Only an explicit true marks the appointment all-day; null and false leave the
			// appointment's own default.
			if (allDayEvent != null && allDayEvent.Value)
			{
				app.AllDayEvent = true;
			}
			app.ParentCollection = _appCollection;
			app.SetOwner(groupOwner, null, _groupBy);
			_currView.InitializeAppointmentByPane(app);

			AddingAppointmentEventArgs e = new AddingAppointmentEventArgs(app);
			OnUserAddingAppointment(e);

			if (e.Handled)
			{
				return;
			}
			else	// default value
			{
				// A handler may replace e.Appointment or set it to null; null ends the method
				// without editing.
				app = e.Appointment;
				if (app == null)
				{
					return;
				}
			}
			// Set again because a replacement from the handler may lack ParentCollection; for the
			// original appointment it repeats the earlier assignment.
			app.ParentCollection = _appCollection;

			EditAppointmentInternal(app);
		}

		/// <summary>
		/// Uses the selected group item's owner, or null, and leaves all-day inference to the next
		/// overload.
		/// </summary>
		public void NewAppointmentDialog(DateTime start, DateTime end)
		{
			NewAppointmentDialog(start, end, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
		}
		/// <summary>
		/// Infers all-day from the bounds: 0:00 to the next day's 0:00 passes true, while 9:00 to
		/// 10:00 or equal midnight bounds pass false.
		/// </summary>
		public void NewAppointmentDialog(DateTime start, DateTime end, BaseObject groupOwner)
		{
			if (start == start.Date && end == end.Date && end > start)
			{
				NewAppointmentDialog(start, end, true, groupOwner);
			}
			else
			{
				NewAppointmentDialog(start, end, false, groupOwner);
			}
        }

		/// <summary>
		/// Deletes the selected appointment through the overload that takes one; with no selection
		/// it does nothing.
		/// </summary>
		public void DeleteAppointment()
		{
			Appointment selectedAppointment = SelectedAppointment;
			if (selectedAppointment != null)
			{
				DeleteAppointment(selectedAppointment);
			}
		}
	}
}
