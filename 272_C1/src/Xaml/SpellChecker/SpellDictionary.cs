/*
 * Implements the main dictionary on top of DictionaryEntries. Load or LoadAsync reads a zip stream
 * with the current Password into a new entry set, records the resulting state, and raises the
 * checker's DictionaryChanged event through RefreshAllMonitors. Contains answers only once the
 * state is Loaded and the dictionary is enabled. It retries a missed word after normalizing
 * apostrophes and stripping one ignored prefix and one ignored suffix. The prefix and suffix lists
 * are filled by the constructor and replaced by a rules entry in the loaded zip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using C1.Zip;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// An implementation of a spell dictionary. 
    /// </summary>
    public class SpellDictionary : SpellDictionaryBase
    {

        #region Fields and Constructor

        private const string MAIN_DICTIONARY = "";

        internal string _password;

        internal DictionaryEntries _entries;
        internal List<string> _ignoreSuffixes;
        internal List<string> _ignorePrefixes;

        internal SpellDictionary(LandeRoChecker spell)
            : base(spell)
        {
            _ignoreSuffixes = new List<String>();
            _ignoreSuffixes.Add("'s"); // always ignore 's so dog's is the same as dog

            _ignorePrefixes = new List<String>();

            this.Enabled = true;
            this.Password = String.Empty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets or sets the password for the dictionary if it is provided.
        /// Also, Changing the password will clear the dictionary.
        /// </summary>
        public virtual string Password
        {
            get { return _password; }
            set
            {
                // A new password empties the state and drops the entries, so Contains returns
                // false until Load or LoadAsync runs again.
                if (_password != value)
                {
                    _password = value;
                    m_state = DictionaryState.Empty;
                    _entries = null;
                }
            }
        }

        private static Dictionary<string, DictionaryEntries> _wordLists = new Dictionary<string,DictionaryEntries>();

        /// <summary>
        /// Gets the number of words in the dictionary.
        /// </summary>
        public int WordCount
        {
            get
            {
                if (_entries == null)
                {
                    return 0;
                }
                // Counts distinct keys, so duplicate lines and case variants of one word count
                // once.
                return _entries.Count;
            }
        }
        #endregion

        #region Dictionary Overrides

        /// <summary>
        /// See <see cref="SpellDictionaryBase.Contains"/>
        /// </summary>
        public override bool Contains(string word)
        {
            // While the dictionary is unloaded or disabled, every word is rejected.
            // LandeRoChecker.Enabled uses the same check, so CheckText then reports nothing.
            if (!EnsureLoaded())
            {
                return false;
            }

            if (String.IsNullOrEmpty(word))
            {
                return true;
            }

            if (_entries.Contains(word))
            {
                return true;
            }

            // normalize ` and ’ and try again
            bool normalize = false;
            // Backticks and right single quotes become plain apostrophes, to match the ASCII 's in
            // the default suffix list.
            if (word.IndexOf('`') > -1)
            {
                word = word.Replace('`', '\'');
                normalize = true;
            }
            if (word.IndexOf('\u2019') > -1)
            {
                word = word.Replace('\u2019', '\'');
                normalize = true;
            }

            // check without prefixes
            foreach (var prefix in _ignorePrefixes)
            {
                // Only the first matching prefix is removed, compared without regard to case.
                // Suffixes below follow the same rule, so "dog’s" becomes "dog" before the second
                // lookup.
                if (word.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    word = word.Substring(prefix.Length);
                    normalize = true;
                    break;
                }
            }

            // check without suffixes
            foreach (var suffix in _ignoreSuffixes)
            {
                if (word.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                {
                    word = word.Substring(0, word.Length - suffix.Length);
                    normalize = true;
                    break;
                }
            }

            // no modification to check again
            if (!normalize)
            {
                return false;
            }

            // check again
            return _entries.Contains(word);
        }

        /// <summary>
        /// See <see cref="SpellDictionaryBase.Load"/>
        /// </summary>
        public override bool Load(Stream stream)
        {
            State = DictionaryState.Empty;
            _entries = null;
            // The capacity is preset so that loading a large list avoids repeated rehashing.
            _entries = new DictionaryEntries(150000);
            State = _entries.Load(this, Password, stream);
            // DictionaryChanged is raised whether or not loading succeeded.
            m_spell.RefreshAllMonitors(true);
            return State == DictionaryState.Loaded;
        }

        /// <summary>
        /// See <see cref="SpellDictionaryBase.LoadAsync"/>
        /// </summary>
        public override IAsyncAction LoadAsync(Stream stream)
        {
            // Loads into a local set and assigns it to _entries only after reading finishes.
            // Meanwhile State stays Empty, so concurrent Contains calls reject words instead of
            // reading a half-built set. The event at the end is raised on the thread-pool thread
            // that ran the task, and the Boolean result is not exposed through IAsyncAction.
            return Task.Run(() =>
            {
                State = DictionaryState.Empty;
                var entries = new DictionaryEntries(150000);
                var state = entries.Load(this, Password, stream);
                _entries = entries;
                State = state;
                m_spell.RefreshAllMonitors(true);
                return State == DictionaryState.Loaded;
            }).AsAsyncAction();
        }

        #endregion
    }
}
