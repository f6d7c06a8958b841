/*
 * Computes, for each group, the sum of value times weight, accumulating it block by block and
 * storing it as a double in the group's result slot.
 */
using System.Reflection;
using static C1.DataEngine.Metadata;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{   
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal partial class WeightedSum : WeightedGroupOperation
    {
        public WeightedSum(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _curSum = 0;
            _name = "WeightedSum";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            // The sum is reset for each group because the running sum is a field shared across
            // groups, and subclasses add to it through ProcessBulk.
            _curSum = 0;
            base.ProcessGroup(columns, offset, count, result, offsetResult);
            *(double*)((long)result.Pointer + offsetResult * 8) = _curSum;
        }

        protected override void ProcessBulk()
        {            
            for (int i = 0; i < _curBulkSize; i++)
                _curSum += _buf1[i] * _buf2[i];
        }
    }
}
