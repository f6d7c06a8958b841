/*
 * Computes weighted group statistics through an inheritance chain over BulkGroupOperation. Each
 * level adds one accumulator in ProcessBulk and then transforms the double its base wrote for the
 * group. Column values arrive in _buff1 and weights in _buff2. Each ProcessGroup resets its own
 * sum before calling base and writes a double at index offsetResult. For values 2 and 4 with
 * weights 1 and 3, this gives sum 14, average 3.5, population variance 0.75, sample variance 1,
 * and standard deviations 1 and about 0.866.
 */
using System;

namespace C1.DataEngine
{
    internal class WeightedSum : BulkGroupOperation
    {
        public WeightedSum(ColumnImpl column, ColumnImpl weight, IColumn groupBy, String resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedSum";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            // Zeroed per group because ProcessBulk adds into it across every chunk of the group.
            this._curSum = 0;
            base.ProcessGroup(columns, offset, count, result, offsetResult);

            *(double*)(result.Pointer + offsetResult * 8) = this._curSum;
        }

        protected override void ProcessBulk()
        {
            for (int i = 0; i < this.curCount; i++)
            {
                this._curSum += this._buff1[i] * this._buff2[i];
            }
        }
    }

    internal class WeightedAvg : WeightedSum
    {
        public WeightedAvg(ColumnImpl column, ColumnImpl weight, IColumn groupBy, String resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedAvg";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            this._curWeight = 0;
            base.ProcessGroup(columns, offset, count, result, offsetResult);

            // Overwrites the sum the base wrote with Σxw / Σw, or with 0 when the weight total is
            // 0.
            double* res = (double*)(result.Pointer + offsetResult * 8);

            *res = _curWeight != 0 ? _curSum / _curWeight : 0;
        }

        /// <summary>
        /// Calls base first so that the sum of x·w and the weight total are updated in the same
        /// pass over each chunk.
        /// </summary>
        protected override void ProcessBulk()
        {
            base.ProcessBulk();
            for (int i = 0; i < this.curCount; i++)
            {
                this._curWeight += this._buff2[i];
            }
        }
    }
    internal class WeightedVarP : WeightedAvg
    {
        public WeightedVarP(ColumnImpl column, ColumnImpl weight, IColumn groupBy, String resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedVarP";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            this._curSum2 = 0;
            base.ProcessGroup(columns, offset, count, result, offsetResult);

            // The slot already holds the weighted mean from the base call, so Σx²w / W minus the
            // mean squared gives the population variance: 52 / 4 − 3.5² = 0.75.
            double* res = (double*)(result.Pointer + offsetResult * 8);

            *res = _curWeight != 0 ? _curSum2 / _curWeight - (*res) * (*res) : 0;
        }

        protected override void ProcessBulk()
        {
            base.ProcessBulk();
            for (int i = 0; i < this.curCount; i++)
            {
                this._curSum2 += this._buff1[i] * this._buff1[i] * this._buff2[i];
            }
        }
    }
    internal class WeightedVar : WeightedVarP
    {
        public WeightedVar(ColumnImpl column, ColumnImpl weight, IColumn groupBy, String resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedVar";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            base.ProcessGroup(columns, offset, count, result, offsetResult);
            // Rescales by W / (W − 1), and a weight total of exactly 1 yields 0 instead of a
            // division by zero; 0.75 × 4 / 3 = 1.
            double* res = (double*)(result.Pointer + offsetResult * 8);
            *res = _curWeight != 1 ? (*res) * _curWeight / (_curWeight - 1) : 0;
        }
    }
    internal class WeightedStd : WeightedVar
    {
        public WeightedStd(ColumnImpl column, ColumnImpl weight, IColumn groupBy, String resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedStd";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            base.ProcessGroup(columns, offset, count, result, offsetResult);

            // Takes the square root of the sample variance, whereas WeightedStdP below takes it of
            // the population variance.
            double* res = (double*)(result.Pointer + offsetResult * 8);
            *res = Math.Sqrt(*res);
        }
    }
    internal class WeightedStdP : WeightedVarP
    {
        public WeightedStdP(ColumnImpl column, ColumnImpl weight, IColumn groupBy, String resultColumn)
            : base(column, weight, groupBy, resultColumn)
        {
            _name = "WeightedStdP";
        }

        protected override unsafe void ProcessGroup(Values[] columns, long offset, long count, Values result, long offsetResult)
        {
            base.ProcessGroup(columns, offset, count, result, offsetResult);

            double* res = (double*)(result.Pointer + offsetResult * 8);
            *res = Math.Sqrt(*res);
        }
    }
}
