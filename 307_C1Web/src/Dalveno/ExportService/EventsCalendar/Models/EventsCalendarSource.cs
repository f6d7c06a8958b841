/*
 * Events calendar export request model, adding no members to WebBrowserSource.
 */
namespace C1.Web.Dalveno.ExportService.EventsCalendar.Models
{
    using C1.Web.Dalveno.ExportService.WebBrowserExport.Models;

    public class EventsCalendarSource : WebBrowserSource
    {
    }
}
