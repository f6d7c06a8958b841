// Written from its caller (CommandFactory's "UpdateReminders"; no part holds it): the reminders the client changed,
// sent back in the form the storage sends them ({"Reminders":[{"ParentAppointment":id,"IsActive":…,
// "NextReminderDate":…}]}): a reminder no longer active is dismissed, an active one due at another time is snoozed
// to it.
using System;
using System.Collections;
using C1.MisaVia;
using C1.Web.UI.Controls.MisaVia.Render;
using C1.Web.UI.Utils.Json;

namespace C1.Web.UI.Controls.MisaVia.Commands
{
    internal class UpdateRemindersCommand : CommandBase
    {
        private readonly ArrayList _reminders;

        public UpdateRemindersCommand(object arguments, MisaVia control)
            : base(control)
        {
            Hashtable deserializedArgument = JsonHelper.StringToObject(arguments.ToString());
            _reminders = (ArrayList)deserializedArgument["Reminders"];
        }

        public override string Execute()
        {
            int updated = 0;
            foreach (Hashtable item in _reminders)
            {
                Appointment app = Control.DataStorage.AppointmentStorage.Appointments[new Guid(item["ParentAppointment"].ToString())];
                Reminder reminder = app != null ? app.Reminder : null;
                if (reminder == null)
                    continue;
                if (item["IsActive"] is bool && !(bool)item["IsActive"])
                    reminder.Dismiss();
                else if (item["NextReminderDate"] != null)
                {
                    DateTime next = MisaViaDataToWebHelper.GetDateTimeFromWeb(item["NextReminderDate"].ToString());
                    if (next != reminder.NextReminderDate)
                        reminder.Snooze(next - DateTime.Now);
                }
                updated++;
            }
            return "{\"type_name\":\"success\",\"updated\":" + updated + "}";
        }
    }
}
