/*
 * Declares the spell-checking service an editor relies on. It finds misspelled character ranges in
 * text and offers suggestions, either as a list or as a menu. It also checks a control
 * asynchronously and keeps ignore and user word lists, raising DictionaryChanged when they change.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace C1.WPF.Core
{
    public interface ISpellChecker
    {
        /// <summary>
        /// Text or word.
        /// </summary>
        IEnumerable<ICharRange> CheckText(string text);

        IEnumerable<string> GetSuggestions(string word, int maxSuggestions);
        void ShowSuggestionsMenu(object editor, Point position, string word, Action<string> correctCallback);
        void CheckControlAsync(object editor);
        ICollection<string> IgnoreList { get; }
        ICollection<string> UserDictionary { get; }
        bool Enabled { get; }
        event EventHandler DictionaryChanged;
    }
}
