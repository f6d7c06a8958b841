/*
 * Builds a filter expression in ADO.NET DataView RowFilter syntax from the filter settings of a
 * C1TrueDBGrid's columns. A caller passes each display column to AddColumnFilter. That method
 * turns the column's filter text or multi-select values into one condition through
 * BuildTextFilter, and appends the string from c().a(...) when HasButtonFilter holds. Column
 * conditions are ANDed into the shared _filter buffer, and GetFilterExpression returns the
 * accumulated text. Within a column, values are ORed, gathered into an IN list or turned into
 * half-open ranges, and an IS NULL branch is added when empty values were dropped.
 */
using System;
using System.Data;
using System.Collections.Generic;
using C1.Win.C1TrueDBGrid;
using System.Globalization;
using System.Text;

#region ControlInternal

namespace Grid.Editing
{
	internal class SqlFilterBuilder : DisplayColumnFilter
	{
		// Properties
		// Methods
		
		private C1TrueDBGrid m_grid;
		/// <summary>
		/// Accumulates the conditions of every column added so far, joined by " AND ". Nothing
		/// shown clears it, so each AddColumnFilter call only extends it.
		/// </summary>
		private StringBuilder _filter = new StringBuilder();

		internal SqlFilterBuilder(C1TrueDBGrid parentGrid)
			: base()
		{
			this.m_grid = parentGrid;
		}

        /// <summary>
        /// Fills valueList with the column's filter values. In multi-select mode FilterText is
        /// split on FilterSeparator, so "a,b" with ',' gives two entries. Otherwise the whole
        /// FilterText is one entry.
        /// </summary>
        internal static void CollectFilterValues(C1DataColumn column, List<Object> valueList) {
			if (column.FilterMultiSelect) {
				if (column.FilterText.Length > 0) {
					string[] strAry = column.FilterText.Split(column.FilterSeparator);
					foreach (string str in strAry) {
						valueList.Add(str);
					}
				}
			} else {
				if (column.FilterText != "") {
					valueList.Add(column.FilterText);
				}
			}

			// FilterBar
			if (column.ActiveFilter != null) {
				// A non-null ActiveFilter takes precedence: any values taken from FilterText are
				// discarded before the list is handed to ActiveFilter.a.
				valueList.Clear();
				column.ActiveFilter.a(valueList);
			}
		}
		
		/// <summary>
		/// Return Escaped String
		/// </summary>
		/// <param name="s"></param>
		/// <param name="escapeChars"></param>
		internal static string EscapeFilterValue(string s, string escapeChars)
		{
			StringBuilder builder = new StringBuilder(s);
			// Brackets are escaped first, so that the bracket wrapping added below is not itself
			// rewritten. Each '[' or ']' becomes a three-character bracketed form, and i is moved
			// past the inserted characters. For example, "a[b" becomes "a[[]b".
			for (int i = 0; i < builder.Length; i++)
			{
				string fix = string.Empty;
				switch (builder[i])
				{
					case '[':
						fix = "[[]";
						break;
					case ']':
						fix = "[]]";
						break;
				}

				if (fix.Length > 0)
				{
					builder.Remove(i, 1);
					builder.Insert(i, fix);
					i += 2;
				}
			}

			// Each character listed in escapeChars is wrapped in brackets, so '*' becomes "[*]"
			// and matches literally inside a LIKE pattern.
			foreach (char c in escapeChars)
				builder.Replace(c.ToString(), "[" + c + "]");

			// essential step
			builder.Replace("'", "''");
			return builder.ToString();
		}

		private string EscapeQuotes(string s)
		{
			return s.Replace("'", "''");
		}

		private bool HasTextFilter(C1DisplayColumn cd)
		{
			// True when the data column has filter text, or when the column's c() object exists
			// and its d() returns true. The casts throw InvalidCastException if the display column
			// is not a SortableColumn.
			return (cd.DataColumn != null && cd.DataColumn.FilterText != "") ||
				(((SortableColumn)cd).c() != null && ((SortableColumn)cd).c().d());
		}
		
		private bool HasButtonFilter(C1DisplayColumn cd)
		{
			return ((SortableColumn)cd).c() != null &&
				((SortableColumn)cd).c().e();
		}

