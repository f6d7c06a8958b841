using System;

namespace C1.Xaml
{
    // Summary:
    //     Specifies line break behavior.
    public enum BreakLine
    {
        // Summary:
        //     No explicit line break.
        None = 0,
        //
        // Summary:
        //     Break line after the character.
        After = 1,
        //
        // Summary:
        //     Break line before the character.
        Before = 2,
        //
        // Summary:
        //     Break lines before and after the character.
        AfterAndBefore = 3,
    }
    /// <summary>
    /// Values 1 to 12 are plain codes, not single bits; MathSymbol (3) equals Control|Numeric. Only
    /// FullWidth (32768) is a distinct bit that can be ORed onto a code. To read the base type,
    /// mask out FullWidth and compare for equality rather than using HasFlag.
    /// </summary>
    [Flags]
    internal enum CharType
    {
        // Summary:
        //     Defines control character.
        Control = 1,
        //
        // Summary:
        //     Defines numeric character.
        Numeric = 2,
        //
        // Summary:
        //     Defines math symbol character.
        MathSymbol = 3,
        //
        // Summary:
        //     Defines simple symbol character.
        Symbol = 4,
        //
        // Summary:
        //     Defines punctation character.
        Punctuation = 5,
        //
        // Summary:
        //     Defines spcae character.
        Space = 6,
        //
        // Summary:
        //     Defines upper case character.
        UpperCase = 7,
        //
        // Summary:
        //     Defines lower case character.
        LowerCase = 8,
        //
        // Summary:
        //     Defines Katakana base character.
        Katakana = 9,
        //
        // Summary:
        //     Defines Hiragana base character.
        Hiragana = 10,
        //
        // Summary:
        //     Defines far east punctation character.
        FarEastPunctation = 11,
        //
        // Summary:
        //     Defines hangul character.
        Hangul = 12,
        //
        // Summary:
        //     Defines other character.
        OtherChar = 0,
        //
        // Summary:
        //     Defines full width character.
        FullWidth = 32768,
        //
        // Summary:
        //     The bits that modify a base code (only FullWidth): masked out to read the base type.
        Mixed = FullWidth,
    }
    /// <summary>
    /// Tracks progress of an enumeration; it starts at NotStarted, the zero default.
    /// </summary>
    internal enum EnumerationState
    {
        NotStarted,
        Started,
        Finished
    }
}
