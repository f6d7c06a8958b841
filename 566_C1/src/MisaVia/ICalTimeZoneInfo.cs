using System;
using System.IO;
using System.Collections.Generic;

namespace C1.MisaVia
{
	/// <summary>
	/// Class encapsulates information about single TimeZone as well as provides methods allowing determining
	/// offset between date for any moment (in form of DateTime) and for any date it is possible to determine
	/// UTC date (since time zone offset can vary depending on date because of daylight saving time)
	/// </summary>
	internal class ICalTimeZoneInfo
	{
		#region private data members

		/// <summary>
		/// Zone start dates kept sorted and unique; GetValidZone walks them in order and
		/// GenerateZones indexes them by position, so every key added to _historicalZones must also
		/// be added here.
		/// </summary>
		private DateTimeList _histZoneKeys;
		/// <summary>
		/// Keyed by the start date of each zone; a later zone with the same start overwrites the
		/// earlier one while the sorted key list keeps a single entry.
		/// </summary>
		private Dictionary<DateTime, HistoricalZone> _historicalZones;
		private string _tzid;
		private DateTime _lastModified = DateTime.MinValue;
		private MisaViaStorage _storage;

		#endregion

		#region ctor
		/// <summary>
		/// Creates new instance of the TimeZone info
		/// </summary>
		/// <param name="storage">MisaVia storage</param>
		internal ICalTimeZoneInfo(MisaViaStorage storage)
		{
			_storage = storage;
			_histZoneKeys = new DateTimeList();
			_historicalZones = new Dictionary<DateTime, HistoricalZone>();
		}
		#endregion ctor
		#region loading info
		/// <summary>
		/// Loads  time zone from file.
		/// </summary>
		/// <param name="sr">stream reader from which data shoul be load</param>
		/// <param name="storage">MisaVia storage</param>
		/// <returns><c>true</c> if the time zone was read.</returns>
		static internal bool ReadTimeZone(StreamReader sr, MisaViaStorage storage)
		{

			// The new zone becomes visible to other code only when END:VTIMEZONE is reached; any
			// earlier failure discards it.
			ICalTimeZoneInfo info = new ICalTimeZoneInfo(storage);
			string line;
			for (line = sr.ReadLine(); line != null; line = sr.ReadLine())
			{
				if (line.Length == 0)
					continue;

				// Lines are split on every colon, so only tempStr[1] is used; a value that itself
				// holds a colon is cut at its first colon.
				string[] tempStr = line.Split(new char[] { ':' });
				// A non-empty line without a colon makes the whole time zone unreadable.
				if (tempStr.Length < 2)
					return false;
				switch (tempStr[0].ToUpper())
				{
					case "TZID":
						info._tzid = tempStr[1];
						break;
					case "LAST-MODIFIED":
						// ParseTime is given an empty tzid, so a time without a trailing Z stays
						// as written and one with Z is converted to local time.
						DateTime time;
						//if LAST-MODIFIED value has incorrect format then 
						//this NON-STANDART DateTimeOffset will be set to DateTime.MinValue
						if (!ICalUtils.ParseTime(tempStr[1], "", out time))
							continue;
						info.LastModified = time;
						break;
					case "BEGIN":
						HistoricalZone zone = null;
						if (tempStr[1].ToUpper() == "STANDARD")
							zone = HistoricalZone.Read(sr, false);
						else if (tempStr[1].ToUpper() == "DAYLIGHT")
							zone = HistoricalZone.Read(sr, true);

						if (zone != null)
						{
							info._histZoneKeys.Add(zone._start);
							info._historicalZones[zone._start] = zone;
						}
						else
							return false;
						break;
					case "END":
						// END lines for nested STANDARD or DAYLIGHT blocks are consumed by
						// HistoricalZone.Read, so only the closing VTIMEZONE ends this loop.
						if (!tempStr[1].ToUpper().Contains("VTIMEZONE"))
							continue;
						// The zone table is static and shared by every storage; a zone with the
						// same TZID is replaced only when the new one has a strictly later
						// LAST-MODIFIED, so an equal date keeps the old zone and still returns
						// true.
						if (_zones.ContainsKey(info._tzid))//if zone with current tzid already exist - overwrite or ignore
						{
							if (_zones[info._tzid].LastModified < info.LastModified)//replace it by newly imported
								_zones.Remove(info._tzid);
							else
								return true;//ignore newly imported zone 
						}
						_zones.Add(info._tzid, info); //add new zone
						return true;
					default:
						break;
				}
			}
			// Reaching the end of the stream without END:VTIMEZONE counts as failure.
			return false;

		}
		#endregion loading info

