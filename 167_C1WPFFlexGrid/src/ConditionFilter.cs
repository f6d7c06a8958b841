using System;


namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Defines a condition filter consisting of two <see cref="Condition"></see> objects
    /// that are joined by an and or an or operator.
    /// </summary>
    public class ConditionFilter
    {
        /// <summary>
        /// Internal so that filters are created only inside this library, each bound to the
        /// column's data type.
        /// </summary>
        internal ConditionFilter(Type dataType)
        {
            DataType = dataType;
            Condition1 = new Condition();
            Condition2 = new Condition();
            // New filters join their conditions with "and" until the caller changes it.
            AndConditions = true;
        }

        /// <summary>
        /// Gets the type of the filtered column.
        /// </summary>
        public Type DataType { get; internal set; }

        /// <summary>
        /// Gets or sets the first (left side) condition to be applied.
        /// </summary>
        public Condition Condition1 { get; set; }

        /// <summary>
        /// Gets or sets the second (right side) condition to be applied.
        /// </summary>
        public Condition Condition2 { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the two conditions are joined by an and 
        /// (both conditions must be true for a value to pass) or an or 
        /// (either condition must be true for a value to pass) operator.
        /// </summary>
        public bool AndConditions { get; set; }

        /// <summary>
        /// Gets a value that indicates whether at least one of the conditions is active.
        /// </summary>
        public bool IsActive
        {
            get { return Condition1.IsActive || Condition2.IsActive; }
        }

        /// <summary>
        /// Clears this filter.
        /// </summary>
        public void Clear()
        {
            // Clearing resets both conditions but keeps AndConditions and DataType as they were.
            Condition1.Clear();
            Condition2.Clear();
        }

        /// <summary>
        /// Applies the filter to a value.
        /// </summary>
        public bool Apply(object value)
        {
            // Both conditions are evaluated before the join, so each Condition.Apply runs on every
            // value even when the first result already decides the outcome.
            bool t1 = Condition1.Apply(value);
            bool t2 = Condition2.Apply(value);

            // When only one condition is active, its result alone decides.
            if (Condition1.IsActive != Condition2.IsActive)
            {
                return Condition1.IsActive ? t1 : t2;
            }

            // With "and", a value passes only if both conditions pass; with "or", one passing
            // condition is enough.
            if (AndConditions)
            {
                if (!t1) return false;
                return t2;
            }
            else
            {
                if (t1) return true;
                return t2;
            }
        }
    }

    /// <summary>
    /// Represents a null value in a ListView for filtering.
    /// </summary>
    internal class NullValue
    {
        /// <summary>
        /// The private constructor keeps the shared Value the only instance, which lets IsNull
        /// compare by reference.
        /// </summary>
        private NullValue() { }

        /// <summary>
        /// Gets a single instance of the <see cref="NullValue"/> class.
        /// </summary>
        static private NullValue _value = new NullValue();
        static public NullValue Value { get { return _value; } }

        /// <summary>
        /// Formats the <see cref="NullValue"/> as a string.
        /// </summary>
        /// <returns>A string that represents the <see cref="NullValue"/>.</returns>
        public override string ToString()
        {
            return "(null)";
        }

        /// <summary>
        /// Tests whether a value is null.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>True if the value is null, otherwise False.</returns>
        static public bool IsNull(object value)
        {
            // Plain null, the shared instance and DBNull all count as an empty cell, so database
            // nulls and missing values filter alike.
            return value == null || value == Value || value == DBNull.Value;
        }
    }
}
