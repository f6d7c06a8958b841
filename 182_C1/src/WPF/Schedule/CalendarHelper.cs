namespace C1.WPF.Schedule
{
	using System;
	using System.Collections.Specialized;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Windows;
	using C1.MisaVia;
	using C1.Util.Localization;
	using System.ComponentModel;

	/// <summary>
	/// Provides information about the calendar as well as some other calendar-oriented methods.
	/// </summary>
	public class CalendarHelper : DependencyObject, INotifyPropertyChanged, IWeakEventListener
	{
		/// <summary>
		/// _info holds the settings. _holidays and _weekendExceptions mirror its lists and forward
		/// edits to it through weak collection-change listeners.
		/// </summary>
		CalendarInfo _info;
		ObservableCollection<DateTime> _holidays;
		ObservableCollection<DateTime> _weekendExceptions;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarHelper"/> class.
		/// </summary>
		public CalendarHelper() : this( new CalendarInfo() )
		{
		}

		/// <summary>
		/// The name collections must exist before CultureChanged fills them, and the culture must
		/// be set before that call.
		/// </summary>
		internal CalendarHelper( CalendarInfo info )
		{
			_info = info;
			// The read-only wrappers are created once over the internal lists. The same wrapper
			// instances therefore stay valid across culture changes.
			this._fullMonthNamesInternal = new DeferrableObservableCollection<string>();
			this._fullMonthNames = new ReadOnlyObservableCollection<string>( this._fullMonthNamesInternal );
			this._fullDayNamesInternal = new DeferrableObservableCollection<string>();
			this._fullDayNames = new ReadOnlyObservableCollection<string>( this._fullDayNamesInternal );

			_info.CultureInfo = CultureInfo.CurrentUICulture;
			newHolidays();
			newWeekendExceptions();
			CultureChanged();
		}

		/// <summary>
		/// Each call builds a fresh copy of _info.Holidays and subscribes to it weakly, so the
		/// collection does not keep this helper alive. Callers remove the listener from the
		/// previous copy first.
		/// </summary>
		void newHolidays()
		{
			_holidays = new ObservableCollection<DateTime>();
			foreach ( DateTime d in _info.Holidays )
				_holidays.Add( d );
			CollectionChangedEventManager.AddListener( _holidays, this );
		}

		void newWeekendExceptions()
		{
			_weekendExceptions = new ObservableCollection<DateTime>();
			foreach ( DateTime d in _info.WeekendExceptions )
				_weekendExceptions.Add( d );
			CollectionChangedEventManager.AddListener( _weekendExceptions, this );
		}
		#endregion

		#region Internal methods

		/// <summary>
		/// Unsubscribes both mirrors. After this, edits to them no longer reach _info.
		/// </summary>
		internal void Deactivate()
		{
			if ( _holidays != null )
				CollectionChangedEventManager.RemoveListener( _holidays, this );
			if ( _weekendExceptions != null )
				CollectionChangedEventManager.RemoveListener( _weekendExceptions, this );
		}

		#endregion

		#region Private methods

		// gets and sets the calendar used for formatting purposes
		internal CultureInfo Culture
		{
			get { return _info.CultureInfo; }
			private set
			{
				// The value is stored before the comparison. The != test compares references, so
				// CultureChanged and the notification run only when a different instance is
				// assigned.
				CultureInfo oldCulture = Culture;
				_info.CultureInfo = value;
				if ( oldCulture != value )
				{
					this.CultureChanged();
					this.OnPropertyChanged( "Culture" );
				}
			}
		}

		/// <summary>
		/// The culture is replaced only when the element's culture is not Equal to the current one.
		/// </summary>
		internal void InvalidateCulture( FrameworkElement element )
		{
			CultureInfo newCulture = DateTimeUtils.GetCulture( element );
			if ( !Culture.Equals( newCulture ) )
			{
				Culture = newCulture;
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the day of the week that is used as the starting day of the week.
		/// </summary>
		/// <remarks> 
		/// The Rectangles of the Calendar are drawn with the <see cref="WeekStart"/> as the first day of the week and the 
		/// resulting Rectangles are counted as belongs to this week.
		/// For example, if the WeekStart is changed from default Sunday to Monday, the Rectangle of the last Sunday of 
		/// the month will belong to the next week of the next month. Also, there will be no "extra" 
		/// Rectangles on right (for weeks with less than 7 days). 
		/// </remarks>
		[
		C1Description( "CalendarHelper.WeekStart", "The first working day of the week." ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
		TypeConverter( typeof( DayOfWeekConverter ) )
		]
		public DayOfWeek WeekStart
		{
			get
			{
				return _info.WeekStart;
			}
			set
			{
				// Like the other setters, this one raises PropertyChanged only when the value
				// actually differs.
				if ( _info.WeekStart != value )
				{
					_info.WeekStart = value;
					this.OnPropertyChanged( "WeekStart");
				}
			}
		}

		/// <summary>
		/// Gets or sets days of week that considered as working days.
		/// </summary>
		[
		TypeConverter( typeof( WorkDaysConverter ) ),
		C1Description("CalendarHelper.WorkDays", "The list of working days of a week.")
		]
		public WorkDays WorkDays
		{
			get { return _info.WorkDays; }
			set
			{
				if (_info.WorkDays != value)
				{
					_info.WorkDays = value;
					OnPropertyChanged("WorkDays");
				}
			}
		}

		/// <summary>
		/// Gets or sets info about days of week that considered as nonworking days.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false)
		]
		public bool NoWorkingDays
		{
			// True only when WorkDays is empty. Setting false does nothing. Setting true clears
			// WorkDays in place and raises a change for WorkDays, not for NoWorkingDays.
			get { return WorkDays.Count == 0; }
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
		/// Gets or sets the time of the working day start.
		/// </summary>
		[
		C1Description( "CalendarHelper.StartDayTime", "The start time of the working day." ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public TimeSpan StartDayTime
		{
			get
			{
				return _info.StartDayTime;
			}
			set
			{
				if ( _info.StartDayTime != value )
				{
					_info.StartDayTime = value;
					this.OnPropertyChanged("StartDayTime");
				}
			}
		}

		/// <summary>
		/// Gets or sets the time of the working day end.
		/// </summary>
		[
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
		C1Description( "CalendarHelper.EndDayTime", "The end time of the working day." )
		]
		public TimeSpan EndDayTime
		{
			get
			{
				return _info.EndDayTime;
			}
			set
			{
				if ( _info.EndDayTime != value )
				{
					_info.EndDayTime = value;
					this.OnPropertyChanged( "EndDayTime" );
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the kind of <see cref="DateTime"/> objects used by this <see cref="Calendar"/>.
		/// </summary>
		/// <remarks> 
		/// <see cref="DateTimeKind.Unspecified"/> means internally Local but returned DateTime objects' kind are forced to <see cref="DateTimeKind.Unspecified"/>.
		/// </remarks>
		[
		C1Description("CalendarHelper.DateTimeKind", "DateTime kind."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(DateTimeKind.Unspecified)
		]
		public DateTimeKind DateTimeKind
		{
			get 
			{
				return _info.DateTimeKind;
			}
			set
			{
				if ( _info.DateTimeKind != value )
				{
					_info.DateTimeKind = value;
					this.OnPropertyChanged( "DateTimeKind" );;
				}
			}
		}

		/// <summary>
		/// Gets or sets the first date that, <see cref="Appointment"/> can be shown in the calendar.
		/// </summary>
		[
		C1Description( "CalendarHelper.FirstDate", "The minimum date allowed." ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		internal DateTime FirstDate
		{
			get
			{
				return _info.FirstDate;
			}
			set 
			{
				// The time part is dropped. A value of 14:30 is stored as midnight of the same
				// day, so a later value on that same day raises no change.
				if ( _info.FirstDate != value.Date )
				{
					_info.FirstDate = value.Date;
					this.OnPropertyChanged( "FirstDate" );
				}
			}
		}

		/// <summary>
		/// Gets or sets the last date that, <see cref="Appointment"/> can be shown in the calendar.
		/// </summary>
		[
		C1Description( "CalendarHelper.LastDate", "The maximum date allowed." ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		internal DateTime LastDate
		{
			get
			{
				return _info.LastDate;
			}
			set 
			{
				if ( _info.LastDate != value.Date )
				{
					_info.LastDate = value.Date;
					this.OnPropertyChanged( "LastDate" );
				}
			}
		}

		/// <summary>
		/// Gets a reference to the CalendarInfo object associated with this CalendarHelper.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description( "CalendarHelper.Info", "The CalendarInfo object." )
		]
		public CalendarInfo Info
		{
			get { return _info; }
		}

		/// <summary>
		/// Gets or sets the list of dates that supposed as holidays.
		/// </summary>
		[ C1Description( "CalendarHelper.Holidays", "The list of holidays." )]
		public ObservableCollection<DateTime> Holidays
		{
			get
			{
				return this._holidays;
			}
			set
			{
				// The assigned collection's contents are copied into _info and then into a new
				// mirror. The getter returns that mirror, not the assigned instance, and later
				// edits to the assigned instance are not tracked.
				CollectionChangedEventManager.RemoveListener( _holidays, this );

				_info.Holidays.Clear();
				_info.Holidays.AddRange( value );
				newHolidays();

				OnPropertyChanged("Holidays");
			}
		}

		/// <summary>
		/// Gets or sets the list of dates that supposed as working exceptions in the weekends.
		/// </summary>
		[ C1Description( "CalendarHelper.WeekendExceptions", "The list of working weekend days." )]
		public ObservableCollection<DateTime> WeekendExceptions
		{
			get
			{
				return this._weekendExceptions;
			}
			set
			{
				// Same replacement rule as Holidays: the assigned instance is copied, not kept.
				CollectionChangedEventManager.RemoveListener( _weekendExceptions, this );

				_info.WeekendExceptions.Clear();
				_info.WeekendExceptions.AddRange(value);
				newWeekendExceptions();
				OnPropertyChanged("WeekendExceptions");
			}
		}

		#endregion

		#region Collection changed handlers

		private void _weekendExceptions_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			// Only Add and Remove are applied to _info. Replace, Move and Reset leave _info
			// unchanged, but the property change is still raised.
			switch ( e.Action )
			{
				case NotifyCollectionChangedAction.Add:
					foreach ( DateTime v in e.NewItems )
						_info.WeekendExceptions.Add( v );
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach ( DateTime v in e.OldItems )
						_info.WeekendExceptions.Remove( v );
					break;
				default:
					// we can't realize the rest
					break;
			}

			this.OnPropertyChanged( "WeekendExceptions" );
		}

		private void _holidays_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e	)
		{
			switch ( e.Action )
			{
				case NotifyCollectionChangedAction.Add:
					foreach ( DateTime v in e.NewItems )
						_info.Holidays.Add( v );
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach ( DateTime v in e.OldItems )
						_info.Holidays.Remove( v );
					break;
				default:
					// we can't realize the rest
					break;
			}

			this.OnPropertyChanged( "Holidays" );
		}

		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Fired when the property of CalendarHelper object was changed.
		/// </summary>
		[C1Description("CalendarHelper.PropertyChanged", "Fired when the property of CalendarHelper object was changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		internal void OnPropertyChanged( string name )
		{
			if ( PropertyChanged != null )
				PropertyChanged( this, new PropertyChangedEventArgs( name ) );
		}

		#endregion

		#region Month names

		// full month names
		DeferrableObservableCollection<string> _fullMonthNamesInternal;
		readonly ReadOnlyObservableCollection<string> _fullMonthNames;
		// full day of week names
		DeferrableObservableCollection<string> _fullDayNamesInternal;
		readonly ReadOnlyObservableCollection<string> _fullDayNames;

		/// <summary>
		/// Gets the list of full month names appropriate for the current culture language.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public ReadOnlyObservableCollection<string> FullMonthNames { get { return this._fullMonthNames; } }

		/// <summary>
		/// Gets the list of full day names appropriate for the current culture language.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public ReadOnlyObservableCollection<string> FullDayNames { get { return this._fullDayNames; } }

		void CultureChanged()
		{
			var c = DateTimeUtils.GetGregorianCulture(this.Culture);
			var calendar = c.Calendar;
			// MonthNames always holds 13 entries. Only the first monthCount are copied, for
			// example 12 for the Gregorian calendar.
			int monthCount = calendar.GetMonthsInYear( calendar.GetYear( DateTime.Today ) );

			this._fullMonthNamesInternal.BeginUpdate();
			this._fullMonthNamesInternal.Clear();
			
			string[] months = c.DateTimeFormat.MonthNames;
			for ( int i = 0; i < monthCount; i++ )
				this._fullMonthNamesInternal.Add( months[i] );

			this._fullMonthNamesInternal.EndUpdate();

			this._fullDayNamesInternal.BeginUpdate();
			this._fullDayNamesInternal.Clear();
			// Day names follow the order of DayOfWeekConverter.AllWeekDays, not WeekStart.
			foreach ( var v in DayOfWeekConverter.AllWeekDays )
				this._fullDayNamesInternal.Add( CalendarInfo.GetDayOfWeekName( v, c ) );
			this._fullDayNamesInternal.EndUpdate();
		}

		#endregion

		#region Set owner

		// The method similar to SetCalendarXXX. Used only within this package.
		internal void SetOwner( object value )
		{
			// Detaches the mirrors first. When the owner is a MisaViar whose storage holds a
			// different CalendarInfo, this helper's settings are copied into it. The helper then
			// adopts that CalendarInfo and rebuilds both mirrors from it, so later edits go to the
			// scheduler's storage.
			Deactivate();
			MisaViar scheduler = value as MisaViar;
			if ( scheduler != null )
			{
				if ( scheduler.DataStorage.Info != _info )
					scheduler.DataStorage.Info.CopyFrom(_info);
				_info = scheduler.DataStorage.Info;
			}

			newHolidays();
			this.OnPropertyChanged( "Holidays" );

			newWeekendExceptions();
			this.OnPropertyChanged( "WeekendExceptions" );
		}
		#endregion

		#region IWeakEventListener Members

		/// <summary>
		/// Receives events from the centralized event manager.
		/// </summary>
		/// <param name="managerType">The type of the System.Windows.WeakEventManager
		/// calling this method.</param>
		/// <param name="sender">Object that originated the event.</param>
		/// <param name="e">Event data.</param>
		/// <returns>
		/// true if the listener handled the event; false
		/// if the application does not process this event. If a listener returns false,
		/// the manager makes no additional calls to this listener for this event.
		/// If multiple listeners are registered for a System.Windows.WeakEventManager,
		/// only those listeners that return true are ensured to be called in the future.
		/// If all listeners return false, the behavior is defined by the event manager
		/// type.
		/// </returns>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			// Events from other managers return false. Collection events go to the mirror that is
			// the sender.
			if (managerType == typeof(CollectionChangedEventManager))
			{
				if (_holidays.Equals(sender))
					_holidays_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
				else if (_weekendExceptions.Equals(sender))
					_weekendExceptions_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
			}
			else
				return false;
		
			return true;
		}

		#endregion
	}
}
