using System;
using System.Linq;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.SpellChecker
{
    #region ISpellCheckableEditor

    /// <summary>
    /// Represents an editor control that can be spell-checked.
    /// </summary>
    public interface ISpellCheckableEditor
    {
        /// <summary>
        /// Gets or sets the text associated with the editor.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the text that is selected in the editor.
        /// </summary>
        string SelectedText { get; set; }

        /// <summary>
        /// Gets or sets the starting point of text selected in the editor.
        /// </summary>
        int SelectionStart { get; set; }

        /// <summary>
        /// Gets or sets the number of characters selected in the editor.
        /// </summary>
        int SelectionLength { get; set; }

        /// <summary>
        /// Selects a range of text in the editor.
        /// </summary>
        /// <param name="start">SelectionStart</param>
        /// <param name="length">SelectionLength</param>
        void Select(int start, int length);

        /// <summary>
        /// Gets the control representing the editor.
        /// </summary>
        Control Control { get; }

        /// <summary>
        /// Determines if there is more text in the editor.
        /// </summary>
        /// <returns>True if there is more text</returns>
        bool HasMoreText();

        /// <summary>
        /// Starts the spell checking process.
        /// </summary>
        void BeginSpell();

        /// <summary>
        /// Ends the spell checking process.
        /// </summary>
        void EndSpell();        
    }
    #endregion

    #region ISpellDialog

    /// <summary>
    /// Defines methods that must be implemented by spell check dialogs.
    /// </summary>
    public interface ISpellDialog
    {
        /// <summary>
        /// Initializes the dialog.
        /// </summary>
        /// <param name="spell">
        /// <see cref="LandeRoChecker"/> object associated with the editor being checked.</param>
        /// <param name="editor">The editor being checked.</param>
        /// <param name="errors">Collection of bad words </param>
        void Initialize(LandeRoChecker spell, ISpellCheckableEditor editor, CharRangeList errors);

        /// <summary>
        /// Gets the number of bad words in the editor.
        /// </summary>
        int ErrorCount { get; }

        /// <summary>
        /// Gets the <see cref="ISpellCheckableEditor"/> object being checked.
        /// </summary>
        ISpellCheckableEditor Editor { get; }
    }
    #endregion

    #region ISpellDictionary

    /// <summary>
    /// Defines the method that all dictionaries must implement.
    /// </summary>
    /// <seealso cref="ISpellDictionary"/>
    public interface ISpellDictionary
    {
        /// <summary>
        /// Determines whether the dictionary contains a given word.
        /// </summary>
        /// <param name="word">Word to find</param>
        /// <returns>True if dictionary contains the word, False otherwise.</returns>
        bool Contains(string word);
    }

    #endregion

    #region ISpellParser

    /// <summary>
    /// Defines the methods that a spell parser must implement.
    /// </summary>
    /// <remarks>A spell parser controls what words get spell checked by the <see cref="LandeRoChecker"/>
    /// and <see cref="LandeRoMonitor"/> objects.</remarks>
    /// <seealso cref="ISpellParser"/>
    public interface ISpellParser
    {
        /// <summary>
        /// Gets the next word from a string.
        /// </summary>
        /// <param name="text">String containing words to parse.</param>
        /// <param name="start">Start position in string.</param>
        /// <param name="ignore">Ignore flag for words like numbers, caps, etc.</param>
        /// <param name="previousWord">The word preceding the next word in the string.</param>
        /// <returns>CharRange describing the position of the word in the text.</returns>
        CharRange GetNextWord(string text, int start, IgnoreOptions ignore, string previousWord);

        /// <summary>
        /// Trims extraneous characters from the start and end of a word.
        /// </summary>
        /// <param name="word">Word to filter</param>
        /// <returns>Filtered word</returns>
        string FilterWord(string word);
    }

    /// <summary>
    /// Specifies words that should be ignored during spell checking.
    /// </summary>
    [Flags]
    public enum IgnoreOptions
    {
        /// <summary>
        /// All spellings will be checked.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Words containing digits will be ignored.
        /// </summary>
        Numbers = 0x01,

        /// <summary>
        /// Words with all UPPERCASE characters will be ignored.
        /// </summary>
        UpperCase = 0x02,

        /// <summary>
        /// Words containing mixedCaseCharacters will be ignored.
        /// </summary>
        MixedCase = 0x04,

        /// <summary>
        /// Internet and file addresses will be ignored.
        /// </summary>
        Urls = 0x08,

        /// <summary>
        /// HTML tags and &amp;codes; will be ignored.
        /// </summary>
        HtmlTags = 0x10,

        /// <summary>
        /// Ignore Numbers, MixedCase, Urls and HtmlTags.
        /// </summary>
        Default = Numbers | MixedCase | Urls | HtmlTags,

        /// <summary>
        /// Ignore All Options.
        /// </summary>
        All = Numbers | UpperCase | MixedCase | Urls | HtmlTags,
    }
    #endregion
}
