namespace C1.WPF.Extended
{
    /// <summary>
    /// The color picker mode.
    /// </summary>
    public enum C1ColorPickerMode
    {
        /// <summary>
        /// The basic mode.
        /// </summary>
        Basic,

        /// <summary>
        /// The advanced mode.
        /// </summary>
        Advanced,

        /// <summary>
        /// Both modes are available.
        /// </summary>
        Both
    }
}
