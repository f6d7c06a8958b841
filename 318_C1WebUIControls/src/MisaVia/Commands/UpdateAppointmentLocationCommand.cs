/*
 * Changes the start and length of an existing appointment, saves the schedule and, on request,
 * returns freshly rendered markup. The constructor reads the new start, the length in minutes and
 * the recurrence state from a JSON argument. Execute finds the appointment the same way the save
 * command does, turning an edited occurrence into a new exception of its series. It then raises
 * the cancelable before-update event and sets Start, End and Duration.
 */
using System;
using System.IO;
using System.Web.UI;
using C1.Web.UI.Controls.MisaVia;
using C1.MisaVia;
using C1.Web.UI.Controls.MisaVia.Common;

using C1.Web.UI.Utils.Json;
using System.Collections;
using System.Text;


namespace C1.Web.UI.Controls.MisaVia.Commands
{

	internal class UpdateAppointmentLocationCommand : CommandBase
	{
		#region [CommandArgument]
		private string id;
		private DateTime startDate;
		private int duration;
		private RecurrenceStateEnum recurrenceState;
		private bool refreshView;
		/// <summary>
		/// DisplayDate is optional and stays null when absent; viewType then keeps the enum's
		/// default, which is still applied if RefreshView is set.
		/// </summary>
		private DateTime? displayDate;
		private ScheduleViewEnum viewType;
		#endregion

		public UpdateAppointmentLocationCommand(object argument, MisaVia control)
			: base (control)
		{
			Hashtable deserializedArgument = JsonHelper.StringToObject(argument.ToString());
			id = (string)deserializedArgument["Id"];
			startDate = DateTime.Parse(deserializedArgument["StartDate"].ToString());
			duration = (int)deserializedArgument["Duration"];
			recurrenceState = (RecurrenceStateEnum)deserializedArgument["RecurrenceState"];
			refreshView = (bool)deserializedArgument["RefreshView"];
			if (deserializedArgument["DisplayDate"] != null)
				displayDate = DateTime.Parse(deserializedArgument["DisplayDate"].ToString());
			if (deserializedArgument["ViewType"] != null)
				viewType = (ScheduleViewEnum)deserializedArgument["ViewType"];
		}
		public override string Execute()
		{
			
			Appointment app = null;
			RecurrencePattern masterPattern = null;

			switch (recurrenceState)
			{
				case RecurrenceStateEnum.NotRecurring:
				case RecurrenceStateEnum.Master:
					app = this.Control.DataStorage.AppointmentStorage.Appointments[new Guid(id)];
					break;
				case RecurrenceStateEnum.Occurrence:
					// ids and app2 are declared in this section, but switch sections share one
					// scope, so the Exception section reuses them by assignment.
					string[] ids = new string[2];
					ids = id.Split(new string[] { "_!_" }, StringSplitOptions.None);
					app = this.Control.DataStorage.AppointmentStorage.Appointments[new Guid(ids[0])];
                    masterPattern = app.GetRecurrencePattern();
                    // The exception starts as the copy returned by CopyForPattern, then gets the
                    // master as parent, the Exception state and the master's Guid before joining
                    // the pattern's exception list.
                    Appointment app2 = app.CopyForPattern();
                    app2.ParentRecurrence = app;
                    app2.RecurrenceState = RecurrenceStateEnum.Exception;
                    app2.ParentCollection = app.ParentCollection;
                    app2.SetId(new Guid(ids[0]));
                    masterPattern.Exceptions.Add(app2);
                    app = app2;
                    break;
				case RecurrenceStateEnum.Exception:
					ids = new string[2];
					ids = id.Split(new string[] { "_!_" }, StringSplitOptions.None);
					app2 = this.Control.DataStorage.AppointmentStorage.Appointments[new Guid(ids[0])];
					masterPattern = app2.GetRecurrencePattern();

					// This local is in scope only inside the switch and holds just the day for
					// matching; the update below reads the field, which keeps the time.
					DateTime startDate = this.startDate.Date;

					foreach (Appointment a in masterPattern.Exceptions)
					{
						if (a.Start.Date == startDate)
						{
							app = a;
							break;
						}
					}
					break;

			}

            // Check
            CancelableAppointmentEventArgs eventArgs = new CancelableAppointmentEventArgs(app);
            eventArgs.CancelEvent = false;
            Control.OnBeforeAppointmentUpdate(eventArgs);
            if (eventArgs.CancelEvent)
                return "##CANCEL##";

            // Update
            app.Start = startDate;
			// End is Start plus the duration in minutes; for example, a 09:00 start with 45 gives
			// End 09:45 and Duration 0:45.
			app.End = startDate.AddMinutes(duration);
			app.Duration = new TimeSpan(0, duration, 0);

			// The display date becomes the selected date and is also added to SelectedDates.
			if (displayDate != null)
			{
				this.Control.SelectedDate = displayDate;
				this.Control.SelectedDates.Add(displayDate.Value);
			}

			this.Control.SaveScheduleDataToLocalFile();

			// Without RefreshView, the saved change is reported by an empty string and nothing is
			// rendered.
			if (refreshView)
			{
				Control.SetViewTypeValue(viewType);

				StringBuilder output = new StringBuilder();
				StringWriter stringWriter = new StringWriter(output);
				HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
				Control.Renderer.SetWriter(htmlWriter);
                Control.Renderer.RenderMainDivContents(true);

				return output.ToString();
			}
			return String.Empty;
		}
	}
}
