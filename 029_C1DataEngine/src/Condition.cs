using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    #region Condition

    /// <summary>
    /// One comparison of a column against a value; the code is saved by name so it lasts across
    /// restores.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
    public class CondValue
    {
        [IgnoreDataMember]
        internal ConditionCode CondCode { get; private set; }
        [DataMember]
        internal string CondCodeName
        {
            get
            {
                if (_condCodeName != null) return _condCodeName;
                return CondCode.ToString("g");
            }
            private set
            {
                _condCodeName = value;
                ConditionCode code;
                if (Enum.TryParse(value, out code))
                    CondCode = code;
            }
        }
        private string _condCodeName;

        [DataMember]
        internal object Val { get; private set; }

        internal CondValue(ConditionCode condCode, object val)
        {
            CondCode = condCode;
            Val = val;
        }

        /// <summary>
        /// Maps each condition code to its query operator; a code with no case here throws.
        /// </summary>
        internal static ConditionOperator GetConditionOperator(ConditionCode condCode)
        {
            switch (condCode)
            {
                case ConditionCode.Eq: return ConditionOperator.Equals;
                case ConditionCode.Gt: return ConditionOperator.GreaterThan;
                case ConditionCode.Lt: return ConditionOperator.LessThan;
                case ConditionCode.Gte: return ConditionOperator.GreaterThanOrEqualTo;
                case ConditionCode.Lte: return ConditionOperator.LessThanOrEqualTo;
                case ConditionCode.Ne: return ConditionOperator.NotEquals;
                case ConditionCode.Cnt: return ConditionOperator.Contains;
                case ConditionCode.Nc: return ConditionOperator.DoesNotContain;
                case ConditionCode.Bw: return ConditionOperator.BeginsWith;
                case ConditionCode.Ew: return ConditionOperator.EndsWith;
                default: throw new Exception();
            }
        }
    }
#endif

    /// <summary>
    /// Comparisons against one column, joined by AND unless UseOr is set.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
    public class CondValues
    {
        /// <summary>
        /// A single flag covers the whole list, so AND and OR can't be mixed inside one CondValues.
        /// </summary>
        [DataMember]
        internal bool UseOr;
        [DataMember]
        internal List<CondValue> Values { get; private set; }

        /// <summary>
        /// The first comparison is always present; the second is added only when given.
        /// </summary>
        internal CondValues(CondValue cond1, CondValue cond2 = null, bool useOr = false)
        {
            Values = new List<CondValue>();

            Values.Add(cond1);
            if (cond2 != null) Values.Add(cond2);
            UseOr = useOr;
        }
    }
