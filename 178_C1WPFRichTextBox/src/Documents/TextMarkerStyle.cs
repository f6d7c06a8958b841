namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Specifies the style of list items' marker .
    /// </summary>
    public enum TextMarkerStyle
    {
        /// <summary>
        /// Members up to Box are bullet glyphs; the rest are numbering formats.
        /// </summary>
        None = 0,
        Disc = 1,
        Circle = 2,
        Square = 3,
        Box = 4,
        LowerRoman = 5,
        UpperRoman = 6,
        LowerLatin = 7,
        UpperLatin = 8,
        Decimal = 9
    }
}
