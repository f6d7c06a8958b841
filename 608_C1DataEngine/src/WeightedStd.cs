/*
 * Produces the weighted sample standard deviation per group as the square root of the variance
 * written by the base class.
 */
using System;
using System.Reflection;
using static C1.DataEngine.Metadata;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class WeightedStd : WeightedVar
    {
        public WeightedStd(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn) :
            base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedStd";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            // The base leaves the sample variance in the group's 8-byte result slot, which is
            // replaced in place by its root; a variance of 2 gives about 1.414.
            base.ProcessGroup(columns, offset, count, result, offsetResult);
            double* buf = (double*)((long)result.Pointer + offsetResult * 8);
            *buf = Math.Sqrt(*buf);
        }

    }
}
