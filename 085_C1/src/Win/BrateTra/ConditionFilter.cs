using System;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Provides a condition-based column filter.
    /// </summary>
    public class ConditionFilter : IC1ColumnFilter
    {
        Condition _condition1 ;
        Condition _condition2;
        /// <summary>
        /// Conditions are combined with AND by default. Reset restores this.
        /// </summary>
        bool _and = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionFilter"/> class.
        /// </summary>
        public ConditionFilter()
        {
            _condition1 = new Condition(this);
            _condition2 = new Condition(this);
        }

        /// <summary>
        /// Gets the first condition.
        /// </summary>
        public Condition Condition1
        {
            get { return _condition1; }
        }

        /// <summary>
        /// Gets the second condition.
        /// </summary>
        public Condition Condition2
        {
            get { return _condition2; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter should use both conditions (and) or either of them (or).
        /// </summary>
        public bool AndConditions
        {
            get { return _and; }
            set { _and = value; }
        }

        /// <summary>
        /// Clones the filter.
        /// </summary>
        /// <returns>A new filter that is a copy of the current instance.</returns>
        public ConditionFilter Clone()
        {
            // The clone gets copies of the conditions, so editing them leaves the original as it is.
            ConditionFilter clone = (ConditionFilter)this.MemberwiseClone();
            clone._condition1 = new Condition(clone, _condition1);
            clone._condition2 = new Condition(clone, _condition2);
            return clone;
        }
        #region IC1ColumnFilter Members

        /// <summary>
        /// Gets a value indicating whether the filter is active.
        /// </summary>
        public bool IsActive
        {
            // The filter is active when either condition is active, meaning it has both an
            // operator and a non-null parameter.
            get {return Condition1.IsActive || Condition2.IsActive ;}
        }

        /// <summary>
        /// Resets the condition filter.
        /// </summary>
        public void Reset()
        {
            _condition1.Clear();
            _condition2.Clear();
            _and = true;
        }

        /// <summary>
        /// Returns a value indicating whether a value passes the filter.
        /// </summary>
        /// <param name="value">Object being tested.</param>
        /// <returns>True if the object just tested will be included in the list; otherwise, if the object should be filtered, it returns false.</returns>
        public bool Apply(object value)
        {
            // When one operator is None, the other condition decides alone, whatever AndConditions
            // says. When both are None, every value passes.
            if (_condition1.Operator == ConditionOperator.None)
                return _condition2.Apply(value);
            if (_condition2.Operator == ConditionOperator.None)
                return _condition1.Apply(value);

            // Both conditions are always evaluated. Neither result short-circuits the other.
            bool r1 = _condition1.Apply(value);
            bool r2 = _condition2.Apply(value);

            if (_and)
            {
                if (r1 && r2)
                    return true;
                return false;
            }
            else
            {
                if (r1 || r2)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Returns an instance of an editor.
        /// </summary>
        /// <returns>Editor object used to edit filters.</returns>
        public IC1ColumnFilterEditor GetEditor()
        {
            return new ConditionFilterEditor();
        }

        #endregion
    }
}
