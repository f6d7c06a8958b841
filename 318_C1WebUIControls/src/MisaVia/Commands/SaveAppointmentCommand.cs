/*
 * Applies an appointment edited on the client to the schedule's data storage, then renders the
 * schedule body and returns that markup. The constructor unpacks a JSON argument into a view type
 * and a hashtable of appointment fields. Execute finds or creates the appointment, raises a
 * cancelable before-update or before-create event, and copies the fields onto it; for recurring
 * items it also copies the series settings onto the master recurrence pattern. The storage is then
 * saved to the control's local file and loaded back before rendering. A cancelled event returns
 * the text ##CANCEL## instead of markup.
 */
using System;
using System.Web.UI;
using C1.MisaVia;
using C1.Web.UI.Controls.MisaVia;
using C1.Web.UI.Controls.MisaVia.Common;
using C1.Util.Licensing;

using C1.Web.UI.Utils.Json;
using System.Collections;
using System.Text;
using System.IO;


namespace C1.Web.UI.Controls.MisaVia.Commands
{
    internal class SaveAppointmentCommand : CommandBase
    {
        /// <summary>
        /// Read once in the constructor; Execute applies it before anything else, so the rendered
        /// markup uses the view the client sent.
        /// </summary>
        private ScheduleViewEnum viewType;
        /// <summary>
        /// Appointment fields from the client, keyed by name (Id, StartDate, Duration,
        /// RecurrencePattern and so on); Execute only reads from it.
        /// </summary>
        private Hashtable commandArgument;

        public SaveAppointmentCommand(object argument, MisaVia control)
            : base (control)
        {
            Hashtable deserializedArgument = JsonHelper.StringToObject(argument.ToString());
            viewType = (ScheduleViewEnum)deserializedArgument["ViewType"];
            commandArgument = (Hashtable)deserializedArgument["Appointment"];
        }

