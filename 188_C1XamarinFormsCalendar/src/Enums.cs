namespace C1.Xamarin.Forms.Calendar
{
    /// <summary>
    /// Specifies the mode of calendar animation.
    /// </summary>
    public enum CalendarViewModeAnimationMode
    {
        /// <summary>
        /// Controls are animated scaling.
        /// </summary>
        Zoom,
        /// <summary>
        /// Controls are animated by scaling (only control is months), while control fading out, and control tooltip fading in.
        /// </summary>
        ZoomOutIn
    }

    /// <summary>
    /// This enumeration determines the orientation mode in which the <see cref="CalendarView"/> will be displayed.
    /// </summary>
    public enum CalendarOrientation
    {
        /// <summary>
        /// Horizontal.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Vertical.
        /// </summary>
        Vertical
    }
}
