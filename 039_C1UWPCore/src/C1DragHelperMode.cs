namespace C1.UWP.Core
{
    /// <summary>
    /// Represents mode of <see cref="C1DragHelper"/> instance.
    /// </summary>
    public enum C1DragHelperMode : byte
    {
        /// <summary>
        /// X translation is enabled.
        /// </summary>
        TranslateX = 1,
        /// <summary>
        /// Y translation is enabled.
        /// </summary>
        TranslateY = 2,
        /// <summary>
        /// X and Y translations are enabled.
        /// </summary>
        TranslateXY = 3,
        /// <summary>
        /// Inertia is enabled.
        /// </summary>
        Inertia = 4,
        /// <summary>
        /// X translation rail mode is enabled.
        /// </summary>
        TranslateRailX = 8,
        /// <summary>
        /// Y translation rail mode is enabled.
        /// </summary>
        TranslateRailY = 16,
    }
}
