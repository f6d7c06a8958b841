using C1.Web.Dalveno.ExportService.EventsCalendar.Models;
using C1.Web.Dalveno.ExportService.ParameterBindings;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace C1.Web.Dalveno.ExportService.EventsCalendar.Controllers
{
    /// <summary>
    /// Class designed to keep EventsCalendarExportBinding attribute.
    /// </summary>
    internal class EventsCalendarExportBindingAttribute : ParameterBindingAttribute
    {
        #region Methods (Attribute)

        /// <summary>Method to convert data from the binary representation.</summary>
        /// <param name="parameter">HttpParameterDescriptor parameter.</param>
        /// <returns>HttpParameterBinding.</returns>
        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            // The Post parameter is read through ExportBinding for EventsCalendarSource instead of
            // the default body binding, so the request is built into that model.
            return new ExportBinding<EventsCalendarSource>(parameter);
        }

        #endregion Methods (Attribute)
    }
}
