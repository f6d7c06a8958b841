// Written for this build from its callers (014's obfuscated reader: PdfObject in PdfStandardSecurity.cs, PdfDestination,
// the CID fonts and CMaps of Cid.cs and CidTypes.cs): the converter of a parsed PDF value to a number, of a string's
// bytes to a character code, a glyph index or text. No part holds it. Values are those of PdfDocument's parser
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
    /// <summary>
    /// A string's bytes as a big-endian character code (a CMap's code or range bound).
    /// </summary>
    public static uint ToCode(byte[] bytes)
    {
        return ToCode(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// count bytes of data from position as a big-endian character code.
    /// </summary>
    public static uint ToCode(byte[] data, int position, int count)
    {
        uint code = 0;
        for (int i = 0; i < count; i++)
            code = (code << 8) | data[position + i];
        return code;
    }

    /// <summary>
    /// The big-endian 16-bit number at the offset (a /CIDToGIDMap's glyph index).
    /// </summary>
    public static ushort ToUInt16(byte[] bytes, int offset)
    {
        return (ushort)((bytes[offset] << 8) | bytes[offset + 1]);
    }

    /// <summary>
    /// A ToUnicode CMap's destination string: UTF-16BE code units (a single byte stands for itself).
    /// </summary>
    public static char[] ToChars(byte[] bytes)
    {
        if (bytes.Length == 1)
            return new[] { (char)bytes[0] };
        char[] chars = new char[bytes.Length / 2];
        for (int i = 0; i < chars.Length; i++)
            chars[i] = (char)((bytes[2 * i] << 8) | bytes[2 * i + 1]);
        return chars;
    }

    /// <summary>
    /// A string value as text (a PDF text string's bytes, or a name without its '/').
    /// </summary>
    public static string ToText(object value)
    {
        value = PdfObject.Unwrap(value);
        byte[] bytes = value as byte[];
        if (bytes != null)
            return PdfDocument.TextString(bytes);
        string text = value as string;
        return text != null && text.StartsWith("/") ? text.Substring(1) : text;
    }
}
