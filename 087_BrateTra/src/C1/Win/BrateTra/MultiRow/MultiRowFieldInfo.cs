using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Util.Win;
using C1.Win.BrateTra.MultiRow;
using Column = C1.Win.BrateTra.Column;

namespace C1.Win.BrateTra.MultiRow
{    
    /// <summary>
    /// Provides information about a multi row editing field.
    /// </summary>
    public class MultiRowFieldInfo : IMultiRowFieldInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiRowFieldInfo"/> class.
        /// </summary>
        public MultiRowFieldInfo(string name, string caption, int firstRow, int firstCol, int lastRow, int lastCol)
        {
            // The values are stored as given; rows and columns are inclusive indexes, so a
            // one-cell field has FirstRow equal to LastRow and FirstCol equal to LastCol.
            Name = name;
            Caption = caption;
            FirstRow = firstRow;
            FirstCol = firstCol;
            LastRow = lastRow;
            LastCol = lastCol;
        }
        /// <summary>
        /// Name of underlying field of this instance.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Caption of this instance.
        /// </summary>
        public string Caption { get; }
        /// <summary>
        /// Index of first row for this instance.
        /// </summary>
        public int FirstRow { get; }
        /// <summary>
        /// Index of first column for this instance.
        /// </summary>
        public int FirstCol { get; }
        /// <summary>
        /// Index of last row for this instance.
        /// </summary>
        public int LastRow { get; }
        /// <summary>
        /// Index of last column for this instance.
        /// </summary>
        public int LastCol { get; }
    }
}
