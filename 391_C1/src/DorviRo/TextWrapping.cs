namespace DorviRo
{
    /// <summary>
    /// Defines the text wrapping.
    /// </summary>
    public enum TextWrapping
    {
        /// <summary>No text wrapping.</summary>
        None,
        /// <summary>Wrap text.</summary>
        Wrap,
        /// <summary>Truncate text.</summary>
        Truncate,
    }
}
