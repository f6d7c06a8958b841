/*
 * Holds the settings passed to grid rendering: screen DPI, culture and a base URL for relative
 * links, plus the output file type and its PDF and Excel options, which the constructor creates up
 * front.
 */
using C1.Web.Wijmo.ExportService.Models;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class EnvironmentInfo
    {
        public float DpiX { get; set; }
        public float DpiY { get; set; }
        public System.Globalization.CultureInfo Culture { get; set; }
        public System.Uri BaseUrl { get; set; }
    }
    
    internal class ExportSetting
    {
        public EnvironmentInfo EnvironmentInfo { get; set; }
        public ExportFileType FileType { get; set; }
        public GridPdfSetting Pdf { get; set; }
        public ExcelSetting Excel { get; set; }

        public ExportSetting()
        {
            Pdf = new GridPdfSetting();
            Excel = new ExcelSetting();
        }
    }
}