        public override string Execute()
        {
            Control.SetViewTypeValue(viewType);

            RecurrencePattern masterPattern = null;
            // Id is one of three things: the literal Generate for a new appointment, a Guid for a
            // stored appointment, or, for recurrence items, a master Guid followed by _!_ and
            // further text that is not used.
            string id = commandArgument["Id"].ToString();

            RecurrenceStateEnum recurrenceState = (RecurrenceStateEnum)commandArgument["RecurrenceState"];

            Appointment app = null;
            CancelableAppointmentEventArgs eventArgs = new CancelableAppointmentEventArgs(app);
            eventArgs.CancelEvent = false;


            // New appointment: empty resource, category and contact lists are attached so the list
            // handling below can clear and fill them. It is added to storage only after every
            // field is set and the create event passes.
            if (id == "Generate")
            {
                app = new Appointment();
                app.Resources = new ResourceList(new ResourceCollection());
                app.Categories = new CategoryList(new CategoryCollection());
                app.Links = new ContactList(new ContactCollection());
                masterPattern = app.GetRecurrencePattern();
                app.RecurrenceState = recurrenceState;
            }
            else
            {
                // Editing one occurrence turns it into an exception. A blank Appointment is linked
                // to the master as its parent, given the master's Guid and added to the master
                // pattern's exception list, and the fields below are then written to it instead of
                // the master.
                if (recurrenceState == RecurrenceStateEnum.Occurrence)
                {
                    string[] ids = new string[2];
                    ids = id.Split(new string[] { "_!_" }, StringSplitOptions.None);
                    app = this.Control.DataStorage.AppointmentStorage.Appointments[new Guid(ids[0])];
                    masterPattern = app.GetRecurrencePattern();
                    Appointment app2 = new Appointment();
                    app2.ParentRecurrence = app;
                    app2.RecurrenceState = RecurrenceStateEnum.Exception;
                    app2.ParentCollection = app.ParentCollection;
                    app2.SetId(new Guid(ids[0]));
                    masterPattern.Exceptions.Add(app2);
                    app = app2;
                }
                else if (recurrenceState == RecurrenceStateEnum.Exception)
                {
                    // An existing exception is found by date: the first exception of the master
                    // pattern whose start falls on the same calendar day as StartDate is taken. If
                    // none matches, app stays null and no field is written below.
                    string[] ids = new string[2];
                    ids = id.Split(new string[] { "_!_" }, StringSplitOptions.None);
                    Appointment app2 = this.Control.DataStorage.AppointmentStorage.Appointments[new Guid(ids[0])];
                    masterPattern = app2.GetRecurrencePattern();

                    DateTime startDate;
                    // StartDate may arrive as a DateTime or as text parsed with the current
                    // culture; only the day counts here, so a 09:30 value matches an exception
                    // starting at 14:00 that day.
                    if (commandArgument["StartDate"] is DateTime)
                        startDate = ((DateTime)commandArgument["StartDate"]).Date;
                    else
                        startDate = DateTime.Parse((string)commandArgument["StartDate"]).Date;

                    foreach (Appointment a in masterPattern.Exceptions)
                    {
                        if (a.Start.Date == startDate)
                        {
                            app = a;
                            break;
                        }
                    }
                }
                else
                {
                    // Plain and master appointments are looked up by Guid and edited in place; the
                    // sent recurrence state replaces the stored one before IsRecurring is checked
                    // below.
                    app = this.Control.DataStorage.AppointmentStorage.Appointments[new Guid(id)];
                    masterPattern = app.GetRecurrencePattern();
                    app.RecurrenceState = recurrenceState;
                }
                // Only existing appointments raise the before-update event, and it fires before
                // any field changes; in the occurrence case the new exception is already in the
                // pattern by then.
                eventArgs = new CancelableAppointmentEventArgs(app);
                Control.OnBeforeAppointmentUpdate(eventArgs);

                if (eventArgs.CancelEvent)
                    return "##CANCEL##";
            }
                       
            if (app != null)
            {
                DateTime startdate;
                if (commandArgument["StartDate"] is DateTime)
                    startdate = (DateTime)commandArgument["StartDate"];
                else
                    startdate = DateTime.Parse((string)commandArgument["StartDate"]);
                // Start is set before the recurrence block because the pattern's StartTime and
                // Duration are copied from the appointment.
                app.SetStart(startdate);
                // Duration and ReminderTimeBeforeStart are whole minutes, so 90 becomes 1 hour 30
                // minutes; both keys are required, since a missing entry fails the unboxing cast.
                app.SetDuration(new TimeSpan(0,(int)commandArgument["Duration"],0));

                app.ReminderTimeBeforeStart = new TimeSpan(0, (int)commandArgument["ReminderTimeBeforeStart"], 0);
                app.SetLocation((string)commandArgument["Location"]);
                if (commandArgument["ReminderOverrideDefault"] != null)
                    app.ReminderOverrideDefault = (bool)commandArgument["ReminderOverrideDefault"];
                app.SetSubject((string)commandArgument["Subject"]);
                // A label is applied only when Label is a non-empty string other than the text
                // null; it must then parse as the Guid of a stored label.
                if (commandArgument["Label"] != null && ((string)commandArgument["Label"]).Length > 0 && (string)commandArgument["Label"] != "null")
                    app.Label = this.Control.DataStorage.LabelStorage.Labels[new Guid((string)commandArgument["Label"])];

                // When IsRecurring is true, the recurrence settings are written to masterPattern,
                // which is the master's pattern in the occurrence and exception cases.
                if (app.IsRecurring)
                {
                    Hashtable rPatt = (Hashtable)commandArgument["RecurrencePattern"];
                    masterPattern.RecurrenceType = (RecurrenceTypeEnum)rPatt["RecurrenceType"];
                    masterPattern.Interval = (int)rPatt["Interval"];
                    masterPattern.Instance = (WeekOfMonthEnum)(int)rPatt["Instance"];
                    // DayOfWeekMask goes through ToString and int.Parse, so both a number and
                    // numeric text are accepted.
                    masterPattern.DayOfWeekMask = (WeekDaysEnum)int.Parse(rPatt["DayOfWeekMask"].ToString());
                    masterPattern.MonthOfYear = (int)rPatt["MonthOfYear"];
                    if (rPatt["PatternStartDate"] is DateTime)
                        masterPattern.PatternStartDate = (DateTime)rPatt["PatternStartDate"];
                    else
                        masterPattern.PatternStartDate = DateTime.Parse((string)rPatt["PatternStartDate"]);
                    masterPattern.DayOfMonth = (int)rPatt["DayOfMonth"];

                    masterPattern.NoEndDate = (bool)rPatt["NoEndDate"];
                    masterPattern.StartTime = app.Start;
                    masterPattern.Duration = app.Duration;
                    // End settings are read only when NoEndDate is false: RecurrenceEndType 2 sets
                    // a count of occurrences, and any other value sets PatternEndDate.
                    if (!masterPattern.NoEndDate)
                    {
                        int endType = (int)rPatt["RecurrenceEndType"];
                        if (endType == 2)
                        {
                            masterPattern.Occurrences = (int)rPatt["Occurrences"];
                        }
                        else
                        {
                            if (rPatt["PatternEndDate"] is DateTime)
                                masterPattern.PatternEndDate = (DateTime)rPatt["PatternEndDate"];
                            else
                                masterPattern.PatternEndDate = DateTime.Parse((string)rPatt["PatternEndDate"]);
                        }
                    }
                }

                // Each of the following optional fields is copied only when its key is present and
                // non-null; otherwise the stored value stays.
                if (commandArgument["IsAllDayEvent"] != null)
                    app.AllDayEvent = (bool)commandArgument["IsAllDayEvent"];

                if (commandArgument["BusyStatus"] != null)
                    app.BusyStatus = this.Control.DataStorage.StatusStorage.Statuses[new Guid((string)commandArgument["BusyStatus"])];
                // Reminder
                if (commandArgument["ReminderSet"] != null)
                    app.ReminderSet = (bool)commandArgument["ReminderSet"];
                if (commandArgument["ReminderSoundFile"] != null)
                    app.ReminderSoundFile = (string)commandArgument["ReminderSoundFile"];
                if (commandArgument["ReminderPlaySound"] != null)
                    app.ReminderPlaySound = (bool)commandArgument["ReminderPlaySound"];

                if (commandArgument["IsPrivate"] != null)
                    app.Private = (bool)commandArgument["IsPrivate"];

                if (commandArgument["Body"] != null)
                    app.Body = (string)commandArgument["Body"];


                // Resources
                if (commandArgument["Resources"] is ArrayList)
                {
                    // A Resources array replaces the whole list: the list is cleared, each entry
                    // is resolved by id or index, and unresolved entries are dropped, so an empty
                    // array removes every resource. Contacts and categories follow the same rule.
                    ArrayList rl = commandArgument["Resources"] as ArrayList;
                    app.Resources.Clear();
                    foreach (string s in rl)
                    {
                        Resource r = Control.DataStorage.GetResourceByIdOrIndex(s);
                        if (r != null)
                            app.Resources.Add(r);
                    }
                }

                // Contacts
                if (commandArgument["Contacts"] is ArrayList)
                {
                    ArrayList rl = commandArgument["Contacts"] as ArrayList;
                    app.Links.Clear();
                    foreach (string s in rl)
                    {
                        Contact r = Control.DataStorage.GetContactByIdOrIndex(s);
                        if (r != null)
                            app.Links.Add(r);
                    }
                }

                // Categories
                if (commandArgument["Categories"] is ArrayList)
                {
                    ArrayList rl = commandArgument["Categories"] as ArrayList;
                    app.Categories.Clear();
                    foreach (string s in rl)
                    {
                        Category c = Control.DataStorage.GetCategoryByIdOrIndex(s);
                        if (c != null)
                            app.Categories.Add(c);
                    }
                }

                // The create event fires only after all fields are set, so handlers see the
                // complete new appointment; cancelling returns before it is stored or saved.
                if(id == "Generate")
                {
                    eventArgs = new CancelableAppointmentEventArgs(app);
                    Control.OnBeforeAppointmentCreate(eventArgs);
                    if (eventArgs.CancelEvent)
                        return "##CANCEL##";
                    
                    this.Control.DataStorage.AppointmentStorage.Appointments.Add(app);
                }
            }

            // Storage is saved to the local file, and the selected date moves to the appointment's
            // start so the rendered view shows it.
            this.Control.SaveScheduleDataToLocalFile();
            if (app != null)
                Control.SelectedDate = app.Start;

            // The renderer writes through an HtmlTextWriter into this StringBuilder, and the
            // collected text is the command's result.
            StringBuilder output = new StringBuilder();
            StringWriter stringWriter = new StringWriter(output);
            HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
            Control.Renderer.SetWriter(htmlWriter);
            // Reloading from the file just written makes the rendered markup reflect exactly the
            // saved data.
            this.Control.LoadScheduleDataFromLocalFile();
            this.Control.Renderer.RenderMainDivContents(true);


            return output.ToString();
        }
    }
}
