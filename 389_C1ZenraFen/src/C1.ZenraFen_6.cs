namespace C1.ZenraFen
{
    using System;

    /// <summary>
    /// Represents a rectange range of cells.
    /// </summary>
    public class XLRange
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XLRange"/> class.
        /// </summary>
        /// <param name="areaRef">The range.</param>
        /// <param name="mode">The reference mode of the range.</param>
        public XLRange(string areaRef, XLReferenceMode mode = XLReferenceMode.A1)
        {
            bool init = true;
            AreaReference area = new AreaReference(areaRef, mode);
            // The first cell sets both corners and every later cell moves only the last corner, so
            // the range goes from the first cell listed to the last one.
            foreach (CellReference cr in area.CellReferences)
            {
                if (init)
                {
                    RowFirst = RowLast = cr.Row;
                    ColumnFirst = ColumnLast = cr.Column;
                }
                else
                {
                    RowLast = cr.Row;
                    ColumnLast = cr.Column;
                }

                init = false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLRange"/> class.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="col">The column index.</param>
        public XLRange(int row, int col)
        {
            RowFirst = RowLast = row;
            ColumnFirst = ColumnLast = col;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLRange"/> class.
        /// </summary>
        /// <param name="rowFirst">The first row index.</param>
        /// <param name="colFirst">The first column index.</param>
        /// <param name="rowLast">The last row index.</param>
        /// <param name="colLast">The last column index.</param>
        public XLRange(int rowFirst, int colFirst, int rowLast, int colLast)
        {
            // The corners are sorted so RowFirst <= RowLast and ColumnFirst <= ColumnLast,
            // whatever order the arguments come in.
            RowFirst = Math.Min(rowFirst, rowLast);
            RowLast = Math.Max(rowFirst, rowLast);
            ColumnFirst = Math.Min(colFirst, colLast);
            ColumnLast = Math.Max(colFirst, colLast);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clones this XLRange instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public XLRange Clone()
        {
            return (XLRange) MemberwiseClone();
        }

        /// <summary>
        /// Gets the hash code of this XLRange instance.
        /// </summary>
        /// <returns>The 32-bits hash code of this object.</returns>
        public override int GetHashCode()
        {
            // This hash is built from the corners, matching Equals.
            unchecked
            {
                return ((RowFirst * 31 + RowLast) * 31 + ColumnFirst) * 31 + ColumnLast;
            }
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (obj is XLRange)
            {
                XLRange xlr = (XLRange) obj;
                return xlr.RowFirst == RowFirst && xlr.RowLast == RowLast && xlr.ColumnFirst == ColumnFirst &&
                       xlr.ColumnLast == ColumnLast;
            }
            
            return base.Equals(obj);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            AreaReference areaRef;
            CellReference cr1 = new CellReference(RowFirst, ColumnFirst);
            // A single cell is written as one reference with no second corner.
            if (RowFirst == RowLast && ColumnFirst == ColumnLast)
            {
                areaRef = new AreaReference(new CellReference[] { cr1 });
            }
            else
            {
                CellReference cr2 = new CellReference(RowLast, ColumnLast);
                areaRef = new AreaReference(new CellReference[] { cr1, cr2 });
            }

            return areaRef.ToString();
        }
        #endregion

        #region Internal Implementation

        /// <summary>
        /// Initializes a new instance of the <see cref="XLRange"/> class.
        /// </summary>
        /// <param name="br">A BiffReader instance.</param>
        internal XLRange(BiffReader br)
        {
            // Each bound is read as an unsigned 16-bit value, so it is in the range 0 to 65535.
            RowFirst = br.ReadUInt16();
            RowLast = br.ReadUInt16();
            ColumnFirst = br.ReadUInt16();
            ColumnLast = br.ReadUInt16();
        }

        /// <summary>
        /// Writes this instance into a BIFF stream.
        /// </summary>
        /// <param name="bw">A BiffWriter instance.</param>
        internal void Write(BiffWriter bw)
        {
            // Values outside 0 to 65535 are cut down to their low 16 bits by the cast.
            bw.Write((ushort)RowFirst);
            bw.Write((ushort)RowLast);
            bw.Write((ushort)ColumnFirst);
            bw.Write((ushort)ColumnLast);
        }

        /// <summary>
        /// Creates one or more ranges from the areaRef expression.
        /// </summary>
        /// <param name="areaRef">The range expression.</param>
        /// <param name="mode">The reference mode of the range.</param>
        /// <returns>The result cell ranges.</returns>
        internal static XLRange[] Create(string areaRef, XLReferenceMode mode = XLReferenceMode.A1)
        {
            System.Collections.Generic.List<XLRange> l = new System.Collections.Generic.List<XLRange>();
            // Ranges are separated by spaces, the same separator that the range collection's
            // ToString uses; empty pieces from repeated spaces are skipped.
            foreach (string s in areaRef.Split(' '))
            {
                if (s.Length == 0)
                {
                    continue;
                }

                var rg = new XLRange(s, mode);
                l.Add(rg);
            }

            return l.ToArray();
        }

        #endregion

        #region ObjectModel

        /// <summary>        
        /// Gets the first row index.
        /// </summary>
        public int RowFirst { get; private set; }

        /// <summary>        
        /// Gets the first column index.
        /// </summary>
        public int ColumnFirst { get; private set; }

        /// <summary>        
        /// Gets the last row index.
        /// </summary>
        public int RowLast { get; private set; }

        /// <summary>        
        /// Gets the last column index.
        /// </summary>
        public int ColumnLast { get; private set; }
        #endregion

    }
}
