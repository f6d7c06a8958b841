using System;
using System.Dynamic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents Column operator.
	/// </summary>
	/// <remarks>
	/// This class should not be instantiated directly. The <see cref="Op"/> class 
	/// provides static methods for creating operator instances.
	/// </remarks>
	public partial class Op
	{
		/// <summary>
		/// Creates a new instance of <see cref="Op"/>.
		/// </summary>
#if REPEATED_MEMBER
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Op()
		{
			// A parameterless instance is marked Custom so that no built-in operation is chosen
			// for it; the static factories below use the internal constructor instead.
			OpCode = OperationCode.Custom;
		}
#endif

#if REPEATED_MEMBER
		internal Op(OperationCode opCode, Column[] args)
		{
			OpCode = opCode;
			_args = args;
		}
#endif

		/// <summary>
		/// Every factory method funnels through here, so the operation code, the argument columns
		/// and the options always travel together into the ColumnOp that the query later resolves
		/// at activation time.
		/// </summary>
		internal static ColumnOp ApplyOp(OperationCode opCode, Column[]args, object[] opts = null)
		{
			Op op = new Op(opCode, args);
			return new ColumnOp(op, args, opts);
		}

		/// <summary>
		/// A Custom code only yields a user callback when the column is a ColumnOpCustom; any other
		/// Custom column falls through to the switch below, which has no Custom case and throws.
		/// </summary>
		internal static BaseOperation GetOperation(ColumnOp colOp)
		{
			if (colOp.OpCode == OperationCode.Custom && colOp is ColumnOpCustom)
			{
				var colOpCustom = (ColumnOpCustom)colOp;
				return new CustomOperation(colOpCustom.OpName, colOpCustom.Type, colOpCustom.Callback);
			}
			else
				return GetOperation(colOp.OpCode, colOp.Opts);
		}

		/// <summary>
		/// Same rule as the scalar form: Custom reaches the user callback only through
		/// ColumnOpCustomGroup, otherwise the code goes to the aggregate switch.
		/// </summary>
		internal static BaseGroupOperation GetGroupOperation(ColumnOp colOp)
		{
			if (colOp.OpCode == OperationCode.Custom && colOp is ColumnOpCustomGroup)
			{
				var colOpCustom = (ColumnOpCustomGroup)colOp;
				return new CustomGroupOperation(colOpCustom.OpName, colOpCustom.Type, colOpCustom.Callback);
			}
			else
				return GetGroupOperation(colOp.OpCode, colOp.Opts);
		}

		/// <summary>
		/// Options are read by position and cast without checks, so their count, order and types
		/// must match what the factory method stored, for example Rnd stores one int and SubStr
		/// stores start index then length.
		/// </summary>
		internal static BaseOperation GetOperation(OperationCode opCode, object[] opts)
		{
			switch (opCode)
			{
				// binary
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

				// unary
				case OperationCode.Rnd:
					// The unboxing cast needs an exact boxed int in opts[0]; a long or a double
					// stored there fails at this point.
					return new Round((int)opts[0]);
				case OperationCode.SubStr:
					return new Substring((int)opts[0], (int)opts[1]);
				case OperationCode.LCase:
					return new ToLowerCase();
				case OperationCode.UCase:
					return new ToUpperCase();
				case OperationCode.Fmt:
					return new ToFormatString((string)opts[0] as string);
				case OperationCode.Rpl:
					return new Replace((string)opts[0] as string, (string)opts[1] as string);
				case OperationCode.DtPart:
					return new DateTimePart((DateTimeParts)opts[0]);
				case OperationCode.Dt:
					return new DateTimeCustom((string)opts[0] as string);

				// Aggregate codes such as Sum are not handled here, so a group operation sent to
				// this method throws; callers use isGroupOperation to pick the right method.
				default:
					throw new Exception();
			}
		}

		/// <summary>
		/// This switch and the _groupOperations list must hold the same codes; a code listed there
		/// but missing here throws when the query is activated.
		/// </summary>
		internal static GroupOperation GetGroupOperation(OperationCode opCode, object[] opts)
		{
			switch (opCode)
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
				// Scalar codes such as Add are not handled here and end in this throw.
				default:
					throw new Exception();
			}
		}

		/// <summary>
		/// Takes the sum of two columns.
		/// </summary>
		/// <param name="col1">First column.</param>
		/// <param name="col2">Second column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Add(Column col1, Column col2)
		{
			return ApplyOp(OperationCode.Add, new Column[]{col1, col2});
		}
#endif
		/// <summary>
		/// Takes the difference of two columns.
		/// </summary>
		/// <param name="col1">First column.</param>
		/// <param name="col2">Second column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Sub(Column col1, Column col2)
		{
			return ApplyOp(OperationCode.Sub, new Column[]{col1, col2});
		}
#endif
		/// <summary>
		/// Takes the multiplication of two columns.
		/// </summary>
		/// <param name="col1">First column.</param>
		/// <param name="col2">Second column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Mul(Column col1, Column col2)
		{
			return ApplyOp(OperationCode.Mul, new Column[]{col1, col2});
		}
#endif
		/// <summary>
		/// Takes the division of two columns.
		/// </summary>
		/// <param name="col1">First column.</param>
		/// <param name="col2">Second column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Div(Column col1, Column col2)
		{
			return ApplyOp(OperationCode.Div, new Column[]{col1, col2});
		}
#endif
		/// <summary>
		/// Takes the modulus of two columns.
		/// </summary>
		/// <param name="col1">First column.</param>
		/// <param name="col2">Second column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Mod(Column col1, Column col2)
		{
			return ApplyOp(OperationCode.Mod, new Column[]{col1, col2});
		}
