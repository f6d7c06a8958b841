/// <summary>
/// Static helpers that turn a packed four-byte table tag into text and parse CFF real-number
/// strings.
/// </summary>
internal class FontValueConverter
{
    public static string TagToString(uint tag)
    {
        return new string(new char[]
        {
            (char)((tag >> 24) & 255u),
            (char)((tag >> 16) & 255u),
            (char)((tag >> 8) & 255u),
            (char)(tag & 255u)
        });
    }

    /// <summary>
    /// Parses with the invariant culture, so '.' is always the decimal point; text that fails to
    /// parse yields 0.
    /// </summary>
    public static double ParseNumber(string text)
    {
        double result = default(double);
        System.Double.TryParse(text, System.Globalization.NumberStyles.Any, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, out result);
        return result;
    }
}
