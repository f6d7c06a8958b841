/*
 * Measures and truncates strings by display width, counting 2 for each character CharHelper
 * reports as full-width and 1 for any other. It also wraps CharHelper's character tests. GetWidth
 * measures a whole string, GetWidthInRange a clamped slice, and TruncateToWidth keeps the prefix
 * that fits a given width.
 */
using System.Collections.Generic;

internal static class WidthHelper
{
    /// <summary>
    /// True for the UTF-16 surrogate range 0xD800 to 0xDFFF.
    /// </summary>
    internal static bool IsSurrogate(char ch)
    {
        return ch >= 55296 && !(ch > 57343);
    }

    internal static bool IsFullWidth(char ch)
    {
        return C1.Win.GaldaZo.CharHelper.IsFullWidth(ch);
    }

    internal static bool IsNotFullWidth(char ch)
    {
        return !C1.Win.GaldaZo.CharHelper.IsFullWidth(ch);
    }

    internal static bool IsKatakana(char ch)
    {
        return C1.Win.GaldaZo.CharHelper.IsKatakana(ch);
    }

    internal static bool IsHiragana(char ch)
    {
        return C1.Win.GaldaZo.CharHelper.IsHiragana(ch);
    }

    /// <summary>
    /// A positive length covers start through start+length-1, and a negative length covers
    /// start+length+1 through start, so start=5, length=-2 measures indices 4 and 5. The range is
    /// clamped to the string, and a zero length or a range wholly outside it gives 0. Width starts
    /// at the character count and gains 1 per full-width character.
    /// </summary>
    public static int GetWidthInRange(string text, int start, int length)
    {
        if (text == null || text == string.Empty)
        {
            return 0;
        }
        int end = start + length;
        if (length < 0)
        {
            end++;
            int temp = start;
            start = end;
            end = temp;
        }
        else
        {
            end--;
        }
        if (start >= text.Length || end < 0)
        {
            return 0;
        }
        if (start < 0)
        {
            start = 0;
        }
        if (end >= text.Length)
        {
            end = text.Length - 1;
        }
        int width = end - start + 1;
        for (int i = start; i <= end; i++)
        {
            if (C1.Win.GaldaZo.CharHelper.IsFullWidth(text[i]))
            {
                width++;
            }
        }
        return width;
    }

    /// <summary>
    /// A full-width character that would overshoot the remaining width is dropped, and the loop
    /// stops at the next character, so width 3 over two full-width characters keeps only the first.
    /// </summary>
    public static string TruncateToWidth(string text, int width)
    {
        if (text == null || text == string.Empty)
        {
            return string.Empty;
        }
        if (width <= 0)
        {
            return string.Empty;
        }
        List<char> chars = new List<char>();
        foreach (char ch in text)
        {
            if (width <= 0)
            {
                break;
            }
            if (C1.Win.GaldaZo.CharHelper.IsFullWidth(ch))
            {
                width -= 2;
            }
            else
            {
                width--;
            }
            if (width >= 0)
            {
                chars.Add(ch);
            }
        }
        return new string(chars.ToArray());
    }

    public static int GetWidth(string text)
    {
        if (text == null)
        {
            return 0;
        }
        return GetWidthInRange(text, 0, text.Length);
    }
}
