/*
 * Parses a colon-separated range such as "A1:C3" into CellReference corners, tests whether a
 * zero-based row and column fall inside the first two corners, and writes the corners back joined
 * by colons.
 */
using System;
using System.Text;

namespace C1.ZenraFen
{
    internal class CellRange2
    {
        private CellReference[] _cellRefs;

        public CellRange2(String s)
        {
            // Each colon-separated piece becomes one corner, so "A1:C3" gives two corners and a
            // lone "A1" gives one.
            String[] sparts = SplitRef(s);
            int count = sparts.Length;
            _cellRefs = new CellReference[count];
            for (int i = 0; i < count; i++)
            {
                _cellRefs[i] = new CellReference(sparts[i]);
            }
        }

        public CellRange2(CellReference[] crs)
        {
            // The caller's array itself is stored, so later changes to it show through Corners.
            _cellRefs = crs;
        }


        public int CornerCount
        {
            get { return _cellRefs.Length; }
        }

        public CellReference[] Corners
        {
            get { return _cellRefs; }
            set { _cellRefs = value; }
        }


        public bool Contains(int row, int col)
        {
            int offset;
            return this.TryGetIndex(row, col, out offset);
        }

        public bool TryGetIndex(int row, int col, out int offset)
        {
            offset = int.MaxValue;
            // With fewer than two corners nothing is contained and offset stays int.MaxValue.
            if (_cellRefs.Length < 2) return false;
            // only handling 2 cell refs
            CellReference tl = _cellRefs[0], br = _cellRefs[1];
            if ((row >= tl.RowIndex && row <= br.RowIndex) && (col >= tl.ColumnIndex && col <= br.ColumnIndex))
            {
                // Offset is the row distance plus the column distance from the first corner: with
                // corners A1 and C3, row 1 column 2 gives 1 + 2 = 3.
                offset = (row - tl.RowIndex) + (col - tl.ColumnIndex);
                return true;
            }
            return false;
        }


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.CornerCount; i++)
            {
                if (i > 0)
                {
                    sb.Append(':');
                }
                sb.Append(_cellRefs[i].ToString());
            }
            return sb.ToString();
        }

        private static String[] SplitRef(String s)
        {
            // only handling r1..r2
            return s.Split(new char[] { ':' });
        }
    }
}
