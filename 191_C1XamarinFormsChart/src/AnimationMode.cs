namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies whether animation is turned off, or if it is applied
    /// individually to each point or all points simultaneously.
    /// </summary>
    public enum AnimationMode
    {
        /// <summary>
        /// No animation.
        /// </summary>
        None,
        /// <summary>
        /// Points appear individually.
        /// </summary>
        Point,
        /// <summary>
        /// Series appear individually.
        /// </summary>
        Series,
        /// <summary>
        /// All differences appear simultaneously.
        /// </summary>
        All
    }
}
