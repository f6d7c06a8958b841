namespace C1.Xaml.Document
{
    /// <summary>
    /// Describes how an object is stretched.
    /// </summary>
    public enum StretchEnum
    {
        /// <summary>
        /// No stretching.
        /// </summary>
        None,
        /// <summary>
        /// Stretching maintains size ratio.
        /// </summary>
        Uniform,
        /// <summary>
        /// Stretching distorts size ratio.
        /// </summary>
        Stretch
    }
}
