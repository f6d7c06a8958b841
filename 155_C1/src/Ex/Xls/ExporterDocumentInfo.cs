// In no part: the exporter's DocumentInfo, which the RTF and PDF exporters (519's RtfExporter, 155's PdfExporter)
// write into their output (title, author, subject, keywords ...), written from those callers: the information of
// the print document being exported (a report's or a multi-document item's, as Utils.AsC1PrintDocument finds it);
// null when the document is none. Compiled only with -p:TryCore=1.
namespace C1.FenleVel.Export
{
    public abstract partial class Exporter
    {
        /// <summary>The information of the document being exported; null without a print document.</summary>
        public DocumentInfo DocumentInfo
        {
            get
            {
                C1PrintDocument document = Utils.AsC1PrintDocument(Document);
                return document != null ? document.DocumentInfo : null;
            }
        }
    }
}
