using System;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;

namespace C1.DataEngine
{
    /// <summary>
    /// Represents a mathematical operation. Static methods implementing each basic operation are available.
    /// </summary>
    public partial class Op
    {
        internal OperationCode Operation 
        { 
            get { return _op; } 
            private set { _op = value; }
        }

        /// <summary>
        /// This constructor is for internal use only and subject to change at any time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Op() 
        {
            // A parameterless Op is a custom operation; its behaviour comes from a callback rather
            // than from a built-in code.
            Operation = OperationCode.Custom;
        }

        internal Op(OperationCode op, Column[] cols)
        {
            Operation = op;
            _cols = cols;
        }  

        internal static ColumnOp CreateColumnOp(OperationCode op, Column[] cols, object[] opts = null)
        {
            return new ColumnOp(new Op(op, cols), cols, opts);
        }

#if REPEATED_MEMBER
        internal static OperationBase ToScalarFunction(ColumnOp col)
        {
            // A custom code is handled as a callback only when the column's runtime type is the
            // scalar custom type; any other column falls through to the built-in factory.
            if ((col.OpCode == OperationCode.Custom) && (col is ColumnOpCustom))
            {
                var cc = (ColumnOpCustom)col;
                return new CallbackOperation(cc.OpName, cc.Type, cc.Callback);
            }
            else 
            {
                return Op.CreateScalar(col.OpCode, col.Opts);
            }
        }
#endif

#if REPEATED_MEMBER
        internal static BaseGroupOperation ToGroupFunction(ColumnOp col)
        {
            // Same rule for groups: only the group custom type supplies a callback, and anything
            // else must map to a built-in aggregator code.
            if ((col.OpCode == OperationCode.Custom) && (col is ColumnOpCustomGroup))
            {
                var cc = (ColumnOpCustomGroup)col;
                return new GroupOperation(cc.OpName, cc.Type, cc.Callback);
            }
            else
            {
                return Op.CreateGroup(col.OpCode, col.Opts);
            }
        }
#endif

        /// <summary>
        /// Options are unboxed by position and cast directly, so they must match the order and
        /// types used by the public factory methods, e.g. SubStr stores {startIndex, length}.
        /// </summary>
#if REPEATED_MEMBER
        internal static OperationBase CreateScalar(OperationCode op, object[] opts)
        {
            switch (op)
            {
                case OperationCode.Add:
                    return new AdditionBinary();
                case OperationCode.Sub:
                    return new SubtractBinary();
                case OperationCode.Mul:
                    return new MultiplyBinary();
                case OperationCode.Div:
                    return new DivBinary();
                case OperationCode.Mod:
                    return new ModBinary();
                case OperationCode.Rnd:
                    // The cast fails if the options are missing or were not stored as an int
                    // precision.
                    return new Round((int)opts[0]);
                case OperationCode.SubStr:
                    return new Substring((int)opts[0], (int)opts[1]);
                case OperationCode.LCase:
                    return new ToLowerCase();
                case OperationCode.UCase:
                    return new ToUpperCase();
                case OperationCode.Fmt:
                    return new ToFormatString((string)opts[0]);
                case OperationCode.Rpl:
                    return new Replace((string)opts[0], (string)opts[1]);
                case OperationCode.DtPart:
                    return new DateTimePart((DateTimeParts)opts[0]);
                case OperationCode.Dt:
                    return new DateTimeCustom((string)opts[0]);
                // Group codes and Custom reach this branch and throw, so callers must check
                // IsGroupOperation before choosing the scalar factory.
                default:
                    throw new Exception();
            }
        }
#endif

