using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents a condition for selecting values from a column.
	/// </summary>
	[DataContract]
	public partial class ColumnCondition
	{
		#region condition tracking

		[DataMember]
		internal string ColumnName
		{
			get
			{
				// The attached column's name is serialized while it is set; otherwise the stored
				// _colName is used.
				if (Column != null)
				{
					return Column.Name;
				}
				return _colName;
			}
			private set { _colName = value; }
		}

		#endregion

		internal ColumnCondition(Column col, CondValues values)
		{
			_colName = string.Empty;
			Column = col;
			Values = values;
		}

		internal void Init(Table table)
		{
			// Rebinds by name to a column of the table, and gets null if no column matches.
			Column = table.Columns.Find(col => col.Name == ColumnName);
		}

		internal ColumnCondition Cond(ConditionCode condCode, object val)
		{
			// Each chained call adds to the same value list and returns this, so Gt(1).Lt(9)
			// builds one condition with two values.
			Values.Values.Add(new CondValue(condCode, val));
			// UseOr is a single flag on the whole value list, so the last call decides it for all
			// values, and Or before the final call is cleared by it.
			Values.UseOr = _orNext;
			// Cleared right away so that an Or() affects only the next condition.
			_orNext = false;
			return this;
		}

		#region conditions

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Lt and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Lt(object val)
		{
			return Cond(ConditionCode.Lt, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Gt and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Gt(object val)
		{
			return Cond(ConditionCode.Gt, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Lte and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Lte(object val)
		{
			return Cond(ConditionCode.Lte, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Gte and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Gte(object val)
		{
			return Cond(ConditionCode.Gte, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Eq and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Eq(object val)
		{
			return Cond(ConditionCode.Eq, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Ne and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Ne(object val)
		{
			return Cond(ConditionCode.Ne, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Cnt and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Cnt(object val)
		{
			return Cond(ConditionCode.Cnt, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Nc and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Nc(object val)
		{
			return Cond(ConditionCode.Nc, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Bw and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Bw(object val)
		{
			return Cond(ConditionCode.Bw, val);
		}

		/// <summary>
		/// Sets a new condition in this Condition object with a ConditionCode of type Ew and the given value.
		/// </summary>
		/// <param name="val">A value.</param>
		public ColumnCondition Ew(object val)
		{
			return Cond(ConditionCode.Ew, val);
		}

		#endregion

		/// <summary>
		/// This method is ignored and does not need to be called (it simplifies query syntax)
		/// </summary>
		/// <returns></returns>
		public ColumnCondition And()
		{
			// Values are combined with AND unless Or() was called, so this only returns the same
			// object for chaining.
			return this;
		}

		/// <summary>
		/// Sets a flag to signify that the next condition specification should be used in an OR style.
		/// Do not call it multiple times in a row, and do not call it at the end of a condition.
		/// </summary>
		/// <returns></returns>
		public ColumnCondition Or()
		{
			_orNext = true;
			return this;
		}

		#region combinations

		/// <summary>
		/// Creates a Condition object that contains all the ColumnCondition objects 
		/// from this object plus a new one.
		/// </summary>
		/// <param name="colCond1">Left side ColumnCondition object.</param>
		/// <param name="colCond2">Right side ColumnCondition object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Condition operator +(ColumnCondition colCond1, ColumnCondition colCond2)
		{
			// Both operators add to the Condition on the left, so cond + a + b keeps one list in
			// the order written.
			return new Condition(colCond1).Add(colCond2);
		}

		/// <summary>
		/// Creates a Condition object that contains all the ColumnCondition objects 
		/// from this object plus a new one.
		/// </summary>
		/// <param name="cond">Left side Condition object.</param>
		/// <param name="colCond">Right side ColumnCondition object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Condition operator +(Condition cond, ColumnCondition colCond)
		{
			return cond.Add(colCond);
		}

		#endregion
	}
}
