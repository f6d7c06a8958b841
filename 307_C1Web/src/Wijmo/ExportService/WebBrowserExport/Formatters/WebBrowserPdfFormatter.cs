namespace C1.Web.Wijmo.ExportService.WebBrowserExport.Formatters
{
    using System.Net.Http;
    using System.Net.Http.Headers;
    using Models;
    using Exporters;
    using Wijmo.ExportService.Formatters;
    using Wijmo.ExportService;
    /// <summary>
    /// This class is for exporting Wijmo widget to pdf.
    /// </summary>
    internal class WebBrowserPdfFormatter : ExportFormatter<WebBrowserSource, WebBrowserPdfExporter>
    {
        /// <summary>
        /// default MIME extension is Pdf. 
        /// </summary>
        public WebBrowserPdfFormatter()
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue("application/pdf"));
        }

        /// <summary>
        /// This function for override to create special exporter.
        /// </summary>
        /// <returns>return the corresponding IExporter.</returns>
        override internal WebBrowserPdfExporter CreateExport()
        {
            return new WebBrowserPdfExporter();
        }
    }
}
