namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Represents TreeMap rendering: squarified, horizontal, vertical
    /// </summary>
    public enum TreeMapType
    {
        /// <summary>
        /// Explicit values keep Squarified at 0, the value of an unset TreeMapType.
        /// </summary>
        Squarified = 0,
        Horizontal = 1,
        Vertical = 2
    }
}
