using System;

namespace C1.WPF.SpellChecker
{
    /// <summary>
    /// Status of a <see cref="UserDictionary"/>.
    /// </summary>
    public enum DictionaryState
    {
        /// <summary>
        /// Dictionary is empty.
        /// </summary>
        Empty,
        /// <summary>
        /// A dictionary has been loaded successfully.
        /// </summary>
        Loaded,
        /// <summary>
        /// Dictionary file not found.
        /// </summary>
        FileNotFound,
        /// <summary>
        /// File is not a dictionary file.
        /// </summary>
        InvalidFileFormat,
        /// <summary>
        /// Dictionary requires a password or a wrong password was used.
        /// </summary>
        InvalidPassword
    }

    /// <summary>
    /// Specifies which group of text should be ignored during a spell check validation.
    /// </summary>
    [Flags]
    public enum IgnoreOptions
    {
        /// <summary>
        /// Don't ignore anything. Every word will be spell-checked.
        /// </summary>
        None = 0,
        /// <summary>
        /// Ignore numbers, such as ###, #.##, or "#.##E+###".
        /// </summary>
        Numbers = 1,
        /// <summary>
        /// Ignore words in all upper case "WORD".
        /// </summary>
        UpperCase = 1 << 1,
        /// <summary>
        /// Ignore words containing both lower and upper case "wOrD".
        /// </summary>
        MixedCase = 1 << 2,
        /// <summary>
        /// Ignore Internet or file addresses (URLs).
        /// </summary>
        Urls = 1 << 3,
        /// <summary>
        /// Ignore HTML tags.
        /// </summary>
        HtmlTags = 1 << 4,

        /// <summary>
        /// Ignore <see cref="Numbers"/>, <see cref="MixedCase"/>, <see cref="Urls"/> and <see cref="HtmlTags"/>.
        /// </summary>
        Default = Numbers | MixedCase | Urls | HtmlTags,

        /// <summary>
        /// Ignore <see cref="Numbers"/>, <see cref="UpperCase"/>, <see cref="MixedCase"/>, <see cref="Urls"/> and <see cref="HtmlTags"/>.
        /// </summary>
        All = Numbers | UpperCase | MixedCase | Urls | HtmlTags

    }
}
