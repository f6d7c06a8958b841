/*
 * Weighted sample standard deviation: the square root of the WeightedVar result written for each
 * group. Example: a weighted variance of 1.0 gives 1.0.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class WeightedStd : WeightedVar
	{
		public WeightedStd(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
			: base(column, weight, groupBy, resultColumn)
		{
			_name = "WeightedStd";
		}

		protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
		{
			base.ProcessGroup(columns, offset, count, result, offsetResult);
			double* res = ((double*)result.Pointer + offsetResult);
			*res = Math.Sqrt(*res);
		}
	}
}
