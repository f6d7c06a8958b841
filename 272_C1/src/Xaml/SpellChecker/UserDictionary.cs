using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Foundation;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Represents a  user dictionary where unknown words can be added to store them, 
    /// so as the words in the <see cref="UserDictionary"/> won't cause spelling errors
    /// </summary>
    public class UserDictionary : SpellDictionaryBase, ICollection<string>
    {
        UserDictionaryEntries _entries;

        internal UserDictionary(LandeRoChecker spell)
            : base(spell)
        {
            _entries = new UserDictionaryEntries();
        }

        #region Dictionary Operations

        /// <summary>
        /// Adds a word to the user dictionary.
        /// </summary>
        /// <param name="word">The word to add.</param>
        /// <returns>True if the word was added, False otherwise.</returns>
        public bool AddWord(string word)
        {
            // Monitors are refreshed even when the word was not added, such as a duplicate or
            // blank.
            var result = _entries.Add(word);
            m_spell.RefreshAllMonitors(dictChanged: true);
            return result;
        }

        /// <summary>
        /// Removes a word from the user dictionary.
        /// </summary>
        /// <param name="word">The word to remove.</param>
        /// <returns>True if the word was removed, False otherwise.</returns>
        /// <remarks>This causes the spell checker to refresh all monitors.</remarks>
        public bool RemoveWord(string word)
        {
            if (_entries.ContainsKey(word))
            {
                _entries.Remove(word);
                m_spell.RefreshAllMonitors(dictChanged: true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the dictionary.
        /// </summary>
        /// <remarks>This causes the spell checker to refresh all monitors.</remarks>
        public void Clear()
        {
            _entries.Clear();
            m_spell.RefreshAllMonitors(dictChanged: true);
        }

        #endregion

        #region Load/Save

        /// <summary>
        /// Saves the dictionary to a stream.
        /// </summary>
        /// <param name="stream">The stream to write the dictionary to.</param>
        public void Save(Stream stream)
        {
            _entries.Save(stream);
        }

        /// <summary>
        /// Loads the dictionary from a compressed file in the application's temporary folder.
        /// </summary>
        /// <param name="fileName">Storage location to load the stream from.</param>
        public IAsyncAction LoadFromIsolatedStorageAsync(string fileName)
        {
            // Runs on a worker thread; a missing file surfaces as an exception from GetFileAsync
            // through the returned action.
            return Task.Run(async () =>
            {
                var file = await Windows.Storage.ApplicationData.Current.TemporaryFolder.GetFileAsync(fileName);
                if (file != null)
                {
                    using (var stream = await file.OpenStreamForReadAsync())
                    {
                        // The stream is read through the compressed reader, matching the writer
                        // used in SaveToIsolatedStorageAsync.
                        var zstm = new C1.Zip.C1ZStreamReader(stream);
                        Load(zstm);
                    }
                }
            }).AsAsyncAction();
        }

        /// <summary>
        /// Saves the dictionary to a compressed file in the application's temporary folder.
        /// </summary>
        /// <param name="fileName">Storage location to save the stream to.</param>
        public IAsyncAction SaveToIsolatedStorageAsync(string fileName)
        {
            return Task.Run(async () => {
                var tempFolder = Windows.Storage.ApplicationData.Current.TemporaryFolder;
                // ReplaceExisting overwrites any earlier file of the same name rather than
                // failing.
                var file = await tempFolder.CreateFileAsync(fileName, Windows.Storage.CreationCollisionOption.ReplaceExisting);
                if (file != null)
                {
                    using (var stream = await file.OpenStreamForWriteAsync())
                    {
                        var zstm = new C1.Zip.C1ZStreamWriter(stream);
                        Save(zstm);
                        zstm.Close();
                    }
                }
            }).AsAsyncAction();
        }

        #endregion

        #region ISpellDictionary

        /// <summary>
        /// Determines whether a word is in the dictionary.
        /// </summary>
        /// <param name="word">The word to search for.</param>
        /// <returns>True if the word is in the dictionary, False otherwise.</returns>
        public override bool Contains(string word)
        {
            // A disabled or empty dictionary accepts nothing, even null or empty words.
            if (!Enabled || _entries.Count == 0)
                return false;
            // A null or empty word counts as present once any entry exists, so it never shows as a
            // spelling error.
            if (string.IsNullOrEmpty(word))
                return true;
            if (_entries.Contains(word))
                return true;
            return false;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Loads a stream containing a dictionary.
        /// </summary>
        /// <param name="stream">The stream to load the dictionary from.</param>
        /// <returns>True if the dictionary is loaded, False otherwise.</returns>
        /// <remarks>This causes the spell checker to refresh all monitors.</remarks>
        public override bool Load(Stream stream)
        {
            // Loading adds to the current entries instead of replacing them; lines that repeat an
            // entry are skipped.
            _entries.Load(this, stream);
            m_spell.RefreshAllMonitors(dictChanged: true);
            // Returns the base State, which this method does not set from the loaded result.
            return State == DictionaryState.Loaded;
        }

        /// <summary>
        /// Asynchronously loads a stream containing a dictionary.
        /// </summary>
        /// <param name="stream">The stream to load the dictionary from.</param>
        /// <returns>An action that loads the dictionary.</returns>
        /// <remarks>This causes the spell checker to refresh all monitors.</remarks>
        public override IAsyncAction LoadAsync(Stream stream)
        {
            // The bool result is dropped by AsAsyncAction, so callers learn only of completion or
            // failure.
            return Task.Run<bool>(() => {
                _entries.Load(this, stream);
                m_spell.RefreshAllMonitors(dictChanged: true);
                return State == DictionaryState.Loaded;
            }).AsAsyncAction();
        }

        #endregion

        #region ICollection<string>

        void ICollection<string>.Add(string item)
        {
            AddWord(item);
        }

        void ICollection<string>.CopyTo(string[] array, int arrayIndex)
        {
            _entries.Keys.CopyTo(array, arrayIndex);
        }

        int ICollection<string>.Count
        {
            get { return _entries.Count; }
        }

        bool ICollection<string>.IsReadOnly
        {
            get { return false; }
        }

        bool ICollection<string>.Remove(string item)
        {
            return RemoveWord(item);
        }
        #endregion

        #region IEnumerable<string>

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return _entries.Keys.GetEnumerator();
        }
        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _entries.Keys.GetEnumerator();
        }
        #endregion
    }

    #region UserDictionaryEntries

    /// <summary>
    /// Keys are the words; the bool value is always true and is not read.
    /// </summary>
    class UserDictionaryEntries : Dictionary<string, bool>
    {
        /// <summary>
        /// Adds a word to the dictionary.
        /// </summary>
        /// <param name="word">The word to add.</param>
        /// <returns>True if the word was added, False otherwise.</returns>
        public bool Add(string word)
        {
            if (string.IsNullOrEmpty(word))
                return false;
            // Stored words are trimmed, so " cat " and "cat" are one entry.
            word = word.Trim();
            if (word.Length == 0)
                return false;
            if (base.ContainsKey(word))
                return false;
            base.Add(word, true);
            return true;
        }

        /// <summary>
        /// Searches for a word as given or in lower case.
        /// </summary>
        /// <param name="word">The word to search for.</param>
        /// <returns>True if the word is in the inner dictionary.</returns>
        public bool Contains(string word)
        {
            // Also matches the lower-case form, so a stored "cat" accepts "Cat" and "CAT", but a
            // stored "Cat" does not accept "cat".
            return base.ContainsKey(word) || base.ContainsKey(word.ToLower());
        }


        /// <summary>
        /// Loads the user dictionary contents from a <see cref="Stream"/>.
        /// </summary>
        /// <param name="dictionary">The <see cref="UserDictionary"/> object.</param>
        /// <param name="stream">The stream to load contents from.</param>
        /// <returns>The state of the loaded dictionary.</returns>
        public DictionaryState Load(UserDictionary dictionary, Stream stream)
        {
            var sr = new StreamReader(stream, Encoding.UTF8);
            while (!sr.EndOfStream)
            {
                // One word per line; blank lines are dropped by Add.
                Add(sr.ReadLine());
            }
            return DictionaryState.Loaded;
        }

        /// <summary>
        /// Saves the user dictionary contents to a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to save the user dictionary to.</param>
        public void Save(Stream stream)
        {
            var list = new List<string>();
            foreach (var key in this.Keys)
            {
                list.Add(key);
            }
            // Sorted so saved files list words in a stable order, independent of insertion order.
            list.Sort();

            var sw = new StreamWriter(stream, System.Text.Encoding.UTF8);
            foreach (var word in list)
            {
                sw.WriteLine(word);
            }
            // The writer is flushed but not disposed, so the caller's stream stays open.
            sw.Flush();
        }
    }
    #endregion
}
