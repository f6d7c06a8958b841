using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents a column that is the result of an operation, for example multiplying eight columns by a number.
	/// When you obtain the objects of the current row, they all include columns of type ColumnOp for those
	/// cases where the column does not exist in the underlying table, but in already computed cases the
	/// column obtained will have actual data (the semi-evaluated version of the what columns like this keep).
	///
	/// The data is stored similarly to every other column, where the ArgNames datamember instructs
	/// where to find the data from, and the op code which operation to perform.
	///
	/// This column can not be inserted into a table.
	/// </summary>
#if REPEATED_MEMBER
	[DataContract]
#endif
	public partial class ColumnOp : ColumnDerived
	{
#if REPEATED_MEMBER
		[DataMember]
		internal virtual string OpName
		{
			// The "g" format gives the enum member name, which Init turns back into the code with
			// Enum.Parse.
			get { return OpCode.ToString("g"); }
		}
#endif

#if REPEATED_MEMBER
		[DataMember]
		internal string[] ArgNames
		{
			get
			{
				if (_argNames != null)
				{
					return _argNames;
				}
				// Names are "table.column" strings, which Init splits on '.', so a table or column
				// name that contains '.' would not split correctly.
				return Args.Select(col => col.FullOriginalName).ToArray();
			}
			private set { _argNames = value; }
		}
#endif

#if REPEATED_MEMBER
		internal ColumnOp(Column[] paramColumns, object[] opts, Type type)
			: this(null, paramColumns, opts)
		{
			OpCode = Op.OperationCode.Custom;
			Type = type;
		}
#endif

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnOp"/> class.
		/// </summary>
		/// <param name="op">The operation.</param>
		/// <param name="paramColumns">The parameter columns.</param>
		/// <param name="opts">The options.</param>
		/// <exception cref="System.Exception">All columns must have the same table</exception>
#if REPEATED_MEMBER
		public ColumnOp(Op op, Column[] paramColumns, object[] opts)
		{
			// Every argument attached to a table must use the same table; unattached arguments are
			// skipped and take the first table found.
			foreach (Column col in paramColumns)
			{
				if (col.Table != null)
				{
					if (BaseTable == null)
					{
						BaseTable = col.Table;
					}
					if (BaseTable != col.Table)
					{
						throw new Exception();
					}
				}
			}

			// When op is null, as in custom operations, the type and OpCode are set by the calling
			// constructor.
			if (op != null)
			{
				Type = op.GetType(paramColumns.Select(x => x.Type).ToArray());
				OpCode = op.OpCode;
			}

			Args = paramColumns;
			Opts = opts;
		}
#endif

		internal override void Init(Workspace ws)
		{
			base.Init(ws);
			Op.OperationCode code;
			OpCode = Enum.TryParse(OpName, out code) ? code : Op.OperationCode.Custom;
			var duplicatedCols = new List<Column>();
			foreach (string arg in ArgNames)
			{
				string table = arg.Split('.')[0];
				string colName = arg.Split('.')[1];
				// Arguments are looked up again in the workspace by table and column name, and
				// Find yields null when nothing matches.
				Column col = ws.AllTables[table].Columns.Find(c => c.Name == colName);
				duplicatedCols.Add(col);
			}
			Args = duplicatedCols.ToArray();
		}

		internal void ResolveArgNames(Table table)
		{
			// Unattached arguments, such as those made from plain strings, are bound to the given
			// table under their own name.
			foreach (Column col in Args)
			{
				if (col.Table == null)
				{
					col.AttachTo(table, col.Name);
				}
			}
		}
	}
}
