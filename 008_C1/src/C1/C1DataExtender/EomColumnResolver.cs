/*
 * Turns a column reference into its backing data column only when it is a ViewModelColumnRef whose
 * model column has one, returning it as a one-element array.
 */
using System.Collections.Generic;
using System.Data;
namespace C1.C1DataExtender
{
    internal class EomColumnResolver : ColumnResolverBase
    {
        protected override IList<DataColumn> ResolveDataColumns(EomColumnRef columnRef)
        {
            ViewModelColumnRef operand = columnRef as ViewModelColumnRef;
            if (operand != null && operand.ModelColumn != null && operand.ModelColumn.DataColumn != null)
            {
                DataColumn[] columns = new DataColumn[1];
                columns[0] = operand.ModelColumn.DataColumn;
                return columns;
            }
            // Any other reference type or missing link yields null, not an empty list.
            return null;
        }
    }
}
