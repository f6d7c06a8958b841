/*
 * Turns Text into a bar pattern for a symbology of digits, the symbols - $ : / . + and the
 * start/stop letters A to D. GetText uppercases the text and adds a leading A when the text does
 * not start with one of ABCD, and a trailing D when it does not end with one. It then appends the
 * pattern that GetCharPattern returns for each character. Each pattern is an eight-letter string
 * of n and w, which ToBarPattern from the RatioBarcode base converts before it is joined.
 */
using System;
using System.Text;

internal class CompositeRenderer : RatioBarcode
{
    /// <summary>
    /// Membership test for start/stop letters: IndexOf below zero means the character is not one of
    /// them.
    /// </summary>
    private const string StartStopChars = "ABCD";

    public CompositeRenderer(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    /// <summary>
    /// Any character outside the table returns null instead of a pattern, and GetText reports that
    /// as an invalid character.
    /// </summary>
    private string GetCharPattern(char ch)
    {
        string pattern;
        switch (ch)
        {
            case '0':
                pattern = "nnnnnwwn";
                break;

            case '1':
                pattern = "nnnnwwnn";
                break;

            case '2':
                pattern = "nnnwnnwn";
                break;

            case '3':
                pattern = "wwnnnnnn";
                break;

            case '4':
                pattern = "nnwnnwnn";
                break;

            case '5':
                pattern = "wnnnnwnn";
                break;

            case '6':
                pattern = "nwnnnnwn";
                break;

            case '7':
                pattern = "nwnnwnnn";
                break;

            case '8':
                pattern = "nwwnnnnn";
                break;

            case '9':
                pattern = "wnnwnnnn";
                break;

            case '-':
                pattern = "nnnwwnnn";
                break;

            case '$':
                pattern = "nnwwnnnn";
                break;

            case ':':
                pattern = "wnnnwnwn";
                break;

            case '/':
                pattern = "wnwnnnwn";
                break;

            case '.':
                pattern = "wnwnwnnn";
                break;

            case '+':
                pattern = "nnwnwnwn";
                break;

            case 'A':
                pattern = "nnwwnwnn";
                break;

            case 'B':
                pattern = "nwnwnnwn";
                break;

            case 'C':
                pattern = "nnnwnwwn";
                break;

            case 'D':
                pattern = "nnnwwwnn";
                break;

            default:
                return null;
        }

        return this.ToBarPattern(pattern);
    }

    protected override string GetText()
    {
        // Null or empty Text yields an empty pattern without reporting an error.
        if (string.IsNullOrEmpty(Text))
        {
            return string.Empty;
        }

        // Uppercasing lets lowercase a to d count as start/stop letters and lets lowercase input
        // reach the table.
        string text = Text.ToUpper();
        if (text.Length < 1 || CompositeRenderer.StartStopChars.IndexOf(text[0]) < 0)
        {
            text = "A" + text;
        }

        // A one-letter result always gets the stop letter, so "A" becomes "AD", while "5" becomes
        // "A5" and then "A5D".
        if (text.Length < 2 || CompositeRenderer.StartStopChars.IndexOf(text[text.Length - 1]) < 0)
        {
            text += "D";
        }

        StringBuilder result = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            string pattern = this.GetCharPattern(text[i]);
            if (pattern == null)
            {
                // The position counts in the adjusted text, so after an added leading A it is one
                // more than the index in Text.
                this.ReportError(BarcodeError.InvalidCharacter, i);
                return null;
            }

            result.Append(pattern);
        }

        return result.ToString();
    }
}
