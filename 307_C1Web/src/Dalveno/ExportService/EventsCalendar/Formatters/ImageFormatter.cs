/*
 * Writes an EventsCalendarSource as an image: WriteToStream chooses a renderer from the source's
 * Content and gives it to the exporter from the inherited CreateExport. It then exports into a
 * memory buffer and copies those bytes to the response stream.
 */
namespace C1.Web.Dalveno.ExportService.EventsCalendar.Formatters
{
    using C1.Web.Dalveno.ExportService.EventsCalendar.Models;
    using C1.Web.Dalveno.ExportService.WebBrowserExport.DrawImage;
    using C1.Web.Dalveno.ExportService.WebBrowserExport.Exporters;
    using C1.Web.Dalveno.ExportService.WebBrowserExport.Formatters;
    using C1.Web.Dalveno.ExportService.WebBrowserExport.Models;
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Net.Http.Formatting;

    internal class ImageFormatter : WebBrowserImageFormatter
    {
        #region Methods
        /// <inheritdoc />
        public override void WriteToStream(Type type, object value, Stream writeStream, HttpContent content)
        {
            using (var resultStream = new MemoryStream())
            {
                // The cast fails for values not derived from WebBrowserSource; CanWriteType admits
                // only EventsCalendarSource, which derives from it.
                var source = (WebBrowserSource)value;
                WebBrowserImageExporter export = CreateExport();
                // Set before Export runs, so the export draws with this renderer.
                export.Renderer = CreateRenderer(source);

                export.Export(source, resultStream);

                // ToArray copies the whole buffer whatever its position, so no rewind is needed
                // before writing.
                byte[] data = resultStream.ToArray();
                writeStream.Write(data, 0, data.Length);
            }
        }

        #endregion Methods

        #region Implementation
        private IRenderer CreateRenderer(WebBrowserSource source)
        {
            // Null Content selects NativeRenderer, which clears the bitmap to white and draws the
            // browser's ActiveX view; otherwise ControlRenderer uses DrawToBitmap.
            if (source.Content == null)
            {
                return new NativeRenderer();
            }
            else
            {
                return new ControlRenderer();
            }
        }
        #endregion Implementation

        #region Override

        /// <summary>
        /// Check whether this formatter is the appropriate formatter for type.
        /// </summary>
        /// <param name="type">Type to check.</param>
        /// <returns>Returns true, if type supported otherwise returns false.</returns>
        public override bool CanWriteType(Type type)
        {
            return (type == typeof(EventsCalendarSource))
                ;
        }
        #endregion Override

    }
}
