// In no part: the document information an exporter writes into its file (155's PdfExporter sets the PDF document's
// author, creator, producer, subject, title and keywords from it), written from that caller over Exporter (Ex's
// Export.cs, partial).
namespace C1.FenleVel.Export
{
    public abstract partial class Exporter
    {
        private DocumentInfo _documentInfo;

        /// <summary>The information written into the exported file: the one set on the exporter, else that of the
        /// exported print document (a report's own document included), else null.</summary>
        public DocumentInfo DocumentInfo
        {
            get
            {
                if (_documentInfo != null)
                    return _documentInfo;
                C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
                return doc != null ? doc.DocumentInfo : null;
            }
            set { _documentInfo = value; }
        }
    }
}
