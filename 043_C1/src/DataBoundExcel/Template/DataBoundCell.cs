/*
 * Pairs one template cell with its parsed expression and its column, and writes the result to the
 * current output row.
 */
using System;
using C1.ZenraFen;
using C1.DataBoundExcel.Expression;

namespace C1.DataBoundExcel.Template
{
    internal class DataBoundCell
    {
        /// <summary>
        /// "G" is the .NET general date and time pattern; FormatDotNetToXL converts it once for use
        /// as a cell format.
        /// </summary>
        private static readonly string ExcelGeneralDateTimeFormat = XLStyle.FormatDotNetToXL(GeneralDateTimeFormat);
        private const string GeneralDateTimeFormat = "G";

        public DataBoundCell(XLCell cell, int columnIndex)
        {
            Cell = cell;
            ColumnIndex = columnIndex;
            bool isDetailCell;
            // The value is parsed only once, here, so later writes to this cell don't change the
            // expression.
            Expression = ExpressionInfo.Parse(cell.Value, out isDetailCell);
            IsDetailCell = isDetailCell;
        }

        public int ColumnIndex { get; private set; }

        public XLCell Cell { get; private set; }

        public ExpressionInfo Expression { get; private set; }

        public bool IsDetailCell { get; private set; }

        public void Apply(ApplyContext context)
        {
            var currentSheet = context.CurrentSheet;
            var dstCell = currentSheet[context.CurrentRowIndex, ColumnIndex];
            dstCell.Formula = Cell.Formula;
            dstCell.Hyperlink = Cell.Hyperlink;
            var value = Expression.Execute(context.CurrentDataContext);
            dstCell.Value = value;
            var style = Cell.Style;
            // DateTime values get the general date-time format unless the style already names one;
            // a missing style is created for this.
            if (value is DateTime)
            {
                style = style ?? new XLStyle(context.Workbook);
                style.Format = string.IsNullOrEmpty(style.Format) ? ExcelGeneralDateTimeFormat : style.Format;
            }
            dstCell.Style = style;
        }
    }
}
