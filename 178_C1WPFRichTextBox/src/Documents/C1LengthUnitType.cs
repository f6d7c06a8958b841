namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Auto means no explicit length; Pixel and Percent qualify a numeric value.
    /// </summary>
    public enum C1LengthUnitType
    {
        Auto = 0,
        Pixel = 1,
        Percent = 2,
        /// <summary>Pixels, as the ribbon's length tools name them (the same unit as <see cref="Pixel"/>).</summary>
        Px = Pixel,
        /// <summary>
        /// Points (1/72 inch), an input unit of the ribbon's length tools: a length made in points is kept in pixels
        /// (96 a inch), the unit the layout reads.
        /// </summary>
        Pt = 3
    }
}
