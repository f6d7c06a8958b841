using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Chain of conditions on a single column.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
#endif
    public partial class ColumnCondition
    {
        private string _colName;
        private bool _orNext;
        internal Column Column;
        internal CondValues Values;

        /// <summary>
        /// The name comes from the bound column when there is one, and otherwise from the
        /// deserialized value.
        /// </summary>
#if REPEATED_MEMBER
        [DataMember]
        internal string ColumnName
        {
            get
            {
                if ((object)Column == null)
                    return _colName;
                return Column.Name;
            }
            private set { _colName = value; }
        }
#endif

#if REPEATED_MEMBER
        internal ColumnCondition(Column col, CondValues values)
        {
            _colName = string.Empty;
            Column = col;
            Values = values;
        }
#endif

        /// <summary>
        /// Rebinds the column by name after deserialization; it becomes null if no column matches.
        /// </summary>
#if REPEATED_MEMBER
        internal void Init(Table table)
        {
            Column = table.Columns.Find((Column col) => col.Name == ColumnName);
        }
#endif

        /// <summary>
        /// Each added value applies a single UseOr flag to the whole chain, so the last connective
        /// used decides between And and Or for all values.
        /// </summary>
#if REPEATED_MEMBER
        internal ColumnCondition Cond(ConditionCode condCode, object val)
        {
            Values.Values.Add(new CondValue(condCode, val));
            Values.UseOr = _orNext;
            _orNext = false;
            return this;
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Lt(object val)
        {
            return Cond(ConditionCode.Lt, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Gt(object val)
        {
            return Cond(ConditionCode.Gt, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Lte(object val)
        {
            return Cond(ConditionCode.Lte, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Gte(object val)
        {
            return Cond(ConditionCode.Gte, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Eq(object val)
        {
            return Cond(ConditionCode.Eq, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Ne(object val)
        {
            return Cond(ConditionCode.Ne, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Cnt(object val)
        {
            return Cond(ConditionCode.Cnt, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Nc(object val)
        {
            return Cond(ConditionCode.Nc, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Bw(object val)
        {
            return Cond(ConditionCode.Bw, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Ew(object val)
        {
            return Cond(ConditionCode.Ew, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Ytd(object val = null)
        {
            return Cond(ConditionCode.Ytd, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Mtd(object val = null)
        {
            return Cond(ConditionCode.Mtd, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Qtd(object val = null)
        {
            return Cond(ConditionCode.Qtd, val);
        }
#endif

#if REPEATED_MEMBER
        public ColumnCondition Wtd(object val = null)
        {
            return Cond(ConditionCode.Wtd, val);
        }
#endif

        /// <summary>
        /// And is the default, so it only returns the chain for fluent use.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition And()
        {
            return this;
        }
#endif

        /// <summary>
        /// Marks the next added value to be combined with Or; the flag is cleared once that value
        /// is added.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Or()
        {
            _orNext = true;
            return this;
        }
#endif

        /// <summary>
        /// Combines conditions on different columns. The + operator that takes a Condition adds to
        /// that existing instance and does not copy it.
        /// </summary>
#if REPEATED_MEMBER
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Condition operator +(ColumnCondition colCond1, ColumnCondition colCond2)
        {
            return new Condition(colCond1).AddCondition(colCond2);
        }
#endif

#if REPEATED_MEMBER
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Condition operator +(Condition cond, ColumnCondition colCond)
        {
            return cond.AddCondition(colCond);
        }
#endif
    }

    /// <summary>
    /// Set of column conditions.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
#endif
    public partial class Condition
    {
        private List<ColumnCondition> _colConditions;

        [DataMember]
        internal List<ColumnCondition> ColConditions
        {
            get { return _colConditions; }
            private set { _colConditions = value; }
        }

#if REPEATED_MEMBER
        internal Condition(ColumnCondition colCond)
        {
            ColConditions = new List<ColumnCondition>();
            ColConditions.Add(colCond);
        }
#endif

        internal void InitColumns(Table table)
        {
            foreach (ColumnCondition colCond in ColConditions)
            {
                colCond.Init(table);
            }
        }

        internal Condition AddCondition(ColumnCondition colCond)
        {
            ColConditions.Add(colCond);
            return this;
        }
    }
}
