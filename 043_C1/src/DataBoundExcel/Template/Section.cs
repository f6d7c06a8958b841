/*
 * A run of template rows written one after another; the header and footer use it as it is, and
 * Detail overrides it to repeat its rows once per record.
 */
using System.Collections.Generic;
using C1.ZenraFen;

namespace C1.DataBoundExcel.Template
{
    internal class Section
    {
        private readonly IList<XLRow> _rows = new List<XLRow>();
        public IList<XLRow> Rows { get { return _rows; } }

        private readonly IList<IEnumerable<DataBoundCell>> _table = new List<IEnumerable<DataBoundCell>>();
        public IList<IEnumerable<DataBoundCell>> Table { get { return _table; } }

        protected virtual IEnumerable<IEnumerable<DataBoundCell>> GetApplyTable(ApplyContext context)
        {
            return Table;
        }

        public void Apply(ApplyContext context)
        {
            var applyTable = GetApplyTable(context);
            // Rows are pulled lazily, so an iterator override such as Detail's can insert sheet
            // rows and push a data context just before each ApplyRow.
            foreach (var row in applyTable)
            {
                ApplyRow(row, context);
            }
        }

        protected virtual void ApplyRow(IEnumerable<DataBoundCell> row, ApplyContext context)
        {
            foreach (var cell in row)
            {
                cell.Apply(context);
            }
            // Moving the index after each row keeps every section writing below the one before it.
            context.CurrentRowIndex++;
        }
    }
}