#endif

    /// <summary>
    /// Filter on one column, restored from its name by Init against the table being filtered.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
    public class ColumnCondition
    {
        [IgnoreDataMember]
        internal Column Column { get; private set; }

        [DataMember]
        internal string ColumnName
        {
            get
            {
                if (Column == null) return _colName;
                return Column.Name;
            }
            private set
            {
                _colName = value;
            }
        }
        private string _colName = string.Empty;

        [DataMember]
        internal CondValues Values { get; private set; }

        internal ColumnCondition(Column col, CondValues values)
        {
            Column = col;
            Values = values;
        }

        internal void Init(Table table)
        {
            Column = table.Columns.Find(col => col.Name == ColumnName);
        }

        /// <summary>
        /// Every added comparison overwrites UseOr, so the last connector called before it decides
        /// for the whole list. With a.Lt(1).Or().Gt(5) the list is OR-joined; adding .Eq(3)
        /// afterwards without Or() turns it back to AND.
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

        private bool _orNext = false;
        /// <summary>
        /// AND is the default, so this only keeps the fluent chain readable and changes no state.
        /// </summary>
        public ColumnCondition And()
        {
            return this;
        }

        /// <summary>
        /// Marks only the next comparison; Cond clears the flag once it is used.
        /// </summary>
        public ColumnCondition Or()
        {
            _orNext = true;
            return this;
        }

        /// <summary>
        /// Adding two column conditions starts a new Condition holding both, in order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Condition operator +(ColumnCondition colCond1, ColumnCondition colCond2)
        {
            return new Condition(colCond1).Add(colCond2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Condition operator +(Condition cond, ColumnCondition colCond)
        {
            return cond.Add(colCond);
        }

    }
#endif

    /// <summary>
    /// Ordered set of per-column filters over one table.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
    public class Condition
    {
        [DataMember]
        internal List<ColumnCondition> ColConditions { get; private set; }

        internal Condition(ColumnCondition colCond) 
        {
            ColConditions = new List<ColumnCondition>();
            ColConditions.Add(colCond);
        }

        /// <summary>
        /// Restores each column reference by name against this table, so every filtered column must
        /// belong to it.
        /// </summary>
        internal void Init(Table table)
        {
            foreach (var condition in ColConditions)
            {
                condition.Init(table);
            }
        }

        internal Condition Add(ColumnCondition colCond)
        {
            ColConditions.Add(colCond);
            return this;
        }
    }
#endif

    #endregion

    #region Op
    /// <summary>
    /// Value types the engine accepts for columns.
    /// </summary>
#if REPEATED_MEMBER
    internal static class DataType
    {
        public static Type Int { get { return typeof(Int32); } }
        public static Type Long { get { return typeof(Int64); } }
        public static Type Short { get { return typeof(Int16); } }
        public static Type Double { get { return typeof(Double); } }
        public static Type Float { get { return typeof(float); } }
        public static Type DateTime { get { return typeof(DateTime); } }
        public static Type String { get { return typeof(String); } }
        public static Type Byte { get { return typeof(Byte); } }
        public static Type Char { get { return typeof(Char); } }
        public static Type Decimal { get { return typeof(Decimal); } }
        public static Type Boolean { get { return typeof(Boolean); } }
        public static Type Guid { get { return typeof(Guid); } }

        /// <summary>
        /// Reflects over the public static properties above, so adding a property here also adds a
        /// supported type.
        /// </summary>
        internal static bool Supports(Type type)
        {
            return typeof(DataType).GetProperties().Select(x => x.GetValue(null, null)).Contains(type);
        }
    }
#endif

    public partial class Op
    {
        private Column[] _args;
        internal OperationCode OpCode { get; private set; }

#if REPEATED_MEMBER
        internal Op(OperationCode opCode, Column[] args)
        {
            OpCode = opCode;
            _args = args;
        }
#endif

        /// <summary>
        /// Builds the derived column directly; the Op is only a carrier for the code while the
        /// result type is worked out.
        /// </summary>
#if REPEATED_MEMBER
        internal static ColumnOp ApplyOp(OperationCode opCode, Column[] args, object[] opts = null)
        {
            Op op = new Op(opCode, args);
            return new ColumnOp(op, args, opts);
        }
#endif

        /// <summary>
        /// Builds the row-wise operation. Options are cast by position and must match what the
        /// factory methods store, for example Rnd expects opts[0] as int and SubStr expects two
        /// ints.
        /// </summary>
#if REPEATED_MEMBER
        internal static BaseOperation GetOperation(OperationCode opCode, object[] opts)
        {
            switch (opCode)
            {
                case OperationCode.Add: return new AdditionBinary();
                case OperationCode.Sub: return new SubtractBinary();
                case OperationCode.Mul: return new MultiplyBinary();
                case OperationCode.Div: return new DivBinary();
                case OperationCode.Mod: return new ModBinary();
                case OperationCode.Rnd: return new Round((int)opts[0]); 
                case OperationCode.SubStr: return new Substring((int)opts[0], (int)opts[1]);
                case OperationCode.LCase: return new ToLowerCase(); 
                case OperationCode.UCase: return new ToUpperCase();
                case OperationCode.Fmt: return new ToFormatString((string)opts[0]);
                case OperationCode.Rpl: return new Replace((string)opts[0], (string)opts[1]);
                case OperationCode.DtPart: return new DateTimePart((DateTimeParts)opts[0]);
                case OperationCode.Dt: return new DateTimeCustom((string)opts[0]);
                default: throw new Exception();
            }
        }
#endif

        /// <summary>
        /// Builds the aggregate operation for a group code; a row-wise code with no case here
        /// throws.
        /// </summary>
#if REPEATED_MEMBER
        internal static GroupOperation GetGroupOperation(OperationCode opCode, object[] opts)
        {
            switch (opCode)
            {
                case OperationCode.Sum: return new Sum();
                case OperationCode.Avg: return new Avg();
                case OperationCode.First: return new First();
                case OperationCode.Last: return new Last();
                case OperationCode.Count: return new Count();
                case OperationCode.Max: return new Max();
                case OperationCode.Min: return new Min();
                case OperationCode.VarP: return new VarP();
                case OperationCode.Var: return new Var();
                case OperationCode.StdP: return new StdP();
                case OperationCode.Std: return new Std();
                default: throw new Exception();
            }
        }
#endif

        //Add
#if REPEATED_MEMBER
        public static ColumnOp Add(Column col1, Column col2)
        {
            return ApplyOp(Op.OperationCode.Add, new Column[] { col1, col2 });
        }
#endif

        //Subtract
#if REPEATED_MEMBER
        public static ColumnOp Sub(Column col1, Column col2)
        {
            return ApplyOp(Op.OperationCode.Sub, new Column[] { col1, col2 });
        }
#endif

        //Multiply
#if REPEATED_MEMBER
        public static ColumnOp Mul(Column col1, Column col2)
        {
            return ApplyOp(Op.OperationCode.Mul, new Column[] { col1, col2 });
        }
#endif

#if REPEATED_MEMBER
        public static ColumnOp Div(Column col1, Column col2)
        {
            return ApplyOp(Op.OperationCode.Div, new Column[] { col1, col2 });
        }
#endif

#if REPEATED_MEMBER
        public static ColumnOp Mod(Column col1, Column col2)
        {
            return ApplyOp(Op.OperationCode.Mod, new Column[] { col1, col2 });
        }
#endif

        // Composition
        // Round
#if REPEATED_MEMBER
        public static ColumnOp Rnd(Column col, int precision)
        {
            return ApplyOp(OperationCode.Rnd, new Column[] { col }, opts: new object[] { precision });
        }
#endif

        // Substring
#if REPEATED_MEMBER
        public static ColumnOp SubStr(Column col, int startIndex, int length)
        {
            return ApplyOp(OperationCode.SubStr, new Column[] { col }, opts: new object[] { startIndex, length });
        }
#endif

        // String Functions
        // ToLowerCase
#if REPEATED_MEMBER
        public static ColumnOp LCase(Column col)
        {
            return ApplyOp(OperationCode.LCase, new Column[] { col });
        }
#endif

        // UpperCase
#if REPEATED_MEMBER
        public static ColumnOp UCase(Column col)
        {
            return ApplyOp(OperationCode.UCase, new Column[] { col });
        }
#endif

        // Format
#if REPEATED_MEMBER
        public static ColumnOp Fmt(Column col, string format)
        {
            return ApplyOp(OperationCode.Fmt, new Column[] { col }, opts: new object[] { format });
        }
#endif

        // Replace
#if REPEATED_MEMBER
        public static ColumnOp Rpl(Column col, string oldValue, string newValue)
        {
            return ApplyOp(Op.OperationCode.Rpl, new Column[] { col }, opts: new object[] { oldValue, newValue });
        }
#endif

        // DateTime
        // DateTimePart
#if REPEATED_MEMBER
        public static ColumnOp DtPart(Column col, DateTimeParts part)
        {
            return ApplyOp(OperationCode.DtPart, new Column[] { col }, opts: new object[] { part });
        }
#endif

#if REPEATED_MEMBER
        public static ColumnOp Dt(Column col, string format)
        {
            return ApplyOp(OperationCode.Dt, new Column[] { col }, opts: new object[] { format });
        }
#endif

        // Aggregate
#if REPEATED_MEMBER
        public static ColumnOp Sum(Column col)
        {
            return ApplyOp(OperationCode.Sum, new Column[] { col });
        }
#endif

        //Avg
#if REPEATED_MEMBER
        public static ColumnOp Avg(Column col)
        {
            return ApplyOp(OperationCode.Avg, new Column[] { col });
        }
#endif

        //First
#if REPEATED_MEMBER
        public static ColumnOp First(Column col)
        {
            return ApplyOp(OperationCode.First, new Column[] { col });
        }
#endif

        //Last
#if REPEATED_MEMBER
        public static ColumnOp Last(Column col)
        {
            return ApplyOp(OperationCode.Last, new Column[] { col });
        }
#endif

        //Count
#if REPEATED_MEMBER
        public static ColumnOp Count(Column col)
        {
            return ApplyOp(OperationCode.Count, new Column[] { col });
        }
#endif

        //Max
#if REPEATED_MEMBER
        public static ColumnOp Max(Column col)
        {
            return ApplyOp(OperationCode.Max, new Column[] { col });
        }
#endif

        //Min
#if REPEATED_MEMBER
        public static ColumnOp Min(Column col)
        {
            return ApplyOp(OperationCode.Min, new Column[] { col });
        }
#endif

        //VarianceP
#if REPEATED_MEMBER
        public static ColumnOp VarP(Column col)
        {
            return ApplyOp(OperationCode.VarP, new Column[] { col });
        }
#endif

        //Var
#if REPEATED_MEMBER
        public static ColumnOp Var(Column col)
        {
            return ApplyOp(OperationCode.Var, new Column[] { col });
        }
#endif

        //StdDevP
#if REPEATED_MEMBER
        public static ColumnOp StdP(Column col)
        {
            return ApplyOp(OperationCode.StdP, new Column[] { col });

        }
#endif

        //StdDev
#if REPEATED_MEMBER
        public static ColumnOp Std(Column col)
        {
            return ApplyOp(OperationCode.Std, new Column[] { col });
        }
#endif

#if REPEATED_MEMBER
        internal Type GetType(params Type[] paramTypes)
        {
            return typeof(Int64);
        }
#endif

        #region Group Operators

        /// <summary>
        /// The codes treated as aggregates; this must stay in line with the Summarize block of the
        /// enum and with GetGroupOperation.
        /// </summary>
#if REPEATED_MEMBER
        private static OperationCode[] _groupOperations =
        {
            OperationCode.Sum,
            OperationCode.Avg,
            OperationCode.First,
            OperationCode.Last,
            OperationCode.Count,
            OperationCode.Max,
            OperationCode.Min,
            OperationCode.VarP,
            OperationCode.Var,
            OperationCode.StdP,
            OperationCode.Std
        };
#endif
#if REPEATED_MEMBER
        internal static bool isGroupOperation(OperationCode op)
        {
            return _groupOperations.Contains(op);
        }
#endif
        #endregion

        /// <summary>
        /// The names are saved as text in restored definitions, so renaming a member breaks loading
        /// of saved ones.
        /// </summary>
        internal enum OperationCode
        {
            // Composition
            Add,
            Sub,
            Mul,
            Div,
            Mod,
            Rnd,
            SubStr,
            LCase,
            UCase,
            Fmt,
            Rpl,
            DtPart,
            Dt,

            // Summarize
            Sum,
            Avg,
            First,
            Last,
            Count,
            Max,
            Min,
            VarP,
            Var,
            StdP,
            Std,
            Custom
        }
    }
    #endregion
}
