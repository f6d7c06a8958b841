namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Auto means no explicit length; Pixel and Percent qualify a numeric value.
    /// </summary>
    public enum C1LengthUnitType
    {
        Auto = 0,
        Pixel = 1,
        Percent = 2
    }
}
