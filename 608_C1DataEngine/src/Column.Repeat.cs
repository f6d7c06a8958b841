using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Column definition class, never used directly.
	/// </summary>
	[DataContract]
	public partial class Column
	{
		#region serializable information

		/// <summary>
		/// While attached, the table's current name is serialized; the stored _tableName is used
		/// only when no Table is set, such as after deserialization.
		/// </summary>
		[DataMember]
		internal string TableName
		{
			get
			{
				if (Table != null)
				{
					return Table.Name;
				}
				return _tableName;
			}
			private set { _tableName = value; }
		}

		/// <summary>
		/// Only the short type name is kept, for example "Int32", and Init rebuilds the Type by
		/// putting "System." in front of it.
		/// </summary>
		[DataMember]
		internal string TypeName
		{
			get
			{
				if (Type != null)
				{
					return Type.Name;
				}
				return _typeName;
			}
			private set { _typeName = value; }
		}

		#endregion

		#region Internal members

		/// <summary>
		/// Derived columns override this so the full original name points at the table that really
		/// stores the data.
		/// </summary>
		[IgnoreDataMember]
		internal virtual Table OriginalTable
		{
			get
			{
				return Table;
			}
		}

		[IgnoreDataMember]
		internal virtual string FullOriginalName
		{
			get
			{
				// The "table.column" form is the key ColumnImpl uses in the workspace metadata.
				return $"{OriginalTable.Name}.{Name}";
			}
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

		internal void AttachTo(Table table, string columnName)
		{
			Table = table;
			Name = columnName;
		}

		[IgnoreDataMember]
		internal ColumnImpl ColumnImpl
		{
			get
			{
				// Needs Table and its Workspace to be set, so a column made from a bare string
				// must be attached first.
				return Table.Workspace.Meta.FindByFullname(FullOriginalName);
			}
		}

		internal virtual void Init(Workspace ws)
		{
			// Only types in the System namespace can be resolved this way, and Type.GetType
			// returns null when the name does not match.
			Type = Type.GetType("System." + TypeName);
		}

		#endregion

		#region Public members

		/// <summary>
		/// Implicit conversion for creating query columns as strings.
		/// </summary>
		/// <param name="name">Column name.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static implicit operator Column(String name)
		{
			// The column has no table; ColumnOp.ResolveArgNames or ColumnCondition.Init attach it
			// or look it up by name later.
			return new Column() { Name = name };
		}

		/// <summary>
		/// Creates an alias. Use e.g. by specifying col.As("alias") inside the query call to ViewRows extension
		/// methods.
		/// </summary>
		/// <param name="alias">the new alias. If it evaluates to non-valid string, the alias remains the same.</param>
		/// <returns>the same column object to allow chaining</returns>
		public Column As(string alias)
		{
			Alias = alias;
			return this;
		}

		internal ColumnCondition Cond(ConditionCode condCode, object val)
		{
			// Starts a value list holding one condition with no OR; ColumnCondition.Cond adds more
			// values to it.
			CondValues values = new CondValues(new CondValue(condCode, val), null, false);
			return new ColumnCondition(this, values);
		}

		/// <summary>
		/// Creates a new column object from this plus another, just like an index-based addition to a string
		/// creates a new column with all those values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Columns operator +(Column col1, Column col2)
		{
			var cols = new Columns();
			cols.Add(col1);
			cols.Add(col2);
			return cols;
		}

		/// <summary>
		/// Creates a join object. Use extension methods like "InnerJoin" to set values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static JoinColumns operator ==(Column outerCol, Column innerCol)
		{
			// Each side is wrapped as a one-column Columns so that the Columns == operator builds
			// the join.
			var outerCols = new Columns();
			outerCols.Add(outerCol);

			var innerCols = new Columns();
			innerCols.Add(innerCol);

			return outerCols == innerCols;
		}

		/// <summary>
		/// Avoid using != in Join/Find expression.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static JoinColumns operator !=(Column outerCol, Column innerCol)
		{
			// C# requires != whenever == is overloaded; here it exists only so that use of it
			// throws.
			throw new Exception();
		}

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			// Overriding == does not change equality, which stays reference based for collections
			// and dictionaries.
			return base.Equals(obj);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Creates a join by combining a column object and a JoinColumns object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Columns operator |(Column col, JoinColumns joinCols)
		{
			Columns cols = new Columns();
			cols.Add(col);
			return cols | joinCols;
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Eq and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Eq(object val)
		{
			return Cond(ConditionCode.Eq, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Gt and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Gt(object val)
		{
			return Cond(ConditionCode.Gt, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Lt and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Lt(object val)
		{
			return Cond(ConditionCode.Lt, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Gte and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Gte(object val)
		{
			return Cond(ConditionCode.Gte, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Lte and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Lte(object val)
		{
			return Cond(ConditionCode.Lte, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Ne and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Ne(object val)
		{
			return Cond(ConditionCode.Ne, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Cnt and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Cnt(object val)
		{
			return Cond(ConditionCode.Cnt, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Nc and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Nc(object val)
		{
			return Cond(ConditionCode.Nc, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Bw and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Bw(object val)
		{
			return Cond(ConditionCode.Bw, val);
		}

		/// <summary>
		/// Returns a new Condition object with a ConditionCode of type Ew and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Ew(object val)
		{
			return Cond(ConditionCode.Ew, val);
		}


		#endregion
	}

}