		/// <summary>
		/// Gets the unique zone id.
		/// </summary>
		internal string TZID
		{
			get
			{
				return _tzid;
			}
		}
		/// <summary>
		/// Date/time of last modification
		/// </summary>
		internal DateTime LastModified
		{
			get
			{
				return _lastModified;
			}
			set
			{
				_lastModified = value;
			}
		}
		/// <summary>
		/// Gets valid historical zone for the specified moment of time
		/// </summary>
		/// <param name="date">date</param>
		/// <returns>HistoricalZone</returns>
		internal HistoricalZone GetValidZone(System.DateTime date)
		{
			// MinValue marks "no zone found yet"; a zone that really starts at DateTime.MinValue
			// would be treated the same way.
			DateTime validTime = DateTime.MinValue;
			for (int i = 0; i < _histZoneKeys.Count; i++)
			{
				// Keys are ascending, so the last key not after date is the zone in force; the
				// first later key ends the search.
				if (date >= _histZoneKeys[i])
					validTime = _histZoneKeys[i];
				else if (validTime == DateTime.MinValue)
					break;
				else
					return _historicalZones[validTime];
			}
			// Reached when date is before the first known zone or after the last one; recurring
			// rules and RDATEs are expanded to cover date before searching again.
			GenerateZones(date, _storage.Info);
			// This second pass walks the sorted _histZoneKeys, so the starts are visited in date
			// order.
			foreach (DateTime key in _histZoneKeys.Items)
			{
				if (date >= key)
					validTime = key;
				else
					return _historicalZones[validTime];
			}

			// Null means date is earlier than every zone; GetUTCTime dereferences the result
			// without a check.
			return validTime == DateTime.MinValue ? null : _historicalZones[validTime];
		}

		/// <summary>
		/// Returns UTC time that coresponds to local time in specified time        zone
		/// </summary>
		/// <param name="time">Time in specified time zone</param>
		/// <returns>the UTC time that equvalent to given local time</returns>
		internal DateTime GetUTCTime(DateTime time) 
		{
			HistoricalZone zone = GetValidZone(time);
			// Zone time minus OFFSETTO gives UTC, e.g. 10:00 in a +0200 zone becomes 08:00 UTC.
			DateTime result = time.Subtract(zone._offsetto);
			result = DateTime.SpecifyKind(result, DateTimeKind.Utc);
			return result;
		}

