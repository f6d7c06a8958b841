/*
 * Holds one operator and parameter pair of a pivot filter and tests values against it. The owning
 * C1FlexPivotFilter calls Apply for each value and combines two of these conditions, and it
 * re-raises their PropertyChanged events under the name Condition1 or Condition2. Apply lets every
 * value pass when the operator is None, settles null and DBNull cases before any comparison, and
 * sends ordering and equality operators to CompareTo. The text operators instead match on ToString
 * with an invariant-culture, case-insensitive comparison.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.FlexPivot
{
    /// <summary>
    /// Represents a filter condition for one <see cref="C1FlexPivotField"/> field.
    /// </summary>
    public class FilterCondition : INotifyPropertyChanged
    {
        //--------------------------------------------------------------
        // ** fields
        const StringComparison STR_CMP = StringComparison.InvariantCultureIgnoreCase;
        /// <summary>
        /// Filter that created this condition; Clone passes the new filter together with the
        /// condition being copied.
        /// </summary>
        C1FlexPivotFilter _filter;
        ConditionOperator _op;
        object _parm;

        // ** ctors

        internal FilterCondition(C1FlexPivotFilter filter, FilterCondition cond)
        {
            _filter = filter;
            // A null source leaves the operator and parameter at their default values.
            if (cond != null)
            {
                _parm = cond.Parameter;
                _op = cond.Operator;
            }
        }
        internal FilterCondition(C1FlexPivotFilter filter)
            : this(filter, null)
        {
        }

        /// <summary>
        /// Gets a value that indicates whether this condition is active (not <b>ConditionOperator.None</b>).
        /// </summary>
        public bool IsActive
        {
            get { return _op != ConditionOperator.None; }
        }

        /// <summary>
        /// Gets or sets a <see cref="ConditionOperator"/> that specifies how the value is to
        /// be compared against the <see cref="Parameter"/>.
        /// </summary>
        public ConditionOperator Operator
        {
            get { return _op; }
            set
            {
                // Setting the same operator again raises no event, so the owning filter is not
                // marked as changed.
                if (value != _op)
                {
                    _op = value;
                    OnPropertyChanged("Operator");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets an object to compare against the value being filtered.
        /// </summary>
        public object Parameter
        {
            get { return _parm; }
            set
            {
                // This is a reference comparison on object, so assigning an equal but separately
                // boxed value (such as 5 again) still raises the event.
                if (value != _parm)
                {
                    _parm = value;
                    OnPropertyChanged("Parameter");
                }
            }
        }

        /// <summary>
        /// Sets the <see cref="Operator"/> property to (<b>ConditionOperator.None</b>).
        /// </summary>
        public void Clear()
        {
            // The operator is reset before the parameter, so listeners can see up to two events.
            Operator = ConditionOperator.None;
            Parameter = null;
        }

        public bool Apply(object value)
        {
            // An inactive condition never excludes anything, which is why Apply on the filter can
            // call Condition2.Apply without checking it.
            if (_op == ConditionOperator.None)
            {
                return true;
            }

            // handle nulls
            var null1 = value == null || value == DBNull.Value;
            var null2 = _parm == null || _parm == DBNull.Value;
            // When either side is null, only two cases pass: Equals with both sides null, and
            // NotEquals with exactly one side null. For example, null NotEquals 5 is true, but
            // null GreaterThan 5 is false.
            if (null1 || null2)
            {
                return _op == ConditionOperator.Equals && null1 && null2 
                    || _op == ConditionOperator.NotEquals && null1 != null2;
            }

            // do comparison
            switch (_op)
            {
                case ConditionOperator.None:
                    return true;
                case ConditionOperator.Equals:
                    // Equality ignores case ordinally, so "abc" equals "ABC".
                    return CompareTo(value, _parm, StringComparison.OrdinalIgnoreCase) == 0;
                case ConditionOperator.NotEquals:
                    return CompareTo(value, _parm, StringComparison.OrdinalIgnoreCase) != 0;
                case ConditionOperator.GreaterThan:
                    return CompareTo(value, _parm, STR_CMP) > 0;
                case ConditionOperator.LessThan:
                    return CompareTo(value, _parm, STR_CMP) < 0;
                case ConditionOperator.GreaterThanOrEqualTo:
                    return CompareTo(value, _parm, STR_CMP) >= 0;
                case ConditionOperator.LessThanOrEqualTo:
                    return CompareTo(value, _parm, STR_CMP) <= 0;

                case ConditionOperator.Contains:
                    // Numbers are matched by their text, so 123 Contains "2" is true.
                    return (value == null ? string.Empty : value.ToString()).IndexOf(_parm.ToString(), STR_CMP) > -1;
                case ConditionOperator.DoesNotContain:
                    return (value == null ? string.Empty : value.ToString()).IndexOf(_parm.ToString(), STR_CMP) < 0;
                case ConditionOperator.BeginsWith:
                    return (value == null ? string.Empty : value.ToString()).StartsWith(_parm.ToString(), STR_CMP);
                case ConditionOperator.EndsWith:
                    return (value == null ? string.Empty : value.ToString()).EndsWith(_parm.ToString(), STR_CMP);
            }
            // Any operator not listed above lets the value pass.
            return true;
        }
        /// <summary>
        /// Returns a negative, zero or positive result. A null side sorts first, so null against 1
        /// gives -1.
        /// </summary>
        static int CompareTo(object v1, object v2, StringComparison strCmp)
        {
            var null1 = v1 == null || v1 == DBNull.Value;
            var null2 = v2 == null || v2 == DBNull.Value;
            if (null1 || null2)
            {
                if (null1 && null2) return 0;
                return null1 ? -1 : 1;
            }

            // compare strings
            var s1 = v1 as string;
            if (s1 != null)
            {
                // When the value is a string, the parameter is compared as text, so "10" against
                // the number 9 is negative because "1" sorts before "9".
                return string.Compare(s1, v2.ToString(), strCmp);
            }

            // handle string/number comparisons
            if (v1 is decimal && !(v2 is decimal))
            {
                // A decimal on only one side is converted to double, so 2.5m against 3.0 compares
                // as two doubles and gives -1.
                v1 = Convert.ChangeType(v1, typeof(double), CultureInfo.InvariantCulture);
            }
            else if (v2 is decimal && !(v1 is decimal))
            {
                v2 = Convert.ChangeType(v2, typeof(double), CultureInfo.InvariantCulture);
            }

            // compare using IComparable
            try
            {
                var c1 = v1 == null && v2 is string ? string.Empty : v1;
                // A value that is not IComparable is compared through its string form.
                var icmp = c1 is IComparable ? c1 as IComparable : c1.ToString();
                // Built-in CompareTo throws when the other type differs. For example, int 5
                // against long 5 throws here and is then handled below.
                return icmp.CompareTo(v2);
            }
            catch (Exception)
            {
                // When the types cannot be compared directly, compare as numbers if both sides
                // convert to double, else compare their text.
                double d1, d2;
                if (double.TryParse(Convert.ToString(v1, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d1) &&
                    double.TryParse(Convert.ToString(v2, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d2))
                {
                    // For example, int 5 against the string "5.0" parses to 5 and 5 and returns 0.
                    return d1.CompareTo(d2);
                }
                // Reached when either side fails to parse as a number, such as a date compared
                // with non-numeric text.
                return string.Compare(v1.ToString(), v2.ToString(), strCmp);
            }
        }

        /// <summary>
        /// Occurs when a <see cref="FilterCondition"/> property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // There is no batching here; each change is raised at once, and the owning filter
            // decides whether to delay it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
