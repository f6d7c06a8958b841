namespace C1.TorveRex
{
    /// <summary>
    /// Contains different types of fonts: standard PDF font 
    /// (such as Times Roman), external TrueType font and embedded TrueType font.
    /// </summary>
    public enum FontTypeEnum
    {
        /// <summary>
        /// Standard fonts are Courier, Helvetica, Times Roman, Symbol, ZapfDingbats (and their variants).
        /// </summary>
        Standard = 0,

        /// <summary>
        /// TrueType fonts are used through their ( so called "descriptors" ).
        /// </summary>
        TrueType = 1,

        /// <summary>
        /// Embedded fonts are placed directly inside the document and are always held in full.
        /// This allows documents to be published even if the TrueType font used is not licensed to be.
        /// </summary>
        Embedded = 2,
    }
}
