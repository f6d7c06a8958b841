/*
 * Event data for a cancelable view change, carrying the view that becomes active unless a handler
 * sets CancelEvent.
 */
namespace C1.Web.UI.Controls.MisaVia.Common
{
    public class CancelableBeforeViewChangeEventArgs : CancelableEventArgs
    {
        private ScheduleViewEnum newViewType;

        public CancelableBeforeViewChangeEventArgs(ScheduleViewEnum newViewType)
        {
            this.newViewType = newViewType;
        }

        public ScheduleViewEnum NewViewType
        {
        	get { return newViewType;}
        }
    }
}
