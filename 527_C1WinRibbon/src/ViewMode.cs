namespace C1.Win.Ribbon
{
    /// <summary>
    /// Specifies how the <see cref="C1.Win.Ribbon.C1Ribbon"/> shows the <see cref="C1.Win.Ribbon.RibbonGroup"/>.  
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// Normality mode of the Ribbon.
        /// </summary>
        Full,
        /// <summary>
        /// Simplify mode of the Ribbon.
        /// </summary>
        Simplified,
    }
}
