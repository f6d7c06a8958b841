/*
 * A column computed from argument columns and options; all arguments that have a table must come
 * from one base table. For serialization the operation is stored as its enum name and the
 * arguments as "Table.Column" names. Init turns both back into an operation code and Column
 * objects found in the workspace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public partial class ColumnOp : ColumnDerived
    {
		private string _storedOpName;

		[DataMember]
		internal virtual string OpName
        {
			// The "g" format gives the enum name, which Init turns back into the code; a name
			// that is no enum member, such as a custom op's "Class-name", gives Custom.
			get { return _storedOpName ?? OpCode.ToString("g"); }
			private set { _storedOpName = value; }
		}

		[DataMember]
		internal string[] ArgNames
        {
			// The dynamically generated arg names will be returned otherwise (for ser/deserialization)
			get { return _argNames ?? Args.Select(col => col.FullOriginalName).ToArray(); }
            private set { _argNames = value; }
		}

		internal ColumnOp(Column[] paramColumns, object[] opts, Type type)
            :
            this((Op)null, paramColumns, opts)
        {
            OpCode = Op.OperationCode.Custom;
            Type = type;
        }

        /// <summary>
        /// Arguments without a table are allowed and skipped here, and ResolveArgNames attaches
        /// them later. Two arguments from different tables throw.
        /// </summary>
        public ColumnOp(Op op, Column[] paramColumns, object[] opts)
        {
            foreach (var col in paramColumns)
            {
                if (col.Table != null)
                {
                    if (BaseTable == null)
                        BaseTable = col.Table;
                    if (BaseTable != col.Table)
                        throw new Exception();
                }
            }

            // With a null op, as passed by the custom constructor, Type and OpCode are left for
            // the caller to set.
            if (op != null)
            {
                Type = op.GetType(paramColumns.Select(x => x.Type).ToArray());
                OpCode = op.OpCode;
            }
            
            Args = paramColumns;
            Opts = opts;
		}

        internal override void Init(Workspace ws)
		{
			base.Init(ws);
			Op.OperationCode code;
			OpCode = Enum.TryParse(OpName, out code) ? code : Op.OperationCode.Custom;
			var cols = new List<Column>();
			foreach (var fullName in ArgNames)
			{
				// Each name is split at the dots: "Sales.Amount" gives table "Sales" and column
				// "Amount", and only the first two parts are used.
				var tableName = fullName.Split('.')[0];
				var colName = fullName.Split('.')[1];
				var table = ws.AllTables[tableName];
				// List.Find gives null when no column has that name, and that null is added to
				// Args.
				var col = table.Columns.Find(c => c.Name == colName);
				cols.Add(col);
			}
			Args = cols.ToArray();
		}

        /// <summary>
        /// Attaches argument columns that have no table yet, such as ones created from a bare name,
        /// to the given table. Arguments already attached keep their table.
        /// </summary>
        internal void ResolveArgNames(Table table)
        {
            foreach (Column col in Args)
            {
                if (col.Table == null)
                    col.AttachTo(table, col.Name);
            }
        }
    }
}
