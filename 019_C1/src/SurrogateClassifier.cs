internal partial class SurrogateClassifier
{
    /// <summary>
    /// Digit0 through Digit35 each equal the number in their own name, giving a run of 36 constants
    /// from 0 to 35.
    /// </summary>
    public const byte Digit0 = 0;
    public const byte Digit1 = 1;
    public const byte Digit2 = 2;
    public const byte Digit3 = 3;
    public const byte Digit4 = 4;
    public const byte Digit5 = 5;
    public const byte Digit6 = 6;
    public const byte Digit7 = 7;
    public const byte Digit8 = 8;
    public const byte Digit9 = 9;
    public const byte Digit10 = 10;
    public const byte Digit11 = 11;
    public const byte Digit12 = 12;
    public const byte Digit13 = 13;
    public const byte Digit14 = 14;
    public const byte Digit15 = 15;
    public const byte Digit16 = 16;
    public const byte Digit17 = 17;
    public const byte Digit18 = 18;
    public const byte Digit19 = 19;
    public const byte Digit20 = 20;
    public const byte Digit21 = 21;
    public const byte Digit22 = 22;
    public const byte Digit23 = 23;
    public const byte Digit24 = 24;
    public const byte Digit25 = 25;
    public const byte Digit26 = 26;
    public const byte Digit27 = 27;
    public const byte Digit28 = 28;
    public const byte Digit29 = 29;
    public const byte Digit30 = 30;
    public const byte Digit31 = 31;
    public const byte Digit32 = 32;
    public const byte Digit33 = 33;
    public const byte Digit34 = 34;
    public const byte Digit35 = 35;
    /// <summary>
    /// Sorts one UTF-16 code unit by its numeric range alone, without looking at neighbouring
    /// characters, so a lone surrogate gets the same kind as one that is part of a pair.
    /// </summary>
    public static SurrogateKind ClassifySurrogate(char character)
    {
        // 55296 to 57343 is the whole surrogate block, U+D800 through U+DFFF; any other value
        // returns NotSurrogate.
        if (character >= 55296 && character <= 57343)
        {
            // The lower part, up to 56319 (U+DBFF), holds high (leading) surrogates: 55357
            // (U+D83D) returns HighSurrogate, while 56832 (U+DE00) falls through to LowSurrogate.
            if (character <= 56319)
            {
                return SurrogateKind.HighSurrogate;
            }
            return SurrogateKind.LowSurrogate;
        }
        return SurrogateKind.NotSurrogate;
    }
}
