using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// This class represents a primary data column in a <see cref="BaseTable"/>.
	/// </summary>
	/// <remarks>
	/// <para>Instances of this class can be created implicitly by providing a column name. This has been done to have the same syntax
	/// for operations like <code>width(table, tbl.columns.fixedNames)</code> and <code>tbl.op.width(tbl, 
	/// fixedNames = new[] { "c1", "c2", "c3", "c4" })</code> where 
	/// only column names are supplied. If a column instance is required it will be created automatically.
	/// </para>
	/// <para>Columns exist as logical objects in the tables. The actual data (of type <see cref="C1.DataEngine.ColumnImpl"/>) 
	/// is however stored in individual files. These files will be accessed only when the functions of the column instance are called, 
	/// not when a new instance is created in operations, for example.
	/// </para>
	/// </remarks>
	[DataContract]
	public partial class Column
	{
#if REPEATED_MEMBER
		[DataMember]
		internal string TableName
		{
			// The live table name wins over the stored one, so serialization writes the current
			// name and deserialization fills the backing field.
			get { return Table != null ? Table.Name : _tableName; }
			private set { _tableName = value; }
		}
#endif

#if REPEATED_MEMBER
		[DataMember]
		internal string TypeName
		{
			// Only the short type name is stored, for example "Int32". Init rebuilds the type by
			// putting "System." in front of it.
			get { return Type != null ? Type.Name : _typeName; }
			private set { _typeName = value; }
		}
#endif

#if REPEATED_MEMBER
		internal Column(Table table, string name, Type type)
		{
            // The constructor starts with an empty table name rather than null.
            _tableName = String.Empty;
			Table = table;
			Name = name;
			Type = type;
		}
#endif

#if REPEATED_MEMBER
		internal Column()
		{
            _tableName = String.Empty;
		}
#endif

		internal void AttachTo(Table table, string columnName)
		{
			Table = table;
			Name = columnName;
		}

        [IgnoreDataMember]
        internal virtual Table OriginalTable { get { return Table; } }

        [IgnoreDataMember]
        internal virtual string FullOriginalName { get { return String.Format("{0}.{1}", OriginalTable.Name, Name); } }

        [IgnoreDataMember]
        internal ColumnImpl ColumnImpl
        {
            get
            {
                // The implementation is looked up by table and column name each time it is read,
                // so it reflects the current workspace metadata.
                return Table.Workspace.Meta.FindByFullname(FullOriginalName);
            }
        }

        internal virtual void Init(Workspace ws)
		{
            // Only works for types in the System namespace. For any other type, Type.GetType
            // returns null.
            Type = System.Type.GetType("System." + TypeName);
		}

        /// <summary>
        /// Creates a new <see cref="Column"/> object just specifying the column name
        /// </summary>
        /// <param name="name">The name of the column</param>
#if REPEATED_MEMBER
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static implicit operator Column(string name)
		{
			// A column created this way has no table. Its table is attached later, for example
			// through ResolveArgNames.
			Column col = new Column();
			col.Name = name;
			return col;
		}
#endif

        /// <summary>
        /// This can be used to specify an alias when the column is used as an expression or in joins etc,
        /// </summary>
        /// <param name="alias">The alias</param>
        /// <returns>The current column instance</returns>
#if REPEATED_MEMBER
		public Column As(string alias)
		{
			// Returns the same instance, so an alias changes the column wherever it is used.
			Alias = alias;
			return this;
		}
#endif

        /// <summary>
        /// The addition operator can be used to join columns for a join query
        /// </summary>
        /// <param name="col1">First column</param>
        /// <param name="col2">Second column</param>
#if REPEATED_MEMBER
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator +(Column col1, Column col2)
		{
			Columns cols = new Columns();
			cols.Add(col1);
			cols.Add(col2);
			return cols;
		}
#endif

        /// <summary>
        /// This operator is used to join multiple tables on the specified columns
        /// </summary>
        /// <param name="outerCol">The target column</param>
        /// <param name="innerCol">The join column</param>
#if REPEATED_MEMBER
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static JoinColumns operator ==(Column outerCol, Column innerCol)
		{
			Columns cols1 = new Columns();
			cols1.Add(outerCol);
			Columns cols2 = new Columns();
			cols2.Add(innerCol);
			// Builds a single-column join pair by delegating to the equality operator on Columns.
			return cols1 == cols2;
		}
#endif

        /// <summary>
        /// Not supported
        /// </summary>
#if REPEATED_MEMBER
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static JoinColumns operator !=(Column outerCol, Column innerCol)
		{
			// Always throws, because inequality is not a valid join operator.
			throw new Exception();
		}
#endif

        /// <summary>
        /// Checks whether two Columns are equal
        /// </summary>
        /// <param name="obj"></param>
#if REPEATED_MEMBER
        public override bool Equals(object obj)
        {
            // Equality stays by reference even though == is overloaded to build a join.
            return base.Equals(obj);
        }
#endif

        /// <summary>
        /// Returns the hash code of the column
        /// </summary>
#if REPEATED_MEMBER
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
#endif

        /// <summary>
        /// This operator is used to join multiple tables on multiple columns
        /// </summary>
        /// <param name="col">The target column</param>
        /// <param name="joinCols">The join columns</param>
#if REPEATED_MEMBER
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator |(Column col, JoinColumns joinCols)
        {
            Columns cols = new Columns();
            cols.Add(col);
            return cols | joinCols;
        }
#endif

		/// <summary>
		/// Adds an equals condition (unary "col = val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Eq(object val)
		{
			return Cond(ConditionCode.Eq, val);
		}
#endif

		/// <summary>
		/// Adds a greater than condition (unary "col > val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Gt(object val)
		{
			return Cond(ConditionCode.Gt, val);
		}
#endif

		/// <summary>
		/// Adds a less than condition (unary "col &lt; val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Lt(object val)
		{
			return Cond(ConditionCode.Lt, val);
		}
#endif

		/// <summary>
		/// Adds a greater than or equals condition (unary "col >= val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Gte(object val)
		{
			return Cond(ConditionCode.Gte, val);
		}
#endif

		/// <summary>
		/// Adds a less than or equals condition (unary "col &lt;= val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Lte(object val)
		{
			return Cond(ConditionCode.Lte, val);
		}
#endif

		/// <summary>
		/// Adds a not equal condition (unary "col != val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Ne(object val)
		{
			return Cond(ConditionCode.Ne, val);
		}
#endif

		/// <summary>
		/// Adds a contains condition on the column value and the specified array (unary "val in col", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Cnt(object val)
		{
			return Cond(ConditionCode.Cnt, val);
		}
#endif

		/// <summary>
		/// Adds a not contains condition on the column value and the specified array (unary "val not in col", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Nc(object val)
		{
			return Cond(ConditionCode.Nc, val);
		}
#endif

		/// <summary>
		/// Adds a begins with condition on the column value and the specified array (unary "col begins with val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Bw(object val)
		{
			return Cond(ConditionCode.Bw, val);
		}
#endif

		/// <summary>
		/// Adds a ends with condition on the column value and the specified array (unary "col ends with val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Ew(object val)
		{
			return Cond(ConditionCode.Ew, val);
		}
#endif

		/// <summary>
		/// Adds a year to date condition - value (for instance the year value) can be supplied optionally
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Ytd(object val = null)
		{
			return Cond(ConditionCode.Ytd, val);
		}
#endif

		/// <summary>
		/// Adds a month to date condition - value (for instance the month value) can be supplied optionally
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Mtd(object val = null)
		{
			return Cond(ConditionCode.Mtd, val);
		}
#endif

		/// <summary>
		/// Adds a quarter to date condition - value (for instance the quarter value) can be supplied optionally
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Qtd(object val = null)
		{
			return Cond(ConditionCode.Qtd, val);
		}
#endif

		/// <summary>
		/// Adds a week to date condition - value (for instance the year and week value) can be supplied optionally
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
#if REPEATED_MEMBER
		public ColumnCondition Wtd(object val = null)
		{
			return Cond(ConditionCode.Wtd, val);
		}
#endif

		/// <summary>
		/// Adds an arbitrary filter condition with the corresponding filter code and filter value
		/// </summary>
		/// <param name="condCode">The filter code (= operator)</param>
		/// <param name="val">The filter value</param>
		/// <returns>The resulting condition object</returns>
		internal ColumnCondition Cond(ConditionCode condCode, object val)
		{
			// Starts a new condition that holds one value and the AND combination.
			CondValue cond = new CondValue(condCode, val);
			CondValues c = new CondValues(cond, null, false);
            return new ColumnCondition(this, c);
		}
	}
}