		/// <summary>
		/// Return Yes if arraylist has been change
		/// </summary>
		/// <param name="list"></param>
		/// <param name="nullString"></param>
		/// <returns></returns>
		internal static bool RemoveEmptyValues(List<Object> list, string nullString)
		{
			bool changed = false;
			int p = 0;
			if (list == null)
				return false;
			// p only advances when nothing was removed, because RemoveAt shifts the next item into
			// slot p. A null list returns false.
			while (p < list.Count)
			{
				// A value counts as empty when it is null, DBNull, an empty string, or equal to
				// the grid's NullString text. The caller turns a true result into an IS NULL
				// branch.
				if (list[p] == null || list[p].ToString() == "" || list[p] == DBNull.Value || list[p].ToString() == nullString)
				{
					list.RemoveAt(p);
					changed = true;
					continue;
				}
				p++;
			}
			return changed;
		}
		
		/// <summary>
		/// div carries BuildTextFilter's isLike flag. An explicit non-LIKE operator yields "[F] op
		/// 'val'". A LIKE operator goes through GetLikeClause. With no operator, the filter bar
		/// gives a prefix match, so "ab" becomes "[F] LIKE 'ab*'", and otherwise the result is "[F]
		/// = 'val'".
		/// </summary>
		private void AppendStringCondition(StringBuilder builder, C1DataColumn dc, string val, bool div)
		{
			if (builder.Length > 0) builder.Append(" OR ");
			builder.AppendFormat("[{0}]", dc.DataField);
			if (dc.FilterOperator.Length > 0 && !div)
			{
				builder.AppendFormat(" {0} '{1}'", dc.FilterOperator, EscapeQuotes(val));
			}
			else
			{
                if (div)
                    builder.Append(GetLikeClause(dc, val));
                else
                {
                    if (m_grid != null && m_grid.FilterBar)
                        builder.AppendFormat(" LIKE '{0}*'", SqlFilterBuilder.EscapeFilterValue(val, dc.FilterEscape));
                    else
                        builder.AppendFormat(" = '{0}'", EscapeQuotes(val));
                }
            }
                
		}

		/// <summary>
		/// Wildcards come either from the operator or from the value itself. For example, with
		/// operator "%like" and value "abc%", the prefix comes from the operator and the trailing
		/// '%' is moved to the suffix, giving " LIKE '%abc%'". A value of just "%" becomes the
		/// prefix, leaving an empty body.
		/// </summary>
		private string GetLikeClause(C1DataColumn dc, string val)
		{
            string op = val;
            string prefix = "";
            string suffix = "";
            if (op.Length > 0)
            {
                prefix = (dc.FilterOperator.StartsWith("%")) ? "%" : "";
                suffix = (dc.FilterOperator.EndsWith("%")) ? "%" : "";
                if (op.StartsWith("%") && prefix == "")
                {
                    prefix = "%";
                    op = op.Substring(1);
                }

                // The Length > 1 test keeps a lone '%' from being treated as both a leading and a
                // trailing wildcard.
                if (op.Length > 1 && op.EndsWith("%") && suffix == "")
                {
                    suffix = "%";
                    op = op.Substring(0, op.Length - 1);
                }
            }

            return String.Format(" LIKE '{0}{1}{2}'", prefix, SqlFilterBuilder.EscapeFilterValue(op, dc.FilterEscape), suffix);
		}


		/// <summary>
		/// Treats a format as date-only when it is "d", or when it has a y, d or M pattern letter
		/// and no h, H, m or s. Since 'M' is month and 'm' is minute, "dd/MM/yyyy" is date-only and
		/// "yyyy-MM-dd HH:mm" is not.
		/// </summary>
		internal static bool IsDateFormat(string numberFormat)
		{
			return numberFormat == "d" ||
				((numberFormat.Contains("y") || numberFormat.Contains("d") || numberFormat.Contains("M")) &&
				 (!numberFormat.Contains("h") && !numberFormat.Contains("H") && !numberFormat.Contains("m") && !numberFormat.Contains("s")));
		}
		
		private void AppendDateCondition(StringBuilder builder, C1DataColumn dc, string val, bool div)
		{
			string op = dc.FilterOperator == "" ? "=" : dc.FilterOperator;

			DateTime dt;
			try
			{
                // The value is tried against the column's NumberFormat first, and then with a
                // general current-culture conversion. If both fail, the value adds nothing to the
                // filter.
                if (!DateTime.TryParseExact(val, dc.NumberFormat, CultureInfo.CurrentCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dt))
                    dt = Convert.ToDateTime(val, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				return;
			}

			string val2 = dt.ToString(CultureInfo.InvariantCulture);

			// The date is written with the invariant short date pattern, which the RowFilter #...#
			// literal reads, whenever the value carries no time of day.
			if (IsDateFormat(dc.NumberFormat) || (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0 && dt.Millisecond == 0))
				val2 = dt.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);

			string val3;
			// The exclusive upper bound is one day later for whole-day matches and one second
			// later otherwise. For example, midnight of day D gives "[F] >= #D# AND [F] < #D+1#",
			// which matches every time within that day.
			if ((IsDateFormat(dc.NumberFormat) && op == "=") || (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0 && dt.Millisecond == 0))
				val3 = dt.AddDays(1).ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
			else
				val3 = dt.AddSeconds(1).ToString(CultureInfo.InvariantCulture);

			if (builder.Length > 0) builder.Append(" OR ");
			builder.AppendFormat("([{0}] >= #{1}# AND [{0}] < #{2}#)", dc.DataField, val2, val3);
		}
		
