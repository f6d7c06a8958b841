// Written from 155's PdfExporter (AddOutlines of a multi-document: the outline's targets as page locations) and the
// report's PdfFilter (a page's metafile made EMF-only before the PDF document draws it).
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
    internal static class PdfExportLocations
    {
        /// <summary>The location in the multi-document a link target leads to, seen from the page of index
        /// <paramref name="currentPageIndex"/> (-1: from none), or null: a document location as it is (the
        /// multi-document's outlines point an item's nodes at its first page so), a page jump by the
        /// multi-document's page count.</summary>
        internal static DocumentLocation GetDocumentLocation(this C1LinkTarget target, int currentPageIndex, C1MultiDocument document)
        {
            if (document == null)
                return null;
            C1LinkTargetDocumentLocation docLoc = target as C1LinkTargetDocumentLocation;
            if (docLoc != null)
            {
                IDocumentLocation location = docLoc.DocumentLocation;
                if (location == null)
                    return null;
                return location as DocumentLocation ?? new DocumentLocation(location);
            }
            C1LinkTargetPage page = target as C1LinkTargetPage;
            if (page == null)
                return null;
            int count = document.PageCount;
            int current = Math.Max(0, currentPageIndex);
            int index;
            switch (page.PageJumpType)
            {
                case PageJumpTypeEnum.First: index = 0; break;
                case PageJumpTypeEnum.Last: index = count - 1; break;
                case PageJumpTypeEnum.Next: index = current + page.PageNo; break;
                case PageJumpTypeEnum.Previous: index = current - page.PageNo; break;
                default: index = page.PageNo - 1; break;
            }
            return index >= 0 && index < count ? new DocumentLocation(index) : null;
        }
    }

    internal static partial class GraphicsUtils
    {
        /// <summary>The metafile as an EMF-only one (its GDI records, which the PDF document reads), recorded against
        /// the reference graphics' device; the given metafile is disposed once it is replayed. A metafile that is
        /// EMF-only already is returned as it is.</summary>
        internal static Metafile ConvertToEmfDisposeOld(Metafile metafile, Graphics reference)
        {
            Metafile emf = ConvertToEmf(metafile, reference);
            if (!ReferenceEquals(emf, metafile))
                metafile.Dispose();
            return emf;
        }
    }
}
