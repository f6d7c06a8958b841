/*
 * Maps each export file type to its file extension and to its MIME media type using two fixed
 * lookup tables.
 */
using System.Collections.Generic;

namespace C1.Web.Wijmo.ExportService.Models
{
  internal static class ExportFileTypeExtensions
  {
    /// <summary>
    /// Both tables cover the same nine file types, and the indexers below throw
    /// KeyNotFoundException for any value missing from them.
    /// </summary>
    private static readonly Dictionary<ExportFileType, string> FileExtensionMaps = new Dictionary<ExportFileType, string>() { { ExportFileType.Xlsx, ".xlsx" }, { ExportFileType.Xls, ".xls" }, { ExportFileType.Csv, ".csv" }, { ExportFileType.Pdf, ".pdf" }, { ExportFileType.Jpg, ".jpg" }, { ExportFileType.Png, ".png" }, {ExportFileType.Bmp, ".bmp"}, {ExportFileType.Gif, ".gif"}, {ExportFileType.Tiff, ".tiff"} };
    private static readonly Dictionary<ExportFileType, string> MimeMap = new Dictionary<ExportFileType, string>() { { ExportFileType.Xls, "application/vnd.ms-excel" }, { ExportFileType.Xlsx, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" }, { ExportFileType.Csv, "text/csv" }, { ExportFileType.Pdf, "application/pdf" }, { ExportFileType.Png, "image/png" }, { ExportFileType.Jpg, "image/jpeg" }, { ExportFileType.Bmp, "image/bmp" }, {ExportFileType.Gif, "image/gif"}, {ExportFileType.Tiff, "image/tiff"} };

    public static string ToFileExtension(this ExportFileType type)
    {
      return FileExtensionMaps[type];
    }

    public static string ToMediaType(this ExportFileType type)
    {
      // For example, Xlsx yields the Open XML spreadsheet media type, which FormatterHelper wraps
      // in a header value to pick a formatter.
      return MimeMap[type];
    }
  }
}
