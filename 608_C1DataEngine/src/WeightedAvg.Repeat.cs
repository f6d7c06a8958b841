/*
 * Computes a weighted average for each group: the weighted sum divided by the total weight, or 0
 * when the total weight is 0. Example: values 2 and 4 with weights 1 and 3 give 14 / 4 = 3.5.
 */
using System.Linq;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class WeightedAvg : WeightedSum
	{
		public WeightedAvg(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
			: base(column, weight, groupBy, resultColumn)
		{
			_name = "WeightedAvg";
		}

		protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
		{
			// Reset here because the base call resets only the sum.
			_curWeight = 0;
			base.ProcessGroup(columns, offset, count, result, offsetResult);
			double* res = ((double*)result.Pointer + offsetResult);
			*res = _curWeight == 0 ? 0 : (_curSum / _curWeight);
		}

		protected override void ProcessBulk()
		{
			// ProcessBulk is called from the base method
			base.ProcessBulk();
			for (int i = 0; i < _curBulkSize; ++i)
			{
				_curWeight += _buf2[i];
			}
		}
	}
}
