/*
 * Encodes Text as a module string of n and s runs for a symbology with 48 pattern characters, a
 * start pattern and a stop pattern. GetText decides whether the text needs the escaped form and,
 * if so, rewrites every escapable character as a two-character sequence from extendedCodes. It
 * then looks up each resulting character in patterns. It appends two check characters computed by
 * ComputeCheck over the escaped data, the second including the first, and closes with the '|' stop
 * pattern. Pattern strings hold run widths, which ToModules expands into letters.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal class MatrixRenderer : SizedBarcode
{
    /// <summary>
    /// Run widths per character: six digits each, summing to nine modules, except seven digits for
    /// the stop character '|'.
    /// </summary>
    static readonly Dictionary<char, string> patterns;

    /// <summary>
    /// Two-character replacements for the escaped form. The first character is one of ':', '?',
    /// '!', '~' and the second a capital letter, so every replacement is itself in patterns. Keys
    /// include control characters, punctuation such as '$', '%', '/', '+' and '|', lowercase
    /// letters and DEL, so any lowercase letter forces the escaped form.
    /// </summary>
    static readonly Dictionary<char, string> extendedCodes;

    /// <summary>
    /// Characters that are part of the patterns table but also act as shift characters, so their
    /// presence alone forces the escaped encoding.
    /// </summary>
    static readonly string shiftChars;

    /// <summary>
    /// A character's index here is its check value, 0 to 47; with modulus 47 a computed check never
    /// reaches 47, so '*' is never chosen as a check character.
    /// </summary>
    static readonly string checkChars;

    static MatrixRenderer()
    {
        patterns = new Dictionary<char, string>();
        patterns['0'] = "131112";
        patterns['1'] = "111213";
        patterns['2'] = "111312";
        patterns['3'] = "111411";
        patterns['4'] = "121113";
        patterns['5'] = "121212";
        patterns['6'] = "121311";
        patterns['7'] = "111114";
        patterns['8'] = "131211";
        patterns['9'] = "141111";
        patterns['A'] = "211113";
        patterns['B'] = "211212";
        patterns['C'] = "211311";
        patterns['D'] = "221112";
        patterns['E'] = "221211";
        patterns['F'] = "231111";
        patterns['G'] = "112113";
        patterns['H'] = "112212";
        patterns['I'] = "112311";
        patterns['J'] = "122112";
        patterns['K'] = "132111";
        patterns['L'] = "111123";
        patterns['M'] = "111222";
        patterns['N'] = "111321";
        patterns['O'] = "121122";
        patterns['P'] = "131121";
        patterns['Q'] = "212112";
        patterns['R'] = "212211";
        patterns['S'] = "211122";
        patterns['T'] = "211221";
        patterns['U'] = "221121";
        patterns['V'] = "222111";
        patterns['W'] = "112122";
        patterns['X'] = "112221";
        patterns['Y'] = "122121";
        patterns['Z'] = "123111";
        patterns['-'] = "121131";
        patterns['.'] = "311112";
        patterns[' '] = "311211";
        patterns['$'] = "321111";
        patterns['/'] = "112131";
        patterns['+'] = "113121";
        patterns['%'] = "211131";
        patterns['?'] = "121221";
        patterns[':'] = "312111";
        patterns['!'] = "311121";
        patterns['~'] = "122211";
        patterns['*'] = "111141";
        patterns['|'] = "1111411";
        extendedCodes = new Dictionary<char, string>();
        extendedCodes['\0'] = ":U";
        extendedCodes['\u0001'] = "?A";
        extendedCodes['\u0002'] = "?B";
        extendedCodes['\u0003'] = "?C";
        extendedCodes['\u0004'] = "?D";
        extendedCodes['\u0005'] = "?E";
        extendedCodes['\u0006'] = "?F";
        extendedCodes['\u0007'] = "?G";
        extendedCodes['\u0008'] = "?H";
        extendedCodes['\u0009'] = "?I";
        extendedCodes['\u000A'] = "?J";
        extendedCodes['\u000B'] = "?K";
        extendedCodes['\u000C'] = "?L";
        extendedCodes['\u000D'] = "?M";
        extendedCodes['\u000E'] = "?N";
        extendedCodes['\u000F'] = "?O";
        extendedCodes['\u0010'] = "?P";
        extendedCodes['\u0011'] = "?Q";
        extendedCodes['\u0012'] = "?R";
        extendedCodes['\u0013'] = "?S";
        extendedCodes['\u0014'] = "?T";
        extendedCodes['\u0015'] = "?U";
        extendedCodes['\u0016'] = "?V";
        extendedCodes['\u0017'] = "?W";
        extendedCodes['\u0018'] = "?X";
        extendedCodes['\u0019'] = "?Y";
        extendedCodes['\u001A'] = "?Z";
        extendedCodes['\u001B'] = ":A";
        extendedCodes['\u001C'] = ":B";
        extendedCodes['\u001D'] = ":C";
        extendedCodes['\u001E'] = ":D";
        extendedCodes['\u001F'] = ":E";
        extendedCodes['!'] = "!A";
        extendedCodes['"'] = "!B";
        extendedCodes['#'] = "!C";
        extendedCodes['$'] = "!D";
        extendedCodes['%'] = "!E";
        extendedCodes['&'] = "!F";
        extendedCodes['\''] = "!G";
        extendedCodes['('] = "!H";
        extendedCodes[')'] = "!I";
        extendedCodes['*'] = "!J";
        extendedCodes['+'] = "!K";
        extendedCodes[','] = "!L";
        extendedCodes['/'] = "!O";
        extendedCodes[':'] = "!Z";
        extendedCodes[';'] = ":F";
        extendedCodes['<'] = ":G";
        extendedCodes['='] = ":H";
        extendedCodes['>'] = ":I";
        extendedCodes['?'] = ":J";
        extendedCodes['@'] = ":V";
        extendedCodes['['] = ":K";
        extendedCodes['\\'] = ":L";
        extendedCodes[']'] = ":M";
        extendedCodes['^'] = ":N";
        extendedCodes['_'] = ":O";
        extendedCodes['`'] = ":W";
        extendedCodes['a'] = "~A";
        extendedCodes['b'] = "~B";
        extendedCodes['c'] = "~C";
        extendedCodes['d'] = "~D";
        extendedCodes['e'] = "~E";
        extendedCodes['f'] = "~F";
        extendedCodes['g'] = "~G";
        extendedCodes['h'] = "~H";
        extendedCodes['i'] = "~I";
        extendedCodes['j'] = "~J";
        extendedCodes['k'] = "~K";
        extendedCodes['l'] = "~L";
        extendedCodes['m'] = "~M";
        extendedCodes['n'] = "~N";
        extendedCodes['o'] = "~O";
        extendedCodes['p'] = "~P";
        extendedCodes['q'] = "~Q";
        extendedCodes['r'] = "~R";
        extendedCodes['s'] = "~S";
        extendedCodes['t'] = "~T";
        extendedCodes['u'] = "~U";
        extendedCodes['v'] = "~V";
        extendedCodes['w'] = "~W";
        extendedCodes['x'] = "~X";
        extendedCodes['y'] = "~Y";
        extendedCodes['z'] = "~Z";
        extendedCodes['{'] = ":P";
        extendedCodes['|'] = ":Q";
        extendedCodes['}'] = ":R";
        extendedCodes['~'] = ":S";
        extendedCodes['\u007F'] = ":T";
        shiftChars = "*|:?!~";
        checkChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%?:!~*";
    }

    public MatrixRenderer(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    /// <summary>
    /// Even positions become runs of n and odd positions runs of s, each as long as its digit:
    /// "131112" gives "nsssnsnss".
    /// </summary>
    string ToModules(string widths)
    {
        StringBuilder result = new StringBuilder(widths.Length);
        for (int i = 0; i < widths.Length; i++)
        {
            if (i % 2 == 0)
            {
                result.Append(new string('n', (int)widths[i] - 48));
            }
            else
            {
                result.Append(new string('s', (int)widths[i] - 48));
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Walks the data from its last character back, multiplying each check value by a weight that
    /// counts from 1 up to maxWeight and then restarts at 1. Characters not in checkChars add
    /// nothing and do not advance the weight. For "AB" with maxWeight 20, 11 × 1 + 10 × 2 = 31, and
    /// 31 mod 47 selects 'V'.
    /// </summary>
    int ComputeCheck(StringBuilder data, int maxWeight, int modulus)
    {
        int sum = 0;
        int weight = 1;
        for (int i = data.Length - 1; i >= 0; i--)
        {
            int value = checkChars.IndexOf(data[i]);
            if (value >= 0)
            {
                sum += value * weight;
                if (weight == maxWeight)
                {
                    weight = 1;
                }
                else
                {
                    weight++;
                }
            }
        }

        return sum % modulus;
    }

    protected override string GetText()
    {
        // Null or empty Text returns an empty string with no start or stop pattern.
        if (string.IsNullOrEmpty(Text))
        {
            return string.Empty;
        }

        StringBuilder result = new StringBuilder();
        // Starts with the '*' pattern; a literal '*' in Text is written through its escape "!J"
        // instead.
        result.Append(this.ToModules(patterns['*']));
        bool extended = false;
        foreach (char ch in Text)
        {
            // A shift character, the start or stop character, or any escapable character switches
            // the whole text to the escaped form.
            if (shiftChars.IndexOf(ch) != -1 || extendedCodes.ContainsKey(ch))
            {
                extended = true;
                break;
            }
        }

        StringBuilder data = new StringBuilder();
        // In the escaped form every character with an extendedCodes entry is replaced and the
        // others are copied, so "ab" becomes "~A~B"; otherwise Text is copied unchanged.
        if (extended)
        {
            for (int i = 0; i < Text.Length; i++)
            {
                string code;
                if (extendedCodes.TryGetValue(Text[i], out code))
                {
                    data.Append(code);
                }
                else
                {
                    data.Append(Text[i]);
                }
            }
        }
        else
        {
            data.Append(Text);
        }

        for (int i = 0; i < data.Length; i++)
        {
            string pattern;
            // The position refers to the escaped data, which can differ from the index in Text
            // once earlier characters were expanded to two.
            if (!patterns.TryGetValue(data[i], out pattern))
            {
                this.ReportError(BarcodeError.InvalidCharacter, i);
                return null;
            }

            result.Append(this.ToModules(pattern));
        }

        // checksum
        int firstCheck = this.ComputeCheck(data, 20, 47);
        result.Append(this.ToModules(patterns[checkChars[firstCheck]]));
        // Adding the first check character to data makes it part of the weighted sum for the
        // second check.
        data.Append(checkChars[firstCheck]);

        // Continuing the "AB" example, data "ABV" gives 31 × 1 + 11 × 2 + 10 × 3 = 83, and 83 mod
        // 47 = 36 selects '-'; this second check is not added to data.
        int secondCheck = this.ComputeCheck(data, 15, 47);
        result.Append(this.ToModules(patterns[checkChars[secondCheck]]));
        // The stop pattern '|' has seven widths, so it expands to ten modules, one more than any
        // other character.
        result.Append(this.ToModules(patterns['|']));

        return result.ToString();
    }

    /// <summary>
    /// Hides the base Context with a cast to ChecksumSettings, which throws InvalidCastException if
    /// the context is another type.
    /// </summary>
    public new ChecksumSettings Context
    {
        get
        {
            return (ChecksumSettings)base.Context;
        }
    }
}
