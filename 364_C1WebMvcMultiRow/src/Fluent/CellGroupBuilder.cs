using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.MultiRow.Fluent
{
    /// <summary>
    /// {cs} 
    /// The <see cref="CellGroup"/> Fluent API helper.
    /// </summary>
    public class CellGroupBuilder : BaseBuilder<CellGroup, CellGroupBuilder>
    {
		/// <summary>
        /// 
		/// Initializes a new instance of the <see cref="CellGroupBuilder"/> class.
		/// </summary>
		/// <param name="obj">The <see cref="CellGroup"/> object to be configured.</param>
        public CellGroupBuilder(CellGroup obj)
            : base(obj)
        {
        }

        #region ** pass-thru option properties

        /// <summary>
        /// {cs} 
        /// The <see cref="CellGroup.Header"/> Fluent API.
        /// Gets or sets the text shown in the cell's header.
        /// </summary>
        public CellGroupBuilder Header(string value)
        {
            Object.Header = value;
            return this;
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="CellGroup.Colspan"/> Fluent API.
        /// Gets or sets the number of columns in the group of cells.
        /// </summary>
        /// <remarks>
        /// The sum of the colspans of all cell groups in a <see cref="MultiRow{T}"/> layout definition should be equal to the
        /// number of columns in that <see cref="MultiRow{T}"/>. Otherwise, some columns
        /// will not be covered by the header cells.
        /// </remarks>
        public CellGroupBuilder Colspan(int value)
        {
            Object.Colspan = value;
            return this;
        }

        /// <summary>
        /// The <see cref="CellGroup.IsRowHeader"/> Fluent API.
        /// </summary>
        public CellGroupBuilder IsRowHeader(bool value)
        {
            Object.IsRowHeader = value;
            return this;
        }
        #endregion

        #region ** serialized methods

        /// <summary>
        /// {cs} 
        /// The <see cref="CellGroup.Cells"/> Fluent API.
        /// Gets a list of <see cref="Cell"/> objects within this group.
        /// </summary>
        /// <remarks>
        /// A <see cref="Cell"/> defines the type of content to be shown within it. 
        /// When a <see cref="Cell"/> is placed within a <see cref="CellGroup"/>, the contents of this <see cref="Cell"/>
        /// override the default column header contents. </remarks>
        public virtual CellGroupBuilder Cells(Action<ListItemFactory<Cell, CellBuilder>> builder)
        {
            // New cells get the group's helper, which is null when the group was built with the
            // public constructor.
            builder(new ListItemFactory<Cell, CellBuilder>(
                Object.Cells, () => new Cell(Object.Helper), c => new CellBuilder(c)));
            return this;
        }

        #endregion
    }
}
