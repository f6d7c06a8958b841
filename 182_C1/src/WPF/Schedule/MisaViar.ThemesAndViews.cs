using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using C1.MisaVia;
using C1.Util.Licensing;
using C1.Util.Localization;


namespace C1.WPF.Schedule
{
	/// <summary>
	/// Represents an area that can contain other controls, in which there are <see cref="C1CoverPane"/> class as UI representation of dates in the schedule.
	/// </summary>
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable, ICalendarHelperOwner, IWeakEventListener
	{
		/// <summary>
		/// Detaching first makes this safe to call again on the same storage, because each handler
		/// stays subscribed exactly once.
		/// </summary>
		private void AttachToStorage()
		{
			DetachFromStorage();

			_dataStorage.Reminders.ReminderAdd += Reminders_ReminderAdd;
			_dataStorage.Reminders.ReminderFire += Reminders_ReminderFire;
			_dataStorage.Reminders.ReminderChange += Reminders_ReminderChange;
			_dataStorage.Reminders.ReminderSnooze += Reminders_ReminderSnooze;
			_dataStorage.Reminders.ReminderRemove += Reminders_ReminderRemove;
			_appCollection.AppointmentAdded += Appointments_AppointmentAdded;
			_appCollection.AppointmentChanged += Appointments_AppointmentChanged;
			_appCollection.AppointmentRemoved += Appointments_AppointmentRemoved;
			_appCollection.AppointmentCustomAction += Appointments_AppointmentCustomAction;
			_appCollection.AppointmentRecurrenceStateChanged += Appointments_AppointmentRecurrenceStateChanged;
			_dataStorage.Days.BoldedDatesChanged += Days_BoldedDatesChanged;
			((INotifyCollectionChanged)_dataStorage.CategoryStorage.Categories).CollectionChanged += Categories_CollectionChanged;
			((INotifyCollectionChanged)_dataStorage.ContactStorage.Contacts).CollectionChanged += Contacts_CollectionChanged;
			((INotifyCollectionChanged)_dataStorage.OwnerStorage.Contacts).CollectionChanged += Owners_CollectionChanged;
			((INotifyCollectionChanged)_dataStorage.ResourceStorage.Resources).CollectionChanged += Resources_CollectionChanged;
			_dataStorage.AppointmentStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.CategoryStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.ContactStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.OwnerStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.LabelStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.ResourceStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.StatusStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
		}

		private void DetachFromStorage()
		{
			_dataStorage.Reminders.ReminderAdd -= Reminders_ReminderAdd;
			_dataStorage.Reminders.ReminderFire -= Reminders_ReminderFire;
			_dataStorage.Reminders.ReminderChange -= Reminders_ReminderChange;
			_dataStorage.Reminders.ReminderSnooze -= Reminders_ReminderSnooze;
			_dataStorage.Reminders.ReminderRemove -= Reminders_ReminderRemove;
			_dataStorage.Days.BoldedDatesChanged -= Days_BoldedDatesChanged;
			_appCollection.AppointmentAdded -= Appointments_AppointmentAdded;
			_appCollection.AppointmentChanged -= Appointments_AppointmentChanged;
			_appCollection.AppointmentRemoved -= Appointments_AppointmentRemoved;
			_appCollection.AppointmentCustomAction -= Appointments_AppointmentCustomAction;
			_appCollection.AppointmentRecurrenceStateChanged -= Appointments_AppointmentRecurrenceStateChanged;
			((INotifyCollectionChanged)_dataStorage.CategoryStorage.Categories).CollectionChanged -= Categories_CollectionChanged;
			((INotifyCollectionChanged)_dataStorage.ContactStorage.Contacts).CollectionChanged -= Contacts_CollectionChanged;
			((INotifyCollectionChanged)_dataStorage.OwnerStorage.Contacts).CollectionChanged -= Owners_CollectionChanged;
			((INotifyCollectionChanged)_dataStorage.ResourceStorage.Resources).CollectionChanged -= Resources_CollectionChanged;
			_dataStorage.AppointmentStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.CategoryStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.ContactStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.OwnerStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.LabelStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.ResourceStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.StatusStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
		}

		#region Dispose

		/// <summary>
		/// Releases all resources used by the <see cref="MisaViar"/>.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all resources used by the <see cref="MisaViar"/>.
		/// </summary>
		/// <param name="disposing">Whether or not being disposed.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag is set even when disposing is false or there is no storage. The
			// cleanup below runs only on an explicit Dispose with storage attached.
			_isDisposed = true;
			if (disposing && _dataStorage != null)
			{
				LayoutUpdated -= MisaViar_LayoutUpdated;
				_groupBy = string.Empty;
				// Setting _isUpdating makes the scheduler treat the rest of disposal as being
				// inside an update.
				_isUpdating = true;

				DisposeScrolling(true);
				// Clean up some cross-references
				VisualIntervalPanel = null;
				// Storage events are unsubscribed before the storage is disposed, so the control
				// receives no storage notifications while it tears down.
				DetachFromStorage();
				foreach (MisaViarViewModel view in _views)
					view.Dispose();
				_views.Clear();
				_activeRemindersInternal.Clear();

				_dataStorage.Dispose();
				schedulerResources = null;
				ClearWindows();

				// The visible-date collection is put into update mode before it is cleared.
				// BeginUpdate is skipped if it is already in update mode, so it is never nested.
				if (!_visibleDates.InUpdate)
					_visibleDates.BeginUpdate();
				_visibleDates.Clear();
				ClearValue(SelectedVisualIntervalProperty);
				ClearValue(SelectedIntervalAppointmentProperty);
			}
		}

