/*
 * Models filter conditions: a CondValue pairs a condition code with a comparison value, and a
 * CondValues holds one or two of them together with a UseOr flag. The code is serialized as its
 * enum name, and the private setter parses that name back on restore. GetConditionOperator
 * converts a code into the separate ConditionOperator numbering used by the operator enum.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public class CondValue
    {
        [IgnoreDataMember]
        internal ConditionCode CondCode { get; private set; }
        string _condCodeName;
        [DataMember]
        internal string CondCodeName
        {
            get
            {
                // A name stored through the setter wins; otherwise the "g" format gives the enum
                // name, such as "Gte" for code 3.
                if (_condCodeName != null)
                    return _condCodeName;
                return CondCode.ToString("g");
            }
            private set
            {
                // The raw name is kept even when parsing fails, and CondCode then stays at its
                // current value. On a restored object no constructor has run, so that value is Eq
                // (0). Enum.TryParse is case-sensitive here and also accepts numeric text, so "3"
                // gives Gte.
                _condCodeName = value;
                ConditionCode code;
                if (Enum.TryParse(value, out code))
                    CondCode = code;
            }
        }

        [DataMember]
        internal object Val { get; private set; }
        internal CondValue(ConditionCode condCode, object val)
        {
            this.CondCode = condCode;
            this.Val = val;
        }
        /// <summary>
        /// The two enums cannot be cast into each other because the numbers differ: Gte is 3 but
        /// GreaterThanOrEqualTo is 5. Any value outside the fourteen listed codes throws.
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
                case ConditionCode.Ne:
                    return ConditionOperator.NotEquals;
                case ConditionCode.Cnt:
                    return ConditionOperator.Contains;
                case ConditionCode.Nc:
                    return ConditionOperator.DoesNotContain;
                case ConditionCode.Bw:
                    return ConditionOperator.BeginsWith;
                case ConditionCode.Ew:
                    return ConditionOperator.EndsWith;
                case ConditionCode.Ytd:
                    return ConditionOperator.YearToDate;
                case ConditionCode.Mtd:
                    return ConditionOperator.MonthToDate;
                case ConditionCode.Qtd:
                    return ConditionOperator.QuarterToDate;
                case ConditionCode.Wtd:
                    return ConditionOperator.WeekToDate;
                default:
                    throw new Exception();
            }
        }
    }

    [DataContract]
    public class CondValues
    {
        /// <summary>
        /// Conditions are kept in constructor order: cond1 first, then cond2 if it was given.
        /// </summary>
        [DataMember]
        internal List<CondValue> Values { get; private set; }
        [DataMember]
        internal bool UseOr;
        /// <summary>
        /// A null cond2 leaves a one-element list. cond1 is added without a null check.
        /// </summary>
        internal CondValues(CondValue cond1, CondValue cond2 = null, bool useOr = false)
        {
            this.Values = new List<CondValue>();
            Values.Add(cond1);
            if (cond2 != null)
                Values.Add(cond2);
            UseOr = useOr;
        }
    }

    /// <summary>
    /// Codes run without gaps from 0 to 13, which GetConditionOperator maps one by one.
    /// </summary>
    internal enum ConditionCode
    {
        Eq = 0,
        Gt = 1,
        Lt = 2,
        Gte = 3,
        Lte = 4,
        Ne = 5,
        Cnt = 6,
        Nc = 7,
        Bw = 8,
        Ew = 9,
        Ytd = 10,
        Mtd = 11,
        Qtd = 12,
        Wtd = 13
    }

    /// <summary>
    /// 0 is reserved for None, so each operator's number is its ConditionCode plus one.
    /// </summary>
    internal enum ConditionOperator
    {
        None = 0,
        Equals = 1,
        NotEquals = 2,
        GreaterThan = 3,
        LessThan = 4,
        GreaterThanOrEqualTo = 5,
        LessThanOrEqualTo = 6,
        Contains = 7,
        DoesNotContain = 8,
        BeginsWith = 9,
        EndsWith = 10,
        YearToDate = 11,
        MonthToDate = 12,
        QuarterToDate = 13,
        WeekToDate = 14
    }
}
