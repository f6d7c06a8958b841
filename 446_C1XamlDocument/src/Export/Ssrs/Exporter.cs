/*
 * Base for exporters that ask the report session for the whole export in one request.
 * InternalExport wraps the derived class's device settings in a DeviceInfo element and requests
 * content in the format GetFormat names. It writes the returned bytes to the main output stream,
 * and an empty result writes nothing.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;

namespace C1.Xaml.Document.Export.Ssrs
{
  public abstract class Exporter : C1.Xaml.Document.Export.Exporter
  {
    private C1SSRSDocumentSource _documentSource;

    protected abstract string GetDevInfo();
    protected abstract string GetFormat();

    protected void AddValue(StringBuilder sb, string tag, string value)
    {
      sb.Append(string.Format("<{0}>{1}</{0}>", tag, value));
    }

    protected void AddValue(StringBuilder sb, string tag, Unit value)
    {
      // Converts to inches and formats with two decimals in invariant culture. For example, 1.5
      // inches becomes <PageWidth>1.50in</PageWidth> whatever the current culture.
      AddValue(sb, tag, value.Convert(UnitTypeEnum.Inch).ToString("0.00", CultureInfo.InvariantCulture) + "in");
    }

    protected void AddValuePreserve(StringBuilder sb, string tag, string value)
    {
      sb.Append(string.Format("<{0} xml:space=\"preserve\">{1}</{0}>", tag, value));
    }

    internal virtual void Setup(C1SSRSDocumentSource documentSource)
    {
    }

    #region overrides

    internal override void InternalExport(IExecutionContext context)
    {
      string devInfo;

      // Page limits are sent only when the exporter supports a page list or a page range. Range
      // then supplies the first and last pages, with 1 and int.MaxValue passed to its getters.
      if (CanExportRange(OutputRangeType.PageList) || CanExportRange(OutputRangeType.PageRange))
      {
        devInfo = string.Format("<DeviceInfo>{0}<StartPage>{1}</StartPage><EndPage>{2}</EndPage></DeviceInfo>", 
          GetDevInfo(), Range.GetMinPage(1), Range.GetMaxPage(int.MaxValue));
      }
      else
      {
        devInfo = string.Format("<DeviceInfo>{0}</DeviceInfo>", GetDevInfo());
      }

      byte[] bitmapBytes = DocumentSource.ReportSession.GetContent(GetFormat(), devInfo, context.CancellationToken);
      
      if (bitmapBytes == null || bitmapBytes.Length <= 0)
        return;

      GetMainStream().WriteAsync(bitmapBytes.AsBuffer()).AsTask().Wait();
    }

    #endregion overrides

    internal C1SSRSDocumentSource DocumentSource
    {
        get { return  _documentSource; }
        set { _documentSource = value;  }
    }
  
  }
}
