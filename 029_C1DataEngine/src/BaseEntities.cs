using System;
using System.Collections.Generic;
using System.Collections;
using System.Dynamic;
using System.Runtime.Serialization;
using System.Reflection;
namespace C1.DataEngine
{
    [DataContract]
    public abstract partial class Table
    {
        const long initialColumnSize = 10000;

        #region public fields and properties

        [IgnoreDataMember]
        public Workspace Workspace { get; internal set; }
        [DataMember]
        public string Name { get; private set; }

        #endregion

        #region internal fields and properties
        [DataMember]
        internal List<Column> Columns = new List<Column>();

        internal virtual List<Column> OutputColumns {
            get { return Columns; }
            // Assignments are ignored here; only subclasses that override this property can store
            // output columns.
            set { }
        }

        protected ExpandoObject _expando = new ExpandoObject();

        internal ColumnImpl[] _columnValues;
        #endregion


        #region constructors

        internal Table(string name) {
            Name = name;
        }

        #endregion

        #region overrides
        internal virtual void Init(object settings) {
            // Columns must exist before FillExpando, because the expando is built from
            // OutputColumns.
            ParseSettings(settings);
            FillExpando();
        }

        internal virtual void Init(Workspace ws) {
            Workspace = ws;
            // Each column restores its own state after Workspace is set.
            foreach (var col in Columns) {
                col.Init(ws);
            }
        }
        
        internal void AfterRestore(Workspace ws)
        {
            // Columns must get their Type back from TypeName before the expando is filled from
            // them.
            Init(ws);
            FillExpando();
        }

        [IgnoreDataMember]
        internal ColumnImpl[] ColumnValues { get { return _columnValues; } }

        #endregion
        #region implement methods
        [IgnoreDataMember]
        internal ExpandoObject Settings { get { return _expando; } }
        protected virtual void ParseSettings(Object settings) {
            // A dictionary is read by its entries, and columns are added in enumeration order. Any
            // other object contributes one column per public property, using the property name and
            // its value.
            if (settings is IDictionary<string, object>)
            {
                var settingsDictionary = (IDictionary<string, object>)settings;
                foreach (var kv in settingsDictionary)
                {
                    ParseProperty(kv.Key, kv.Value);
                }
                return;
            }
            foreach (PropertyInfo confItem in settings.GetType().GetProperties()) {
                ParseProperty(confItem.Name, confItem.GetValue(settings, null));
            }
        }

        protected virtual void ParseProperty(string name, object value) {
            Type type = value as Type;
            // A value that is not a Type arrives here as null. Values that fail IsSupportedType
            // are skipped without error.
            if (!Utils.IsSupportedType(type)) return;
            Columns.Add(new Column(this, name, type));
        }
        protected virtual void FillExpando() {
            var dict = _expando as IDictionary<string, object>;
            foreach (Column col in OutputColumns) {
                // Add throws on a duplicate key. Column names must be unique, and none may be
                // "Table", because that key is added below.
                dict.Add(col.Name, col);
            }
            dict.Add("Table", this);
        }

        internal virtual void Activate() {
            // Runs only once; later calls keep the existing TableImpl.
            if (TableImpl != null) return;
            TableImpl = new TableImpl(Workspace.Meta,Name);
            foreach (var col in Columns) {
                // Looks the column up by its "Table.Column" name, for example "Sales.Amount" for
                // column Amount of table Sales.
                var colImpl = Workspace.Meta.Find(col.FullOriginalName);
                TableImpl.AddColumn(colImpl);
            }
        }

        internal virtual IDataList ExecuteInternal() {
            Activate();
            return new TableView(TableImpl);
        }
        #endregion overrides
    }

    [DataContract]
    public class BaseTable : Table
    {
        public BaseTable(string name) :base(name) { }

        #region overrides
        internal override void Init(Object settings) {
            base.Init(settings);
        }
        #endregion overrides
    }

    [DataContract]
    public class Column {
        #region public fields and properties

        [DataMember]
        public string Name { get; protected set; }
        [DataMember]
        internal string TableName
        {
            // After a restore, Table is not serialized and stays null until AttachTo, so the
            // stored name is returned instead. The same fallback applies to TypeName and
            // BaseTableName.
            get { return Table == null ? _tableName : Table.Name; }
            private set { _tableName = value; }
        }
        [DataMember]
        internal string TypeName
        {
            get { return Type == null ? _typeName : Type.Name; }
            private set { _typeName = value; }
        }
        [DataMember(EmitDefaultValue = false)]
        public string Alias { get; private set; }
        [IgnoreDataMember]
        public Table Table { get; protected set; }
        [IgnoreDataMember]
        public Type Type { get; protected set; }

        [IgnoreDataMember]
        internal ColumnImpl ColumnImpl { get { return Table.Workspace.Meta.FindByFullname(FullOriginalName); } }
        #endregion

        #region internal fields and properties

        [IgnoreDataMember]
        internal bool IsVirtual { get; set; }
        private string _typeName;
        private string _tableName = string.Empty;
        #endregion

        #region helper properties

