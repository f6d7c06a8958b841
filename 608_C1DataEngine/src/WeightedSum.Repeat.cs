/*
 * Computes the per-group sum of value times weight, built up chunk by chunk in `ProcessBulk` and
 * written as a double into the group's result slot.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class WeightedSum : WeightedGroupOperation
	{
		public WeightedSum(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
			: base(column, weight, groupBy, resultColumn)
		{
			_name = "WeightedSum";
		}

		protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
		{
			// Reset for each group, since the same instance handles every group in turn.
			_curSum = 0;
			base.ProcessGroup(columns, offset, count, result, offsetResult);
			double* res = ((double*)result.Pointer + offsetResult);
			*res = _curSum;
		}

		protected override void ProcessBulk()
		{
			for (int i = 0; i < _curBulkSize; ++i)
			{
				_curSum += _buf1[i] * _buf2[i];
			}
		}
	}
}
