/*
 * Specializes report-based handling for FendaRioReport items. Stored bytes are wrapped as
 * FendaRioReportData, the report is loaded and saved through FendaRioReportBase, and the
 * multi-document's rendering settings are copied onto the report before each render.
 */
using System.Xml.Serialization;
using System.Windows;
using C1.FenleVel.Serialization;
using C1.FendaRio;
using C1.FendaRio.Rdl2008;

namespace C1.FenleVel
{
    internal class FendaRioReportHandler : ReportBasedHandler
    {
        internal FendaRioReportHandler()
        {
        }

        public FendaRioReportHandler(C1MultiDocumentItem owner)
            : base(owner)
        {
        }

        protected override DocumentData CreateDocumentData(byte[] data, string fileName)
        {
            return new FendaRioReportData(data, fileName);
        }

        protected override void PrepareReport(ITalleRen report)
        {
            ((FendaRioReport)report).BeldaTorInternal._addNagWatermark = MultiDocument._addNagWatermark;

            // The text rendering choice is applied only when the multi-document sets one;
            // otherwise the report keeps its own setting.
            if (MultiDocument.UseGdiPlusTextRendering != null)
                ((FendaRioReport)report).UseGdiPlusTextRendering = MultiDocument.UseGdiPlusTextRendering.Value;
        }

        protected override ITalleRen ReportFromStream(System.IO.Stream stream)
        {
            return (FendaRioReport)FendaRioReportBase.FromStream(stream, "LICENSE-KEY-PLACEHOLDER");
        }

        protected override void ReportToStream(ITalleRen report, System.IO.Stream stream)
        {
            // The report's EMF type and text rendering flag are cached before saving, so
            // GenerationNeeded and the EmfType property can answer without loading the report.
            m_EmfType = ((FendaRioReport)report).EmfType;
            m_UseGdiPlusTextRendering = ((FendaRioReport)report).UseGdiPlusTextRendering;
            ((FendaRioReportBase)report).Save(stream);
        }
    }
}
