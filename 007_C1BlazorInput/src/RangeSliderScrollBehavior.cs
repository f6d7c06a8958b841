namespace C1.Blazor.Input
{
    /// <summary>
    /// Specifies whether the slider responds to the mouse wheel, and what is changed when the mouse wheel rotates.
    /// </summary>
    public enum RangeSliderScrollBehavior
    {
        /// <summary>
        /// The RangeSlider does not respond to the mouse wheel.
        /// </summary>
        None = 0,
        /// <summary>
        /// The <see cref="C1RangeSlider.MinimumValue" /> or <see cref="C1RangeSlider.MaximumValue" /> will be changed depending on which <see cref="C1Thumb" /> is focused on.
        /// </summary>
        Thumb = 1,
        /// <summary>
        /// Both <see cref="C1RangeSlider.MinimumValue" /> and <see cref="C1RangeSlider.MaximumValue" /> are changed together.
        /// </summary>
        Range = 2
    }
}
