namespace C1.Olap
{
    /// <summary>
    /// Specifies the aggregate function that is used to calculate 
    /// subtotals in the PivotEngine.
    /// </summary>
    /// <remarks>
    /// The values in this enumeration are similar to corresponding subtotal functions in Excel (<b>but not the same</b>).
    /// </remarks>
    public enum Subtotal
    {
        /// <summary>
        /// Sum of values.
        /// </summary>
        Sum,
        /// <summary>
        /// Count of values.
        /// </summary>
        Count, 
        /// <summary>
        /// Average of values.
        /// </summary>
        Average,
        /// <summary>
        /// The largest value.
        /// </summary>
        Max,    
        /// <summary>
        /// The smallest value.
        /// </summary>
        Min,
        /// <summary>
        /// First value.
        /// </summary>
        First,
        /// <summary>
        /// Last value.
        /// </summary>
        Last,
        /// <summary>
        /// Variance value.
        /// </summary>
        Var,
        /// <summary>
        /// Standart deviation.
        /// </summary>
        Std,
        /// <summary>
        /// Total variance value.
        /// </summary>
        VarP,
        /// <summary>
        /// Total standart deviation.
        /// </summary>
        StdP
    }
}