        internal static GroupOperation CreateGroup(OperationCode op, object[] opts)
        {
            switch (op)
            {
                case OperationCode.Sum:
                    return new Sum();
                case OperationCode.Avg:
                    return new Avg();
                case OperationCode.First:
                    return new First();
                case OperationCode.Last:
                    return new Last();
                case OperationCode.Count:
                    return new Count();
                case OperationCode.Max:
                    return new Max();
                case OperationCode.Min:
                    return new Min();
                case OperationCode.VarP:
                    return new VarP();
                case OperationCode.Var:
                    return new Var();
                case OperationCode.StdP:
                    return new StdP();
                case OperationCode.Std:
                    return new Std();
                // Scalar codes and Custom throw here, so this factory is only for codes listed in
                // _groupOps.
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that adds two columns.
        /// </summary>
        /// <param name="col1">First <see cref="Column"/> to be added.</param>
        /// <param name="col2">Second <see cref="Column"/> to be added.</param>
        public static ColumnOp Add(Column col1, Column col2)
        {
            // Arguments are stored in call order; the operation applied later receives col1 as its
            // first operand.
            return CreateColumnOp(OperationCode.Add, new Column[] { col1, col2 });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that subtracts two columns.
        /// </summary>
        /// <param name="col1">First <see cref="Column"/> (subtracted from <paramref name="col2"/>).</param>
        /// <param name="col2">Second <see cref="Column"/>.</param>
        public static ColumnOp Sub(Column col1, Column col2)
        {
            return CreateColumnOp(OperationCode.Sub, new Column[] { col1, col2 });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that multiplies two columns.
        /// </summary>
        /// <param name="col1">First <see cref="Column"/> to be multiplied by <paramref name="col2"/>.</param>
        /// <param name="col2">Second <see cref="Column"/> to be multiplied by <paramref name="col1"/>.</param>
        public static ColumnOp Mul(Column col1, Column col2)
        {
            return CreateColumnOp(OperationCode.Mul, new Column[] { col1, col2 });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that divides a column by another.
        /// </summary>
        /// <param name="col1">The <see cref="Column"/> that is the divisor.</param>
        /// <param name="col2">The <see cref="Column"/> that is the divident.</param>
        public static ColumnOp Div(Column col1, Column col2)
        {
            return CreateColumnOp(OperationCode.Div, new Column[] { col1, col2 });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that returns the modulo of one column by another.
        /// </summary>
        /// <param name="col1">The <see cref="Column"/> that is the divisor.</param>
        /// <param name="col2">The <see cref="Column"/> that is the divident.</param>
        public static ColumnOp Mod(Column col1, Column col2)
        {
            return CreateColumnOp(OperationCode.Mod, new Column[] { col1, col2 });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that rounds the values of a numeric column.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> to round.</param>
        /// <param name="precision">Number of decimal places in the return value.</param>
        public static ColumnOp Rnd(Column col, int precision)
        {
            // Precision is boxed into the options array and read back as opts[0] by CreateScalar.
            return CreateColumnOp(OperationCode.Rnd, new Column[] { col }, new object[] { precision });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that retrieves a substring of a string column.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> from which to obtain the substring.</param>
        /// <param name="startIndex">Zero-based starting index of the substring.</param>
        /// <param name="length">Length of the substring.</param>
        public static ColumnOp SubStr(Column col, int startIndex, int length)
        {
            // Start index and length travel as opts[0] and opts[1]; their order here must match
            // CreateScalar.
            return CreateColumnOp(OperationCode.SubStr, new Column[] { col }, new object[] { startIndex, length });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that converts the column values to lower case.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> to be converted.</param>
        public static ColumnOp LCase(Column col)
        {
            return CreateColumnOp(OperationCode.LCase, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that converts the column values to upper case.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> to be converted.</param>
        public static ColumnOp UCase(Column col)
        {
            return CreateColumnOp(OperationCode.UCase, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that converts any column to a string matching the given format.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> to be formatted.</param>
        /// <param name="format">The format string.</param>
        public static ColumnOp Fmt(Column col, string format)
        {
            return CreateColumnOp(OperationCode.Fmt, new Column[] { col }, new object[] { format });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that replaces a substring in a string column.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> in which the replacement happens.</param>
        /// <param name="oldValue">The string to be replaced.</param>
        /// <param name="newValue">The replacement string.</param>
        public static ColumnOp Rpl(Column col, string oldValue, string newValue)
        {
            return CreateColumnOp(OperationCode.Rpl, new Column[] { col }, new object[] { oldValue, newValue });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that retrieves part of a <see cref="DateTime"/> <see cref="Column">column</see>.
        /// </summary>
        /// <param name="col">The <see cref="DateTime"/> <see cref="Column"/> to be retrieved from.</param>
        /// <param name="part">A <see cref="DateTimeParts"/> enum value, which specifies the part to be extracted.</param>
        public static ColumnOp DtPart(Column col, DateTimeParts part)
        {
            return CreateColumnOp(OperationCode.DtPart, new Column[] { col }, new object[] { part });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that converts a <see cref="DateTime"/> column to a string according to a 
        /// MS.Net-supported <see cref="DateTime.ToString(string)">format string</see>.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> to be converted.</param>
        /// <param name="format">A format string (as optionally specified in <see cref="DateTime.ToString(string)"/>).</param>
        public static ColumnOp Dt(Column col, string format)
        {
            return CreateColumnOp(OperationCode.Dt, new Column[] { col }, new object[] { format });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that calculates the sum of a group.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> of which to calculate the sum.</param>
        public static ColumnOp Sum(Column col)
        {
            return CreateColumnOp(OperationCode.Sum, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that calculates the average of a group.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> of which the average is to be calculated.</param>
        public static ColumnOp Avg(Column col)
        {
            return CreateColumnOp(OperationCode.Avg, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that returns the first value of a group.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> of whose values the first is to be returned.</param>
        public static ColumnOp First(Column col)
        {
            return CreateColumnOp(OperationCode.First, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that returns the last value of a group.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> of whose values the last is to be returned.</param>
        public static ColumnOp Last(Column col)
        {
            return CreateColumnOp(OperationCode.Last, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that calculates the number of values in a group.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> of whose values the count is to be calculated.</param>
        public static ColumnOp Count(Column col)
        {
            return CreateColumnOp(OperationCode.Count, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that computes the largest value in a group.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> values of which the greatest is to be searched for.</param>
        public static ColumnOp Max(Column col)
        {
            return CreateColumnOp(OperationCode.Max, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that returns the smallest value in a group.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> values of which the smallest is to be retrieved.</param>
        public static ColumnOp Min(Column col)
        {
            return CreateColumnOp(OperationCode.Min, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that calculates the variance of a population.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> whose variance is to be calculated.</param>
        public static ColumnOp VarP(Column col)
        {
            return CreateColumnOp(OperationCode.VarP, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that calculates the variance of a sample.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> whose variance is to be calculated.</param>
        public static ColumnOp Var(Column col)
        {
            return CreateColumnOp(OperationCode.Var, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that calculates the standard deviation of a population.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> whose standard deviation is to be calculated.</param>
        public static ColumnOp StdP(Column col)
        {
            return CreateColumnOp(OperationCode.StdP, new Column[] { col });
        }

        /// <summary>
        /// Creates a <see cref="ColumnOp"/> that calculates the standard deviation of a sample.
        /// </summary>
        /// <param name="col">The <see cref="Column"/> whose standard deviation is to be calculated.</param>
        public static ColumnOp Std(Column col)
        {
            return CreateColumnOp(OperationCode.Std, new Column[] { col });
        }    

        /// <summary>
        /// One argument type gives its own result type; any other number of arguments falls back to
        /// long, e.g. (int) yields int while (int, int) yields long.
        /// </summary>
        internal Type ResultType(params Type[] types)
        {
            if (types.Count() != 1)
            {
                return typeof(long);
            }

            return types[0];
        }

        /// <summary>
        /// Custom group callbacks share the Custom code with scalar callbacks, so the runtime type
        /// is what tells them apart.
        /// </summary>
        internal static bool IsGroupOperation(ColumnOp op)
        {
            return IsGroupCode(op.OpCode) || ((op.OpCode == OperationCode.Custom) && (op is ColumnOpCustomGroup));
        }

        internal static bool IsGroupCode(OperationCode op)
        {
            return _groupOps.Contains(op);
        }

        /// <summary>
        /// Every aggregator case in CreateGroup must appear in this list, or its columns would be
        /// sent to the scalar factory and throw.
        /// </summary>
        static OperationCode[] _groupOps = new OperationCode[] { 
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
    }
}
