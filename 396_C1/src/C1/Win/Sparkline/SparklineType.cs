namespace C1.Win.Sparkline
{
    /// <summary>
    /// The kinds of sparkline the engine draws (SparklineEngine.ChartType); Line, the first,
    /// is the default. It stood in no part; written from its callers.
    /// </summary>
    public enum SparklineType
    {
        /// <summary>A line through the values, with markers.</summary>
        Line,
        /// <summary>One column a value, from the zero line.</summary>
        Column,
        /// <summary>One bar a value, up for a win and down for a loss, whatever its size.</summary>
        WinLoss,
    }
}
