/*
 * Abstract base for annotations that stores the owning page, the rectangle, an object id, and a
 * page index that starts at -1.
 */
using System.Drawing;

namespace C1.TorveRex
{
	// represents an annotation
	internal abstract class PdfAnnotation
	{
		internal int _objID;
		internal RectangleF _rc;
		internal PdfPage _page;
		internal int _pageIndex;

		internal PdfAnnotation(PdfPage page, RectangleF rc)
		{
			_page = page;
			_rc = rc;
			_pageIndex = -1;
		}
	}
}
