/*
 * Parses a VTIMEZONE block from an iCalendar stream and converts times through the resulting zone.
 * ReadTimeZone reads the zone's properties and hands each STANDARD or DAYLIGHT sub-block to
 * HistoricalZone.Read. The finished zone goes into the shared static _zones registry by TZID. Each
 * HistoricalZone is stored twice: in a dictionary keyed by its start date and in a sorted
 * DateTimeList of those starts. GetValidZone scans the sorted starts for the latest one not after
 * the requested date. When no later start bounds that date, GenerateZones first expands RDATE and
 * RRULE data into extra dated entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace C1.MisaVia
{
    public class StorageComponent
    {
        public StorageComponent()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Probes the designer through a new Border, so the answer does not depend on this object
        /// being in any visual tree.
        /// </summary>
        internal bool DesignMode
        {
            get
            {
                return DesignerProperties.GetIsInDesignMode(new Border());
            }
        }

        private void InitializeComponent()
        {
        }
    }


    internal class ICalTimeZoneInfo
    {
        /// <summary>
        /// Registry shared by all readers and storages, holding one zone per TZID; ReadTimeZone
        /// replaces an entry only with a zone whose LastModified is strictly later.
        /// </summary>
        internal static Dictionary<string, ICalTimeZoneInfo> _zones = 
            new Dictionary<string, ICalTimeZoneInfo>();

        /// <summary>
        /// Keys must stay identical to the dates in _histZoneKeys; every insertion below updates
        /// both together.
        /// </summary>
        Dictionary<DateTime, HistoricalZone> _historicalZones;
        DateTimeList _histZoneKeys;
        string _tzid;
        DateTime _lastModified = DateTime.MinValue;
        MisaViaStorage _storage;

        /// <summary>
        /// Sorted list of unique dates; Add and Contains use binary search, so the list must stay
        /// in ascending order.
        /// </summary>
        class DateTimeList
        {
            List<DateTime> _items;

            public DateTimeList()
            {
                _items = new List<DateTime>();
            }

            internal event EventHandler ListChanged;
            private void OnListChanged()
            {
                if (ListChanged != null)
                    ListChanged(this, null);
            }

            public void Add(DateTime item)
            {
                // A negative result is the bitwise complement of the insertion point. For example,
                // adding March 1 to [Jan 1, Jun 1] returns ~1, so it is inserted at index 1 and
                // order is kept; an existing date is skipped without raising ListChanged.
                int index = _items.BinarySearch(item);
                if (index < 0)
                {
                    index = ~index;
                    _items.Insert(index, item);
                    OnListChanged();
                }
            }

            public void Clear()
            {
                _items.Clear();
                OnListChanged();
            }

            /// <summary>
            /// Raises ListChanged even when the item was not present.
            /// </summary>
            public void Remove(DateTime item)
            {
                _items.Remove(item);
                OnListChanged();
            }

            public void RemoveAt(int index)
            {
                _items.RemoveAt(index);
                OnListChanged();
            }

            public int Count
            {
                get
                {
                    return _items.Count;
                }
            }

            /// <summary>
            /// Returns the live backing list; anything added through it bypasses the sorted insert
            /// that Add and Contains rely on.
            /// </summary>
            public List<DateTime> Items
            {
                get
                {
                    return _items;
                }
            }

            public bool Contains(DateTime item)
            {
                return _items.BinarySearch(item) >= 0;
            }

            public DateTime this[int index]
            {
                get
                {
                    return _items[index];
                }
            }
        }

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

        internal string TZID
        {
            get
            {
                return _tzid;
            }
        }

        internal ICalTimeZoneInfo(MisaViaStorage storage)
        {
            _storage = storage;
            _histZoneKeys = new DateTimeList();
            _historicalZones = new Dictionary<DateTime, HistoricalZone>();
        }

        /// <summary>
        /// Expects the reader to be positioned just after the opening VTIMEZONE line and reads up
        /// to its END. It returns false on a malformed line, a failed sub-block or end of stream,
        /// and the partly built zone is then discarded.
        /// </summary>
        internal static bool ReadTimeZone(StreamReader sr, MisaViaStorage storage)
        {
            ICalTimeZoneInfo zone = new ICalTimeZoneInfo(storage);
            for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
            {
                if (line.Length == 0)
                    continue;
                // Only the text before the second colon is kept in parts[1]. Names carrying
                // parameters, such as "X;Y=Z", match no case and are ignored.
                string[] parts = line.Split(new char[] { ':' });
                if (parts.Length < 2)
                    return false;
                switch (parts[0].ToUpper())
                {
                    case "TZID":
                        zone._tzid = parts[1];
                        break;
                    case "LAST-MODIFIED":
                        DateTime lastmod;
                        if (!ICalUtils.ParseTime(parts[1], "", out lastmod))
                            break;
                        zone.LastModified = lastmod;
                        break;
                    // Any sub-block other than STANDARD or DAYLIGHT makes historical null and
                    // fails the whole read. Two sub-blocks with the same start leave the later one
                    // in the dictionary.
                    case "BEGIN":
                        HistoricalZone historical = null;
                        if (parts[1].ToUpper() == "STANDARD")
                            historical = HistoricalZone.Read(sr, false);
                        if (parts[1].ToUpper() == "DAYLIGHT")
                            historical = HistoricalZone.Read(sr, true);

                        if (historical != null)
                        {
                            zone._histZoneKeys.Add(historical._start);
                            zone._historicalZones[historical._start] = historical;
                        }
                        else
                            return false;
                        break;
                    case "END":
                        // END lines of other blocks fall through and reading goes on.
                        if (!parts[1].ToUpper().Contains("VTIMEZONE")) break;

                        // Zones without LAST-MODIFIED keep DateTime.MinValue, so a second copy of
                        // such a zone never replaces the first, yet the call still reports
                        // success.
                        if (_zones.ContainsKey(zone._tzid))
                        {
                            if(_zones[zone._tzid].LastModified < zone.LastModified)
                                _zones.Remove(zone._tzid);
                            else return true;
                        }

                        _zones.Add(zone._tzid, zone);
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the sub-zone whose start is the latest one on or before date.
        /// </summary>
        internal HistoricalZone GetValidZone(DateTime date)
        {
            DateTime key = DateTime.MinValue;

            // The fast path returns only when a later start exists past date, so date lies between
            // two known starts. A date after every known start, or before the first, goes on to
            // generation.
            for(int i = 0; i < _histZoneKeys.Count; i++)
            {
                if(date >= _histZoneKeys[i])
                {
                    key = _histZoneKeys[i];
                }
                else
                {
                    if (key == DateTime.MinValue) break;
                    else return _historicalZones[key];
                }
            }

            // Generation can add new starts, so the scan below runs again over the enlarged list.
            GenerateZones(date, _storage.Info);

            // This walks the sorted _histZoneKeys, so the starts are visited in date order.
            foreach (DateTime zoneKey in _histZoneKeys.Items)
            {
                if (date >= zoneKey)
                {
                    key = zoneKey;
                }
                else
                {
                    return _historicalZones[key];
                }
            }
            if (key == DateTime.MinValue) return null;
            else return _historicalZones[key];
        }

        internal DateTime GetUTCTime(DateTime time)
        {
            HistoricalZone zone = GetValidZone(time);

            // Subtracting the target offset turns wall time into UTC. For example, 10:00 under
            // TZOFFSETTO +0200 gives 08:00, which is then marked as Utc.
            DateTime vCaltime = time.Subtract(zone._offsetto);

            vCaltime = DateTime.SpecifyKind(vCaltime, DateTimeKind.Utc);

            return vCaltime;
        }

        internal DateTime GetLocalTime(DateTime time)
        {
            // The UTC value is shifted into the machine's local time zone, not into this iCalendar
            // zone.
            return GetUTCTime(time).ToLocalTime();
        }

        void GenerateZones(DateTime date, CalendarInfo info)
        {
            // The keys are copied first because the loop adds new keys to _histZoneKeys.
            List<DateTime> keys = new List<DateTime>(_histZoneKeys.Items);
            int count = keys.Count;
            for (int i = 0; i < count; i++)
            {
                DateTime key = keys[i];
                // Zones created by the copy constructor have null _rdates, so only zones read from
                // the stream expand their RDATE lists.
                while (_historicalZones[key]._rdates != null && _historicalZones[key]._rdates.Count > 0)
                {
                    DateTime datekey = _historicalZones[key]._rdates[0];

                    if (!_historicalZones.ContainsKey(datekey))
                    {
                        _histZoneKeys.Add(datekey);
                        _historicalZones.Add(datekey, new HistoricalZone(_historicalZones[key], datekey));
                    }

                    // Each consumed RDATE is removed, so later calls do not expand it again.
                    _historicalZones[key]._rdates.RemoveAt(0);
                }
            }
            List<HistoricalZone> distict = new List<HistoricalZone>(_historicalZones.Values);
            foreach(HistoricalZone hz in distict)
            {
                if (hz._rules == null) break;

                foreach (ICalPattern rule in hz._rules)
                {
                    // Rules are expanded one year at a time from their start until two years past
                    // date. A rule starting 1996-10-27, queried for 2024-05-01, runs for the years
                    // 1996 through 2025.
                    for (DateTime day = rule.PatternStartDate; day < date.AddYears(2); day = day.AddYears(1))
                    {
                        if (!rule.NoEndDate && day > rule.PatternEndDate)
                            break;

                        if (rule.RecurrenceType == RecurrenceTypeEnum.Yearly)
                        {
                            // A Yearly rule yields a single fixed day per year, taken from
                            // MonthOfYear and DayOfMonth, which Read defaults from DTSTART.
                            DateTime pDate = new DateTime(day.Year, rule.MonthOfYear, rule.DayOfMonth);
                            if ((rule.NoEndDate || pDate <= rule.PatternEndDate) && 
                                (pDate >= rule.PatternStartDate) && 
                                (!_historicalZones.ContainsKey(pDate)))
                            {
                                _histZoneKeys.Add(pDate);
                                _historicalZones.Add(pDate, new HistoricalZone(hz, pDate));
                            }
                        }
                        else if(rule.RecurrenceType == RecurrenceTypeEnum.YearlyNth)
                        {
                            DateTime pDate = new DateTime(day.Year, rule.MonthOfYear, 1);
                            DateTime pEnd = pDate.AddMonths(1);
                            // Scans every day of the target month from the iteration date onward
                            // and takes the first one that IsValid accepts against the storage's
                            // calendar info.
                            for (; pDate < pEnd; pDate = pDate.AddDays(1))
                            {
                                if (pDate >= day)
                                {
                                    if (rule.IsValid(pDate, _storage.Info))
                                    {
                                        if (!_historicalZones.ContainsKey(pDate))
                                        {
                                            _histZoneKeys.Add(pDate);
                                            _historicalZones.Add(pDate, new HistoricalZone(hz, pDate));
                                        }
                                        // Only one transition per rule per year is added, even if
                                        // more days of the month would qualify.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    class HistoricalZone
    {
        private HistoricalZone()
        {
            _rules = new List<ICalPattern>();
            _rdates = new List<DateTime>();
        }

        /// <summary>
        /// Copies only the offsets; _rules and _rdates stay null, so derived zones never generate
        /// further zones.
        /// </summary>
        internal HistoricalZone(HistoricalZone zone, DateTime start)
        {
            _start = start;
            _offsetfrom = zone._offsetfrom;
            _offsetto = zone._offsetto;
        }

        internal DateTime _start;
        internal TimeSpan _offsetto;
        internal TimeSpan _offsetfrom;
        internal List<DateTime> _rdates;
        internal List<ICalPattern> _rules;

        /// <summary>
        /// Reads lines up to the first END of any kind and returns null on a malformed line or
        /// value, or if the stream ends first. Rule defaults are applied only at END, so DTSTART
        /// may appear after RRULE.
        /// </summary>
        internal static HistoricalZone Read(StreamReader sr, bool daylight)
        {
            HistoricalZone zone = new HistoricalZone();
            string line = sr.ReadLine();
            List<ICalPattern> _rules = new List<ICalPattern>();
            List<DateTime> _rdates = new List<DateTime>();
            for (; line != null; line = sr.ReadLine())
            {
                if (line.Length == 0) continue;

                string[] parts = line.Split(new char[] { ':' });
                if (parts.Length < 2)
                    return null;
                switch (parts[0].ToUpper())
                {
                    case "DTSTART": DateTime start; if (!ICalUtils.ParseTime(parts[1], "", out start)) return null; zone._start = start; break;
                    case "TZOFFSETFROM": TimeSpan fromVal; if (!ParseTZOffset(parts[1], out fromVal)) return null; zone._offsetfrom = fromVal; break;
                    case "TZOFFSETTO": TimeSpan toVal; if (!ParseTZOffset(parts[1], out toVal)) return null; zone._offsetto = toVal; break;
                    case "RRULE": if (!PatternInfo.ReadPattern(parts[1], _rules)) return null; break;
                    case "RDATE": if (!ICalUtils.ParseTimeList(parts[1], _rdates, "")) return null; break;
                    case "END":
                        // Fields the RRULE left unset (zero or MinValue) are filled from DTSTART:
                        // the day of month, the weekday mask, the month and the pattern start
                        // date.
                        if (_rules.Count > 0)
                        {
                            // Rules other than Yearly and YearlyNth are dropped. After RemoveAt
                            // the next rule moves to index i and is checked next.
                            for (int i = 0; i < _rules.Count; i++)
                            {
                                ICalPattern rule = _rules[i];
                                if (rule.RecurrenceType != RecurrenceTypeEnum.Yearly && rule.RecurrenceType != RecurrenceTypeEnum.YearlyNth)
                                {
                                    _rules.RemoveAt(i);
                                    i--;
                                    continue;
                                }
                                if (rule.RecurrenceType == RecurrenceTypeEnum.Yearly && rule.DayOfMonth == 0)
                                {
                                    rule.DayOfMonth = zone._start.Day;
                                }
                                if (rule.RecurrenceType == RecurrenceTypeEnum.YearlyNth && rule.DayOfWeekMask == 0)
                                {
                                    rule.DayOfWeekMask = PatternInfo.GetDayOfWeekMask(zone._start.DayOfWeek);
                                }
                                if(rule.MonthOfYear == 0)
                                {
                                    rule.MonthOfYear = zone._start.Month;
                                }
                                if (rule.PatternStartDate == DateTime.MinValue)
                                {
                                    rule.PatternStartDate = zone._start.Date;
                                }
                            }
                            zone._rules = _rules;
                        }
                        // RDATEs are sorted so that GenerateZones consumes them from index 0 in
                        // date order.
                        if (_rdates.Count > 0)
                        {
                            _rdates.Sort();
                            zone._rdates = _rdates;
                        }
                        return zone;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a sign followed by HHMM; for example, "-0500" gives -05:00 and "+0130" gives
        /// 01:30. Input without a sign counts as positive.
        /// </summary>
        private static bool ParseTZOffset(string str, out TimeSpan value)
        {
            value = TimeSpan.FromMinutes(0);
            int hour = 0, min = 0;

            str = str.Trim();

            bool negative = str.StartsWith("-");

            if(str.StartsWith("-") || str.StartsWith("+"))
            {
                str = str.Substring(1);
            }
            // this should be format of HHMM
            if (str.Length < 4) return false;
            // Only the first four digits are read, so seconds in "+013045" are ignored.
            if (!int.TryParse(str.Substring(0, 2), out hour)) return false;
            if (!int.TryParse(str.Substring(2, 2), out min)) return false;
            value = TimeSpan.FromMinutes(hour * 60 + min);
            if (negative) value = value.Negate();
            return true;
        }
}
    
}
