/*
 * Fixed capability flags for PDF documents: they are shown only in paginated mode, text search
 * works in that mode, and page settings can't be changed. PdfDocumentSource hands out one shared
 * instance.
 */
namespace C1.Web.Api.Pdf.Models
{
    internal class PdfDocumentFeatures : Document.Models.IDocumentFeatures
    {
        public bool NonPaginated
        {
            get
            {
                return false;
            }
        }

        public bool Paginated
        {
            get
            {
                return true;
            }
        }

        public bool TextSearchInPaginatedMode
        {
            get
            {
                return true;
            }
        }

        public bool PageSettings
        {
            get
            {
                return false;
            }
        }
    }
}
