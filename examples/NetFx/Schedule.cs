using System;
using System.IO;
using System.Linq;
using C1.MisaVia;

namespace Examples
{
    /// <summary>
    /// The scheduler's storage (C1.Win.MisaVia.4, the data layer the MisaVia control makes behind its licence
    /// check): a single and a weekly appointment, their occurrences over two weeks, then the storage exported to
    /// XML and iCal files and the XML read back into a second storage; then the MisaVia control, whose licence
    /// check refuses, and the Office 2010 theme its views take their styles from, with a palette chosen.
    /// </summary>
    public static class Schedule
    {
        public static void Run(string[] args)
        {
            var storage = (MisaViaStorage)Activator.CreateInstance(typeof(MisaViaStorage), true);
            AppointmentCollection apps = storage.AppointmentStorage.Appointments;
            DateTime monday = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);

            Appointment review = apps.Add(monday.AddHours(14), TimeSpan.FromHours(1), "Design review");
            review.Label = storage.LabelStorage.Labels.First(l => l.Text == "Business");
            Appointment standup = apps.Add(monday.AddHours(9), TimeSpan.FromMinutes(15), "Standup");
            RecurrencePattern pattern = standup.GetRecurrencePattern();
            pattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
            pattern.DayOfWeekMask = WeekDaysEnum.Monday | WeekDaysEnum.Thursday;
            pattern.Occurrences = 4;

            foreach (Appointment a in apps.GetOccurrences(monday, monday.AddDays(14)).OrderBy(a => a.Start))
                Console.WriteLine("{0:ddd yyyy-MM-dd HH:mm}  {1,-14} {2}", a.Start, a.Subject, a.RecurrenceState);

            string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
            string xml = Path.Combine(dir, "schedule.xml"), ics = Path.Combine(dir, "schedule.ics");
            storage.Export(xml, FileFormatEnum.XML);
            storage.Export(ics, FileFormatEnum.iCal);
            Console.WriteLine("exported " + xml + " and " + ics);

            var copy = (MisaViaStorage)Activator.CreateInstance(typeof(MisaViaStorage), true);
            copy.Import(xml, FileFormatEnum.XML);
            Console.WriteLine("imported {0} appointments, {1} occurrences in two weeks",
                copy.AppointmentStorage.Appointments.Count,
                copy.AppointmentStorage.Appointments.GetOccurrences(monday, monday.AddDays(14)).Count);

            // the schedule control itself meets its licence check, which refuses here
            try
            {
                new C1.Win.MisaVia.MisaVia();
            }
            catch (System.ComponentModel.LicenseException e)
            {
                Console.WriteLine("MisaVia: " + e.Message);
            }
            // its themes and palettes, which its views take their styles from
            var theme = C1.Win.MisaVia.UI.ScheduleTheme.Office2010Blue;
            Console.WriteLine("theme {0}: {1} palettes, current {2}", theme.Name, theme.Palettes.Count, theme.CurrentPalette);
            theme.CurrentPalette = theme.Palettes[1].KeyColor;
            Console.WriteLine("palette chosen: {0}, day header {1}", theme.CurrentPalette, theme.Palette.DayHeaderBackground);
        }
    }
}
