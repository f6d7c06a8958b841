namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Defines operators that may be used to formulate filter conditions.
    /// </summary>
    public enum ConditionOperator
    {
        /// <summary>
        /// No condition (must be set as operand 1).
        /// </summary>
        None,

        /// <summary>
        /// Equals.
        /// </summary>
        Equals,

        /// <summary>
        /// Does not equal.
        /// </summary>
        DoesNotEqual,

        /// <summary>
        /// Is greater than.
        /// </summary>
        IsGreaterThan,

        /// <summary>
        /// Is less than.
        /// </summary>
        IsLessThan,

        /// <summary>
        /// Is greater than or equal to.
        /// </summary>
        IsGreaterThanOrEqualTo,

        /// <summary>
        /// Is less than or equal to.
        /// </summary>
        IsLessThanOrEqualTo,

        /// <summary>
        /// Contains.
        /// </summary>
        Contains,

        /// <summary>
        /// Does not contain.
        /// </summary>
        DoesNotContain,

        /// <summary>
        /// Begins with.
        /// </summary>
        BeginsWith,

        /// <summary>
        /// Ends with.
        /// </summary>
        EndsWith
    }

    /// <summary>
    /// Defines the type of filtering for a <see cref="ColumnFilter"></see>.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// No filtering at all.
        /// </summary>
        None,

        /// <summary>
        /// Automatically selects the appropriate filter type depending on
        /// the column data type: string and non-bool columns get a <see cref="ColumnFilter.ValueFilter"/>.
        /// Date and numeric columns get a <see cref="ColumnFilter.ConditionFilter"/>.
        /// </summary>
        Automatic,

        /// <summary>
        /// Value filter.
        /// </summary>
        Value,

        /// <summary>
        /// Condition filter.
        /// </summary>
        Condition,

        /// <summary>
        /// Value and Condition filters connected by an AND operator: 
        /// the user may apply just one type of filter or both together.
        /// </summary>
        ValueAndCondition,
    }
}
