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
    /// <summary>The author the workbook is saved with.</summary>
    public string Author { get; set; }
    /// <summary>Whether the sheet shows its grid lines.</summary>
    public bool ShowGridLines { get; set; }
    /// <summary>Whether the rows take the height of their text rather than the height posted.</summary>
    public bool AutoRowHeight { get; set; }
  }
}

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
  /// <summary>A grid column's kind: plain text (Default, as the exporters name it Text), or one whose cells hold an
  /// image, a link, a check box or HTML text.</summary>
  public enum ColType
  {
    Default,
    Image,
    Link,
    CheckBox,
    Html,
    Text = Default
  }

  /// <summary>The data type of a column's values (the exporters name Date DateTime).</summary>
  public enum DataType
  {
    Default,
    String,
    Number,
    Date,
    Boolean,
    Currency,
    DateTime = Date
  }

  /// <summary>A grid row's kind (a data row is Row; the exporters name it Data).</summary>
  public enum RowType
  {
    Row,
    GroupHeader,
    GroupFooter,
    Data = Row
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

// PdfDocument imports it; none of its members is called
namespace C1.Web.Wijmo.ExportService.Models.Excels
{
}

namespace C1.Web.Wijmo.ExportService.Licenses
{
  /// <summary>The licence state of a request (LicenseHelper.GetLicenseType); the exports carry the evaluation text unless Valid.</summary>
  internal enum LicenseType
  {
    Valid,
    Trial,
    Expired,
    Unlicensed
  }

  /// <summary>The text LicenseHelper draws on an export made without a valid licence.</summary>
  internal static class Resources
  {
    internal const string EvaluationMessage = "Evaluation version";
  }
}
