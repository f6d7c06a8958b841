/*
 * Tests one column's values against the conditions in its array and writes one byte per row: 1
 * where the row passes and 0 where it fails. Active conditions are joined by AND or OR according
 * to AndConditions, and inactive ones are skipped. Exec first rewrites each active parameter into
 * the form the typed Op overloads unbox (Find results for unique strings, ticks, bytes, decimals),
 * then runs the base Exec. Each Op overload repeats the same row loop for one storage type and
 * settles nulls before any comparison; only the long overload has string handling. FilterToString
 * and GetProperties render the conditions as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.DataEngine
{
	internal partial class Filter : UnaryOperation
	{
		/// <summary>
		/// Invariant culture is only a default; Exec replaces it with the string column's culture.
		/// </summary>
		public Filter(ColumnImpl column) :
			base(column, null)
		{
			_culture = CultureInfo.InvariantCulture;
			Initialize();
		}

		public Filter()
		{
			_culture = CultureInfo.InvariantCulture;
			Initialize();
		}

		/// <summary>
		/// Starts with two fresh conditions, so Condition1 and Condition2 exist before anything is
		/// assigned.
		/// </summary>
		private void Initialize()
		{
			_name = "Filter";
			_conditions = new FilterCondition[2];
			_conditions[0] = new FilterCondition();
			_conditions[1] = new FilterCondition();
		}

		/// <summary>
		/// Maps each condition object to its Parameter as read when the map is built. Text produced
		/// from it therefore keeps those values even if Exec later rewrites the parameters.
		/// </summary>
		Dictionary<FilterCondition, object> ConditionValues
		{
			get
			{
				// The cache is rebuilt after the Conditions setter replaces the array.
				if (this._conditionValues == null || this._conditionValues.Count != this._conditions.Length)
				{
					// If one condition object appears twice in the array, the map holds fewer
					// entries than the array and is rebuilt on every read.
					this._conditionValues = new Dictionary<FilterCondition, object>();
					for (int i = 0; i < this._conditions.Length; i++)
					{
						this._conditionValues[this._conditions[i]] = this._conditions[i].Parameter;
					}
				}
				return this._conditionValues;
			}
		}

		public FilterCondition[] Conditions
		{
			get { return this._conditions; }
			set { this._conditions = value; this._conditionValues = null; }
		}

		public FilterCondition Condition1
		{
			// Returns null rather than throwing when an array set through Conditions is shorter.
			get { return _conditions.Length > 0 ? _conditions[0] : null; }
		}

		public FilterCondition Condition2
		{
			get { return _conditions.Length > 1 ? _conditions[1] : null; }
		}

		public bool AndConditions
		{
			get { return this._andConditions; }
			set { this._andConditions = value; }
		}

		/// <summary>
		/// Inactive or null conditions give an empty string, which FilterToString drops. The
		/// doubled braces print literal braces, so a value of 5 appears as the operator followed by
		/// {5}.
		/// </summary>
		private string ConditionToString(FilterCondition condition)
		{
			if (condition == null || !condition.IsActive)
			{
				return "";
			}
			return string.Format("{0} {{{1}}}", condition.Operator, ConditionValues[condition]);
		}

		static bool IsFastStringOperation(FilterCondition condition)
		{
			return condition.Operator == ConditionOperator.Equals || condition.Operator == ConditionOperator.NotEquals;
		}

		/// <summary>
		/// Relies on operator order: operators before Contains are evaluated from a string
		/// comparison result, while Contains and later ones use substring tests.
		/// </summary>
		static bool StringOperationNeedsCompare(FilterCondition condition)
		{
			return condition.Operator < ConditionOperator.Contains;
		}

		/// <summary>
		/// Output looks like "&lt;full name&gt;: &lt;op&gt; {&lt;v1&gt;} and &lt;op&gt;
		/// {&lt;v2&gt;}"; with no active condition it is the name followed by ": " alone.
		/// </summary>
		internal string FilterToString()
		{
			var list = new List<string>();
			for (int i = 0; i < this._conditions.Length; i++)
			{
				var str = ConditionToString(this._conditions[i]);
				if (!string.IsNullOrEmpty(str))
				{
					list.Add(str);
				}
			}
			string str2 = string.Format(" {0} ", this._andConditions ? "and" : "or");
			string str3 = string.Join(str2, list);
			string fullName = this._columns[0].FullName;
			return string.Format("{0}: {1}", fullName, str3);
		}

		public override string GetProperties()
		{
			var s = FilterToString();
			// A set range is written in front of the conditions, separated by a comma.
			if (_range != null) {
				s = string.Format("{0}, {1}", _range.ToString(), s);
			}
			return s;
		}

		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			var column = _columns[0];
			// The result is a byte column sized to the source column's Count, one pass flag per
			// row.
			_resultColumn = ColumnImpl.Get(Meta, null, typeof(byte), null, column.Count, null);
			// DisplayType decides how parameters are rewritten below, and each rewrite changes the
			// condition object in place.
			_isString = column.DisplayType == typeof(string);
			if (_isString)
			{
				var source = column.Source as StringColumn;
				_isUniqueString = source.Unique;
				_caseSensitive = source.CaseSensitive;
				_culture = source.Culture;
				// Ordinal comparison serves equality and substring tests; ordering operators in Op
				// use the culture-aware Compare instead.
				_stringComparison = _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

				// improves performance dramatically for unique string columns
				if (_isUniqueString)
				{
					// For unique string columns, the parameters of Equals and NotEquals are
					// replaced by source.Find's result, so Op compares stored values without
					// reading strings.
					for (var i = 0; i < _conditions.Length; i++)
					{
						if (_conditions[i].IsActive && IsFastStringOperation(_conditions[i]) && _conditions[i].Parameter is string)
						{
							_conditions[i].Parameter = source.Find((string)_conditions[i].Parameter);
						}
					}
				}
			}
			else if (column.DisplayType == typeof(DateTime))
			{
				for (var i = 0; i < _conditions.Length; i++)
				{
					if (_conditions[i].IsActive && _conditions[i].Parameter != null)
					{
						// DateTime parameters become tick counts, a boxed long that the long
						// overload unboxes.
						_conditions[i].Parameter = ((DateTime)_conditions[i].Parameter).Ticks;
					}
				}
			}
			else if (column.DisplayType == typeof(bool))
			{
				for (var i = 0; i < _conditions.Length; i++)
				{
					if (_conditions[i].IsActive && _conditions[i].Parameter != null)
					{
						// Booleans become a boxed byte 1 or 0, the type the byte overload unboxes.
						_conditions[i].Parameter = (bool)_conditions[i].Parameter ? (byte)1 : (byte)0;
					}
				}
			}
			else if (column.DisplayType == typeof(Guid))
			{
				for (var i = 0; i < _conditions.Length; i++)
				{
					if (_conditions[i].IsActive && _conditions[i].Parameter != null)
					{
						// Guids become the decimal from Utils.GuidToDecimal, the type the decimal
						// overload unboxes.
						_conditions[i].Parameter = Utils.GuidToDecimal((Guid)_conditions[i].Parameter);
					}
				}
			}
			return base.Exec(range, filterOids);
		}

		/// <summary>
		/// Evaluates a block of long values; string columns are handled here too, with each string
		/// read through the column's source.
		/// </summary>
		internal override unsafe void Op(long* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.longValue;
			// Declared outside the loops so the substring cases in the switch see the string read
			// in the string branch. For non-string columns they stay null, so those substring
			// cases fail.
			string strValue = null;
			string strCdtnValue = null;
			for (var i = 0; i < count; i++)
			{
				// Starts at true for AND and false for OR, the identity of each operator, so
				// skipped conditions change nothing. With no active condition, AND passes every
				// row and OR passes none.
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					// A null on either side decides the condition here: Equals passes only when
					// both are null, NotEquals only when exactly one is, and every other operator
					// fails.
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					long value, cdtnValue;
					if (_isString)
					{
						if (_isUniqueString && IsFastStringOperation(_conditions[j]))
						{
							// for unique string and Equals and NotEquals - use the value as is, comparing a uint instead of strings
							value = values[i];
							cdtnValue = (long)_conditions[j].Parameter;
						}
						else
						{
							strValue = _columns[0].Source.Read(values[i], out strValue);
							// A parameter that is not a string throws InvalidCastException here.
							strCdtnValue = (string)_conditions[j].Parameter;

							// For ordering operators the compare result goes into value with
							// cdtnValue 0, so the switch tests its sign. E.g. "apple" against
							// "banana" compares negative, so LessThan passes.
							if (StringOperationNeedsCompare(_conditions[j]))
							{
								// improves performance over switch
								value = IsFastStringOperation(_conditions[j])
									? string.Compare(strValue, strCdtnValue, _stringComparison) // a fast path
									: string.Compare(strValue, strCdtnValue, !_caseSensitive, _culture);
							}
							else
							{
								// Substring operators ignore value and cdtnValue and test strValue
								// in the switch instead.
								value = 0;
							}
							cdtnValue = 0;
						}
					}
					else
					{
						value = values[i];
						// The parameter must be a boxed long exactly; any other boxed type throws
						// InvalidCastException when unboxed.
						cdtnValue = (long)_conditions[j].Parameter;
					}

					// Operators missing from the switch leave curFilter true, so they pass.
					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
						case ConditionOperator.Contains:
							// Contains and DoesNotContain both fail while strValue is null, so on
							// a non-string column neither operator passes.
							curFilter = strValue != null && (strValue.IndexOf(strCdtnValue, _stringComparison) != -1);
							break;
						case ConditionOperator.DoesNotContain:
							curFilter = strValue != null && (strValue.IndexOf(strCdtnValue, _stringComparison) == -1);
							break;
						case ConditionOperator.BeginsWith:
							curFilter = strValue != null && (strValue.StartsWith(strCdtnValue, _stringComparison));
							break;
						case ConditionOperator.EndsWith:
							curFilter = strValue != null && (strValue.EndsWith(strCdtnValue, _stringComparison));
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				// 1 marks a row that passes the combined conditions.
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// The same row loop as the long overload, for int storage and without string handling.
		/// Substring operators are absent from its switch and so pass.
		/// </summary>
		internal override unsafe void Op(int* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.intValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					// Exec rewrites no parameters for int columns, so the parameter must already
					// be a boxed int, or unboxing throws.
					var cdtnValue = (int)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// Short storage version; a null row is one equal to the column's short null sentinel.
		/// </summary>
		internal override unsafe void Op(short* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.shortValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					// A boxed int parameter fails this unboxing; it has to be a boxed short.
					var cdtnValue = (short)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// Signed byte storage version; comparisons are signed, so -1 is less than 0.
		/// </summary>
		internal override unsafe void Op(sbyte* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.sbyteValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					// The parameter must be a boxed sbyte; a boxed byte or int throws here.
					var cdtnValue = (sbyte)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// Byte storage version; boolean parameters, which Exec turns into a boxed byte 1 or 0, fit
		/// its unboxing.
		/// </summary>
		internal override unsafe void Op(byte* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.byteValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					var cdtnValue = (byte)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// Char storage version; ordering operators compare UTF-16 code units, so 'Z' (90) is less
		/// than 'a' (97).
		/// </summary>
		internal override unsafe void Op(char* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.charValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					var cdtnValue = (char)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// Double storage version; a NaN value makes every operator in the switch false except
		/// NotEquals, which is true.
		/// </summary>
		internal override unsafe void Op(double* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.doubleValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					// The parameter must be a boxed double; a boxed int or float throws on
					// unboxing.
					var cdtnValue = (double)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// Float storage version; parameters must be boxed floats, so a boxed double throws on
		/// unboxing.
		/// </summary>
		internal override unsafe void Op(float* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.floatValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					var cdtnValue = (float)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}

		/// <summary>
		/// Decimal storage version; Guid parameters, which Exec converts to boxed decimals, are
		/// unboxed here.
		/// </summary>
		internal override unsafe void Op(decimal* values, byte* res, long count)
		{
			var column0 = _columns[0];
			var allowNull0 = column0.AllowNull;
			var nullValue0 = column0.NullValue.decimalValue;
			for (var i = 0; i < count; i++)
			{
				var wasFiltered = _andConditions;
				for (var j = 0; j < _conditions.Length; j++)
				{
					if (!_conditions[j].IsActive)
					{
						continue;
					}
					var isDataNull = allowNull0 && nullValue0 == values[i];
					var isNull = _conditions[j].Parameter == null;

					var operation = _conditions[j].Operator;
					if (isDataNull || isNull)
					{
						var isFiltered = (operation == ConditionOperator.Equals && isDataNull && isNull) ||
							(operation == ConditionOperator.NotEquals && !(isDataNull == isNull));
						wasFiltered = _andConditions ? (wasFiltered && isFiltered) : (wasFiltered || isFiltered);
						continue;
					}

					var value = values[i];
					var cdtnValue = (decimal)_conditions[j].Parameter;

					var curFilter = true;
					switch (operation)
					{
						case ConditionOperator.Equals:
							curFilter = value == cdtnValue;
							break;
						case ConditionOperator.NotEquals:
							curFilter = value != cdtnValue;
							break;
						case ConditionOperator.GreaterThan:
							curFilter = value > cdtnValue;
							break;
						case ConditionOperator.LessThan:
							curFilter = value < cdtnValue;
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							curFilter = value >= cdtnValue;
							break;
						case ConditionOperator.LessThanOrEqualTo:
							curFilter = value <= cdtnValue;
							break;
					}
					wasFiltered = _andConditions ? (wasFiltered && curFilter) : (wasFiltered || curFilter);
				}
				// Written as 1 or 0, as in every other overload.
				res[i] = (byte)(wasFiltered ? 1 : 0);
			}
		}
	}
}
