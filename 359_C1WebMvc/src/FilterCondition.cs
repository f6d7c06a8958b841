/*
 * Tests one cell value against a single operator and operand, for ConditionFilter to combine with
 * a second condition. Text operators compare lower-cased string forms of both sides, while
 * equality and ordering operators use only the sign returned by ValueFilter.Compare.
 */
using C1.Web.Mvc.Grid;
using System;
using System.Globalization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a filter condition that applies to a <see cref="ColumnFilter"/>.
    /// </summary>
    public class FilterCondition
    {
        internal bool Apply(object value, string format)
        {
            // With no operator the condition is inactive and passes every value, so
            // ConditionFilter can ignore an unset condition.
            if (Operator == null)
                return true;

            string strColumn = null;
            string strValue = null;
            // Only the four text operators need the lower-cased strings, so they are built lazily
            // and the comparison operators skip the formatting work.
            Action init = () =>
            {
                strColumn = GetLowerString(value, format);
                strValue = GetLowerString(Value, format);
            };

            switch (Operator.Value)
            {
                case C1.Web.Mvc.Grid.Operator.BW: // Begin With
                    init();
                    // Example: cell "Apple" and Value "ap" become "apple" and "ap", so Begins With
                    // is true.
                    return strColumn != null && strValue != null
                        && strColumn.StartsWith(strValue);
                case C1.Web.Mvc.Grid.Operator.CT: // Contains
                    init();
                    return strColumn != null && strValue != null
                        && strColumn.Contains(strValue);
                case C1.Web.Mvc.Grid.Operator.EW: // End With
                    init();
                    return strColumn != null && strValue != null
                        && strColumn.EndsWith(strValue);
                // A null or unformattable side returns false here as well, so such a cell is
                // excluded even by Not Contains.
                case C1.Web.Mvc.Grid.Operator.NC: // Not Contains
                    init();
                    return strColumn != null && strValue != null
                        && !strColumn.Contains(strValue);
                case C1.Web.Mvc.Grid.Operator.EQ:
                    // The comparison operators depend only on the sign of ValueFilter.Compare: EQ
                    // passes on zero, GE on zero or more, and so on; any other operator value
                    // passes.
                    return ValueFilter.Compare(value, Value, format) == 0;
                case C1.Web.Mvc.Grid.Operator.GE:
                    if (ValueFilter.Compare(value, Value, format) >= 0)
                        return true;
                    else
                        return false;
                case C1.Web.Mvc.Grid.Operator.GT:
                    if (ValueFilter.Compare(value, Value, format) > 0)
                        return true;
                    else
                        return false;
                case C1.Web.Mvc.Grid.Operator.LE:
                    if (ValueFilter.Compare(value, Value, format) <= 0)
                        return true;
                    else
                        return false;
                case C1.Web.Mvc.Grid.Operator.LT:
                    if (ValueFilter.Compare(value, Value, format) < 0)
                        return true;
                    else
                        return false;
                case C1.Web.Mvc.Grid.Operator.NE:
                    return ValueFilter.Compare(value, Value, format) != 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns null for null input and for values that are neither strings nor IFormattable;
        /// strings are lowered as they are and ignore the format. Example: int 42 with a null
        /// format gives "42", which Contains "4" matches.
        /// </summary>
        private static string GetLowerString(object value, string format)
        {
            if (value == null)
                return null;

            var s = value as string;
            if (s != null)
                return s.ToLower();

            var f = value as IFormattable;
            if (f == null)
                return null;

            return f.ToString(format, CultureInfo.CurrentCulture).ToLower();
        }

        internal FilterCondition()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the operator to use in the filter.
        /// </summary>
        public Operator? Operator { get; set; }

        /// <summary>
        /// Gets or sets the value to be compared. Type must be the same as the bound column.
        /// </summary>
        public object Value { get; set; }
    }
}
