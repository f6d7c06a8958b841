// The constructor of BookRenderer, which its file lacks (XlsExporter creates it with no arguments, then sets its
// options before adding pages): written from what the renderer's members read. The book starts with one sheet
// (CommitPage adds the next), the drawing state is a black pen, brush and the book's default font, the page a
// Letter page at the renderer's print scale with half-inch margins until ApplyPageSettings sets the document's.
using System.Collections;
using System.Drawing;

namespace C1.ZenraFen
{
    partial class BookRenderer
    {
        internal BookRenderer()
        {
            _book = new Workbook();
            _sheet = new Sheet(_book);
            _book.Sheets.Add(_sheet);
            _measurements = new Hashtable();
            _shapes = new FieldCollection(this);
            _lines = new LineCollection(this);
            _pen = new Pen(Color.Black);
            _brush = new SolidBrush(Color.Black);
            _font = _book.iux;
            _zoomX = _zoomY = 1f;
            _rangeNames = new SortedList();
            _sums = new ArrayList();
            _tolerance = 4;
            _layoutEnabled = true;
            _detectCellTypes = true;
            _content = BookContentEnum.Auto;
            _sheetSize = new SizeF(850 * PrintScale, 1100 * PrintScale);
            marginLeft = marginTop = marginRight = marginBottom = (int)(50 * PrintScale);
        }
    }
}
