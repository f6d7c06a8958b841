using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using C1.MisaVia;
using Xunit;

namespace NetFx.Tests
{
    /// <summary>
    /// The scheduler's data layer (C1.MisaVia in C1.Win.MisaVia.4): the storage that the MisaVia control creates
    /// behind its licence check (its constructor is internal, as the control alone makes it), its appointments,
    /// recurrence, binding to a data source and its XML and iCal exchange.
    /// </summary>
    public class MisaViaStorageTests
    {
        static MisaViaStorage NewStorage()
        {
            var storage = (MisaViaStorage)Activator.CreateInstance(typeof(MisaViaStorage), true);
            // the control fills the calendar's days when it binds its storage
            storage.AppointmentStorage.Appointments.GetType()
                .GetMethod("RefreshData", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null)
                .Invoke(storage.AppointmentStorage.Appointments, new object[] { true });
            return storage;
        }

        static readonly DateTime Monday = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7).AddHours(9);

        [Fact]
        public void AppointmentAddedToTheStorageIsFoundInItsRange()
        {
            MisaViaStorage storage = NewStorage();
            Appointment app = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(2), "Review");
            app.Label = storage.LabelStorage.Labels.First(l => l.Text == "Business");

            AppointmentList found = storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(1));
            Assert.Same(app, found.Single());
            Assert.Equal(Monday.AddHours(2), app.End);
            Assert.Empty(storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date.AddDays(1), Monday.Date.AddDays(2)));
            // the built-in statuses are there from the start
            Assert.Equal(4, storage.StatusStorage.Statuses.Count);
        }

        [Fact]
        public void DateListFindsAStoredDayGivenWithATimeOfDay()
        {
            // the list keeps days only; the dates looked for may carry their time
            var days = new DateList();
            days.Add(Monday);
            Assert.True(days.Contains(new[] { Monday.Date.AddDays(2), Monday.AddHours(3) }));
            Assert.True(days.Contains(new System.Collections.Generic.List<DateTime> { Monday.AddHours(3) }));
            Assert.False(days.Contains(new[] { Monday.AddDays(1) }));
        }

        [Fact]
        public void WeeklyPatternExpandsIntoOccurrencesWithExceptionsAndEnd()
        {
            MisaViaStorage storage = NewStorage();
            Appointment master = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(1), "Standup");
            RecurrencePattern pattern = master.GetRecurrencePattern();
            pattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
            pattern.DayOfWeekMask = WeekDaysEnum.Monday | WeekDaysEnum.Wednesday;
            pattern.Occurrences = 5;

            var list = storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(28));
            var starts = list.Select(a => a.Start).OrderBy(d => d).ToArray();
            Assert.Equal(new[] { 0, 2, 7, 9, 14 }.Select(d => Monday.AddDays(d)), starts);
            Assert.All(list, a => Assert.Equal(RecurrenceStateEnum.Occurrence, a.RecurrenceState));
            Assert.Equal(Monday.Date.AddDays(14), pattern.PatternEndDate);

            // an occurrence that is changed becomes an exception and keeps its own subject
            Appointment second = list.OrderBy(a => a.Start).ElementAt(1);
            second.Subject = "Moved standup";
            Assert.Equal(RecurrenceStateEnum.Exception, second.RecurrenceState);
            Assert.Contains(second, pattern.Exceptions);
            var again = storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(28));
            Assert.Equal("Moved standup", again.Single(a => a.Start == Monday.AddDays(2)).Subject);
        }

        // the appointment form shows the pattern in words: the kind's "Occurs ..." text and its range
        [Fact]
        public void PatternDescriptionTellsKindDaysAndRange()
        {
            MisaViaStorage storage = NewStorage();
            var ci = System.Globalization.CultureInfo.CurrentCulture; // the calendar's culture until one is set
            Appointment master = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromMinutes(30), "Standup");
            RecurrencePattern pattern = master.GetRecurrencePattern();
            pattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
            pattern.Interval = 2;
            pattern.DayOfWeekMask = WeekDaysEnum.Thursday | WeekDaysEnum.Monday;
            pattern.Occurrences = 4;
            string range = Monday.ToString("d", ci) + " from " + Monday.ToString("t", ci) + " to " + Monday.AddMinutes(30).ToString("t", ci);
            Assert.Equal("Occurs every 2 weeks on Monday, Thursday effective " + range + ", 4 times.", pattern.Description);

            pattern.RecurrenceType = RecurrenceTypeEnum.MonthlyNth;
            pattern.Interval = 1;
            pattern.Instance = WeekOfMonthEnum.Last;
            pattern.DayOfWeekMask = WeekDaysEnum.WorkDays;
            pattern.NoEndDate = true;
            pattern.Occurrences = 0;
            Assert.Equal("Occurs the last week day of every 1 month effective " + range + ".", pattern.Description);
        }

        // the recurrence form edits a copy of the appointment and, on OK, applies the copy's pattern to it
        [Fact]
        public void PatternEditedOnACopyIsAppliedToTheAppointment()
        {
            MisaViaStorage storage = NewStorage();
            Appointment app = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(1), "Standup");
            var copy = new Appointment();
            copy.CopyFrom(app, true);
            RecurrencePattern edited = copy.GetRecurrencePattern();
            edited.RecurrenceType = RecurrenceTypeEnum.Daily;
            edited.Occurrences = 3;

            typeof(Appointment).GetMethod("CopyPatternFrom", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(app, new object[] { copy });
            edited.Occurrences = 10;

            Assert.Equal(RecurrenceStateEnum.Master, app.RecurrenceState);
            Assert.NotSame(edited, app.GetRecurrencePattern());
            Assert.Equal("Standup", app.Subject);
            var starts = storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(7)).Select(a => a.Start).OrderBy(d => d);
            Assert.Equal(new[] { 0, 1, 2 }.Select(d => Monday.AddDays(d)), starts);
        }

        [Fact]
        public void DeletedOccurrenceLeavesItsDayEmpty()
        {
            MisaViaStorage storage = NewStorage();
            Appointment master = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(1), "Daily");
            RecurrencePattern pattern = master.GetRecurrencePattern();
            pattern.RecurrenceType = RecurrenceTypeEnum.Daily;
            pattern.PatternEndDate = Monday.Date.AddDays(4);

            var list = storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(7));
            Assert.Equal(5, list.Count);
            list.Single(a => a.Start == Monday.AddDays(2)).Delete();

            var after = storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(7));
            Assert.Equal(new[] { 0, 1, 3, 4 }.Select(d => Monday.AddDays(d)), after.Select(a => a.Start).OrderBy(d => d));
            Assert.Single(pattern.RemovedOccurrences);
        }

        [Fact]
        public void BinaryExportImportKeepsTheStorage()
        {
            MisaViaStorage storage = NewStorage();
            Appointment app = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(3), "Binary");
            app.BusyStatus = storage.StatusStorage.Statuses[StatusTypeEnum.OutOfOffice];
            app.GetRecurrencePattern().RecurrenceType = RecurrenceTypeEnum.Workdays;

            var stream = new MemoryStream();
            storage.Export(stream, FileFormatEnum.Binary);
            MisaViaStorage other = NewStorage();
            other.Import(new MemoryStream(stream.ToArray()), FileFormatEnum.Binary);

            Appointment copy = other.AppointmentStorage.Appointments.Single();
            Assert.Equal("Binary", copy.Subject);
            Assert.Equal(StatusTypeEnum.OutOfOffice, copy.BusyStatus.StatusType);
            Assert.Equal(RecurrenceTypeEnum.Workdays, copy.GetRecurrencePattern().RecurrenceType);
            Assert.Equal(5, other.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(7)).Count);
        }

        [Theory]
        [InlineData(RecurrenceTypeEnum.Monthly, 31, 0, WeekDaysEnum.None, WeekOfMonthEnum.First, "2027-01-31,2027-02-28,2027-03-31")]
        [InlineData(RecurrenceTypeEnum.MonthlyNth, 0, 0, WeekDaysEnum.Friday, WeekOfMonthEnum.Last, "2027-01-29,2027-02-26,2027-03-26")]
        [InlineData(RecurrenceTypeEnum.YearlyNth, 0, 11, WeekDaysEnum.Thursday, WeekOfMonthEnum.Fourth, "2027-11-25,2028-11-23,2029-11-22")]
        [InlineData(RecurrenceTypeEnum.Workdays, 0, 0, WeekDaysEnum.None, WeekOfMonthEnum.First, "2027-01-01,2027-01-04,2027-01-05")]
        public void PatternKindsGiveTheirDays(RecurrenceTypeEnum type, int day, int month, WeekDaysEnum mask, WeekOfMonthEnum instance, string expected)
        {
            MisaViaStorage storage = NewStorage();
            Appointment master = new Appointment(new DateTime(2027, 1, 1, 8, 0, 0), TimeSpan.FromHours(1));
            RecurrencePattern pattern = master.GetRecurrencePattern();
            pattern.RecurrenceType = type;
            if (day > 0) pattern.DayOfMonth = day;
            if (month > 0) pattern.MonthOfYear = month;
            pattern.DayOfWeekMask = mask;
            pattern.Instance = instance;
            var dates = typeof(RecurrencePattern).GetMethod("GetValidDates", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pattern, new object[] { new DateTime(2027, 1, 1), new DateTime(2030, 1, 1), null });
            var first3 = ((System.Collections.Generic.List<DateTime>)dates).Take(3).Select(d => d.ToString("yyyy-MM-dd"));
            Assert.Equal(expected, string.Join(",", first3));
        }

        static DataTable Table()
        {
            var table = new DataTable("Appointments");
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Subject", typeof(string));
            table.Columns.Add("Body", typeof(string));
            table.Columns.Add("Location", typeof(string));
            table.Columns.Add("Start", typeof(DateTime));
            table.Columns.Add("End", typeof(DateTime));
            return table;
        }

        static void Map(AppointmentStorage apps, bool withLocation)
        {
            apps.Mappings.IdMapping.MappingName = "Id";
            apps.Mappings.Subject.MappingName = "Subject";
            apps.Mappings.Body.MappingName = "Body";
            if (withLocation)
                apps.Mappings.Location.MappingName = "Location";
            apps.Mappings.Start.MappingName = "Start";
            apps.Mappings.End.MappingName = "End";
        }

        [Fact]
        public void StorageBoundToATableReadsAndWritesItsRows()
        {
            DataTable table = Table();
            Guid id = Guid.NewGuid();
            table.Rows.Add(id, "From the table", "", "Hall", Monday, Monday.AddHours(1));

            MisaViaStorage storage = NewStorage();
            AppointmentStorage apps = storage.AppointmentStorage;
            Map(apps, true);
            apps.DataSource = table;

            Appointment read = apps.Appointments.Single();
            Assert.Equal(id, read.Id);
            Assert.Equal("From the table", read.Subject);
            Assert.Equal("Hall", read.Location);
            Assert.Equal(Monday, read.Start);

            // a change made in the storage goes back to the row, a new appointment adds one
            read.Subject = "Changed";
            Assert.Equal("Changed", table.Rows[0]["Subject"]);
            apps.Appointments.Add(Monday.AddDays(1), TimeSpan.FromHours(1), "New");
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("New", table.Rows[1]["Subject"]);
            // and a row added to the table becomes an appointment
            table.Rows.Add(Guid.NewGuid(), "Row", "", "", Monday.AddDays(2), Monday.AddDays(2).AddHours(1));
            Assert.Contains(apps.Appointments, a => a.Subject == "Row");
        }

        [Fact]
        public void BindingWithoutARequiredMappingIsRefused()
        {
            DataTable table = Table();
            table.Rows.Add(Guid.NewGuid(), "x", "", "", Monday, Monday.AddHours(1));
            AppointmentStorage apps = NewStorage().AppointmentStorage;
            Map(apps, false);
            var e = Assert.Throws<ArgumentNullException>(() => apps.DataSource = table);
            Assert.Equal("Location", e.ParamName);
        }

        public class Room
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Argb { get; set; }
        }

        [Fact]
        public void ResourceStorageBoundToObjectsReadsTextAndColour()
        {
            var rooms = new System.ComponentModel.BindingList<Room>
            {
                new Room { Id = Guid.NewGuid(), Name = "Hall", Argb = "255, 255, 0, 0" },
            };
            ResourceStorage resources = NewStorage().ResourceStorage;
            resources.Mappings.IdMapping.MappingName = "Id";
            resources.Mappings.TextMapping.MappingName = "Name";
            resources.Mappings.ColorMapping.MappingName = "Argb";
            resources.DataSource = rooms;

            Resource hall = resources.Resources.Single();
            Assert.Equal(rooms[0].Id, hall.Id);
            Assert.Equal("Hall", hall.Text);
            Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0).ToArgb(), hall.Color.ToArgb());

            // a colour set on the resource is written back in the same ARGB form
            hall.Color = System.Drawing.Color.FromArgb(255, 0, 128, 0);
            Assert.Equal("255, 0, 128, 0", rooms[0].Argb);
        }

        [Fact]
        public void CategoryMappingReadsTheMenuCaptionOnlyWhenItIsMapped()
        {
            // 114's CategoryMappingCollection: the text is required, the menu caption optional
            var mappings = new CategoryMappingCollection();
            mappings.TextMapping.MappingName = "Name";
            var item = new { Name = "Work", Caption = "Work items" };
            var category = new Category("Old") { MenuCaption = "Kept" };
            MethodInfo read = typeof(CategoryMappingCollection).GetMethod("ReadObject", BindingFlags.Instance | BindingFlags.NonPublic,
                null, new[] { typeof(Category), typeof(object), typeof(bool) }, null);

            Assert.True((bool)read.Invoke(mappings, new object[] { category, item, false }));
            Assert.Equal("Work", category.Text);
            Assert.Equal("Kept", category.MenuCaption);
            mappings.CaptionMapping.MappingName = "Caption";
            Assert.True((bool)read.Invoke(mappings, new object[] { category, item, false }));
            Assert.Equal("Work items", category.MenuCaption);
        }

        [Fact]
        public void XmlExportImportKeepsAppointmentsPatternsAndReferences()
        {
            MisaViaStorage storage = NewStorage();
            Appointment app = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(1), "Weekly");
            app.Location = "Room 1";
            app.Label = storage.LabelStorage.Labels.First(l => l.Text == "Important");
            RecurrencePattern pattern = app.GetRecurrencePattern();
            pattern.RecurrenceType = RecurrenceTypeEnum.Daily;
            pattern.Interval = 2;
            pattern.PatternEndDate = Monday.Date.AddDays(6);

            var stream = new MemoryStream();
            storage.Export(stream, FileFormatEnum.XML);
            string xml = Encoding.UTF8.GetString(stream.ToArray());
            Assert.StartsWith("<MisaVia", xml.TrimStart('\uFEFF'));

            MisaViaStorage other = NewStorage();
            other.Import(new MemoryStream(stream.ToArray()), FileFormatEnum.XML);
            Appointment copy = other.AppointmentStorage.Appointments.Single();
            Assert.Equal(app.Id, copy.Id);
            Assert.Equal("Room 1", copy.Location);
            Assert.Equal("Important", copy.Label.Text);
            Assert.Same(other.LabelStorage.Labels[copy.Label.Id], copy.Label);
            Assert.True(copy.IsRecurring);
            var days = other.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(14));
            Assert.Equal(new[] { 0, 2, 4, 6 }.Select(d => Monday.AddDays(d)), days.Select(a => a.Start).OrderBy(d => d));
        }

        [Fact]
        public void XmlImportRefusesAFileWithoutTheScheduleElement()
        {
            MisaViaStorage storage = NewStorage();
            var bad = new MemoryStream(Encoding.UTF8.GetBytes("<Other/>"));
            Assert.Throws<ApplicationException>(() => storage.Import(bad, FileFormatEnum.XML));
        }

        [Fact]
        public void ICalExportImportRoundTripsARecurringAppointment()
        {
            MisaViaStorage storage = NewStorage();
            Appointment app = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromMinutes(30), "Call; then, notes");
            RecurrencePattern pattern = app.GetRecurrencePattern();
            pattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
            pattern.DayOfWeekMask = WeekDaysEnum.Monday;
            pattern.Occurrences = 3;

            var stream = new MemoryStream();
            storage.Export(stream, FileFormatEnum.iCal);
            string ical = Encoding.UTF8.GetString(stream.ToArray());
            Assert.Contains("BEGIN:VCALENDAR", ical);
            Assert.Contains("RRULE:FREQ=WEEKLY", ical);
            Assert.Contains("COUNT=3", ical);

            MisaViaStorage other = NewStorage();
            other.Import(new MemoryStream(stream.ToArray()), FileFormatEnum.iCal);
            Appointment copy = other.AppointmentStorage.Appointments.Single(a => a.IsRecurring);
            Assert.Equal("Call; then, notes", copy.Subject);
            var days = other.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(35));
            Assert.Equal(3, days.Count);
        }

        [Fact]
        public void ICalExportWritesTheReminderAsATriggerBeforeTheStart()
        {
            MisaViaStorage storage = NewStorage();
            Appointment app = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromMinutes(30), "Call");
            app.ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
            app.ReminderSet = true;

            var stream = new MemoryStream();
            storage.Export(stream, FileFormatEnum.iCal);
            Assert.Contains("TRIGGER:-PT0H15M0S", Encoding.UTF8.GetString(stream.ToArray()));

            MisaViaStorage other = NewStorage();
            other.Import(new MemoryStream(stream.ToArray()), FileFormatEnum.iCal);
            Assert.Equal(TimeSpan.FromMinutes(15), other.AppointmentStorage.Appointments.Single().ReminderTimeBeforeStart);
        }

        [Fact]
        public void ICalImportRefusesTextThatIsNoCalendar()
        {
            MisaViaStorage storage = NewStorage();
            var bad = new MemoryStream(Encoding.UTF8.GetBytes("BEGIN:VCARD\r\nEND:VCARD\r\n"));
            Assert.Throws<ApplicationException>(() => storage.Import(bad, FileFormatEnum.iCal));
        }

        static MisaViaStorage ImportICal(params string[] lines)
        {
            MisaViaStorage storage = NewStorage();
            storage.Import(new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", lines) + "\r\n")), FileFormatEnum.iCal);
            return storage;
        }

        [Fact]
        public void ICalEventWithoutRuleTakesItsTimedRDatesAtItsOwnTime()
        {
            MisaViaStorage storage = ImportICal("BEGIN:VCALENDAR", "VERSION:2.0",
                "BEGIN:VEVENT", "UID:rdate-check", "DTSTART:20300107T100000", "DTEND:20300107T103000", "RDATE:20300110T143000",
                "SUMMARY:Check-up", "END:VEVENT", "END:VCALENDAR");
            var starts = storage.AppointmentStorage.Appointments.Select(a => a.Start).ToList();
            Assert.Contains(new DateTime(2030, 1, 10, 14, 30, 0), starts);
            Assert.DoesNotContain(new DateTime(2030, 1, 10, 10, 0, 0), starts);
        }

        [Fact]
        public void ICalDateOnlyEventWithoutEndLastsOneDay()
        {
            MisaViaStorage storage = ImportICal("BEGIN:VCALENDAR", "VERSION:2.0",
                "BEGIN:VEVENT", "UID:all-day-check", "DTSTART;VALUE=DATE:20300107", "SUMMARY:Holiday", "END:VEVENT", "END:VCALENDAR");
            Appointment app = storage.AppointmentStorage.Appointments.Single();
            Assert.Equal(new DateTime(2030, 1, 7), app.Start);
            Assert.Equal(new DateTime(2030, 1, 8), app.End);
        }

        [Fact]
        public void ICalSummerEventTakesTheDaylightOffsetOfItsTimeZone()
        {
            // standard time (+0100) from the last Sunday of October, daylight time (+0200) from the end of March, each
            // repeated yearly from 1970: 10:00 on 1 July 2030 there is 08:00 UTC
            MisaViaStorage storage = ImportICal("BEGIN:VCALENDAR", "VERSION:2.0",
                "BEGIN:VTIMEZONE", "TZID:Summer Check Time",
                "BEGIN:STANDARD", "DTSTART:19701025T030000", "RRULE:FREQ=YEARLY", "TZOFFSETFROM:+0200", "TZOFFSETTO:+0100", "END:STANDARD",
                "BEGIN:DAYLIGHT", "DTSTART:19700329T020000", "RRULE:FREQ=YEARLY", "TZOFFSETFROM:+0100", "TZOFFSETTO:+0200", "END:DAYLIGHT",
                "END:VTIMEZONE",
                "BEGIN:VEVENT", "UID:summer-check", "DTSTART;TZID=Summer Check Time:20300701T100000",
                "DTEND;TZID=Summer Check Time:20300701T110000", "SUMMARY:Summer", "END:VEVENT", "END:VCALENDAR");
            Appointment app = storage.AppointmentStorage.Appointments.Single();
            Assert.Equal(new DateTime(2030, 7, 1, 8, 0, 0, DateTimeKind.Utc).ToLocalTime(), app.Start);
        }

        [Fact]
        public void ReminderFiresWhenItsTimeComes()
        {
            MisaViaStorage storage = NewStorage();
            Reminder fired = null;
            var ev = typeof(ReminderCollection).GetEvent("ReminderFire", BindingFlags.Instance | BindingFlags.NonPublic);
            EventHandler<ReminderEventArgs> handler = (s, e) => fired = e.Reminder;
            ev.GetAddMethod(true).Invoke(storage.Reminders, new object[] { handler });

            // due five minutes ago: it fires at once
            Appointment app = storage.AppointmentStorage.Appointments.Add(DateTime.Now.AddMinutes(10), TimeSpan.FromHours(1), "Soon");
            app.ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
            app.ReminderSet = true;
            Assert.Contains(app.Reminder, storage.Reminders);
            var until = DateTime.Now.AddSeconds(5);
            while (fired == null && DateTime.Now < until)
                System.Threading.Thread.Sleep(20);
            Assert.Same(app.Reminder, fired);
        }

        [Fact]
        public void AllDayOnAnAppointmentPastMidnightCoversItsLastDay()
        {
            MisaViaStorage storage = NewStorage();
            Appointment app = storage.AppointmentStorage.Appointments.Add(Monday.Date.AddHours(23), TimeSpan.FromHours(2), "Night");
            app.AllDayEvent = true;
            Assert.Equal(Monday.Date, app.Start);
            Assert.Equal(Monday.Date.AddDays(2), app.End);
        }

        [Fact]
        public void ResourceColourWithoutAlphaIsOpaque()
        {
            var rooms = new System.ComponentModel.BindingList<Room> { new Room { Id = Guid.NewGuid(), Name = "Hall", Argb = "0, 0, 255" } };
            ResourceStorage resources = NewStorage().ResourceStorage;
            resources.Mappings.IdMapping.MappingName = "Id";
            resources.Mappings.TextMapping.MappingName = "Name";
            resources.Mappings.ColorMapping.MappingName = "Argb";
            resources.DataSource = rooms;
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), resources.Resources.Single().Color.ToArgb());
        }

        [Fact]
        public void AppointmentListReadBackFromAStreamCanBeSorted()
        {
            MisaViaStorage storage = NewStorage();
            storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(1), "Sorted");
            AppointmentList list = storage.AppointmentStorage.Appointments.GetOccurrences(Monday.Date, Monday.Date.AddDays(1));
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, list);
            stream.Position = 0;
            var copy = (AppointmentList)formatter.Deserialize(stream);
            copy.Sort();
            Assert.Equal("Sorted", copy.Single().Subject);
        }
    }

    /// <summary>
    /// The appointment form's pickers (internal to the control's assembly, made as the form makes them): the start and
    /// end time lists and the reminder's interval box, which read what the user types.
    /// </summary>
    public class MisaViaPickerTests
    {
        static readonly Assembly Control = typeof(MisaViaStorage).Assembly;

        static System.Windows.Forms.ComboBox Make(string name)
        {
            return (System.Windows.Forms.ComboBox)Activator.CreateInstance(Control.GetType("C1.Win.MisaVia.Forms." + name));
        }

        static object Get(object o, string name)
        {
            return o.GetType().GetProperty(name).GetValue(o, null);
        }

        static void Set(object o, string name, object value)
        {
            o.GetType().GetProperty(name).SetValue(o, value, null);
        }

        [Fact]
        public void TimePickerListsOneDayFromItsMinimumAndRollsEarlierTimesToTheNextDay()
        {
            var picker = Make("TimePicker");
            Set(picker, "Culture", System.Globalization.CultureInfo.InvariantCulture);
            Set(picker, "FormatString", "HH:mm");
            Set(picker, "Step", TimeSpan.FromHours(1));
            var min = new DateTime(2027, 1, 4, 9, 0, 0);
            Set(picker, "MinValue", min);

            Assert.Equal(24, picker.Items.Count);
            Assert.Equal("09:00", picker.Items[0].ToString());
            Assert.Equal("08:00", picker.Items[23].ToString());

            picker.Text = "13:30";
            Assert.Equal(min.Date.AddHours(13.5), Get(picker, "SelectedTime"));
            picker.Text = "01:00";
            Assert.Equal(min.Date.AddDays(1).AddHours(1), Get(picker, "SelectedTime"));
            // text that is no time falls back to the last time read
            picker.Text = "lunch";
            Assert.Equal(min.Date.AddDays(1).AddHours(1), Get(picker, "SelectedTime"));
        }

        [Fact]
        public void ReminderPickerReadsTypedIntervalsAndRefusesOthers()
        {
            var picker = Make("TimeSpanPicker");
            Set(picker, "Culture", System.Globalization.CultureInfo.InvariantCulture);
            picker.GetType().GetMethod("Initialize", Type.EmptyTypes).Invoke(picker, null);
            var texts = picker.Items.Cast<object>().Select(i => i.ToString()).ToList();
            Assert.Equal("0 minutes", texts[0]);
            Assert.Contains("1 day", texts);
            Assert.Contains("2 weeks", texts);

            picker.Text = "2hours";
            Assert.Equal(TimeSpan.FromHours(2), Get(picker, "SelectedInterval"));
            Assert.Equal("2 hours", picker.Text);
            picker.Text = "45";
            Assert.Equal(TimeSpan.FromMinutes(45), Get(picker, "SelectedInterval"));
            picker.Text = "3 weeks";
            Assert.Equal(TimeSpan.FromDays(21), Get(picker, "SelectedInterval"));

            var validate = picker.GetType().GetMethod("Validate", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
            picker.Text = "soon";
            Assert.False((bool)validate.Invoke(picker, new object[] { true }));
            picker.Text = "0";
            Assert.False((bool)validate.Invoke(picker, new object[] { false }));
            Assert.True((bool)validate.Invoke(picker, new object[] { true }));
        }
    }

    /// <summary>
    /// The schedule control (C1.Win.MisaVia.MisaVia) and its themes: the control's licence check refuses (no licence
    /// can be had), so its views are not reached; its themes and palettes, which the control's views take their
    /// styles from, are built, chosen, saved and read back without it.
    /// </summary>
    public class MisaViaControlTests
    {
        static object Internal(object target, string name)
        {
            return target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target, null);
        }

        [Fact]
        public void ScheduleAndCalendarRefuseToStartWithoutALicence()
        {
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1.Win.MisaVia.MisaVia());
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1.Win.MisaVia.C1Calendar());
        }

        [Fact]
        public void CategoryDialogPutsTheCheckedCategoriesOnTheAppointmentOnlyOnOk()
        {
            var storage = (MisaViaStorage)Activator.CreateInstance(typeof(MisaViaStorage), true);
            Appointment app = storage.AppointmentStorage.Appointments.Add(DateTime.Today.AddHours(10), TimeSpan.FromHours(1), "Review");
            var all = storage.CategoryStorage.Categories;
            Assert.True(all.Count > 2);

            using (var form = new C1.Win.MisaVia.Forms.CategoryListForm(app.Categories))
            {
                var check = (System.Windows.Forms.CheckedListBox)typeof(C1.Win.MisaVia.Forms.CategoryListForm)
                    .GetField("chkCollection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(all.Count, check.Items.Count);
                check.SetItemChecked(0, true);
                check.SetItemChecked(2, true);
                Assert.Empty(app.Categories);
                typeof(C1.Win.MisaVia.Forms.CategoryListForm).GetMethod("btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal(new[] { all[0], all[2] }, app.Categories.ToArray());
        }

        [Fact]
        public void ResourceDialogWithItsIconPutsTheCheckedRoomOnTheAppointment()
        {
            var storage = (MisaViaStorage)Activator.CreateInstance(typeof(MisaViaStorage), true);
            var rooms = storage.ResourceStorage.Resources;
            rooms.Add(new Resource { Text = "Room A" });
            rooms.Add(new Resource { Text = "Room B" });
            Appointment app = storage.AppointmentStorage.Appointments.Add(DateTime.Today.AddHours(10), TimeSpan.FromHours(1), "Review");

            using (var form = new C1.Win.MisaVia.Forms.ResourceListForm(app.Resources))
            {
                // the form's icon is read from the assembly's resources (a blank placeholder)
                Assert.NotNull(form.Icon);
                var check = (System.Windows.Forms.CheckedListBox)typeof(C1.Win.MisaVia.Forms.ResourceListForm)
                    .GetField("chkCollection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                check.SetItemChecked(1, true);
                typeof(C1.Win.MisaVia.Forms.ResourceListForm).GetMethod("btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal("Room B", app.Resources.Single().Text);
        }

        [Fact]
        public void ContactListEditorAddsANameOnceAndCommitsOnOk()
        {
            var storage = (MisaViaStorage)Activator.CreateInstance(typeof(MisaViaStorage), true);
            var contacts = storage.ContactStorage.Contacts;
            var type = typeof(C1.Win.MisaVia.Forms.ContactCollectionForm);
            Func<string, MethodInfo> handler = n => type.GetMethod(n, BindingFlags.Instance | BindingFlags.NonPublic);
            using (var form = new C1.Win.MisaVia.Forms.ContactCollectionForm(contacts))
            {
                var text = (System.Windows.Forms.TextBox)type.GetField("txtNewItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                foreach (string name in new[] { "Ann Lee", " ann lee ", "Bob" })
                {
                    text.Text = name;
                    handler("btnAdd_Click").Invoke(form, new object[] { null, EventArgs.Empty });
                }
                Assert.Empty(contacts);
                handler("btnOk_Click").Invoke(form, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal(new[] { "Ann Lee", "Bob" }, contacts.Select(c => c.Text).ToArray());
        }

        [Fact]
        public void ThemePaletteChosenByColourStylesTheDayHeaders()
        {
            var theme = C1.Win.MisaVia.UI.ScheduleTheme.Office2010Blue;
            Assert.Contains(theme.Palette, theme.Palettes);
            var green = theme.Palettes[1];
            theme.CurrentPalette = green.KeyColor;
            Assert.Same(green, theme.Palette);
            var dayName = (C1.Framework.Style)Internal(green, "DayViewDayName");
            Assert.Equal(green.DayHeaderBackground, dayName.BackColor);
            Assert.Equal(green.DayHeaderBorder, dayName.BorderColor);
            // a colour that keys no palette is ignored
            theme.CurrentPalette = System.Drawing.Color.FromArgb(1, 2, 3);
            Assert.Same(green, theme.Palette);
        }

        [Fact]
        public void DarkBackgroundGetsLightText()
        {
            var style = new C1.Framework.Style();
            style.BackColor = System.Drawing.Color.FromArgb(20, 20, 40);
            style.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            typeof(C1.Win.MisaVia.UI.Palette).GetMethod("ContrastStyleForeground", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { style });
            var c = style.ForeColor;
            Assert.True((c.R * 299 + c.G * 587 + c.B * 114) / 1000 >= 128 + 22, c.ToString());
        }

        [Fact]
        public void DisposingACopyOfARegisteredThemeKeepsItRegistered()
        {
            var type = typeof(C1.Win.MisaVia.UI.ScheduleTheme);
            var theme = (C1.Win.MisaVia.UI.ScheduleTheme)type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(null);
            theme.Name = "Registry check";
            theme.TitleText = "Registered on its first change";
            object themes = type.GetField("_themes", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Func<object> registered = () => themes.GetType().GetProperty("Item").GetValue(themes, new object[] { "Registry check" });
            Assert.Same(theme, registered());

            var copy = (C1.Win.MisaVia.UI.ScheduleTheme)type.GetMethod("GetTheme", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
                .Invoke(null, new object[] { "Registry check" });
            Assert.NotSame(theme, copy);
            copy.Dispose();
            Assert.Same(theme, registered());
            GC.KeepAlive(theme);
        }

        [Fact]
        public void Office2016ThemeKeepsItsAccentThroughItsXmlDefinition()
        {
            var ctor = typeof(C1.Win.MisaVia.UI.ScheduleTheme).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var theme = (C1.Win.MisaVia.UI.ScheduleTheme)ctor.Invoke(null);
            theme.Name = "Contoso";
            theme.PaletteType = C1.Win.MisaVia.PaletteType.Office2016;
            var palette = Assert.IsType<C1.Win.MisaVia.UI.PaletteOffice2016>(theme.Palettes[1]);
            theme.CurrentPalette = palette.KeyColor;
            palette.TodayColor = System.Drawing.Color.FromArgb(200, 10, 10);
            string xml = theme.XmlDefinition;

            var copy = (C1.Win.MisaVia.UI.ScheduleTheme)ctor.Invoke(null);
            copy.Name = "Contoso copy";
            copy.XmlDefinition = xml;
            var read = Assert.IsType<C1.Win.MisaVia.UI.PaletteOffice2016>(copy.Palette);
            Assert.Equal(palette.AccentColor.ToArgb(), read.AccentColor.ToArgb());
            Assert.Equal(palette.TodayColor.ToArgb(), read.TodayColor.ToArgb());
            Assert.Equal(palette.AccentColor.ToArgb(), copy.CurrentPalette.ToArgb());
        }

        [Fact]
        public void MonthRangeKeepsQuotedLiteralText()
        {
            var range = (string)typeof(C1.Win.MisaVia.MisaVia).Assembly.GetType("C1.Win.MisaVia.InfoPanel")
                .GetMethod("GetDateRangeString", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 20), "d' de 'MMMM' de 'yyyy", false, System.Globalization.CultureInfo.InvariantCulture });
            Assert.Contains("March de 2024", range);
        }
    }
}
