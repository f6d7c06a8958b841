/*
 * Evaluates up to a list of conditions against one column and produces a byte column with 1 for
 * each row that passes and 0 for each row that fails. Exec rewrites every condition parameter into
 * the storage form of the column: a string index, DateTime ticks, a 0 or 1 byte, or a decimal for
 * a Guid. It then hands off to the base operation. The ApplyValues overloads, one per storage
 * element type, fold the active conditions row by row with AND or OR. FilterToString and
 * GetProperties describe the same conditions as text, using a cached map of their parameter
 * values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using C1.DataEngine.Util;

namespace C1.DataEngine
{
	/// <summary>
	/// The operand column sits in m_parameters[0] and the byte result goes to m_result; the two
	/// ApplyValues paths that matter most are the long overload, which also serves strings and
	/// dates, and the simpler per-type overloads, which only compare numbers.
	/// </summary>
	internal class Filter : ColumnOperation2
	{
		/// <summary>
		/// The column is passed to the base as the single operand; the second base argument is
		/// null.
		/// </summary>
		public Filter(ColumnImpl column)
			: base(column, null)
		{
			// Invariant culture is only a default; Exec replaces it with the string column's
			// culture before any culture-aware compare runs.
			_culture = CultureInfo.InvariantCulture;
			Initialize();
		}

		/// <summary>
		/// Leaves the operand unset, so m_parameters[0] must be supplied by other means before
		/// FilterToString or Exec is used.
		/// </summary>
		public Filter()
		{
			_culture = CultureInfo.InvariantCulture;
			Initialize();
		}

		/// <summary>
		/// The default of two conditions is what Condition1 and Condition2 expose; a fresh
		/// FilterCondition here is expected to be inactive until configured, since inactive ones
		/// are skipped everywhere.
		/// </summary>
		private void Initialize()
		{
			m_writeFunctionName = "Filter";
			_conditions = new FilterCondition[2];
			_conditions[0] = new FilterCondition();
			_conditions[1] = new FilterCondition();
		}

		/// <summary>
		/// Gets a dictionary that maps the filter conditions to their parameter values.
		/// </summary>
		Dictionary<FilterCondition, object> ConditionValues
		{
			get
			{
				// The map is built once from the parameters as they are at that moment. It is
				// rebuilt when the number of conditions changes or Conditions is replaced, so later
				// parameter rewrites in Exec are not reflected in it.
				if (_conditionValues == null || _conditionValues.Count != _conditions.Length)
				{
					// Keys are the condition objects themselves, so if the same FilterCondition
					// instance appears twice the map holds fewer entries than the array and is
					// rebuilt on every access.
					_conditionValues = new Dictionary<FilterCondition, object>();
					for (int condInd = 0; condInd < _conditions.Length; condInd++)
					{
						_conditionValues[_conditions[condInd]] = _conditions[condInd].Parameter;
					}
				}
				return _conditionValues;
			}
		}

		/// <summary>
		/// Gets or sets the array of filter conditions.
		/// </summary>
		public FilterCondition[] Conditions
		{
			get { return _conditions; }
			// Clearing the cache makes the next ConditionValues read take the parameters of the
			// new array.
			set { _conditions = value; _conditionValues = null; }
		}

		/// <summary>
		/// Gets the first filter condition.
		/// </summary>
		public FilterCondition Condition1
		{
			get
			{
				// Returns null instead of throwing when Conditions was replaced by an empty array.
				if (_conditions.Length == 0)
				{
					return null;
				}
				return _conditions[0];
			}
		}

		/// <summary>
		/// Gets the second filter condition.
		/// </summary>
		public FilterCondition Condition2
		{
			get
			{
				// Covers arrays of length zero and one alike.
				if (_conditions.Length <= 1)
				{
					return null;
				}
				return _conditions[1];
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether And conjunction is used to evaluate filter conditions.
		/// </summary>
		public bool AndConditions
		{
			get { return _andConditions; }
			set { _andConditions = value; }
		}

		private string ConditionToString(FilterCondition condition)
		{
			// Returning an empty string lets FilterToString drop null and inactive conditions from
			// its joined text.
			if (condition == null || condition.IsActive == false)
			{
				return "";
			}
			else
			{
				// The doubled braces print literal braces, so a GreaterThan condition with value 5
				// becomes "GreaterThan {5}".
				return string.Format("{0} {{{1}}}", condition.Operator, ConditionValues[condition]);
			}
		}

		/// <summary>
		/// Returns true if the operator is an equality test, which for unique strings can be done without reading the string.
		/// </summary>
		private static bool IsFastStringOperation(FilterCondition condition)
		{
			// With unique strings Exec swaps the parameter for its index in the string list, so
			// these two operators reduce to comparing integers without reading the row's string.
			return
				condition.Operator == ConditionOperator.Equals ||
				condition.Operator == ConditionOperator.NotEquals;
		}

		/// <summary>
		/// Returns true if the operator needs a comparison of the two strings.
		/// </summary>
		private static bool StringOperationNeedsCompare(FilterCondition condition)
		{
			// Relies on the declaration order of ConditionOperator: every operator whose value is
			// below Contains is treated as one that needs a string compare result, while Contains
			// and the operators after it work on the strings directly.
			return
				condition.Operator < ConditionOperator.Contains;
		}

		internal string FilterToString()
		{
			List<string> conditions = new List<string>();
			// Inactive conditions drop out, so the conjunction joins only the active ones; with
			// none active the text after the colon is empty.
			for (int ind = 0; ind < _conditions.Length; ind++)
			{
				string c = ConditionToString(_conditions[ind]);
				if (!string.IsNullOrEmpty(c))
				{
					conditions.Add(c);
				}
			}
			// For a column named Price with two active conditions in AND mode, this gives "Price:
			// GreaterThan {5} and LessThan {10}".
			string filter = string.Join(string.Format(" {0} ", _andConditions ? "and" : "or"), conditions);
			string column = m_parameters[0].FullName;
			return string.Format("{0}: {1}", column, filter);
		}

		public override string GetProperties()
		{
			string filter = FilterToString();
			// m_culture is separate from _culture, which only governs string comparison; when it
			// is set, its text is placed in front of the filter description.
			if (m_culture != null)
			{
				return string.Format("{0}, {1}", m_culture.ToString(), filter);
			}
			else
			{
				return filter;
			}
		}

		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			ColumnImpl col = m_parameters[0];
			// One byte per row of the source column, later filled with 1 or 0 by ApplyValues.
			m_result = ColumnImpl.Get(Meta, null, typeof(byte), null, col.Count);

			_isString = col.DisplayType == typeof(string);
			_isDateTime = col.DisplayType == typeof(DateTime);

			// Parameters are rewritten in place and stay converted after Exec returns; the type
			// checks below keep a second call from converting a value twice, because a value
			// already converted no longer matches string, DateTime, bool or Guid.
			for (int ind = 0; ind < _conditions.Length; ind++)
			{
				// Use null instead of DBNull, since the latter will crash during conversions.
				if (_conditions[ind].Parameter == System.DBNull.Value)
				{
					_conditions[ind].Parameter = null;
				}
			}
			if (_isString)
			{
				// A string column is expected to have a StringColumn source here; the indexed
				// flag, case sensitivity and culture of that source drive every string comparison
				// in ApplyValues.
				StringColumn sourceCol = col.Source as StringColumn;
				_isUniqueString = sourceCol.IsIndexed;
				_caseSensitive = sourceCol.CaseSensitive;
				_culture = sourceCol.Culture;
				// Ordinal compares are used for Equals, NotEquals, Contains, DoesNotContain,
				// BeginsWith and EndsWith; the ordering operators instead use _culture with a case
				// flag.
				_stringComparison = _caseSensitive ?
					StringComparison.Ordinal :
					StringComparison.OrdinalIgnoreCase;

				// We need to convert values to the string list address if it is a unique string
				if (_isUniqueString)
				{
					for (int ind = 0; ind < _conditions.Length; ind++)
					{
						// Only the equality operators get an index, because ordering and substring
						// tests still need the text itself.
						if (_conditions[ind].IsActive && IsFastStringOperation(_conditions[ind]))
						{
							if (_conditions[ind].Parameter is string)
							{
								// From here on the parameter is whatever FindIndex returned, and
								// ApplyValues compares it with each row's stored value as an
								// integer.
								_conditions[ind].Parameter = sourceCol.FindIndex((string)_conditions[ind].Parameter);
							}
						}
					}
				}
			}
			else if (_isDateTime)
			{
				for (int ind = 0; ind < _conditions.Length; ind++)
				{
					if (_conditions[ind].IsActive && _conditions[ind].Parameter is DateTime)
					{
						// Rows of a date column are stored as ticks, so the parameter is turned
						// into ticks to compare as a long.
						_conditions[ind].Parameter = ((DateTime)_conditions[ind].Parameter).Ticks;
					}
				}
			}
			else if (col.DisplayType == typeof(bool))
			{
				for (int ind = 0; ind < _conditions.Length; ind++)
				{
					if (_conditions[ind].IsActive && _conditions[ind].Parameter is bool)
					{
						// Boolean parameters become 1 or 0 so they can be compared with the byte
						// values stored for the column.
						_conditions[ind].Parameter = ((bool)_conditions[ind].Parameter) ? (byte)1 : (byte)0;
					}
				}
			}
			else if (col.DisplayType == typeof(Guid))
			{
				for (int ind = 0; ind < _conditions.Length; ind++)
				{
					if (_conditions[ind].IsActive && _conditions[ind].Parameter is Guid)
					{
						// A Guid parameter becomes a decimal through Utils.GuidToDecimal; after
						// that it converts to decimal in ApplyValues without a cast error.
						_conditions[ind].Parameter = Utils.GuidToDecimal((Guid)_conditions[ind].Parameter);
					}
				}
			}
			// The converted parameters must be in place before this call, because the ApplyValues
			// overloads convert them with Convert.ChangeType, which fails on types such as
			// DateTime or Guid.
			return base.Exec(range, filterOids);
		}

		internal unsafe override void ApplyValues(long* values, byte* res, long count)
		{
			// A row counts as null only when the column allows nulls and the stored value equals
			// the column's null sentinel.
			bool checkNull = m_parameters[0].AllowNull;
			long nullvalue = m_parameters[0].NullValue.l;
			string sval = null;
			string sparam = null;
			DateTime? colTime = null;
			DateTime? compTime = null;

			// Reference date for the period-to-date operators.
			DateTime dtUpdated = DateTime.Now;

			// A long buffer serves plain integers as well as string addresses or indices and
			// DateTime ticks; _isString and _isDateTime, set in Exec, choose how a row is read.
			for (int ind = 0; ind < count; ind++)
			{
				// On cancel the loop stops at once, and entries of res from this row onward are
				// left as they were.
				if (Cancelling)
				{
					break;
				}
				// The starting value is the identity of the chosen conjunction, true for AND and
				// false for OR; so with no active condition every row gets 1 in AND mode and 0 in
				// OR mode.
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						// If the row, the parameter or both are null, only Equals and NotEquals
						// can pass: Equals when both are null, NotEquals when exactly one is;
						// every other operator yields false.
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							// The text is read unless the column holds unique strings and the
							// operator is Equals or NotEquals, in which case the stored index is
							// enough.
							if (_isString && (
								!_isUniqueString || !IsFastStringOperation(_conditions[condInd])))
							{
								sval = m_parameters[0].Source.Read(values[ind], out sval);
								sparam = (string)_conditions[condInd].Parameter;
							}
							long oval;
							long val;
							if (_isString && (
								!_isUniqueString || !IsFastStringOperation(_conditions[condInd])))
							{
								// Inequality conditions still needs to be compared in a culture dependent way
								oval = StringOperationNeedsCompare(_conditions[condInd]) ?  
									(!IsFastStringOperation (_conditions[condInd]) ? 
										string.Compare(sval, sparam, !_caseSensitive, _culture): 
										string.Compare(sval, sparam, _stringComparison)
									): 0;

								// With val set to 0, the switch tests the sign of the compare
								// result: row "b" against parameter "a" gives a positive oval, so
								// GreaterThan passes; for Contains and the later operators oval
								// and val are both 0 and the switch uses sval and sparam instead.
								val = 0;
							}
							else
							{
								// All other types are simply structurally compared, as integers
								oval = (long)values[ind];
								// The parameter must already be a long-convertible value, which
								// Exec ensures for dates, booleans and unique-string indices.
								val = (long)Convert.ChangeType(_conditions[condInd].Parameter, typeof(long));
								if (_isDateTime)
								{
									// colTime is set only for date columns, so for any other
									// column the period-to-date operators find it null and fail.
									colTime = new DateTime((long)values[ind]);
									if (!parameterNull)
									{
										// In this branch the parameter is never null, so each
										// period-to-date operator is anchored on the parameter's
										// date rather than on the current time.
										dtUpdated = new DateTime(val);
									}
								}
							}

							// A switch case that does not assign res1 leaves it true.
							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.Contains:
									// Contains and the other substring operators use
									// _stringComparison, so they honor case sensitivity but not
									// the column culture.
									res1 = sval != null && sval.IndexOf(sparam, _stringComparison) != -1;
									break;
								case ConditionOperator.DoesNotContain:
									res1 = sval != null && sval.IndexOf(sparam, _stringComparison) == -1;
									break;
								case ConditionOperator.BeginsWith:
									res1 = sval != null && sval.StartsWith(sparam, _stringComparison);
									break;
								case ConditionOperator.EndsWith:
									res1 = sval != null && sval.EndsWith(sparam, _stringComparison);
									break;
								case ConditionOperator.YearToDate:
									int fyStart = Meta.FiscalYearFirstMonth;
									// The fiscal year begins in FiscalYearFirstMonth; with a first
									// month of 4 and a parameter in month 2, the month is below
									// the start, so the range begins on day 1 of month 4 of the
									// previous year.
									int fyYear = dtUpdated.Month < fyStart ? dtUpdated.Year - 1 : dtUpdated.Year;
									compTime = new DateTime(fyYear, fyStart, 1);
									// Each period-to-date operator also requires that the row's
									// ticks (oval) not exceed the parameter's ticks (val), so the
									// range runs from the period start up to and including the
									// parameter instant.
									res1 = colTime != null && colTime >= compTime && oval <= val;
									break;
								case ConditionOperator.MonthToDate:
									// The range starts on day 1 of the parameter's month.
									compTime = new DateTime(dtUpdated.Year, dtUpdated.Month, 1);
									res1 = colTime != null && colTime >= compTime && oval <= val;
									break;
								case ConditionOperator.QuarterToDate:
									fyStart = Meta.FiscalYearFirstMonth;
									// Steps back to the first month of the fiscal quarter: with a
									// first month of 4 and a parameter in month 8, (8 - 4) mod 3
									// is 1, so the quarter starts in month 7.
									dtUpdated = dtUpdated.AddMonths(-Utils.Mod(dtUpdated.Month - fyStart, 3));
									compTime = new DateTime(dtUpdated.Year, dtUpdated.Month, 1);
									res1 = colTime != null && colTime >= compTime && oval <= val;
									break;
								case ConditionOperator.WeekToDate:
									// DayOfWeek is 0 for Sunday, so the week is counted from the
									// most recent Sunday on or before the parameter date.
									compTime = dtUpdated.AddDays(-(int)dtUpdated.DayOfWeek);
									res1 = colTime != null && colTime >= compTime && oval <= val;
									break;
								case ConditionOperator.None:
								// None and any operator not listed here leave res1 true, so they
								// pass every non-null row.
								default:
									break;
							}
							// Every active condition is evaluated; there is no early exit once the
							// outcome is decided.
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				// Each processed row gets exactly 1 or 0.
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Same row loop, null rule and AND/OR folding as the long overload, but with only the six
		/// comparison operators; Contains, the date operators and None fall to default and count as
		/// true.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			int nullvalue = m_parameters[0].NullValue.i;
			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							int oval = values[ind];
							// Convert.ChangeType throws when the parameter cannot become an int,
							// such as a value outside the int range or text that is not a number.
							int val = (int)Convert.ChangeType(_conditions[condInd].Parameter, typeof(int));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Identical to the int overload, working on 16-bit values and the short null sentinel.
		/// </summary>
		internal unsafe override void ApplyValues(short* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			short nullvalue = m_parameters[0].NullValue.s;
			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							short oval = values[ind];
							// A parameter outside the short range makes Convert.ChangeType throw
							// an OverflowException.
							short val = (short)Convert.ChangeType(_conditions[condInd].Parameter, typeof(short));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Identical to the int overload, working on signed bytes and the sbyte null sentinel.
		/// </summary>
		internal unsafe override void ApplyValues(sbyte* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			sbyte nullvalue = m_parameters[0].NullValue.ss;
			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							sbyte oval = values[ind];
							// A parameter outside -128 to 127 makes the conversion throw.
							sbyte val = (sbyte)Convert.ChangeType(_conditions[condInd].Parameter, typeof(sbyte));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Boolean columns compare here against the 0 or 1 that Exec put in place of a bool
		/// parameter.
		/// </summary>
		internal unsafe override void ApplyValues(byte* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			byte nullvalue = m_parameters[0].NullValue.b;

			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							byte oval = values[ind];
							// A parameter outside 0 to 255, such as 300, makes Convert.ChangeType
							// throw an OverflowException.
							byte val = (byte)Convert.ChangeType(_conditions[condInd].Parameter, typeof(byte));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Characters are compared by their numeric code, so GreaterThan means a higher code value,
		/// not culture order.
		/// </summary>
		internal unsafe override void ApplyValues(char* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			char nullvalue = m_parameters[0].NullValue.c;
			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							char oval = values[ind];
							// Convert.ChangeType turns a one-character string into that character,
							// while a longer string throws a FormatException.
							char val = (char)Convert.ChangeType(_conditions[condInd].Parameter, typeof(char));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Same structure as the int overload with double values; a null row is found by exact
		/// equality with the double sentinel.
		/// </summary>
		internal unsafe override void ApplyValues(double* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			double nullvalue = m_parameters[0].NullValue.d;
			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							double oval = values[ind];
							// Integer and string parameters become doubles here, so equality holds
							// only when the stored double is exactly that value.
							double val = (double)Convert.ChangeType(_conditions[condInd].Parameter, typeof(double));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Same structure as the double overload, working on single precision values and the float
		/// sentinel.
		/// </summary>
		internal unsafe override void ApplyValues(float* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			float nullvalue = m_parameters[0].NullValue.f;
			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							float oval = values[ind];
							// The parameter is rounded to float before comparing, so it is tested
							// at the same precision as the stored values.
							float val = (float)Convert.ChangeType(_conditions[condInd].Parameter, typeof(float));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// Same structure as the int overload with decimal values and the decimal null sentinel.
		/// </summary>
		internal unsafe override void ApplyValues(decimal* values, byte* res, long count)
		{
			bool checkNull = m_parameters[0].AllowNull;
			decimal nullvalue = m_parameters[0].NullValue.da;
			for (int ind = 0; ind < count; ind++)
			{
				if (Cancelling)
				{
					break;
				}
				bool result = _andConditions;
				for (int condInd = 0; condInd < _conditions.Length; condInd++)
				{
					if (_conditions[condInd].IsActive)
					{
						bool isNull = checkNull && values[ind] == nullvalue;
						bool parameterNull = _conditions[condInd].Parameter == null;
						ConditionOperator op = _conditions[condInd].Operator;
						if (isNull || parameterNull)
						{
							// If either of the two compared values are null but the other is not
							// (can't use single "or" as inequality between the two values always indicate inequality, 
							// we must use !=)
							bool conditionResult = 
								(op == ConditionOperator.Equals & isNull && parameterNull) ||
								(op == ConditionOperator.NotEquals && isNull != parameterNull);
							result = _andConditions ? (result && conditionResult) : (result || conditionResult);
						}
						else
						{
							decimal oval = values[ind];
							// A Guid parameter arrives here as the decimal Exec produced, so the
							// usual decimal operators compare it.
							decimal val = (decimal)Convert.ChangeType(_conditions[condInd].Parameter, typeof(decimal));

							bool res1 = true;
							switch (op)
							{
								case ConditionOperator.Equals:
									res1 = oval == val;
									break;
								case ConditionOperator.NotEquals:
									res1 = oval != val;
									break;
								case ConditionOperator.GreaterThan:
									res1 = oval > val;
									break;
								case ConditionOperator.LessThan:
									res1 = oval < val;
									break;
								case ConditionOperator.GreaterThanOrEqualTo:
									res1 = oval >= val;
									break;
								case ConditionOperator.LessThanOrEqualTo:
									res1 = oval <= val;
									break;
								case ConditionOperator.None:
								default:
									break;
							}
							result = _andConditions ? (result && res1) : (result || res1);
						}
					}
				}
				res[ind] = result ? (byte)1 : (byte)0;
			}
		}
	}
}
