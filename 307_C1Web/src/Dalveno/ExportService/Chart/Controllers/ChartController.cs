using C1.Web.Dalveno.ExportService.Formatters;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using C1.Web.Dalveno.ExportService.Chart.Models;
using System.Collections.Generic;
using C1.Web.Dalveno.ExportService.Models;

namespace C1.Web.Dalveno.ExportService.Chart.Controllers
{
    /// <summary>
    /// Provides ChartController to be used by Chart export module to perform the export request.
    /// </summary>
    public class ChartController : ApiController
    {
        public IEnumerable<string> Get()
        {
            return new string[] { "value1", "value2" };
        }
        #region Methods (Post)

        /// <summary>Call to export chart file.</summary>
        /// <param name="value">Describes the content of the chart to be exported.</param>
        /// <returns>Returns file of specified type.</returns>
        public HttpResponseMessage Post([ChartExportBinding] ChartSource value)

        {
            // The formatter is chosen from the requested Type among the configured formatters, and
            // must accept ChartSource.
            MediaTypeFormatter formatter = FormatterHelper.FindWriter(value.Type, typeof(ChartSource), Configuration.Formatters);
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
                Content = new ExportObjectContent<ChartSource>(value, formatter, value.Type, value.FileName),
            };
        }

        #endregion Methods (Post)
    }
}
