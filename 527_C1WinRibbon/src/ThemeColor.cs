namespace C1.Win.Ribbon
{
    /// <summary>
    /// Specifies the color of the <see cref="System.Drawing.Color"/> that applies to the <see cref="C1.Win.Ribbon.C1Ribbon"/>
    /// and <see cref="C1.Util.Win.LandeRoChecker"/>.
    /// </summary>
    public enum ThemeColor
    {
        /// <summary>
        /// Use the Azure theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Azure,
        /// <summary>
        /// Use the Blue theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Blue,
        /// <summary>
        /// Use the Green theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Green,
        /// <summary>
        /// Use the Orange theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Orange,
        /// <summary>
        /// Use the Orchid theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Orchid,
        /// <summary>
        /// Use the Red theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Red,
        /// <summary>
        /// Use the Teal theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Teal,
        /// <summary>
        /// Use the Violet theme of color that applies to the C1Ribbon and SpellChecker.
        /// </summary>
        Violet,
    }
}