#endif
		/// <summary>
		/// Takes the rounded version of a value.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <param name="precision">The precision value.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Rnd(Column col, int precision)
		{
			// The precision is boxed as int, matching the (int) unboxing done when the operation
			// is built.
			return ApplyOp(OperationCode.Rnd, new Column[]{col}, new object[]{precision});
		}
#endif
		/// <summary>
		/// Takes the substring of a column content.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <param name="startIndex">The zero-based starting character position of a substring in this instance.</param>
		/// <param name="length">The number of characters in the substring.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp SubStr(Column col, int startIndex, int length)
		{
			// Start index and length go into the options in this order, and GetOperation reads
			// them back as opts[0] and opts[1].
			return ApplyOp(OperationCode.SubStr, new Column[]{col}, new object[]{startIndex, length});
		}
#endif
		/// <summary>
		/// Returns a copy of this column converted to lower case.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp LCase(Column col)
		{
			return ApplyOp(OperationCode.LCase, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns a copy of this column converted to upper case.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp UCase(Column col)
		{
			return ApplyOp(OperationCode.UCase, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns a copy of this column, in which the format item has been replaced by a formatted string. 
		/// </summary>
		/// <param name="col">Column.</param>
		/// <param name="format">A format string.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Fmt(Column col, string format)
		{
			return ApplyOp(OperationCode.Fmt, new Column[]{col}, new object[]{format});
		}
#endif
		/// <summary> 
		/// Returns a copy of this column in which all occurrences of a specified old value have been replaced with a new value.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <param name="oldValue">The string to be replaced.</param>
		/// <param name="newValue">The string to replace all occurrences of oldValue.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Rpl(Column col, string oldValue, string newValue)
		{
			return ApplyOp(OperationCode.Rpl, new Column[]{col}, new object[]{oldValue, newValue});
		}
#endif
		/// <summary>
		/// Returns a copy of this column in which DateTimeParts part have been extracted.
		/// </summary>
		/// <param name="col">Column with DateTime values.</param>
		/// <param name="part">Denotes which part of a DateTime will be extracted.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp DtPart(Column col, DateTimeParts part)
		{
			return ApplyOp(OperationCode.DtPart, new Column[]{col}, new object[]{part});
		}
#endif
		/// <summary>
		/// Returns a copy of this column in which the DateTime values have been converted to string format.
		/// </summary>
		/// <param name="col">Column with DateTime values.</param>
		/// <param name="format">A custom format string.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Dt(Column col, string format)
		{
			return ApplyOp(OperationCode.Dt, new Column[]{col}, new object[]{format});
		}
#endif
		/// <summary>
		/// Returns sum of the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Sum(Column col)
		{
			// This code is in _groupOperations, so a query holding this column is treated as
			// aggregating, and its plain copied columns become grouping keys.
			return ApplyOp(OperationCode.Sum, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the average of the column.
		/// </summary>
		/// <param name="col">Columns.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Avg(Column col)
		{
			return ApplyOp(OperationCode.Avg, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the first value of the column.
		/// </summary>
		/// <param name="col">Columns.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp First(Column col)
		{
			return ApplyOp(OperationCode.First, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the last value of the column.
		/// </summary>
		/// <param name="col">Columns.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Last(Column col)
		{
			return ApplyOp(OperationCode.Last, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the count of items in the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
		/// <remarks>
		/// For each group in a query, the Count operation will return the number of rows in that group.
		/// It does not count the number of non-null cells in a column.
		/// </remarks>
#if REPEATED_MEMBER
		public static ColumnOp Count(Column col)
		{
			// Counts every row in the group whatever the cell value, so a group of five rows with
			// two nulls still gives five.
			return ApplyOp(OperationCode.Count, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the largest value in the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Max(Column col)
		{
			return ApplyOp(OperationCode.Max, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the smallest value in the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Min(Column col)
		{
			return ApplyOp(OperationCode.Min, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the population variance in the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp VarP(Column col)
		{
			return ApplyOp(OperationCode.VarP, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the sample variance in the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Var(Column col)
		{
			return ApplyOp(OperationCode.Var, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the population standard deviation of the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp StdP(Column col)
		{
			return ApplyOp(OperationCode.StdP, new Column[]{col});
		}
#endif
		/// <summary>
		/// Returns the sample standard deviation in the column.
		/// </summary>
		/// <param name="col">Column.</param>
		/// <returns>A new <see cref="ColumnOp"/> object representing the operation.</returns>
#if REPEATED_MEMBER
		public static ColumnOp Std(Column col)
		{
			return ApplyOp(OperationCode.Std, new Column[]{col});
		}
#endif

		/// <summary>
		/// One argument type passes through unchanged; zero or two or more argument types always
		/// give Int64, so a binary operation on double columns reports Int64 here.
		/// </summary>
		internal Type GetType(params Type[] paramTypes)
		{
			return paramTypes.Count() == 1? paramTypes[0]: typeof(Int64);
		}

		/// <summary>
		/// A column counts as aggregating either by its built-in code or, for Custom, by being a
		/// ColumnOpCustomGroup; a plain ColumnOpCustom never counts.
		/// </summary>
		internal static bool isGroupOperation(ColumnOp colOp)
		{
			return isGroupOperation(colOp.OpCode) || (colOp.OpCode == OperationCode.Custom && colOp is ColumnOpCustomGroup);
		}

		internal static bool isGroupOperation(OperationCode op)
		{
			return _groupOperations.Contains(op);
		}

		/// <summary>
		/// This list decides which columns are aggregates, both when a query is parsed and when it
		/// is activated, so it has to stay in step with the GetGroupOperation switch.
		/// </summary>
		private static OperationCode[] _groupOperations = new OperationCode[] {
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