		/// <summary>
		/// Returns local time that coresponds to the time in specified time zone
		/// </summary>
		/// <param name="time">Time in specified time zone</param>
		/// <returns>the local time that equvalent to given zone time</returns>
		internal DateTime GetLocalTime(DateTime time)
		{
			return GetUTCTime(time).ToLocalTime();
		}
		/// <summary>
		/// Generates new historical zones starting from the last zone until it's greater than specified date. 
		/// </summary>
		/// <param name="date">Last equvalent date</param>
		/// <param name="info">Calendar info</param>
		private void GenerateZones(DateTime date, CalendarInfo info)
		{
			// The keys are copied first because RDATE expansion inserts new ones into the sorted
			// list; the new ones are copies without rules or RDATEs and need no expansion.
			List<DateTime> keys = new List<DateTime>(_histZoneKeys.Items);
			for (int j = 0; j < keys.Count; j++)//generate all zones from RDates
			{
				DateTime start = keys[j];
				while (_historicalZones[start]._rdates.Count > 0)
				{
					DateTime _rdate = _historicalZones[start]._rdates[0];
					if (!_historicalZones.ContainsKey(_rdate))
					{
						_histZoneKeys.Add(_rdate);
						_historicalZones.Add(_rdate, new HistoricalZone(_historicalZones[start], _rdate));
					}
					// Each RDATE is removed once it is expanded, so this loop runs only once per
					// zone however often GenerateZones is called.
					_historicalZones[start]._rdates.RemoveAt(0);
				}
			}
			List<HistoricalZone> timezones = new List<HistoricalZone>(_historicalZones.Values);
			foreach (HistoricalZone zone in timezones)//generate all zones from rules
			{
				// Zones created by the copy constructor have null _rules; break stops at the first
				// such zone, so any zone enumerated after it is not expanded.
				if (zone._rules == null)
					break;

				foreach (ICalPattern pattern in zone._rules)
				{
					// Expands each rule year by year up to two years past date, so a request near
					// the end of the generated range still finds a following transition.
					for (DateTime start = pattern.PatternStartDate; start < date.AddYears(2); start = start.AddYears(1)) //calculate every year
					{
						if (!pattern.NoEndDate && start > pattern.PatternEndDate)
							break;

						if (pattern.RecurrenceType == RecurrenceTypeEnum.Yearly)
						{
							// Throws when DayOfMonth does not exist in that month and year, such
							// as 29 February in a non-leap year.
							DateTime _pot = new DateTime(start.Year, pattern.MonthOfYear, pattern.DayOfMonth);
							if (!(!pattern.NoEndDate && _pot > pattern.PatternEndDate) && _pot >= pattern.PatternStartDate && !_historicalZones.ContainsKey(_pot))
							{
								_histZoneKeys.Add(_pot);
								_historicalZones.Add(_pot, new HistoricalZone(zone, _pot));
							}
						}
						else if (pattern.RecurrenceType == RecurrenceTypeEnum.YearlyNth)
						{
							DateTime _pot;
							DateTime _end;

							// Scans the month day by day and keeps only the first day the pattern
							// accepts, giving one transition per rule per year.
							for (_pot = new DateTime(start.Year, pattern.MonthOfYear, 1), _end = _pot.AddMonths(1); _pot < _end; _pot = _pot.AddDays(1))
							{
								if (_pot >= start && pattern.IsValid(_pot, _storage.Info))
								{
									if (!_historicalZones.ContainsKey(_pot))
									{
										_histZoneKeys.Add(_pot);
										_historicalZones.Add(_pot, new HistoricalZone(zone, _pot));
									}
									break;
								}
							}
						}
					}
				}

			}
		}
		/// <summary>
		/// Static list of zones (common for all MisaViaStorages)
		/// </summary>
		internal static Dictionary<string, ICalTimeZoneInfo> _zones = new Dictionary<string, ICalTimeZoneInfo>();

		/// <summary>
		/// Ordered list of dates
		/// </summary>
		class DateTimeList
		{
			private List<DateTime> _items;

			/// <summary>
			/// Occurs when list is changed.
			/// </summary>
			internal event EventHandler ListChanged;

			private void OnListChanged()
			{
				if (this.ListChanged != null)
					this.ListChanged(this, null);
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="DateTimeList"/> class.
			/// </summary>
			public DateTimeList()
			{
				_items = new List<DateTime>();
			}
			/// <summary>
			/// Adds an item to list.
			/// </summary>
			/// <param name="item">The object to add.</param>
			public void Add(DateTime item)
			{
				int i = _items.BinarySearch(item);
				if (i < 0)
				{
					i = ~i;
					_items.Insert(i, item);
					OnListChanged();
				}
			}
			/// <summary>
			/// Clears listed elements.
			/// </summary>
			public void Clear()
			{
				_items.Clear();
				OnListChanged();
			}
			/// <summary>
			/// Removes the first occurrence of a specific object from the list.
			/// </summary>
			/// <param name="item">The object to remove.</param>
			public void Remove(DateTime item)
			{
				_items.Remove(item);
				OnListChanged();
			}
			/// <summary>
			/// Removes the element at the specified index of the list.
			/// </summary>
			/// <param name="index">The zero-based index of the element to remove.</param>
			public void RemoveAt(int index)
			{
				_items.RemoveAt(index);
				OnListChanged();
			}

			/// <summary>
			/// Gets the number of elements actually contained in the list.
			/// </summary>
			public int Count
			{
				get { return _items.Count; }
			}
			/// <summary>
			/// Gets collection of items.
			/// </summary>
			public List<DateTime> Items
			{
				get { return _items; }
			}
			/// <summary>
			/// Determines whether the list contains an item.
			/// </summary>
			/// <param name="item">The object to locate in the list.</param>
			/// <returns><c>true</c> if item is found.</returns>
			public bool Contains(DateTime item)
			{
				return _items.BinarySearch(item) >= 0;
			}
			/// <summary>
			/// Gets the element at the specified index.
			/// </summary>
			/// <param name="index">The zero-based index of the element.</param>
			public DateTime this[int index]
			{
				get
				{
					return _items[index];
				}
			}
		}
	}
}
