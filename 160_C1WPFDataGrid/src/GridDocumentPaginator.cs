/*
 * Adapts PrintManager to the WPF DocumentPaginator contract. It forwards page requests, the
 * physical page count and the printable area to PrintManager, and reports the page count as valid
 * only once PrintManager is prepared.
 */
using System;
using System.Windows;
using System.Windows.Documents;

namespace C1.WPF.DataGrid
{
    internal class GridDocumentPaginator : DocumentPaginator
    {
        private readonly PrintManager _printManager;

        public GridDocumentPaginator(PrintManager printManager)
        {
            _printManager = printManager;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // The visual that PrintManager builds for the zero-based page number is wrapped in a
            // DocumentPage with its default sizing.
            var page = new DocumentPage(_printManager.GetPage(pageNumber));
            return page;
        }

        public override int PageCount
        {
            get
            {
                return _printManager.PhysicalPageCount;
            }
        }

        public override IDocumentPaginatorSource Source { get { return null; } }
        public override Size PageSize
        {
            get { return _printManager.PrintableArea; }
            // The page size always comes from the printer's printable area, so assigning a size
            // throws.
            set { throw new NotSupportedException(); }
        }
        public override bool IsPageCountValid { get { return _printManager.IsPrepared; } }
    }
}
