/*
 * Converts between iCalendar text and the scheduler's recurrence and time zone objects.
 * RecurrenceRule.Parse splits an RRULE value into key/value parts and collects them on a private
 * RecurrenceRule. Check rejects combinations that cannot be represented, and Make appends one or
 * more RecurrenceRule2 objects to the caller's list. WriteRecurrence goes the other way, turning a
 * RecurrencePattern into RRULE, EXDATE and RDATE lines. Period reads start/end or start/duration
 * spans, and ICalEventData gathers per-event values. ICalTimeZone reads VTIMEZONE blocks into a
 * static cache keyed by TZID, finds the rule in force at a given time (generating yearly
 * transitions on demand), and writes the machine's current zone as a VTIMEZONE block.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Diagnostics;
using System.IO;

namespace C1.MisaVia
{
    #region RecurrenceInfoIterator
    /// <summary>
    /// Intermediate form of one RRULE value: Parse fills the fields, Check rejects unsupported
    /// combinations, and Make turns the result into RecurrenceRule2 objects. Instances are created
    /// only inside Parse.
    /// </summary>
    internal class RecurrenceRule
    {
        /// <summary>
        /// The constructor sets Weekly, so a rule without FREQ is treated as weekly.
        /// </summary>
        private RecurrenceTypeEnum fRecurrenceType;
        /// <summary>
        /// Zero means no COUNT was given; when non-zero, Make uses it in preference to UNTIL.
        /// </summary>
        private int fOccurrences;
        /// <summary>
        /// Start times used by Make; BYHOUR, BYMINUTE and BYSECOND expand only the entries already
        /// present here.
        /// </summary>
        private List<DateTime> fTimes;
        /// <summary>
        /// BYDAY entries in input order; Make consumes them by removing from the front.
        /// </summary>
        private List<WeekDaySpec> fWeekDays;
        /// <summary>
        /// Values from BYMONTHDAY, BYMONTH and BYSETPOS. Make empties the month-day and month lists
        /// as it splits rules.
        /// </summary>
        private List<int> fDaysOfMonth, fMonths, fWeeksOfMonth;
        /// <summary>
        /// INTERVAL, kept at 1 when the value has no INTERVAL part.
        /// </summary>
        private int fInterval = 1;
        /// <summary>
        /// MaxValue means no UNTIL was given, and Make tests against exactly this value.
        /// </summary>
        private DateTime fPatternEndDate = DateTime.MaxValue;
        /// <summary>
        /// WKST, Monday when absent.
        /// </summary>
        private DayOfWeek fWorkDayStartDay = DayOfWeek.Monday;

        private RecurrenceRule()
        {
            fRecurrenceType = RecurrenceTypeEnum.Weekly;

            fTimes = new List<DateTime>();
            fWeekDays = new List<WeekDaySpec>();
            fDaysOfMonth = new List<int>();
            fMonths = new List<int>();
            fWeeksOfMonth = new List<int>();
        }

        #region Parser
        /// <summary>
        /// Parses a value such as "FREQ=MONTHLY;BYDAY=2MO,-1FR;COUNT=5". Returns false at the first
        /// invalid or unsupported part. Rules are added only when Check and Make both succeed. Keys
        /// and most values are case-insensitive, and unrecognised keys are ignored.
        /// </summary>
        internal static bool Parse(string value, List<RecurrenceRule2> rules)
        {
            RecurrenceRule rule = new RecurrenceRule();

            // Scalar keys given twice overwrite the earlier value, while list keys such as BYDAY
            // or BYMONTHDAY append to what was already collected.
            string[] sa0 = value.Split(new char[] { ';' });
            
            foreach (string sValue in sa0)
            {
                string[] sa = sValue.Split(new char[] { '=' });

                // An empty part, for example from a trailing ';', yields key "" and matches no
                // case.
                string s = sa[0].ToUpper();

                switch (s)
                {
                    case "FREQ":
                        // Only the four frequencies below are supported; any other, such as
                        // "HOURLY", rejects the whole rule.
                        s = sa[1].ToUpper();
                        switch (s)
                        {
                            case "WEEKLY":
                                rule.fRecurrenceType = RecurrenceTypeEnum.Weekly;
                                break;

                            case "MONTHLY":
                                rule.fRecurrenceType = RecurrenceTypeEnum.Monthly;
                                break;

                            case "YEARLY":
                                rule.fRecurrenceType = RecurrenceTypeEnum.Yearly;
                                break;

                            case "DAILY":
                                rule.fRecurrenceType = RecurrenceTypeEnum.Daily;
                                break;

                            default:
                                return false;
                        }
                        break;

                    case "UNTIL":
                        // UNTIL is parsed with an empty time zone id.
                        if (!ICalFormatter.Parse(sa[1].ToUpper().Trim(), "", out rule.fPatternEndDate))
                            return false;
                        break;

                    case "COUNT":
                        // A non-numeric COUNT rejects the rule instead of being treated as zero.
                        if (!int.TryParse(sa[1], out rule.fOccurrences))
                            return false;
                        break;

                    case "INTERVAL":
                        if (!int.TryParse(sa[1], out rule.fInterval))
                            return false;
                        break;

                    case "BYSECOND":
                        {
                            // Each comma-separated second must be 0..59, or the whole rule is
                            // rejected.
                            string[] seconds = sa[1].Split(new char[] { ',' });
                            int second;
                            List<int> secondsList = new List<int>();
                            foreach (string secondStr in seconds)
                            {
                                if (Parse(secondStr, 0, 59, false, out second))
                                    secondsList.Add(second);
                                else
                                    return false;
                            }
                            // k captures the count before appending, so entries added in this pass
                            // are not expanded again.
                            if (secondsList.Count > 0)
                            {
                                for (int j = 0, k = rule.fTimes.Count; j < k; j++)
                                {
                                    for (int i = 0; i < secondsList.Count; i++)
                                        rule.fTimes.Add(rule.fTimes[j].AddSeconds(secondsList[i]));
                                    rule.fTimes[j] = rule.fTimes[j].AddSeconds(secondsList[0]);
                                }
                            }
                        }
                        break;

                    case "BYMINUTE":
                        {
                            // Each minute must be 0..59; one bad value rejects the rule.
                            string[] minutes = sa[1].Split(new char[] { ',' });
                            int minute;
                            List<int> minutesList = new List<int>();
                            foreach (string minuteStr in minutes)
                            {
                                if (Parse(minuteStr, 0, 59, false, out minute))
                                    minutesList.Add(minute);
                                else
                                    return false;
                            }
                            if (minutesList.Count > 0)
                            {
                                for (int j = 0, k = rule.fTimes.Count; j < k; j++)
                                {
                                    for (int i = 0; i < minutesList.Count; i++)
                                        rule.fTimes.Add(rule.fTimes[j].AddMinutes(minutesList[i]));
                                    rule.fTimes[j] = rule.fTimes[j].AddMinutes(minutesList[0]);
                                }
                            }
                        }
                        break;

                    case "BYHOUR":
                        {
                            // Each hour must be 0..23; one bad value rejects the rule.
                            string[] hours = sa[1].Split(new char[] { ',' });
                            int hour;
                            List<int> hoursList = new List<int>();
                            foreach (string hourStr in hours)
                            {
                                if (Parse(hourStr, 0, 23, false, out hour))
                                    hoursList.Add(hour);
                                else
                                    return false;
                            }
                            if (hoursList.Count > 0)
                            {
                                for (int j = 0, k = rule.fTimes.Count; j < k; j++)
                                {
                                    for (int i = 0; i < hoursList.Count; i++)
                                        rule.fTimes.Add(rule.fTimes[j].AddHours(hoursList[i]));
                                    rule.fTimes[j] = rule.fTimes[j].AddHours(hoursList[0]);
                                }
                            }
                        }
                        break;

                    case "BYDAY":
                        {
                            // Entries that WeekDaySpec.Parse rejects are dropped silently rather
                            // than failing the rule; "MO,XX" keeps only Monday.
                            string[] days = sa[1].Split(new char[] { ',' });
                            foreach (string dayStr in days)
                            {
                                WeekDaySpec dow = WeekDaySpec.Parse(dayStr);
                                if (dow != null)
                                    rule.fWeekDays.Add(dow);
                            }
                        }
                        break;

                    case "BYMONTHDAY":
                        // Accepts 1..31, and -1 through the allowLast flag.
                        if (!Parse(sa[1], 1, 31, rule.fDaysOfMonth, true))
                            return false;
                        break;

                    // These keys are not supported, so any rule containing them is rejected.
                    case "BYYEARDAY":
                    case "BYWEEKNO":
                        return false;

                    case "BYMONTH":
                        // Months must be 1..12; -1 is not allowed here.
                        if (!Parse(sa[1], 1, 12, rule.fMonths, false))
                            return false;
                        break;

                    case "BYSETPOS":
                        // Accepts 1..5 or -1, and at most one value across the whole rule; "1,2"
                        // parses but fails the count test.
                        if (!(Parse(sa[1], 1, 5, rule.fWeeksOfMonth, true) && rule.fWeeksOfMonth.Count <= 1))
                            return false;
                        break;

                    case "WKST":
                        {
                            DayOfWeek dow;
                            // WKST must be one of the two-letter day codes.
                            if (!Parse(sa[1], out dow))
                                return false;
                            rule.fWorkDayStartDay = dow;
                        }
                        break;
                }
            }

            // Make repeats this check itself before building anything.
            if (Check(rule))
                return Make(rule, rules);

            return false;
        }

        /// <summary>
        /// Returns false for combinations Make cannot represent and true for everything else,
        /// including rules with no BY parts at all.
        /// </summary>
        private static bool Check(RecurrenceRule rule)
        {
            switch (rule.fRecurrenceType)
            {
                case RecurrenceTypeEnum.Weekly:
                    // Weekly rules take only BYDAY, and each BYDAY ordinal must be 1, which is
                    // also the value when there is no prefix. So "MO" and "1MO" pass but "2MO"
                    // fails.
                    if (rule.fDaysOfMonth.Count > 0 || rule.fMonths.Count > 0 || rule.fWeeksOfMonth.Count > 0)
                        return false;
                    foreach (WeekDaySpec dow in rule.fWeekDays)
                    {
                        if (dow.Ordinal != 1)
                            return false;
                    }
                    break;

                case RecurrenceTypeEnum.Daily:
                    // Daily rules allow no date-related BY parts.
                    if (rule.fWeekDays.Count > 0 || rule.fDaysOfMonth.Count > 0 || rule.fMonths.Count > 0 || rule.fWeeksOfMonth.Count > 0)
                        return false;
                    break;

                case RecurrenceTypeEnum.Monthly:
                    // Monthly rules cannot use BYMONTH. With BYSETPOS the position comes from
                    // BYSETPOS, so BYDAY entries must carry no ordinal of their own.
                    if (rule.fMonths.Count > 0)
                        return false;
                    if (rule.fWeeksOfMonth.Count > 0)
                    {
                        foreach (WeekDaySpec dow in rule.fWeekDays)
                        {
                            if (dow.Ordinal != 1)
                                return false;
                        }
                    }
                    break;
                    
                case RecurrenceTypeEnum.Yearly:
                    // Yearly rules may use BYMONTH; with BYSETPOS the same no-ordinal rule applies
                    // to BYDAY.
                    if (rule.fWeeksOfMonth.Count > 0)
                    {
                        foreach (WeekDaySpec dow in rule.fWeekDays)
                        {
                            if (dow.Ordinal != 1)
                                return false;
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Builds a local list starting from one rule, app, and applies the shared settings to it.
        /// It then splits BYDAY, BYMONTHDAY and BYMONTH values into extra rules built from app or
        /// from earlier rules. The local list reaches the caller's list only at the end, after the
        /// COUNT test.
        /// </summary>
        private static bool Make(RecurrenceRule rule, List<RecurrenceRule2> rules)
        {
            if (!Check(rule))
                return false;

            List<RecurrenceRule2> l = new List<RecurrenceRule2>();

            RecurrenceRule2 app = new RecurrenceRule2();
            l.Add(app);

            // COUNT takes precedence over UNTIL; with neither, no end is set.
            if (rule.fOccurrences != 0)
                app.SetOccurrences(rule.fOccurrences);
            else if (rule.fPatternEndDate != DateTime.MaxValue)
                app.SetPatternEndDate(rule.fPatternEndDate);

            app.SetInterval(rule.fInterval);
            app.SetFirstDayOfWeek(rule.fWorkDayStartDay);
            // This type is set before the switch because the Monthly and Yearly branches may
            // override it with an Nth type.
            app.SetRecurrenceType(rule.fRecurrenceType);

            switch (rule.fRecurrenceType)
            {
                case RecurrenceTypeEnum.Weekly:
                    // All weekdays are combined into one WeekDaysEnum value; ordinals are ignored
                    // because Check has already required them to be 1.
                    app.SetWeekDays(WeekDaySpec.ToWeekDays(rule.fWeekDays));
                    break;

                case RecurrenceTypeEnum.Monthly:
                    // BYSETPOS form: a single MonthlyNth rule whose week of month is the position
                    // and whose days are combined. For example, "BYDAY=MO,TU;BYSETPOS=2" gives one
                    // rule for week 2 on Monday and Tuesday.
                    if (rule.fWeeksOfMonth.Count > 0)
                    {
                        app.SetRecurrenceType(RecurrenceTypeEnum.MonthlyNth);
                        app.SetWeekOfMonth((WeekOfMonthEnum)rule.fWeeksOfMonth[0]);

                        app.SetWeekDays(WeekDaySpec.ToWeekDays(rule.fWeekDays));
                    }
                    else if (rule.fWeekDays.Count > 0)
                    {
                        // Ordinal form: each BYDAY entry can carry its own ordinal, so each
                        // becomes its own rule. Ordinal 1 keeps type Monthly, and any other
                        // ordinal switches to MonthlyNth. For example, "2MO,-1FR" gives two
                        // MonthlyNth rules with week values 2 and 5.
                        app.SetWeekDays(ToWeekDays(rule.fWeekDays[0].Day));
                        app.SetWeekOfMonth((WeekOfMonthEnum)rule.fWeekDays[0].Ordinal);

                        if (app.GetWeekOfMonth() != WeekOfMonthEnum.First)
                            app.SetRecurrenceType(RecurrenceTypeEnum.MonthlyNth);
                        // Removing each consumed entry is what drives the loop below, which leaves
                        // fWeekDays empty.
                        rule.fWeekDays.RemoveAt(0);

                        while (rule.fWeekDays.Count > 0)
                        {
                            // Each extra rule is constructed from app, so it starts from app's
                            // interval, end and week start before getting its own day and week.
                            RecurrenceRule2 a = new RecurrenceRule2(app);

                            a.SetWeekDays(ToWeekDays(rule.fWeekDays[0].Day));
                            a.SetWeekOfMonth((WeekOfMonthEnum)rule.fWeekDays[0].Ordinal);

                            if (a.GetWeekOfMonth() != WeekOfMonthEnum.First)
                                a.SetRecurrenceType(RecurrenceTypeEnum.MonthlyNth);
                            
                            l.Add(a);

                            rule.fWeekDays.RemoveAt(0);
                        }
                    }
                    else if (rule.fDaysOfMonth.Count > 0)
                    {
                        // BYMONTHDAY is used only when there is no BYDAY. Each day becomes its own
                        // rule, so "BYMONTHDAY=1,15" gives two rules.
                        app.SetDayOfMonth(rule.fDaysOfMonth[0]);

                        rule.fDaysOfMonth.RemoveAt(0);

                        while (rule.fDaysOfMonth.Count > 0)
                        {
                            RecurrenceRule2 a = new RecurrenceRule2(app);
                            a.SetDayOfMonth(rule.fDaysOfMonth[0]);
                            l.Add(a);

                            rule.fDaysOfMonth.RemoveAt(0);
                        }
                    }
                    break;

                case RecurrenceTypeEnum.Yearly:
                    // Mirrors the monthly branch, using YearlyNth instead of MonthlyNth.
                    if (rule.fWeeksOfMonth.Count > 0)
                    {
                        app.SetRecurrenceType(RecurrenceTypeEnum.YearlyNth);
                        app.SetWeekOfMonth((WeekOfMonthEnum)rule.fWeeksOfMonth[0]);

                        app.SetWeekDays(WeekDaySpec.ToWeekDays(rule.fWeekDays));
                    }
                    else if (rule.fWeekDays.Count > 0)
                    {
                        app.SetWeekDays(ToWeekDays(rule.fWeekDays[0].Day));
                        app.SetWeekOfMonth((WeekOfMonthEnum)rule.fWeekDays[0].Ordinal);

                        if (app.GetWeekOfMonth() != WeekOfMonthEnum.First)
                            app.SetRecurrenceType(RecurrenceTypeEnum.YearlyNth);
                        rule.fWeekDays.RemoveAt(0);

                        while (rule.fWeekDays.Count > 0)
                        {
                            RecurrenceRule2 a = new RecurrenceRule2(app);

                            a.SetWeekDays(ToWeekDays(rule.fWeekDays[0].Day));
                            a.SetWeekOfMonth((WeekOfMonthEnum)rule.fWeekDays[0].Ordinal);

                            if (a.GetWeekOfMonth() != WeekOfMonthEnum.First)
                                a.SetRecurrenceType(RecurrenceTypeEnum.YearlyNth);

                            l.Add(a);

                            rule.fWeekDays.RemoveAt(0);
                        }
                    }

                    // Unlike the monthly case, this is outside the else chain, so it also applies
                    // after the BYDAY handling. app takes the first day, and each further day adds
                    // a new rule built from app.
                    if (rule.fDaysOfMonth.Count > 0)
                    {
                        app.SetDayOfMonth(rule.fDaysOfMonth[0]);
                        rule.fDaysOfMonth.RemoveAt(0);

                        while (rule.fDaysOfMonth.Count > 0)
                        {
                            RecurrenceRule2 a = new RecurrenceRule2(app);
                            a.SetDayOfMonth(rule.fDaysOfMonth[0]);
                            l.Add(a);

                            rule.fDaysOfMonth.RemoveAt(0);
                        }
                    }

                    // Months multiply the rule set. Every existing rule takes the first month,
                    // then each further month adds a copy of each of the first n rules. For
                    // example, 2 rules with BYMONTH=3,10 give 4 rules.
                    if (rule.fMonths.Count > 0)
                    {
                        int n = l.Count;
                        foreach (RecurrenceRule2 r in l)
                            r.SetMonthOfYear(rule.fMonths[0]);
                        rule.fMonths.RemoveAt(0);
                        while (rule.fMonths.Count > 0)
                        {
                            for (int j = 0; j < n; j++)
                            {
                                RecurrenceRule2 a = new RecurrenceRule2(l[j]);
                                a.SetMonthOfYear(rule.fMonths[0]);
                                l.Add(a);
                            }

                            rule.fMonths.RemoveAt(0);
                        }
                    }

                    break;
            }

            // Start times are applied to the rules already in the caller's list.
            if (rule.fTimes.Count > 0)
            {
                foreach (RecurrenceRule2 a in rules)
                    a.SetStartTime(rule.fTimes[0]);
            }

            // Each time after the first appends a copy of every rule that was in the list when the
            // loop began; count is captured so these copies are not copied again.
            if (rule.fTimes.Count > 1)
            {
                int count = rules.Count;
                for (int i = 1; i < rule.fTimes.Count; i++)
                {
                    for (int j = 0; j < count; j++)
                    {
                        RecurrenceRule2 a = new RecurrenceRule2(rules[j]);
                        a.SetStartTime(rule.fTimes[i]);
                        rules.Add(a);
                    }
                }
            }

            // A COUNT cannot be shared across several split rules, so a rule with a count that
            // was split into more than one rule is rejected; the new rules are not
            // added in that case.
            if (l.Count > 1 && rule.fOccurrences > 0)
                return false;

            // Appending happens only after every rejection test, so a failed rule adds nothing
            // from the local list.
            rules.AddRange(l);
            
            return true;
        }
        #endregion

        #region Converters
        /// <summary>
        /// Maps one DayOfWeek to its WeekDaysEnum value, or None for values outside the seven days.
        /// WeekDaySpec.ToWeekDays combines the results with a bitwise OR.
        /// </summary>
        public static WeekDaysEnum ToWeekDays(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Friday:
                    return WeekDaysEnum.Friday;
                case DayOfWeek.Monday:
                    return WeekDaysEnum.Monday;
                case DayOfWeek.Saturday:
                    return WeekDaysEnum.Saturday;
                case DayOfWeek.Sunday:
                    return WeekDaysEnum.Sunday;
                case DayOfWeek.Thursday:
                    return WeekDaysEnum.Thursday;
                case DayOfWeek.Tuesday:
                    return WeekDaysEnum.Tuesday;
                case DayOfWeek.Wednesday:
                    return WeekDaysEnum.Wednesday;

                default:
                    return WeekDaysEnum.None;
            }
        }
        #endregion

        #region Parsers
        /// <summary>
        /// Trims, then parses an integer. It accepts values within min..max, or -1 when allowLast
        /// is set, which is returned as 5. For example, ("-1",1,4,true) gives 5, while
        /// ("-1",0,59,false) and ("7",1,5,false) return false. The 5 is returned even when it lies
        /// above max.
        /// </summary>
        private static bool Parse(string text, int min, int max, bool allowLast, out int result)
        {
            text = text.ToLower().Trim();
            if (int.TryParse(text, out result))
            {
                if ((allowLast && result == -1) || (result >= min && result <= max))
                {
                    if (result == -1)
                        result = 5;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses a comma-separated list and stops with false at the first bad value. Values parsed
        /// before that failure stay in the list.
        /// </summary>
        private static bool Parse(string text, int min, int max, List<int> list, bool allowLast)
        {
            string[] sa = text.Split(new char[] { ',' });
            int i = 0;
            foreach (string s in sa)
            {
                if (Parse(s, min, max, allowLast, out i))
                    list.Add(i);
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a two-letter day code, trimmed and case-insensitive. On failure the out value is
        /// Monday and the result is false.
        /// </summary>
        private static bool Parse(string text, out DayOfWeek day)
        {
            day = DayOfWeek.Monday;
            text = text.ToUpper().Trim();
            switch (text)
            {
                case "MO":
                    day = DayOfWeek.Monday;
                    break;
                case "SU":
                    day = DayOfWeek.Sunday;
                    break;
                case "TU":
                    day = DayOfWeek.Tuesday;
                    break;
                case "WE":
                    day = DayOfWeek.Wednesday;
                    break;
                case "TH":
                    day = DayOfWeek.Thursday;
                    break;
                case "FR":
                    day = DayOfWeek.Friday;
                    break;
                case "SA":
                    day = DayOfWeek.Saturday;
                    break;

                default:
                    return false;
            }
            return true;
        }
        #endregion

        #region Writer
        /// <summary>
        /// Writes one RRULE line. If the pattern has removed occurrences or exceptions, an EXDATE
        /// line follows, and if it has exceptions, an RDATE line comes after that. Both use
        /// ICalFormatter.TZID.
        /// </summary>
        internal static void WriteRecurrence(StreamWriter writer, RecurrencePattern pattern)
        {
            string s = "RRULE:FREQ=";

            switch (pattern.RecurrenceType)
            {
                case RecurrenceTypeEnum.Daily:
                    s += "DAILY";
                    break;

                // Monthly writes only BYMONTHDAY; MonthlyNth writes BYSETPOS and then BYDAY.
                case RecurrenceTypeEnum.Monthly:
                    s += "MONTHLY";
                    s += ";BYMONTHDAY=" + pattern.DayOfMonth.ToString();
                    break;

                case RecurrenceTypeEnum.MonthlyNth:
                    s += "MONTHLY";
                    s += __Instance(pattern);
                    s += __Day(pattern.GetWeekDayList());
                    break;

                // Workdays has no RRULE frequency of its own, so it is written as WEEKLY with the
                // calendar's work days as BYDAY.
                case RecurrenceTypeEnum.Workdays:
                    s += "WEEKLY";
                    s += __Day(pattern.Info.WorkDays);
                    break;

                case RecurrenceTypeEnum.Weekly:
                    s += "WEEKLY";
                    s += __Day(pattern.GetWeekDayList());
                    break;

                case RecurrenceTypeEnum.Yearly:
                    s += "YEARLY";
                    s += ";BYMONTHDAY=" + pattern.DayOfMonth.ToString();
                    s += ";BYMONTH=" + pattern.MonthOfYear.ToString();
                    break;

                case RecurrenceTypeEnum.YearlyNth:
                    s += "YEARLY";
                    s += ";BYMONTH=" + pattern.MonthOfYear.ToString();
                    s += __Instance(pattern);
                    s += __Day(pattern.GetWeekDayList());
                    break;
            }

            // INTERVAL is omitted at 1, which matches the parser's default.
            if (pattern.Interval > 1)
                s += ";INTERVAL=" + pattern.Interval.ToString();

            // Writes COUNT when Occurrences is positive and UNTIL otherwise; writes neither when
            // the pattern has no end.
            if (!pattern.NoEndDate)
            {
                if (pattern.Occurrences > 0)
                    s += ";COUNT=" + pattern.Occurrences.ToString();
                else
                    s += ";UNTIL=" + ICalFormatter.Write(pattern.PatternEndDate);
            }
            writer.WriteLine(s);

            if (pattern.RemovedOccurrences.Count > 0 || pattern.Exceptions.Count > 0)
            {
                // Exceptions appear in both lines: their original slot goes into EXDATE and their
                // actual start into RDATE. Each EXDATE value combines the occurrence's date with
                // the parent appointment's time of day, so it lines up with the generated instance
                // time.
                string s1 = "EXDATE;TZID=" + ICalFormatter.TZID + ":";
                foreach (Appointment app in pattern.RemovedOccurrences)
                    s1 += ICalFormatter.Write(app.Start.Date.Add(pattern.ParentAppointment.Start.TimeOfDay)) + ",";
                foreach (Appointment app in pattern.Exceptions)
                    s1 += ICalFormatter.Write(app.Start.Date.Add(pattern.ParentAppointment.Start.TimeOfDay)) + ",";
                // The enclosing condition guarantees at least one value, so there is always a
                // trailing comma to drop.
                writer.WriteLine(s1.Substring(0, s1.Length - 1));
            }
            if (pattern.Exceptions.Count > 0)
            {
                string s1 = "RDATE;TZID=" + ICalFormatter.TZID + ":";
                // RDATE uses each exception's own start, including its time.
                foreach (Appointment app in pattern.Exceptions)
                    s1 += ICalFormatter.Write(app.Start) + ",";
                writer.WriteLine(s1.Substring(0, s1.Length - 1));
            }
        }

        /// <summary>
        /// Writes codes in the fixed order FR, MO, SA, SU, TH, TU, WE, whatever the input order,
        /// and repeated days appear only once. For example, [Monday, Friday] gives ";BYDAY=FR,MO".
        /// The Substring drops the trailing comma.
        /// </summary>
        private static string __Day(List<DayOfWeek> days)
        {
            string s = ";BYDAY=";
            
            if (days.Contains(DayOfWeek.Friday)) s += ToDayCode(DayOfWeek.Friday) + ",";
            if (days.Contains(DayOfWeek.Monday)) s += ToDayCode(DayOfWeek.Monday) + ",";
            if (days.Contains(DayOfWeek.Saturday)) s += ToDayCode(DayOfWeek.Saturday) + ",";
            if (days.Contains(DayOfWeek.Sunday)) s += ToDayCode(DayOfWeek.Sunday) + ",";
            if (days.Contains(DayOfWeek.Thursday)) s += ToDayCode(DayOfWeek.Thursday) + ",";
            if (days.Contains(DayOfWeek.Tuesday)) s += ToDayCode(DayOfWeek.Tuesday) + ",";
            if (days.Contains(DayOfWeek.Wednesday)) s += ToDayCode(DayOfWeek.Wednesday) + ",";

            s = s.Substring(0, s.Length - 1);
            
            return s;
        }

        /// <summary>
        /// Returns the two-letter iCalendar code for a day, or an empty string for any value
        /// outside the seven days.
        /// </summary>
        internal static string ToDayCode(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Friday:
                    return "FR";

                case DayOfWeek.Monday:
                    return "MO";

                case DayOfWeek.Saturday:
                    return "SA";

                case DayOfWeek.Sunday:
                    return "SU";

                case DayOfWeek.Thursday:
                    return "TH";

                case DayOfWeek.Tuesday:
                    return "TU";

                case DayOfWeek.Wednesday:
                    return "WE";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Writes Last as -1, the form the parser maps back; any other instance is written as the
        /// enum's numeric value.
        /// </summary>
        private static string __Instance(RecurrencePattern pattern)
        {
            string s;
            if (pattern.Instance == WeekOfMonthEnum.Last)
                s = ";BYSETPOS=-1";
            else
                s = ";BYSETPOS=" + ((int)pattern.Instance).ToString();

            return s;
        }
        #endregion

        #region Internal class WeekDaySpec
        /// <summary>
        /// One BYDAY entry: a day with an optional ordinal prefix.
        /// </summary>
        private class WeekDaySpec
        {
            private DayOfWeek fDow;
            /// <summary>
            /// Stays 1 when the entry has no prefix.
            /// </summary>
            private int fInstance = 1;

            private WeekDaySpec()
            {
            }

            /// <summary>
            /// Anything longer than two characters is split into an ordinal prefix and a two-letter
            /// day code. The prefix must be 1..4, or -1, which is stored as 5. For example, "2MO"
            /// gives 2 and Monday, "-1FR" gives 5 and Friday, and "MO" gives 1 and Monday. Any
            /// failure returns null, so "5MO" is rejected.
            /// </summary>
            public static WeekDaySpec Parse(string text)
            {
                WeekDaySpec spec = new WeekDaySpec();

                if (text.Length > 2)
                {
                    int o = 0;
                    if (RecurrenceRule.Parse(text.Substring(0, text.Length - 2), 1, 4, true, out o))
                    {
                        spec.fInstance = o;
                        text = text.Substring(text.Length - 2, 2);
                    }
                    else
                        return null;
                }

                DayOfWeek dow;
                if (!RecurrenceRule.Parse(text, out dow))
                    return null;

                spec.fDow = dow;

                return spec;
            }

            public int Ordinal
            {
                get { return fInstance; }
            }

            public DayOfWeek Day
            {
                get { return fDow; }
            }

            /// <summary>
            /// ORs the days of all entries into one WeekDaysEnum value, ignoring their ordinals; an
            /// empty list gives None.
            /// </summary>
            public static WeekDaysEnum ToWeekDays(List<WeekDaySpec> specs)
            {
                WeekDaysEnum wde = WeekDaysEnum.None;
                foreach (WeekDaySpec spec in specs)
                {
                    wde |= RecurrenceRule.ToWeekDays(spec.Day);
                }
                return wde;
            }
        }
        #endregion
    }
    #endregion

    #region RecurrenceInfoSpan
    /// <summary>
    /// Start/end pair read from an iCalendar period value.
    /// </summary>
    internal class Period
    {
        private DateTime fStart, fEnd;
        private Period() 
        {
            // Both stay MinValue until Parse sets them.
            fStart = fEnd = DateTime.MinValue;
        }

        /// <summary>
        /// Reads "start/end" or "start/duration". The end is first tried as a date-time in tzId,
        /// and if that fails, as a duration added to the start. Returns null if the start fails or
        /// both forms of the end fail.
        /// </summary>
        internal static Period Parse(string text, string tzId)
        {
            Period period = new Period();
            string[] sa = text.Split(new char[] { '/' });
            if (!ICalFormatter.Parse(sa[0], tzId, out period.fStart))
                return null;

            if (!ICalFormatter.Parse(sa[1], tzId, out period.fEnd))
            {
                TimeSpan s;
                if (!ICalFormatter.Parse(sa[1], out s))
                    return null;

                period.fEnd = period.fStart.Add(s);
            }
            return period;
        }

        /// <summary>
        /// Parses a comma-separated list. Bad entries are skipped while good ones are still added,
        /// and the result is false if any entry failed.
        /// </summary>
        internal static bool TryParseList(string text, List<Period> periods, string tzId)
        {
            bool b = true;
            foreach (string s in text.Split(new char[] { ',' }))
            {
                Period period = Parse(s, tzId);
                if (period != null)
                    periods.Add(period);
                else
                    b = false;
            }
            return b;
        }

        public DateTime Start
        {
            get { return fStart; }
        }

        public DateTime End
        {
            get { return fEnd; }
        }
    }
    #endregion

    #region Internal class ICalEventData

    /// <summary>
    /// Holds per-event values; the lists start empty so callers can add to them without null
    /// checks.
    /// </summary>
    internal class ICalEventData
    {
        internal string uid = string.Empty;
        internal int sequence, index;

        internal DateTime stamp;

        internal List<RecurrenceRule2> occurrences = new List<RecurrenceRule2>(), exceptions = new List<RecurrenceRule2>();
        internal List<DateTime> exDates = new List<DateTime>(), rDates = new List<DateTime>();
        internal List<Period> busyPeriods = new List<Period>(), busyExtras = new List<Period>();
    }
    #endregion

    #region Timezone protocol
    /// <summary>
    /// Time zone read from a VTIMEZONE block. Transitions are keyed by their start time in a
    /// SortedList, whose ascending order GetRule relies on.
    /// </summary>
    internal class ICalTimeZone : TimeZoneInfo
    {
        /// <summary>
        /// Stays MinValue when the block has no LAST-MODIFIED; Read compares it to decide which
        /// cached definition wins.
        /// </summary>
        private DateTime fLastModified = DateTime.MinValue;
        /// <summary>
        /// Maps transition start to rule; grows when CreateAdditional generates further
        /// transitions.
        /// </summary>
        private SortedList<DateTime, TimeZoneRule> fBehaviors;

        private string fTzName;
        /// <summary>
        /// Supplies the CalendarInfo used when testing generated occurrences.
        /// </summary>
        private MisaViaStorage fStorage;

        internal ICalTimeZone(MisaViaStorage storage)
        {
            fStorage = storage;
            fBehaviors = new SortedList<DateTime, TimeZoneRule>();
        }

        /// <summary>
        /// Reads "KEY:VALUE" lines up to END:VTIMEZONE. Returns false on a line without a colon, an
        /// unknown BEGIN component, a sub-rule that fails to parse, or the end of the reader. Keys
        /// not listed below are ignored.
        /// </summary>
        internal static bool Read(StreamReader reader, MisaViaStorage storage)
        {
            ICalTimeZone t = new ICalTimeZone(storage);

            for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                if (line.Length == 0)
                    continue;

                // Only sa[1] is used, so any text after a second colon is dropped.
                string[] sa = line.Split(new char[] { ':' });
                if (sa.Length < 2)
                    return false;

                string s2 = sa[0].ToUpper();
                switch (s2)
                {
                    case "TZID":
                        t.fTzName = sa[1];
                        // An already cached name keeps reading, because the rest of the block must
                        // still be consumed and may replace an older cached entry.
                        if (cache.ContainsKey(t.fTzName))
                            continue;
                        // When GetTimeZone resolves the name, its data is copied and true returned
                        // at once; this instance is not added to the cache.
                        TimeZoneInfo tzi = GetTimeZone(t.fTzName);
                        if (tzi != null)
                        {
                            t.CopyFrom(tzi);
                            return true;
                        }
                        break;

                    case "LAST-MODIFIED":
                        DateTime d;
                        // An unparsable LAST-MODIFIED value is ignored.
                        if (!ICalFormatter.Parse(sa[1], "", out d))
                            continue;
                        t.SetLastModified(d);
                        break;

                    case "BEGIN":
                        TimeZoneRule sr = null;
                        // STANDARD and DAYLIGHT sub-components are parsed from the same reader
                        // with a daylight flag. A later component with the same start replaces the
                        // earlier one.
                        if (sa[1].ToUpper() == "STANDARD")
                            sr = TimeZoneRule.Parse(reader, false);
                        else if (sa[1].ToUpper() == "DAYLIGHT")
                            sr = TimeZoneRule.Parse(reader, true);

                        if (sr != null)
                            t.fBehaviors[sr.fFrom] = sr;
                        else
                            return false;
                        break;

                    case "END":
                        // Only END:VTIMEZONE finishes the read; other END lines are skipped.
                        if (!sa[1].ToUpper().Contains("VTIMEZONE"))
                            continue;

                        // The cached entry is replaced only by a newer LAST-MODIFIED; otherwise
                        // the cached one is kept and this one discarded. Both paths return true.
                        if (cache.ContainsKey(t.fTzName))
                        {
                            if (cache[t.fTzName].LastModified < t.LastModified)
                            {
                                cache.Remove(t.fTzName);
                            }
                            else
                            {
                                return true;
                            }
                        }
                        cache.Add(t.fTzName, t);
                        return true;
                }
            }
            return false;
        }

        internal string TzId
        {
            get
            {
                return fTzName;
            }
        }

        internal DateTime LastModified
        {
            get { return fLastModified; }
        }

        internal void SetLastModified(DateTime value)
        {
            fLastModified = value;
        }

        /// <summary>
        /// Returns the rule with the latest start at or before time. With starts on March 8 and
        /// November 1 of the same year, a June time gives the March rule. A time before the first
        /// start, or after the last one, first triggers CreateAdditional and a second search.
        /// </summary>
        internal TimeZoneRule GetRule(DateTime time)
        {
            DateTime d = DateTime.MinValue;
            for (int i = 0; i < fBehaviors.Count; i++)
            {
                if (time >= fBehaviors.Keys[i])
                    d = fBehaviors.Keys[i];
                else
                    if (d == DateTime.MinValue)
                        break;
                    else
                        return fBehaviors[d];
            }

            // Adds transitions up to two years after time, then searches the enlarged list again.
            CreateAdditional(time, fStorage.Info);

            foreach (KeyValuePair<DateTime, TimeZoneRule> kvp in fBehaviors)
            {
                if (time >= kvp.Key)
                    d = kvp.Key;
                else
                    return fBehaviors[d];
            }

            // Still null when time precedes every transition start.
            if (d == DateTime.MinValue)
                return null;

            return fBehaviors[d];
        }

        /// <summary>
        /// Subtracts the rule's target offset and marks the result as UTC. With an offset of
        /// -05:00, 10:00 local becomes 15:00 UTC.
        /// </summary>
        internal DateTime ToUtc(DateTime time)
        {
            TimeZoneRule rule = GetRule(time);
            return DateTime.SpecifyKind(time.Subtract(rule.fOffsetTo), DateTimeKind.Utc);
        }

        /// <summary>
        /// Converts to the machine's local zone, not to this zone.
        /// </summary>
        internal DateTime ToLocal(DateTime time)
        {
            return ToUtc(time).ToLocalTime();
        }

        /// <summary>
        /// Runs two passes. The first turns each rule's pending fAdditional dates into entries
        /// built from that rule. The second walks each rule's recurrences yearly, from
        /// PatternStartDate up to two years past time, and adds one transition per year. Existing
        /// keys are never overwritten.
        /// </summary>
        private void CreateAdditional(DateTime time, CalendarInfo info)
        {
            int count = fBehaviors.Count;
            for (int i = 0; i < count; i++)
            {
                while (fBehaviors[fBehaviors.Keys[i]].fAdditional.Count > 0)
                {
                    DateTime key = fBehaviors[fBehaviors.Keys[i]].fAdditional[0];
                    if (!fBehaviors.ContainsKey(key))
                        fBehaviors.Add(key, new TimeZoneRule(fBehaviors[fBehaviors.Keys[i]], key));

                    fBehaviors[fBehaviors.Keys[i]].fAdditional.RemoveAt(0);
                }
            }

            // Iterates over a snapshot because the loop adds to fBehaviors.
            foreach (TimeZoneRule rule in new List<TimeZoneRule>(fBehaviors.Values))
            {
                // A rule without recurrences stops generation for all remaining rules, and the
                // reason is written to the trace.
                if (rule.fRules == null)
                {
                    Trace.WriteLine("iCal import: Historical time zone rules are null");
                    return;
                }

                foreach (RecurrenceRule2 s in rule.fRules)
                {
                    // d steps one year at a time; the loop ends once past the pattern end.
                    for (DateTime d = s.PatternStartDate; d < time.AddYears(2); d = d.AddYears(1))
                    {
                        if (!s.NoEndDate && d > s.GetPatternEndDate())
                            break;

                        if (s.GetRecurrenceType() == RecurrenceTypeEnum.Yearly)
                        {
                            // Yearly transitions fall on a fixed month and day, and are skipped
                            // when past the end or before the pattern start.
                            DateTime d2 = new DateTime(d.Year, s.GetMonthOfYear(), s.GetDayOfMonth());
                            if (!s.NoEndDate && d2 > s.GetPatternEndDate())
                                continue;

                            if (d2 >= s.PatternStartDate && !fBehaviors.ContainsKey(d2))
                                fBehaviors.Add(d2, new TimeZoneRule(rule, d2));
                        }
                        else if (s.GetRecurrenceType() == RecurrenceTypeEnum.YearlyNth)
                        {
                            // YearlyNth scans the month from its first day and takes the first day
                            // at or after d that IsOccurrenceOn accepts, giving at most one
                            // transition per year.
                            DateTime d2 = new DateTime(d.Year, s.GetMonthOfYear(), 1), d3 = d2.AddMonths(1);
                            while (d2 < d3)
                            {
                                if (d2 >= d && s.IsOccurrenceOn(d2, fStorage.Info))
                                {
                                    if (!fBehaviors.ContainsKey(d2))
                                        fBehaviors.Add(d2, new TimeZoneRule(rule, d2));
                                    break;
                                }
                                d2 = d2.AddDays(1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static cache keyed by TZID and shared by every Read. A definition with a newer
        /// LAST-MODIFIED replaces the older one.
        /// </summary>
        internal static Dictionary<string, ICalTimeZone> cache = new Dictionary<string, ICalTimeZone>();

        /// <summary>
        /// Writes the machine's current zone as one VTIMEZONE with one STANDARD and one DAYLIGHT
        /// component. Each component carries only DTSTART and the two offsets, with no RRULE, and
        /// is based on the current year's daylight changes.
        /// </summary>
        internal static void WriteTimeZone(StreamWriter writer)
        {
            writer.WriteLine("BEGIN:VTIMEZONE");

            System.TimeZone currentZone = System.TimeZone.CurrentTimeZone;
            System.TimeZone mct = currentZone;
            System.Globalization.DaylightTime sdst;
            System.TimeSpan standardOffset, daylightOffset;
            DateTime standardStart, daylightStart;

            DateTime DisplayDateTime = DateTime.UtcNow.ToLocalTime();
            sdst = mct.GetDaylightChanges(DisplayDateTime.Year);
            System.TimeSpan sotr = mct.GetUtcOffset(DateTime.UtcNow.ToLocalTime());
            daylightStart = sdst.Start;
            // During daylight time, the current offset is the daylight one, and standard is that
            // offset minus the delta. Standard starts at this year's daylight end.
            if (mct.IsDaylightSavingTime(DateTime.UtcNow.ToLocalTime()))
            {
                standardStart = sdst.End;
                daylightOffset = sotr;
                standardOffset = daylightOffset.Subtract(sdst.Delta);
            }
            else
            {
                // Outside daylight time, the current offset is standard and daylight adds the
                // delta. Standard starts at the most recent daylight end: this year's if it has
                // passed, otherwise last year's. For example, UTC-5 with a 1-hour delta gives
                // STANDARD from -0400 to -0500 and DAYLIGHT from -0500 to -0400.
                standardOffset = sotr;
                daylightOffset = standardOffset.Add(sdst.Delta);
                if (sdst.End < DateTime.UtcNow.ToLocalTime())
                    standardStart = sdst.End;
                else
                    standardStart = mct.GetDaylightChanges(DateTime.UtcNow.ToLocalTime().Year - 1).End;
            }

            writer.WriteLine("TZID:" + ICalFormatter.TZID);

            writer.WriteLine("BEGIN:STANDARD");
            writer.WriteLine("TZNAME:Standard Time");
            writer.WriteLine("DTSTART:" + ICalFormatter.Write(standardStart));
            writer.WriteLine("TZOFFSETFROM:" + PrintTimeSpan(daylightOffset));
            writer.WriteLine("TZOFFSETTO:" + PrintTimeSpan(standardOffset));
            writer.WriteLine("END:STANDARD");

            writer.WriteLine("BEGIN:DAYLIGHT");
            writer.WriteLine("TZNAME:Daylight Savings Time");
            writer.WriteLine("DTSTART:" + ICalFormatter.Write(daylightStart));
            writer.WriteLine("TZOFFSETFROM:" + PrintTimeSpan(standardOffset));
            writer.WriteLine("TZOFFSETTO:" + PrintTimeSpan(daylightOffset));
            writer.WriteLine("END:DAYLIGHT");
            
            writer.WriteLine("END:VTIMEZONE");
        }

        /// <summary>
        /// Formats an offset as a sign followed by hhmm. A negative span is detected by its
        /// Duration differing from itself. For example, -05:30 gives "-0530" and zero gives
        /// "+0000"; seconds and whole days are not written.
        /// </summary>
        private static string PrintTimeSpan(TimeSpan span)
        {
            string s = "";
            if (span.Duration() != span)
            {
                s += "-";
                span = span.Duration();
            }
            else
                s += "+";

            s += span.Hours.ToString("d2") + span.Minutes.ToString("d2");
            return s;
        }

    }

    #endregion
}
