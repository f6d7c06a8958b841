using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Column of a table in the workspace.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
#endif
    public partial class Column
    {
        private string _name;
        private string _tableName;
        private string _typeName;
        private string _alias;
        private Table _table;
        private Type _type;
        private bool _isDerived;

        [DataMember]
        public string Name
        {
            get { return _name; }
            protected set { _name = value; }
        }

        /// <summary>
        /// When the column is bound to a table, the live table name is serialized; otherwise the
        /// name stored from deserialization is used.
        /// </summary>
        [DataMember]
        internal string TableName
        {
            get
            {
                if (Table == null)
                    return _tableName;
                return Table.Name;
            }
            private set { _tableName = value; }
        }

        /// <summary>
        /// The short type name is serialized. ResolveType rebuilds the Type by prefixing "System.",
        /// so only types in the System namespace survive a round trip.
        /// </summary>
        [DataMember]
        internal string TypeName
        {
            get
            {
                if (Type == null)
                    return _typeName;
                return Type.Name;
            }
            private set { _typeName = value; }
        }

        [DataMember(EmitDefaultValue = false)]
        public string Alias
        {
            get { return _alias; }
            private set { _alias = value; }
        }

        [IgnoreDataMember]
        public Table Table
        {
            get { return _table; }
            protected set { _table = value; }
        }

        [IgnoreDataMember]
        public Type Type
        {
            get { return _type; }
            protected set { _type = value; }
        }

        [IgnoreDataMember]
        internal bool IsDerived
        {
            get { return _isDerived; }
            set { _isDerived = value; }
        }

        [IgnoreDataMember]
        internal virtual Table SourceTable
        {
            get { return Table; }
        }

        [IgnoreDataMember]
        internal virtual string FullName
        {
            get { return string.Format("{0}.{1}", SourceTable.Name, Name); }
        }

        internal Column(Table table, string name, Type type)
        {
            _tableName = string.Empty;
            Table = table;
            Name = name;
            Type = type;
        }

        internal Column()
        {
            _tableName = string.Empty;
        }

        internal void Attach(Table table, string name)
        {
            Table = table;
            Name = name;
        }

        [IgnoreDataMember]
        internal ColumnImpl MetaColumn
        {
            get { return Table.Workspace.Meta.FindByFullname(FullName); }
        }

        internal virtual void ResolveType(Workspace workspace)
        {
            // Type.GetType returns null for names that are not found, which leaves Type unset.
            Type = System.Type.GetType("System." + TypeName);
        }

        /// <summary>
        /// Allows a plain string where a Column is expected. The result has no table or type until
        /// it is attached or resolved.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static implicit operator Column(string name)
        {
            return new Column() { Name = name };
        }

        /// <summary>
        /// Sets the alias on this instance and returns the same object, so calls can be chained.
        /// </summary>
        public Column As(string alias)
        {
            Alias = alias;
            return this;
        }

        internal ColumnCondition MakeCondition(ConditionCode code, object val)
        {
            CondValues values = new CondValues(new CondValue(code, val), null, false);
            return new ColumnCondition(this, values);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator +(Column col1, Column col2)
        {
            Columns cols = new Columns();
            cols.Add(col1);
            cols.Add(col2);
            return cols;
        }

        /// <summary>
        /// Overloaded to build a join between two columns rather than to test equality. Use Equals
        /// to compare references.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static JoinColumns operator ==(Column outerCol, Column innerCol)
        {
            Columns outerCols = new Columns();
            outerCols.Add(outerCol);
            Columns innerCols = new Columns();
            innerCols.Add(innerCol);
            // This delegates to the Columns == operator, which builds the join columns.
            return outerCols == innerCols;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static JoinColumns operator !=(Column outerCol, Column innerCol)
        {
            throw new Exception();
        }

        /// <summary>
        /// Equals and GetHashCode keep reference semantics, since == is redefined to build a join.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Wraps the column in a Columns set and applies the set's | operator with the join
        /// columns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator |(Column col, JoinColumns joinCols)
        {
            Columns cols = new Columns();
            cols.Add(col);
            return cols | joinCols;
        }

        public ColumnCondition Eq(object val)
        {
            return MakeCondition(ConditionCode.Eq, val);
        }

        public ColumnCondition Gt(object val)
        {
            return MakeCondition(ConditionCode.Gt, val);
        }

        public ColumnCondition Lt(object val)
        {
            return MakeCondition(ConditionCode.Lt, val);
        }

        public ColumnCondition Gte(object val)
        {
            return MakeCondition(ConditionCode.Gte, val);
        }

        public ColumnCondition Lte(object val)
        {
            return MakeCondition(ConditionCode.Lte, val);
        }

        public ColumnCondition Ne(object val)
        {
            return MakeCondition(ConditionCode.Ne, val);
        }

        public ColumnCondition Cnt(object val)
        {
            return MakeCondition(ConditionCode.Cnt, val);
        }

        public ColumnCondition Nc(object val)
        {
            return MakeCondition(ConditionCode.Nc, val);
        }

        public ColumnCondition Bw(object val)
        {
            return MakeCondition(ConditionCode.Bw, val);
        }

        public ColumnCondition Ew(object val)
        {
            return MakeCondition(ConditionCode.Ew, val);
        }

        /// <summary>
        /// The date-to-period conditions take an optional value. Null is passed through unchanged.
        /// </summary>
        public ColumnCondition Ytd(object val = null)
        {
            return MakeCondition(ConditionCode.Ytd, val);
        }

        public ColumnCondition Mtd(object val = null)
        {
            return MakeCondition(ConditionCode.Mtd, val);
        }

        public ColumnCondition Qtd(object val = null)
        {
            return MakeCondition(ConditionCode.Qtd, val);
        }

        public ColumnCondition Wtd(object val = null)
        {
            return MakeCondition(ConditionCode.Wtd, val);
        }
    }

    /// <summary>
    /// Column that is derived from another table.
    /// </summary>
    [DataContract]
    public partial class ColumnDerived : Column
    {
        private string _baseTableName;
        internal Table _baseTable;

        [DataMember]
        internal string BaseTableName
        {
            get
            {
                if (_baseTable == null)
                    return _baseTableName;
                return _baseTable.Name;
            }
            private set { _baseTableName = value; }
        }

        internal ColumnDerived(Table table, string name)
            : base(table, name, null)
        {
            _baseTableName = string.Empty;
        }

        internal ColumnDerived()
        {
            _baseTableName = string.Empty;
        }

        /// <summary>
        /// The base table is looked up by its serialized name, so that table must already be in the
        /// workspace when this runs.
        /// </summary>
        internal override void ResolveType(Workspace workspace)
        {
            base.ResolveType(workspace);
            _baseTable = workspace.Tables[BaseTableName];
        }
    }

    /// <summary>
    /// Column that copies a column of the base table.
    /// </summary>
    [DataContract]
    public partial class ColumnCopy : ColumnDerived
    {
        private string _baseColumnName;
        private Column _baseColumn;

        [DataMember]
        internal string BaseColumnName
        {
            get
            {
                // The cast to object avoids Column's overloaded ==, which builds a join instead of
                // checking for null.
                if ((object)BaseColumn == null)
                    return _baseColumnName;
                return BaseColumn.Name;
            }
            private set { _baseColumnName = value; }
        }

        internal Column BaseColumn
        {
            get { return _baseColumn; }
            private set { _baseColumn = value; }
        }

        /// <summary>
        /// For a derived copy, this follows the base column's chain back to the table that holds
        /// the data.
        /// </summary>
        [IgnoreDataMember]
        internal override Table SourceTable
        {
            get
            {
                if (!IsDerived)
                    return Table;
                return BaseColumn.SourceTable;
            }
        }

        internal ColumnCopy(Table table, string name, Column baseColumn)
            : base(table, name)
        {
            _baseColumnName = string.Empty;
            BaseColumn = baseColumn;
            _baseTable = baseColumn.Table;
            Type = baseColumn.Type;
        }

        /// <summary>
        /// Runs after base resolution, which sets _baseTable; the base column is then found by name
        /// in that table.
        /// </summary>
        internal override void ResolveType(Workspace workspace)
        {
            base.ResolveType(workspace);
            BaseColumn = _baseTable.Columns.Find(col => col.Name == BaseColumnName);
        }
    }

    /// <summary>
    /// Column computed by an operation over other columns.
    /// </summary>
    [DataContract]
    public partial class ColumnOp : ColumnDerived
    {
        private Op.OperationCode _opCode;
        private Column[] _argColumns;
        private string[] _argNames;
        private object[] _opts;
        private string _storedOpName;

        [IgnoreDataMember]
        internal Op.OperationCode OpCode
        {
            get { return _opCode; }
            private set { _opCode = value; }
        }

        /// <summary>
        /// The operation code is stored by name and parsed back in ResolveType, so renaming an enum
        /// member breaks saved metadata.
        /// </summary>
        [DataMember]
        internal virtual string OpName
        {
            get
            {
                if (_storedOpName != null)
                    return _storedOpName;
                return OpCode.ToString("g");
            }
            private set { _storedOpName = value; }
        }

        [IgnoreDataMember]
        internal Column[] ArgColumns
        {
            get { return _argColumns; }
            private set { _argColumns = value; }
        }

        /// <summary>
        /// Names are stored as "table.column" full names unless names were already set by
        /// deserialization.
        /// </summary>
        [DataMember]
        internal string[] ArgNames
        {
            get
            {
                if (_argNames != null)
                    return _argNames;
                return ArgColumns.Select(col => col.FullName).ToArray();
            }
            private set { _argNames = value; }
        }

        [DataMember]
        internal object[] Opts
        {
            get { return _opts; }
            private set { _opts = value; }
        }

        /// <summary>
        /// A null Op skips type inference, so the result type and the Custom code are set here
        /// instead.
        /// </summary>
        internal ColumnOp(Column[] paramColumns, object[] opts, Type resType)
            : this(null, paramColumns, opts)
        {
            OpCode = Op.OperationCode.Custom;
            Type = resType;
        }

        /// <summary>
        /// Every argument column that is bound to a table must use the same table; a second,
        /// different table throws. Unbound columns are allowed and can be bound later with
        /// BindTable.
        /// </summary>
        public ColumnOp(Op op, Column[] paramColumns, object[] opts)
        {
            foreach (Column column in paramColumns)
            {
                if (column.Table != null)
                {
                    if (_baseTable == null)
                        _baseTable = column.Table;
                    if ((object)_baseTable != (object)column.Table)
                        throw new Exception();
                }
            }
            if (op != null)
            {
                Type = op.ResultType(paramColumns.Select(col => col.Type).ToArray());
                OpCode = op.Operation;
            }
            ArgColumns = paramColumns;
            Opts = opts;
        }

        internal override void ResolveType(Workspace workspace)
        {
            base.ResolveType(workspace);
            Op.OperationCode code;
            OpCode = Enum.TryParse(OpName, out code) ? code : Op.OperationCode.Custom;
            List<Column> columns = new List<Column>();
            foreach (string argName in ArgNames)
            {
                // Split takes the first two parts, so a table or column name containing '.'
                // resolves wrongly.
                string tableName = argName.Split('.')[0];
                string columnName = argName.Split('.')[1];
                Column column = workspace.Tables[tableName].Columns.Find(col => col.Name == columnName);
                columns.Add(column);
            }
            ArgColumns = columns.ToArray();
        }

        /// <summary>
        /// Attaches only the columns that are still unbound, such as ones made from plain strings.
        /// Columns already bound keep their table.
        /// </summary>
        internal void BindTable(Table table)
        {
            foreach (Column column in ArgColumns)
            {
                if (column.Table == null)
                    column.Attach(table, column.Name);
            }
        }
    }

    /// <summary>
    /// Base of columns computed by a user-defined operation.
    /// </summary>
    public class ColumnOpCustomBase : ColumnOp
    {
        private Type _resultType;
        private Type _opClass;
        private string _opName;

        protected ColumnOpCustomBase(Type opClass, string opName, Column[] paramColumns, Type resType, object[] opts)
            : base(paramColumns, opts, resType)
        {
            _resultType = resType;
            _opClass = opClass;
            _opName = opName;
        }

        /// <summary>
        /// Custom operations are named "class-operation". The custom OpName is not an OperationCode
        /// name, so ColumnOp.ResolveType resolves it to the Custom code.
        /// </summary>
        internal override string OpName
        {
            get { return _opClass.Name + "-" + _opName; }
        }
    }

    /// <summary>
    /// Column computed by a user-defined scalar operation.
    /// </summary>
    public class ColumnOpCustom : ColumnOpCustomBase
    {
        private OpCallback _callback;

        public ColumnOpCustom(Type opClass, string opName, Column[] paramColumns, Type resType, OpCallback callback, object[] opts = null)
            : base(opClass, opName, paramColumns, resType, opts)
        {
            _callback = callback;
        }

        internal OpCallback Callback
        {
            get { return _callback; }
        }
    }

    /// <summary>
    /// Column computed by a user-defined group operation.
    /// </summary>
    public class ColumnOpCustomGroup : ColumnOpCustomBase
    {
        private GroupOpCallback _callback;

        public ColumnOpCustomGroup(Type opClass, string opName, Column[] paramColumns, Type resType, GroupOpCallback callback, object[] opts = null)
            : base(opClass, opName, paramColumns, resType, opts)
        {
            _callback = callback;
        }

        internal GroupOpCallback Callback
        {
            get { return _callback; }
        }
    }
}
