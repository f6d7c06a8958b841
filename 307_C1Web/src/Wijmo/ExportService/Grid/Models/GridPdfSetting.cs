/*
 * Extends the shared PDF options with a header-repeat flag that defaults to true.
 */
using C1.Web.Wijmo.ExportService.Models;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class GridPdfSetting : PdfSetting
    {
        public GridPdfSetting()
        {
            RepeatHeader = true;
        }
        public bool RepeatHeader { get; set; }
    }

}
