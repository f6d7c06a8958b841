using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents the cells' range.
	/// </summary>
    public class XLRange
    {
        #region Fields

        int _rowFirst;
        int _colFirst;
        int _rowLast;
        int _colLast;

        #endregion

        #region Ctor

        /// <summary>
        /// Creates a range using a string.
        /// </summary>
        /// <param name="areaRef">An area reference.</param>
        public XLRange(string areaRef)
        {
            // The first cell of the area sets both corners and every later cell moves only the
            // last corner, so the last cell listed becomes the end. The values are not put in
            // order here, unlike in the four-index constructor.
            bool isFirst = true;
            AreaReference ar = new AreaReference(areaRef);
            foreach (CellReference cr in ar.CellReferences)
            {
                if (isFirst)
                {
                    RowFirst = RowLast = cr.Row;
                    ColumnFirst = ColumnLast = cr.Column;
                }
                else
                {
                    RowLast = cr.Row;
                    ColumnLast = cr.Column;
                }
                isFirst = false;
            }
        }


        /// <summary>
        /// Creates a range starting at the specified row and column with one row and one column.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="col">The column index.</param>
        public XLRange(int row, int col)
        {
            RowFirst = RowLast = row;
            ColumnFirst = ColumnLast = col;
        }

        /// <summary>
        /// Creates a range starting at the specified <paramref name="rowFirst"/> and <paramref name="colFirst"/>
        /// up to the specified <paramref name="rowLast"/> and <paramref name="colLast"/>.
        /// </summary>
        /// <param name="rowFirst">The first row index.</param>
        /// <param name="colFirst">The first column index.</param>
        /// <param name="rowLast">The last row index.</param>
        /// <param name="colLast">The last column index.</param>
        public XLRange(int rowFirst, int colFirst, int rowLast, int colLast)
        {
            // The corners are put in order so that the first index is never greater than the last;
            // for example, rows 5 and 2 give 2 to 5.
            RowFirst = Math.Min(rowFirst, rowLast);
            RowLast = Math.Max(rowFirst, rowLast);
            ColumnFirst = Math.Min(colFirst, colLast);
            ColumnLast = Math.Max(colFirst, colLast);
        }

        /// <summary>
        /// Gets the first row index.
        /// </summary>
        public int RowFirst
        {
            get { return _rowFirst; }
            private set { _rowFirst = value; }
        }

        /// <summary>
        /// Gets the first column index.
        /// </summary>
        public int ColumnFirst
        {
            get { return _colFirst; }
            private set { _colFirst = value; }
        }

        /// <summary>
        /// Gets the last row index.
        /// </summary>
        public int RowLast
        {
            get { return _rowLast; }
            private set { _rowLast = value; }
        }

        /// <summary>
        /// Gets the last column index.
        /// </summary>
        public int ColumnLast
        {
            get { return _colLast; }
            private set { _colLast = value; }
        }
        #endregion


        /// <summary>
        /// Clones the current instance.
        /// </summary>
        public XLRange Clone()
        {
            return (XLRange)MemberwiseClone();
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // This hash is built from the corners, matching Equals.
            unchecked
            {
                int hash = RowFirst;
                hash = hash * 31 + RowLast;
                hash = hash * 31 + ColumnFirst;
                hash = hash * 31 + ColumnLast;
                return hash;
            }
        }

	    /// <summary>
	    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
	    /// </summary>
	    /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
	    /// <returns>
	    /// true if the specified <see cref="XLRange"/> is equal to the current <see cref="XLRange"/>; otherwise, false.
	    /// </returns>
	    public override bool Equals(object obj)
        {
            if (obj is XLRange)
            {
                XLRange range = (XLRange)obj;
                return range.RowFirst == RowFirst && range.RowLast == RowLast && range.ColumnFirst == ColumnFirst && range.ColumnLast == ColumnLast;
            }
            // For anything that is not a range, this falls back to reference equality, which is
            // false for any other object.
            return base.Equals(obj);
        }

	    /// <summary>
	    /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	    /// </summary>
	    /// <returns>
	    /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	    /// </returns>
	    public override string ToString()
        {
            AreaReference ar;
            CellReference cr1 = new CellReference(RowFirst, ColumnFirst);
            // A single-cell range is written as one cell reference; any larger range is written as
            // its two corners.
            if (RowFirst == RowLast && ColumnFirst == ColumnLast)
            {
                ar = new AreaReference(new CellReference[] { cr1 });
            }
            else
            {
                CellReference cr2 = new CellReference(RowLast, ColumnLast);
                ar = new AreaReference(new CellReference[] { cr1, cr2});
                
            }
            return ar.ToString();
        }

        internal XLRange(BiffReader br)
        {
            // On disk the order is first row, last row, first column, last column, which differs
            // from the constructor's parameter order.
            RowFirst = (int)br.ReadUInt16();
            RowLast = (int)br.ReadUInt16();
            ColumnFirst = br.ReadUInt16();
            ColumnLast = br.ReadUInt16();
        }


        internal void Write(BiffWriter bw)
        {
            // Values are cast to ushort, so indexes above 65535 or below 0 wrap around.
            bw.Write((ushort)RowFirst);
            bw.Write((ushort)RowLast);
            bw.Write((ushort)ColumnFirst);
            bw.Write((ushort)ColumnLast);
        }
    }
}
