namespace C1.Xamarin.Forms.Chart.Interaction
{
    /// <summary>
    /// Specifies the direction in which a <see cref="C1CartesianChart"/> can be translated,
    /// either horizontally, vertically, or both directions.
    /// </summary>
    public enum GestureMode
    {
        None = 0,
        X = 1,
        Y = 2,
        /// <summary>
        /// XY is 3, the OR of X (1) and Y (2).
        /// </summary>
        XY = 3
    }
}
