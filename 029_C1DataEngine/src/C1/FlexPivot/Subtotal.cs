namespace C1.FlexPivot
{
    /// <summary>
    /// Defines subtotal types of fields.
    /// </summary>
    public enum Subtotal
    {
        /// <summary>
        /// Summarize by Sum
        /// </summary>
        Sum,
        /// <summary>
        /// Summarize by Count
        /// </summary>
        Count,
        /// <summary>
        /// Summarize by Average
        /// </summary>
        Average,
        /// <summary>
        /// Summarize by Max
        /// </summary>
        Max,
        /// <summary>
        /// Summarize by Min
        /// </summary>
        Min,
        /// <summary>
        /// Summarize by First
        /// </summary>
        First,
        /// <summary>
        /// Summarize by Last
        /// </summary>
        Last,
        /// <summary>
        /// Summarize by Variance.
        /// </summary>
        Var,
        /// <summary>
        /// Summarize by Standard Deviation.
        /// </summary>
        Std,
        /// <summary>
        /// Summarize by Population Variance.
        /// </summary>
        VarP,
        /// <summary>
        /// Summarize by Population Standard Deviation.
        /// </summary>
        StdP
    }
}