		/// <summary>
		/// When other conditions exist, they are parenthesised and ORed with the null test, then
		/// the whole is wrapped again. Builder "FALSE" becomes "((FALSE) OR ([F] IS NULL))". String
		/// columns also match the empty string.
		/// </summary>
		private void AppendNullCondition(StringBuilder builder, C1DataColumn dc)
		{
			bool isAnded = false;
			if (builder.Length != 0)
			{
				builder.Insert(0, "(");
				builder.Append(") OR ");
				isAnded = true;
			}

			if (TypeCode.String == Type.GetTypeCode(dc.DataType))
				builder.AppendFormat("([{0}] IS NULL OR [{0}] = '')", dc.DataField, builder);
			else
				builder.AppendFormat("([{0}] IS NULL)", dc.DataField, builder);
			
			if (isAnded)
			{
				builder.Insert(0, "(");
				builder.Append(")");
			}
		}
		
		private void BuildTextFilter(C1DisplayColumn cd)
		{
			// NullString is the text that RemoveEmptyValues treats as an empty value.
			string nullString = cd.vx.yr.NullString;

			C1DataColumn dc = cd.DataColumn;
			List<object> valueList = new List<object>();
			SqlFilterBuilder.CollectFilterValues(dc, valueList);
			
			bool AddNullCondition = SqlFilterBuilder.RemoveEmptyValues(valueList, nullString);
			
			StringBuilder builder = new StringBuilder();

			// Determine Immediate Equals Condition
			bool hasImmediateEq = (valueList.Count > 0) && ((dc.FilterMultiSelect && dc.FilterOperator.Length == 0) || (string.Compare(dc.FilterOperator, "in", true) == 0));
			bool isLike = (
				string.Compare(dc.FilterOperator, "like", true) == 0 ||
				string.Compare(dc.FilterOperator, "%like", true) == 0 ||
				string.Compare(dc.FilterOperator, "like%", true) == 0 ||
				string.Compare(dc.FilterOperator, "%like%", true) == 0
				);

			string filterOp = "=";
			if (dc.FilterOperator.Length > 0)
			{
				filterOp = dc.FilterOperator;
			}

			// No usable values means the column matches no rows, unless a null branch is added
			// below.
			if (valueList.Count == 0)
			{
				builder.Append("FALSE");
			}
			else
			{
				foreach (object o in valueList)
				{
					string f;
					if (o == null)
						f = string.Empty;
					else
						f = o.ToString();

					// With value translation on, f is passed to ValueItems.a and replaced through
					// its out parameter. The value is skipped when that call returns false and the
					// grid allows filtering.
					if (dc.ValueItems.Translate)
					{
						if (!dc.ValueItems.a(f, out f) && m_grid != null && m_grid.AllowFilter)
						{
							continue;
						}
					}
					else
					{
						// Otherwise, when cd.vx.ys contains f, f is replaced by the key found at
						// the matching index in ys.
						if ((cd.vx.ys != null) && cd.vx.ys.ContainsValue(f))
						{
							int index = -1;

							if (o is String)
							{
								index = cd.vx.ys.IndexOfValue((String)o);
							}
							else
							{
								index = cd.vx.ys.IndexOfKey(o);
							}

							if (index >= 0)
								f = Convert.ToString(cd.vx.ys.GetKey(index));
						}
					}

                    
                    if (dc.FilterDropdown && f == dc.FilterDropdownText)
                        continue;

					// Each case checks the text against the column type and normalises it to an
					// invariant-culture literal. Text that does not convert skips only that value,
					// so the other values still filter.
					switch (Type.GetTypeCode(dc.DataType))
					{
						case TypeCode.String:
							if (!hasImmediateEq)
							{
								AppendStringCondition(builder, dc, f, isLike);
								continue;
							}
							else
							{
								f = string.Format("'{0}'", EscapeQuotes(f));
							}
							break;
						case TypeCode.DateTime:
							if (!hasImmediateEq)
							{
								AppendDateCondition(builder, dc, f, isLike);
								continue;
							}
							else
							{
								DateTime dt;
								try
								{
                                    dt = Convert.ToDateTime(f, CultureInfo.CurrentCulture);
								}
								catch (Exception)
								{
									continue;
								}

								string val = dt.ToString(CultureInfo.InvariantCulture);
                                if (IsDateFormat(dc.NumberFormat) || (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0 && dt.Millisecond == 0))
									val = dt.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);

								f = "#" + val + "#";
							}
							break;
						// Booleans are only validated, and f keeps its original text, so "True"
						// yields "[F] = True".
						case TypeCode.Boolean:
							{
								try
								{
                                    Convert.ToBoolean(f, CultureInfo.CurrentCulture);
								}
								catch (Exception)
								{
									continue;
								}
							}
							break;
						case TypeCode.Decimal:
							{
								decimal v;
								try
								{
                                    v = Convert.ToDecimal(f, CultureInfo.CurrentCulture);
								}
								catch (Exception)
								{
									continue;
								}
								// With "=" and no decimal separator in the text, a whole number
								// becomes a one-unit range. For example, "10" gives "([F] >= 10
								// AND [F] < 11)", so stored values such as 10.25 still match.
								if (!hasImmediateEq && filterOp == "=" && !f.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
								{
									f = Convert.ToString(v, CultureInfo.InvariantCulture);
									if (builder.Length != 0) builder.Append(" OR ");
									builder.AppendFormat("([{0}] >= {1}  AND [{0}] < {2})", dc.DataField, Convert.ToString(Decimal.Ceiling(v), CultureInfo.InvariantCulture),
										Convert.ToString(Decimal.Add(Decimal.Ceiling(v), Decimal.One), CultureInfo.InvariantCulture));
									continue;
								}
								f = Convert.ToString(v, CultureInfo.InvariantCulture);
							}
							break;
						case TypeCode.Double:
							{
								double v;
								try
								{
                                    v = Convert.ToDouble(f, CultureInfo.CurrentCulture);
								}
								catch (Exception)
								{
									continue;
								}
								if (!hasImmediateEq && filterOp == "=" && !f.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
								{
									f = Convert.ToString(v, CultureInfo.InvariantCulture);
									if (builder.Length != 0) builder.Append(" OR ");
									builder.AppendFormat("([{0}] >= {1} AND [{0}] < {2})", dc.DataField,
										Convert.ToString(Math.Ceiling(v), CultureInfo.InvariantCulture),
										Convert.ToString(Math.Ceiling(v) + 1, CultureInfo.InvariantCulture));
									continue;
								}
								f = Convert.ToString(v, CultureInfo.InvariantCulture);
							}
							break;
						case TypeCode.Int16:
						case TypeCode.Int32:
							{
								int v;
								try
								{
                                    v = Convert.ToInt32(f, CultureInfo.CurrentCulture);
								}
								catch (Exception)
								{
									continue;
								}
								f = Convert.ToString(v, CultureInfo.InvariantCulture);
							}
							break;
						case TypeCode.Single:
							{
								float v;
								try
								{
                                    if (f.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
										v = Convert.ToSingle(f, CultureInfo.CurrentCulture); // Fixes decimal separator issues, see examples with filter "10,5"
									else
										v = Convert.ToSingle(f, CultureInfo.InvariantCulture);
								}
								catch (Exception)
								{
									continue;
								}
								if (!hasImmediateEq && filterOp == "=" && !f.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
								{
									f = Convert.ToString(v, CultureInfo.InvariantCulture);
									if (builder.Length != 0) builder.Append(" OR ");
									builder.AppendFormat("([{0}] >= {1} AND [{0}] < {2})", dc.DataField,
										Convert.ToString(Math.Ceiling((double)v), CultureInfo.InvariantCulture),
										Convert.ToString(Math.Ceiling((double)v) + 1, CultureInfo.InvariantCulture));
									continue;
								}
								f = Convert.ToString(v, CultureInfo.InvariantCulture);
							}
							break;
						case TypeCode.Int64:
							{
								long v;
								try
								{
                                    v = Convert.ToInt64(f, CultureInfo.CurrentCulture);
								}
								catch (Exception)
								{
									continue;
								}
								f = Convert.ToString(v, CultureInfo.InvariantCulture);
							}
							break;
						default:
							{
								// A TimeSpan is written as an ISO 8601 style duration and compared
								// with the column converted to string. For example, 1.02:30:00
								// becomes 'P1DT2H30M', and -00:00:05 becomes '-PT5S'. Other
								// unlisted types keep f unchanged.
								if (dc.DataType == typeof(TimeSpan))
								{
									TimeSpan ts;
									if (TimeSpan.TryParse(f, out ts))
									{
										string ticksPrefix = ts.Ticks < 0 ? "-" : string.Empty;
										string timeString = string.Empty;
										if (ts.Days != 0)
										{
											timeString += String.Format("{0}D", Math.Abs(ts.Days));
										}

										if (ts.Hours != 0 || ts.Minutes != 0 || ts.Seconds != 0 || ts.Milliseconds != 0)
										{
											timeString += ("T");
											if (ts.Hours != 0)
											{
												timeString += String.Format("{0}H", Math.Abs(ts.Hours));
											}
											if (ts.Minutes != 0)
											{
												timeString += String.Format("{0}M", Math.Abs(ts.Minutes));
											}
											double sec = ts.Seconds;
											sec += ts.Milliseconds / 1000.0;
											if (sec != 0)
											{
												timeString += String.Format(CultureInfo.InvariantCulture, "{0}S", Math.Abs(sec));
											}
										}
										f = string.Format("'{0}P{1}'", ticksPrefix, timeString);
									}
									else
									{
										f = string.Format("'{0}'", EscapeQuotes(f));
									}
								}
							}
							break;
					}

					if (!hasImmediateEq)
					{
						if (builder.Length != 0) builder.Append(" OR ");

						// LIKE on a non-string column compares the column converted to
						// System.String, so numbers and dates can still be matched by pattern.
						if (isLike && dc.DataType != typeof(string))
							builder.AppendFormat("CONVERT([{0}], System.String) {1}", dc.DataField, GetLikeClause(dc, f));
						else if (dc.DataType != typeof(TimeSpan))
							builder.AppendFormat("[{0}] {1} {2}", dc.DataField, filterOp, f);
						else
							builder.AppendFormat("CONVERT([{0}], System.String) {1} {2}", dc.DataField, filterOp, f);
					}
					else
					{
						if (builder.Length != 0) builder.Append(",");
						builder.Append(f);
					}
				}
			}

			if (!hasImmediateEq)
			{
                // Several ORed values are parenthesised so that the null branch and the outer AND
                // joins keep the intended grouping.
                if (valueList.Count > 1 && builder.Length > 0) {
					builder.Insert(0, "(");
					builder.Append(")");
				}
			}
			else
			{
				if (builder.Length != 0)
				{
					if (dc.DataType != typeof(TimeSpan))
						builder.Insert(0, string.Format("[{0}] IN (", dc.DataField));
					else
						builder.Insert(0, string.Format("CONVERT([{0}], System.String) IN (", dc.DataField));
					builder.Append(")");
				}
			}

			if (AddNullCondition)
			{
				AppendNullCondition(builder, dc);
			}

			// The finished column condition joins the shared _filter through AppendFilter, where
			// empty text adds nothing.
			AppendFilter(builder.ToString());
		}
		
		private void AppendFilter(string source)
		{
			if (!string.IsNullOrEmpty(source))
			{
				if (_filter.Length > 0)
				{
					_filter.Append(" AND ");
				}
				_filter.Append(source);
			}
		}
		
		/// <summary>
		/// The expression comes from the column's c().a(...), given the data field and data type.
		/// Empty results are ignored, like in AppendFilter.
		/// </summary>
		private void AppendButtonFilter(C1DisplayColumn cd)
		{
			string expr = ((SortableColumn)cd).c().a(cd.DataColumn.DataField, cd.DataColumn.DataType);
			if (!string.IsNullOrEmpty(expr))
			{
				if (_filter.Length > 0)
				{
					_filter.Append(" AND ");
				}
				_filter.Append(expr);
			}
		}

		private bool HasFilterText(C1DisplayColumn cd)
		{
			return !string.IsNullOrEmpty(cd.DataColumn.FilterText);
		}

		private void ApplyTextFilter(C1DisplayColumn cd)
		{
			BuildTextFilter(cd);
		}

		/// <summary>
		/// Must be called once for each filtered column before GetFilterExpression. A column with
		/// both kinds of filter adds two ANDed conditions.
		/// </summary>
		internal void AddColumnFilter(C1DisplayColumn cd)
		{
			if (HasTextFilter(cd))
			{
				BuildTextFilter(cd);
			}
			if (HasButtonFilter(cd))
			{
				AppendButtonFilter(cd);
			}
		}

		/// <summary>
		/// Returns every column condition added so far. It is empty when no column produced a
		/// condition.
		/// </summary>
		public override string GetFilterExpression()
		{
			return this._filter.ToString();
		}
	}
} // namespace Grid.Editing
#endregion
