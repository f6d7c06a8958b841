using System;
using System.Collections.Generic;
using System.Collections;
using System.Dynamic;
using System.Runtime.Serialization;
using System.Reflection;
namespace C1.DataEngine
{
#if REPEATED_MEMBER
    [DataContract]
#endif
    public abstract partial class Table
    {
#if REPEATED_MEMBER
        const long initialColumnSize = 10000;
#endif

        #region public fields and properties

        [IgnoreDataMember]
        public Workspace Workspace { get; internal set; }
#if REPEATED_MEMBER
        [DataMember]
        public string Name { get; private set; }
#endif

        #endregion

        #region internal fields and properties
        [DataMember]
        internal List<Column> Columns = new List<Column>();

#if REPEATED_MEMBER
        internal virtual List<Column> OutputColumns {
            get { return Columns; }
            // Assignments are ignored here; only subclasses that override this property can store
            // output columns.
            set { }
        }
#endif

#if REPEATED_MEMBER
        protected ExpandoObject _expando = new ExpandoObject();
#endif

        internal ColumnImpl[] _columnValues;
        #endregion


        #region constructors

#if REPEATED_MEMBER
        internal Table(string name) {
            Name = name;
        }
#endif

        #endregion

        #region overrides
#if REPEATED_MEMBER
        internal virtual void Init(object settings) {
            // Columns must exist before FillExpando, because the expando is built from
            // OutputColumns.
            ParseSettings(settings);
            FillExpando();
        }
#endif

#if REPEATED_MEMBER
        internal virtual void Init(Workspace ws) {
            Workspace = ws;
            // Each column restores its own state after Workspace is set.
            foreach (var col in Columns) {
                col.Init(ws);
            }
        }
#endif
        
#if REPEATED_MEMBER
        internal void AfterRestore(Workspace ws)
        {
            // Columns must get their Type back from TypeName before the expando is filled from
            // them.
            Init(ws);
            FillExpando();
        }
#endif

#if REPEATED_MEMBER
        [IgnoreDataMember]
        internal ColumnImpl[] ColumnValues { get { return _columnValues; } }
#endif

        #endregion
        #region implement methods
#if REPEATED_MEMBER
        [IgnoreDataMember]
        internal ExpandoObject Settings { get { return _expando; } }
#endif
#if REPEATED_MEMBER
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
#endif

#if REPEATED_MEMBER
        protected virtual void ParseProperty(string name, object value) {
            Type type = value as Type;
            // A value that is not a Type arrives here as null. Values that fail IsSupportedType
            // are skipped without error.
            if (!Utils.IsSupportedType(type)) return;
            Columns.Add(new Column(this, name, type));
        }
#endif
#if REPEATED_MEMBER
        protected virtual void FillExpando() {
            var dict = _expando as IDictionary<string, object>;
            foreach (Column col in OutputColumns) {
                // Add throws on a duplicate key. Column names must be unique, and none may be
                // "Table", because that key is added below.
                dict.Add(col.Name, col);
            }
            dict.Add("Table", this);
        }
#endif

#if REPEATED_MEMBER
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
#endif

#if REPEATED_MEMBER
        internal virtual IDataList ExecuteInternal() {
            Activate();
            return new TableView(TableImpl);
        }
#endif
        #endregion overrides
    }

#if REPEATED_MEMBER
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
#endif

#if REPEATED_MEMBER
    [DataContract]
#endif
    public partial class Column {
        #region public fields and properties

#if REPEATED_MEMBER
        [DataMember]
        public string Name { get; protected set; }
#endif
#if REPEATED_MEMBER
        [DataMember]
        internal string TableName
        {
            // After a restore, Table is not serialized and stays null until AttachTo, so the
            // stored name is returned instead. The same fallback applies to TypeName and
            // BaseTableName.
            get { return Table == null ? _tableName : Table.Name; }
            private set { _tableName = value; }
        }
#endif
#if REPEATED_MEMBER
        [DataMember]
        internal string TypeName
        {
            get { return Type == null ? _typeName : Type.Name; }
            private set { _typeName = value; }
        }
#endif
#if REPEATED_MEMBER
        [DataMember(EmitDefaultValue = false)]
        public string Alias { get; private set; }
#endif
#if REPEATED_MEMBER
        [IgnoreDataMember]
        public Table Table { get; protected set; }
#endif
#if REPEATED_MEMBER
        [IgnoreDataMember]
        public Type Type { get; protected set; }
#endif

#if REPEATED_MEMBER
        [IgnoreDataMember]
        internal ColumnImpl ColumnImpl { get { return Table.Workspace.Meta.FindByFullname(FullOriginalName); } }
#endif
        #endregion

        #region internal fields and properties

        [IgnoreDataMember]
        internal bool IsVirtual { get; set; }
#if REPEATED_MEMBER
        private string _typeName;
#endif
#if REPEATED_MEMBER
        private string _tableName = string.Empty;
#endif
        #endregion

        #region helper properties

#if REPEATED_MEMBER
        [IgnoreDataMember]
        internal virtual Table OriginalTable { get { return Table; } }
#endif
        /// <summary>
        /// Needs OriginalTable to be set. A column made from a string has no table until AttachTo
        /// is called.
        /// </summary>
#if REPEATED_MEMBER
        [IgnoreDataMember]
        internal virtual string FullOriginalName { get { return String.Format("{0}.{1}", OriginalTable.Name, Name); } }
#endif
        #endregion helper properties


