using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace C1.WPF.SpellChecker
{
    /// <summary>
    /// Extends the <see cref="LandeRoChecker"/> control with user-defined spelling dictionaries.
    /// </summary>
    /// <remarks>
    /// The <see cref="SpellDictionary"/> class expands the list of words recognized as correct with large spelling dictionaries that
    /// can be independently defined for each culture and compiled into the application DLL, or accessed on a local or web-based server.
    /// </remarks>
    public class SpellDictionary : SpellDictionaryBase
    {
        // ** properties

        /// <summary>
        /// Gets or sets the password for opening a spelling dictionary file.
        /// </summary>
        /// <remarks>
        /// This property should only be set for password-protected spelling dictionary files.
        /// </remarks>
        public virtual string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    // A new password invalidates the loaded list, so the dictionary reads as Empty
                    // until Load runs again with the new password.
                    m_state = DictionaryState.Empty;
                    _entries = null;
                }
            }
        }
        /// <summary>
        /// Gets the number of words in the dictionary.
        /// </summary>
        public int WordCount
        {
            get { return _entries == null ? 0 : _entries.Count; }
        }
        /// <summary>
        /// Determines whether the specified word is in the dictionary.
        /// </summary>
        /// <param name="word">The word to verify.</param>
        /// <returns>True if the word is in the dictionary.</returns>
        public override bool Contains(string word)
        {
            // A disabled or unloaded dictionary reports every word as unknown, including an empty
            // one.
            if (!(EnsureLoaded()))
                return false;
            // Null or empty input counts as correct once the dictionary is loaded.
            if (string.IsNullOrEmpty(word))
                return true;
            if (_entries.Contains(word))
                return true;
            // else handle apostrophes...
            var stripped = false;
            // Backquotes and typographic apostrophes are turned into plain apostrophes so that
            // words stored with a plain apostrophe still match.
            if (word.IndexOf('`') > -1)
            {
                word = word.Replace('`', '\'');
                stripped = true;
            }
            if (word.IndexOf('’') > -1)
            {
                word = word.Replace('’', '\'');
                stripped = true;
            }
            // else handle ignore prefixes/suffixes...
            foreach (var prefix in _ignorePrefixes)
            {
                // Only the first matching prefix is removed, in list order; the same holds for
                // suffixes below.
                if (word.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    word = word.Substring(prefix.Length);
                    stripped = true;
                    break;
                }
            }
            foreach (var suffix in _ignoreSuffixes)
            {
                if (word.EndsWith(suffix, StringComparison.InvariantCultureIgnoreCase))
                {
                    // With the default "'s" suffix, "John's" is looked up as "John".
                    word = word.Substring(0, word.Length - suffix.Length);
                    stripped = true;
                    break;
                }
            }
            // done
            return stripped && _entries.Contains(word);
        }
        /// <summary>
        /// Loads a dictionary file from a stream.
        /// </summary>
        /// <param name="stream">The stream containing the dictionary file.</param>
        /// <returns>True if the file was loaded successfully.</returns>
        public override bool Load(Stream stream)
        {
            // remove cached dictionary if exists
            State = DictionaryState.Empty;
            // Entries are dropped before the new list is built, so WordCount reads zero while
            // loading and after a failed load.
            _entries = null;

            // load dictionary
            _entries = new DictionaryEntries(150000);
            try
            {
                // Any exception from reading the archive leaves State as Empty; a wrong password
                // yields InvalidPassword instead of throwing.
                State = _entries.Load(this, Password, stream);
            }
            catch
            {
                // State stays Empty if loading fails
            }

            // update monitors
            m_spell.RefreshAllMonitors(true);

            // done
            return State == DictionaryState.Loaded;
        }
        /// <summary>
        /// Loads a spelling dictionary from a file.
        /// </summary>
        /// <param name="fileName">The name or path of the file containing the dictionary.</param>
        /// <returns>True if the file was loaded successfully.</returns>
        public override bool Load(string fileName)
        {
            // A missing file returns false without touching the current state or entries.
            if (File.Exists(fileName))
            {
                using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    return Load(stream);
                }
            }
            return false;
        }

        // ** implementation

        // constructor
        internal SpellDictionary(LandeRoChecker spell) : base(spell) 
        {
            _ignoreSuffixes = new List<string>();
            _ignoreSuffixes.Add("'s");
            _ignorePrefixes = new List<string>();
            Enabled = true; // clients can disable dictionaries
            // Setting the password here also sets State to Empty and clears the entries through
            // the property setter.
            Password = string.Empty;
        }

        // ** object model
        internal string _password;
        internal DictionaryEntries _entries;
        internal List<string> _ignoreSuffixes;
        internal List<string> _ignorePrefixes;
        const string MAIN_DICTIONARY = @"";
        // static fields
        static Dictionary<string, DictionaryEntries> _wordLists = new Dictionary<string, DictionaryEntries>();
    }

    // byte contains a flag (bit(0)) that is set when word starts with an uppercase letter
    // this allows the dictionary to contain "Brasil" while still complaining about "brasil"
    // (special case for languages like French where "à" are unlikely to be capitalized so should be
    // included in dictionaries in this format).
    class DictionaryEntries : Dictionary<long, byte>
    {
        public DictionaryEntries(int capacity) : base(capacity)
        {
        }
        public bool Add(string word)
        {
            word = word.Trim();
            if (word.Length > 0)
            {
                var hash = GetCrc(word.ToLower());
                // A lowercase entry (flag 0) wins over a capitalised one: once "brasil" is stored,
                // a later "Brasil" does not narrow it back to capitalised-only.
                if (TryGetValue(hash, out var value) && value == 0)
                {
                    return false;
                }
                // Flag 1 marks a word whose first letter is uppercase; a later add of the same
                // word overwrites a flag of 1.
                this[hash] = (byte)(char.IsUpper(word, 0) ? 1 : 0);
                return true;
            }
            return false;
        }
        public bool Contains(string word)
        {
            var hash = GetCrc(word.ToLower());
            if (TryGetValue(hash, out var value))
            {
                // A word stored capitalised is rejected when typed with a lowercase first letter;
                // "Brasil" accepts "Brasil" but not "brasil".
                if (value == 1 && word.Length > 0 && char.IsLower(word, 0))
                    return false; // ends up as spelling error...
                return true;
            }
            return false;
        }
        public DictionaryState Load(SpellDictionary dictionary, string password, Stream stream)
        {
            C1.Zip.C1ZipFile zip = new C1.Zip.C1ZipFile(stream);
            zip.Password = password;
            return LoadFromZip(dictionary, zip);
        }
        DictionaryState LoadFromZip(SpellDictionary dictionary, C1.Zip.C1ZipFile zip)
        {
            foreach (C1.Zip.C1ZipEntry entry in zip.Entries)
            {
                // The first entry that fails the password check stops the whole load, and entries
                // after it are not read.
                if (!entry.CheckPassword())
                {
                    return DictionaryState.InvalidPassword;
                }
                if (entry.FileName.EndsWith(@".words", StringComparison.InvariantCultureIgnoreCase))
                {
                    // originally this was a dictionary of latin characters only. Now it can be full unicode.
                    using (StreamReader sr = new StreamReader(entry.OpenReader(), System.Text.Encoding.UTF8))
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            // Each line is a root followed by endings separated by tabs or spaces;
                            // "walk ed ing" adds "walk", "walked" and "walking".
                            string[] parts = line.Split(new char[] { '\t', ' ' });
                            // An empty line gives an empty root, which Add skips after trimming.
                            Add(parts[0]); // add root word
                            for (int i = 1; i < parts.Length; i++)
                            {
                                Add(parts[0] + parts[i]); // add derivatives.
                            }
                            line = sr.ReadLine();
                        }
                    }
                }
                else if (string.Compare(entry.FileName, @"rules", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader sr = new StreamReader(entry.OpenReader(), System.Text.Encoding.UTF8))
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            var words = line.Split(' ');
                            if (words.Length > 0)
                            {
                                if (words[0].StartsWith(@"IgnorePrefix", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Each IgnorePrefix or IgnoreSuffix line replaces the previous
                                    // list, so the last such line in the file wins, including the
                                    // default "'s" suffix.
                                    dictionary._ignorePrefixes.Clear();
                                    for (int i = 1; i < words.Length; i++)
                                        dictionary._ignorePrefixes.Add(words[i]);
                                }
                                else if (words[0].StartsWith(@"IgnoreSuffix", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    dictionary._ignoreSuffixes.Clear();
                                    for (int i = 1; i < words.Length; i++)
                                        dictionary._ignoreSuffixes.Add(words[i]);
                                }
                            }
                            line = sr.ReadLine();
                        }
                    }
                }
            }

            return DictionaryState.Loaded;
        }

        static uint[] _crcTbl = null;
        static long GetCrc(string word)
        {
            // Standard reflected CRC-32 over each char fed as four bytes; the upper two bytes of a
            // 16-bit char are always zero.
            uint result = 0xffffffff;
            var table = GetCrc32Table();
            for (int j = 0; j < word.Length; j++)
            {
                char c = word[j];
                // go for full unicode
                byte a = (byte)(c & 0xff);
                byte b = (byte)((c >> 8) & 0xff);
                byte d = (byte)((c >> 16) & 0xff);
                byte e = (byte)((c >> 24) & 0xff);
                result = table[(result ^ a) & 0xff] ^ (result >> 8);
                result = table[(result ^ b) & 0xff] ^ (result >> 8);
                result = table[(result ^ d) & 0xff] ^ (result >> 8);
                result = table[(result ^ e) & 0xff] ^ (result >> 8);
            }
            result ^= 0xffffffff;
            // The low 32 bits hold the CRC and the high 32 bits the string hash, so two words
            // collide only if both agree. string.GetHashCode is randomised per process in .NET, so
            // these keys are only valid within the running process.
            return (uint)result | (((long)word.GetHashCode()) << 32);
        }
        static uint[] GetCrc32Table()
        {
            // Lazily built; a race can at worst build the table twice, and each build yields the
            // same values.
            if (_crcTbl == null)
            {
                lock (typeof(SpellDictionary))
                {
                    _crcTbl = new uint[256];

                    for (int i = 0; i < 256; i++)
                    {
                        uint c = (uint)i;
                        for (int j = 0; j < 8; j++)
                        {
                            // 0xEDB88320 is the reversed CRC-32 polynomial, which matches the
                            // right-shifting update in GetCrc.
                            c = ((c & 1) > 0) ? ((uint)0xEDB88320L) ^ (c >> 1) : (c >> 1);
                        }
                        _crcTbl[i] = c;
                    }
                }
            }
            return _crcTbl;
        }
    }
}
