namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies chart render mode
    /// </summary>
    public enum RenderMode
    {
        /// <summary>
        /// Values are implicit: Default is 0 and Direct2D 1, so reordering renumbers them.
        /// </summary>
        Default,
        Direct2D
    }
}
