namespace C1.WPF.Core
{
    /// <summary>
    /// Defines values for the drag/scroll mode.
    /// </summary>
    public enum C1DragHelperMode : byte
    {
        /// <summary>
        /// Translates mouse along the X axis according to the drag distance.
        /// </summary>
        TranslateX = 1,

        /// <summary>
        /// Translates mouse along the Y axis according to the drag distance.
        /// </summary>
        TranslateY = 2,

        /// <summary>
        /// Translates mouse along the X and Y axis according to the drag distance.
        /// </summary>
        TranslateXY = 3,

        /// <summary>
        /// Performs drag-scrolling smoothly followed by several deceleration steps.
        /// </summary>
        Inertia = 4,

        /// <summary>
        /// Translates mouse along the restricted horizontal axis according to the drag distance.
        /// </summary>
        TranslateRailX = 8,

        /// <summary>
        /// Translates mouse along the restricted vertical axis according to the drag distance.
        /// </summary>
        TranslateRailY = 16,

        /// <summary>
        /// Translates mouse along the restricted horizontal and vertical axes according to the drag distance.
        /// </summary>
        TranslateRailsXY = TranslateRailX | TranslateRailY,

        /// <summary>
        /// Drags an item to a new place among its siblings (the tab control's tab reordering): it follows the
        /// pointer along both axes.
        /// </summary>
        Reordering = 32 | TranslateXY
    }
}
