/*
 * Reads and writes appointments as iCalendar text. Export buffers a VCALENDAR header, one block
 * per appointment from ICalUtils and a footer in memory, then hands that buffer to ICalUtils.Fold
 * with the destination stream; a time zone block is added only when Preprocess found a recurring
 * appointment. Import runs in passes: the source is unfolded into memory, ReadTimeZones hands each
 * VTIMEZONE block to ICalTimeZoneInfo and copies the other lines to a second buffer, and Read
 * parses that buffer, with ReadAppointment turning each VEVENT into an Appointment that carries
 * its raw recurrence data in _iCalTempInfo. Read then groups events by UID, picks a master per
 * group and calls GetAppointments to turn RRULE, RDATE, EXDATE, EXRULE and RECURRENCE-ID data into
 * patterns, removed occurrences and exceptions. Categories, resources, labels, statuses and
 * contacts named in events are looked up or added in the shared storage through MergeItem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
    internal class ICalExchanger : MisaViaExchanger
    {
        /// <summary>
        /// Set by Preprocess when any appointment in the export list recurs; WriteHeader reads it
        /// to decide on the time zone block, so it reflects the list as of the last Preprocess
        /// call.
        /// </summary>
        private bool _tzNeeded = false;
        /// <summary>
        /// Set when a VTIMEZONE or VEVENT block fails to parse; the scan keeps going, and Read
        /// throws at the end of its event loop if it is set.
        /// </summary>
        private bool _importErrorPresent = false;
        /// <summary>
        /// True when the first line Read sees contains both "PRODID" and the same producer token
        /// that WriteHeader writes; while set, TRANSP lines are ignored in ReadAppointment.
        /// </summary>
        private bool _veltenor = false;

        public ICalExchanger(MisaViaStorage storage) : base(storage)
        {
        }

        /// <summary>
        /// Everything goes to a UTF-8 memory buffer first, in the order header, one
        /// ICalUtils.WriteAppointment block per appointment, ICalUtils.WriteFooter, and only then
        /// is passed to ICalUtils.Fold together with the destination stream.
        /// </summary>
        protected override void ExportInternal(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, Encoding.UTF8);
            WriteHeader(sw);
            foreach (Appointment app in _appointments)
                ICalUtils.WriteAppointment(sw, app);
            ICalUtils.WriteFooter(sw);
            ICalUtils.Fold(ms, stream);
        }

        /// <summary>
        /// Import works on memory copies in two passes: ICalUtils.Unfold writes the source into ms,
        /// ReadTimeZones consumes the VTIMEZONE blocks and returns every other line in ms2, and
        /// Read parses ms2.
        /// </summary>
        protected override void ImportInternal(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            ICalUtils.Unfold(stream, ms);

            StreamReader sr = new StreamReader(ms);

            MemoryStream ms2 = ReadTimeZones(sr);

            // ReadTimeZones returns ms2 positioned at its end; without rewinding, Read's first
            // ReadLine would return null.
            ms2.Seek(0, SeekOrigin.Begin);
            sr = new StreamReader(ms2);
			Read(sr);
            ms2.Dispose();
        }

        /// <summary>
        /// Only checks whether any appointment recurs; the full argument is not used, and the loop
        /// stops at the first recurring appointment.
        /// </summary>
        protected override void Preprocess(bool full)
        {
            _tzNeeded = false;
            foreach (Appointment app in _appointments)
                if (app.IsRecurring)
                {
                    _tzNeeded = true;
                    break;
                }
        }

        /// <summary>
        /// Writes the VCALENDAR opening, product id, version 2.0 and METHOD:PUBLISH lines; the time
        /// zone block follows only when _tzNeeded is true, so Preprocess must have run on the
        /// current list for it to be right.
        /// </summary>
        private void WriteHeader(StreamWriter sw)
        {
            sw.WriteLine("BEGIN:VCALENDAR");
            sw.WriteLine("PRODID:-//VelteNor.com//MisaVia.2.0.20071.0//EN");
            sw.WriteLine("VERSION:2.0");
            sw.WriteLine("METHOD:PUBLISH");
            if (_tzNeeded)
                ICalTimeZoneWriter.WriteTimeZone(sw);
        }

        /// <summary>
        /// Always throws an ApplicationException whose message is localized for the storage's
        /// culture, so statements placed after a call to it are never reached.
        /// </summary>
        private void ThrowInalidVCalInfo()
        {
            throw new ApplicationException(Strings.MisaVia.Exceptions.Item("InvalidVCALInformation", _storage.Info.CultureInfo));
        }

        #region Reading methods

        /// <summary>
        /// First import pass. Requires the first line to contain BEGIN:VCALENDAR ignoring case,
        /// then copies each later line to a new memory stream, except VTIMEZONE blocks, which
        /// ICalTimeZoneInfo.ReadTimeZone reads directly from sr.
        /// </summary>
        private MemoryStream ReadTimeZones(StreamReader sr)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            _importErrorPresent = false;
            // This BEGIN:VCALENDAR line is checked but never copied, so the returned stream starts
            // at the line after it.
            string str = sr.ReadLine();
            if (str == null || str.ToUpper().Contains("BEGIN:VCALENDAR") == false)
                ThrowInalidVCalInfo();
            while (true)
            {
                str = sr.ReadLine();
                if (str == null)
                    break;
                if (string.IsNullOrEmpty(str))
                    continue;

                // The split only tests the property name: "BEGIN:VTIMEZONE" gives
                // ["BEGIN","VTIMEZONE"], while a line with no colon gives one part and is dropped
                // without being copied.
                string[] parts = str.Split(':');
                if (parts.Length < 2)
                    continue;
                if (parts[0].ToUpper() == "BEGIN" && parts[1].ToUpper() == "VTIMEZONE")
                {
                        // A failed time zone is recorded, but the scan goes on and the remaining
                        // lines are still copied.
                        if (ICalTimeZoneInfo.ReadTimeZone(sr, _storage) == false)
                            _importErrorPresent = true;
                }
                else
                    sw.WriteLine(str);
            }
            // Flush moves the writer's buffered text into ms; the stream is returned at its end
            // position, so the caller has to seek to the start before reading.
            sw.Flush();
            return ms;
        }

        /// <summary>
        /// Second import pass. Parses the buffer from ReadTimeZones up to END:VCALENDAR, letting
        /// ReadAppointment add one Appointment per VEVENT to _appointments, then rebuilds
        /// _appointments by grouping events on UID and resolving each group into a master plus
        /// generated occurrences.
        /// </summary>
        private void Read(StreamReader sr)
        {
            _importErrorPresent = false;
            _veltenor = false;
            string str = sr.ReadLine();
            // Because ReadTimeZones drops the BEGIN:VCALENDAR line, this is normally the line
            // right after it, checked here for the exporter's own PRODID.
            if (str.Contains("PRODID") && str.Contains("VelteNor"))
                _veltenor = true;
            
            bool completed = false;
            while (!completed)
            {
                str = sr.ReadLine();
                // Running out of lines before END:VCALENDAR counts as invalid data.
                if (str == null)
                {
                    ThrowInalidVCalInfo();
                    return;
                }
                if (string.IsNullOrEmpty(str))
                    continue;

                string[] parts = str.Split(':');
                // Unlike in ReadTimeZones, a non-empty line without a colon is fatal here.
                if (parts.Length < 2)
                    ThrowInalidVCalInfo();

                switch (parts[0].ToUpper())
                {
                    // Only VEVENT blocks are parsed as units; lines inside any other block fall
                    // through one by one and are ignored unless they are END:VCALENDAR.
                    case "BEGIN":
                        if (parts[1].ToUpper() == "VEVENT" && ReadAppointment(sr) == false)
                            _importErrorPresent = true;
                        break;
                    case "END":
                        if (parts[1].ToUpper() == "VCALENDAR")
                            completed = true;
                        break;
                }
            }
            // Raised only after the whole calendar has been read, so every VEVENT that did parse
            // has already been added to _appointments.
            if (_importErrorPresent)
                throw new ApplicationException(Strings.MisaVia.Exceptions.Item("NotAllInforImported", _storage.Info.CultureInfo));
            // Events sharing a UID are a master and its RECURRENCE-ID or re-sequenced versions.
            // ReadAppointment stores UIDs upper-case, so matching ignores case; an event with no
            // UID gets a fresh GUID and forms a group of its own.
            Dictionary<string, List<Appointment>> apps = new Dictionary<string,List<Appointment>>();
            foreach (Appointment app in _appointments)
            {
                string uid = app._iCalTempInfo._UID;
                if (string.IsNullOrEmpty(uid))
                    uid = Guid.NewGuid().ToString();
                if (apps.ContainsKey(uid) == false)
                    apps.Add(uid, new List<Appointment>());
                apps[uid].Add(app);
            }
            // The list is rebuilt from the groups; Dictionary enumeration order is not guaranteed
            // to follow file order.
            _appointments.Clear();
            foreach (string key in apps.Keys)
            {
                List<Appointment> linkedApps = apps[key];
                //only one item
                if (linkedApps.Count == 1)
                {
                    // A lone event is its own master; GetAppointments returns an empty list when
                    // it has no RRULE or RDATE, so the loop below may add nothing.
                    Appointment app = linkedApps[0];
                    _appointments.Add(app);
                    List<Appointment> appts = GetAppointments(app, null);
                    foreach (Appointment appt in appts)
                        _appointments.Add(appt);
                }
                else
                { 
                    //multiple items
                    Appointment master = null;
                    // The master is an event with SEQUENCE 0 and no RECURRENCE-ID; the loop has no
                    // break, so if several qualify the last one wins.
                    foreach (Appointment app in linkedApps)
                        if (app._iCalTempInfo._sequence == 0 && app._iCalTempInfo._recurrenceId == DateTime.MinValue)
                            master = app;
                    if (master != null)
                        linkedApps.Remove(master);
                    // Without a recurring master the group is treated as revisions of one event,
                    // and only one of them is kept.
                    if (master == null || (master._iCalTempInfo._patterns.Count == 0 && master._iCalTempInfo._rdates.Count == 0))
                    {
                        if (master == null)
                        {
                            master = linkedApps[0];
                            linkedApps.RemoveAt(0);
                        }
                        // Keeps the highest SEQUENCE with a strict comparison, so on a tie the
                        // earlier event stays. Example: a master with 0 and others with 2 and 1
                        // leaves the one with 2, and every other event in the group is dropped.
                        int sequence = master._iCalTempInfo._sequence;
                        foreach (Appointment app in linkedApps)
                        {
                            if (sequence < app._iCalTempInfo._sequence)
                            {
                                master = app;
                                sequence = app._iCalTempInfo._sequence;
                            }
                        }
                        _appointments.Add(master);
                    }
                    else
                    {
                        //with recurrence (master._iCalTempInfo._patterns.Count > 0 || master._iCalTempInfo._rdates.Count > 0)
                        List<Appointment> cors = new List<Appointment>();
                        //fix corrections
                        cors.Add(linkedApps[0]);
                        // The group had at least two events and only the master was removed, so at
                        // least one correction is left to seed the list.
                        linkedApps.RemoveAt(0);
                        // cors ends with one event per RECURRENCE-ID: a later event with the same
                        // id replaces the kept one only when its SEQUENCE is strictly higher, and
                        // a new id is appended. Example: A with seq 1, A with seq 3, B with seq 0
                        // leaves A with seq 3 and B.
                        foreach (Appointment app in linkedApps)
                        {
                            int sequence = app._iCalTempInfo._sequence;
                            DateTime recurrenceId = app._iCalTempInfo._recurrenceId;
                            
                            bool found = false;
                            for (int i = 0; i < cors.Count; i++)
                            {
                                if (recurrenceId == cors[i]._iCalTempInfo._recurrenceId)
                                {
                                    if (sequence > cors[i]._iCalTempInfo._sequence)
                                        cors[i] = app;
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false)
                                cors.Add(app);
                        }
                        // The master is listed before the occurrences GetAppointments generates
                        // for it.
                        _appointments.Add(master);
                        List<Appointment> appts = GetAppointments(master, cors);
                        foreach (Appointment appt in appts)
                            _appointments.Add(appt);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the raw recurrence data in master._iCalTempInfo into recurrence objects and
        /// returns any extra appointments it creates. It consumes the info as it goes: the RRULE
        /// list shrinks to one entry and the EXRULE and period lists are emptied.
        /// </summary>
        private List<Appointment> GetAppointments(Appointment master, List<Appointment> corrections)
        {
            List<Appointment> patterns = new List<Appointment>();
            ICalImportInfo info = master._iCalTempInfo;
            //not recurring
            if (info._patterns.Count == 0 && info._rdates.Count == 0)
                return patterns;
            //recurring
            List<RecurrencePattern> rpts = new List<RecurrencePattern>();
            // rpt tracks the last pattern filled below; if any RRULE was read it ends as the
            // master's own pattern.
            RecurrencePattern rpt = null;
            // Each RRULE after the first becomes its own appointment copied from the master; index
            // 1 is removed each time, so only the first rule is left for the master. Example:
            // three RRULEs yield two returned copies plus the master's pattern.
            while (info._patterns.Count > 1)
            {
                Appointment ap = new Appointment();
                ap.CopyFrom(master, false);
                rpt = ap.GetRecurrencePattern();
                info._patterns[1].FillPattern(rpt, _storage.Info);
                rpts.Add(rpt);
                patterns.Add(ap);

                info._patterns.RemoveAt(1);
            }
            //pattern exceptions
            List<Appointment> peExs = new List<Appointment>();
            List<RecurrencePattern> peEx = new List<RecurrencePattern>();
            // Each EXRULE is filled into a pattern on a throwaway copy of the master only to
            // enumerate its dates; the copies in peExs are not returned.
            while (info._exrules.Count > 0)
            {
                Appointment ap = new Appointment();
                ap.CopyFrom(master, false);
                rpt = ap.GetRecurrencePattern();
                info._exrules[0].FillPattern(rpt, _storage.Info);
                peEx.Add(rpt);
                peExs.Add(ap);
                info._exrules.RemoveAt(0);
            }
            //single pattern
            if (info._patterns.Count > 0)
            {
                rpt = master.GetRecurrencePattern();
                info._patterns[0].FillPattern(rpt, _storage.Info);
                rpts.Add(rpt);
            }

            // Dates generated by each EXRULE between the master pattern's start and end dates are
            // merged into the EXDATE list without duplicates.
            while (peEx.Count > 0)
            {
                //Pattern's exceptions have no appointment information
                foreach (DateTime date in peEx[0].GetValidDates(rpt.PatternStartDate, rpt.PatternEndDate, _storage.Info))
                    if (info._exdates.Contains(date) == false)
                        info._exdates.Add(date);
                peEx.RemoveAt(0);
            }
            while (info._experiods.Count > 0)
            {
                // An excluded period excludes every calendar day it touches, end day included: a
                // period from 14:00 on one day to 09:00 two days later adds those three dates.
                for (DateTime date = info._experiods[0].Start.Date; date <= info._experiods[0].End.Date; date = date.AddDays(1))
                    if (info._exdates.Contains(date) == false)
                        info._exdates.Add(date);
                info._experiods.RemoveAt(0);
            }
            while (info._rperiods.Count > 0)
            {
                // RDATE periods are expanded the same way, adding midnight of each day they touch
                // to the RDATE list.
                for (DateTime date = info._rperiods[0].Start.Date; date <= info._rperiods[0].End.Date; date = date.AddDays(1))
                    if (info._rdates.Contains(date) == false)
                        info._rdates.Add(date);
                info._rperiods.RemoveAt(0);
            }

            // An excluded date cancels an RDATE only when that RDATE sits at midnight, since the
            // lookup uses date.Date; Remove drops one matching entry.
            foreach (DateTime date in info._exdates)
                if (info._rdates.Contains(date.Date) == true)
                    info._rdates.Remove(date.Date);
            // Each excluded date that a pattern would generate becomes a Removed occurrence on
            // that pattern, cloned from the pattern's own appointment, so the extra RRULE copies
            // get their own removals.
            foreach (DateTime date in info._exdates)
                foreach (RecurrencePattern rpt1 in rpts)
                    if (rpt1.IsValid(date, _storage.Info))
                    {
                        Appointment ap2 = rpt1.ParentAppointment.CloneForException();
                        ap2.SetStart(date);
                        ap2.ParentRecurrence = rpt1.ParentAppointment;
                        ap2.RecurrenceState = RecurrenceStateEnum.Removed;
                        rpt1.RemovedOccurrences.Add(ap2);
                    }
            
            // When a pattern was filled, RDATE entries and corrections attach to rpt; when none
            // was, rpt is null and each RDATE becomes a separate non-recurring appointment.
            if (rpt != null)
            {
                //pattern based
                foreach (DateTime date in info._rdates)
                    if (rpt.IsValid(date, _storage.Info) == false)
                    {
                        // An RDATE the pattern already produces is skipped; any other becomes an
                        // exception with the master's duration and, when the master has a
                        // reminder, a reminder of its own.
                        Appointment ap2 = master.CloneForException();
                        ap2.SetStart(date);
                        ap2.SetDuration(master.Duration);
                        ap2.ParentRecurrence = master;
                        ap2.RecurrenceState = RecurrenceStateEnum.Exception;
                        if (master.Reminder != null)
                            ap2.SetReminder();
                        rpt.Exceptions.Add(ap2);
                    }
                if (corrections != null)
                {
                    //corrections
                    foreach (Appointment app in corrections)
                    {
                        // A correction moved to another day also needs its original slot, taken
                        // from RECURRENCE-ID, marked Removed; one on the same day only stands in
                        // as an exception.
                        if (app._iCalTempInfo._recurrenceId.Date != app.Start.Date)
                        {
                            Appointment ap = master.CloneForException();
                            ap.SetStart(app._iCalTempInfo._recurrenceId);
                            ap.ParentRecurrence = master;
                            ap.RecurrenceState = RecurrenceStateEnum.Removed;
                            rpt.RemovedOccurrences.Add(ap);
                        }
                        app.ParentRecurrence = master;
                        app.RecurrenceState = RecurrenceStateEnum.Exception;
                        rpt.Exceptions.Add(app);
                    }
                }
            }
            else
            {
                //RDate based
                foreach (DateTime date in info._rdates)
                {
                    Appointment ap = master.CloneForException();
                    // A date-only RDATE at midnight takes the master's time of day: with the
                    // master starting at 09:30 it becomes 09:30 that day, while an RDATE that has
                    // a time is used as is.
                    ap.SetStart(date.TimeOfDay == TimeSpan.Zero ? date.Add(master.Start.TimeOfDay) : date);
                    ap.SetDuration(master.Duration);
                    ap.RecurrenceState = RecurrenceStateEnum.NotRecurring;
                    if (master.Reminder != null)
                        ap.SetReminder();
                    patterns.Add(ap);
                }
            }
            // Every pattern built here, including those on the extra RRULE copies, is marked dirty
            // after its exceptions and removals were added.
            foreach (RecurrencePattern rpt1 in rpts)
                rpt1.SetDirty();
            
            return patterns;
        }

        /// <summary>
        /// Reads one VEVENT from sr, positioned just after its BEGIN line, up to END:VEVENT.
        /// Properties go onto a new Appointment as they arrive, while recurrence data collects in
        /// an ICalImportInfo attached at the end. Returns false on any parse failure, leaving sr
        /// inside the event, or when input ends first; on success the appointment is added to
        /// _appointments.
        /// </summary>
        private bool ReadAppointment(StreamReader sr)
        {
            Appointment app = new Appointment();
            app.ParentCollection = _storage.AppointmentStorage.Appointments;
            ICalImportInfo info = new ICalImportInfo();
            // start defaults to the new appointment's Start, so an event without DTSTART keeps it;
            // end stays MinValue to mean no DTEND was read.
            DateTime start = app.Start, end = DateTime.MinValue;
            bool allDay = false;
            string str;
            string comment = string.Empty;
            bool statusRead = false;
            string status = string.Empty;

            for (str = sr.ReadLine(); str != null; str = sr.ReadLine())
            {
                if (string.IsNullOrEmpty(str))
                    continue;

                string[] parts;
                // Parameters are split out only when a ';' after index 0 comes before the first
                // ':'. "DTSTART;VALUE=DATE:x" gives name, parameter and value parts, while
                // "SUMMARY:a;b" is split on ':' alone.
                if ((str.IndexOf(';') > 0) && (str.IndexOf(';') < str.IndexOf(':')))
                {
                    parts = str.Split(new char[] { ':', ';' });
                    if (parts.Length < 2)
                        return false;
                }
                else
                {
                	parts = str.Split(new char[] { ':' });
					if (parts.Length < 2)
						return false;
					// Escapes are decoded only in the unparameterized form; a value holding
					// further colons is split again, which is why the text properties below
					// re-read everything after the first colon.
					parts[1] = ReplaceEscapeChars(parts[1]);
                }
                switch (parts[0].ToUpper())
                {
                    case "UID":
                        // The UID is stored upper-case for grouping in Read; only the part before
                        // any '@' is tried as a GUID, and the appointment keeps its default Id if
                        // that parse fails.
                        string s = parts[1].ToUpper();
                        info._UID = s;
                        if (s.Contains("@"))
                            s = parts[1].Remove(s.IndexOf('@'));
                        Guid guid;
                        if (Guid.TryParse(s, out guid))
                            app.Id = guid;
                        break;
                    case "DTSTART":
                        // Two parts means no parameters; otherwise parts[1] is the first
                        // parameter, passed to ICalUtils.ParseTime, and parts[2] the value.
                        // VALUE=DATE marks the event all-day, which matters below when DTEND is
                        // missing.
                        if (parts.Length == 2)
                        {
                            //Timezone is local without DST information
                            if (ICalUtils.ParseTime(parts[1].ToUpper().Trim(), "", out start) == false)
                                return false;
                        }
                        else
                        {
                            //assume RFC2445 format
                            if (parts[1].ToUpper().Trim() == "VALUE=DATE")
                                allDay = true;
                            if (ICalUtils.ParseTime(parts[2].ToUpper().Trim(), parts[1], out start) == false)
                                return false;
                        }
                        break;
                    case "DTEND":
                        if (parts.Length == 2)
                        {
                            //Timezone is local without DST information
                            if (ICalUtils.ParseTime(parts[1].ToUpper().Trim(), "", out end) == false)
                                return false;
                        }
                        else
                        {
                            //assume RFC2445 format
                            if (ICalUtils.ParseTime(parts[2].ToUpper().Trim(), parts[1], out end) == false)
                                return false;
                        }
                        break;
                    case "DESCRIPTION":
                        // Takes everything after the first colon so further colons survive, then
                        // decodes escapes; any parameters go with the name.
                        app.Body = ReplaceEscapeChars(str.Substring(str.IndexOf(':') + 1));
                        break;
                    case "SUMMARY":
                        app.Subject = ReplaceEscapeChars(str.Substring(str.IndexOf(':') + 1));
                        break;
                    case "CLASS":
                        // Only the exact upper-case value PUBLIC clears Private; PRIVATE,
                        // CONFIDENTIAL or any other value sets it.
                        if (parts[1] == "PUBLIC")
                            app.Private = false;
                        else 
                            app.Private = true;
                        break;
                    case "CATEGORIES":
                        string[] cats;
                        if (parts.Length == 2)
                            cats = parts[1].Split(new char[] { ',' });
                        else
                            cats = parts[2].Split(new char[] { ',' });
                        // Each comma-separated name has backslashes turned into spaces and is
                        // trimmed, then merged, so an existing category with the same id, index or
                        // text is reused instead of duplicated.
                        for (int i = 0; i < cats.Length; i++)
                        {
                            string name = cats[i];
                            Category cat = new Category();
                            cat.Text = name.Replace('\\', ' ').Trim();
                            cat = MergeItem<Category, BaseObjectMappingCollection<Category>>(_storage.CategoryStorage, cat);
                            app.Categories.Add(cat);
                        }
                        break;
                    case "RESOURCES":
                        string[] ress;
                        if (parts.Length == 2)
                            ress = parts[1].Split(new char[] { ',' });
                        else
                            ress = parts[2].Split(new char[] { ',' });
                        for (int i = 0; i < ress.Length; i++)
                        {
                            string name = ress[i];
                            Resource res = new Resource();
                            res.Text = name.Replace('\\', ' ').Trim();
                            res = MergeItem<Resource, BaseObjectMappingCollection<Resource>>(_storage.ResourceStorage, res);
                            app.Resources.Add(res);
                        }
                        break;
                    case "LOCATION":
                        app.Location = ReplaceEscapeChars(str.Substring(str.IndexOf(':') + 1));
                        break;
                    case "X-C1-CUSTOMDATA":
                        app.CustomData = ReplaceEscapeChars(str.Substring(str.IndexOf(':') + 1));
                        break;
                    case "X-C1-APPTYPE":
                        app.AppointmentType = ReplaceEscapeChars(str.Substring(str.IndexOf(':') + 1));
                        break;
                    case "COMMENT":
                        comment = ReplaceEscapeChars(str.Substring(str.IndexOf(':') + 1));
                        break;
                    case "X-C1-LABEL":
                        // Expects NAME;guid:text, giving the id in parts[1] and the text in
                        // parts[2]; the Guid constructor throws FormatException on a malformed id,
                        // and nothing here catches it.
                        Label label = new Label(parts[2]);
                        label.SetId(new Guid(parts[1]));
                        label = MergeItem<Label, BaseObjectMappingCollection<Label>>(_storage.LabelStorage, label);
                        app.Label = label;
                        break;
                    case "PRIORITY":
                        // Maps around 5: below 5, including 0, is High, 5 is Normal and above 5 is
                        // Low, so 1 gives High and 9 gives Low. A non-numeric value fails the
                        // whole event.
                        int prior = 5;
                        if (Int32.TryParse(parts[1].Trim(), out prior))
                        {
                            if (prior < 5)
                                app.Importance = ImportanceEnum.High;
                            else if (prior == 5)
                                app.Importance = ImportanceEnum.Normal;
                            else
                                app.Importance = ImportanceEnum.Low;
                        }
                        else
                            return false;
                        break;
                    case "X-C1-STATUS":
                        Status st = new Status(parts[2]);
                        st.SetId(new Guid(parts[1]));
                        st = MergeItem<Status, BaseObjectMappingCollection<Status>>(_storage.StatusStorage, st);
                        app.BusyStatus = st;
                        // A status read here wins; STATUS and TRANSP values are then ignored at
                        // END:VEVENT.
                        statusRead = true;
                        break;
                    case "STATUS":
                        // STATUS and TRANSP write the same variable, so whichever appears later in
                        // the event wins.
                        status = parts[1];
                        break;
                    case "TRANSP":
                        // TRANSP is skipped for files carrying the exporter's own PRODID;
                        // otherwise OPAQUE maps to Busy and any other value to Free.
                        if (_veltenor)
                            break;
                        if (parts[1].ToUpper() == "OPAQUE")
                            status = "Busy";
                        else
                            status = "Free";
                        break;
                    case "CONTACT":
                        Contact cont = new Contact();
                        if (parts.Length == 2)
                            cont.Text = parts[1];
                        else
                            cont.Text = parts[2];
                        cont = MergeItem<Contact, BaseObjectMappingCollection<Contact>>(_storage.ContactStorage, cont);
                        app.Links.Add(cont);
                        break;
                    case "RRULE":
                        // Each RRULE is appended; GetAppointments later puts the first on the
                        // master and each further one on a copy.
                        if (PatternInfo.ReadPattern(parts[1], info._patterns) == false)
                            return false;
                        break;
                    case "RDATE":
                        // Three parts means a parameter sits in parts[1]; a '/' in the value marks
                        // start/end periods, which GetAppointments later expands day by day.
                        if (parts.Length == 3)
                        {
                            if (parts[2].Contains("/"))
                            { // period
                                if (Period.ParsePeriodList(parts[2], info._rperiods, parts[1]) == false)
                                    return false;
                            }
                            else
                            { //dates
								if (!ICalUtils.ParseTimeList(parts[2], info._rdates, parts[1]))
									return false;
                            }
                        }
                        else
                            if (ICalUtils.ParseTimeList(parts[1], info._rdates, "") == false)
                                return false;
                        break;
                    case "EXDATE":
                        if (parts.Length == 3)
                        {
                            if (parts[2].Contains("/"))
                            { // period
                                if (Period.ParsePeriodList(parts[2], info._experiods, parts[1]) == false)
                                    return false;
                            }
                            else
                            { //dates
								if (!ICalUtils.ParseTimeList(parts[2], info._exdates, parts[1]))
									return false;
                            }
                        }
                        else
                            if (ICalUtils.ParseTimeList(parts[1], info._exdates, "") == false)
                                return false;
                        //remove times from list
                        List<DateTime> exdts = new List<DateTime>();
                        // Times are stripped from the whole EXDATE list after each line, so
                        // exclusions work per calendar day, matching the day-based comparisons in
                        // GetAppointments.
                        foreach (DateTime dt in info._exdates)
                            exdts.Add(dt.Date);
                        info._exdates = exdts;
                        break;
                    case "EXRULE":
                        if (PatternInfo.ReadPattern(parts[1], info._exrules) == false)
                            return false;
                        break;
                    case "BEGIN":
                        // A VALARM block is handed to ICalUtils.ReadAlarm with the same reader;
                        // other nested blocks are not consumed, and their lines are read as
                        // properties of this event.
                        if (parts[1].ToUpper() == "VALARM")
                            if (ICalUtils.ReadAlarm(sr, app) == false)
                                return false;
                        break;
                    case "SEQUENCE":
                        int iSequence = 0;
                        // Unlike PRIORITY, a non-numeric SEQUENCE is ignored and leaves the
                        // default 0.
                        if (Int32.TryParse(parts[1].Trim(), out iSequence))
                            info._sequence = iSequence;
                        break;
                    case "RECURRENCE-ID":
                        // RANGE shifts the value one part right:
                        // "RECURRENCE-ID;RANGE=THISANDFUTURE;TZID=X:v" splits into four parts, so
                        // parts[3] is parsed with parts[2], while
                        // "RECURRENCE-ID;RANGE=THISANDFUTURE:v" has three, equal to
                        // valueFormatPos, so parts[2] is parsed without a parameter. Only
                        // THISANDFUTURE sets _range to 1.
                        bool hasRange = parts[1].Contains("RANGE");
                        if (parts[1].Contains("THISANDFUTURE"))
                            info._range = 1;
                        int valueFormatPos = hasRange ? 3 : 2;
                        if (parts.Length == valueFormatPos)
                        {
                            //Timezone is local without DST information
                            if (ICalUtils.ParseTime(parts[valueFormatPos - 1].ToUpper().Trim(), "", out info._recurrenceId) == false)
                                return false;
                        }
                        else
                        {
                            //assume RFC2445 format
                            if (ICalUtils.ParseTime(parts[valueFormatPos].ToUpper().Trim(), parts[valueFormatPos - 1], out info._recurrenceId) == false)
                                return false;
                        }
                        break;
                    case "END":
                        // Uses Contains, so any END value mentioning VEVENT finishes the event.
                        if (parts[1].ToUpper().Contains("VEVENT"))
                        {
                            // Example: DTSTART;VALUE=DATE with no DTEND runs from midnight to the
                            // next midnight and is marked AllDayEvent below; a timed event from
                            // one midnight to a later midnight is marked the same way.
                            app.Start = start;
                            // Without DTEND an all-day event lasts one day and a timed one gets
                            // zero duration.
                            if (end == DateTime.MinValue)
                                if (allDay)
                                    app.End = app.Start.AddDays(1);
                                else
                                    app.End = app.Start;
                            else
                                app.End = end;
                            //All-Day event?
                            if (app.Start.TimeOfDay.TotalMinutes == 0 && app.End.TimeOfDay.TotalMinutes == 0)
                                if (app.Duration.TotalDays >= 1)
                                    app.AllDayEvent = true;
                            
                            // COMMENT goes to CustomData when X-C1-CUSTOMDATA left it empty,
                            // otherwise to Tag if that is unset, and is dropped if both are taken.
                            if (string.IsNullOrEmpty(comment) == false)
                            {
                                if (string.IsNullOrEmpty(app.CustomData))
                                    app.CustomData = comment;
                                else
                                    if (app.Tag == null)
                                        app.Tag = comment;
                            }

                            // STATUS or TRANSP text becomes a Status merged by text into the
                            // status storage, only when no X-C1-STATUS line was read.
                            if (statusRead == false && string.IsNullOrEmpty(status) == false)
                            {
                                Status st2 = new Status();
                                st2.Text = status;
                                st2 = MergeItem<Status, BaseObjectMappingCollection<Status>>(_storage.StatusStorage, st2);
                                app.BusyStatus = st2;
                            }

                            // The import info stays on the appointment for Read's UID grouping and
                            // for GetAppointments.
                            app._iCalTempInfo = info;
                            _appointments.Add(app);
                            return true;
                        }
                        break;
                }
            }
            // Reached when the input ends before END:VEVENT.
            return false;
        }

        private string ReplaceEscapeChars(string source)
        {
            // Replaces backslash-comma, backslash-semicolon, backslash-n and backslash-r with
            // their characters: "a\,b\nc" becomes "a,b", a line break, then "c". Upper-case \N and
            // doubled backslashes are left unchanged.
            return source.Replace("\\,", ",").Replace("\\;", ";").Replace("\\n", "\n").Replace("\\r", "\r");
        }
        #endregion

        /// <summary>
        /// Returns the storage object matching obj, or adds obj and returns it. Lookup order is a
        /// non-empty Id found in storage, then an Index other than -1 found in storage, then the
        /// first object whose text matches ignoring case; an Id that is set but absent falls
        /// through to the index and text checks.
        /// </summary>
        private static T MergeItem<T, TMappingCollection>(BaseStorage<T, TMappingCollection> storage, T obj)
            where T : BaseObject, new()
            where TMappingCollection : MappingCollectionBase<T>, new()
        {
            T item = null;
            if ((obj.Id.Equals(Guid.Empty) == false) && storage.Objects.Contains(obj.Id))
                item = storage.Objects[obj.Id];
            else if ((obj.Index != -1) && storage.Objects.Contains(obj.Index))
                item = storage.Objects.FindByIndex(obj.Index);
            else
                foreach (T item2 in storage.Objects)
                    if (item2.Text.ToUpper().Equals(obj.Text.ToUpper()))
                    {
                        item = item2;
                        break;
                    }
            if (item != null)
                return item;
            // A new object with an empty Id gets a fresh GUID when the storage maps ids, before it
            // is added.
            if (obj.Id.Equals(Guid.Empty) && storage.Mappings.IdMapping.IsMapped)
                obj.Id = Guid.NewGuid();
            storage.Objects.Add(obj);
            return obj;
        }
    }
}
