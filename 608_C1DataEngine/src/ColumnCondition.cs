using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public partial class ColumnCondition
    {
		[DataMember]
		internal string ColumnName
        {
			// Same pattern as the other serialized names.
			get { return (object)Column != null ? Column.Name : _colName; }
			private set { _colName = value; }
		}

        internal ColumnCondition(Column col, CondValues values)
        {
            _colName = string.Empty;
            Column = col;
            Values = values;
        }

        internal void Init(Table table)
		{
			// Rebinds the column by name after deserialization. The result is null if the table
			// has no column of that name.
			Column = table.Columns.Find(col => col.Name == ColumnName);
		}

        internal ColumnCondition Cond(ConditionCode condCode, object val)
		{
			// Every added value is appended to one list. UseOr is a single flag for the whole
			// list, so the last Or or And call decides it for all values.
			Values.Values.Add(new CondValue(condCode, val));
			Values.UseOr = _orNext;
			_orNext = false;
			return this;
		}

        /// <summary>
        /// Adds a less than condition (binary "col Lt val", used in e.g. filter conditions)
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Lt(object val)
        {
            return Cond(ConditionCode.Lt, val);
        }

		/// <summary>
		/// Adds a greater than condition (binary "col Gt val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
		public ColumnCondition Gt(object val)
		{
			return Cond(ConditionCode.Gt, val);
		}

		/// <summary>
		/// Adds a less than or equals condition (binary "col Lte val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
		public ColumnCondition Lte(object val)
		{
			return Cond(ConditionCode.Lte, val);
		}

		/// <summary>
		/// Adds a greater than or equals condition (binary "col Gte val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
		public ColumnCondition Gte(object val)
		{
			return Cond(ConditionCode.Gte, val);
		}

		/// <summary>
		/// Adds an equals condition (binary "col Eq val", used in e.g. filter conditions)
		/// </summary>
		/// <param name="val">The value</param>
		/// <returns>The resulting condition object</returns>
        public ColumnCondition Eq(object val)
        {
            return Cond(ConditionCode.Eq, val);
        }

        /// <summary>
        /// Adds a not equal condition (binary "col Ne val", used in e.g. filter conditions)
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Ne(object val)
        {
            return Cond(ConditionCode.Ne, val);
        }

        /// <summary>
        /// Adds a contains condition on the column value and the specified array (binary "col Cnt val", used in e.g. filter conditions)
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Cnt(object val)
        {
            return Cond(ConditionCode.Cnt, val);
        }

        /// <summary>
        /// Adds a not contains condition on the column value and the specified array (binary "col Nc val", used in e.g. filter conditions)
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Nc(object val)
        {
            return Cond(ConditionCode.Nc, val);
        }

        /// <summary>
        /// Adds a begins with condition on the column value and the specified array (binary "col Bw val", used in e.g. filter conditions)
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Bw(object val)
        {
            return Cond(ConditionCode.Bw, val);
        }

        /// <summary>
        /// Adds an ends with condition on the column value and the specified array (binary "col Ew val", used in e.g. filter conditions)
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Ew(object val)
        {
            return Cond(ConditionCode.Ew, val);
        }

        /// <summary>
        /// Adds a year to date condition - value (for instance the year value) can be supplied optionally
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Ytd(object val = null)
        {
            return Cond(ConditionCode.Ytd, val);
        }

        /// <summary>
        /// Adds a month to date condition - value (for instance the month value) can be supplied optionally
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Mtd(object val = null)
        {
            return Cond(ConditionCode.Mtd, val);
        }

        /// <summary>
        /// Adds a quarter to date condition - value (for instance the quarter value) can be supplied optionally
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Qtd(object val = null)
        {
            return Cond(ConditionCode.Qtd, val);
        }

        /// <summary>
        /// Adds a week to date condition - value (for instance the year and week value) can be supplied optionally
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The resulting condition object</returns>
        public ColumnCondition Wtd(object val = null)
        {
            return Cond(ConditionCode.Wtd, val);
        }

        /// <summary>
        /// Sets the condition in the current object to a boolean AND condition (default)
        /// </summary>
        public ColumnCondition And()
        {
            return this;
        }

        /// <summary>
        /// Sets the condition in the current object to a boolean OR condition
        /// </summary>
        public ColumnCondition Or()
        {
            // The flag applies only to the next condition that is added, and is cleared there.
            _orNext = true;
            return this;
        }


        /// <summary>
        /// The addition operator can be used to merge multiple <see cref="ColumnCondition"/> objects
        /// </summary>
        /// <param name="colCond1">First column condition</param>
        /// <param name="colCond2">Second column condition</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static Condition operator +(ColumnCondition colCond1, ColumnCondition colCond2)
        {
            // Creates a new Condition and adds both parts. Evaluation order follows the order they
            // were added.
            return new Condition(colCond1).Add(colCond2);
        }

        /// <summary>
        /// The addition operator can be used to merge multiple <see cref="ColumnCondition"/> objects
        /// </summary>
        /// <param name="cond">The condition object</param>
        /// <param name="colCond">Column condition</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Condition operator +(Condition cond, ColumnCondition colCond)
        {
            return cond.Add(colCond);
        }
	}

	[DataContract]
    public partial class Condition
    {
        internal Condition(ColumnCondition colCond)
        {
            ColConditions = new List<ColumnCondition>();
            ColConditions.Add(colCond);
        }

        internal void Init(Table table)
		{
			foreach (var cond in ColConditions)
				cond.Init(table);
        }

        internal Condition Add(ColumnCondition colCond)
        {
            ColConditions.Add(colCond);
            return this;
        }
	}
}
