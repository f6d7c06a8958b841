/*
 * Builds computed columns and maps them to engine operations. The public static methods wrap their
 * arguments into a ColumnOp through ApplyOp, which carries the operation code and lets the Op
 * choose the result type. When a query activates, isGroupOperation splits the codes. Add, Sub and
 * Mul become row-wise operations through GetOperation. The six aggregate codes become group
 * operations through GetGroupOperation. Both builders refer to columns only by name.
 */
using System;
using Sys = System;
using System.Linq;

namespace C1.DataEngine
{
    class Op
    {
        internal enum OperationCode
        {
            Add, Sub, Mul, Sum, Avg, First, Count, Max, Min
        }

        /// <summary>
        /// The aggregate codes; every code not listed here is treated as a row-wise operation.
        /// </summary>
        private static OperationCode[] _groupOperations = { OperationCode.Sum, OperationCode.Avg, OperationCode.First, OperationCode.Count,
                                                            OperationCode.Max, OperationCode.Min };

        internal OperationCode OpCode { get; private set; }

        private ColumnDef[] _args;

        internal Op(OperationCode opCode, ColumnDef[] args)
        {
            OpCode = opCode;
            _args = args;
        }

        /// <summary>
        /// The Op exists only to hand its code and result type to the ColumnOp constructor.
        /// </summary>
        internal static ColumnOp ApplyOp(OperationCode opCode, params ColumnDef[] args)
        {
           Op op = new Op(opCode, args);
            return new ColumnOp(op, args);
        }

        /// <summary>
        /// Expects two argument columns for each code it accepts and names the output after resCol;
        /// aggregate codes throw here.
        /// </summary>
        internal static BaseOperation GetOperation(OperationCode opCode, ColumnDef resCol, params ColumnDef[] args)
        {
            switch (opCode)
            {
                case OperationCode.Add:
                    return new AdditionBinary(args[0].Name, args[1].Name, resCol.Name);
                case OperationCode.Sub:
                    return new SubtractBinary(args[0].Name, args[1].Name, resCol.Name);
                case OperationCode.Mul:
                    return new MultiplyBinary(args[0].Name, args[1].Name, resCol.Name);
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Reads only the first argument; the row-wise codes throw here.
        /// </summary>
        internal static GroupOperation GetGroupOperation(OperationCode opCode, ColumnDef resCol, params ColumnDef[] args)
        {
            switch (opCode)
            {
                case OperationCode.Sum:
                    return new Sum(args[0].Name, resCol.Name);
                case OperationCode.Avg:
                    return new Avg(args[0].Name, resCol.Name);
                case OperationCode.First:
                    return new First(args[0].Name, resCol.Name);
                case OperationCode.Count:
                    return new Count(args[0].Name, resCol.Name);
                case OperationCode.Max:
                    return new Max(args[0].Name, resCol.Name);
                case OperationCode.Min:
                    return new Min(args[0].Name, resCol.Name);
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// The ColumnOp constructor throws if the two columns belong to different non-null tables.
        /// </summary>
        public static ColumnOp Add(ColumnDef col1, ColumnDef col2)
        {
            return ApplyOp(OperationCode.Add, new ColumnDef[] { col1, col2 });
        }

        public static ColumnOp Sub(ColumnDef col1, ColumnDef col2)
        {
            return ApplyOp(OperationCode.Sub, new ColumnDef[] { col1, col2 });
        }

        public static ColumnOp Mul(ColumnDef col1, ColumnDef col2)
        {
            return ApplyOp(OperationCode.Mul, new ColumnDef[] { col1, col2 });
        }

        public static ColumnOp Sum(ColumnDef col)
        {
            return ApplyOp(OperationCode.Sum, new ColumnDef[] { col });
        }

        public static ColumnOp Avg(ColumnDef col)
        {
            return ApplyOp(OperationCode.Avg, new ColumnDef[] { col });
        }

        public static ColumnOp First(ColumnDef col)
        {
            return ApplyOp(OperationCode.First, new ColumnDef[] { col });
        }

        public static ColumnOp Count(ColumnDef col)
        {
            return ApplyOp(OperationCode.Count, new ColumnDef[] { col });
        }

        public static ColumnOp Max(ColumnDef col)
        {
            return ApplyOp(OperationCode.Max, new ColumnDef[] { col });
        }

        public static ColumnOp Min(ColumnDef col)
        {
            return ApplyOp(OperationCode.Min, new ColumnDef[] { col });
        }

        /// <summary>
        /// Long, so sums and counts of int columns come out as long; Avg, Max, Min and First keep
        /// the type of a floating-point or text argument.
        /// </summary>
        internal Sys.Type GetType(params Sys.Type[] paramTypes)
        {
            // Only Avg, Max, Min and First can keep the argument's type, and only when the first
            // argument is double, float, decimal or string. Avg over a double column gives double.
            // Sum over that same column, Avg over an int column, and any Add, Sub or Mul all give
            // long.
            if ((OpCode == OperationCode.Avg || OpCode == OperationCode.Max || OpCode == OperationCode.Min || OpCode == OperationCode.First)
                && paramTypes != null && paramTypes.Length > 0
                && (paramTypes[0] == typeof(double) || paramTypes[0] == typeof(float) || paramTypes[0] == typeof(decimal) || paramTypes[0] == typeof(string)))
                return paramTypes[0];
            return typeof(long);
        }

        internal static bool isGroupOperation(OperationCode op)
        {
            return _groupOperations.Contains(op);
        }

    }
}
