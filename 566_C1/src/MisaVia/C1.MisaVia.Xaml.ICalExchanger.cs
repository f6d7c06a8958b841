/*
 * Converts between the storage's appointments and iCalendar text. Export writes a VCALENDAR
 * header, each appointment through ICalUtils and a footer into a memory buffer, which
 * ICalUtils.Fold then writes to the target stream. Import unfolds the input and makes two passes:
 * ReadTimeZones hands each VTIMEZONE block to ICalTimeZoneInfo.ReadTimeZone and copies the other
 * lines into a second buffer, and Read turns each VEVENT in that buffer into an Appointment whose
 * raw recurrence data is parked in _iCalTempInfo. Once the whole calendar is read, events that
 * share a UID are grouped into a master and its corrections, and GetAppointments expands the
 * master's RRULE, EXRULE, RDATE and EXDATE data into extra patterns, removed occurrences and
 * exceptions. Categories, resources, labels, statuses and contacts found along the way are matched
 * against their storages, or added to them, by MergeItem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.MisaVia
{
    internal class ICalExchanger : MisaViaExchanger
    {
        /// <summary>
        /// Set when a VTIMEZONE or VEVENT block fails to parse. ReadTimeZones and Read each reset
        /// it to false at their start, so only VEVENT failures found by Read lead to the
        /// NotAllInforImported exception.
        /// </summary>
        bool _importErrorPresent;
        /// <summary>
        /// True when the first line Read sees holds PRODID together with the marker text checked in
        /// Read. In that case TRANSP lines are ignored and STATUS alone decides the busy status.
        /// </summary>
        bool _veltenor;

        public ICalExchanger(MisaViaStorage storage)
            : base(storage)
        {
        }

        protected override void ExportInternal(Stream stream)
        {
            // The calendar is built in memory first because folding needs the complete text.
            // ICalUtils.Fold then writes the folded result to the caller's stream.
            var ms = new MemoryStream();
            var writer = new StreamWriter(ms, Encoding.UTF8);
            WriteHeader(writer);
            foreach (var apt in _appointments)
            {
                ICalUtils.WriteAppointment(writer, apt);
            }
            ICalUtils.WriteFooter(writer);
            ICalUtils.Fold(ms, stream);
        }

        protected override void ImportInternal(Stream stream)
        {
            var ms = new MemoryStream();
            // Unfolding joins continuation lines first, so every property the readers below see
            // sits on one line.
            ICalUtils.Unfold(stream, ms);
            var sr = new StreamReader(ms);
            // First pass: consumes the VCALENDAR line and the time zone blocks, and returns the
            // other lines in a new buffer whose position is left at its end.
            var timeZones = ReadTimeZones(sr);
            // Rewinds the buffer that ReadTimeZones just wrote. Without this, Read would start at
            // the end of the buffer and find no lines.
            timeZones.Seek(0, 0);
            sr = new StreamReader(timeZones);
            // Second pass. Time zones are already registered with the storage at this point, so
            // times in the events can be resolved against them.
            Read(sr);
            timeZones.Dispose();
        }

        protected override void Preprocess(bool full)
        {
        }

        #region VCALENDAR

        /// <summary>
        /// Writes the opening VCALENDAR properties. Its PRODID line contains the marker Read looks
        /// for, so a file exported here sets _veltenor when it is imported again.
        /// </summary>
        private void WriteHeader(StreamWriter sw)
        {
            sw.WriteLine("BEGIN:VCALENDAR");
            sw.WriteLine("PRODID:-//VelteNor.com//MisaVia.2.0.20071.0//EN");
            sw.WriteLine("VERSION:2.0");
            sw.WriteLine("METHOD:PUBLISH");
        }

        #endregion VCALENDAR

        #region VTIMEZONE

        /// <summary>
        /// Never returns normally. Code that follows a call to it therefore runs only when the
        /// guarding check passed.
        /// </summary>
        private void ThrowInalidVCalInfo()
        {
            throw new Exception(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.InvalidVCALInformation);
        }

        /// <summary>
        /// Checks that the first line opens a VCALENDAR and then streams the rest line by line.
        /// Empty lines and lines without a colon are dropped. A line reading BEGIN:VTIMEZONE
        /// (case-insensitive) passes the reader to ICalTimeZoneInfo.ReadTimeZone, which reads that
        /// block from the same reader. Every other line is copied unchanged into the returned
        /// buffer. The BEGIN:VCALENDAR line is not copied, so Read's first line is the one after
        /// it.
        /// </summary>
        private MemoryStream ReadTimeZones(StreamReader sr)
        {
            var ms = new MemoryStream();
            var sw = new StreamWriter(ms);
            _importErrorPresent = false;
            string line = sr.ReadLine();
            //check is vcal
            if (line == null || !line.ToUpper().Contains("BEGIN:VCALENDAR"))
            {
                ThrowInalidVCalInfo();
            }
            while (true)
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }
                if (line.Length == 0)
                {
                    continue;
                }

                // Only the part before the first colon is compared. The whole line is copied, so
                // values that themselves contain colons survive.
                string[] arr = line.Split(new char[] { ':' });
                if (arr.Length < 2)
                {
                    continue;
                }

                if (arr[0].ToUpper() == "BEGIN" && arr[1].ToUpper() == "VTIMEZONE")
                {
                    // A failed time zone only sets the flag. Scanning continues with the next
                    // line.
                    if (!ICalTimeZoneInfo.ReadTimeZone(sr, _storage))
                    {
                        _importErrorPresent = true;
                    }
                    continue;
                }
                sw.WriteLine(line);
            }
            // Flushes so the writer's buffered text reaches the memory stream before it is
            // returned. The writer is never disposed, because disposing it would close the stream.
            sw.Flush();
            return ms;
        }

        #endregion VTIMEZONE

        #region VEVENT

        /// <summary>
        /// Reads VEVENT blocks until END:VCALENDAR and throws if the stream ends first or if a
        /// non-empty line has no colon. It then regroups _appointments by UID. A UID with one event
        /// keeps that event plus its expanded occurrences. A group with no recurring master keeps
        /// only the event with the highest SEQUENCE. A recurring master keeps itself, the
        /// occurrences built by GetAppointments, and one correction for each RECURRENCE-ID.
        /// </summary>
        private void Read(StreamReader sr)
        {
            _importErrorPresent = false;
            _veltenor = false;
            // After ReadTimeZones this is the line that followed BEGIN:VCALENDAR, which in files
            // written by WriteHeader is the PRODID line.
            string line = sr.ReadLine();
            if (line.Contains("PRODID") && line.Contains("VelteNor"))
            {
                _veltenor = true;
            }
            bool endOfCalendar = false;
            while (!endOfCalendar)
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    ThrowInalidVCalInfo();
                }
                if (line.Length == 0)
                {
                    continue;
                }

                string[] arr = line.Split(new char[] { ':' });
                if (arr.Length < 2)
                {
                    ThrowInalidVCalInfo();
                }

                switch (arr[0].ToUpper())
                {
                    case "BEGIN":
                        if (arr[1].ToUpper() == "VEVENT")
                        {
                            // ReadAppointment consumes lines up to and including END:VEVENT, so
                            // the next ReadLine here continues after the event.
                            if (!ReadAppointment(sr))
                            {
                                _importErrorPresent = true;
                            }
                        }
                        break;
                    case "END":
                        if (arr[1].ToUpper() == "VCALENDAR")
                        {
                            endOfCalendar = true;
                        }
                        break;
                }
            }
            // This throws only after the whole calendar has been scanned, and before any UID
            // grouping takes place.
            if (_importErrorPresent)
            {
                throw new Exception(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.NotAllInforImported);
            }

            //special processing in a case of uid
            var uidsOfApts = new Dictionary<string, List<Appointment>>();
            foreach (var apt in _appointments)
            {
                string UID = apt._iCalTempInfo._UID;
                if (String.IsNullOrEmpty(UID))
                {
                    // An event with no UID gets a fresh GUID as its key. It always forms a group
                    // of its own and is never merged with other events.
                    UID = Guid.NewGuid().ToString();
                }
                if (!uidsOfApts.ContainsKey(UID))
                {
                    uidsOfApts.Add(UID, new List<Appointment>());
                }
                uidsOfApts[UID].Add(apt);
            }
            //find master apts
            _appointments.Clear();
            foreach (var uid in uidsOfApts.Keys)
            {
                List<Appointment> list = uidsOfApts[uid];
                if (list.Count == 1)
                {
                    Appointment apt = list[0];
                    _appointments.Add(apt);
                    //get occurrences only, without pattern/patterns
                    List<Appointment> occurrences = GetAppointments(apt, null);
                    foreach (Appointment po in occurrences)
                    {
                        _appointments.Add(po);
                    }
                    continue;
                }
                Appointment master = null;
                // Without a break, the last event with SEQUENCE 0 and no RECURRENCE-ID becomes the
                // master when several qualify.
                foreach (Appointment apt in list)
                {
                    if (apt._iCalTempInfo._sequence == 0 && apt._iCalTempInfo._recurrenceId == DateTime.MinValue)
                    {
                        master = apt;
                    }
                }
                if (master != null)
                {
                    list.Remove(master);
                }
                // The master is chosen by sequence when no event qualifies or when the qualifying
                // one has no RRULE and no RDATE. Only that one event is kept and the rest of the
                // group is dropped. For example, three non-recurring events with sequences 0, 2
                // and 1 keep the one with sequence 2. On a tie the earlier event wins.
                if (master == null || (master._iCalTempInfo._patterns.Count == 0 && master._iCalTempInfo._rdates.Count == 0))
                {
                    //need to choose master by correcting role
                    if (master == null)
                    {
                        // Falls back to the first event of the group and then compares it with the
                        // others by sequence.
                        master = list[0];
                        list.RemoveAt(0);
                    }
                    int sequence = master._iCalTempInfo._sequence;
                    foreach (Appointment apt in list)
                    {
                        if (sequence < apt._iCalTempInfo._sequence)
                        {
                            master = apt;
                            sequence = apt._iCalTempInfo._sequence;
                        }
                    }
                    _appointments.Add(master);
                    continue;
                }
                //create corections collection checking for equal rec-ids
                var corrections = new List<Appointment>();
                corrections.Add(list[0]);
                list.RemoveAt(0);
                foreach (Appointment apt in list)
                {
                    int sequence = apt._iCalTempInfo._sequence;
                    DateTime recId = apt._iCalTempInfo._recurrenceId;
                    bool repl = false;
                    for (int i = 0; i < corrections.Count; i++)
                    {
                        if (recId == corrections[i]._iCalTempInfo._recurrenceId)
                        {
                            if (sequence > corrections[i]._iCalTempInfo._sequence)
                            {
                                corrections[i] = apt;
                            }
                            repl = true;
                            break;
                        }
                    }
                    if (!repl)
                    {
                        corrections.Add(apt);
                    }
                }
                //get series of appointments
                _appointments.Add(master);
                // Attaches the corrections to the master's pattern as exceptions and returns any
                // additional appointments the expansion creates.
                List<Appointment> seriesOccurrences = GetAppointments(master, corrections);
                foreach (Appointment apt in seriesOccurrences)
                {
                    _appointments.Add(apt);
                }

            }
        }

        /// <summary>
        /// Expands the recurrence data in master._iCalTempInfo. It consumes the info's lists as it
        /// goes: extra RRULEs, EXRULEs, EXDATE periods and RDATE periods are all removed. The first
        /// RRULE fills the master's own pattern. Each further RRULE becomes a separate copy of the
        /// master with its own pattern, and these copies are the returned list. When the master has
        /// only RDATEs, each RDATE becomes its own standalone appointment instead.
        /// </summary>
        private List<Appointment> GetAppointments(Appointment master, List<Appointment> corrections)
        {
            var appointments = new List<Appointment>();
            var ici = master._iCalTempInfo;
            if (ici._patterns.Count == 0 && ici._rdates.Count == 0)
            {
                //not recurring appointment
                return appointments;
            }
            //create recurrence patterns of appointments
            var patterns = new List<RecurrencePattern>();
            RecurrencePattern masterRP = null;

            // Index 0 is kept for the master itself. Every later RRULE is moved into a copy of the
            // master and removed, until one rule remains.
            while (ici._patterns.Count > 1)
            {
                var apt = new Appointment();
                apt.CopyFrom(master, false);
                RecurrencePattern pattern = apt.GetRecurrencePattern();
                ici._patterns[1].FillPattern(pattern, _storage.Info);
                patterns.Add(pattern);
                appointments.Add(apt);
                ici._patterns.RemoveAt(1);
            }
            var exceptionOccurrences = new List<Appointment>();
            var exceptionPatterns = new List<RecurrencePattern>();
            // Each EXRULE is only a carrier for its dates. It fills a pattern on a throwaway copy
            // of the master, and those dates are merged into EXDATE below. masterRP temporarily
            // holds the last such pattern.
            while (ici._exrules.Count > 0)
            {
                var apt = new Appointment();
                apt.CopyFrom(master, false);
                RecurrencePattern pattern = apt.GetRecurrencePattern();
                ici._exrules[0].FillPattern(pattern, _storage.Info);
                exceptionPatterns.Add(pattern);
                exceptionOccurrences.Add(apt);
                ici._exrules.RemoveAt(0);
                masterRP = pattern;
            }
            // When an RRULE exists, masterRP is replaced by the master's own pattern. In that case
            // EXRULE dates are taken over the span of the master's own pattern.
            if (ici._patterns.Count > 0)
            {
                masterRP = master.GetRecurrencePattern();
                ici._patterns[0].FillPattern(masterRP, _storage.Info);
                patterns.Add(masterRP);
            }
            while (exceptionPatterns.Count > 0)
            {
                // Each EXRULE contributes the dates it yields between masterRP's start and end.
                // Dates already in the exclusion list are skipped, so each date is listed at most
                // once.
                List<DateTime> dates = exceptionPatterns[0].GetValidDates(
                    masterRP.PatternStartDate, masterRP.PatternEndDate, _storage.Info);
                foreach (DateTime date in dates)
                {
                    if (!ici._exdates.Contains(date))
                    {
                        ici._exdates.Add(date);
                    }
                }
                exceptionPatterns.RemoveAt(0);
            }
            //date lists for rdates and exdates
            while (ici._experiods.Count > 0)
            {
                DateTime date1 = ici._experiods[0].Start.Date;
                DateTime date2 = ici._experiods[0].End.Date;
                // Periods are expanded to whole days, both ends included. A period running from
                // 10:00 on day 3 to 09:00 on day 5 adds days 3, 4 and 5.
                for (; date1 <= date2; date1 = date1.AddDays(1))
                {
                    if (!ici._exdates.Contains(date1))
                    {
                        ici._exdates.Add(date1);
                    }
                }
                ici._experiods.RemoveAt(0);
            }
            while (ici._rperiods.Count > 0)
            {
                DateTime date1 = ici._rperiods[0].Start.Date;
                DateTime date2 = ici._rperiods[0].End.Date;
                for (; date1 <= date2; date1 = date1.AddDays(1))
                {
                    if (!ici._rdates.Contains(date1))
                    {
                        ici._rdates.Add(date1);
                    }
                }
                ici._rperiods.RemoveAt(0);
            }
            // A date that is both added and excluded ends up excluded. The RDATE entry is compared
            // by its Date, so only an RDATE at midnight on the excluded day matches.
            foreach (DateTime exdate in ici._exdates)
            {
                if (ici._rdates.Contains(exdate.Date))
                {
                    ici._rdates.Remove(exdate.Date);
                }
            }
            //create exceptions
            foreach (DateTime exdate in ici._exdates)
            {
                foreach (RecurrencePattern pattern in patterns)
                {
                    if (pattern.IsValid(exdate, _storage.Info))
                    {
                        var apt = pattern.ParentAppointment.CopyForPattern();
                        apt.SetStart(exdate);
                        apt.ParentRecurrence = pattern.ParentAppointment;
                        apt.RecurrenceState = RecurrenceStateEnum.Removed;
                        pattern.RemovedOccurrences.Add(apt);
                    }
                }
            }
            if (masterRP != null)
            {
                // An RDATE that the master pattern already produces is skipped. Any other RDATE
                // becomes an extra occurrence with the master's duration, added as an exception to
                // the master's pattern.
                foreach (DateTime rdate in ici._rdates)
                {
                    if (!masterRP.IsValid(rdate, _storage.Info))
                    {
                        var apt = master.CopyForPattern();
                        apt.SetStart(rdate);
                        apt.SetDuration(master.Duration);
                        apt.ParentRecurrence = master;
                        apt.RecurrenceState = RecurrenceStateEnum.Exception;
                        if (master.Reminder != null)
                        {
                            apt.SetReminder();
                        }
                        masterRP.Exceptions.Add(apt);
                    }
                }
                if (corrections != null)
                {
                    foreach (var apt in corrections)
                    {
                        // A correction whose start falls on a different day than its RECURRENCE-ID
                        // counts as moved. The original slot is therefore recorded as removed, so
                        // the occurrence does not appear twice.
                        if (apt._iCalTempInfo._recurrenceId.Date != apt.Start.Date)
                        {
                            var removedApt = master.CopyForPattern();
                            removedApt.SetStart(apt._iCalTempInfo._recurrenceId);
                            removedApt.ParentRecurrence = master;
                            removedApt.RecurrenceState = RecurrenceStateEnum.Removed;
                            masterRP.RemovedOccurrences.Add(removedApt);
                        }
                        apt.ParentRecurrence = master;
                        apt.RecurrenceState = RecurrenceStateEnum.Exception;
                        masterRP.Exceptions.Add(apt);
                    }
                }
            }
            else
            {
                // The event has no usable pattern, only RDATEs. Each date becomes its own
                // non-recurring appointment at the RDATE's own time, or at the master's time of day
                // when the RDATE is only a day.
                foreach (DateTime date in ici._rdates)
                {
                    var apt = master.CopyForPattern();
                    apt.SetStart(date.TimeOfDay == TimeSpan.Zero ? date.Add(master.Start.TimeOfDay) : date);
                    apt.SetDuration(master.Duration);
                    apt.RecurrenceState = RecurrenceStateEnum.NotRecurring;
                    if (master.Reminder != null)
                    {
                        apt.SetReminder();
                    }
                    appointments.Add(apt);
                }
            }
            // Marks each pattern changed after its removed occurrences and exceptions were added
            // directly to its lists.
            foreach (RecurrencePattern pattern in patterns)
            {
                pattern.SetDirty();
            }
            return appointments;
        }

        /// <summary>
        /// Reads the properties of one VEVENT until END:VEVENT. At that point it resolves start,
        /// end, all-day state, comment and busy status, stores the raw recurrence data in
        /// _iCalTempInfo, adds the appointment to _appointments and returns true. It returns false
        /// at the first property it cannot parse, or when the stream ends before END:VEVENT. In
        /// both cases the partly read appointment is discarded.
        /// </summary>
        private bool ReadAppointment(StreamReader sr)
        {
            var apt = new Appointment();
            apt.ParentCollection = _storage.AppointmentStorage.Appointments;
            var info = new ICalImportInfo();
            // If the event has no DTSTART, the start keeps the default Start value of a new
            // Appointment.
            DateTime start = apt.Start;
            DateTime end = DateTime.MinValue;
            bool isAlldayEvent = false;
            string line = sr.ReadLine();
            var comment = string.Empty;
            bool statusPresent = false;
            var busyStatus = string.Empty;
            while (line != null)
            {
                if (line.Length == 0)
                {
                    line = sr.ReadLine();
                    continue;
                }
                string[] arr;
                // When a semicolon appears before the first colon, the property has parameters and
                // the line is split on both characters. For example, DTSTART;VALUE=DATE:<value>
                // becomes DTSTART, VALUE=DATE and <value>. In that form the parameter is at index
                // 1 and the value at index 2.
                if (line.IndexOf(';') > 0 && line.IndexOf(';') < line.IndexOf(':'))
                {
                    arr = line.Split(new char[] { ':', ';' });
                    if (arr.Length < 2)
                    {
                        //invalid format
                        return false;
                    }
                }
                else
                {
                    arr = line.Split(new char[] { ':' });
                    if (arr.Length < 2)
                    {
                        //invalid format
                        return false;
                    }
                    // Escapes are decoded here only for the plain NAME:VALUE form. Text properties
                    // decode the full value themselves from the first colon onward.
                    arr[1] = ReplaceEscapeChars(arr[1]);
                }

                switch (arr[0].ToUpper())
                {
                    case "UID":
                        // The upper-cased full UID is kept for grouping in Read. Only the part
                        // before '@' is tried as a GUID, so the appointment's Id is set only when
                        // that part parses as a GUID.
                        string uid = arr[1].ToUpper();
                        info._UID = uid;
                        if (uid.Contains("@"))
                        {
                            // Indexes into the original text by a position found in the
                            // upper-cased copy. Both strings have the same length, so the position
                            // is the same.
                            uid = arr[1].Remove(uid.IndexOf('@'));
                        }
                        Guid id;
                        if (Guid.TryParse(uid, out id))
                        {
                            apt.Id = id;
                        }
                        break;
                    case "DTSTART":
                        if (arr.Length != 2)
                        {
                            // VALUE=DATE marks a date-only start. Later, a missing DTEND then
                            // gives the event a length of one day.
                            if (arr[1].ToUpper().Trim() == "VALUE=DATE")
                            {
                                isAlldayEvent = true;
                            }
                            if (!ICalUtils.ParseTime(arr[2].ToUpper().Trim(), arr[1], out start))
                            {
                                //invalid format
                                return false;
                            }
                            break;
                        }
                        if (!ICalUtils.ParseTime(arr[1].ToUpper().Trim(), "", out start))
                        {
                            //invalid format
                            return false;
                        }
                        break;
                    case "DTEND":
                        if (arr.Length != 2)
                        {
                            if (!ICalUtils.ParseTime(arr[2].ToUpper().Trim(), arr[1], out end))
                            {
                                //invalid format
                                return false;
                            }
                            break;
                        }
                        if (!ICalUtils.ParseTime(arr[1].ToUpper().Trim(), "", out end))
                        {
                            //invalid format
                            return false;
                        }
                        break;
                    case "DESCRIPTION":
                        // Takes everything after the first colon, so colons inside the text are
                        // kept even when the split produced more parts.
                        apt.Body = ReplaceEscapeChars(line.Substring(line.IndexOf(':') + 1));
                        break;
                    case "SUMMARY":
                        apt.Subject = ReplaceEscapeChars(line.Substring(line.IndexOf(':') + 1));
                        break;
                    case "CLASS":
                        // Only the exact, case-sensitive value PUBLIC clears Private. Any other
                        // class value makes the appointment private.
                        if (arr[1] == "PUBLIC")
                        {
                            apt.Private = false;
                            break;
                        }
                        apt.Private = true;
                        break;
                    case "CATEGORIES":
                        {
                            string[] categories;
                            if (arr.Length != 2)
                            {
                                categories = arr[2].Split(new char[] { ',' });
                            }
                            else
                            {
                                categories = arr[1].Split(new char[] { ',' });
                            }
                            foreach (string category in categories)
                            {
                                var item = new Category();
                                // Backslashes become spaces before trimming. MergeItem then reuses
                                // an existing category whose text matches ignoring case, or adds
                                // this one to the category storage.
                                item.Text = category.Replace('\\', ' ').Trim();
                                item = MergeItem(_storage.CategoryStorage, item);
                                apt.Categories.Add(item);
                            }
                        }
                        break;
                    case "RESOURCES":
                        {
                            string[] resources;
                            if (arr.Length != 2)
                            {
                                resources = arr[2].Split(new char[] { ',' });
                            }
                            else
                            {
                                resources = arr[1].Split(new char[] { ',' });
                            }
                            foreach (string rec in resources)
                            {
                                var item = new Resource();
                                item.Text = rec.Replace('\\', ' ').Trim();
                                item = MergeItem(_storage.ResourceStorage, item);
                                apt.Resources.Add(item);
                            }
                        }
                        break;
                    case "LOCATION":
                        apt.Location = ReplaceEscapeChars(line.Substring(line.IndexOf(':') + 1));
                        break;
                    case "X-C1-CUSTOMDATA":
                        apt.CustomData = ReplaceEscapeChars(line.Substring(line.IndexOf(':') + 1));
                        break;
                    case "X-C1-APPTYPE":
                        apt.AppointmentType = ReplaceEscapeChars(line.Substring(line.IndexOf(':') + 1));
                        break;
                    case "COMMENT":
                        comment = ReplaceEscapeChars(line.Substring(line.IndexOf(':') + 1));
                        break;
                    case "X-C1-LABEL":
                        //import regarding the guid
                        var label = new Label(arr[2]);
                        label.SetId(new Guid(arr[1]));
                        label = MergeItem(_storage.LabelStorage, label);
                        apt.Label = label;
                        break;
                    case "PRIORITY":
                        int val = 5;
                        if (!Int32.TryParse(arr[1].Trim(), out val))
                        {
                            //invalid format
                            return false;
                        }
                        // Values below 5 give High, so 0 and 1 map to High. Exactly 5 gives
                        // Normal, and any value above 5 gives Low.
                        if (val < 5)
                        {
                            apt.Importance = ImportanceEnum.High;
                            break;
                        }
                        if (val == 5)
                        {
                            apt.Importance = ImportanceEnum.Normal;
                            break;
                        }
                        apt.Importance = ImportanceEnum.Low;
                        break;
                    case "X-C1-STATUS":
                        //import regarding the guid
                        var status = new Status(arr[2]);
                        status.SetId(new Guid(arr[1]));
                        status = MergeItem(_storage.StatusStorage, status);
                        apt.BusyStatus = status;
                        // An explicit X-C1-STATUS takes precedence, and it stops STATUS and TRANSP
                        // from being applied at END:VEVENT.
                        statusPresent = true;
                        break;
                    case "STATUS":
                        busyStatus = arr[1];
                        break;
                    case "TRANSP":
                        // STATUS and TRANSP write the same variable, so whichever appears later in
                        // the event decides the busy status. When _veltenor is set, TRANSP is
                        // skipped and STATUS alone applies.
                        if (_veltenor)
                        {
                            break;
                        }
                        //in other cases we 'll use STATUS
                        if (arr[1].ToUpper() == "OPAQUE")
                        {
                            busyStatus = "Busy";
                            break;
                        }
                        busyStatus = "Free";
                        break;
                    case "CONTACT":
                        var contact = new Contact();
                        if (arr.Length == 2)
                        {
                            contact.Text = arr[1];
                        }
                        else
                        {
                            contact.Text = arr[2];
                        }
                        contact = MergeItem(_storage.ContactStorage, contact);
                        apt.Links.Add(contact);
                        break;
                    case "RRULE":
                        // Rules are only collected here. The first one becomes the master pattern
                        // in GetAppointments, and any further ones become extra appointments.
                        if (!PatternInfo.ReadPattern(arr[1], info._patterns))
                        {
                            //invalid format
                            return false;
                        }
                        break;
                    case "RDATE":
                        if (arr.Length == 3)
                        {
                            // A value containing '/' is a list of periods. Periods are kept apart
                            // from single dates and expanded to whole days later in
                            // GetAppointments.
                            if (arr[2].Contains("/"))
                            {
                                if (!Period.ParsePeriodList(arr[2], info._rperiods, arr[1]))
                                {
                                    //invalid format
                                    return false;
                                }
                                break;
                            }
                            if (!ICalUtils.ParseTimeList(arr[2], info._rdates, arr[1]))
                            {
                                //invalid format
                                return false;
                            }
                            break;
                        }
                        if (!ICalUtils.ParseTimeList(arr[1], info._rdates, ""))
                        {
                            //invalid format
                            return false;
                        }
                        break;
                    case "EXDATE":
                        if (arr.Length != 3)
                        {
                            if (!ICalUtils.ParseTimeList(arr[1], info._exdates, ""))
                            {
                                //invalid format
                                return false;
                            }
                        }
                        else if (arr[2].Contains("/"))
                        {
                            if (!Period.ParsePeriodList(arr[2], info._experiods, arr[1]))
                            {
                                //invalid format
                                return false;
                            }
                        }
                        else if (!ICalUtils.ParseTimeList(arr[2], info._exdates, arr[1]))
                        {
                            //invalid format
                            return false;
                        }
                        //get corresponding datetime list from TimeList
                        var dates = new List<DateTime>();
                        // The whole list, earlier entries included, is reduced to dates without
                        // time. Exclusions therefore match on the day, not on the exact time.
                        foreach (DateTime date in info._exdates)
                        {
                            dates.Add(date.Date);
                        }
                        info._exdates = dates;
                        break;
                    case "EXRULE":
                        if (!PatternInfo.ReadPattern(arr[1], info._exrules))
                        {
                            //invalid format
                            return false;
                        }
                        break;
                    case "BEGIN":
                        switch (arr[1].ToUpper())
                        {
                            case "VALARM":
                                // ReadAlarm consumes the VALARM block from the same reader. Other
                                // nested BEGIN values are ignored, so their lines are read as if
                                // they were properties of this event.
                                if (!ICalUtils.ReadAlarm(sr, apt))
                                {
                                    //invalid format
                                    return false;
                                }
                                break;
                        }
                        break;
                    case "SEQUENCE":
                        int seq = 0;
                        // Unlike most properties, an unparsable SEQUENCE is not an error. The
                        // sequence keeps its previous value.
                        if (!Int32.TryParse(arr[1].Trim(), out seq))
                        {
                            //invalid format
                            break;
                        }
                        info._sequence = seq;
                        break;
                    case "RECURRENCE-ID":
                        // Any RANGE parameter shifts the value one position right. Only
                        // THISANDFUTURE sets the range, though. For example,
                        // RECURRENCE-ID;RANGE=THISANDFUTURE;TZID=X:<value> has four parts and is
                        // parsed from index 3 with TZID=X as the parameter.
                        bool thisAndFuture = arr[1].Contains("RANGE");
                        if (arr[1].Contains("THISANDFUTURE"))
                        {
                            info._range = RecurrenceRange.ThisAndFollowing;
                        }
                        int indx = thisAndFuture ? 3 : 2;
                        // When the length equals indx, the value carries no time zone parameter
                        // and is the last part.
                        if (arr.Length == indx)
                        {
                            if (!ICalUtils.ParseTime(arr[indx - 1].ToUpper().Trim(), "", out info._recurrenceId))
                            {
                                //invalid format
                                return false;
                            }
                            break;
                        }
                        if (!ICalUtils.ParseTime(arr[indx].ToUpper().Trim(), arr[indx - 1], out info._recurrenceId))
                        {
                            //invalid format
                            return false;
                        }
                        break;
                    case "END":
                        if (arr[1].ToUpper().Contains("VEVENT"))
                        {
                            apt.Start = start;
                            // Without DTEND, a date-only event lasts one day, and any other event
                            // gets zero length.
                            if (end == DateTime.MinValue)
                            {
                                if (isAlldayEvent)
                                {
                                    apt.End = apt.Start.AddDays(1);
                                }
                                else
                                {
                                    apt.End = apt.Start;
                                }
                            }
                            else
                            {
                                apt.End = end;
                            }
                            // An event that starts and ends at midnight and lasts at least a day
                            // is marked all-day, whether or not VALUE=DATE was used. For example,
                            // midnight to midnight two days later qualifies.
                            if (apt.Start.TimeOfDay.TotalMinutes == 0
                                && apt.End.TimeOfDay.TotalMinutes == 0
                                && apt.Duration.TotalDays >= 1)
                            {
                                apt.AllDayEvent = true;
                            }
                            // COMMENT goes into CustomData when no X-C1-CUSTOMDATA was read.
                            // Otherwise it goes into Tag if that is empty, and is dropped when
                            // both are taken.
                            if (!string.IsNullOrEmpty(comment))
                            {
                                if (string.IsNullOrEmpty(apt.CustomData))
                                {
                                    apt.CustomData = comment;
                                }
                                else if (apt.Tag == null)
                                {
                                    apt.Tag = comment;
                                }
                            }
                            if (!statusPresent && !string.IsNullOrEmpty(busyStatus))
                            {
                                var item = new Status();
                                item.Text = busyStatus;
                                item = MergeItem(_storage.StatusStorage, item);
                                apt.BusyStatus = item;
                            }
                            apt._iCalTempInfo = info;
                            _appointments.Add(apt);
                            return true;
                        }
                        break;
                }
                line = sr.ReadLine();
            }
            // Reached when the stream ends before END:VEVENT.
            return false;
        }

        /// <summary>
        /// Decodes the escapes for comma, semicolon, newline and carriage return. Other backslash
        /// sequences stay as they are.
        /// </summary>
        private string ReplaceEscapeChars(string source)
        {
            string result = source.Replace("\\,", ",");
            result = result.Replace("\\;", ";");
            result = result.Replace("\\n", "\n");
            result = result.Replace("\\r", "\r");
            return result;
        }

        /// <summary>
        /// Returns the storage's existing object that matches obj, or adds obj to the storage and
        /// returns it. Matching tries the Id first (when it is not empty), then the Index (when it
        /// is not -1), then the Text compared ignoring case.
        /// </summary>
        private static T MergeItem<T, TMappingCollection>(BaseStorage<T, TMappingCollection> storage, T obj)
            where T : BaseObject, new()
            where TMappingCollection : MappingCollectionBase<T>, new()
        {
            T reslt = null;
            if (!obj.Id.Equals(Guid.Empty) && storage.Objects.Contains(obj.Id))
            {
                reslt = storage.Objects[obj.Id];
            }
            else if (obj.Index != -1 && storage.Objects.Contains(obj.Index))
            {
                reslt = storage.Objects.FindByIndex(obj.Index);
            }
            else
            {
                foreach (T itm in storage.Objects)
                {
                    if (itm.Text.ToUpper().Equals(obj.Text.ToUpper()))
                    {
                        reslt = itm;
                        break;
                    }
                }
            }
            if (reslt != null)
            {
                return reslt;
            }
            // A new object gets a fresh GUID only when it has none and the storage maps an Id.
            if (obj.Id.Equals(Guid.Empty))
            {
                var mapping = storage.Mappings;
                if (mapping.IdMapping.IsMapped)
                {
                    obj.Id = Guid.NewGuid();
                }
            }
            storage.Objects.Add(obj);
            return obj;
        }

        #endregion VEVENT
    }
}
