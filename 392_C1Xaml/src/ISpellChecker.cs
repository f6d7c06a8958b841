using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml
{
    /// <summary>
    /// Defines an interface for C1AutoComplete's SpellChecker implementation.
    /// </summary>
    public interface ISpellChecker
    {
        /// <summary>
        /// Inspection of the spelling of the text and returns an enumerable with incorrect words.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        IEnumerable<ICharRange> CheckText(string text);
        /// <summary>
        /// Gets the suggestions for the specified word.
        /// </summary>
        /// <param name="word"></param>
        /// <param name="maxSuggestions"></param>
        /// <returns></returns>
        IEnumerable<string> GetSuggestions(string word, int maxSuggestions);

        /// <summary>
        /// Show suggestions menu to specified position.
        /// </summary>
        /// <param name="editor">C1AutoComplete, where popup is called.</param>
        /// <param name="position">Place, where popup is called. Generally, this is the place where RightClick was made.</param>
        /// <param name="word">Word, which is incorrect.</param>
        /// <param name="correctCallback">Call it, when suggestion is selected by user.</param>
        void ShowSuggestionsMenu(object editor, Point position, string word, Action<string> correctCallback);
        /// <summary>
        /// Covers complete textual content in the control, not only checking the appearance of the text in the visual tree.
        /// </summary>
        /// <param name="editor">Which editor to apply CheckControlAsync(). This is the first parameter of ShowSuggestionsMenu().</param>
        void CheckControlAsync(object editor);

        /// <summary>
        /// Gets the collection of the words, which will be ignored by Suggestion NativeMenu.
        /// </summary>
        ICollection<string> IgnoreList { get; }
        /// <summary>
        /// Gets the collection of the words, which will be always correct.
        /// </summary>
        ICollection<string> UserDictionary { get; }
        /// <summary>
        /// Is SpellChecker enabled and must colorize errorrous spellign or not.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Occurs when dictionary is changed. Dictionary is IgnoreList or UserDictionary here.
        /// </summary>
        event EventHandler DictionaryChanged;
    }
}
