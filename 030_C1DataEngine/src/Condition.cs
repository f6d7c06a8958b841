/*
 * Models filter and range conditions built fluently. CondValue holds one comparison code and its
 * value, and CondValues holds one or two of them plus whether they combine with OR.
 * ColumnCondition ties a column to its CondValues; its comparison methods append a second
 * comparison, and Or() sets a flag that only the next comparison consumes. The + operators collect
 * several ColumnConditions into one Condition, which is later read as a list of per-column tests.
 */
using System;
using Sys = System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    class CondValue
    {
        internal ConditionCode CondCode { get; private set; }
        internal object Val { get; private set; }

        internal CondValue(ConditionCode condCode, object val)
        {
            CondCode = condCode;
            Val = val;
        }

        /// <summary>
        /// Only the five comparison codes listed here map to an engine operator; any other code
        /// throws.
        /// </summary>
        internal static ConditionOperator GetConditionOperator(ConditionCode condCode)
        {
            switch (condCode)
            {
                case ConditionCode.Eq:
                    return ConditionOperator.Equals;
                case ConditionCode.Gt:
                    return ConditionOperator.GreaterThan;
                case ConditionCode.Lt:
                    return ConditionOperator.LessThan;
                case ConditionCode.Gte:
                    return ConditionOperator.GreaterThanOrEqualTo;
                case ConditionCode.Lte:
                    return ConditionOperator.LessThanOrEqualTo;
                default:
                    throw new Exception();
            }
        }
    }

    class CondValues
    {
        internal List<CondValue> Values { get; private set; }
        internal bool UseOr;

        internal CondValues(CondValue cond1, CondValue cond2 = null, bool useOr = false)
        {
            Values = new List<CondValue>();
            Values.Add(cond1);
            if (cond2 != null) Values.Add(cond2);
            UseOr = useOr;
        }
    }

    class ColumnCondition
    {
        private bool _orNext;
        internal ColumnDef Column { get; private set; }
        internal CondValues Values { get; private set; }

        internal ColumnCondition(ColumnDef col, CondValues values)
        {
            Column = col;
            Values = values;
        }

        /// <summary>
        /// A column condition never holds more than two comparisons, so a third call throws. UseOr
        /// is copied from the pending Or() flag and the flag is reset: a condition created with one
        /// Gte value, followed by Or().Lt(0), ends with two values and UseOr true.
        /// </summary>
        internal ColumnCondition Cond(ConditionCode condCode, object val)
        {
            if (Values.Values.Count >= 2)
                throw new Exception();
            Values.Values.Add(new CondValue(condCode, val));
            Values.UseOr = _orNext;
            _orNext = false;
            return this;
        }

        public ColumnCondition Lt(object val)
        {
            return Cond(ConditionCode.Lt, val);
        }

        public ColumnCondition Gt(object val)
        {
            return Cond(ConditionCode.Gt, val);
        }

        public ColumnCondition Lte(object val)
        {
            return Cond(ConditionCode.Lte, val);
        }

        public ColumnCondition Gte(object val)
        {
            return Cond(ConditionCode.Gte, val);
        }

        public ColumnCondition Eq(object val)
        {
            return Cond(ConditionCode.Eq, val);
        }

        /// <summary>
        /// Needs no flag, because UseOr stays false unless Or() came just before the comparison.
        /// </summary>
        public ColumnCondition And()
        {
            return this;
        }

        public ColumnCondition Or()
        {
            _orNext = true;
            return this;
        }

        /// <summary>
        /// Starts a new Condition from the first operand, so a + b + c continues through the second
        /// overload onto that same Condition.
        /// </summary>
        public static Condition operator +(ColumnCondition colCond1, ColumnCondition colCond2)
        {
            return new Condition(colCond1).Add(colCond2);
        }

        public static Condition operator +(Condition cond, ColumnCondition colCond)
        {
            return cond.Add(colCond);
        }
    }

    class Condition
    {
        internal List<ColumnCondition> ColConditions { get; private set; }

        internal Condition(ColumnCondition colCond)
        {
            ColConditions = new List<ColumnCondition>();
            ColConditions.Add(colCond);
        }

        internal Condition Add(ColumnCondition colCond)
        {
            ColConditions.Add(colCond);
            return this;
        }
    }
}
