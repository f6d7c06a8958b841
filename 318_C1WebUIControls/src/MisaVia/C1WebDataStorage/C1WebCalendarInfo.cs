/*
 * Exposes a scheduling control's calendar settings as designer-visible properties. Each value is
 * kept in the owner's ViewState and copied into the engine storage's Info object whenever it is
 * set. Getters read only ViewState and fall back to fixed defaults when nothing is stored;
 * FirstDate instead returns null. The constructor links the parent control, the state bag and the
 * storage, and copies the parent's culture into the storage. toJSONstring serializes the effective
 * values for client script, using the parent to convert the format strings.
 */
namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using C1.MisaVia;
	using C1.Web.UI.Controls.MisaVia.Render;

	/// <summary>
	/// Web Calendar informations.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class C1WebCalendarInfo
	{
		/// <summary>
		/// This is the owner's StateBag, not a private one, so every key written here shares a
		/// namespace with the owner's other entries and persists across postbacks with them.
		/// </summary>
		StateBag ViewState;
		/// <summary>
		/// This is the engine storage whose Info object each setter updates. No getter reads it
		/// back, so ViewState alone decides what the properties return.
		/// </summary>
		MisaViaStorage winStorage;
		MisaVia parentSchedule;

		/// <summary>
		/// Constructor.
		/// </summary>
		public C1WebCalendarInfo(MisaVia parentSchedule, StateBag aVs, MisaViaStorage winStorage)
		{
			ViewState = aVs;

			this.winStorage = winStorage;
			this.parentSchedule = parentSchedule;

			// The culture is copied here once, at construction, rather than through a property
			// setter.
			this.winStorage.Info.CultureInfo = parentSchedule.UsedCulture;
		}
		
		/// <summary>
		/// The minimum date allowed.
		/// </summary>
		[
		C1.Util.Localization.C1Description("C1WebCalendarInfo.FirstDate", "The minimum date allowed."), 
		Category("Info"), 
		Bindable(false),
		NotifyParentProperty(true)
		]
		public DateTime? FirstDate 
		{ 
			get 
			{
				object obj = ViewState["C1WebCalendarInfo_FirstDate"];
				// When the key is absent, obj is null and the cast to DateTime? yields null rather
				// than throwing.
				return (DateTime?)obj;
			} 
			set 
			{
				// Setting null clears the stored value, so the getter returns null; the engine
				// storage takes MinValue, its "use the default" value.
				ViewState["C1WebCalendarInfo_FirstDate"] = value;
				this.winStorage.Info.FirstDate = value.HasValue ? value.Value : DateTime.MinValue;
			} 
		}

		/// <summary>
		/// The default time interval for displaying time slots.
		/// </summary>
		[
		C1.Util.Localization.C1Description("C1WebCalendarInfo.TimeInterval", "The default time interval for displaying time slots."), 
		C1.Util.Localization.C1Category("Info"),
		NotifyParentProperty(true),
		Bindable(false)
		]
		public TimeScaleEnum TimeInterval
		{
			get 
			{
				// The key's name differs from the property's name, and renaming it would lose
				// values already saved in existing view state.
				object obj = ViewState["C1WebCalendarInfo_TimeIntervalFraction"];
                if (obj != null)
                {					
					return (TimeScaleEnum)obj;
				}
				// This matches the value returned when nothing has been set yet. It is not pushed
				// into the storage until the setter runs.
				return TimeScaleEnum.ThirtyMinutes;
			}
			set 
			{
				ViewState["C1WebCalendarInfo_TimeIntervalFraction"] = value;
				this.winStorage.Info.TimeInterval = value;
			}
		}
				
		/// <summary>
		/// Start of the working day.
		/// </summary>
		[
		C1.Util.Localization.C1Description("C1WebCalendarInfo.StartDayTime", "Start of the working day."), 
		C1.Util.Localization.C1Category("Info"), 
		DefaultValue(typeof(TimeSpan), "08:00:00"),
		NotifyParentProperty(true),
		Bindable(false),
		TypeConverter(typeof(TimeSpanConverter))
		]
		public TimeSpan StartDayTime
		{
			get 
			{
				object obj = ViewState["C1WebCalendarInfo_StartDayTime"];
                if (obj != null)
                {
					return (TimeSpan)obj;
				}				
				// The getter's default of 8 hours equals the DefaultValue attribute's "08:00:00",
				// so a designer treats an unset property as being at its default.
				return TimeSpan.FromHours(8.0);
			}
			set 
			{
				ViewState["C1WebCalendarInfo_StartDayTime"] = value;
				this.winStorage.Info.StartDayTime = value;
			}
		}
		
		/// <summary>
		/// End of the working day.
		/// </summary>
		[
		C1.Util.Localization.C1Description("C1WebCalendarInfo.EndDayTime", "End of the working day."), 
		C1.Util.Localization.C1Category("Info"), 
		DefaultValue(typeof(TimeSpan), "19:00:00"),
		NotifyParentProperty(true),
		Bindable(false),
		TypeConverter(typeof(TimeSpanConverter))
		]
		public TimeSpan EndDayTime
		{
			get 
			{
				// The key reads "EndDateTime", not "EndDayTime", and it must stay as written to
				// read back state that was already saved.
				object obj = ViewState["C1WebCalendarInfo_EndDateTime"];
				TimeSpan endDayTime = obj == null ? TimeSpan.FromHours(19.0) : (TimeSpan) obj;
				// If the end comes before the start, the whole hours of the start are returned
				// instead, and minutes are dropped. For example, a start of 10:45 with a stored
				// end of 09:00 returns 10:00.
				if (endDayTime < this.StartDayTime )
				{
					return TimeSpan.FromHours(this.StartDayTime.Hours);
				}
				return endDayTime;
			}
			set 
			{
				ViewState["C1WebCalendarInfo_EndDateTime"] = value;
				// The raw value goes into storage, so the storage can hold an end earlier than the
				// start even though the getter adjusts it.
				this.winStorage.Info.EndDayTime = value;
			}
		}

		/// <summary>
		/// This property is obsolete.
		/// Start of the working day.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)		
		]
		[Obsolete("This property is obsolete. Use StartDayTime instead of StartDateTime.")]
		public TimeSpan StartDateTime 
		{
			get 
			{
				// This forwards to StartDayTime, so both names share one ViewState key and one
				// storage field.
				return this.StartDayTime;
			}
			set
			{
				this.StartDayTime = value;
			}
		}
		
		/// <summary>
		/// This property is obsolete.
		/// End of the working day.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		[Obsolete("This property is obsolete. Use EndDayTime instead of EndDateTime.")]
		public TimeSpan EndDateTime 
		{ 
			get 
			{
				// This forwards to EndDayTime, so reads get the same clamping to the start time.
				return this.EndDayTime;
			}
			set
			{
				this.EndDayTime = value;
			}
		}

		/// <summary>
		/// First working day.
		/// </summary>
		[ 
		C1.Util.Localization.C1Description("C1WebCalendarInfo.WeekStart", "First working day."), 
		C1.Util.Localization.C1Category("Info"),
		NotifyParentProperty(true),
		Bindable(false),
		DefaultValue(typeof(DayOfWeek),"Monday")
		]		
		public DayOfWeek WeekStart
		{
			get 
			{
				object obj = ViewState["C1WebCalendarInfo_WeekStart"];
                if (obj != null)
                {
					return (DayOfWeek)obj;
				}				
				return DayOfWeek.Monday;
			}
			set 
			{
				ViewState["C1WebCalendarInfo_WeekStart"] = value;
				this.winStorage.Info.WeekStart = value;
			}
		}

		/// <summary>
		/// Format string to display dates in appointments and built-in dialogs. 
		/// </summary>
		[ 
		C1.Util.Localization.C1Description("C1WebCalendarInfo.DateFormatString", "Format string to display dates in appointments and built-in dialogs."), 
		C1.Util.Localization.C1Category("Info"),
		Editor("C1.Web.UI.Design.DateFormatUITypeEditor", typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true),
		DefaultValue("d")
		]
		public string DateFormatString
		{
			get 
			{
				// Unlike the other keys, this one has no "C1WebCalendarInfo_" prefix in the shared
				// state bag.
				object obj = ViewState["DateFormatString"];
                if (obj != null)
                {
					return (string)obj;
				}

                return "d";
			}
			set 
			{
				ViewState["DateFormatString"] = value;
				this.winStorage.Info.DateFormatString = value;
			}
		}

		/// <summary>
		/// Format string to display times in appointments and built-in dialogs.
		/// </summary>
		[ 
		C1.Util.Localization.C1Description("C1WebCalendarInfo.TimeFormatString", "Format string to display times in appointments and built-in dialogs."), 
		C1.Util.Localization.C1Category("Info"),
		Editor("C1.Web.UI.Design.DateFormatUITypeEditor", typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true),
		DefaultValue("t")
		]
		public string TimeFormatString
		{
			get 
			{
				object obj = ViewState["TimeFormatString"];
                if (obj != null)
                {
					return (string)obj;
				}

                return "t";
			}
			set 
			{
				ViewState["TimeFormatString"] = value;
				this.winStorage.Info.TimeFormatString= value;
			}
		}

		/// <summary>
		/// Builds a JSON object by string concatenation from the getters' effective values, so
		/// defaults and the end-time clamping apply. The keys keep the StartDateTime and
		/// EndDateTime names. Enum values are emitted as their names, for example
		/// "WeekStart":"Monday".
		/// </summary>
		internal string toJSONstring() {
			string tos = "";
			tos += "{";
			tos += "\"StartDateTime\":\"" + MisaViaDataToWebHelper.GetDurationForWeb(this.StartDayTime) + "\"";
			tos += ",\"EndDateTime\":\"" + MisaViaDataToWebHelper.GetDurationForWeb(this.EndDayTime) + "\"";
			tos += ",\"WeekStart\":\"" + this.WeekStart.ToString() + "\"";
			// The .NET format string, for example the default "d", is passed through the parent's
			// converter before it is emitted.
			tos += ",\"DateFormatString\":\"" + parentSchedule.parseDateFormatIntoDatePattern(this.DateFormatString) + "\"";
			tos += ",\"TimeFormatString\":\"" + parentSchedule.parseDateFormatIntoDatePattern(this.TimeFormatString) + "\"";
			tos += ",\"WeekDays\":" + this.getWeekDaysJsonArrStr();
			tos += ",\"TimeInterval\":\"" + this.TimeInterval.ToString() + "\"";
			tos += "}";

			return tos;
		}
		
		/// <summary>
		/// Returns the fixed array ["Sunday","Monday",...,"Saturday"] in DayOfWeek order, whatever
		/// WeekStart is set to.
		/// </summary>
		string getWeekDaysJsonArrStr() {
			string tos = "[";
			tos += "\"" + DayOfWeek.Sunday.ToString() + "\"";
			tos += ",\"" + DayOfWeek.Monday.ToString() + "\"";
			tos += ",\"" + DayOfWeek.Tuesday.ToString() + "\"";
			tos += ",\"" + DayOfWeek.Wednesday.ToString() + "\"";
			tos += ",\"" + DayOfWeek.Thursday.ToString() + "\"";
			tos += ",\"" + DayOfWeek.Friday.ToString() + "\"";
			tos += ",\"" + DayOfWeek.Saturday.ToString() + "\"";
			tos += "]";

			return tos;
		}
	}
}
