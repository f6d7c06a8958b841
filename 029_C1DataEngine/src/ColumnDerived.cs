using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace C1.DataEngine
{
    /// <summary>
    /// Derived column that mirrors one column of another table, keeping that column's type and
    /// table as its base.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
    public class ColumnCopy : ColumnDerived
    {
        /// <summary>
        /// Serialized as a plain name so the column reference can be rebuilt by Init after a
        /// restore.
        /// </summary>
        [DataMember]
        internal string BaseColumnName
        {
            get
            {
                // After deserialization BaseColumn is null until Init runs, so the stored name is
                // returned instead.
                if (BaseColumn == null) return _baseColumnName;
                return BaseColumn.Name;
            }
            private set
            {
                _baseColumnName = value;
            }
        }
        private string _baseColumnName = String.Empty;

        internal Column BaseColumn { get; private set; }

        internal ColumnCopy(Table table, string name, Column baseColumn) : base(table, name)
        {
            BaseColumn = baseColumn;
            // The base table comes from the source column, so the copy is looked up in that table
            // when restored.
            this.BaseTable = baseColumn.Table;
            this.Type = baseColumn.Type;
        }

        [IgnoreDataMember]
        internal override Table OriginalTable
        {
            get
            {
                // A non-virtual copy belongs to its own table; a virtual one reports the table its
                // source column came from.
                if (!IsVirtual) return this.Table;
                return BaseColumn.OriginalTable;
            }
        }

        internal override void Init(Workspace ws)
        {
            base.Init(ws);
            // Order matters: base.Init must restore BaseTable before the name lookup. If no column
            // matches, BaseColumn stays null.
            BaseColumn = this.BaseTable.Columns.Find(col => col.Name == BaseColumnName);
        }
    }
#endif

    /// <summary>
    /// Derived column computed by an operation code over argument columns, with extra options such
    /// as precision or format text.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
#endif
    public partial class ColumnOp : ColumnDerived
    {
#if REPEATED_MEMBER
        [IgnoreDataMember]
        internal Op.OperationCode OpCode { get; private set; }
#endif

        /// <summary>
        /// The code is stored by enum name rather than number, so Init can parse it back; a custom
        /// op's "Class-name" parses to Custom.
        /// </summary>
#if REPEATED_MEMBER
        [DataMember]
        internal string OpName
        {
            get
            {
                if (_opName != null) return _opName;
                return OpCode.ToString("g");
            }
            private set
            {
                _opName = value;
            }
        }
#endif
        private string _opName;

        [IgnoreDataMember]
        internal Column[] Args { get; private set; }

        /// <summary>
        /// Arguments are saved as "table.column" names; Init splits each on the first dot to find
        /// the column again.
        /// </summary>
#if REPEATED_MEMBER
        [DataMember]
        internal string[] ArgNames
        {
            get
            {
                if (_argNames != null) return _argNames;
                return Args.Select(col => col.FullOriginalName).ToArray();
            }
            private set
            {
                _argNames = value;
            }
        }
#endif
#if REPEATED_MEMBER
        private string[] _argNames;
#endif

#if REPEATED_MEMBER
        [DataMember]
        internal object[] Opts { get; private set; }
#endif

        /// <summary>
        /// All argument columns attached to a table must share one table, which becomes the base
        /// table; columns with no table are skipped in this check.
        /// </summary>
#if REPEATED_MEMBER
        internal ColumnOp(Op op, Column[] paramColumns, object[] opts)
        {
            foreach (var col in paramColumns)
            {
                if (col.Table != null)
                {
                    // column attached to a table is created from the table method call
                    // on the other hand, column not attached to a table is a result from arithmatic
                    // the first column in the non attached is used to create new derived columns
                    if (this.BaseTable == null) this.BaseTable = col.Table;

                    if (this.BaseTable != col.Table)
                    {
                        // Vertically operated column should only use one table
                        throw new Exception();
                    }
                }
            }

            // The result type comes from Op.GetType, which here returns Int64 whatever the
            // argument types are.
            this.Type = op.GetType(paramColumns.Select(x => x.Type).ToArray());

            this.OpCode = op.OpCode;
            this.Args = paramColumns;
            this.Opts = opts;
        }
#endif

        /// <summary>
        /// Rebuilds OpCode and Args from their saved names; every table named in ArgNames must be
        /// present in ws.AllTables or the lookup throws.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Init(Workspace ws)
        {
            base.Init(ws);
            Op.OperationCode code;
            OpCode = Enum.TryParse(OpName, out code) ? code : Op.OperationCode.Custom;

            List<Column> args = new List<Column>();
            foreach (var argName in ArgNames)
            {
                // Only the first two dot-separated parts are read, so a name such as "T.a.b"
                // resolves to column "a".
                var tableName = argName.Split('.')[0];
                var colName = argName.Split('.')[1];
                Table table = ws.AllTables[tableName];
                Column column = table.Columns.Find(c => c.Name == colName);
                args.Add(column);
            }
            Args = args.ToArray();
        }
#endif

        /// <summary>
        /// Attaches result columns that have no table to the given table under their own simple
        /// name, so they can be referred to by name later.
        /// </summary>
#if REPEATED_MEMBER
        internal void ResolveArgNames(Table table)
        {
            foreach (var col in Args)
            {
                if (col.Table == null) col.AttachTo(table, col.Name); // this is a result column; should use simple name
            }
        }
#endif
    }
}
