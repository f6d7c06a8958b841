using System.Collections.Generic;
using C1.ZenraFen;
using C1.DataBoundExcel.DataContext;

namespace C1.DataBoundExcel.Template
{
    internal class Detail : Section
    {
        protected override IEnumerable<IEnumerable<DataBoundCell>> GetApplyTable(ApplyContext context)
        {
            // Without a table on top of the stack, no detail rows are written.
            var dataGroup = context.CurrentDataContext as TableDataContext;
            if (dataGroup == null)
            {
                yield break;
            }
            var needInsertRow = false;
            var rows = context.CurrentSheet.Rows;
            object dataRow;
            while (dataGroup.NextRow(out dataRow))
            {
                // The first record reuses the template rows already on the sheet. Each later
                // record inserts one row per template row at the write position, which pushes the
                // footer down. With 3 records and a one-row template, 2 rows are inserted.
                if (needInsertRow)
                {
                    foreach (var templateRow in Table)
                    {
                        rows.Insert(context.CurrentRowIndex);
                    }
                }
                else
                {
                    needInsertRow = true;
                }
                // Every template row of this record is applied against the record's row context,
                // which ApplyRow pops again.
                foreach (var row in Table)
                {
                    context.PusRowDataContext(dataRow);
                    // This is yielded lazily, so the push above and the pop in ApplyRow alternate
                    // in step with the enumeration.
                    yield return row;
                }
            }
        }

        protected override void ApplyRow(IEnumerable<DataBoundCell> row, ApplyContext context)
        {
            // The pop must come after the cells are written, because they read values from the row
            // context.
            base.ApplyRow(row, context);
            context.PopDataContext();
        }
    }
}
