using System;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Provides conditional filtering on grid cell contents.
    /// </summary>
    public class Condition
    {
        #region Constants

        const StringComparison _comparison = StringComparison.OrdinalIgnoreCase;

        #endregion

        #region Private vars

        ConditionFilter _filter;
        ConditionOperator _op;
        object _parm;

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Condition"/> class.
        /// </summary>
        /// <param name="filter">Condition filter that owns this object.</param>
        /// <param name="cw">Condition used to initialize the new instance.</param>
        internal Condition(ConditionFilter filter, Condition cw)
        {
            _filter = filter;
            if (cw != null)
            {
                _parm = cw.Parameter;
                _op = cw.Operator;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Condition"/> class.
        /// </summary>
        /// <param name="filter">Condition filter that owns this object.</param>
        internal Condition(ConditionFilter filter)
            : this(filter, null)
        {
        }
        #endregion

        #region Object Model

        /// <summary>
        /// Gets a value indicating whether the filter condition is active.
        /// </summary>
        public bool IsActive
        {
            // Both parts must be set. A condition with an operator but a null parameter is
            // inactive and passes every value.
            get { return _parm != null && _op != ConditionOperator.None; }
        }

        /// <summary>
        /// Gets or sets the filter condition operator.
        /// </summary>
        public ConditionOperator Operator
        {
            get { return _op; }
            set { _op = value; }
        }

        /// <summary>
        /// Gets or sets the filter condition parameter.
        /// </summary>
        public object Parameter
        {
            get { return _parm; }
            set { _parm = value; }
        }

        /// <summary>
        /// Resets the filter condition.
        /// </summary>
        public void Clear()
        {
            Operator = ConditionOperator.None;
            Parameter = null;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Returns a value indicating whether a value passes the filter condition.
        /// </summary>
        /// <param name="value">Object being tested.</param>
        /// <returns>
        /// True if the object just tested will be included in the list; otherwise,
        /// if the object should be filtered, it returns false.
        /// </returns>
        public bool Apply(object value)
        {
            // inactive conditions always pass
            if (_parm == null || _op == ConditionOperator.None)
                return true;

            // empty values don't pass
            if (value == null)
                return false;

            // test condition
            switch (_op)
            {
                case ConditionOperator.None:            // no test
                    return true;
                case ConditionOperator.Equals:          // equals
                    return OpCompare(value, _parm) == 0;
                case ConditionOperator.NotEquals:       // not equals
                    return OpCompare(value, _parm) != 0;
                case ConditionOperator.GreaterThan:     // greater
                    return OpCompare(value, _parm) > 0;
                case ConditionOperator.LessThan:        // less
                    return OpCompare(value, _parm) < 0;
                case ConditionOperator.GreaterThanOrEqualTo: // greater or equal
                    return OpCompare(value, _parm) >= 0;
                case ConditionOperator.LessThanOrEqualTo: // less or equal
                    return OpCompare(value, _parm) <= 0;
                case ConditionOperator.Contains:        // contains
                    // Text operators use ordinal, case-insensitive matching on ToString, so they
                    // ignore culture and format settings.
                    return value.ToString().IndexOf(_parm.ToString(), _comparison) > -1;
                case ConditionOperator.DoesNotContain:  // not contains
                    return value.ToString().IndexOf(_parm.ToString(), _comparison) < 0;
                case ConditionOperator.BeginsWith:      // begins
                    return value.ToString().StartsWith(_parm.ToString(), _comparison);
                case ConditionOperator.EndsWith:        // ends
                    return value.ToString().EndsWith(_parm.ToString(), _comparison);
            }

            // unknown operators pass
            return true;
        }

        /// <summary>
        /// Compares two objects and returns a negativ, zero or positive result for
        /// less, equal or greater, similar to the String.Compare method.
        /// </summary>
        /// <param name="a">First object to compare.</param>
        /// <param name="b">Second object to compare.</param>
        /// <returns>A negative, zero or positive number for less, equal or greater.</returns>
        static int OpCompare(object a, object b)
        {
            // handle comparisons with empty values
            if (a == null || a == DBNull.Value) a = string.Empty;

            // special case for strings
            string s1 = a as string;
            // When a is a string, b is compared through its ToString, so a numeric parameter is
            // compared as text, for example "10" < "9".
            if (s1 != null) return string.Compare(s1, b.ToString(), _comparison);

            // try using the value's CompareTo method
            try
            {
                // Converts the parameter to the value's type before CompareTo. If the conversion
                // fails, or a is not IComparable, the exception is caught.
                b = Convert.ChangeType(b, a.GetType());
                IComparable ca = a as IComparable;
                return ca.CompareTo(b);
            }
            catch (Exception x)
            {
                // some InvalidCastException
                System.Diagnostics.Debug.WriteLine(x.Message);
            }

            // can't compare, punt!
            return 0;
        }
        #endregion
    }
}
