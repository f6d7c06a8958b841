using C1.Web.Dalveno.ExportService.Chart.Models;
using C1.Web.Dalveno.ExportService.WebBrowserExport.Formatters;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;

namespace C1.Web.Dalveno.ExportService.Chart.Formatters
{
    using C1.Web.Dalveno.ExportService.WebBrowserExport.DrawImage;
    using C1.Web.Dalveno.ExportService.WebBrowserExport.Models;
    using Models;

    /// <summary>
    /// All writing comes from WebBrowserPdfFormatter; this class only limits it to chart sources.
    /// </summary>
    internal class PdfFormatter : WebBrowserPdfFormatter
    {
        #region Override

        /// <summary>
        /// Check whether this formatter is the appropriate formatter for type.
        /// </summary>
        /// <param name="type">Type to check.</param>
        /// <returns>Returns true, if type supported otherwise returns false.</returns>
        public override bool CanWriteType(Type type)
        {
            // Only the exact ChartSource type matches, so derived types are not accepted.
            return (type == typeof(ChartSource))
                ;
        }
        #endregion Override
    }
}
