/*
 * Exports the ExportSource into an in-memory buffer and then sends that buffer as a file
 * attachment. The exporter is chosen from the runtime type of the source, Excel or image, and the
 * file name comes from the source's FileName plus the extension for its Type.
 */
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNet.Mvc;
using Microsoft.Net.Http.Headers;

namespace C1.Web.Api
{
    public class ExporterResult : IActionResult
    {
        private const string DefaultFileName = "result";

        public ExportSource ExportSource
        {
            get;
            private set;
        }

        public ExporterResult(ExportSource source)
        {
            this.ExportSource = source;
        }

        public async Task ExecuteResultAsync(ActionContext context)
        {
            // wait for the export task complete, and then send back result.

            var outputStream = new MemoryStream();

            // The whole export finishes before any header or body is written.
            await ExportCoreAsync(outputStream);

            // A FileName of "  report " becomes "report" plus the extension, while a blank or
            // whitespace name becomes "result" plus the extension.
            var destFileName = (string.IsNullOrWhiteSpace(this.ExportSource.FileName) ? DefaultFileName : this.ExportSource.FileName.Trim())
                                + ExportSource.Type.ToFileExtension();
            
            if(outputStream.CanSeek)
            {
                outputStream.Position = 0;
            }
            
            var contentDisposition = new ContentDispositionHeaderValue("attachment");
            contentDisposition.SetHttpFileName(destFileName);
            context.HttpContext.Response.Headers["Content-Disposition"] = contentDisposition.ToString();
     
            // The header is set before the body is copied, so it is part of the response.
            outputStream.CopyTo(context.HttpContext.Response.Body);
        }

        internal virtual async Task ExportCoreAsync(Stream outputStream)
        {
            await GetExporter().ExportAsync(this.ExportSource, outputStream);

        }

        /// <summary>
        /// Checks Excel first, then image; for any other source type it returns null.
        /// </summary>
        private IExporter GetExporter()
        {
            if (this.ExportSource as Excel.ExcelExportSource != null)
            {
                return new Excel.ExcelExporter();
            }
            if (this.ExportSource as Image.ImageExportSource != null)
            {
                return new Image.ImageExporter();
            }
            
            return null;
        }
    }
}
