using System;
using System.Dynamic;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Represents a column definition (or a column reference).
    /// </summary>
    [DataContract]
    class ColumnDef
    {
        #region Schema Types

        // Properties:
        [DataMember]
        public string Name { get; internal set; }
        [DataMember]
        public string TableName
        {
            // Table is not serialized, so after deserialization it is null and the stored name is
            // returned. While Table is set, its current name is written.
            get { return Table == null ? _tableName : Table.Name; }
            private set { _tableName = value; }
        }
        string _tableName = string.Empty;
        [DataMember]
        public string TypeName
        {
            // Type.Name is the short name, for example "Int32", not the namespace-qualified name.
            get { return (Type == null) ? _typeName : Type.Name; }
            private set { _typeName = value; }
        }
        string _typeName;
        /// <summary>
        /// A null alias is left out of the serialized form.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Alias { get; private set; }
        [IgnoreDataMember]
        public TableDef Table { get; internal set; }
        [IgnoreDataMember]
        public Type Type { get; internal set; }
        #endregion

        // c'tor:
        internal ColumnDef(TableDef table, string name, Type type)
        {
            Table = table;
            Name = name;
            Type = type;
        }

        public ColumnDef() { }

        internal void AttachTo(TableDef table, string columnName)
        {
            Table = table;
            Name = columnName;
        }

        #region Internal
        [IgnoreDataMember]
        internal Column ColumnImpl
        {
            // This throws if Table is null (a string reference or a deserialized column) or if the
            // table has not been activated.
            get { return Table.TableImpl.GetColumn(Name); }
        }

        /// <summary>
        /// A string converts to a reference with only Name set. Table and Type stay null until
        /// AttachTo sets Table.
        /// </summary>
        public static implicit operator ColumnDef(string name)
        {
            return new ColumnDef()
            {
                Name = name
            };
        }

        #endregion

        #region Public

        public ColumnDef As(string alias)
        {
            // This changes this instance and returns it, so every holder of this ColumnDef sees
            // the alias.
            Alias = alias;
            return this;
        }

        #region Cond functions


        internal ColumnCondition Cond(ConditionCode condCode, object val)
        {
            var condVal = new CondValue(condCode, val);
            var condVals = new CondValues(condVal, null, false);
            return new ColumnCondition(this, condVals);
        }

        /// <summary>
        /// Concatenates the left column and the right column into a Columns object.
        /// </summary>
        public static Columns operator +(ColumnDef col1, ColumnDef col2)
        {
            var cols = new Columns();
            cols.Add(col1);
            cols.Add(col2);
            return cols;
        }

        /// <summary>
        /// Concatenates an outer column and an inner column into a JoinColumns object.
        /// </summary>
        public static JoinColumns operator ==(ColumnDef outerCol, ColumnDef innerCol)
        {
            var outer = new Columns();
            outer.Add(outerCol);

            var inner = new Columns();
            inner.Add(innerCol);

            // The left operand becomes the outer side of the join and the right operand the inner
            // side.
            return outer == inner;
        }

        /// <summary>
        /// 'Not equal' operator is not supported for columns.
        /// </summary>
        public static JoinColumns operator !=(ColumnDef outerCol, ColumnDef innerCol)
        {
            // Any != on two ColumnDefs, including a null check, throws at run time.
            throw new Exception();
        }

        public override bool Equals(object obj)
        {
            // Equality stays reference identity, so collections compare instances, not names.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Use this operator to concatenate a Column and a JoinColumns object into one Columns.
        /// </summary>
        public static Columns operator |(ColumnDef col, JoinColumns joinCols)
        {
            var outer = new Columns();
            outer.Add(col);
            // The single column goes first, followed by the result of combining it with the join
            // columns.
            return outer | joinCols;
        }

        /// <summary>
        /// Use this function to create a ColumnCondition to list the rows in which the column value is equal to the given value.
        /// </summary>
        public ColumnCondition Eq(object val)
        {
            return Cond(ConditionCode.Eq, val);
        }
        /// <summary>
        /// Use this function to create a ColumnCondition to list the rows in which the column value is greater than the given value.
        /// </summary>
        public ColumnCondition Gt(object val)
        {
            return Cond(ConditionCode.Gt, val);
        }
        /// <summary>
        /// Use this function to create a ColumnCondition to list the rows in which the column value is less than the given value.
        /// </summary>
        public ColumnCondition Lt(object val)
        {
            return Cond(ConditionCode.Lt, val);
        }
        /// <summary>
        /// Use this function to create a ColumnCondition to list the rows in which the column value is greater than or equal to the given value.
        /// </summary>
        public ColumnCondition Gte(object val)
        {
            return Cond(ConditionCode.Gte, val);
        }
        /// <summary>
        /// Use this function to create a ColumnCondition to list the rows in which the column value is less than or equal to the given value.
        /// </summary>
        public ColumnCondition Lte(object val)
        {
            return Cond(ConditionCode.Lte, val);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// A common base class for a ColumnDef that has a base table as a source.
    /// </summary>
    [DataContract]
    class ColumnDerived : ColumnDef
    {
        // Cross types
        internal TableDef BaseTable;
        // Schema types
        [DataMember]
        public string BaseTableName
        {
            get { return BaseTable == null ? _baseTableName : BaseTable.Name; }
            private set { _baseTableName = value; }
        }
        string _baseTableName = string.Empty;

        internal ColumnDerived(TableDef table, string name)
            : base(table, name, null)
        {
        }

        internal ColumnDerived()
        {
        }
    }

    // A copy of a base column. Used in many cases.
    [DataContract]
    class ColumnCopy : ColumnDerived
    {
        // Schema types
        [DataMember]
        public string BaseColumnName
        {
            // The object cast avoids the overloaded ==, which would build a JoinColumns instead of
            // testing for null.
            get { return ((object)BaseColumn == null) ? _baseColumnName : BaseColumn.Name; }
            private set { _baseColumnName = value; }
        }
        internal ColumnDef BaseColumn { get; private set; }
        string _baseColumnName = string.Empty;

        internal ColumnCopy(TableDef table, string name, ColumnDef baseColumn)
            : base(table, name)
        {
            BaseColumn = baseColumn;
            // A base column created from a string has no Table, so BaseTableName then falls back
            // to the empty stored name. A null baseColumn throws here.
            BaseTable = baseColumn.Table;
            // The copy takes the base column's type, which is null for a string reference.
            Type = baseColumn.Type;
        }
    }
}
