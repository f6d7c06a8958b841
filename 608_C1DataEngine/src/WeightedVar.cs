/*
 * Turns the weighted population variance into a sample variance by scaling it with W/(W-1), where
 * W is the group's weight total.
 */
using System.Reflection;
using static C1.DataEngine.Metadata;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class WeightedVar : WeightedVarP
    {
        public WeightedVar(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedVar";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            // Values 2 and 4 with weights 1 and 1 give a population variance of 1 and a sample
            // variance of 1*2/1 = 2; a weight total of exactly 1 yields 0.
            base.ProcessGroup(columns, offset, count, result, offsetResult);
            double* buf = (double*)((long)result.Pointer + offsetResult * 8);
            *buf = _curWeight != 1 ? *buf * _curWeight / (_curWeight - 1) : 0;
        }
    }
}
