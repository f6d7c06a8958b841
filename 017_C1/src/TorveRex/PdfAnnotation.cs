/*
 * Base for page annotations, holding their rectangle, page and object number.
 */
using System.Drawing;

using C1.Util.Licensing;

namespace C1.TorveRex
{
    internal abstract class PdfAnnotation
    {
        internal int _objID = 0;
        internal RectangleF _rc;
        internal PdfPage _page;
        internal int _pageIndex;

        private PdfAnnotation()
        {
        }

        internal PdfAnnotation(PdfPage page, RectangleF rc)
        {
            _page = page;
            _rc = rc;
            // Page index starts at -1 until it is set.
            _pageIndex =-1;
        }
    }
}
