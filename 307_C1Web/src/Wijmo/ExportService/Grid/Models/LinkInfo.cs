/*
 * Resolved hyperlink for a Link column cell: absolute target and text.
 */
namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class LinkInfo
    {
        public string Href { get; set; }
        public string Text { get; set; }
    }
}
