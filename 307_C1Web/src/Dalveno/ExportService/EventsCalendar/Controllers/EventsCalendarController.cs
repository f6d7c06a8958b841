using C1.Web.Dalveno.ExportService.EventsCalendar.Models;
using C1.Web.Dalveno.ExportService.Formatters;
using C1.Web.Dalveno.ExportService.Models;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;

namespace C1.Web.Dalveno.ExportService.EventsCalendar.Controllers
{
    /// <summary>
    /// Provides EventsCalendarController to be used by EventsCalendar export module to perform the export request.
    /// </summary>
    public class EventsCalendarController : ApiController
    {
        #region Methods (Post)

        /// <summary>Call to export events calendar file.</summary>
        /// <param name="value">Describes the content of the events calendar to be exported.</param>
        /// <returns>Returns file of specified type.</returns>
        public HttpResponseMessage Post([EventsCalendarExportBinding] EventsCalendarSource value)
        {
            // The formatter is chosen from the requested Type among the configured formatters, and
            // must accept EventsCalendarSource.
            MediaTypeFormatter formatter = FormatterHelper.FindWriter(value.Type, typeof(EventsCalendarSource), Configuration.Formatters);
            if (formatter == null)
            {
                // An unknown or unconfigured Type gets 406 Not Acceptable, and the reason phrase
                // names the type.
                HttpResponseMessage message = new HttpResponseMessage(HttpStatusCode.NotAcceptable)
                {
                    ReasonPhrase =
                        string.Format("Cannot find the formatter. Please add related formatter to Configuration for {0}.",
                            value.Type)
                };
                // Web API turns this exception into the response above rather than an error page.
                throw new HttpResponseException(message);
            }

            // The file name travels with the content so the response can name the downloaded file.
            return new HttpResponseMessage
            {
                Content = new ExportObjectContent<EventsCalendarSource>(value, formatter, value.Type, value.FileName),
            };
        }

        #endregion Methods (Post)
    }
}
