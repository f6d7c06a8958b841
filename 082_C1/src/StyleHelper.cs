/*
 * Converts between Color values and HTML hex strings, and between paths and CSS url() values, and
 * strips double quotes. An empty or missing input gives an empty result rather than a conversion.
 */
using System;
using System.Drawing;

internal static class StyleHelper
{
    public static Color ParseHtmlColor(string value)
    {
        Color empty = Color.Empty;
        if (!string.IsNullOrEmpty(value))
        {
            empty = ColorTranslator.FromHtml(value);
        }
        return empty;
    }

    public static string ToHtmlColorOrEmpty(Color? color)
    {
        if (!color.HasValue)
        {
            return string.Empty;
        }
        return ToHtmlColor(color.Value);
    }

    /// <summary>
    /// Alpha is dropped and hex digits come out lowercase. For example, R=10, G=255, B=0 gives
    /// "#0aff00". Color.Empty gives "".
    /// </summary>
    public static string ToHtmlColor(Color color)
    {
        if (color.IsEmpty)
        {
            return "";
        }
        string str = ToHexByte(color.R);
        string str2 = ToHexByte(color.G);
        string str3 = ToHexByte(color.B);
        return string.Format("#{0}{1}{2}", str, str2, str3);
    }

    private static string ToHexByte(byte value)
    {
        string str = Convert.ToString((int)value, 0x10);
        if (str.Length == 1)
        {
            str = "0" + str;
        }
        return str;
    }

    public static string ToCssUrl(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }
        Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
        return string.Format("url('{0}')", uri);
    }

    /// <summary>
    /// The url prefix is matched without regard to case. For example, "url('a.png')" loses its
    /// first three characters, becoming "('a.png')", and then parentheses and single quotes are
    /// trimmed from both ends, leaving "a.png".
    /// </summary>
    public static string FromCssUrl(string value)
    {
        string str = value;
        if (((!string.IsNullOrEmpty(str) && str.StartsWith("url(", true, System.Globalization.CultureInfo.InvariantCulture)) && str.EndsWith(")", true, System.Globalization.CultureInfo.InvariantCulture)))
        {
            str = str.Remove(0, 3);
            str = str.Trim(new char[] { '(', ')', '\'' });
        }
        return str;
    }

    public static string RemoveQuotes(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            // Removes every double quote, wherever it appears, one occurrence per pass.
            while (value.Contains("\""))
            {
                value = value.Remove(value.IndexOf("\""), 1);
            }
        }
        return value;
    }
}
