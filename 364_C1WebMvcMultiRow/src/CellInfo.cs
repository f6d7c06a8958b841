using System;

namespace C1.Web.Mvc.MultiRow
{
    /// <summary>
    /// Provides information about a <see cref="MultiRow{T}"/> cell in a particular location in the grid.
    /// </summary>
    /// <remarks>
    /// You rarely use the <see cref="CellInfo"/> type directly. 
    /// Instead, you specify the content of a cell in a <see cref="MultiRow{T}"/> 
    /// layout definition by using instances of the <see cref="Cell"/> type.
    /// </remarks>
    public class CellInfo : ColumnInfo
    {
        /// <summary>
        /// Retrieves a <see cref="CellInfo"/> object that represents a blank, unused cell.
        /// </summary>
        public CellInfo()
        {
            // A group index of -1 marks the cell as blank and outside every group, because real
            // group indexes start at zero.
            Group = -1;
        }

        /// <summary>
        /// Gets or sets the index of the group this cell belongs to in the <see cref="MultiRow{T}"/> layout definition.
        /// </summary>
        public int Group { get; set; }

        /// <summary>
        /// Gets or sets the zero-based integer index of the <see cref="MultiRow{T}"/> cell at which the <see cref="CellInfo"/> is located.
        /// </summary>
        public override int Index
        {
            // Overridden only to attach this class's documentation; the value is stored by the
            // base.
            get { return base.Index; }
            set { base.Index = value; }
        }
    }
}
