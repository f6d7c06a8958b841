using System;
using System.ComponentModel;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.MultiRow.Fluent
{
    /// <summary>
    /// {cs} 
    /// The <see cref="Cell"/> Fluent API Helper.
    /// </summary>
    public class CellBuilder : ColumnBaseBuilder<Cell, CellBuilder>
    {
		/// <summary>
        /// 
		/// Initializes a new instance of the <see cref="CellBuilder"/> class.
		/// </summary>
		/// <param name="obj">The <see cref="Cell"/> object to be configured.</param>
        public CellBuilder(Cell obj)
            : base(obj)
        {
        }

        #region ** obsolete options

        /// <summary>
        /// {cs} 
        /// Always determined by <see cref="MultiRow{T}"/> - <see cref="MultiRow{T}.AllowMerging"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override CellBuilder AllowMerging(bool value)
        {
            // The value is stored but has no effect, since merging is decided by the grid.
            Object.AllowMerging = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating parameter which defines is cell draggable.
        /// </summary>
        /// <remarks>
        /// This value only takes effect if MultiRows <see cref="MultiRow{T}.AllowDragging"/> value is set to <see cref="AllowDragging.Columns"/>. 
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override CellBuilder AllowDragging(bool value)
        {
            // Only takes effect while the grid's AllowDragging is Columns.
            Object.AllowDragging = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating parameter which defines is cell resizable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override CellBuilder AllowResizing(bool value)
        {
            Object.AllowResizing = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating parameter which defines is cell even visible.
        /// </summary>
        /// <remarks>
        /// Note - not visible cells remain part of data, but they are not visible and hence not editable with mouse.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override CellBuilder Visible(bool value)
        {
            Object.Visible = value;
            return this;
        }

        #endregion

        #region ** pass-thru option properties

        /// <summary>
        /// {cs} 
        /// The <see cref="Cell.Colspan"/> Fluent API.
        /// Gets or sets the number of columns spanned by this header cell.
        /// </summary>
        public CellBuilder Colspan(int value)
        {
            Object.Colspan = value;
            return this;
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="Cell.Rowspan"/> Fluent API.
        /// Gets or sets the number of rows spanned by this cell.
        /// </summary>
        public CellBuilder Rowspan(int value)
        {
            Object.Rowspan = value;
            return this;
        }
        #endregion
    }
}
