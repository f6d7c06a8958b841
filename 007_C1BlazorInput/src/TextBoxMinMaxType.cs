namespace C1.Blazor.Input
{
    /// <summary>
    /// Selects which field of TextBoxMinMax holds the value and how it is formatted.
    /// </summary>
    public enum TextBoxMinMaxType
    {
        /// <summary>
        /// The type of <see cref="TextBoxMinMax" /> which holds a double value.
        /// </summary>
        Number,
        /// <summary>
        /// The type of <see cref="TextBoxMinMax" /> which holds a <see cref="System.DateTime" /> value.
        /// </summary>
        Date
    }
}