		#endregion Dispose

		#region Colors and styles

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used to color today.
		/// </summary>
		[
		C1Category("Brushes"),
		C1Description("MisaViar.TodayBackground", "Gets or sets a Brush object used to color current day.")
		]
		public Brush TodayBackground
		{
			get { return (Brush)GetValue(TodayBackgroundProperty); }
			set { SetValue(TodayBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used to color the current time.
		/// </summary>
		[
		C1Category("Brushes"),
		C1Description("MisaViar.CurrentTimeBrush", "Gets or sets a Brush object used to color the current time.")
		]
		public Brush CurrentTimeBrush
		{
			get { return (Brush)GetValue(CurrentTimeBrushProperty); }
			set { SetValue(CurrentTimeBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object is the face color of a control (Time Ruler, Month View header, etc.).
		/// </summary>
		[
		C1Category("Brushes"),
		C1Description("MisaViar.ControlBackground", "Gets or sets a Brush object that is the face color of a control (Time Ruler, Month View header, etc.).")
		]
		public Brush ControlBackground
		{
			get { return (Brush)GetValue(ControlBackgroundProperty); }
			set { SetValue(ControlBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object that is the text color in a control (Time Ruler, Month View header, etc.).
		/// </summary>
		[
		C1Category("Brushes"),
		C1Description("MisaViar.ControlForeground", "Gets or sets a Brush object that is the text color in a control (Time Ruler, Month View header, etc.).")
		]
		public Brush ControlForeground
		{
			get { return (Brush)GetValue(ControlForegroundProperty); }
			set { SetValue(ControlForegroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used as a foreground for appointment elements.
		/// </summary>
		[
		C1Category("Brushes"),
		C1Description("MisaViar.AppointmentForeground", "Gets or sets a Brush object used as a foreground for appointment elements.")
		]
		public Brush AppointmentForeground
		{
			get { return (Brush)GetValue(AppointmentForegroundProperty); }
			set { SetValue(AppointmentForegroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used as background for working hours and days of alternating months.
		/// </summary>
		[
		C1Category("Brushes"),
		C1Description("MisaViar.AlternatingBackground", "Gets or sets a Brush object used as background for working hours and days of alternating months.")
		]
		public Brush AlternatingBackground
		{
			get { return (Brush)GetValue(AlternatingBackgroundProperty); }
			set { SetValue(AlternatingBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used to highlight currently selected day.
		/// </summary>
		[
		C1Category("Brushes"),
		C1Description("MisaViar.SelectedBackground", "Gets or sets a Brush object used to highlight currently selected day.")
		]
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// A null or unset background falls back to the theme's "MisaViar_Background" brush. If
		/// the theme has no such brush, the null or unset value passes through unchanged.
		/// </summary>
		private static object CoerceBackground(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
			{
				MisaViar scheduler = d as MisaViar;
                Brush defaultBackground = scheduler.schedulerResources.TryFindThemeResource("MisaViar_Background") as Brush;
				if (defaultBackground != null)
					return defaultBackground;
			}

			return baseValue;
		}
        /// <summary>
        /// Gets or sets a <see cref="ResourceDictionary"/> object containing Scheduler theme resources..
        /// </summary>
        [
        C1Category("Appearance"),
		C1Description("MisaViar.Theme", "Gets or sets a ResourceDictionary object containing Scheduler theme resources.")
		]
		public ResourceDictionary Theme
		{
			get { return (ResourceDictionary)GetValue(ThemeProperty); }
			set { SetValue(ThemeProperty, value); }
		}

		/// <summary>
		/// A null or unset theme resolves first to a DefaultThemeKey resource found in the visual
		/// tree. Failing that, it falls back to the built-in default theme, so Theme is never null
		/// after coercion.
		/// </summary>
		private static object CoerceTheme(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
			{
				MisaViar scheduler = d as MisaViar;
				ResourceDictionary resources = scheduler.TryFindResource(DefaultThemeKey) as ResourceDictionary;
				if (resources != null)
					return resources;

				return MisaViarResources.DefaultTheme;
			}

			return baseValue;
		}

		private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as MisaViar).OnThemeChanged(e);
		}
		/// <summary>
		/// Order matters here: the current view is matched against the old style properties before
		/// they are refreshed, the old theme is removed before the clone is merged, and the style
		/// is reapplied only after the view styles are coerced again from the new theme. Reordering
		/// loses the active view.
		/// </summary>
		private void OnThemeChanged(DependencyPropertyChangedEventArgs e)
		{
			bool wasUpdating = false;
			int viewIndex = -1;

			// If no batch update is open, one is opened here and closed at the end with EndUpdate.
			// If a batch is already open, intervals are rebuilt directly instead, so the caller's
			// batch is never ended early.
			if (!_isUpdating)
			{
				wasUpdating = true;
				BeginUpdate();
			}
			// A scale set locally is saved here, because ClearValue below resets it. It is
			// restored after the view style is reapplied, so the style does not overwrite a value
			// the user chose.
			Nullable<TimeSpan> scale = null;
			if (ReadLocalValue(VisualIntervalScaleProperty) != DependencyProperty.UnsetValue)
				scale = VisualIntervalScale;

			if (Theme != null && Style != null)
			{
				// The current Style is compared against the view styles before they are refreshed,
				// so the index records which view was active under the old theme. After the
				// refresh the same view is reapplied with its new style. If Style matches none of
				// them, the index stays -1 and no view is reapplied.
				if (Style == this.MonthStyle) viewIndex = 0;
				else if (Style == this.WeekStyle) viewIndex = 1;
				else if (Style == this.WorkingWeekStyle) viewIndex = 2;
				else if (Style == this.OneDayStyle) viewIndex = 3;
				else if (Style == this.TimeLineStyle) viewIndex = 4;
			}

			// A null Theme is invalidated so CoerceTheme can supply the default dictionary before
			// it is cloned below.
			if (Theme == null)
				InvalidateProperty(ThemeProperty);

			Collection<ResourceDictionary> mergedDictionaries = Resources.MergedDictionaries;
			CleanUpOldTheme(e.OldValue as ResourceDictionary, mergedDictionaries);
			// The merged copy is what the scheduler uses, so brush changes inside it do not leak
			// into the Theme dictionary the user supplied.
			ResourceDictionary newTheme = CloneTheme(Theme);
			mergedDictionaries.Add(newTheme);
			schedulerResources.Theme = newTheme;

			// Invalidate all properties, that receives default style from the scheduler's theme
			RefreshProperty(BackgroundProperty);
			RefreshProperty(OneDayStyleProperty);
			RefreshProperty(WorkingWeekStyleProperty);
			RefreshProperty(WeekStyleProperty);
			RefreshProperty(TimeLineStyleProperty);
			RefreshProperty(MonthStyleProperty);
			RefreshProperty(EditAppointmentTemplateProperty);
			RefreshProperty(EditRecurrenceTemplateProperty);
			RefreshProperty(ShowRemindersTemplateProperty);
			RefreshProperty(SelectFromListTemplateProperty);
			RefreshProperty(IntervalAppointmentTemplateProperty);
			RefreshProperty(GroupHeaderTemplateProperty);

			ClearValue(VisualIntervalScaleProperty);

			switch (viewIndex)
			{
				case 0: ChangeStyle(MonthStyle); break;
				case 1: ChangeStyle(WeekStyle); break;
				case 2: ChangeStyle(WorkingWeekStyle); break;
				case 3: ChangeStyle(OneDayStyle); break;
				case 4: ChangeStyle(TimeLineStyle); break;
			}

			if (scale.HasValue)
				VisualIntervalScale = scale.Value;

			if (wasUpdating)
			{
				EndUpdate();
			}
			else
			{
				RebuildVisualIntervals(true);
			}

			if (_remindersC1Window != null || _appointmentWindows.Count > 0)
			{
				// Invalidate visual windows with new style
				Style windowStyle = GetC1WindowStyle(Theme);
				if (windowStyle != null)
				{
					if (_remindersC1Window != null)
					{
						C1Window win = _remindersC1Window;
						// The window restyling is posted to the window's dispatcher, not run
						// inline. The window variable is copied into a local before the lambda, so
						// every closure keeps its own window.
						PlatformIndependent.C1BeginInvoke(win, () =>
						{
							_remindersC1Window.Style = windowStyle;
							_remindersC1Window.PropagateStyles(Theme);
						});
					}
					foreach (C1Window wnd in _appointmentWindows)
					{
						C1Window window = wnd;
						PlatformIndependent.C1BeginInvoke(window, () =>
						{
							window.Style = windowStyle;
							window.PropagateStyles(Theme);
						});
					}
				}
			}
		}

		/// <summary>
		/// When the theme has a Source, a new dictionary loaded from that Source is returned. If
		/// loading fails, the exception is swallowed and the entries are copied instead. The copy
		/// then keeps the Source text under "themeOriginalSource", so CleanUpOldTheme can still
		/// find it later.
		/// </summary>
		internal static ResourceDictionary CloneTheme(ResourceDictionary theme)
		{
			ResourceDictionary resultDictionary = new ResourceDictionary();

			if (theme.Source != null)
			{
				try
				{
					resultDictionary.Source = theme.Source;
					return resultDictionary;
				}
				catch { }
			}

			resultDictionary = CloneDictionary(theme);
			if (theme.Source != null)
				resultDictionary.Add("themeOriginalSource", theme.Source.ToString());

			return resultDictionary;
		}
		/// <summary>
		/// Brushes are cloned so the copy can be changed without touching the original. The clone
		/// is frozen again when the source brush was frozen, so it keeps the same thread and
		/// immutability behaviour. Other values are shared by reference. Merged dictionaries are
		/// copied recursively.
		/// </summary>
		private static ResourceDictionary CloneDictionary(ResourceDictionary original)
		{
			ResourceDictionary resultDictionary = new ResourceDictionary();

			foreach (DictionaryEntry entry in original)
			{
				if (entry.Value is Brush)
				{
					Brush brush = (Brush)entry.Value;
					Brush clone = brush.Clone();
					if (brush.IsFrozen)
						clone.Freeze();

					resultDictionary.Add(entry.Key, clone);
				}
				else
				{
					resultDictionary.Add(entry.Key, entry.Value);
				}
			}

			foreach (ResourceDictionary dict in original.MergedDictionaries)
				resultDictionary.MergedDictionaries.Add(CloneDictionary(dict));

			return resultDictionary;
		}

		/// <summary>
		/// Merged dictionaries are matched by Source URI, or by the stored "themeOriginalSource"
		/// text for copied themes. An old theme with neither has no key to match, so nothing is
		/// removed.
		/// </summary>
		internal static void CleanUpOldTheme(ResourceDictionary oldTheme, Collection<ResourceDictionary> dictionaries)
		{
			if (oldTheme == null || dictionaries == null || dictionaries.Count == 0)
				return;

			// identifying the old theme
			string oldThemeUri = "";
			if (oldTheme.Source != null)
			{
				oldThemeUri = oldTheme.Source.ToString();
			}
			else if (oldTheme.Contains("themeOriginalSource"))
			{
				oldThemeUri = (string)oldTheme["themeOriginalSource"];
			}

			if (string.IsNullOrEmpty(oldThemeUri))
				return;

			// removing old theme from the list
			for (int i = dictionaries.Count - 1; i >= 0; i--)
			{
				Uri uri = dictionaries[i].Source;
				string uristring = "";
				if (uri != null)
				{
					uristring = uri.ToString();
				}
				else if (dictionaries[i].Contains("themeOriginalSource"))
				{
					uristring = (string)dictionaries[i]["themeOriginalSource"];
				}

				if (oldThemeUri.Equals(uristring))
					dictionaries.RemoveAt(i);
			}
		}
		private void RefreshProperty(DependencyProperty property)
		{
			// Refresh property value if local value is unset
			if (ReadLocalValue(property) == DependencyProperty.UnsetValue)
			{
				this.InvalidateProperty(property);
			}
		}
		#endregion Colors and styles

		#region Views

		/// <summary>
		/// Gets or sets <see cref="ViewType"/> for the control.
		/// </summary>
		public ViewType ViewType
		{
			get { return (ViewType)GetValue(ViewTypeProperty); }
			set { SetValue(ViewTypeProperty, value); }
		}

		private static void OnViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as MisaViar).OnViewTypeChanged();
		}

		private void OnViewTypeChanged()
		{
			// _updatingStyle is set while UpdateViewType writes ViewType back from Style. This
			// guard stops that write-back from starting another style change. ViewType.Custom and
			// any unknown value hit the default case and leave the style unchanged.
			if (!_updatingStyle)
			{
				Style style = null;

				switch (ViewType)
				{
					case ViewType.Day:
						style = OneDayStyle;
						break;
					case ViewType.Month:
						style = MonthStyle;
						break;
					case ViewType.Week:
						style = WeekStyle;
						break;
					case ViewType.WorkingWeek:
						style = WorkingWeekStyle;
						break;
					case ViewType.TimeLine:
						style = TimeLineStyle;
						break;
					default:
						return;
				}

				if (Style != style)
				{
					BeforeViewChangeEventArgs e = new BeforeViewChangeEventArgs(BeforeViewChangeEvent);
					e.Style = style;
					e.Dates = new DateTime[] { SelectedDateTime };
					OnBeforeViewChange(e);
					// A handler that sets Handled cancels the switch. ViewType is then reset to
					// match the style currently shown. Otherwise the handler may replace e.Style,
					// so the style it chose is the one applied.
					if (e.Handled)
					{
						UpdateViewType();
					}
					else
					{
						ChangeStyle(e.Style);
					}
				}
			}
		}

		private void UpdateViewType()
		{
			_updatingStyle = true;

			// A null Style maps to Month, and a style that matches none of the view styles maps to
			// Custom.
			if (Style == this.MonthStyle || Style == null)
				ViewType = ViewType.Month;
			else if (Style == this.TimeLineStyle)
				ViewType = ViewType.TimeLine;
			else if (Style == this.WeekStyle)
				ViewType = ViewType.Week;
			else if (Style == this.WorkingWeekStyle)
				ViewType = ViewType.WorkingWeek;
			else if (Style == this.OneDayStyle)
				ViewType = ViewType.Day;
			else
				ViewType = ViewType.Custom;

			_updatingStyle = false;
		}

		/// <summary>
		/// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a Day View mode.
		/// </summary>
		[
		C1Category("View"),
		C1Description("MisaViar.OneDayStyle", "Gets or sets a Style object that defines a UI representation of the control in a Day View mode.")
		]
		public Style OneDayStyle
		{
			get { return (Style)GetValue(OneDayStyleProperty); }
			set { SetValue(OneDayStyleProperty, value); }
		}

		/// <summary>
		/// A null or unset style falls back to the matching style from the current theme resources.
		/// The same rule applies to the other view styles and to IntervalAppointmentTemplate.
		/// </summary>
		private static object CoerceOneDayStyle(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
				return (d as MisaViar).schedulerResources.OneDayStyle;

			return baseValue;
		}

		private static void OnOneDayStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MisaViar scheduler = d as MisaViar;

			// Clear local value to allow property invalidation
			if (scheduler.OneDayStyle == null)
			{
				scheduler.InvalidateProperty(OneDayStyleProperty);
			}

			// The control is restyled only when the replaced style is the one currently displayed.
			// Changing the style of an inactive view leaves the display alone.
			if (e.OldValue != null && scheduler.Style == e.OldValue)
				scheduler.ChangeStyle(scheduler.OneDayStyle);
		}

		/// <summary>
		/// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a WorkingWeek View mode.
		/// </summary>
		[
		C1Category("View"),
		C1Description("MisaViar.WorkingWeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Work Week View mode.")
		]
		public Style WorkingWeekStyle
		{
			get { return (Style)GetValue(WorkingWeekStyleProperty); }
			set { SetValue(WorkingWeekStyleProperty, value); }
		}

		private static object CoerceWorkingWeekStyle(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
				return (d as MisaViar).schedulerResources.WorkingWeekStyle;

			return baseValue;
		}

		private static void OnWorkingWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MisaViar scheduler = d as MisaViar;

			// Clear local value to allow property invalidation
			if (scheduler.WorkingWeekStyle == null)
			{
				scheduler.InvalidateProperty(WorkingWeekStyleProperty);
			}

			if (e.OldValue != null && scheduler.Style == e.OldValue)
				scheduler.ChangeStyle(scheduler.WorkingWeekStyle);
		}

		/// <summary>
		/// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a Week View mode.
		/// </summary>
		[
		C1Category("View"),
		C1Description("MisaViar.WeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Week View mode.")
		]
		public Style WeekStyle
		{
			get { return (Style)GetValue(WeekStyleProperty); }
			set { SetValue(WeekStyleProperty, value); }
		}

		private static object CoerceWeekStyle(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
				return (d as MisaViar).schedulerResources.WeekStyle;

			return baseValue;
		}

		private static void OnWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MisaViar scheduler = d as MisaViar;

			// Clear local value to allow property invalidation
			if (scheduler.WeekStyle == null)
			{
				scheduler.InvalidateProperty(WeekStyleProperty);
			}

			if (e.OldValue != null && scheduler.Style == e.OldValue)
				scheduler.ChangeStyle(scheduler.WeekStyle);
		}

		/// <summary>
		/// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a TimeLine mode.
		/// </summary>
		[
		C1Category("View"),
		C1Description("MisaViar.TimeLineStyle", "Gets or sets a Style object that defines a UI representation of the control in a Time Line mode.")
		]
		public Style TimeLineStyle
		{
			get { return (Style)GetValue(TimeLineStyleProperty); }
			set { SetValue(TimeLineStyleProperty, value); }
		}

		private static object CoerceTimeLineStyle(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
				return (d as MisaViar).schedulerResources.TimeLineStyle;

			return baseValue;
		}

		private static void OnTimeLineStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MisaViar scheduler = d as MisaViar;

			// Clear local value to allow property invalidation
			if (scheduler.TimeLineStyle == null)
			{
				scheduler.InvalidateProperty(TimeLineStyleProperty);
			}

			if (e.OldValue != null && scheduler.Style == e.OldValue)
				scheduler.ChangeStyle(scheduler.TimeLineStyle);
		}

		/// <summary>
		/// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a Month View mode.
		/// </summary>
		[
		C1Category("View"),
		C1Description("MisaViar.MonthStyle", "Gets or sets a Style object that defines a UI representation of the control in a Month View mode.")
		]
		public Style MonthStyle
		{
			get { return (Style)GetValue(MonthStyleProperty); }
			set { SetValue(MonthStyleProperty, value); }
		}

		private static object CoerceMonthStyle(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
				return (d as MisaViar).schedulerResources.MonthStyle;

			return baseValue;
		}

		private static void OnMonthStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MisaViar scheduler = d as MisaViar;

			// Clear local value to allow property invalidation
			if (scheduler.MonthStyle == null)
			{
				scheduler.InvalidateProperty(MonthStyleProperty);
			}

			if (e.OldValue != null && scheduler.Style == e.OldValue)
				scheduler.ChangeStyle(scheduler.MonthStyle);
		}

		#endregion Views

		#region Intervals

		#region Visual Interval
		/// <summary>
		/// Gets or sets a <see cref="DataTemplate"/> object that defines a UI representation of a <see cref="VisualInterval"/> objects.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DataTemplate VisualIntervalTemplate
		{
			get { return (DataTemplate)GetValue(VisualIntervalTemplateProperty); }
			set { SetValue(VisualIntervalTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets an <see cref="ItemsPanelTemplate"/> object, which sets the panel which holds <see cref="VisualInterval"/> elements.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ItemsPanelTemplate VisualIntervalPanel
		{
			get { return (ItemsPanelTemplate)GetValue(VisualIntervalPanelProperty); }
			set { SetValue(VisualIntervalPanelProperty, value); }
		}
		#endregion Visual Interval

		#region Interval Appointment
		/// <summary>
		/// Gets or sets a <see cref="DataTemplate"/> object that defines a UI representation of an <see cref="IntervalAppointment"/> object.
		/// </summary>
		[
		C1Category("View"),
		C1Description("MisaViar.IntervalAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI representation of an IntervalAppointment object.")
		]
		public DataTemplate IntervalAppointmentTemplate
		{
			get { return (DataTemplate)GetValue(IntervalAppointmentTemplateProperty); }
			set { SetValue(IntervalAppointmentTemplateProperty, value); }
		}

		private static object CoerceIntervalAppointmentTemplate(DependencyObject d, object baseValue)
		{
			if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
				return (d as MisaViar).schedulerResources.IntervalAppointmentTemplate;

			return baseValue;
		}

		#endregion Interval Appointment

		#endregion Intervals
	}
}
