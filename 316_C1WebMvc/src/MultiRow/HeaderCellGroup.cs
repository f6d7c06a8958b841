using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.MultiRow
{
    /// <summary>
    /// Defines a header cell group for the <see cref="MultiRow{T}"/> container.
    /// </summary>
    /// <remarks>
    ///	HeaderCellGroup is a container that helps group header cells.
    ///	Cell groups may be used to place grid header headers into the hierarchy.   
    /// </remarks>
    [C1TagHelperName("c1-multi-row-header-cell-group")]
    public class HeaderCellGroup
    {
        private void Initialize()
        {
            // A header group spans one column by default, matching its DefaultValue attribute.
            Colspan = 1;
        }

        /// <summary>
        ///	Gets or sets the cell header content.
        /// </summary>
        [C1Description("CellGroup_Header")]
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the column span for this header cell group.
        /// </summary>
        [DefaultValue(1)]
        [C1Description("CellGroup_Colspan")]
        public int Colspan { get; set; }

        /// <summary>
        /// Collection of <see cref="Cell"/> objects that belong to this header cell group.
        /// </summary>
        [C1TagHelperIsAttribute(false)]
        [Browsable(false)]
        public IList<Cell> Cells
        {
            get { return _GetCells(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderCellGroup"/> class.
        /// </summary>
        public HeaderCellGroup()
        {
            Initialize();
        }

        private IList<Cell> _GetCells()
        {
            // Created on first read and never null; unlike CellGroup this type has no Clone or
            // ToString.
            return _cells ?? (_cells = new List<Cell>());
        }
        private IList<Cell> _cells;
    }
}
