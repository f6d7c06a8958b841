using System.Windows.Controls;

namespace C1.WPF.SpellChecker
{
    /// <summary>
    /// A simpler interface for spell-checkable editors.
    /// </summary>
    public interface ISpellCheckableEditor
    {
        /// <summary>
        /// Gets or sets a plain text the editor holds.
        /// </summary>
        string Text { get; set; }
        /// <summary>
        /// Gets or sets a selected text in the editor.
        /// </summary>
        string SelectedText { get; set; }
        /// <summary>
        /// Gets or sets the starting position of the current selection in the editor.
        /// </summary>
        int SelectionStart { get; set; }
        /// <summary>
        /// Gets or sets the number of characters in the current selection.
        /// </summary>
        int SelectionLength { get; set; }
        /// <summary>
        /// Selects a range in the editor.
        /// </summary>
        /// <param name="start">Starting position</param>
        /// <param name="length">Length of the range</param>
        void Select(int start, int length);
        /// <summary>
        /// Gets an editor control object.
        /// </summary>
        Control Control { get; }
        /// <summary>
        /// Checks if there is more text in the editor to spell check.
        /// </summary>
        /// <returns>Whether a next round is available or not</returns>
        bool HasMoreText();
        /// <summary>
        /// Prepares the editor for spell-checking mechanism.
        /// </summary>
        void BeginSpell();
        /// <summary>
        /// Finishes spell-checking mechanism for the editor.
        /// </summary>
        void EndSpell();
    }

    /// <summary>
    /// A simpler interface for spell-check dictionary.
    /// </summary>
    public interface ISpellDictionary
    {
        /// <summary>
        /// Searches the entire dictionary for words that exactly matches the word you pass in.
        /// </summary>
        /// <param name="word">Word to search for</param>
        /// <returns>Whether it is found in the dictionary or not</returns>
        bool Contains(string word);
    }

    /// <summary>
    /// A simpler interface for language-specific spell-check parser.
    /// </summary>
    public interface ISpellParser
    {
        /// <summary>
        /// Gets the range of the word from the given text.
        /// </summary>
        /// <param name="text">Original text to get a word from</param>
        /// <param name="start">Starting position</param>
        /// <param name="ignore">Options for what to skip</param>
        /// <param name="previousWord">Previous word</param>
        /// <returns>Range of the detected word</returns>
        CharRange GetNextWord(string text, int start, IgnoreOptions ignore, string previousWord);
        /// <summary>
        /// Filters a word for any change according to language-specific parser's internal rule.
        /// </summary>
        /// <param name="word">A word to be filtered</param>
        /// <returns>The word which may be modified</returns>
        string FilterWord(string word);
    }
}
