namespace C1.UWP.Core
{
    /// <summary>
    /// Specifies the mouse wheel scroll behavior.
    /// </summary>
    public enum RangeSliderScrollBehavior
    {
        /// <summary>
        /// Mouse wheel has no affect.
        /// </summary>
        None,
        /// <summary>
        /// Mouse wheel moves the thumb, value is clipped to maximum.
        /// </summary>
        Thumb,
        /// <summary>
        /// Mouse wheel moves both thumbs, value is clipped to maximum.
        /// </summary>
        Range
    }
}
