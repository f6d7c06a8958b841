using System;
using System.Xml;
using System.ComponentModel;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents a base work week.
	/// </summary>
	public class BaseWorkWeek : INotifyPropertyChanged
	{
		#region fields

		/// <summary>
		/// Null until the owning collection assigns a schedule; IsWorkingDay falls back to this
		/// schedule's defaults, so a week that is not in a collection cannot answer for days that
		/// use default times.
		/// </summary>
		private Schedule _schedule;
		private DayWorkingTimes _sundayTimes;
		private DayWorkingTimes _mondayTimes;
		private DayWorkingTimes _tuesdayTimes;
		private DayWorkingTimes _wednesdayTimes;
		private DayWorkingTimes _thursdayTimes;
		private DayWorkingTimes _fridayTimes;
		private DayWorkingTimes _saturdayTimes;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseWorkWeek"/> class.
		/// </summary>
		public BaseWorkWeek()
		{
			// Each day object is created once and never replaced, so these subscriptions stay
			// valid for the life of the week and any change inside a day is re-raised as a change
			// of that day's property.
			_sundayTimes = new DayWorkingTimes();
			_sundayTimes.PropertyChanged += sundayTimes_PropertyChanged;

			_mondayTimes = new DayWorkingTimes();
			_mondayTimes.PropertyChanged += mondayTimes_PropertyChanged;

			_tuesdayTimes = new DayWorkingTimes();
			_tuesdayTimes.PropertyChanged += tuesdayTimes_PropertyChanged;

			_wednesdayTimes = new DayWorkingTimes();
			_wednesdayTimes.PropertyChanged += wednesdayTimes_PropertyChanged;

			_thursdayTimes = new DayWorkingTimes();
			_thursdayTimes.PropertyChanged += thursdayTimes_PropertyChanged;

			_fridayTimes = new DayWorkingTimes();
			_fridayTimes.PropertyChanged += fridayTimes_PropertyChanged;

			_saturdayTimes = new DayWorkingTimes();
			_saturdayTimes.PropertyChanged += saturdayTimes_PropertyChanged;
		}

		#endregion

		#region internal members

		/// <summary>
		/// When overridden in a derived class, copies values from the other object.
		/// </summary>
		/// <param name="obj">Source object for copying values.</param>
		internal virtual void CopyTo(object obj)
		{
			// The cast throws if the target is not a BaseWorkWeek. Day settings are copied into
			// the target's own day objects rather than sharing references, so the target keeps its
			// event subscriptions.
			BaseWorkWeek workWeek = (BaseWorkWeek)obj;
			_sundayTimes.CopyTo(workWeek._sundayTimes);
			_mondayTimes.CopyTo(workWeek._mondayTimes);
			_tuesdayTimes.CopyTo(workWeek._tuesdayTimes);
			_wednesdayTimes.CopyTo(workWeek._wednesdayTimes);
			_thursdayTimes.CopyTo(workWeek._thursdayTimes);
			_fridayTimes.CopyTo(workWeek._fridayTimes);
			_saturdayTimes.CopyTo(workWeek._saturdayTimes);
		}

		#endregion

		#region protected members

		/// <summary>
		/// Called to save work week node.
		/// </summary>
		/// <param name="writer">Xml writer.</param>
		/// <param name="name">Node name.</param>
		internal void SaveToXml(XmlWriter writer, string name)
		{
			// Attributes must be written before child elements, because an XmlWriter cannot add
			// attributes once element content has started.
			writer.WriteStartElement(name);

			SaveAttributes(writer);
			SaveElements(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Called to load work week node.
		/// </summary>
		/// <param name="node">Xml node that represents work week.</param>
		internal void LoadFromXml(XmlNode node)
		{
			// Attributes load first so that name and dates are set before the day elements are
			// read.
			LoadAttributes(node);
			LoadElements(node);
		}

		/// <summary>
		/// When overriden in derived class, saves work week attributes.
		/// </summary>
		/// <param name="writer">Xml writer.</param>
		internal virtual void SaveAttributes(XmlWriter writer)
		{ }

		/// <summary>
		/// When overriden in derived class, loads work week attributes.
		/// </summary>
		/// <param name="node">Xml node containing attributes.</param>
		internal virtual void LoadAttributes(XmlNode node)
		{ }

		/// <summary>
		/// Called to save work week elements.
		/// </summary>
		/// <param name="writer">Xml writer.</param>
		internal virtual void SaveElements(XmlWriter writer)
		{
			// Days left on UseDefaultTimes are not written, so they come back in that state only
			// if LoadFromXmlNode treats a missing node as the default.
			if (ShouldSerializeSundayTimes())
				_sundayTimes.SaveToXmlWriter(writer, "sundayTimes");

			if (ShouldSerializeMondayTimes())
				_mondayTimes.SaveToXmlWriter(writer, "mondayTimes");

			if (ShouldSerializeTuesdayTimes())
				_tuesdayTimes.SaveToXmlWriter(writer, "tuesdayTimes");

			if (ShouldSerializeWednesdayTimes())
				_wednesdayTimes.SaveToXmlWriter(writer, "wednesdayTimes");

			if (ShouldSerializeThursdayTimes())
				_thursdayTimes.SaveToXmlWriter(writer, "thursdayTimes");

			if (ShouldSerializeFridayTimes())
				_fridayTimes.SaveToXmlWriter(writer, "fridayTimes");

			if (ShouldSerializeSaturdayTimes())
				_saturdayTimes.SaveToXmlWriter(writer, "saturdayTimes");
		}

		/// <summary>
		/// Called to load work week elements.
		/// </summary>
		/// <param name="node">Xml node containing elements.</param>
		internal virtual void LoadElements(XmlNode node)
		{
			// Every day is loaded even when its child element is absent, so the day receives
			// whatever GetChildNode returns for a missing name.
			_sundayTimes.LoadFromXmlNode(node.GetChildNode("sundayTimes"));
			_mondayTimes.LoadFromXmlNode(node.GetChildNode("mondayTimes"));
			_tuesdayTimes.LoadFromXmlNode(node.GetChildNode("tuesdayTimes"));
			_wednesdayTimes.LoadFromXmlNode(node.GetChildNode("wednesdayTimes"));
			_thursdayTimes.LoadFromXmlNode(node.GetChildNode("thursdayTimes"));
			_fridayTimes.LoadFromXmlNode(node.GetChildNode("fridayTimes"));
			_saturdayTimes.LoadFromXmlNode(node.GetChildNode("saturdayTimes"));
		}

		#endregion

		#region public members

		#region properties

		/// <summary>
		/// Gets the <see cref="Schedule"/> that owns a work week.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Schedule Schedule
		{
			get { return _schedule; }
		}
		internal void SetSchedule(Schedule schedule)
		{
			_schedule = schedule;
		}

		/// <summary>
		/// Specifies the working time for Sunday.
		/// </summary>
		[
		C1Description("BaseWorkWeek.SundayTimes", "Specifies the working times for Sunday."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(DayWorkingTimesConverter))
		]
		public DayWorkingTimes SundayTimes
		{
			get { return _sundayTimes; }
		}
		/// <summary>
		/// Used by the designer and by SaveElements to skip days that still follow the schedule
		/// defaults.
		/// </summary>
		private bool ShouldSerializeSundayTimes()
		{
			return _sundayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
		}
		/// <summary>
		/// Resets work time settings for Sunday to default state.
		/// </summary>
		public void ResetSundayTimes()
		{
			// Only the kind is reset; any stored times stay in the object but are ignored while
			// the default kind is active.
			_sundayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
		}

		/// <summary>
		/// Specifies the working time for Monday.
		/// </summary>
		[
		C1Description("BaseWorkWeek.MondayTimes", "Specifies the working times for Monday."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(DayWorkingTimesConverter))
		]
		public DayWorkingTimes MondayTimes
		{
			get { return _mondayTimes; }
		}
		private bool ShouldSerializeMondayTimes()
		{
			return _mondayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
		}
		/// <summary>
		/// Resets work time settings for Monday to default state.
		/// </summary>
		public void ResetMondayTimes()
		{
			_mondayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
		}

		/// <summary>
		/// Specifies the working time for Tuesday.
		/// </summary>
		[
		C1Description("BaseWorkWeek.TuesdayTimes", "Specifies the working times for Tuesday."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(DayWorkingTimesConverter))
		]
		public DayWorkingTimes TuesdayTimes
		{
			get { return _tuesdayTimes; }
		}
		private bool ShouldSerializeTuesdayTimes()
		{
			return _tuesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
		}
		/// <summary>
		/// Resets work time settings for Tuesday to default state.
		/// </summary>
		public void ResetTuesdayTimes()
		{
			_tuesdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
		}

		/// <summary>
		/// Specifies the working time for Wednesday.
		/// </summary>
		[
		C1Description("BaseWorkWeek.WednesdayTimes", "Specifies the working times for Wednesday."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(DayWorkingTimesConverter))
		]
		public DayWorkingTimes WednesdayTimes
		{
			get { return _wednesdayTimes; }
		}
		private bool ShouldSerializeWednesdayTimes()
		{
			return _wednesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
		}
		/// <summary>
		/// Resets work time settings for Wednesday to default state.
		/// </summary>
		public void ResetWednesdayTimes()
		{
			_wednesdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
		}

		/// <summary>
		/// Specifies the working time for Thursday.
		/// </summary>
		[
		C1Description("BaseWorkWeek.ThursdayTimes", "Specifies the working times for Thursday."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(DayWorkingTimesConverter))
		]
		public DayWorkingTimes ThursdayTimes
		{
			get { return _thursdayTimes; }
		}
		private bool ShouldSerializeThursdayTimes()
		{
			return _thursdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
		}
		/// <summary>
		/// Resets work time settings for Thursday to default state.
		/// </summary>
		public void ResetThursdayTimes()
		{
			_thursdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
		}

		/// <summary>
		/// Specifies the working time for Friday.
		/// </summary>
		[
		C1Description("BaseWorkWeek.FridayTimes", "Specifies the working times for Friday."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(DayWorkingTimesConverter))
		]
		public DayWorkingTimes FridayTimes
		{
			get { return _fridayTimes; }
		}
		private bool ShouldSerializeFridayTimes()
		{
			return _fridayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
		}
		/// <summary>
		/// Resets work time settings for Friday to default state.
		/// </summary>
		public void ResetFridayTimes()
		{
			_fridayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
		}

		/// <summary>
		/// Specifies the working time for Saturday.
		/// </summary>
		[
		C1Description("BaseWorkWeek.SaturdayTimes", "Specifies the working times for Saturday."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(DayWorkingTimesConverter))
		]
		public DayWorkingTimes SaturdayTimes
		{
			get { return _saturdayTimes; }
		}
		private bool ShouldSerializeSaturdayTimes()
		{
			return _saturdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
		}
		/// <summary>
		/// Resets work time settings for Saturday to default state.
		/// </summary>
		public void ResetSaturdayTimes()
		{
			_saturdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
		}

		#endregion

		#region events

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		[Browsable(false)]
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The handler is checked for null first because raising an event with no subscribers
			// would throw.
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}
		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propName">Changed property name.</param>
		internal void NotifyPropertyChanged(string propName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propName));
		}

		#endregion

		#region methods

		/// <summary>
		/// Determines whether day of week is a work day.
		/// </summary>
		/// <param name="dow">Day of week.</param>
		/// <param name="dt0">Begin date.</param>
		/// <param name="dt1">End date.</param>
		/// <returns>True if day is work time, otherwise - False.</returns>
		internal virtual bool IsWorkingDay(int dow, DateTime dt0, DateTime dt1)
		{
			// A dow outside 0 to 6 leaves day as None, so only the default working times decide
			// the result.
			WeekDays day = WeekDays.None;
			switch (dow)
			{
				case 0:
					if (_sundayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
						return _sundayTimes.IsWorkingTime(dt0, dt1);
					day = WeekDays.Sunday;
					break;
				case 1:
					if (_mondayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
						return _mondayTimes.IsWorkingTime(dt0, dt1);
					day = WeekDays.Monday;
					break;
				case 2:
					if (_tuesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
						return _tuesdayTimes.IsWorkingTime(dt0, dt1);
					day = WeekDays.Tuesday;
					break;
				case 3:
					if (_wednesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
						return _wednesdayTimes.IsWorkingTime(dt0, dt1);
					day = WeekDays.Wednesday;
					break;
				case 4:
					if (_thursdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
						return _thursdayTimes.IsWorkingTime(dt0, dt1);
					day = WeekDays.Thursday;
					break;
				case 5:
					if (_fridayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
						return _fridayTimes.IsWorkingTime(dt0, dt1);
					day = WeekDays.Friday;
					break;
				case 6:
					if (_saturdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
						return _saturdayTimes.IsWorkingTime(dt0, dt1);
					day = WeekDays.Saturday;
					break;
			}
			// Days without their own times are off if the flag for that day is set in the
			// schedule's DefaultDaysOff; otherwise the schedule's default hours decide. This
			// throws if no schedule has been set.
			return ((_schedule.DefaultDaysOff & day) == 0 && _schedule.DefaultWorkingTimes.IsWorkingTime(dt0, dt1));
		}

		#endregion

		#region event handlers

		private void sundayTimes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("SundayTimes");
		}

		private void mondayTimes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("MondayTimes");
		}

		private void tuesdayTimes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("TuesdayTimes");
		}

		private void wednesdayTimes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("WednesdayTimes");
		}

		private void thursdayTimes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("ThursdayTimes");
		}

		private void fridayTimes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("FridayTimes");
		}

		private void saturdayTimes_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("SaturdayTimes");
		}

		#endregion

		#endregion
	}
}
