using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using C1.MisaVia;
using C1.Xaml.Calendar;
using WorkDays = C1.MisaVia.WorkDays;
using XamlDependencyObject = Windows.UI.Xaml.DependencyObject;
using XamlPropertyMetadata = Windows.UI.Xaml.PropertyMetadata;
using Windows.UI.Xaml;
using C1.Util.Localization;
#if WINDOWS_PHONE
using XamlElement = Windows.UI.Xaml.DependencyObject;
#else
using XamlElement = Windows.UI.Xaml.FrameworkElement;
#endif


namespace C1.Xaml.Schedule
{
	/// <summary>
	/// A helper class to work with calendar logic.
	/// </summary>
	public class CalendarHelper : XamlDependencyObject, INotifyPropertyChanged
	{
		#region Properties

		/// <summary>
		/// The <see cref="DependencyProperty"/> for the <see cref="WorkDays"/> property.
		/// </summary>
		public static readonly DependencyProperty WorkDaysProperty = DependencyProperty.Register(
			"WorkDays", typeof(WorkDays), typeof(CalendarHelper), new XamlPropertyMetadata(null, OnWorkDaysChanged));

		private CalendarInfo _info;
		private readonly DeferrableObservableCollection<string> _fullMonthNamesInternal;
		private readonly ReadOnlyObservableCollection<string> _fullMonthNames;
		private readonly DeferrableObservableCollection<string> _fullDayNamesInternal;
		private readonly ReadOnlyObservableCollection<string> _fullDayNames;
		private ObservableCollection<DateTime> _holidays;
		private ObservableCollection<DateTime> _weekendExceptions;

