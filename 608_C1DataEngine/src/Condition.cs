using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Chain of conditions on a single column.
    /// </summary>
    [DataContract]
    public class ColumnCondition
    {
        private string _colName;
        private bool _orNext;
        internal Column Column;
        internal CondValues Values;

        /// <summary>
        /// The name comes from the bound column when there is one, and otherwise from the
        /// deserialized value.
        /// </summary>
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

        internal ColumnCondition(Column col, CondValues values)
        {
            _colName = string.Empty;
            Column = col;
            Values = values;
        }

        /// <summary>
        /// Rebinds the column by name after deserialization; it becomes null if no column matches.
        /// </summary>
        internal void Init(Table table)
        {
            Column = table.Columns.Find((Column col) => col.Name == ColumnName);
        }

        /// <summary>
        /// Each added value applies a single UseOr flag to the whole chain, so the last connective
        /// used decides between And and Or for all values.
        /// </summary>
        internal ColumnCondition Cond(ConditionCode condCode, object val)
        {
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

        public ColumnCondition Ne(object val)
        {
            return Cond(ConditionCode.Ne, val);
        }

        public ColumnCondition Cnt(object val)
        {
            return Cond(ConditionCode.Cnt, val);
        }

        public ColumnCondition Nc(object val)
        {
            return Cond(ConditionCode.Nc, val);
        }

        public ColumnCondition Bw(object val)
        {
            return Cond(ConditionCode.Bw, val);
        }

        public ColumnCondition Ew(object val)
        {
            return Cond(ConditionCode.Ew, val);
        }

        public ColumnCondition Ytd(object val = null)
        {
            return Cond(ConditionCode.Ytd, val);
        }

        public ColumnCondition Mtd(object val = null)
        {
            return Cond(ConditionCode.Mtd, val);
        }

        public ColumnCondition Qtd(object val = null)
        {
            return Cond(ConditionCode.Qtd, val);
        }

        public ColumnCondition Wtd(object val = null)
        {
            return Cond(ConditionCode.Wtd, val);
        }

        /// <summary>
        /// And is the default, so it only returns the chain for fluent use.
        /// </summary>
        public ColumnCondition And()
        {
            return this;
        }

        /// <summary>
        /// Marks the next added value to be combined with Or; the flag is cleared once that value
        /// is added.
        /// </summary>
        public ColumnCondition Or()
        {
            _orNext = true;
            return this;
        }

        /// <summary>
        /// Combines conditions on different columns. The + operator that takes a Condition adds to
        /// that existing instance and does not copy it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Condition operator +(ColumnCondition colCond1, ColumnCondition colCond2)
        {
            return new Condition(colCond1).AddCondition(colCond2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Condition operator +(Condition cond, ColumnCondition colCond)
        {
            return cond.AddCondition(colCond);
        }
    }

    /// <summary>
    /// Set of column conditions.
    /// </summary>
    [DataContract]
    public class Condition
    {
        private List<ColumnCondition> _colConditions;

        [DataMember]
        internal List<ColumnCondition> ColConditions
        {
            get { return _colConditions; }
            private set { _colConditions = value; }
        }

        internal Condition(ColumnCondition colCond)
        {
            ColConditions = new List<ColumnCondition>();
            ColConditions.Add(colCond);
        }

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
