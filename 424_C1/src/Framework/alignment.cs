namespace C1.Framework
{
    /// <summary>
    /// Specifies rectangle alignment, used for border and background painting.
    /// </summary>
    internal enum Alignment : byte
    {
        /// <summary>
        /// Undefined rectangle aligment.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Near rectangle aligment (top or left).
        /// </summary>
        Near = 1,

        /// <summary>
        /// Far rectangle aligment (bottom or right).
        /// </summary>
        Far = 2,

        /// <summary>
        /// Centered rectangle aligment.
        /// </summary>
        Center,

        /// <summary>
        /// Spread rectangle aligment (starts at top and spans all the available space)
        /// </summary>
        Spread
    }
}
