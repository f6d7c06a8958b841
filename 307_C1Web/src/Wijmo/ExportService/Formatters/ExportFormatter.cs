/*
 * Turns a response object of type T into an export file for ASP.NET Web API. Each subclass
 * supplies the exporter, and WriteToStream writes the exporter's output to a memory buffer before
 * copying it to the response stream.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using C1.Util.Licensing;
using C1.Web.Wijmo.ExportService.Exporters;

namespace C1.Web.Wijmo.ExportService.Formatters
{
  internal abstract class ExportFormatter<T, TExporter> : BufferedMediaTypeFormatter where TExporter : IExporter<T>
  {
    internal abstract TExporter CreateExport();

    public override bool CanReadType(Type type)
    {
      // The formatter only writes, so it never takes part in reading request bodies.
      return false;
    }

    public override bool CanWriteType(Type type)
    {
      // Only an exact match qualifies, so a type derived from T is not accepted.
      return type == typeof(T);
    }
        
    public override void WriteToStream(Type type, object value, Stream writeStream, HttpContent content)
    {
      using (var mvm = new MemoryStream())
      {
        CreateExport().Export((T)value, mvm);
        var data = mvm.ToArray();
        writeStream.Write(data, 0, data.Length);
      }
    }
  }
}
