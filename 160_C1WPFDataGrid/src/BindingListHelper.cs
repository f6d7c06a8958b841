/*
 * Builds a row-filter string in the ADO.NET DataView/DataColumn expression syntax (bracketed
 * column names, #date# literals, LIKE with * wildcards) from the grid's per-column filter states.
 * The public overload loops over the columns and calls the private overload once per column. The
 * private overload turns each of that column's filter entries into a clause according to its
 * filter type and operation. GetValue renders the literal values, and GetEscapedForLike
 * neutralizes the pattern characters in text that goes into a LIKE. The code keeps no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.WPF.DataGrid
{
    internal static class BindingListHelper
    {
        /// <summary>
        /// Columns whose expression is null or whitespace are skipped, and each remaining one is
        /// wrapped in parentheses. For example, column parts "A" and "B" with And give "(A) AND
        /// (B)". Any combination other than And, None included, joins with OR. An empty array gives
        /// "".
        /// </summary>
        internal static string GetBindingListFilterExpression(
            DataGridColumnValue<DataGridFilterState>[] filterDescriptions, 
            DataGridFilterCombination combination = DataGridFilterCombination.And)
        {
            string bindingListFilterExpression = "";
            // The flag turns true only after a non-empty part has been appended, so a skipped
            // first column never leaves a leading operator.
            bool combinateFilters = false;
            for (int i = 0; i < filterDescriptions.Count(); i++)
            {
                var filterDescription = filterDescriptions[i];
                string expr = GetBindingListFilterExpression(filterDescription);
                if (!DataValueUtils.EmptyOrSpaceString(expr))
                {
                    if (combinateFilters)
                    {
                        bindingListFilterExpression += combination == DataGridFilterCombination.And ? " AND " : " OR ";
                    }
                    bindingListFilterExpression += "(" + expr + ")";
                    combinateFilters = true;
                }
            }
            return bindingListFilterExpression;
        }

        /// <summary>
        /// Each filter entry of the column adds one clause. The separator comes from the entry
        /// being added: Or gives " OR " and any other value gives " AND ". The clauses are not
        /// parenthesised, so a mixed chain of AND and OR is grouped by the expression language's
        /// own precedence.
        /// </summary>
        private static string GetBindingListFilterExpression(DataGridColumnValue<DataGridFilterState> filterState)
        {
            string filterExpression = "";
            bool combinateFilterInfo = false;

            foreach(var filterInfo in filterState.Value.FilterInfo)
            {
                if (combinateFilterInfo)
                {
                    filterExpression += filterInfo.FilterCombination == DataGridFilterCombination.Or ? " OR " : " AND ";
                }

                // Square brackets let the member path contain spaces or other characters that the
                // expression parser would otherwise reject.
                string expressionMemberPart = "[" + filterState.Column.ActualFilterMemberPath + "]";

                // Invariant culture keeps number and date literals independent of the user's
                // locale, so 1.5 renders as "1.5" and not "1,5".
                var culture = System.Globalization.CultureInfo.InvariantCulture;
                var value = filterInfo.Value;

                var operation = filterInfo.FilterOperation;
                switch (filterInfo.FilterType)
                {
                    case(DataGridFilterType.CheckBox):
                        // The value must be a boxed bool. True gives "[Col]" and false gives "NOT
                        // [Col]".
                        filterExpression += (bool)value ? expressionMemberPart : "NOT " + expressionMemberPart;
                        break;

                    case(DataGridFilterType.MultiValue):
                        switch (operation)
                        {
                            case(DataGridFilterOperation.IsOneOf):
                                // The value must be a List<object>; other types make the cast
                                // return null.
                                var list = value as List<object>;
                                if (list.Count > 0)
                                {
                                    var lengthValues = list.Where(o => o != null).Select(
                                        o => GetValue(o, culture)).ToArray();
                                    // Null members become an IS NULL test and the others an IN
                                    // list. For example, {null, 3, "a"} gives "[Col] IS NULL OR
                                    // [Col] IN (3,'a')".
                                    if (list.Contains(null))
                                    {
                                        filterExpression += expressionMemberPart + " IS NULL";
                                        if (lengthValues.Count() > 0)
                                        {
                                            filterExpression += " OR ";
                                        }
                                    }
                                    if (lengthValues.Count() > 0)
                                    {
                                        filterExpression += expressionMemberPart +
                                            " IN (" + string.Join(",", lengthValues) + ")";
                                    }
                                }
                                else
                                {
                                    // An empty list matches nothing. All and None become the
                                    // constant expressions True and False.
                                    filterExpression += "False";
                                }
                                break;

                            case(DataGridFilterOperation.All):
                                filterExpression += "True";
                                break;

                            case(DataGridFilterOperation.None):
                                filterExpression += "False";
                                break;
                        }
                        break;

                    // Date and numeric filters share the comparison operators, and only GetValue
                    // differs in how the literal is written. For example, GreaterThanOrEqual with
                    // 10 gives "[Col] >= 10".
                    case(DataGridFilterType.DateTime):
                    case(DataGridFilterType.Numeric):
                        switch (operation)
                        {
                            case(DataGridFilterOperation.Equal):
                                filterExpression += expressionMemberPart + " = " + GetValue(value, culture);
                                break;

                            case(DataGridFilterOperation.GreaterThan):
                                filterExpression += expressionMemberPart + " > " + GetValue(value, culture);
                                break;

                            case(DataGridFilterOperation.GreaterThanOrEqual):
                                filterExpression += expressionMemberPart + " >= " + GetValue(value, culture);
                                break;

                            case(DataGridFilterOperation.LessThan):
                                filterExpression += expressionMemberPart + " < " + GetValue(value, culture);
                                break;

                            case(DataGridFilterOperation.LessThanOrEqual):
                                filterExpression += expressionMemberPart + " <= " + GetValue(value, culture);
                                break;

                            case(DataGridFilterOperation.NotEqual):
                                filterExpression += expressionMemberPart + " <> " + GetValue(value, culture);
                                break;
                        }
                        break;

                    case(DataGridFilterType.Text):
                        switch (operation)
                        {
                            // Convert to System.String lets text filters run on non-string
                            // columns. The value is escaped so quotes and wildcard characters are
                            // taken literally; = and <> only double the quotes.
                            case(DataGridFilterOperation.Contains):
                                // A null value makes GetEscapedForLike return null, and
                                // string.Format prints it as empty, so the pattern becomes '**'
                                // and matches every non-null converted value. For example, "50%"
                                // gives LIKE '*50[%]*'.
                                filterExpression += string.Format(
                                    "Convert({0}, 'System.String') LIKE '*{1}*'", 
                                    expressionMemberPart, GetEscapedForLike((string)value));
                                break;

                            case(DataGridFilterOperation.Equal):
                                // A null filter value is compared as the empty string ''.
                                filterExpression += string.Format(
                                    "Convert({0}, 'System.String') = '{1}'",
                                    expressionMemberPart, ((string)value ?? "").Replace("'", "''"));
                                break;

                            case(DataGridFilterOperation.NotEqual):
                                filterExpression += string.Format(
                                    "Convert({0}, 'System.String') <> '{1}'",
                                    expressionMemberPart, ((string)value ?? "").Replace("'", "''"));
                                break;

                            case(DataGridFilterOperation.StartsWith):
                                filterExpression += string.Format(
                                    "Convert({0}, 'System.String') LIKE '{1}*'",
                                    expressionMemberPart, GetEscapedForLike((string)value));
                                break;

                            case(DataGridFilterOperation.EndsWith):
                                filterExpression += string.Format(
                                    "Convert({0}, 'System.String') LIKE '*{1}'",
                                    expressionMemberPart, GetEscapedForLike((string)value));
                                break;
                        }
                        break;
                }
                combinateFilterInfo = true;
            }
            return filterExpression;
        }

        /// <summary>
        /// The value must not be null, because GetType is called on it; the multi-value branch
        /// removes nulls before calling here.
        /// </summary>
        private static string GetValue(object value, System.Globalization.CultureInfo culture)
        {
            string currentValue;
            // Numeric values are turned into strings through DataValueUtils.ConvertToType with the
            // culture passed in, so 1.5 becomes 1.5 without quotes.
            if (TypeEx.IsNumeric(value.GetType()))
            {
                DataValueUtils.ConvertToType(ref value, typeof(string), culture);
                currentValue = (string)value;
            }
            else if (value is DateTime)
            {
                // Dates are enclosed in # delimiters as date literals and formatted with the
                // culture's default date pattern.
                currentValue = string.Format("#{0}#", ((DateTime)value).ToString(culture));
            }
            else
            {
                // Any other value is quoted as a string literal with embedded quotes doubled, so
                // it's becomes 'it''s'.
                currentValue = string.Format("'{0}'", value.ToString().Replace("'", "''"));
            }

            return currentValue;
        }

        /// <summary>
        /// Produces text for use inside a LIKE pattern. The characters *, %, [ and ] are wrapped in
        /// brackets so they match literally, and a single quote is doubled. For example, "a*b'c"
        /// becomes "a[*]b''c". Null or empty input comes back unchanged.
        /// </summary>
        static string GetEscapedForLike(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            StringBuilder result = null;
            for (int i = 0; i < value.Length; i++)
            {
                char symbol = value[i];
                switch (symbol)
                {
                    case '*':
                    case '%':
                    case '[':
                    case ']':
                    case '\'':
                        if (result == null)
                            result = new StringBuilder(value, 0, i, value.Length + 2);
                        if (symbol == '\'')
                        {
                            result.Append("''");
                            break;
                        }
                        result.Append('[');
                        result.Append(symbol);
                        result.Append(']');
                        break;
                    default:
                        if (result != null)
                            result.Append(symbol);
                        break;
                }
            }
            if (result == null)
                return value;
            return result.ToString();
        }
    }
}
