/*
 * Finds the Web API formatter that can write a given source type as the media type mapped from an
 * export file type, returning whatever the collection's lookup yields.
 */
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using C1.Web.Wijmo.ExportService.Models;

namespace C1.Web.Wijmo.ExportService.Formatters
{
  internal static class FormatterHelper
  {
    public static MediaTypeFormatter FindWriter(ExportFileType fileType, System.Type sourceType, MediaTypeFormatterCollection formatters)
    {
      var mediaType = new MediaTypeHeaderValue(fileType.ToMediaType());
      return formatters.FindWriter(sourceType, mediaType);
    }
  }
}
