/*
 * Weighted population variance: the weighted mean of squares minus the squared weighted mean, or 0
 * when the total weight is 0. Example: values 2 and 4 with weights 1 and 3 give 52 / 4 - 3.5² =
 * 0.75.
 */
using System.Linq;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class WeightedVarP : WeightedAvg
	{
		public WeightedVarP(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
			: base(column, weight, groupBy, resultColumn)
		{
			_name = "WeightedVarP";
		}

		protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
		{
			_curSum2 = 0;
			base.ProcessGroup(columns, offset, count, result, offsetResult);
			double* res = ((double*)result.Pointer + offsetResult);
			*res = _curWeight == 0 ? 0 : (_curSum2 / _curWeight) - ((*res) * (*res));
		}

		/// <summary>
		/// Each chunk first adds to the sum and the weight through the base chain, then adds the
		/// weighted squares.
		/// </summary>
		protected override void ProcessBulk()
		{
			// ProcessBulk is called from the base method
			base.ProcessBulk();
			for (int i = 0; i < _curBulkSize; ++i)
			{
				_curSum2 += _buf1[i] * _buf1[i] * _buf2[i];
			}
		}
	}
}
