// In no part: a table's fragment (the rows and columns of a RenderTable laid out on one page), written from its
// callers (015's RenderTable, TableCell, 017's UserCellGroup, the HTML exporter): the ordinals of the rows and
// columns the fragment shows, their sizes, and where a run of rows or columns or a cell range lies within it.
// Compiled only with -p:TryCore=1.
namespace C1.FenleVel
{
    public partial class RenderTableFragment : RenderFragment
    {
        private int[] _rowsOrdinals = new int[0];
        private int[] _colsOrdinals = new int[0];
        private double[] _rowsSizes;
        private double[] _colsSizes;

        internal RenderTableFragment()
        {
        }

        internal RenderTableFragment(RenderObject ro)
            : base(ro)
        {
        }

        public new RenderTable RenderObject
        {
            get { return (RenderTable)base.RenderObject; }
        }

        /// <summary>The table's rows the fragment shows, in order (the hidden ones left out).</summary>
        public int[] RowsOrdinals
        {
            get { return _rowsOrdinals; }
            internal set { _rowsOrdinals = value ?? new int[0]; }
        }

        public int[] ColsOrdinals
        {
            get { return _colsOrdinals; }
            internal set { _colsOrdinals = value ?? new int[0]; }
        }

        /// <summary>The heights of the rows the fragment shows (one for each of RowsOrdinals), once laid out.</summary>
        public double[] RowsSizes
        {
            get { return _rowsSizes; }
            internal set { _rowsSizes = value; }
        }

        public double[] ColsSizes
        {
            get { return _colsSizes; }
            internal set { _colsSizes = value; }
        }

        /// <summary>Where the rows from <paramref name="rowNo"/> (<paramref name="rowCount"/> of them) lie within
        /// the fragment: the top of the first the fragment shows and the height of those it shows; false when
        /// it shows none of them.</summary>
        internal bool GetRowRangePosition(int rowNo, int rowCount, ref double y, ref double size)
        {
            return GetRangePosition(_rowsOrdinals, _rowsSizes, rowNo, rowCount, ref y, ref size);
        }

        internal bool GetColRangePosition(int colNo, int colCount, ref double x, ref double size)
        {
            return GetRangePosition(_colsOrdinals, _colsSizes, colNo, colCount, ref x, ref size);
        }

        /// <summary>The bounds of a range of cells within the fragment (the part of it the fragment shows).</summary>
        internal bool GetCellRangeBounds(int colNo, int rowNo, int colCount, int rowCount, ref RectangleD bounds)
        {
            double x = 0, width = 0, y = 0, height = 0;
            if (!GetColRangePosition(colNo, colCount, ref x, ref width) || !GetRowRangePosition(rowNo, rowCount, ref y, ref height))
                return false;
            bounds = new RectangleD(x, y, width, height);
            return true;
        }

        private static bool GetRangePosition(int[] ordinals, double[] sizes, int first, int count, ref double position, ref double size)
        {
            if (sizes == null || ordinals == null)
                return false;
            int last = first + count - 1;
            double pos = 0, start = 0, total = 0;
            bool found = false;
            for (int i = 0; i < ordinals.Length && i < sizes.Length; i++)
            {
                if (ordinals[i] >= first && ordinals[i] <= last)
                {
                    if (!found)
                    {
                        start = pos;
                        found = true;
                    }
                    total += sizes[i];
                }
                pos += sizes[i];
            }
            if (!found)
                return false;
            position = start;
            size = total;
            return true;
        }

        protected override RenderFragment CreateSame()
        {
            return new RenderTableFragment();
        }

        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            RenderTableFragment table = source as RenderTableFragment;
            if (table != null)
            {
                _rowsOrdinals = (int[])table._rowsOrdinals.Clone();
                _colsOrdinals = (int[])table._colsOrdinals.Clone();
                _rowsSizes = table._rowsSizes != null ? (double[])table._rowsSizes.Clone() : null;
                _colsSizes = table._colsSizes != null ? (double[])table._colsSizes.Clone() : null;
            }
        }
    }
}
