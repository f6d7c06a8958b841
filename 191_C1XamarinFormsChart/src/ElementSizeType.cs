namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies how to calculate the size of chart elements in an area.
    /// </summary>
    public enum ElementSizeType
    {
        /// <summary>
        /// Use a percentage of the available space to calculate element's size.
        /// </summary>
        Percentage,
        /// <summary>
        /// Use a fixed size to calculate element's size.
        /// </summary>
        Absolute
    }
}
