namespace C1.Olap
{
    /// <summary>
    /// Condition operator.
    /// </summary>
    /// <remarks>
    /// The enumeration defines the possible values for the <see cref="ValueCondition.Operator"/> property and 
    /// for the <see cref="LabelCondition.Operator"/> property.
    /// </remarks>
    public enum ConditionOperator
    {
        /// <summary>
        /// Condition is switched off.
        /// </summary>
        None,
        /// <summary>
        /// Value should be equal to the operand.
        /// </summary>
        Equals,
        /// <summary>
        /// Value should not be equal to the operand.
        /// </summary>
        NotEquals,
        /// <summary>
        /// Value should be greater than the operand.
        /// </summary>
        GreaterThan,
        /// <summary>
        /// Value should be less than the operand.
        /// </summary>
        LessThan,
        /// <summary>
        /// Value should be greater than or equal to the operand.
        /// </summary>
        GreaterThanOrEqualTo,
        /// <summary>
        /// Value should be less than or equal to the operand.
        /// </summary>
        LessThanOrEqualTo,
        /// <summary>
        /// Value should contain the operand.
        /// Can be used only with <see cref="ValueCondition"/>.
        /// </summary>
        Contains,
        /// <summary>
        /// Value should not contain the operand.
        /// Can be used only with <see cref="ValueCondition"/>.
        /// </summary>
        DoesNotContain,
        /// <summary>
        /// Value should start with the operand.
        /// Can be used only with <see cref="LabelCondition"/>.
        /// </summary>
        BeginsWith,
        /// <summary>
        /// Value should end with the operand.
        /// Can be used only with <see cref="LabelCondition"/>.
        /// </summary>
        EndsWith
    }
}
