// Written from its callers (307's export service models, formatters and exporters): the enums and settings they
// name, which stand in no part. Only the members the callers use.
namespace C1.Web.Wijmo.ExportService.Models
{
  /// <summary>The file type an export request asks for (ExportFileTypeExtensions maps each to its extension and MIME type).</summary>
  public enum ExportFileType
  {
    Xls,
    Xlsx,
    Csv,
    Pdf,
    Png,
    Jpg,
    Bmp,
    Gif,
    Tiff
  }

  /// <summary>The Excel options of an export request (carried from the source to the export setting).</summary>
  public class ExcelSetting
  {
  }
}

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
  /// <summary>A grid column's kind: plain, or one whose cells hold an image or a link.</summary>
  public enum ColType
  {
    Default,
    Image,
    Link
  }

  /// <summary>The data type of a column's values.</summary>
  public enum DataType
  {
    Default,
    String,
    Number,
    Date,
    Boolean,
    Currency
  }

  /// <summary>A grid row's kind.</summary>
  public enum RowType
  {
    Row,
    GroupHeader,
    GroupFooter
  }

  /// <summary>The client template a row was rendered from.</summary>
  public enum RowTemplateType
  {
    None,
    Template,
    AltTemplate,
    HeaderTemplate,
    FooterTemplate,
    GroupHeaderTemplate,
    GroupFooterTemplate
  }
}

namespace C1.Web.Wijmo.ExportService.Grid.Models.ImageRes
{
  /// <summary>The state of an image resource's download.</summary>
  public enum ImageResourceStatus
  {
    Loading,
    Success,
    InvalidUrl,
    Timeout,
    UnknownFailed
  }
}

namespace C1.Web.Wijmo.ExportService.Exporters
{
  using System.IO;

  /// <summary>Writes an export source to a stream (the export formatters create one for each response).</summary>
  internal interface IExporter<T>
  {
    void Export(T source, Stream stream);
  }
}

namespace C1.Web.Wijmo.ExportService.Utils
{
}
