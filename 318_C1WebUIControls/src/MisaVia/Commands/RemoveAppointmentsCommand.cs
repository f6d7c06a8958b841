/*
 * Deletes appointments in answer to a client callback and returns the re-rendered main area. The
 * JSON argument carries ViewType and a list of entries, each with Id and RecurrenceState, and for
 * recurring items also WillDelete and StartDate. Plain and master appointments are removed by
 * their Guid. An occurrence or exception either removes its whole series or is recorded as a
 * removed occurrence on the master's recurrence pattern. Each entry raises the before-delete event
 * first. After the loop, the data is saved to the local file and read back, and the view is
 * rendered.
 */
using System.Collections;
using C1.MisaVia;
using C1.Web.UI.Controls.MisaVia.Common;
using C1.Web.UI.Utils.Json;
using System.Text;
using System.IO;
using System.Web.UI;
using System;

namespace C1.Web.UI.Controls.MisaVia.Commands
{
    internal class RemoveAppointmentsCommand : CommandBase
    {
        private ScheduleViewEnum viewType;
        private ArrayList appointments;

        public RemoveAppointmentsCommand(object argument, MisaVia control)
            : base(control)
        {
            Hashtable hashTable = JsonHelper.StringToObject(argument.ToString());

            viewType = (ScheduleViewEnum)hashTable["ViewType"];
            // A missing Appointments list makes the loop below throw.
            appointments = (ArrayList)hashTable["Appointments"];
        }

        public override string Execute()
        {
            foreach (object ids in this.appointments)
            {
                // Entries that are not objects, or that have an empty Id, are skipped without
                // error.
                Hashtable appointmentState = ids as Hashtable;
                if (appointmentState != null)
                {
                    RecurrenceStateEnum recurrenceState = (RecurrenceStateEnum)appointmentState["RecurrenceState"];
                    string id = appointmentState["Id"] as string;
                    if (!string.IsNullOrEmpty(id))
                    {
                        switch (recurrenceState)
                        {
                            case RecurrenceStateEnum.NotRecurring:
                            case RecurrenceStateEnum.Master:
                                {
                                    // The Id must be a GUID string, or new Guid throws a
                                    // FormatException.
                                    CancelableAppointmentEventArgs args =
                                        new CancelableAppointmentEventArgs(
                                            this.Control.DataStorage.AppointmentStorage.Appointments[
                                                new Guid(id)]);
                                    args.CancelEvent = false;
                                    this.Control.OnBeforeAppointmentDelete(args);
                                    if (args.CancelEvent)
                                    {
                                        // The remaining entries, the save and the render are all
                                        // skipped. Entries handled earlier in this loop have
                                        // already been removed from the in-memory storage.
                                        return "##CANCEL##";
                                    }

                                    this.Control.DataStorage.AppointmentStorage.Appointments.Remove(new Guid(id));
                                    break;
                                }
                            case RecurrenceStateEnum.Occurrence:
                            case RecurrenceStateEnum.Exception:
                                {
                                    // Ids of recurring items have the form "<master
                                    // guid>_!_<suffix>". Only the part before the first "_!_" is
                                    // used to find the master.
                                    string masterId = id.Split(new string[] {"_!_"}, StringSplitOptions.None)[0];
                                    Appointment appointment =
                                        this.Control.DataStorage.AppointmentStorage.Appointments[
                                            new Guid(masterId)];

                                    // "Series" removes the whole master. The second literal below
                                    // records a single removed occurrence. Any other value raises
                                    // the event but changes nothing.
                                    string willDelete = appointmentState["WillDelete"] as string;
                                    CancelableAppointmentEventArgs args =
                                        new CancelableAppointmentEventArgs(appointment);
                                    args.CancelEvent = false;
                                    // Handlers receive the master appointment, not the individual
                                    // occurrence.
                                    this.Control.OnBeforeAppointmentDelete(args);
                                    if (args.CancelEvent)
                                    {
                                        return "##CANCEL##";
                                    }
                                    
                                    if (willDelete == "Series")
                                    {
                                        this.Control.DataStorage.AppointmentStorage.Appointments.Remove(new Guid(masterId));
                                    }
                                    else if (willDelete == "Ocurrence")
                                    {
                                        Appointment removedOccurr = null;

                                        if (recurrenceState == RecurrenceStateEnum.Occurrence)
                                        {
                                            // A plain occurrence has no object of its own, so a
                                            // copy of the master is made and moved to the
                                            // occurrence's start time to stand for the removed
                                            // slot.
                                            removedOccurr = appointment.CopyForPattern();
                                            removedOccurr.SetStart(DateTime.Parse(appointmentState["StartDate"].ToString()));
                                        }
                                        else if (recurrenceState == RecurrenceStateEnum.Exception)
                                        {
                                            // Exceptions are matched by calendar date only,
                                            // ignoring time, and the first match wins. If none
                                            // matches, nothing is recorded.
                                            DateTime date = DateTime.Parse(appointmentState["StartDate"].ToString()).Date;

                                            Appointment exception = null;
                                            foreach (Appointment appointmentException in appointment.GetRecurrencePattern().Exceptions)
                                            {
                                                if (appointmentException.Start.Date == date)
                                                {
                                                    exception = appointmentException;
                                                    break;
                                                }
                                            }
                                            if (exception != null)
                                            {
                                                removedOccurr = exception.CopyForPattern();
                                                // The exception itself is dropped from the pattern,
                                                // and its copy is what gets listed as removed.
                                                appointment.GetRecurrencePattern().Exceptions.Remove(exception);
                                            }

                                        }
                                        if (removedOccurr != null)
                                        {
                                            // The removed copy is linked to its master, marked
                                            // Removed and placed in the master's collection before
                                            // being added to the pattern's RemovedOccurrences.
                                            removedOccurr.ParentRecurrence = appointment;
                                            removedOccurr.RecurrenceState = RecurrenceStateEnum.Removed;
                                            removedOccurr.ParentCollection = appointment.ParentCollection;
                                            appointment.GetRecurrencePattern().RemovedOccurrences.Add(removedOccurr);
                                        }
                                    }
                                    
                                    break;
                                }
                        }
                    }
                }
            }

            // The data is saved before being reloaded below, so the reloaded storage, and
            // therefore the rendered HTML, includes the removals from this request.
            this.Control.SaveScheduleDataToLocalFile();

            StringBuilder stringBuilder = new StringBuilder();
            StringWriter stringWriter = new StringWriter(stringBuilder);
            HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
            // The view type and the writer must both be set before RenderMainDivContents, which
            // writes into stringBuilder.
            this.Control.SetViewTypeValue(viewType);
            this.Control.Renderer.SetWriter(htmlWriter);
            this.Control.LoadScheduleDataFromLocalFile();
            
            this.Control.Renderer.RenderMainDivContents(true);
            return stringBuilder.ToString();
        }

    }
}
