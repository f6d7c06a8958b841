using System.Collections.Generic;
using System;
using System.Security;
using System.IO;
using System.Text;
using Windows.Foundation;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Internal Class. This is our implementation of the dictionary format.
    /// The idea is to avoid storing the words as objects but to convert 
    /// them into crc-based buckets for faster lookup and less space consumption.
    /// </summary>
    /// <remarks>
    /// This contrasts with the approach taken by SilverLight SpellChecker, loading words as an array.
    /// The problem is that this array is too big and sorting takes too long.
    /// </remarks>
    internal class DictionaryEntries : Dictionary<long, byte> // byte = case (0:lower 1:upper)
    {
        static uint[] _crcTbl = null;

        // ctor
        public DictionaryEntries(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Adds a word to this dictionary.
        /// </summary>
        /// <param name="word">Word to be added.</param>
        public bool Add(string word)
        {
            // Blank lines and whitespace-only words are ignored.
            word = word.Trim();
            if (word.Length > 0)
            {
                long crc = GetCrc(word.ToLower());
                byte cas;
                // A lowercase entry already accepts every capitalization, so a later capitalized
                // duplicate must not narrow it to capital-only.
                if (TryGetValue(crc, out cas) && cas == 0)
                    return false;

                // A lowercase word overwrites a capitalized entry, e.g. "Bill" then "bill" accepts
                // both "bill" and "Bill".
                this[crc] = (byte)(Char.IsUpper(word, 0) ? 1 : 0);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Determines whether a word is in the dictionary.
        /// </summary>
        /// <param name="word">Word to be checked.</param>
        /// <returns>A value indicating whether the specified word is in this dictionary.</returns>
        public bool Contains(string word)
        {
            // Different words whose 64-bit keys collide are reported as present; the word text is
            // not stored, so this cannot be detected.
            long crc = GetCrc(word.ToLower());
            byte cas;
            if (TryGetValue(crc, out cas))
            {
                // a capitalized entry does not match a lowercase word
                if (cas == 1 && word.Length > 0 && Char.IsLower(word, 0))
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads a dictionary from a stream.
        /// </summary>
        /// <param name="stream">Stream containing the dictionary.</param>
        /// <param name="password">Password for compressed dictionaries.</param>
        public DictionaryState Load(SpellDictionary dictionary, string password, Stream stream)
        {
            // compressed dictionary: load as zip file
            var zip = new C1.C1Zip.C1ZipFile(stream);
            zip.Password = password;
            return LoadFromZip(dictionary, zip);
        }

        DictionaryState LoadFromZip(SpellDictionary dictionary, C1.C1Zip.C1ZipFile zip)
        {
            foreach (var entry in zip.Entries)
            {
                // One entry with a wrong password stops the whole load, even if entries already
                // read have filled the table.
                if (!entry.CheckPassword())
                    return DictionaryState.InvalidPassword;

                if (entry.FileName.EndsWith(".words", System.StringComparison.OrdinalIgnoreCase))
                {
                    using (var sr = new StreamReader(entry.OpenReader(), Encoding.UTF8))
                    {
                        for (var line = sr.ReadLine(); line != null; line = sr.ReadLine())
                        {
                            // Each line holds a stem followed by endings separated by tabs or
                            // spaces; for example "walk ed ing" adds "walk", "walked" and
                            // "walking".
                            var words = line.Split(new[] { '\t', ' ' });
                            Add(words[0]);
                            for (int i = 1; i < words.Length; i++)
                            {
                                // Empty endings from doubled separators add the stem again, which
                                // Add treats as a duplicate.
                                Add(words[0] + words[i]);
                            }
                        }
                    }
                }
                else if (String.Compare(entry.FileName, ("rules"), System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (var sr = new StreamReader(entry.OpenReader(), Encoding.UTF8))
                    {
                        for (var line = sr.ReadLine(); line != null; line = sr.ReadLine())
                        {
                            var words = line.Split(new[] { ' ' });
                            if (words.Length > 0)
                            {
                                if (words[0].StartsWith("IgnorePrefix", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    // Each rule line replaces the list built so far, so with
                                    // several IgnorePrefix lines only the last one counts.
                                    dictionary._ignorePrefixes.Clear();
                                    for (int i = 1; i < words.Length; i++)
                                    {
                                        dictionary._ignorePrefixes.Add(words[i]);
                                    }
                                }
                                else if (words[0].StartsWith("IgnoreSuffix", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    dictionary._ignoreSuffixes.Clear();
                                    for (int i = 1; i < words.Length; i++)
                                    {
                                        dictionary._ignoreSuffixes.Add(words[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return DictionaryState.Loaded;
        }

        #region ** static stuff

        // create a CRC for a given word
        static long GetCrc(string word)
        {
            UInt32 result = 0xFFFFFFFF;

            // initialize crc32 table
            UInt32[] crcTbl = GetCrc32Table();

            // unrolled loop
            for (int i = 0; i < word.Length; i++)
            {
                char ch = word[i];
                // Every char is fed as four bytes; since a char is 16 bits the top two are always
                // zero, but they still change the CRC.
                byte b1 = (byte)(ch & 0xFF);
                byte b2 = (byte)((ch >> 8) & 0xFF);
                byte b3 = (byte)((ch >> 16) & 0xFF);
                byte b4 = (byte)((ch >> 24) & 0xFF);
                result = (UInt32)(crcTbl[(result ^ b1) & 0xFF] ^ (result >> 8));
                result = (UInt32)(crcTbl[(result ^ b2) & 0xFF] ^ (result >> 8));
                result = (UInt32)(crcTbl[(result ^ b3) & 0xFF] ^ (result >> 8));
                result = (UInt32)(crcTbl[(result ^ b4) & 0xFF] ^ (result >> 8));
            }

            // close and return the crc
            result ^= 0xFFFFFFFF;
            // The high half uses string.GetHashCode, which on .NET Core is randomised per process,
            // so keys are valid only for the process that built them and must never be saved.
            return ((long)(uint)(result)) | (((long)(uint)(word.GetHashCode())) << 32);
        }
        // create a CRC table for the CRC32 algorithm
        static UInt32[] GetCrc32Table()
        {
            if (_crcTbl == null)
            {
                // The table is built under a lock, but another thread may see it non-null while it
                // is still being filled because the check outside the lock runs first.
                lock (typeof(SpellDictionary))
                {
                    _crcTbl = new uint[256];
                    for (UInt32 i = 0; i < 256; i++)
                    {
                        UInt32 r = i;
                        for (int j = 0; j < 8; j++)
                            r = (r & 1) > 0 ? 0xEDB88320 ^ (r >> 1) : (r >> 1);
                        _crcTbl[i] = r;
                    }
                }
            }
            return _crcTbl;
        }
        #endregion
    }
}
