namespace C1.DataEngine
{
    /// <summary>
    /// Specifies the format of the <see cref="DataEngine"/>'s output from running a query.
    /// </summary>
    public enum OutputFormat
    {
        /// <summary>
        /// Comma-separated values.
        /// </summary>
        Csv,

        /// <summary>
        /// JavaScript Object Notation.
        /// </summary>
        Json
    }
}
