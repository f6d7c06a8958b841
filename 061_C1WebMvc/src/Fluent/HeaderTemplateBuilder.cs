using System;
using System.Collections.Generic;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Flexgrid headerTemplate builder
    /// </summary>
    public class HeaderTemplateBuilder : BaseBuilder<HeaderTemplate, HeaderTemplateBuilder>
    {
        /// <summary>
        /// Created on the first Cells call and reused afterwards, so every Cells callback adds to
        /// the same Cells list.
        /// </summary>
        private CellTemplateHandler cellsBuilder;

        /// <summary>
        /// Row count
        /// </summary>
        /// <param name="rowCount">Total row count</param>
        public void RowCount(int rowCount)
        {
            // A header template needs at least two rows; a count of one or fewer is rejected.
            if (rowCount < 2)
            {
                throw new ArgumentException(Resources.HeaderTemplateExcetionRowCount);
            }
            // RowCount returns void, so it cannot be chained and ends a fluent expression.
            Object.RowCount = rowCount;
        }

        /// <summary>
        /// Config the cell in the table
        /// </summary>
        public Action<CellTemplateHandler> Cells(Action<CellTemplateHandler> builder)
        {
            // A RowCount of 0 means it was never set, so RowCount must come before Cells. The row
            // bound in Set depends on it.
            if (Object.RowCount == 0)
            {
                throw new ArgumentException(Resources.HeaderTemplateExceptionCells);
            }
            if (cellsBuilder == null)
            {
                cellsBuilder = new CellTemplateHandler(Object);
            }
            builder(cellsBuilder);
            // Returns the callback it was given, not this builder.
            return builder;
        }

        /// <summary>
        /// Constructor of HeaderTemplateBuilder
        /// </summary>
        /// <param name="obj"></param>
        public HeaderTemplateBuilder(HeaderTemplate obj) : base(obj)
        {
        }
    }

    /// <summary>
    /// User can only use Set() to config the headerTemplate cells.
    /// </summary>
    public class CellTemplateHandler : BaseBuilder<List<HeaderTemplateCell>, List<HeaderTemplateCellBuilder>>
    {
        private HeaderTemplate holder;

        /// <summary>
        /// Constructor of the CellTemplateHandler
        /// </summary>
        /// <param name="holder"></param>
        public CellTemplateHandler(HeaderTemplate holder) : base(holder.Cells)
        {
            // Keeps the template so Set reads RowCount at call time rather than a copy taken here.
            this.holder = holder;
        }
        /// <summary>
        /// Configure the cell.
        /// </summary>
        /// <param name="row">The index of row </param>
        /// <param name="col">The index of column </param>
        /// <param name="rowSpan">RowSpan of the table cell</param>
        /// <param name="colSpan">ColSpan of the table cell</param>
        /// <param name="title">Title of the table cell</param>
        public void Set(int row, int col, int rowSpan, int colSpan, string title)
        {
            if (row < 0)
            {
                throw new ArgumentException(Resources.HeaderTemplateExceptionCellRow);
            }
            if (col < 0)
            {
                throw new ArgumentException(Resources.HeaderTemplateExceptionCellCol);
            }
            if (rowSpan < 1)
            {
                throw new ArgumentException(Resources.HeaderTemplateExceptionCellRowSpan);
            }
            if (colSpan < 1)
            {
                throw new ArgumentException(Resources.HeaderTemplateExceptionCellColSpan);
            }
            // Rows are bounded by RowCount. With RowCount 3, row 1 with rowSpan 2 reaches 3 and
            // passes; rowSpan 3 would reach 4 and is rejected.
            if ((row + rowSpan) > holder.RowCount)
            {
                throw new ArgumentException(Resources.HeaderTemplateExceptionCellTooHigh);
            }
            // Columns have only the lower bound checked above. A cell is appended even if an
            // earlier cell already covers the same position.
            Object.Add(new HeaderTemplateCell().Set(row, col, rowSpan, colSpan, title));
        }
    }
}
