namespace C1.iOS.Core
{
    /// <summary>
    /// Lists the possible direction of a swipe gesture.
    /// </summary>
    public enum C1SwipeDirection
    {
        /// <summary>
        /// Swipe upwards.
        /// </summary>
        Up,
        /// <summary>
        /// Swipe downwards.
        /// </summary>
        Down,
        /// <summary>
        /// Swipe leftwards.
        /// </summary>
        Left,
        /// <summary>
        /// Swipe rightwards.
        /// </summary>
        Right
    }
}
