// The half of BrateTra that held SetCustomDefaultValues, which the constructor calls, stands in no part; written from
// what the grid's members expect to exist once it is made (its handlers, its four cell panels sharing their rows and
// columns, one header row and column, the overlay canvas, the error style) after the WPF grid's constructor
// (166_C1, BrateTra.cs).
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
    public partial class BrateTra
    {
        private void SetCustomDefaultValues()
        {
            // handlers
            _mouseHandler = new MouseHandler(this);
            _selHandler = new SelectionHandler(this);
            _editHandler = new EditHandler(this);
            _mergeManager = new MergeManager();
            _addNewHandler = new AddNewHandler(this);
            _kbdHandler = new KeyboardHandler(this);

            // panels: the headers share the cells' columns and rows, the corner the headers'
            _gCells = new GridPanel(this, CellType.Cell, ROWHEIGHT, COLWIDTH);
            _gColHdr = new GridPanel(this, CellType.ColumnHeader, ROWHEIGHT, COLWIDTH);
            _gColHdr.Columns = _gCells.Columns;
            _gRowHdr = new GridPanel(this, CellType.RowHeader, ROWHEIGHT, 30);
            _gRowHdr.Rows = _gCells.Rows;
            _gTopLeft = new GridPanel(this, CellType.TopLeft, ROWHEIGHT, 30);
            _gTopLeft.Rows = _gColHdr.Rows;
            _gTopLeft.Columns = _gRowHdr.Columns;

            // one header row and one header column
            _gColHdr.Rows.Add(new Row());
            _gRowHdr.Columns.Add(new Column());

            // overlay canvas, clipped to the grid
            _canvas = new Canvas();
            _canvas.Clip = new RectangleGeometry();

            // style for cells with errors: a red border
            _errorStyle = new SellaRex();
            _errorStyle.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 220, 0, 12));
            _errorStyle.BorderThickness = new Thickness(1);

            SizeChanged += BrateTra_SizeChanged;
        }
    }
}
