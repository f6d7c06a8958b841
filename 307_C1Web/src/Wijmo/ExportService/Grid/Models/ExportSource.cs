/*
 * Describes one export request, deserialized through a custom JSON converter: the grid to render,
 * file name and type, environment, and PDF and Excel options, which the constructor creates so a
 * request that lacks them still has defaults.
 */
using System.Drawing.Drawing2D;
using Newtonsoft.Json;
using C1.Web.Wijmo.ExportService.Grid.Models.Converters;
using C1.Web.Wijmo.ExportService.Models;
using C1.Web.Wijmo.ExportService.Grid.Models.ImageRes;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    [JsonConverter(typeof(ExportSourceJsonConverter))]
    public class ExportSource
    {
        public EnvironmentInfo EnvironmentInfo { get; set; }
        public string FileName { get; set; }
        public ExportFileType ExportFileType { get; set; }
        public Grid Grid { get; set; }
        public GridPdfSetting Pdf { get; set; }
        public ExcelSetting Excel { get; set; }

        public ExportSource()
        {
            Pdf = new GridPdfSetting();
            Excel = new ExcelSetting();
        }
    }
}
