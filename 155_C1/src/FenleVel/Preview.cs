// In no part: written from their implementers and callers (018's C1PrintDocument and C1MultiDocument, 019's
// C1AnchorInfo, the multi-document items and the outline/link targets).
using System;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
    /// <summary>What a previewer reads of a generated document (a print document or a multi-document): its
    /// pages as metafiles, their numbers, and where anchors and pages are.</summary>
    public interface IBeldaTor
    {
        int PageCount { get; }

        Metafile PageAsMetafile(int pageIndex, PageDrawParams pdp);

        /// <summary>The page number shown on the page at <paramref name="pageIndex"/>.</summary>
        int GetPageNo(int pageIndex);

        /// <summary>The anchor named <paramref name="anchorName"/> and where it is, or null.</summary>
        C1AnchorInfo FindAnchor(string anchorName);

        DocumentLocation GetPageDocumentLocation(int pageIndex);
    }

    /// <summary>A place in a generated document kept by its page's index and number and a rectangle on that
    /// page (in Units at Dpi), independent of the page object itself.</summary>
    public class DocumentLocation : IDocumentLocation
    {
        private readonly C1Page _page;
        private readonly int _pageNo;
        private readonly int _pageIndex;
        private readonly RectangleD _bounds;
        private readonly UnitTypeEnum _units;
        private readonly float _dpi;

        public DocumentLocation(int pageNo, int pageIndex, RectangleD bounds, UnitTypeEnum units, float dpi)
        {
            if (pageIndex < 0)
                throw new ArgumentOutOfRangeException("pageIndex");
            _pageNo = pageNo;
            _pageIndex = pageIndex;
            _bounds = bounds;
            _units = units;
            _dpi = dpi;
        }

        /// <summary>The whole page at <paramref name="pageIndex"/> (numbered from 1 in order).</summary>
        public DocumentLocation(int pageIndex)
            : this(pageIndex + 1, pageIndex, RectangleD.Empty, UnitTypeEnum.Pixel, GraphicsUtils.ScreenDpiX)
        {
        }

        /// <summary>A rectangle on a page, in the page's document's resolved units and creation resolution.</summary>
        public DocumentLocation(C1Page page, RectangleD boundsOnPage)
            : this(page.PageNo, page.Index, boundsOnPage, page.Document.ResolvedUnit, page.Document.CreationDpi)
        {
            _page = page;
        }

        /// <summary>The whole page.</summary>
        public DocumentLocation(C1Page page)
            : this(page, RectangleD.Empty)
        {
        }

        /// <summary>A copy of another location that no longer needs its object (a page, a cell, a fragment).</summary>
        public DocumentLocation(IDocumentLocation location)
            : this(location.Page.PageNo, location.Page.Index, location.Location, location.LocationUnit, location.LocationDpi)
        {
            _page = location.Page;
        }

        public int PageNo { get { return _pageNo; } }
        public int PageIndex { get { return _pageIndex; } }
        public RectangleD Bounds { get { return _bounds; } }
        public UnitTypeEnum Units { get { return _units; } }
        public float Dpi { get { return _dpi; } }

        /// <summary>The page, when the location was made from one; otherwise null.</summary>
        public C1Page Page { get { return _page; } }

        RectangleD IDocumentLocation.Location { get { return _bounds; } }
        string IDocumentLocation.Description { get { return string.Format(Localization.Strings.DocumentLocation.Page, _pageIndex); } }
        UnitTypeEnum IDocumentLocation.LocationUnit { get { return _units; } }
        float IDocumentLocation.LocationDpi { get { return _dpi; } }
    }

    /// <summary>Handles the multi-document's item events (generating, generated, adding, added, removing,
    /// removed).</summary>
    public delegate void MultiDocumentItemEventHandler(object sender, MultiDocumentItemEventArgs e);
}
