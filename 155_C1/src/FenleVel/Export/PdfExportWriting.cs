// Written from 155's PdfExporter (InternalExport): the exporter's viewer preferences (C1.FenleVel.Export's, src/FenleVel/Export)
// copied into the PDF document's (014's C1.TorveRex.PdfViewerPreferences, which the catalog writes).
namespace C1.FenleVel.Export
{
    internal static class PdfExportWriting
    {
        /// <summary>Sets the document's viewer preferences, page layout and page mode from the exporter's.</summary>
        internal static void CopyTo(this PdfViewerPreferences source, C1.TorveRex.PdfViewerPreferences target)
        {
            target.CenterWindow = source.CenterWindow;
            target.FitWindow = source.FitWindow;
            target.HideMenuBar = source.HideMenuBar;
            target.HideToolBar = source.HideToolBar;
            target.PageLayout = (C1.TorveRex.PageLayoutEnum)source.PageLayout;
            target.PageMode = (C1.TorveRex.PageModeEnum)source.PageMode;
        }
    }
}
