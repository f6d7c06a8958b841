// C1.FendaRio.Rdl2008.IReportItemOwner, in no part: what holds an RDL report's items (155's ReportItems and
// CellContents), written from ReportItem, whose owner is its element owner (ReportItem.Owner sets
// ReportElement.Owner) and gives it its report (Owner.Report).
namespace C1.FendaRio.Rdl2008
{
    /// <summary>The owner of report items: an element owner (the report they belong to, null while
    /// detached).</summary>
    internal interface IReportItemOwner : IReportElementOwner
    {
    }
}
