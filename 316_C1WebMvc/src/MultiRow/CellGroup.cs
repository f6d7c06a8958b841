using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Resources;

namespace C1.Web.Mvc.MultiRow
{
    /// <summary>
    /// Defines the <see cref="MultiRow{T}"/> cell group presented by a grid header.
    /// </summary>
    /// <remarks>
    ///	<para>CellGroup is a container that helps group header cells.</para>
    ///	<para>Cell groups may be used to place grid header headers into the hierarchy.</para> 
    /// </remarks>
    [C1TagHelperName("c1-multi-row-cell-group")]
    public class CellGroup : ISupportUpdater
    {
        private void Initialize()
        {
            // A group spans one column by default; the designer path in MultiRow sets it to the
            // cell count.
            Colspan = 1;
            IsRowHeader = false;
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
            // Lazily created and never null, so cells can be added right after construction.
            get { return _GetCells(); }
        }

        /// <summary>
        /// Hidden from designer descriptions (no C1Description) and defaults to false as set in
        /// Initialize.
        /// </summary>
        [DefaultValue(false)]
        public bool IsRowHeader { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellGroup"/> class.
        /// </summary>
        public CellGroup()
        {
            Initialize();
        }

        private IList<Cell> _GetCells()
        {
            return _cells ?? (_cells = new List<Cell>());
        }
        private IList<Cell> _cells;

        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting
        {
            get; set;
        }

        /// <summary>
        /// Returns the String associated with this object.
        /// </summary>
        /// <returns>A String associated with this object.</returns>
        public override string ToString()
        {
            // Falls back to the type name when the header is null or empty, so the designer list
            // never shows a blank entry.
            if (!String.IsNullOrEmpty(Header))
            {
                return Header;
            }

            return GetType().Name;
        }

        #region Designer support and infrastructure

        // In this region, The CellGroup class defines Clone method that the designer uses to 
        // duplicate a cell group description.

        /// <summary>
        /// Creates a deep copy of the CellGroup. This method is used by the VS designer.
        /// </summary>
        /// <returns>CellGroup object</returns>
        public object Clone()
        {
            // IsRowHeader and ParsedSetting are not copied, so a clone always has IsRowHeader
            // false and no parsed setting.
            var c = new CellGroup();
            c.Header = Header;
            c.Colspan = Colspan;
            foreach(var cell in Cells)
            {
                // Each cell is cloned too, so the copy shares no Cell instances with the source.
                c.Cells.Add((Cell)cell.Clone());
            }
            return c;
        }
        #endregion Designer support and infrastructure
    }
}
