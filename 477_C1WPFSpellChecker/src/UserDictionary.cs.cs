/*
 * Holds the user's own words in a UserDictionaryEntries table and exposes them as an ICollection
 * of strings. Each add, remove, clear or stream load calls RefreshAllMonitors(true) on the owning
 * checker. Words are read from and written to plain streams or files as UTF-8 lines. In isolated
 * storage the same text is wrapped in C1Zip compressed streams.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using C1.Zip;

namespace C1.WPF.SpellChecker
{
    public class UserDictionary : SpellDictionaryBase, ICollection<string>
    {
        private UserDictionaryEntries _entries;

        internal UserDictionary(LandeRoChecker spell)
            : base(spell)
        {
            _entries = new UserDictionaryEntries();
        }

        /// <summary>
        /// Returns false for null, blank or duplicate words (compared after trimming), but the
        /// checker is refreshed in every case.
        /// </summary>
        public bool AddWord(string word)
        {
            bool ret = _entries.Add(word);
            m_spell.RefreshAllMonitors(true);
            return ret;
        }

        /// <summary>
        /// Removal needs the exact stored key; unlike AddWord, the word is not trimmed here.
        /// </summary>
        public bool RemoveWord(string word)
        {
            bool ret = false;
            if (_entries.ContainsKey(word))
            {
                _entries.Remove(word);
                m_spell.RefreshAllMonitors(true);
                ret = true;
            }
            return ret;
        }

        public void Clear()
        {
            _entries.Clear();
            m_spell.RefreshAllMonitors(true);
        }

        public void Save(System.IO.Stream stream)
        {
            _entries.Save(stream);
        }

        /// <summary>
        /// Returns false when the file is not in the store or any exception is thrown. The content
        /// is read through a decompressing C1ZStreamReader, so it must have been written by
        /// SaveToIsolatedStorage and not by Save.
        /// </summary>
        public bool LoadFromIsolatedStorage(string fileName, IsolatedStorageScope scope = IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, Type domainEvidenceType = null, Type assemblyEvidenceType = null)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetStore(scope, domainEvidenceType, assemblyEvidenceType))
                {
                    if (store.GetFileNames(fileName).Length == 0)
                    {
                        return false;
                    }
                    using (var stream = new IsolatedStorageFileStream(fileName, FileMode.Open, store))
                    {
                        var zipStream = new C1ZStreamReader(stream);
                        Load(zipStream);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// FileMode.Create replaces an existing file, and errors are not caught here. Closing the
        /// zip stream before the storage stream is disposed completes the compressed data.
        /// </summary>
        public void SaveToIsolatedStorage(string fileName, IsolatedStorageScope scope = IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, Type domainEvidenceType = null, Type assemblyEvidenceType = null)
        {
            using (var store = IsolatedStorageFile.GetStore(scope, domainEvidenceType, assemblyEvidenceType))
            {
                using (var stream = new IsolatedStorageFileStream(fileName, FileMode.Create, store))
                {
                    var zipStream = new C1ZStreamWriter(stream);
                    Save(zipStream);
                    zipStream.Close();
                }
            }
        }

        /// <summary>
        /// Returns false when the dictionary is disabled or holds no words; otherwise a null or
        /// empty word counts as found. A match is the exact word or its lowercase form, so a stored
        /// "hello" matches "Hello" but a stored "Hello" doesn't match "hello".
        /// </summary>
        public override bool Contains(string word)
        {
            if (!this.Enabled || _entries.Count == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(word))
            {
                return true;
            }
            if (_entries.Contains(word))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loaded words are added to those already present. Exceptions are swallowed, leaving State
        /// unchanged, and the checker is refreshed either way; the result is true only when State
        /// is Loaded.
        /// </summary>
        public override bool Load(Stream stream)
        {
            try
            {
                this.State = _entries.Load(this, stream);
            }
            catch
            {
            }
            m_spell.RefreshAllMonitors(true);
            return this.State == DictionaryState.Loaded;
        }

        /// <summary>
        /// A missing file returns false without touching State or refreshing the checker; an
        /// existing file is read as plain text, not decompressed.
        /// </summary>
        public override bool Load(string fileName)
        {
            bool ret;
            if (File.Exists(fileName))
            {
                using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    ret = Load(stream);
                }
            }
            else
            {
                return false;
            }
            return ret;
        }

        #region ICollection<string> Members

        void ICollection<string>.Add(string item)
        {
            AddWord(item);
        }

        /// <summary>
        /// CopyTo and the enumerators return the keys in the table's own order, not sorted as Save
        /// writes them.
        /// </summary>
        void ICollection<string>.CopyTo(string[] array, int arrayIndex)
        {
            _entries.Keys.CopyTo(array, arrayIndex);
        }

        int ICollection<string>.Count
        {
            get
            {
                return _entries.Count;
            }
        }

        bool ICollection<string>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        bool ICollection<string>.Remove(string item)
        {
            return RemoveWord(item);
        }

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return _entries.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _entries.Keys.GetEnumerator();
        }

        #endregion
    }
}
