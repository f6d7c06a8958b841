namespace C1.Web.Wijmo.ExportService.WebBrowserExport.Formatters
{
    using System.Net.Http;
    using System.Net.Http.Headers;
    using Models;
    using Exporters;
    using Wijmo.ExportService.Models;
    using Wijmo.ExportService.Formatters;

    /// <summary>
    /// This class is for exporting Wijmo widget to images(Jpg/Png/Bmp/Gif/Tiff).
    /// </summary>
    internal class WebBrowserImageFormatter : ExportFormatter<WebBrowserSource, WebBrowserImageExporter>
    {
        /// <summary>
        /// Registers the supported image MIME types.
        /// </summary>
        public WebBrowserImageFormatter()
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileTypeExtensions.ToMediaType(ExportFileType.Jpg)));
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileTypeExtensions.ToMediaType(ExportFileType.Png)));
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileTypeExtensions.ToMediaType(ExportFileType.Bmp)));
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileTypeExtensions.ToMediaType(ExportFileType.Gif)));
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileTypeExtensions.ToMediaType(ExportFileType.Tiff)));
        }

        /// <summary>
        /// This function for override to create special exporter.
        /// </summary>
        /// <returns>return the corresponding IExporter.</returns>
        override internal WebBrowserImageExporter CreateExport()
        {
            return new WebBrowserImageExporter();
        }
    }
}
