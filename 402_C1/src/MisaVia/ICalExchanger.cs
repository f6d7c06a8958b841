/*
 * Reads and writes appointments as iCalendar text for a MisaVia storage. Export writes a VCALENDAR
 * header, each appointment and a footer into a memory buffer, then folds the lines into the output
 * stream. Import unfolds the input, then ReadTimeZones passes VTIMEZONE blocks to the storage and
 * copies the remaining lines to a second buffer, which Read parses into VEVENT appointments. Read
 * then groups events by UID, picks a master for each group and lets GetAppointments attach extra
 * rules, excluded dates, added dates and changed occurrences to the master's recurrence pattern.
 * Categories, resources, contacts, labels and statuses are matched against existing storage
 * objects through MergeItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.MisaVia;
using System.IO;

namespace C1.MisaVia
{
	/// <summary>
	/// Exchanges information at iCal representation.
	/// </summary>
	internal class ICalExchanger : MisaViaExchanger
	{
		/// <summary>
		/// Set when a VEVENT fails to parse in Read, or a VTIMEZONE fails in ReadTimeZones; at the
		/// end of Read a set flag raises the NotAllInforImported exception.
		/// </summary>
		bool _importErrorPresent;
		/// <summary>
		/// True when the first line Read sees is a PRODID carrying the marker that WriteHeader
		/// writes; while it is set, TRANSP lines are ignored, so the busy status comes only from
		/// X-C1-STATUS or STATUS.
		/// </summary>
		bool _veltenor;

		#region ctor
		/// <summary>
		/// Initializes the <see cref="ICalExchanger.ICalExchanger"/>.
		/// </summary>
		/// <param name="storage">The storage.</param>
		public ICalExchanger(MisaViaStorage storage)
			: base(storage)
		{
		}
		#endregion

		#region events
		/// <summary>
		/// Performs exporting to stream.
		/// </summary>
		/// <param name="stream">Stream.</param>
		protected override void ExportInternal(Stream stream)
		{
			// Output is built unfolded in a buffer, and ICalUtils.Fold then copies it to the
			// target stream with its lines folded.
			MemoryStream ms = new MemoryStream();

            StreamWriter sw = new StreamWriter(ms, Encoding.UTF8);

			// Header, appointments and footer are written in this order so the events sit inside
			// the VCALENDAR block that the header opens.
			WriteHeader(sw);

			foreach (Appointment appointment in _appointments)
			{
				ICalUtils.WriteAppointment(sw, appointment);
			}

			ICalUtils.WriteFooter(sw);
			
			ICalUtils.Fold(ms, stream);
		}

		protected override void ImportInternal(Stream stream)
		{
			// Import makes two passes over memory copies: unfolding first, so that each property
			// is on one line, then time zone extraction, and finally event parsing.
			MemoryStream ms = new MemoryStream();

			ICalUtils.Unfold(stream, ms);

			StreamReader sr = new StreamReader(ms);
			// ReadTimeZones consumes the opening BEGIN:VCALENDAR line and does not copy it, so the
			// first line Read sees is the one after it.
			MemoryStream timezonesStream = ReadTimeZones(sr);
			// The writer left the position at the end of the buffer; without rewinding, Read would
			// see no lines.
			timezonesStream.Seek(0, SeekOrigin.Begin);
			sr = new StreamReader(timezonesStream);
			Read(sr);
			timezonesStream.Dispose();
		}
		#endregion

		#region overrides
		/// <summary>
		/// Nothing needs preparing for this format, so the override does nothing.
		/// </summary>
		protected override void Preprocess(bool full)
		{
		}
		#endregion

		#region implementation
		#region export
		/// <summary>
		/// Opens the calendar; the PRODID line carries the marker that Read checks to set _veltenor
		/// when this output is imported again.
		/// </summary>
		private void WriteHeader(StreamWriter sw)
		{
			sw.WriteLine("BEGIN:VCALENDAR");
            sw.WriteLine("PRODID:-//VelteNor.com//MisaVia.2.0.20071.0//EN");
			sw.WriteLine("VERSION:2.0");
			sw.WriteLine("METHOD:PUBLISH");
		}
		#endregion

		#region import
        /// <summary>
        /// Used for structural failures that abort the whole import: a first line without
        /// BEGIN:VCALENDAR, a missing END:VCALENDAR, or a line with no colon.
        /// </summary>
        private void ThrowInalidVCalInfo()
        {
            throw new Exception(Silverlight.Schedule.Resources.MisaVia_Exceptions.InvalidVCALInformation);
        }

		/// <summary>
		/// Copies every non-empty line that contains a colon into a new buffer, except VTIMEZONE
		/// blocks, which are handed with the reader to ICalTimeZoneInfo.ReadTimeZone so zones reach
		/// the storage before Read parses any event time. The caller disposes the returned stream.
		/// </summary>
		private MemoryStream ReadTimeZones(StreamReader sr)
		{
			MemoryStream timezonesStream = new MemoryStream();
			StreamWriter sw = new StreamWriter(timezonesStream);
			_importErrorPresent = false;

            string readString = sr.ReadLine();
            // The check ignores case but looks only at the first line, so an empty or other line
            // in front of BEGIN:VCALENDAR makes the import throw.
            if (readString == null || !readString.ToUpper().Contains("BEGIN:VCALENDAR"))
            {
                ThrowInalidVCalInfo();
            }

            while ((readString = sr.ReadLine()) != null)
			{
				//skip empty string
				if (readString.Length == 0)
				{
					continue;
				}

				string[] split = readString.Split(new char[] { ':' });

                // Lines with no colon are dropped here and never reach Read.
                if (split.Length < 2)
                {
                    continue;
                }

                // A failed time zone only sets the error flag; the rest of the file is still
                // copied.
                if (split[0].ToUpper() == "BEGIN" && split[1].ToUpper() == "VTIMEZONE")
                {
                    if (!ICalTimeZoneInfo.ReadTimeZone(sr, _storage))
                    {
                        _importErrorPresent = true;
                    }
                }
                else
                {
                    sw.WriteLine(readString);
                }
            }

			// Flush pushes the writer's buffered text into the memory stream; without it the tail
			// of the calendar, including END:VCALENDAR, could be missing.
			sw.Flush();

			return timezonesStream;
		}

		/// <summary>
		/// Parses VEVENT blocks into _appointments and requires END:VCALENDAR, then regroups
		/// everything in _appointments by UID and refills it with masters, standalone events and
		/// the copies that GetAppointments creates.
		/// </summary>
		private void Read(StreamReader sr)
		{
			_importErrorPresent = false;
			_veltenor = false;

            // Only this first line is tested, so the marker counts only when PRODID is the first
            // copied line after BEGIN:VCALENDAR, as WriteHeader writes it.
            string str = sr.ReadLine();
            if (str != null && str.Contains("PRODID") && str.Contains("VelteNor"))
            {
                _veltenor = true;
            }
			
			bool endFound = false;
			string readString;
            while ((readString = sr.ReadLine()) != null)
			{
                if (readString.Length == 0)
                {
                    continue;
                }

				string[] split = readString.Split(new char[] {':'});

                if (split.Length < 2)
                {
                    ThrowInalidVCalInfo();
                }

				// At this level only BEGIN:VEVENT and END:VCALENDAR matter; every other line
				// outside an event is skipped.
				switch (split[0].ToUpper())
				{
					case "BEGIN":
						if (split[1].ToUpper() == "VEVENT")
						{
							// ReadAppointment reads the event's lines from the same reader; a
							// failed event is not added and only sets the flag, so reading
							// continues.
							if (!ReadAppointment(sr))
							{
								_importErrorPresent = true;
							}
						}
						break;
					case "END":
						if (split[1].ToUpper() == "VCALENDAR")
						{
                            endFound = true;
						}
						break;
				}

				if (endFound)
				{
					break;
				}
			}

			if (!endFound)
			{
				ThrowInalidVCalInfo();
			}

			// The error for malformed events is thrown only after every event has been read and
			// grouped, so events that parsed are already in _appointments when it is raised.
			// Groups events by UID so a recurring master and its changed occurrences end up
			// together.
			Dictionary<string, List<Appointment>> newAppointments = new Dictionary<string, List<Appointment>>();

			// An event without a UID gets a fresh Guid as its key, so it always forms a group of
			// its own.
			foreach (Appointment appointment in _appointments)
			{
				string uid = appointment._iCalTempInfo._UID;
				if (string.IsNullOrEmpty(uid))
				{
					uid = Guid.NewGuid().ToString();
				}

				if (!newAppointments.ContainsKey(uid))
				{
					newAppointments.Add(uid, new List<Appointment>());
				}

				newAppointments[uid].Add(appointment);
			}

			_appointments.Clear();

			foreach (string uid in newAppointments.Keys)
			{
				List<Appointment> apps = newAppointments[uid];

				// A lone event is kept as it is; GetAppointments adds copies for its extra RRULEs,
				// or for its RDATEs when it has no RRULE.
				if (apps.Count == 1)
				{
					Appointment appointment = apps[0];

					_appointments.Add(appointment);

					List<Appointment> additionAppointments = GetAppointments(appointment, null);

					foreach (Appointment app in additionAppointments)
					{
						_appointments.Add(app);
					}

					continue;
				}
				Appointment master = null;

				// The master is an event with SEQUENCE 0 and no RECURRENCE-ID; if several qualify,
				// the last one wins.
				foreach (Appointment app in apps)
				{
					if (app._iCalTempInfo._sequence == 0 && app._iCalTempInfo._recurrenceId == DateTime.MinValue)
					{
						master = app;
					}
				}

				if (master != null)
				{
					apps.Remove(master);
				}

				// With no master, or a master without RRULE or RDATE, the events are treated as
				// versions of one event and only the highest SEQUENCE is kept: sequences 0, 2 and
				// 1 keep the one with 2, and on a tie the earlier one stays because the comparison
				// is strict.
				if (master == null || master._iCalTempInfo._patterns.Count == 0 && master._iCalTempInfo._rdates.Count == 0)
				{
					if (master == null)
					{
						master = apps[0];
						apps.RemoveAt(0);
					}

					int sequence = master._iCalTempInfo._sequence;

					foreach (Appointment app in apps)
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
					// Changed occurrences are deduplicated by RECURRENCE-ID, keeping the highest
					// SEQUENCE for each; two versions of one occurrence with sequences 1 and 3
					// leave only the one with 3.
					List<Appointment> corrections = new List<Appointment>();
					corrections.Add(apps[0]);
					apps.RemoveAt(0);

					foreach (Appointment app in apps)
					{
						int curSequence = app._iCalTempInfo._sequence;
						DateTime curRecID = app._iCalTempInfo._recurrenceId;
						bool alreadyPresent = false;

						for (int i = 0; i < corrections.Count; i++)
						{
							if (curRecID == corrections[i]._iCalTempInfo._recurrenceId)
							{
								if (curSequence > corrections[i]._iCalTempInfo._sequence)
								{
									corrections[i] = app;
								}
								alreadyPresent = true;

								break;
							}
						}

						if (!alreadyPresent)
						{
							corrections.Add(app);
						}
					}

					_appointments.Add(master);
					// The corrections become exceptions on the master's pattern; only the master
					// and the copies returned by GetAppointments go into _appointments.
					List<Appointment> addAppointments = GetAppointments(master, corrections);

					foreach (Appointment app in addAppointments)
					{
						_appointments.Add(app);
					}
				}
			}

			if (_importErrorPresent)
			{
                throw new Exception(Silverlight.Schedule.Resources.MisaVia_Exceptions.NotAllInforImported);
			}
		}

		/// <summary>
		/// Moves recurrence data from master._iCalTempInfo onto RecurrencePattern objects and
		/// returns the standalone appointments it creates, emptying the extra pattern, EXRULE and
		/// period lists as it goes. It returns an empty list at once when the master has neither
		/// RRULE nor RDATE, so EXDATEs and EXRULEs are then ignored.
		/// </summary>
		private List<Appointment> GetAppointments(Appointment master, List<Appointment> corrections)
		{
			List<Appointment> appWithoutPatterns = new List<Appointment>();

			ICalImportInfo info = master._iCalTempInfo;
			
			if (info._patterns.Count == 0 && info._rdates.Count == 0)
			{
				return appWithoutPatterns;
			}

			List<RecurrencePattern>	addPatternsList = new List<RecurrencePattern>();
			RecurrencePattern currentPattern = null;

			// Each RRULE after the first becomes its own appointment, copied from the master and
			// given its own pattern, and is returned for storing; the first RRULE stays on the
			// master.
			while (info._patterns.Count > 1)
			{
				Appointment app = new Appointment();
				app.CopyFrom(master, false);
				currentPattern = app.GetRecurrencePattern();
				info._patterns[1].FillPattern(currentPattern, _storage.Info);
				addPatternsList.Add(currentPattern);
				appWithoutPatterns.Add(app);
				info._patterns.RemoveAt(1);
			}

			List<Appointment> exrulesAppointments = new List<Appointment>();
			List<RecurrencePattern> exPatternsList = new List<RecurrencePattern>();

			// EXRULEs are filled into patterns on throwaway copies only to enumerate their dates;
			// these copies are never returned.
			while (info._exrules.Count > 0)
			{
				Appointment app = new Appointment();
				app.CopyFrom(master, false);
				currentPattern = app.GetRecurrencePattern();
				info._exrules[0].FillPattern(currentPattern, _storage.Info);
				exPatternsList.Add(currentPattern);
				exrulesAppointments.Add(app);
				info._exrules.RemoveAt(0);
			}

			if (info._patterns.Count > 0)
			{
				currentPattern = master.GetRecurrencePattern();
				info._patterns[0].FillPattern(currentPattern, _storage.Info);
				addPatternsList.Add(currentPattern);
			}

			// Each EXRULE's dates within the master pattern's start and end range join the EXDATE
			// list, without duplicates.
			foreach (RecurrencePattern exPattern in exPatternsList)
			{
				List<DateTime> dates = exPattern.GetValidDates(currentPattern.PatternStartDate, currentPattern.PatternEndDate, _storage.Info);

				foreach (DateTime date in dates)
				{
					if (!info._exdates.Contains(date))
					{
						info._exdates.Add(date);
					}
				}
			}

			// A period excludes every calendar day it touches: one from day 3 at 22:00 to day 5 at
			// 01:00 adds days 3, 4 and 5 at midnight.
			while (info._experiods.Count > 0)
			{
                DateTime current = info._experiods[0].Start.Date;
                DateTime end = info._experiods[0].End.Date;

				for (; current <= end; current = current.AddDays(1))
				{
					if (!info._exdates.Contains(current))
					{
						info._exdates.Add(current);
					}
				}

				info._experiods.RemoveAt(0);
			}

			// RDATE periods are expanded the same way into whole-day RDATEs.
			while (info._rperiods.Count > 0)
			{
                DateTime current = info._rperiods[0].Start.Date;
                DateTime end = info._rperiods[0].End.Date;

				for (; current <= end; current = current.AddDays(1))
				{
					if (!info._rdates.Contains(current))
					{
						info._rdates.Add(current);
					}
				}

				info._rperiods.RemoveAt(0);
			}

			// An excluded day cancels an RDATE only when that RDATE is exactly midnight, because
			// the removal compares full date-times with exDate.Date.
			foreach (DateTime exDate in info._exdates)
			{
				if (info._rdates.Contains(exDate.Date))
				{
					info._rdates.Remove(exDate.Date);
				}
			}

			// Each excluded day that a pattern produces becomes a Removed occurrence on that
			// pattern, including the patterns of the extra RRULE copies.
			foreach (DateTime date in info._exdates)
			{
				foreach (RecurrencePattern patt in addPatternsList)
				{
					if (patt.IsValid(date, _storage.Info))
					{
						Appointment app = patt.ParentAppointment.CopyForPattern();
						app.SetStart(date);
						app.ParentRecurrence = patt.ParentAppointment;
						app.RecurrenceState = RecurrenceStateEnum.Removed;
						patt.RemovedOccurrences.Add(app);
					}
				}
			}

			// RDATEs that the main pattern does not already produce are added as Exception
			// occurrences with the master's duration and, when the master has a reminder, a
			// reminder.
			if (currentPattern != null)
			{
				foreach (DateTime date in info._rdates)
				{
					if (!currentPattern.IsValid(date, _storage.Info))
					{
						Appointment app = master.CopyForPattern();
						app.SetStart(date);
						app.SetDuration(master.Duration);
						app.ParentRecurrence = master;
						app.RecurrenceState = RecurrenceStateEnum.Exception;
						if (master.Reminder != null)
						{
							app.SetReminder();
						}
						currentPattern.Exceptions.Add(app);
					}
				}

				// A correction whose RECURRENCE-ID falls on a different day than its new start has
				// moved, so a Removed occurrence is also placed at the original slot to hide the
				// pattern's own occurrence there.
				if (corrections != null)
				{
					foreach (Appointment app in corrections)
					{
						if (app._iCalTempInfo._recurrenceId.Date != app.Start.Date)
						{
							Appointment newApp = master.CopyForPattern();
							newApp.SetStart(app._iCalTempInfo._recurrenceId);
							newApp.ParentRecurrence = master;
							newApp.RecurrenceState = RecurrenceStateEnum.Removed;
							currentPattern.RemovedOccurrences.Add(newApp);
						}

						app.ParentRecurrence = master;
						app.RecurrenceState = RecurrenceStateEnum.Exception;
						currentPattern.Exceptions.Add(app);
					}
				}
			}
			else
			{
				// With no RRULE, each RDATE becomes an independent non-recurring appointment
				// returned to the caller and not linked to the master.
				foreach (DateTime date in info._rdates)
				{
					Appointment app = master.CopyForPattern();
					// Without a pattern, each RDATE keeps its own time; an RDATE that is only a day is
					// placed at the master's time of day.
					app.SetStart(date.TimeOfDay == TimeSpan.Zero ? date.Add(master.Start.TimeOfDay) : date);
					app.SetDuration(master.Duration);
					app.RecurrenceState = RecurrenceStateEnum.NotRecurring;
					if (master.Reminder != null)
					{
						app.SetReminder();
					}
					appWithoutPatterns.Add(app);
				}
			}

			// Each filled pattern is marked dirty once its removed occurrences and exceptions are
			// in place; the EXRULE patterns are not.
			foreach (RecurrencePattern patt in addPatternsList)
			{
				patt.SetDirty();
			}

			return appWithoutPatterns;
		}

		/// <summary>
		/// Reads one VEVENT's lines, collecting values in locals and a new ICalImportInfo, and only
		/// at END:VEVENT settles times, comment and status and adds the appointment to
		/// _appointments. It returns false without adding anything on the first bad line or when
		/// the stream ends before END:VEVENT.
		/// </summary>
		private bool ReadAppointment(StreamReader sr)
		{
			Appointment app = new Appointment();
			app.ParentCollection = _storage.AppointmentStorage.Appointments;
			ICalImportInfo info = new ICalImportInfo();
			DateTime start = app.Start;
			DateTime end = DateTime.MinValue;
			bool allDayEvent = false;
			string comment = string.Empty;
			bool statusPresent = false;
			string statusString = string.Empty;

			string readString = sr.ReadLine();

			for (; readString != null; readString = sr.ReadLine())
			{
				if (readString.Length == 0)
				{
					continue;
				}

				string[] split;

				// A ';' before the first ':' means the property has parameters, so both characters
				// split it: "DTSTART;TZID=Zone:value" gives the name, the parameters in split[1]
				// and the value in split[2]. Text properties below re-read everything after the
				// first ':' from readString, so colons inside their values survive.
				if (readString.IndexOf(';') > 0 && readString.IndexOf(';') < readString.IndexOf(':'))
				{
					split = readString.Split(new char[] { ':', ';' });
					if (split.Length < 2)
					{
						return false;
					}
				}
				else
				{
					split = readString.Split(new char[] { ':' });
					if (split.Length < 2)
					{
						return false;
					}
					split[1] = ReplaceEscapeChars(split[1]);
				}

				switch (split[0].ToUpper())
				{
					// The stored UID is upper-cased for grouping; the part before any '@' becomes
					// the appointment Id when it parses as a Guid, and otherwise the Id is left as
					// it is.
					case "UID":
						string id = split[1].ToUpper();
						info._UID = id;
						
						if (id.Contains("@"))
						{
							id = split[1].Remove(id.IndexOf('@'));
						}

						Guid guid;

						if (Guid.TryParse(id, out guid))
						{
							app.Id = guid;
						}

						break;
					case "DTSTART":
						if (split.Length == 2)
						{
							if (!ICalUtils.ParseTime(split[1].ToUpper().Trim(), string.Empty, out start))
							{
								return false;
							}
						}
						else
						{
							// A VALUE=DATE parameter marks the event all-day; the parameters are
							// passed to ParseTime along with the value.
							if (split[1].ToUpper().Contains("VALUE=DATE"))
							{
								allDayEvent = true;
							}

							if (!ICalUtils.ParseTime(split[2].ToUpper().Trim(), split[1], out start))
							{
								return false;
							}
						}
						break;
					case "DTEND":
						if (split.Length == 2)
						{
							if (!ICalUtils.ParseTime(split[1].ToUpper().Trim(), string.Empty, out end))
							{
								return false;
							}
						}
						else
						{
							if (!ICalUtils.ParseTime(split[2].ToUpper().Trim(), split[1], out end))
							{
								return false;
							}
						}
						break;
					case "DESCRIPTION":
						app.Body = ReplaceEscapeChars(readString.Substring(readString.IndexOf(':') + 1));
						break;
					case "SUMMARY":
						app.Subject = ReplaceEscapeChars(readString.Substring(readString.IndexOf(':') + 1));
						break;
					case "CLASS":
						// The comparison is case-sensitive: only exactly "PUBLIC" clears Private,
						// and any other class, such as PRIVATE, sets it.
						switch (split[1])
						{
							case "PUBLIC":
								app.Private = false;
								break;
							default:	// CONFIDENTAL
								app.Private = true;
								break;
						}
						break;
					case "CATEGORIES":
						string[] categories;

						if (split.Length == 2)
						{
							// Backslashes become spaces before trimming, and each name goes
							// through MergeItem, so an existing category with the same text,
							// ignoring case, can be reused.
							categories = split[1].Split(new char[] { ',' });
						}
						else
						{
							categories = split[2].Split(new char[] { ',' });
						}

						foreach (string category in categories)
						{
							Category cat = new Category();
							cat.Text = category.Replace('\\', ' ').Trim();
							cat = MergeItem<Category, BaseObjectMappingCollection<Category>>(_storage.CategoryStorage, cat);
							app.Categories.Add(cat);
						}
						break;
					case "RESOURCES":
						string[] resources;

						if (split.Length == 2)
						{
							resources = split[1].Split(new char[] { ',' });
						}
						else
						{
							resources = split[2].Split(new char[] { ',' });
						}

						foreach (string resource in resources)
						{
							Resource res = new Resource();
							res.Text = resource.Replace('\\', ' ').Trim();
							res = MergeItem<Resource, BaseObjectMappingCollection<Resource>>(_storage.ResourceStorage, res);
							app.Resources.Add(res);
						}
						break;
					case "LOCATION":
						app.Location = ReplaceEscapeChars(readString.Substring(readString.IndexOf(':') + 1));
						break;
					case "X-C1-CUSTOMDATA":
						app.CustomData = ReplaceEscapeChars(readString.Substring(readString.IndexOf(':') + 1));
						break;
					case "X-C1-APPTYPE":
						app.AppointmentType = ReplaceEscapeChars(readString.Substring(readString.IndexOf(':') + 1));
						break;
					case "COMMENT":
						comment = ReplaceEscapeChars(readString.Substring(readString.IndexOf(':') + 1));
						break;
					// The expected form is X-C1-LABEL;id:name, so split[1] must parse as a Guid
					// and split[2] is the name; the label is then looked up or added by that Id.
					case "X-C1-LABEL":
						Guid labelId;
						if (split.Length < 3 || !Guid.TryParse(split[1], out labelId))
						{
							return false;
						}
						Label label = new Label(split[2]);
						label.SetId(labelId);
						label = MergeItem<Label, BaseObjectMappingCollection<Label>>(_storage.LabelStorage, label);
						app.Label = label;
						break;
					// Priorities map around 5: 1 to 4 give High, 5 gives Normal and 6 to 9 give
					// Low; 0 also gives High, since only the comparison with 5 is made. A value
					// that is not a number drops the whole event.
					case "PRIORITY":
						int importance = 5;

						if (!int.TryParse(split[1].Trim(), out importance))
						{
							return false;
						}

						if (importance < 5)
						{
							app.Importance = ImportanceEnum.High;
						}
						else if (importance == 5)
						{
							app.Importance = ImportanceEnum.Normal;
						}
						else
						{
							app.Importance = ImportanceEnum.Low;
						}
						break;
					// An explicit status with an Id takes precedence: once statusPresent is set,
					// STATUS and TRANSP values are ignored at END:VEVENT.
					case "X-C1-STATUS":
						Guid statusId;
						if (split.Length < 3 || !Guid.TryParse(split[1], out statusId))
						{
							return false;
						}
						Status stat = new Status(split[2]);
						stat.SetId(statusId);
						stat = MergeItem<Status, BaseObjectMappingCollection<Status>>(_storage.StatusStorage, stat);
						app.BusyStatus = stat;
						statusPresent = true;
						break;
					// STATUS and TRANSP both write statusString, so the one that comes later in
					// the event wins; OPAQUE maps to Busy and any other TRANSP value to Free.
					case "STATUS":
						statusString = split[1];
						break;
					case "TRANSP":
						if (_veltenor)
						{
							break;
						}

						switch (split[1].ToUpper())
						{
							case "OPAQUE":
								statusString = "Busy";
								break;
							default:	// TRANSPARENT
								statusString = "Free";
								break;
						}

						break;
					case "CONTACT":
						Contact cont = new Contact();

						if (split.Length == 2)
						{
							cont.Text = split[1];
						}
						else
						{
							cont.Text = split[2];
						}

						cont = MergeItem<Contact, BaseObjectMappingCollection<Contact>>(_storage.ContactStorage, cont);
						app.Links.Add(cont);
						break;
					// Each RRULE is appended, so an event may carry several; GetAppointments keeps
					// only the first on the master.
					case "RRULE":
						if (!PatternInfo.ReadPattern(split[1], info._patterns))
						{
							return false;
						}
						break;
					// With parameters, a value that contains '/' is a period list and goes to
					// _rperiods; otherwise it is a list of dates or date-times.
					case "RDATE":
						if (split.Length == 3)
						{
							if (split[2].Contains("/"))
							{
								if (!Period.ParsePeriodList(split[2], info._rperiods, split[1]))
								{
									return false;
								}
							}
							else
							{
								if (!ICalUtils.ParseTimeList(split[2], info._rdates, split[1]))
								{
									return false;
								}
							}
						}
						else
						{
							if (!ICalUtils.ParseTimeList(split[1], info._rdates, string.Empty))
							{
								return false;
							}
						}
						break;
					case "EXDATE":
						if (split.Length == 3)
						{
							if (split[2].Contains("/"))
							{
								if (!Period.ParsePeriodList(split[2], info._experiods, split[1]))
								{
									return false;
								}
							}
							else
							{
								if (!ICalUtils.ParseTimeList(split[2], info._exdates, split[1]))
								{
									return false;
								}
							}
						}
						else
						{
							if (!ICalUtils.ParseTimeList(split[1], info._exdates, string.Empty))
							{
								return false;
							}
						}

						// After every EXDATE all exclusions are cut to midnight, so exclusion
						// works per day: an EXDATE at 10:00 excludes the whole day.
						List<DateTime> dates = new List<DateTime>();

						foreach (DateTime date in info._exdates)
						{
							dates.Add(date.Date);
						}

						info._exdates = dates;
						break;
					case "EXRULE":
						if (!PatternInfo.ReadPattern(split[1], info._exrules))
						{
							return false;
						}
						break;
					case "BEGIN":

						switch (split[1].ToUpper())
						{
							case "VALARM":
								if (!ICalUtils.ReadAlarm(sr, app))
								{
									return false;
								}
								break;
						}
						break;
					// A SEQUENCE that does not parse is ignored rather than failing, and the value
					// is left unchanged.
					case "SEQUENCE":
						int sequence = 0;

						if (!int.TryParse(split[1].Trim(), out sequence))
						{
							break;
						}

						info._sequence = sequence;
						break;
					// A RANGE parameter moves the time one slot to the right.
					// "RECURRENCE-ID:value" gives timeIndex 2 and parses split[1] without
					// parameters; "RECURRENCE-ID;TZID=Zone:value" parses split[2] with split[1];
					// "RECURRENCE-ID;RANGE=THISANDFUTURE:value" gives timeIndex 3 and parses
					// split[2] without parameters.
					case "RECURRENCE-ID":
						var range = split[1].Contains("RANGE");

						if (split[1].Contains("THISANDFUTURE"))
						{
							info._range = 1;
						}

						int timeIndex = range ? 3 : 2;

						if (split.Length < timeIndex)
						{
							return false;
						}

						if (split.Length == timeIndex)
						{
							if (!ICalUtils.ParseTime(split[timeIndex - 1].ToUpper().Trim(), string.Empty, out info._recurrenceId))
							{
								return false;
							}
						}
						else if (!ICalUtils.ParseTime(split[timeIndex].ToUpper().Trim(), split[timeIndex - 1], out info._recurrenceId))
						{
							return false;
						}

						break;
					// Only END:VEVENT finishes the event; any other END line is skipped.
					case "END":
						if (!split[1].ToUpper().Contains("VEVENT"))
						{
							break;
						}

						app.Start = start;
						
						// Without DTEND, an all-day event lasts one day and any other event has
						// zero length.
						if (end == DateTime.MinValue)
						{
							if (allDayEvent)
							{
								app.End = app.Start.AddDays(1);
							}
							else
							{
								app.End = app.Start;
							}
						}
						else
						{
							app.End = end;
						}

						// A span from midnight to midnight of at least one day marks the event
						// all-day even without VALUE=DATE, for example 00:00 to 00:00 two days
						// later.
						if (app.Start.TimeOfDay.TotalMinutes == 0 && app.End.TimeOfDay.TotalMinutes == 0
							&& app.Duration.TotalDays >= 1)
						{
							app.AllDayEvent = true;
						}

						// COMMENT fills CustomData when that is still empty, otherwise Tag when it
						// is unset; if both are taken, the comment is dropped.
						if (!string.IsNullOrEmpty(comment))
						{
							if (string.IsNullOrEmpty(app.CustomData))
							{
								app.CustomData = comment;
							}
							else if (app.Tag == null)
							{
								app.Tag = comment;
							}
						}

						if (!statusPresent && !string.IsNullOrEmpty(statusString))
						{
							Status st = new Status();
							st.Text = statusString;
							st = MergeItem<Status, BaseObjectMappingCollection<Status>>(_storage.StatusStorage, st);
							app.BusyStatus = st;
						}

						// The import info stays on the appointment so Read can group by UID,
						// SEQUENCE and RECURRENCE-ID, and GetAppointments can expand the
						// recurrence.
						app._iCalTempInfo = info;
						_appointments.Add(app);
						return true;
				}
			}

			// The stream ended inside the event.
			return false;
		}

		/// <summary>
		/// Undoes iCal text escaping for commas, semicolons and line breaks, so "a\,b\nc" becomes
		/// "a,b", a newline, then "c"; other backslash sequences stay as they are.
		/// </summary>
		private string ReplaceEscapeChars(string source)
		{
			string res = source.Replace("\\,", ",");
			res = res.Replace("\\;", ";");
			res = res.Replace("\\n", "\n");
			res = res.Replace("\\r", "\r");
			return res;
		}

		/// <summary>
		/// Returns a storage object that matches obj, or adds obj to storage and returns it.
		/// Matching uses the Id when it is non-empty and present, else the Index when it is not -1
		/// and present, else a Text comparison that ignores case.
		/// </summary>
		private static T MergeItem<T, TMappingCollection>(BaseStorage<T, TMappingCollection> storage, T obj)
			where T : BaseObject, new()
			where TMappingCollection : MappingCollectionBase<T>, new()
		{
			T founded = default(T);
			
			// .GUID
			if (!obj.Id.Equals(Guid.Empty) && storage.Objects.Contains(obj.Id))
			{
				founded = storage.Objects[obj.Id];
			}
				// .INDEX
			else if (obj.Index != -1 && storage.Objects.Contains(obj.Index))
			{
				founded = storage.Objects.FindByIndex(obj.Index);
			}
			// TEXT
			else
			{
				foreach (T item in storage.Objects)
				{
					if (item.Text.ToUpper().Equals(obj.Text.ToUpper()))
					{
						founded = item;
						break;
					}
				}
			}

			if (founded != null)
			{
				return founded;
			}
			if (obj.Id.Equals(Guid.Empty))
			{
				// A new object without an Id gets a fresh Guid only when the storage maps its Id
				// field; otherwise it is added with an empty Id.
				MappingCollectionBase<T> mappings = storage.Mappings;
				if (mappings.IdMapping.IsMapped)
				{
					obj.Id = Guid.NewGuid();
				}
			}
			storage.Objects.Add(obj);
			return obj;
		}
		#endregion
		#endregion
	}
}
