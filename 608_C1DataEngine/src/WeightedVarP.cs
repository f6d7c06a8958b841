/*
 * Computes each group's weighted population variance as the weighted mean of squares minus the
 * squared weighted mean, accumulating weight times squared value alongside the mean pass.
 */
using static C1.DataEngine.Metadata;

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class WeightedVarP : WeightedAvg
    {
        public WeightedVarP(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _curSum2 = 0;
            _name = "WeightedVarP";
        }


        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            // The base call writes the weighted mean into the slot, which is then read back;
            // values 2 and 4 with weights 1 and 1 give 20/2 - 3*3 = 1.
            _curSum2 = 0;
            base.ProcessGroup(columns, offset, count, result, offsetResult);
            double* buf = (double*)((long)result.Pointer + offsetResult * 8);
            *buf = _curWeight != 0 ? (_curSum2 / _curWeight) - *buf * *buf : 0;
        }

        protected override void ProcessBulk()
        {
            base.ProcessBulk();
            for (int i = 0; i < _curBulkSize; i++)
                _curSum2 += _buf1[i] * _buf1[i] * _buf2[i];
        }
    }
}
