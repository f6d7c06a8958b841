// In no part: a point of the document's block flow (C1.FenleVel.DocPoint): the page column content goes into and
// the position in it, where the body's generation starts again (018's C1PrintDocument builds one from a column
// and a position, moves it to a new page's first column and reports the room left under and beside it).
namespace C1.FenleVel
{
    /// <summary>A position in a page column of the block flow.</summary>
    internal class DocPoint
    {
        private PageColumn _column;
        private double _x;
        private double _y;

        public DocPoint(PageColumn column, double x, double y)
        {
            _column = column;
            _x = x;
            _y = y;
        }

        public PageColumn Column
        {
            get { return _column; }
            set { _column = value; }
        }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>The page of the column.</summary>
        public C1Page Page
        {
            get { return _column == null ? null : _column.Page; }
        }

        /// <summary>The height of the column under the point (0 when the point is past it).</summary>
        /// <summary>519's page arrangers' names of the column, the position and the page.</summary>
        internal PageColumn p_a
        {
            get { return _column; }
        }

        internal double p_b
        {
            get { return _x; }
        }

        internal double p_c
        {
            get { return _y; }
        }

        internal C1Page p_f
        {
            get { return Page; }
        }

        public double AvailHeight
        {
            get { return _column == null ? 0 : System.Math.Max(0, _column.Bounds.Bottom - _y); }
        }

        /// <summary>The width of the column right of the point (0 when the point is past it).</summary>
        public double AvailWidth
        {
            get { return _column == null ? 0 : System.Math.Max(0, _column.Bounds.Right - _x); }
        }
    }
}