		internal void OnPropertyChanged(string name)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		} 
		#endregion
		#region Public
		/// <summary>
		/// Occurs when the property of the calendar helper was changed.
		/// </summary>
		[C1Description("CalendarHelper.PropertyChanged", "Fired when the property of CalendarHelper object was changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Initializes the new instance of the <see cref="CalendarHelper"/> class.
		/// </summary>
		public CalendarHelper()
			: this(new CalendarInfo())
		{}
		internal CalendarHelper(CalendarInfo info)
		{
			_info = info;
			_fullMonthNamesInternal = new DeferrableObservableCollection<string>();
			_fullMonthNames = new ReadOnlyObservableCollection<string>(_fullMonthNamesInternal);
			_fullDayNamesInternal = new DeferrableObservableCollection<string>();
			_fullDayNames = new ReadOnlyObservableCollection<string>(_fullDayNamesInternal);
			_info.CultureInfo = CultureInfo.CurrentCulture;
			SetValue(WorkDaysProperty, _info.WorkDays);
			newHolidays();
			newWeekendExceptions();
			CultureChanged();
		}
		private void newHolidays()
		{
			_holidays = new ObservableCollection<DateTime>();
			foreach (DateTime date in _info.Holidays)
			{
				_holidays.Add(date);
			}
			_holidays.CollectionChanged += _holidays_CollectionChanged;
		}
		private void newWeekendExceptions()
		{
			_weekendExceptions = new ObservableCollection<DateTime>();
			foreach (DateTime date in _info.WeekendExceptions)
			{
				_weekendExceptions.Add(date);
			}
			_weekendExceptions.CollectionChanged += _weekendExceptions_CollectionChanged;
		}
		internal void Deactivate()
		{
			if (_holidays != null)
				_holidays.CollectionChanged -= _holidays_CollectionChanged;
			if (_weekendExceptions != null)
				_weekendExceptions.CollectionChanged -= _weekendExceptions_CollectionChanged;
		}
		/// <summary>
		/// Gets or sets an instance of <see cref="CultureInfo"/> class that provides information about a culture.
		/// </summary>
		internal CultureInfo Culture
		{
			get
			{
				return _info.CultureInfo;
			}
			private set
			{
				var oldCulture = Culture;
				_info.CultureInfo = value;
				if (oldCulture != value)
				{
					CultureChanged();
					OnPropertyChanged("Culture");
				}
			}
		}

		internal void InvalidateCulture(XamlElement element)
		{
			var calcCulture = DateTimeUtils.GetCulture(element);
			if (!Culture.Equals(calcCulture))
			{
				Culture = calcCulture;
			}
		}

		/// <summary>
		/// Gets or sets the first working day of the real (not calendar) week.
		/// </summary>
		[C1Description("CalendarHelper.WeekStart", "The first working day of the week.")]
		public DayOfWeek WeekStart
		{
			get
			{
				return _info.WeekStart;
			}
			set
			{
				if (_info.WeekStart != value)
				{
					_info.WeekStart = value;
					OnPropertyChanged("WeekStart");
				}
			}
		}

		private static void OnWorkDaysChanged(XamlDependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((CalendarHelper)d).OnWorkDaysChanged(e);
		}

		private void OnWorkDaysChanged(DependencyPropertyChangedEventArgs e)
		{
			_info.WorkDays = (WorkDays)e.NewValue;
			OnPropertyChanged("WorkDays");
		}

		/// <summary>
		/// Gets or sets the list of working days of a week.
		/// </summary>
		[C1Description("CalendarHelper.WorkDays", "The list of working days of a week.")]
		public WorkDays WorkDays
		{
			get
			{
				return (WorkDays) GetValue(WorkDaysProperty);
			}
			set
			{
				SetValue(WorkDaysProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets whether there are no working days in the WorkDays list.
		/// IMPORTANT: after setting this property to true, it will be removed from
        ///   persistence serialization.
        /// Do not use this property in code. It was introduced to serializer to keep WorkDays empty on deserialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue((bool)false)]
		public bool NoWorkingDays
		{
			get
			{
				return WorkDays.Count == 0;
			}
			set
			{
				if (value)
				{
					WorkDays.Clear();
					OnPropertyChanged("WorkDays");
				}
			}
		}

		/// <summary>
		/// Gets or sets the start time of the first appointment of the work day.
		/// </summary>
		[C1Description("CalendarHelper.StartDayTime", "The start time of the working day.")]
		public TimeSpan StartDayTime
		{
			get
			{
				return _info.StartDayTime;
			}
			set
			{
				if (_info.StartDayTime != value)
				{
					_info.StartDayTime = value;
					OnPropertyChanged("StartDayTime");
				}
			}
		}

		/// <summary>
		/// Gets or sets the working day's end time of the last appointment of the work day.
		/// </summary>
		[C1Description("CalendarHelper.EndDayTime", "The end time of the working day.")]
		public TimeSpan EndDayTime
		{
			get
			{
				return _info.EndDayTime;
			}
			set
			{
				if (_info.EndDayTime != value)
				{
					_info.EndDayTime = value;
					OnPropertyChanged("EndDayTime");
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DateTimeKind"/> of dates to use in calculations.
		/// </summary>
		/// <remarks>
		/// <see cref="DateTimeKind"/> can be Unspecified, Utc or Local. 
		/// If set to Local, all inputs will be converted to local time;
		/// If set to Utc, they will be converted to UTC; 
		/// If set to Unspecified, they will be converted to Utc if they are UTC and to local time otherwise.
		/// </remarks>
		[DefaultValue(DateTimeKind.Unspecified)]
		[C1Description("CalendarHelper.DateTimeKind", "DateTime kind.")]
		public DateTimeKind DateTimeKind
		{
			get
			{
				return _info.DateTimeKind;
			}
			set
			{
				if (_info.DateTimeKind != value)
				{
					_info.DateTimeKind = value;
					OnPropertyChanged("DateTimeKind");
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum date limitation.
		/// </summary>
		/// <remarks>
		/// This property does not check if this limitation conforms to what is set currently.
		/// </remarks>
		[C1Description("CalendarHelper.FirstDate", "The minimum date allowed.")]
		internal DateTime FirstDate
		{
			get
			{
				return _info.FirstDate;
			}
			set
			{
				if (_info.FirstDate != value.Date)
				{
					_info.FirstDate = value.Date;
					OnPropertyChanged("FirstDate");
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum date limitation.
		/// </summary>
		/// <remarks>
		/// This property does not check if this limitation conforms to what is set currently.
		/// </remarks>
		[C1Description("CalendarHelper.LastDate", "The maximum date allowed.")]
		internal DateTime LastDate
		{
			get
			{
				return _info.LastDate;
			}
			set
			{
				if (_info.LastDate != value.Date)
				{
					_info.LastDate = value.Date;
					OnPropertyChanged("LastDate");
				}
			}
		}

		/// <summary>
		/// Gets calendar info of the calendar.
		/// </summary>
		[C1Description("CalendarHelper.Info", "The CalendarInfo object.")]
		public CalendarInfo Info
		{
			get
			{
				return _info;
			}
		}

		/// <summary>
		/// Gets or sets the list of holidays.
		/// </summary>
		[C1Description("CalendarHelper.Holidays", "The list of holidays.")]
		public ObservableCollection<DateTime> Holidays
		{
			get
			{
				return _holidays;
			}
			set
			{
				_holidays.CollectionChanged -= _holidays_CollectionChanged;
				_info.Holidays.Clear();
				_info.Holidays.AddRange(value);
				newHolidays();
				OnPropertyChanged("Holidays");
			}
		}

		/// <summary>
		/// Gets or sets the list of working weekend days.
		/// </summary>
		[C1Description("CalendarHelper.WeekendExceptions", "The list of working weekend days.")]
		public ObservableCollection<DateTime> WeekendExceptions
		{
			get
			{
				return _weekendExceptions;
			}
			set
			{
				_weekendExceptions.CollectionChanged -= _weekendExceptions_CollectionChanged;
				_info.WeekendExceptions.Clear();
				_info.WeekendExceptions.AddRange(value);
				newWeekendExceptions();
				OnPropertyChanged("WeekendExceptions");
			}
		}

		/// <summary>
		/// Gets the collection of month names.
		/// </summary>
		public ReadOnlyObservableCollection<string> FullMonthNames
		{
			get
			{
				return _fullMonthNames;
			}
		}
		/// <summary>
		/// Gets the collection of day names.
		/// </summary>
		public ReadOnlyObservableCollection<string> FullDayNames
		{
			get
			{
				return _fullDayNames;
			} 
		}
		#endregion
		#region Internal
		internal void SetOwner(object value)
		{
			Deactivate();
			var scheduler = value as MisaViar;
			if (scheduler != null && scheduler.DataStorage.Info != _info)
			{
				scheduler.DataStorage.Info.CopyFrom(_info);
			}
			if (scheduler != null)
			{
				_info = scheduler.DataStorage.Info;
			}
			newHolidays();
			OnPropertyChanged("Holidays");
			newWeekendExceptions();
			OnPropertyChanged("WeekendExceptions");
		}

		#region Private
		private void _weekendExceptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (DateTime item in e.NewItems)
					{
						_info.WeekendExceptions.Add(item);
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					foreach (DateTime item in e.OldItems)
					{
						_info.WeekendExceptions.Remove(item);
					}
					break;

				default:
					_info.WeekendExceptions.Clear();
					_info.WeekendExceptions.AddRange(_weekendExceptions);
					break;
			}
			OnPropertyChanged("WeekendExceptions");
		}

		private void _holidays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (DateTime item in e.NewItems)
					{
						_info.Holidays.Add(item);
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					foreach (DateTime item in e.OldItems)
					{
						_info.Holidays.Remove(item);
					}
					break;

				default:
					_info.Holidays.Clear();
					_info.Holidays.AddRange(_holidays);
					break;
			}
			OnPropertyChanged("Holidays");
		}

		private void CultureChanged()
		{
		}

		#endregion
		#endregion
	}
}
