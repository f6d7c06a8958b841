/*
 * Shared per-group engine for the weighted aggregates. `ProcessGroup` converts the value column
 * and the weight column to doubles in chunks and passes each chunk to `ProcessBulk`, which
 * subclasses override to accumulate. `Deserialize` rebuilds the four-argument constructor from
 * stored column names.
 */
using System;
using System.Linq;
using System.Runtime;

namespace C1.DataEngine
{
	internal partial class WeightedGroupOperation : CustomGroupOperation
	{
		protected virtual unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
		{
			// this method will be called often, use similar technique as in BaseOperation.process to speed it up
			long endIndex = 0 + count;
			long index = 0;
			// Example: a 2500-row group is handled in chunks of 1000, 1000 and 500. An empty group
			// never calls `ProcessBulk`. `_buf1` and `_buf2` receive up to 1000 values per chunk.
			const int bulkSize = 1000;
			while (index < endIndex)
			{
				_curBulkSize = (int)Math.Min(bulkSize, endIndex - index);
				// convert column values to doubles
				Converter.ConvertToDouble(columns[0].Type, columns[0].Pointer, offset + index, _curBulkSize, _buf1);
				Converter.ConvertToDouble(columns[1].Type, columns[1].Pointer, offset + index, _curBulkSize, _buf2);

				ProcessBulk();
				index += _curBulkSize;
			}
		}

		protected virtual void ProcessBulk()
		{
		}

		public static IOperation Deserialize(Metadata.ColumnInfo info)
		{
			Type[] types = new Type[4];
			object[] pars = new object[types.Length];
			types[0] = typeof(ColumnImpl);
			types[1] = typeof(ColumnImpl);
			types[2] = typeof(IColumn);
			types[3] = typeof(string);
			pars[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
			pars[1] = info.Meta.FindByFullname(info.OperationColumns[1]);
			// Two names mean no group-by column, three names a single group-by column, and more
			// than three a MultiColumn of the remaining names.
			if (info.OperationColumns.Length == 2)
			{
				pars[2] = null;
			}
			else if (info.OperationColumns.Length == 3)
			{
				pars[2] = info.Meta.FindByFullname(info.OperationColumns[2]);
			}
			else
			{
				ColumnImpl[] restCols = new ColumnImpl[info.OperationColumns.Length - 2];
				for (int i = 2; i < info.OperationColumns.Length; ++i)
				{
					restCols[i - 2] = info.Meta.FindByFullname(info.OperationColumns[i]);
				}
				pars[2] = new MultiColumn(restCols);
			}
			pars[3] = info.FullName;
			return Utils.GetOperation(info, types, pars);
		}
	}
}
