/*
 * Computes a per-group weighted mean, the sum of value times weight divided by the sum of weights,
 * by adding a running weight total to the weighted-sum pass.
 */
using static C1.DataEngine.Metadata;

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class WeightedAvg : WeightedSum
    {
        public WeightedAvg(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _curWeight = 0;
            _name = "WeightedAvg";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            _curWeight = 0;
            // The base writes the weighted sum into the slot, and it is then overwritten with the
            // mean, or 0 when the weights total 0; for example, values 2 and 4 with weights 1 and
            // 3 give 14/4 = 3.5.
            base.ProcessGroup(columns, offset, count, result, offsetResult);
            *(double*)((long)result.Pointer + offsetResult * 8) = _curWeight != 0 ? _curSum / _curWeight : 0;
        }

        protected override void ProcessBulk()
        {
            base.ProcessBulk();
            for (int i = 0; i < _curBulkSize; i++)
                _curWeight += _buf2[i];
        }

    }
}