        [IgnoreDataMember]
        internal virtual Table OriginalTable { get { return Table; } }
        /// <summary>
        /// Needs OriginalTable to be set. A column made from a string has no table until AttachTo
        /// is called.
        /// </summary>
        [IgnoreDataMember]
        internal virtual string FullOriginalName { get { return String.Format("{0}.{1}", OriginalTable.Name, Name); } }
        #endregion helper properties


        #region constructors

        /// <summary>
        /// Creates a Column object of the specified table, name and type.
        /// </summary>
        internal Column(Table table, string name, Type type) {
            Table = table;
            Name = name;
            Type = type;
        }

        internal Column() { }

        internal void AttachTo(Table table, string columnName)
        {
            Table = table;
            Name = columnName;
        }
        #endregion

        /// <summary>
        /// Rebuilds Type from the serialized name by prefixing "System.", so only types in the
        /// System namespace come back; for example "Int32" becomes "System.Int32". Any other name
        /// leaves Type null.
        /// </summary>
        internal virtual void Init(Workspace ws) { Type = System.Type.GetType("System." + TypeName); }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static implicit operator Column(string name) {
            // The result has only a name, with no table, type or alias.
            return new Column { Name = name };
        }

        public Column As(string alias) {
            // Changes this instance and returns it, so the alias is seen by every holder of the
            // same Column.
            Alias = alias;
            return this;
        }

        #region private

        /// <summary>
        /// The most general method for creating ColumnCondition: with single value.
        /// </summary>
        internal ColumnCondition Cond(ConditionCode condCode, object val) {
            var condValue = new CondValue(condCode, val);
            var condValues = new CondValues(condValue, null, false);
            return new ColumnCondition(this, condValues);
        }
        #endregion

        #region operators

        /// <summary>
        /// Concatenates column with another Column.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Columns operator +(Column col1, Column col2) {
            var cols = new Columns();
            cols.Add(col1);
            cols.Add(col2);
            return cols;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static JoinColumns operator ==(Column outerCol, Column innerCol) {
            var outerCols = new Columns();
            outerCols.Add(outerCol);
            var innerCols = new Columns();
            innerCols.Add(innerCol);
            // Produces a join expression instead of a bool. To compare two Column references, use
            // Equals or ReferenceEquals rather than ==.
            return outerCols == innerCols;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static JoinColumns operator !=(Column outerCol, Column innerCol) {
            // C# requires != to be declared with ==. Joins have no not-equal form, so this
            // operator always throws.
            throw new Exception();
        }

        /// <summary>
        /// Overridden only because == is overloaded; equality stays by reference.
        /// </summary>
        public override bool Equals(object obj) {
            return base.Equals(obj);
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Columns operator |(Column col, JoinColumns joinCols) {
            var cols = new Columns();
            cols.Add(col);
            return cols | joinCols;
        }

        #endregion

        #region public api

        /// <summary>
        /// A condition in which all values are equal to the specified value.
        /// </summary>
        public ColumnCondition Eq(object val) { return Cond(ConditionCode.Eq, val); }
        /// <summary>
        /// A condition of the type "greater" than the specified value.
        /// </summary>
        public ColumnCondition Gt(object val) { return Cond(ConditionCode.Gt, val); }

        /// <summary>
        /// A condition of the "less" type with the indicated value.
        /// </summary>
        public ColumnCondition Lt(object val) { return Cond(ConditionCode.Lt, val); }

        /// <summary>
        /// A condition of the "greater or equal" type with the indicated value.
        /// </summary>
        public ColumnCondition Gte(object val) { return Cond(ConditionCode.Gte, val); }

        /// <summary>
        /// A condition of the "less or equal" type with the indicated value.
        /// </summary>
        public ColumnCondition Lte(object val) { return Cond(ConditionCode.Lte, val); }

        /// <summary>
        /// The condition, "not equal" to the specified values.
        /// </summary>
        public ColumnCondition Ne(object val) { return Cond(ConditionCode.Ne, val); }

        /// <summary>
        /// "Contains" condition to the specified lines.
        /// </summary>
        public ColumnCondition Cnt(object val) { return Cond(ConditionCode.Cnt, val); }

        /// <summary>
        /// The condition "Does not contains" to the specified values.
        /// </summary>
        public ColumnCondition Nc(object val) { return Cond(ConditionCode.Nc, val); }

        /// <summary>
        /// Condition "Begins with" to the specified values.
        /// </summary>
        public ColumnCondition Bw(object val) { return Cond(ConditionCode.Bw, val); }
        /// <summary>
        /// The condition "Ends with" the specified values.
        /// </summary>
        public ColumnCondition Ew(object val) { return Cond(ConditionCode.Ew, val); }
        #endregion api
    }

    [DataContract]
    public class ColumnDerived : Column {
        [IgnoreDataMember]
        internal Table BaseTable;
        [DataMember]
        internal string BaseTableName
        {
            get { return BaseTable == null ? _baseTableName : BaseTable.Name; }
            private set { _baseTableName = value; }
        }
        private string _baseTableName = string.Empty;
        internal ColumnDerived(Table table, string name)
            : base(table, name, null) {
        }

        internal ColumnDerived() {}

        internal override void Init(Workspace ws)
        {
            base.Init(ws);
            // The base table named by BaseTableName must already be in ws.AllTables when Init
            // runs.
            BaseTable = ws.AllTables[BaseTableName];
        }
    }
}
