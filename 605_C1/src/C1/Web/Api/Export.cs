// Written from the callers (043's DataBoundExcel and ExporterResult, 367's ExcelBase and ImageExporter; no System.Web
// part holds them): what an export is asked for (its file type and name) and the exporters that write it to a stream.
namespace C1.Web.Api
{
    using System.IO;
    using System.Threading.Tasks;

    /// <summary>The file types an export can produce.</summary>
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
        Tiff,
        Xml,
        Json
    }

    /// <summary>What is exported and as which file.</summary>
    public class ExportSource
    {
        public ExportFileType Type { get; set; }

        public string FileName { get; set; }
    }

    /// <summary>Writes an export source to a stream.</summary>
    public interface IExporter
    {
        Task ExportAsync(object source, Stream outputStream);
    }

    /// <summary>Writes one kind of export source to a stream.</summary>
    public interface IExporter<in TSource> : IExporter where TSource : ExportSource
    {
        Task ExportAsync(TSource source, Stream outputStream);
    }

    public static class ExportFileTypeExtensions
    {
        /// <summary>The file extension of a type, with its dot: Xlsx gives ".xlsx".</summary>
        public static string ToFileExtension(this ExportFileType type)
        {
            return "." + type.ToString().ToLowerInvariant();
        }
    }
}

namespace C1.Web.Api.Localization
{
    /// <summary>The messages of the Web API (written: the resources stand in no System.Web part).</summary>
    internal static class Resources
    {
        public const string EvaluationMessage = "Evaluation version";
    }
}
