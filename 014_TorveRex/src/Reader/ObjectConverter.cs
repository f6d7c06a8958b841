// Written for this build from its callers (014's obfuscated reader: PdfObject in PdfStandardSecurity.cs, PdfDestination):
// the converter of a parsed PDF value to a number. No part holds it. Values are those of PdfDocument's parser
// (424's PdfParser): a number is its text, a boxed number where a caller made one, an indirect reference a PdfObject.
using System;
using System.Globalization;

internal static class ObjectConverter
{
    /// <summary>
    /// The rectangle given for an entry that is not a rectangle.
    /// </summary>
    public static readonly C1.Win.Interop.Rect EmptyRect = new C1.Win.Interop.Rect(0, 0, 0, 0);

    /// <summary>
    /// Parses a number's text (invariant, as PDF writes it: "12", "-3.5", ".5").
    /// </summary>
    public static double ToDouble(string text)
    {
        return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The value as a number; false for what is no number (a name, a string, an array, null).
    /// </summary>
    public static bool AsDouble(object value, out double number)
    {
        value = PdfObject.Unwrap(value);
        if (value is double)
        {
            number = (double)value;
            return true;
        }
        if (value is int || value is long || value is float)
        {
            number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return true;
        }
        string text = value as string;
        if (text != null && !text.StartsWith("/"))
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        number = 0;
        return false;
    }

    /// <summary>
    /// The value as a number; throws a FormatException for what is no number.
    /// </summary>
    public static double AsDouble(object value)
    {
        double number;
        if (!AsDouble(value, out number))
            throw new FormatException(string.Format("'{0}' is not a number.", value));
        return number;
    }

    /// <summary>
    /// The value as an integer (a real number is truncated, as PDF readers do); false for what is no number.
    /// </summary>
    public static bool AsInt(object value, out int number)
    {
        double d;
        if (!AsDouble(value, out d) || d > int.MaxValue || d < int.MinValue)
        {
            number = 0;
            return false;
        }
        number = (int)d;
        return true;
    }

    /// <summary>
    /// The value as an integer; throws a FormatException for what is no number.
    /// </summary>
    public static int AsInt(object value)
    {
        int number;
        if (!AsInt(value, out number))
            throw new FormatException(string.Format("'{0}' is not an integer.", value));
        return number;
    }
}