        #region constructors

        /// <summary>
        /// Creates a Column object of the specified table, name and type.
        /// </summary>
#if REPEATED_MEMBER
        internal Column(Table table, string name, Type type) {
            Table = table;
            Name = name;
            Type = type;
        }
#endif

#if REPEATED_MEMBER
        internal Column() { }
#endif

#if REPEATED_MEMBER
        internal void AttachTo(Table table, string columnName)
        {
            Table = table;
            Name = columnName;
        }
#endif
        #endregion

        /// <summary>
        /// Rebuilds Type from the serialized name by prefixing "System.", so only types in the
        /// System namespace come back; for example "Int32" becomes "System.Int32". Any other name
        /// leaves Type null.
        /// </summary>
#if REPEATED_MEMBER
        internal virtual void Init(Workspace ws) { Type = System.Type.GetType("System." + TypeName); }
#endif
#if REPEATED_MEMBER
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static implicit operator Column(string name) {
            // The result has only a name, with no table, type or alias.
            return new Column { Name = name };
        }
#endif

#if REPEATED_MEMBER
        public Column As(string alias) {
            // Changes this instance and returns it, so the alias is seen by every holder of the
            // same Column.
            Alias = alias;
            return this;
        }
#endif

        #region private

        /// <summary>
        /// The most general method for creating ColumnCondition: with single value.
        /// </summary>
#if REPEATED_MEMBER
        internal ColumnCondition Cond(ConditionCode condCode, object val) {
            var condValue = new CondValue(condCode, val);
            var condValues = new CondValues(condValue, null, false);
            return new ColumnCondition(this, condValues);
        }
#endif
        #endregion

        #region operators

        /// <summary>
        /// Concatenates column with another Column.
        /// </summary>
#if REPEATED_MEMBER
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Columns operator +(Column col1, Column col2) {
            var cols = new Columns();
            cols.Add(col1);
            cols.Add(col2);
            return cols;
        }
#endif
#if REPEATED_MEMBER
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
#endif

#if REPEATED_MEMBER
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static JoinColumns operator !=(Column outerCol, Column innerCol) {
            // C# requires != to be declared with ==. Joins have no not-equal form, so this
            // operator always throws.
            throw new Exception();
        }
#endif

        /// <summary>
        /// Overridden only because == is overloaded; equality stays by reference.
        /// </summary>
#if REPEATED_MEMBER
        public override bool Equals(object obj) {
            return base.Equals(obj);
        }
#endif
#if REPEATED_MEMBER
        public override int GetHashCode() {
            return base.GetHashCode();
        }
#endif
#if REPEATED_MEMBER
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Columns operator |(Column col, JoinColumns joinCols) {
            var cols = new Columns();
            cols.Add(col);
            return cols | joinCols;
        }
#endif

        #endregion

        #region public api

        /// <summary>
        /// A condition in which all values are equal to the specified value.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Eq(object val) { return Cond(ConditionCode.Eq, val); }
#endif
        /// <summary>
        /// A condition of the type "greater" than the specified value.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Gt(object val) { return Cond(ConditionCode.Gt, val); }
#endif

        /// <summary>
        /// A condition of the "less" type with the indicated value.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Lt(object val) { return Cond(ConditionCode.Lt, val); }
#endif

        /// <summary>
        /// A condition of the "greater or equal" type with the indicated value.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Gte(object val) { return Cond(ConditionCode.Gte, val); }
#endif

        /// <summary>
        /// A condition of the "less or equal" type with the indicated value.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Lte(object val) { return Cond(ConditionCode.Lte, val); }
#endif

        /// <summary>
        /// The condition, "not equal" to the specified values.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Ne(object val) { return Cond(ConditionCode.Ne, val); }
#endif

        /// <summary>
        /// "Contains" condition to the specified lines.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Cnt(object val) { return Cond(ConditionCode.Cnt, val); }
#endif

        /// <summary>
        /// The condition "Does not contains" to the specified values.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Nc(object val) { return Cond(ConditionCode.Nc, val); }
#endif

        /// <summary>
        /// Condition "Begins with" to the specified values.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Bw(object val) { return Cond(ConditionCode.Bw, val); }
#endif
        /// <summary>
        /// The condition "Ends with" the specified values.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnCondition Ew(object val) { return Cond(ConditionCode.Ew, val); }
#endif
        #endregion api
    }

#if REPEATED_MEMBER
    [DataContract]
#endif
    public partial class ColumnDerived : Column {
        [IgnoreDataMember]
        internal Table BaseTable;
#if REPEATED_MEMBER
        [DataMember]
        internal string BaseTableName
        {
            get { return BaseTable == null ? _baseTableName : BaseTable.Name; }
            private set { _baseTableName = value; }
        }
#endif
#if REPEATED_MEMBER
        private string _baseTableName = string.Empty;
#endif
#if REPEATED_MEMBER
        internal ColumnDerived(Table table, string name)
            : base(table, name, null) {
        }
#endif

#if REPEATED_MEMBER
        internal ColumnDerived() {}
#endif

#if REPEATED_MEMBER
        internal override void Init(Workspace ws)
        {
            base.Init(ws);
            // The base table named by BaseTableName must already be in ws.AllTables when Init
            // runs.
            BaseTable = ws.AllTables[BaseTableName];
        }
#endif
    }
}
