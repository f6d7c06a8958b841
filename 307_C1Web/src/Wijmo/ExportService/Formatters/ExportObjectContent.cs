// Written from its caller (GridController.Post): the response content of an export, the value written by the
// formatter found for the file type, sent as an attachment named by the request with the type's extension.
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using C1.Web.Wijmo.ExportService.Models;

namespace C1.Web.Wijmo.ExportService.Formatters
{
  internal class ExportObjectContent<T> : ObjectContent<T>
  {
    public ExportObjectContent(T value, MediaTypeFormatter formatter, ExportFileType fileType, string fileName)
      : base(value, formatter, fileType.ToMediaType())
    {
      Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = fileName + fileType.ToFileExtension() };
    }
  }
}
