using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Globalization;
using C1.Silverlight.Schedule.Resources;
using C1.Util.Localization;


namespace C1.Silverlight.Schedule
{
	/// <summary>
	/// Provides functionality to display appointments visually.
	/// </summary>
	[TemplatePart(Name = "PART_GroupNavigationScrollBar", Type = typeof(ScrollBar))]
	[TemplatePart(Name = "PART_MisaViarScrollBar", Type = typeof(ScrollBar))]
	[ContentProperty("NestedSetters")]
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
	{
		/// <summary>
		/// Gets or sets a Brush object that is the face color of a control (Time Ruler, Month View header, etc.).
		/// </summary>
		[C1Description("MisaViar.ControlBackground", "Gets or sets a Brush object that is the face color of a control (Time Ruler, Month View header, etc.).")]
		[C1Category("Brushes")]
		public Brush ControlBackground
		{
			get
			{
				return (Brush)GetValue(ControlBackgroundProperty);
			}
			set
			{
				SetValue(ControlBackgroundProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a Brush object that is the text color in a control (Time Ruler, Month View header, etc.).
		/// </summary>
		[C1Description("MisaViar.ControlForeground", "Gets or sets a Brush object that is the text color in a control (Time Ruler, Month View header, etc.).")]
		[C1Category("Brushes")]
		public Brush ControlForeground
		{
			get
			{
				return (Brush)GetValue(ControlForegroundProperty);
			}
			set
			{
				SetValue(ControlForegroundProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a Brush object used as a foreground for appointment elements.
		/// </summary>
		[C1Description("MisaViar.AppointmentForeground", "Gets or sets a Brush object used as a foreground for appointment elements.")]
		[C1Category("Brushes")]
		public Brush AppointmentForeground
		{
			get
			{
				return (Brush)GetValue(AppointmentForegroundProperty);
			}
			set
			{
				SetValue(AppointmentForegroundProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a Brush object used as background for working hours and days of alternating months.
		/// </summary>
		[C1Description("MisaViar.AlternatingBackground", "Gets or sets a Brush object used as background for working hours and days of alternating months.")]
		[C1Category("Brushes")]
		public Brush AlternatingBackground
		{
			get
			{
				return (Brush)GetValue(AlternatingBackgroundProperty);
			}
			set
			{
				SetValue(AlternatingBackgroundProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a Brush object used to highlight currently selected day.
		/// </summary>
		[C1Description("MisaViar.SelectedBackground", "Gets or sets a Brush object used to highlight currently selected day.")]
		[C1Category("Brushes")]
		public Brush SelectedBackground
		{
			get
			{
				return (Brush)GetValue(SelectedBackgroundProperty);
			}
			set
			{
				SetValue(SelectedBackgroundProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a ResourceDictionary object containing Scheduler theme resources.
		/// </summary>
		[C1Description("MisaViar.Theme", "Gets or sets a ResourceDictionary object containing Scheduler theme resources.")]
		[C1Category("Appearance")]
		public ResourceDictionary Theme
		{
			get
			{
				return (ResourceDictionary)GetValue(ThemeProperty);
			}
			set
			{
				SetValue(ThemeProperty, value);
			}
		}

		static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnThemeChanged(e);
		}

		/// <summary>
		/// Reapplies the theme while keeping the current view. The visible view is found by
		/// comparing Style with the old per-view styles. The matching style from the new theme is
		/// then applied, and locally set values and open windows are carried over.
		/// </summary>
		void OnThemeChanged(DependencyPropertyChangedEventArgs e)
		{
			var wasUpdating = false;
			var curView = -1;
			// This flag makes the five per-view style callbacks skip ChangeStyle. Without it, each
			// style that InvalidateStyles replaces would switch the view on its own, partway
			// through the swap.
			_themeChanging = true;
			// BeginUpdate is called here only when no update is already running. wasUpdating
			// records that this method started it, so the matching EndUpdate below runs only in
			// that case. Otherwise the intervals are rebuilt directly.
			if (!_isUpdating)
			{
				wasUpdating = true;
				BeginUpdate();
			}

			// Only a locally set VisualIntervalScale is saved. It is cleared below so the new view
			// style can supply its own scale, then the local value is put back over it.
			TimeSpan? vi = null;
			if (ReadLocalValue(VisualIntervalScaleProperty) != DependencyProperty.UnsetValue)
				vi = VisualIntervalScale;

			// The current view has to be found before InvalidateStyles runs. After that call the
			// style properties hold the new theme's objects, so this reference comparison would
			// never match. A custom Style, or a null Theme or Style, leaves curView at -1 and no
			// view style is reapplied.
			if (Theme != null && Style != null)
			{
				if (Style == MonthStyle)
					curView = 0;
				else if (Style == WeekStyle)
					curView = 1;
				else if (Style == WorkingWeekStyle)
					curView = 2;
				else if (Style == OneDayStyle)
					curView = 3;
				else if (Style == TimeLineStyle)
					curView = 4;
			}
			// A null theme is replaced with the default theme, so InvalidateStyles always has
			// resources to read.
			if (Theme == null)
				SetValue(ThemeProperty, MisaViarResources.DefaultTheme);
			InvalidateStyles();
			ClearValue(VisualIntervalScaleProperty);
			// The new theme's style for the same view is applied, so the user stays in the view
			// they were on.
			switch (curView)
			{
				case 0:
					ChangeStyle(MonthStyle);
					break;
				case 1:
					ChangeStyle(WeekStyle);
					break;
				case 2:
					ChangeStyle(WorkingWeekStyle);
					break;
				case 3:
					ChangeStyle(OneDayStyle);
					break;
				case 4:
					ChangeStyle(TimeLineStyle);
					break;
			}
			if (vi != null)
				VisualIntervalScale = vi.Value;
			_themeChanging = false;
			if (wasUpdating)
			{
				EndUpdate();
			}
			else
			{
				RebuildVisualIntervals(true);
			}
			// Open reminder and appointment windows are restyled only when the theme holds a
			// C1Window style. Without one, they keep their old style. Each assignment is queued on
			// that window's dispatcher rather than run inline.
			if (_remindersWindow != null || _appointmentWindows.Count > 0)
			{
				Action action = null;
				var st = GetC1WindowStyle(Theme);
				if (st != null)
				{
					if (_remindersWindow != null)
					{
						PlatformIndependent.C1BeginInvoke(_remindersWindow, action = () => _remindersWindow.Style = st);
					}
					foreach (C1Window wnd in _appointmentWindows)
					{
						PlatformIndependent.C1BeginInvoke(wnd, action = () => wnd.Style = st);
					}
				}
			}

		}

		/// <summary>
		/// Pulls the view styles and templates from the current theme. Interval-appointment and
		/// group-header templates are replaced only while they still equal the theme's own default,
		/// or are null. A template the user set is kept. The dialog templates are filled in only
		/// when null, so a theme change never overrides them.
		/// </summary>
		private void InvalidateStyles()
		{
			// These flags are kept up to date by the template-changed callbacks. The clear drops
			// the old theme's template before the new one is assigned.
			if (_defaultIntervalAppointmentTemplate)
				ClearValue(IntervalAppointmentTemplateProperty);
			if (_defaultGroupHeaderTemplate)
				ClearValue(GroupHeaderTemplateProperty);
			schedulerResources.Theme = Theme;
			MonthStyle = schedulerResources.MonthStyle;
			WorkingWeekStyle = schedulerResources.WorkingWeekStyle;
			WeekStyle = schedulerResources.WeekStyle;
			TimeLineStyle = schedulerResources.TimeLineStyle;
			OneDayStyle = schedulerResources.OneDayStyle;
			if (EditAppointmentTemplate == null) EditAppointmentTemplate = schedulerResources.EditAppointmentTemplate;
			if (ShowRemindersTemplate == null) ShowRemindersTemplate = schedulerResources.ShowRemindersTemplate;
			if (EditRecurrenceTemplate == null) EditRecurrenceTemplate = schedulerResources.EditRecurrenceTemplate;
			if (_defaultGroupHeaderTemplate || GroupHeaderTemplate == null) GroupHeaderTemplate = schedulerResources.GroupHeaderTemplate;
			if (SelectFromListTemplate == null) SelectFromListTemplate = schedulerResources.SelectFromListTemplate;
			if (_defaultIntervalAppointmentTemplate || IntervalAppointmentTemplate == null) IntervalAppointmentTemplate = schedulerResources.IntervalAppointmentTemplate;
		}

		/// <summary>
		/// Gets or sets the current view type.
		/// </summary>
		public ViewType ViewType
		{
			get { return (ViewType)GetValue(ViewTypeProperty); }
			set { SetValue(ViewTypeProperty, value); }
		}

		static void OnViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnViewTypeChanged();
		}

		void OnViewTypeChanged()
		{
			// UpdateViewType sets ViewType while this flag is set. The guard stops that from
			// re-entering here and switching styles again.
			if (!_updatingStyle)
			{
				Style theStyle = null;

				switch (ViewType)
				{
					case Schedule.ViewType.Day:
						theStyle = OneDayStyle;
						break;
					case Schedule.ViewType.Month:
						theStyle = MonthStyle;
						break;
					case Schedule.ViewType.Week:
						theStyle = WeekStyle;
						break;
					case Schedule.ViewType.WorkingWeek:
						theStyle = WorkingWeekStyle;
						break;
					case Schedule.ViewType.TimeLine:
						theStyle = TimeLineStyle;
						break;
					// Custom and any other value have no built-in style, so nothing changes.
					default:
						return;
				}

				if (Style != theStyle)
				{
					BeforeViewChangeEventArgs args = new BeforeViewChangeEventArgs();
					args.Style = theStyle;
					args.Dates = new DateTime[] { SelectedDateTime };
					// A BeforeViewChange handler may replace args.Style or cancel with Handled. On
					// cancel, ViewType is reset to match the Style still in use, so the two stay
					// in agreement.
					OnBeforeViewChange(args);
					if (args.Handled)
					{
						UpdateViewType();
						return;
					}
					ChangeStyle(args.Style);
				}
			}
		}

		/// <summary>
		/// Derives ViewType from the current Style. A null Style counts as Month, and a style that
		/// is none of the five gives Custom.
		/// </summary>
		private void UpdateViewType()
		{
			_updatingStyle = true;
			if (Style == MonthStyle || Style == null)
				ViewType = Schedule.ViewType.Month;
			else if (Style == TimeLineStyle)
				ViewType = Schedule.ViewType.TimeLine;
			else if (Style == WeekStyle)
				ViewType = Schedule.ViewType.Week;
			else if (Style == WorkingWeekStyle)
				ViewType = Schedule.ViewType.WorkingWeek;
			else if (Style == OneDayStyle)
				ViewType = Schedule.ViewType.Day;
			else
				ViewType = Schedule.ViewType.Custom;
			_updatingStyle = false;
		}

		/// <summary>
		/// Gets or sets a Style object that defines a UI representation of the control in a Day View mode.
		/// </summary>
		[C1Description("MisaViar.OneDayStyle", "Gets or sets a Style object that defines a UI representation of the control in a Day View mode.")]
		[C1Category("View")]
		public Style OneDayStyle
		{
			get { return (Style)GetValue(OneDayStyleProperty); }
			set { SetValue(OneDayStyleProperty, value); }
		}

		/// <summary>
		/// In all five style callbacks, a null value is replaced by the theme's style, so a view
		/// style is never null. During a theme change the view switch is left to OnThemeChanged.
		/// Otherwise, if the replaced style was the one in use, the new one is applied at once.
		/// </summary>
		static void OnOneDayStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1s = (MisaViar)d;
			if (c1s.OneDayStyle == null)
				c1s.SetValue(OneDayStyleProperty, c1s.schedulerResources.OneDayStyle);
			if (c1s._themeChanging)
				return;
			if (e.OldValue != null && c1s.Style == e.OldValue)
				c1s.ChangeStyle(c1s.OneDayStyle);
		}

		/// <summary>
		/// Gets or sets a Style object that defines a UI representation of the control in a Work Week View mode.
		/// </summary>
		[C1Description("MisaViar.WorkingWeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Work Week View mode.")]
		[C1Category("View")]
		public Style WorkingWeekStyle
		{
			get { return (Style)GetValue(WorkingWeekStyleProperty); }
			set { SetValue(WorkingWeekStyleProperty, value); }
		}

		static void OnWorkingWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1s = (MisaViar)d;
			if (c1s.WorkingWeekStyle == null)
				c1s.SetValue(WorkingWeekStyleProperty, c1s.schedulerResources.WorkingWeekStyle);
			if (c1s._themeChanging)
				return;
			if (e.OldValue != null && c1s.Style == e.OldValue)
				c1s.ChangeStyle(c1s.WorkingWeekStyle);
		}

		/// <summary>
		/// Gets or sets a Style object that defines a UI representation of the control in a Week View mode.
		/// </summary>
		[C1Description("MisaViar.WeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Week View mode.")]
		[C1Category("View")]
		public Style WeekStyle
		{
			get { return (Style)GetValue(WeekStyleProperty); }
			set { SetValue(WeekStyleProperty, value); }
		}

		static void OnWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1s = (MisaViar)d;
			if (c1s.WeekStyle == null)
				c1s.SetValue(WeekStyleProperty, c1s.schedulerResources.WeekStyle);
			if (c1s._themeChanging)
				return;
			if (e.OldValue != null && c1s.Style == e.OldValue)
				c1s.ChangeStyle(c1s.WeekStyle);
		}

		/// <summary>
		/// Gets or sets a Style object that defines a UI representation of the control in a Time Line mode.
		/// </summary>
		[C1Description("MisaViar.TimeLineStyle", "Gets or sets a Style object that defines a UI representation of the control in a Time Line mode.")]
		[C1Category("View")]
		public Style TimeLineStyle
		{
			get { return (Style)GetValue(TimeLineStyleProperty); }
			set { SetValue(TimeLineStyleProperty, value); }
		}

		static void OnTimeLineStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1s = (MisaViar)d;
			if (c1s.TimeLineStyle == null)
				c1s.SetValue(TimeLineStyleProperty, c1s.schedulerResources.TimeLineStyle);
			if (c1s._themeChanging)
				return;

			if (e.OldValue != null && c1s.Style == e.OldValue)
				c1s.ChangeStyle(c1s.TimeLineStyle);
		}

		/// <summary>
		/// Gets or sets a Style object that defines a UI representation of the control in a Month View mode.
		/// </summary>
		[C1Description("MisaViar.MonthStyle", "Gets or sets a Style object that defines a UI representation of the control in a Month View mode.")]
		[C1Category("View")]
		public Style MonthStyle
		{
			get { return (Style)GetValue(MonthStyleProperty); }
			set { SetValue(MonthStyleProperty, value); }
		}

		static void OnMonthStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1s = (MisaViar)d;
			if (c1s.MonthStyle == null) 
				c1s.SetValue(MonthStyleProperty, c1s.schedulerResources.MonthStyle);
			if (c1s._themeChanging)
				return;

			if (e.OldValue != null && c1s.Style == e.OldValue)
				c1s.ChangeStyle(c1s.MonthStyle);
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a UI representation of a VisualInterval object.
		/// </summary>
		public DataTemplate VisualIntervalTemplate
		{
			get { return (DataTemplate)GetValue(VisualIntervalTemplateProperty); }
			set { SetValue(VisualIntervalTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a visual arrangement for VisualInterval objects.
		/// </summary>
		public DataTemplate VisualIntervalPanel
		{
			get { return (DataTemplate)GetValue(VisualIntervalPanelProperty); }
			set { SetValue(VisualIntervalPanelProperty, value); }
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a UI representation of an IntervalAppointment object.
		/// </summary>
		[C1Description("MisaViar.IntervalAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI representation of an IntervalAppointment object.")]
		[C1Category("View")]
		public DataTemplate IntervalAppointmentTemplate
		{
			get { return (DataTemplate)GetValue(IntervalAppointmentTemplateProperty); }
			set { SetValue(IntervalAppointmentTemplateProperty, value); }
		}

		static void OnIntervalAppointmentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnIntervalAppointmentTemplateChanged();
		}

		void OnIntervalAppointmentTemplateChanged()
		{
			// This is a reference comparison. It is true only when the template is the exact
			// object from the scheduler resources, which lets InvalidateStyles swap it on the next
			// theme change.
			_defaultIntervalAppointmentTemplate = IntervalAppointmentTemplate == schedulerResources.IntervalAppointmentTemplate;
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a UI representation of the SchedulerGroupItem header.
		/// </summary>
		[C1Description("MisaViar.GroupHeaderTemplate", "Gets or sets a DataTemplate that defines a UI representation of the SchedulerGroupItem header.")]
		[C1Category("View")]
		public DataTemplate GroupHeaderTemplate
		{
			get { return (DataTemplate)GetValue(GroupHeaderTemplateProperty); }
			set { SetValue(GroupHeaderTemplateProperty, value); }
		}

		static void OnGroupHeaderTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnGroupHeaderTemplateChanged();
		}

		void OnGroupHeaderTemplateChanged()
		{
			// Same rule as the interval appointment template. Only the resource object itself
			// counts as default.
			_defaultGroupHeaderTemplate = GroupHeaderTemplate == schedulerResources.GroupHeaderTemplate;
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a UI for the Edit Appointment dialog.
		/// </summary>
		[C1Description("MisaViar.EditAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI for the Edit Appointment dialog.")]
		[C1Category("View")]
		public DataTemplate EditAppointmentTemplate
		{
			get { return (DataTemplate)GetValue(EditAppointmentTemplateProperty); }
			set { SetValue(EditAppointmentTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a UI for the Edit Recurrence dialog.
		/// </summary>
		[C1Description("MisaViar.EditRecurrenceTemplate", "Gets or sets a DataTemplate that defines a UI for the Edit Recurrence dialog.")]
		[C1Category("View")]
		public DataTemplate EditRecurrenceTemplate
		{
			get { return (DataTemplate)GetValue(EditRecurrenceTemplateProperty); }
			set { SetValue(EditRecurrenceTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a UI for the Show Reminders dialog.
		/// </summary>
		[C1Description("MisaViar.ShowRemindersTemplate", "Gets or sets a DataTemplate that defines a UI for the Show Reminders dialog.")]
		[C1Category("View")]
		public DataTemplate ShowRemindersTemplate
		{
			get { return (DataTemplate)GetValue(ShowRemindersTemplateProperty); }
			set { SetValue(ShowRemindersTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines a UI for the Select Resources, Select Categories and Select Contacts dialogs.
		/// </summary>
		[C1Description("MisaViar.SelectFromListTemplate", "Gets or sets a DataTemplate that defines a UI for Select Resources, Select Categories and Select Contacts dialogs.")]
		[C1Category("View")]
		public DataTemplate SelectFromListTemplate
		{
			get { return (DataTemplate)GetValue(SelectFromListTemplateProperty); }
			set { SetValue(SelectFromListTemplateProperty, value); }
		}

		/// <summary>
		/// Gets a set of IntervalGroupStyle objects used to customize visual representation of SchedulerGroupItem objects.
		/// </summary>
		public IntervalGroupStyleCollection VisualIntervalGroupStyles
		{
			get { return (IntervalGroupStyleCollection)GetValue(VisualIntervalGroupStylesProperty); }
			set { SetValue(VisualIntervalGroupStylesProperty, value); }
		}

		/// <summary>
		/// Gets or sets a StyleSelector object that defines a set of Style objects used to customize the visual representation of a MisaViar object.
		/// </summary>
		public C1StyleSelector ViewStyleSelector
		{
			get { return (C1StyleSelector)GetValue(ViewStyleSelectorProperty); }
			set { SetValue(ViewStyleSelectorProperty, value); }
		}

		/// <summary>
		/// The string key is tried before the type key. Any exception from the type-keyed lookup is
		/// treated as not found, which gives null.
		/// </summary>
		private Style GetC1WindowStyle(ResourceDictionary theme)
		{
			if (theme != null)
			{
				if (theme.Contains("C1.Silverlight.C1Window"))
					return (Style)Theme["C1.Silverlight.C1Window"];
				try
				{
					if (theme.Contains(typeof(C1Window)))
						return (Style)Theme[typeof(C1Window)];
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// Gets or sets MisaViar settings.
		/// </summary>
		[C1Description("MisaViar.Settings", "Gets or sets MisaViar settings.")]
		[C1Category("Behavior")]
		public MisaViarSettings Settings
		{
			get { return (MisaViarSettings)GetValue(SettingsProperty); }
			set { SetValue(SettingsProperty, value); }
		}

		static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnSettingsChanged(e);
		}

		void OnSettingsChanged(DependencyPropertyChangedEventArgs e)
		{
			// Settings is never left null. Clearing it installs a fresh default settings object.
			if (e.NewValue == null)
				SetValue(SettingsProperty, new MisaViarSettings());
		}

		/// <summary>
		/// Gets or sets the CalendarHelper object which provides calendar-dependant properties.
		/// </summary>
		[C1Description("MisaViar.CalendarHelper", "Gets or sets the CalendarHelper object which provides calendar-dependant properties.")]
		[C1Category("Calendar")]
		public CalendarHelper CalendarHelper
		{
			get { return (CalendarHelper)GetValue(CalendarHelperProperty); }
			set { SetValue(CalendarHelperProperty, value); }
		}

		/// <summary>
		/// A WeekStart change drops VisualStartTime so it is recomputed from the new first day of
		/// the week. A Culture change refreshes the localized defaults and group names. Every
		/// change schedules a rebuild.
		/// </summary>
		private void CalendarHelper_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "WeekStart")
				ClearValue(VisualStartTimeProperty);
			if (e.PropertyName == "Culture")
			{
				RefreshCalendarDependantValues();
				_currView.RefreshGroupNames();
			}
			CallRebuildAsync();
		}

		/// <summary>
		/// The rebuild is deferred to the dispatcher and skipped before load or while a rebuild is
		/// running. _rebuildOp merges a burst of changes into one rebuild. The action clears it
		/// first, so a later change can schedule another.
		/// </summary>
		private void CallRebuildAsync()
		{
			Action action = null;
			if (IsLoaded && !_rebuildingIntervals)
			{
				action = () =>
				{
					_rebuildOp = null;
					RebuildVisualIntervals(true);
				};
				BeginInvokeOnce(action);
			}
		}
		private void BeginInvokeOnce(Action action)
		{
			if (_rebuildOp == null)
				_rebuildOp = Dispatcher.BeginInvoke(action);
		}
		/// <summary>
		/// Resets the default categories, labels and statuses and the localized navigation texts
		/// after a culture change. A text is replaced only while it is still the default or empty,
		/// so user text survives.
		/// </summary>
		private void RefreshCalendarDependantValues()
		{
			_dataStorage.CategoryStorage.Categories.RefreshDefaults();
			_dataStorage.LabelStorage.Labels.RefreshDefaults();
			_dataStorage.StatusStorage.Statuses.RefreshDefaults();

			if (_defaultPrevText || string.IsNullOrEmpty(PreviousAppointmentText))
				SetValue(PreviousAppointmentTextProperty, MisaVia_MiscStrings.PreviousAppointment);
			if (_defaultNextText || string.IsNullOrEmpty(NextAppointmentText))
				SetValue(NextAppointmentTextProperty, MisaVia_MiscStrings.NextAppointment);
			if (_defaultEmptyGroupName || string.IsNullOrEmpty(EmptyGroupName))
				SetValue(EmptyGroupNameProperty, MisaVia_MiscStrings.EmptyGroupName);
			OnTimeFormatChanged();
		}

		static void OnCalendarHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnCalendarHelperChanged(e);
		}

		/// <summary>
		/// Detaches from the old helper before wiring the new one, so the old helper's events no
		/// longer rebuild this control.
		/// </summary>
		void OnCalendarHelperChanged(DependencyPropertyChangedEventArgs e)
		{
			CalendarHelper oldValue = e.OldValue as CalendarHelper;
			if (oldValue != null)
			{
				oldValue.Deactivate();
				oldValue.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(CalendarHelper_PropertyChanged);
			}
			// A null helper is replaced with a new one only when no binding supplies the value.
			// With a binding, a null result is left as it is.
			if (CalendarHelper == null && GetBindingExpression(CalendarHelperProperty) == null)
			{
				SetValue(CalendarHelperProperty, new CalendarHelper(DataStorage.Info));
			}
			else
			{
				CalendarHelper helper = CalendarHelper;
				if (helper != null)
				{
					helper.SetOwner(this);
					ClearValue(VisualStartTimeProperty);
					// A locally set Start or End wins and is pushed into the helper. Otherwise the
					// control takes the helper's dates.
					if (ReadLocalValue(StartProperty) != DependencyProperty.UnsetValue)
					{
						helper.FirstDate = Start;
					}
					else
					{
						Start = helper.FirstDate;
					}
					if (ReadLocalValue(EndProperty) != DependencyProperty.UnsetValue)
					{
						helper.LastDate = End;
					}
					else
					{
						End = helper.LastDate;
					}
					RefreshCalendarDependantValues();
					CallRebuildAsync();
					// The handler is attached last, so the date sync above does not reach
					// CalendarHelper_PropertyChanged.
					CalendarHelper.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CalendarHelper_PropertyChanged);
				}
			}
		}

		/// <summary>
		/// Gets or sets format string used to display day header in a Day view.
		/// </summary>
		[C1Description("MisaViar.DayViewDayHeaderFormat", "Gets or sets format string used to display day header in a Day view.")]
		[C1Category("Calendar")]
		[DefaultValue("dddd MMM d")]
		public string DayViewDayHeaderFormat
		{
			get { return (string)GetValue(DayViewDayHeaderFormatProperty); }
			set { SetValue(DayViewDayHeaderFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets format string used to display day header in a Week view.
		/// </summary>
		[C1Description("MisaViar.WeekViewDayHeaderFormat", "Gets or sets format string used to display day header in a Week view.")]
		[C1Category("Calendar")]
		[DefaultValue("D")]
		public string WeekViewDayHeaderFormat
		{
			get { return (string)GetValue(WeekViewDayHeaderFormatProperty); }
			set { SetValue(WeekViewDayHeaderFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets format string used to display month name in a day headers of a Month view.
		/// </summary>
		[C1Description("MisaViar.MonthViewDayHeaderMonthFormat", "Gets or sets format string used to display month name in a day headers of a Month view.")]
		[C1Category("Calendar")]
		[DefaultValue("MMMM")]
		public string MonthViewDayHeaderMonthFormat
		{
			get { return (string)GetValue(MonthViewDayHeaderMonthFormatProperty); }
			set { SetValue(MonthViewDayHeaderMonthFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets format string used to display day name in a day headers of a Month view.
		/// </summary>
		[C1Description("MisaViar.MonthViewDayHeaderDayFormat", "Gets or sets format string used to display day name in a day headers of a Month view.")]
		[C1Category("Calendar")]
		[DefaultValue("%d")]
		public string MonthViewDayHeaderDayFormat
		{
			get { return (string)GetValue(MonthViewDayHeaderDayFormatProperty); }
			set { SetValue(MonthViewDayHeaderDayFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets format string used to display day names in a Month view header.
		/// </summary>
		[C1Description("MisaViar.MonthViewHeaderFormat", "Gets or sets format string used to display day names in a Month view header.")]
		[C1Category("Calendar")]
		[DefaultValue("dddd")]
		public string MonthViewHeaderFormat
		{
			get { return (string)GetValue(MonthViewHeaderFormatProperty); }
			set { SetValue(MonthViewHeaderFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets time format string used to display time ruler.
		/// </summary>
		[C1Description("MisaViar.TimeFormat", "Gets or sets time format string used to display time ruler.")]
		[C1Category("Calendar")]
		[DefaultValue("")]
		public string TimeFormat
		{
			get { return (string)GetValue(TimeFormatProperty); }
			set { SetValue(TimeFormatProperty, value); }
		}

		static void OnTimeFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnTimeFormatChanged();
		}

		/// <summary>
		/// Works out the time-ruler format and the hour-only format from it. An empty TimeFormat
		/// falls back to the culture's short time pattern. An unchanged result returns early.
		/// </summary>
		void OnTimeFormatChanged()
		{
			string timeFormat = TimeFormat;
			if (string.IsNullOrEmpty(timeFormat))
				timeFormat = DateTimeUtils.GetCurrentDateTimeFormat(this).ShortTimePattern;
			if (TimeFormatInternal == timeFormat)
				return;
			TimeFormatInternal = timeFormat;
			string hourFormat = "hh";
			// The search ignores case, so both 12-hour "h" and 24-hour "H" are found. The hour
			// part runs from the first to the last such letter. For example, "h:mm tt" gives "h",
			// "HH:mm" gives "HH", and a pattern with no hour letter keeps "hh".
			var ih = timeFormat.IndexOf("h", 0, StringComparison.InvariantCultureIgnoreCase);
			var lh = timeFormat.LastIndexOf("h", timeFormat.Length - 1, StringComparison.InvariantCultureIgnoreCase);
			if (ih >= 0)
				hourFormat = timeFormat.Substring(ih, lh - ih + 1);
			// A single-letter custom format string would be read as a standard format specifier.
			// The "%" prefix forces the custom meaning, so "h" becomes "%h".
			if (hourFormat.Length == 1)
				hourFormat = "%" + hourFormat;
			HourFormatInternal = hourFormat;
			// The ruler shows hours only for scales under a day. Larger scales do not need a
			// rebuild.
			if (VisualIntervalScale.TotalHours < 24)
				RebuildVisualIntervals(false);
		}

		internal string TimeFormatInternal { get; private set; }
		internal string HourFormatInternal { get; private set; }

		/// <summary>
		/// The 'Previous Appointment' navigation pane text.
		/// </summary>
		[C1Description("MisaViar.PreviousAppointmentText", "The 'Previous Appointment' navigation pane text.")]
		[C1Category("Appearance")]
		public string PreviousAppointmentText
		{
			get { return (string)GetValue(PreviousAppointmentTextProperty); }
			set { SetValue(PreviousAppointmentTextProperty, value); }
		}

		/// <summary>
		/// Indicates whether serialization required for PreviousAppointmentText property.
		/// </summary>
		protected internal bool ShouldSerializePreviousAppointmentText()
		{
			// The text is written out only when it was set locally and is not empty. Inherited or
			// default values are never serialized.
			if (ReadLocalValue(PreviousAppointmentTextProperty) == DependencyProperty.UnsetValue)
				return false;
			return !string.IsNullOrEmpty(PreviousAppointmentText);
		}
	}
}
