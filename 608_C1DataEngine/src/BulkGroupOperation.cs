/*
 * Computes a group aggregate over two numeric columns in chunks. ProcessGroup converts up to 1000
 * rows at a time from the first two columns into the double buffers _buff1 and _buff2. It sets
 * curCount and then calls the ProcessBulk hook, which derived classes override to accumulate.
 */
using System;
using C1.DataEngine;

internal partial class BulkGroupOperation : GroupOperation
{
    protected virtual unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
    {
        long i = 0;
        while (i < count)
        {
            // The chunk size is capped at 1000, so for count 2500 the hook runs on 1000, 1000 and
            // 500 rows, and for count 0 it never runs.
            this.curCount = (int)System.Math.Min(1000, count - i);
            Converter.ConvertToDouble(columns[0].Type, columns[0].Pointer, offset + i, curCount, _buff1);
            Converter.ConvertToDouble(columns[1].Type, columns[1].Pointer, offset + i, curCount, _buff2);
            ProcessBulk();
            i += curCount;
        }
    }

    protected virtual void ProcessBulk()
    {
    }

    public static IOperation CreateBulkOperation(Metadata.ColumnInfo colInfo)
    {
        Type[] types = { typeof(ColumnImpl), typeof(ColumnImpl), typeof(IColumn), typeof(string) };
        object[] args = { null, null, null, colInfo.FullName };
        args[0] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[0]);
        args[1] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[1]);

        // At least two names are needed, since the first two fill the two ColumnImpl slots. The
        // rest become the IColumn argument: none gives null, one gives a single column, and more
        // give a MultiColumn, so five names put names 2 to 4 in it.
        if (colInfo.OperationColumns.Length == 2)
        {
            args[2] = null;
        }
        else if (colInfo.OperationColumns.Length == 3)
        {
            args[2] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[2]);
        }
        else
        {
            var cols = new ColumnImpl[colInfo.OperationColumns.Length - 2];
            for (int i = 2; i < colInfo.OperationColumns.Length; i++)
            {
                cols[i - 2] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[i]);
            }
            args[2] = new MultiColumn(cols);
        }
        return Utils.GetOperation(colInfo, types, args);
    }
}
