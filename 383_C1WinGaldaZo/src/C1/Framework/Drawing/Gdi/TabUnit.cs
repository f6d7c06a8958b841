namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
    /// Specifies how to draw tab characters.
    /// </summary>
    public enum TabUnit
    {
        /// <summary>
        /// You are to set duplacated tab stops with pixel value by SetTabStops method.
        /// </summary>
        Pixel = 0,

        /// <summary>
        /// You are to set duplacated tab stops with character value by SetTabStops method.
        /// </summary>
        Character = 1,
    }
}
