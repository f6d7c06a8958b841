#if ASPNETCORE
using System.Collections.Generic;

using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides an API for defining <see cref="HeaderTemplate"/>.
	/// </summary>
    public class HeaderTemplateBuilder : BaseBuilder<HeaderTemplate, HeaderTemplateBuilder>
	{
		private CellTemplateHandler cellsBuilder = null;

        /// <summary>
        /// Sets header display as rows.
        /// </summary>
        /// <param name="rowCount">Row count</param>
        public void RowCount(int rowCount)
		{
            // Row count must greater than 1
			if(rowCount < 2)
			{
				throw new System.ArgumentException(Resources.HeaderTemplateExcetionRowCount);
			}

			this.Object.RowCount = rowCount;
		}
      
        /// <summary>
        /// Sets the cells contents in header template
        /// </summary>
        /// <param name="builder">Cells builder</param>
        /// <returns>Current builder</returns>
		public System.Action<CellTemplateHandler> Cells(System.Action<CellTemplateHandler> builder)
		{
            // Row count is not set yet
			if(this.Object.RowCount == 0)
			{
				throw new System.ArgumentException(Resources.HeaderTemplateExceptionCells);
			}
						
			if (this.cellsBuilder == null)
			{
				this.cellsBuilder = new CellTemplateHandler(this.Object);
			}

			builder(this.cellsBuilder);

			return builder;
		}

        /// <summary>
        /// Header template builder
        /// </summary>
        /// <param name="obj">Header template</param>
		public HeaderTemplateBuilder(HeaderTemplate obj) : base(obj)
		{
		}
	}

    /// <summary>
    /// Builder used to set the cells contents in header template
    /// </summary>
	public class CellTemplateHandler : BaseBuilder<List<HeaderTemplateCell>, List<HeaderTemplateCellBuilder>>
	{
		private HeaderTemplate holder;

        /// <summary>
        /// Header template builder
        /// </summary>
        /// <param name="holder">Header template</param>
		public CellTemplateHandler(HeaderTemplate holder) : base(holder.Cells)
		{
			this.holder = holder;
		}

        /// <summary>
        /// Sets the cells contents in header template
        /// </summary>
        /// <param name="row">Row index</param>
        /// <param name="col">Column index</param>
        /// <param name="rowSpan">Row span</param>
        /// <param name="colSpan">Column span</param>
        /// <param name="title">Header content</param>
		public void Set(int row, int col, int rowSpan, int colSpan, string title)
		{
			if (row < 0)
			{
				throw new System.ArgumentException(Resources.HeaderTemplateExceptionCellRow);
			}
			if (col < 0)
			{
				throw new System.ArgumentException(Resources.HeaderTemplateExceptionCellCol);
			}
			if (rowSpan < 1)
			{
				throw new System.ArgumentException(Resources.HeaderTemplateExceptionCellRowSpan);
			}
			if (colSpan < 1)
			{
				throw new System.ArgumentException(Resources.HeaderTemplateExceptionCellColSpan);
			}
			if (row + rowSpan > this.holder.RowCount)
			{
				throw new System.ArgumentException(Resources.HeaderTemplateExceptionCellTooHigh);
			}
			this.Object.Add(new HeaderTemplateCell().Set(row, col, rowSpan, colSpan, title));
		}
	}
}
#endif
