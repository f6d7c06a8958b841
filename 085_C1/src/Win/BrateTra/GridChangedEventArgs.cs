/*
 * Carries the kind of grid change and, when there is one, the cell range it touched; any
 * coordinate that was not supplied is left at -1.
 */
namespace C1.Win.BrateTra
{
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
#region Event Args
#region GridChangedEventArgs

public class GridChangedEventArgs : EventArgs
{
        public readonly GridChangedTypeEnum GridChangedType;
        /// <summary>
        /// Row1/Col1 is the first corner of the range and Row2/Col2 the second; they are readonly,
        /// so each constructor sets all four.
        /// </summary>
        public readonly int Row1, Col1, Row2, Col2;
        // the range under the names the grid's code reads
        internal int r1 { get { return Row1; } }
        internal int c1 { get { return Col1; } }
        internal int r2 { get { return Row2; } }
        internal int c2 { get { return Col2; } }

        /// <summary>
        /// Used when no cell is involved, so all four coordinates are -1.
        /// </summary>
        internal GridChangedEventArgs(GridChangedTypeEnum type)
        {
            this.Row1 = this.Row2 = this.Col1 = this.Col2 = -1;
            GridChangedType = type;
        }

        internal GridChangedEventArgs(GridChangedTypeEnum type, int r1, int c1, int r2, int c2)
        {
            this.Row1 = r1;
            this.Col1 = c1;
            this.Row2 = r2;
            this.Col2 = c2;
            GridChangedType = type;
        }

        /// <summary>
        /// Used for a single cell: (type, 3, 5) gives Row1=3, Col1=5, Row2=-1, Col2=-1.
        /// </summary>
        internal GridChangedEventArgs(GridChangedTypeEnum type, int r1, int c1)
        {
            this.Row1 = r1;
            this.Col1 = c1;
            this.Row2 = this.Col2 = -1;
            GridChangedType = type;
        }
}
#endregion
#endregion
}
