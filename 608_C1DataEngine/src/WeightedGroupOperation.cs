/*
 * Supplies the chunked scan shared by the weighted group aggregates. Each group's rows are
 * converted to doubles in blocks and handed to an overridable ProcessBulk. Deserialize rebuilds
 * such an operation from stored column names.
 */
using System;
using static C1.DataEngine.Metadata;

namespace C1.DataEngine
{
    internal partial class WeightedGroupOperation : CustomGroupOperation
    {
        protected unsafe virtual void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            // The increment uses the block size just set in the body, so 2500 rows run as blocks
            // of 1000, 1000 and 500, and an empty group runs no block.
            for (long j = 0; j < count; j += _curBulkSize)
            {
                _curBulkSize = (int)Math.Min(1000, count - j);
                // Column 0 holds the values and column 1 the weights, read at the same offset so
                // that _buf1[i] and _buf2[i] come from the same row.
                Converter.ConvertToDouble(columns[0].Type, columns[0].Pointer, offset + j, _curBulkSize, _buf1);
                Converter.ConvertToDouble(columns[1].Type, columns[1].Pointer, offset + j, _curBulkSize, _buf2);
                ProcessBulk();
            }
        }

        protected virtual void ProcessBulk()
        {            
        }

        public static new IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Type[] types = new Type[4];
            object[] values = new object[types.Length];
            types[0] = typeof(ColumnImpl);
            types[1] = typeof(ColumnImpl);
            types[2] = typeof(IColumn);
            types[3] = typeof(string);
            // Names after the first two become the group-by: none, a single column, or a
            // MultiColumn.
            values[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
            values[1] = info.Meta.FindByFullname(info.OperationColumns[1]);
            if (info.OperationColumns.Length == 2)
                values[2] = null;
            else if (info.OperationColumns.Length == 3)
                values[2] = info.Meta.FindByFullname(info.OperationColumns[2]);
            else
            {                
                ColumnImpl[] mcols = new ColumnImpl[info.OperationColumns.Length - 2];
                for (int i = 2; i < info.OperationColumns.Length; i++)
                    mcols[i - 2] = info.Meta.FindByFullname(info.OperationColumns[i]);
                values[2] = new MultiColumn(mcols);				
            }
            values[3] = info.FullName;

            return Utils.GetOperation(info, types, values);
        }

    }
}
