namespace C1.Win.Ribbon
{
    /// <summary>
    /// Specifies the lightness of <see cref="C1.Win.Ribbon.ThemeColor"/> applying to 
    /// the <see cref="C1.Win.Ribbon.C1Ribbon"/> and <see cref="C1.Util.Win.LandeRoChecker"/>.
    /// </summary>
    public enum ThemeLightness
    {
        /// <summary>
        /// Use the Colorful style of <see cref="C1.Win.Ribbon.ThemeColor"/> that applies to 
        /// the C1Ribbon and SpellChecker.
        /// </summary>
        Colorful,
        /// <summary>
        /// Use the Black style of <see cref="C1.Win.Ribbon.ThemeColor"/> that applies to 
        /// the C1Ribbon and SpellChecker.
        /// </summary>
        Black,
        /// <summary>
        /// Use the DarkGray style of <see cref="C1.Win.Ribbon.ThemeColor"/> that applies to 
        /// the C1Ribbon and SpellChecker.
        /// </summary>
        DarkGray,
        /// <summary>
        /// Use the White style of <see cref="C1.Win.Ribbon.ThemeColor"/> that applies to 
        /// the C1Ribbon and SpellChecker.
        /// </summary>
        White,
    }
}
