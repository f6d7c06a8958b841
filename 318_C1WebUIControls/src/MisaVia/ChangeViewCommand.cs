/*
 * Switches the schedule's view in answer to a client callback and returns the re-rendered main
 * area as HTML. The constructor reads a JSON argument that holds ViewType and an optional
 * DisplayDate. Execute first raises the before-view-change event; if a handler cancels,
 * "##CANCEL##" is returned and nothing changes. Otherwise it applies the view and date and renders
 * into an in-memory writer.
 */
using System;
using System.Text;
using System.Collections;
using C1.Web.UI.Utils.Json;
using System.IO;
using C1.Web.UI.Controls.MisaVia.Common;

namespace C1.Web.UI.Controls.MisaVia
{
    internal class ChangeViewCommand : CommandBase
    {
        private ScheduleViewEnum viewType;
        private DateTime? displayDate;

        public ScheduleViewEnum ViewType
        {
            get { return viewType; }
        }

        public DateTime? DisplayDate
        {
            get { return displayDate; }
        }


        public ChangeViewCommand(object arguments, MisaVia control)
            : base(control)
        {
            Hashtable argumentsTable = JsonHelper.StringToObject(arguments.ToString());

            // ViewType is required: a missing key makes this cast throw.
            this.viewType = (ScheduleViewEnum) argumentsTable["ViewType"];
            if (argumentsTable["DisplayDate"] != null)
            {
                this.displayDate = DateTime.Parse(argumentsTable["DisplayDate"].ToString());
            }
        }

        public override string Execute()
        {
            CancelableBeforeViewChangeEventArgs args =
                new CancelableBeforeViewChangeEventArgs(this.viewType);
            args.CancelEvent = false;
            this.Control.OnBeforeViewChange(args);
            if (args.CancelEvent)
            {
                return "##CANCEL##";
            }
            
            this.Control.SetViewTypeValue(this.ViewType);
            // SelectedDate is assigned even when DisplayDate is null; the date is added to
            // SelectedDates only when one was sent.
            this.Control.SelectedDate = this.DisplayDate;
            if (this.DisplayDate != null)
            {
                this.Control.SelectedDates.Add(this.DisplayDate.Value);
            }

            StringBuilder stringBuilder = new StringBuilder();
            StringWriter stringWriter = new StringWriter(stringBuilder);
            System.Web.UI.HtmlTextWriter htmlWriter = new System.Web.UI.HtmlTextWriter(stringWriter);

            // The renderer writes into stringBuilder through this writer, so the text returned
            // below is exactly what RenderMainDivContents produced.
            this.Control.Renderer.SetWriter(htmlWriter);

            this.Control.Renderer.RenderMainDivContents(true);
            return stringBuilder.ToString();
        }
    }
}
