namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies type of animation process.
    /// </summary>
    public enum AnimationProcessType
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
        /// <summary>
        /// Load data.
        /// </summary>
        Load,
        /// <summary>
        /// Select.
        /// </summary>
        Select,
        /// <summary>
        /// Update point.
        /// </summary>
        Update_Point,
        /// <summary>
        /// Update series.
        /// </summary>
        Update_Series,
        /// <summary>
        /// Update InnerRadius.
        /// </summary>
        Update_InnerRadius
    }
}
