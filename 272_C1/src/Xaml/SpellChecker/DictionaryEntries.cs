/*
 * Holds a word list as a hash map from 64-bit keys to a one-byte capitalization flag, so the words
 * themselves are not kept. Keys come from GetCrc, which combines a table-driven CRC-32 of the
 * lower-cased word with the string's hash code. Add and Contains both lower-case the word before
 * hashing, so lookups ignore case apart from the flag. Load opens a password-protected zip, and
 * LoadFromZip reads its .words entries into the map and its rules entry into the owning
 * SpellDictionary's prefix and suffix lists. The CRC table is built once and shared by every
 * instance.
 */
using System;
using C1.Zip;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace C1.Xaml.SpellChecker
{
    internal class DictionaryEntries : Dictionary<long, byte>
    {
        /// <summary>
        /// Filled lazily by GetCrc32Table and then shared across all instances.
        /// </summary>
        static uint[] _crcTbl;

        public DictionaryEntries(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Trims the word and stores it under its lower-case key. Returns true when it stores or
        /// overwrites the flag, and false for blank input or for a key already flagged lower-case.
        /// A lower-case entry is never replaced, but a capitalized one is: adding "Paris" stores
        /// flag 1, a later "paris" lowers it to 0, and another "Paris" then returns false, so the
        /// word ends up accepted in any case.
        /// </summary>
        public bool Add(string word)
        {
            word = word.Trim();
            if (word.Length > 0)
            {
                // store word if not already there and not "lower case" if already there and lower case
                long crc = GetCrc(word.ToLower());
                byte isUpperCase;
                if (TryGetValue(crc, out isUpperCase) && isUpperCase == 0)
                {
                    return false;
                }

                // add (byte 1 is the IsUpperCase flag)
                this[crc] = (byte)(char.IsUpper(word, 0) ? 1 : 0);
                return true;
            }

            // null word
            return false;
        }
        /// <summary>
        /// Accepts the word when its lower-case key is present. The exception is an entry flagged
        /// capitalized, which rejects a spelling that starts with a lower-case letter: with "Paris"
        /// stored, "Paris" and "PARIS" pass but "paris" fails.
        /// </summary>
        public bool Contains(string word)
        {
            // get word's CRC
            long crc = GetCrc(word.ToLower());
            byte isUpperCase;

            // if it's in the dictionary
            if (TryGetValue(crc, out isUpperCase))
            {
                // ignore capitalized words when not capitalized themselves
                if (isUpperCase == 1 && word.Length > 0 && char.IsLower(word, 0))
                {
                    return false;
                }

                // it's a match
                return true;
            }

            // not found...
            return false;
        }
        /// <summary>
        /// The password is set before any entry is read, so the CheckPassword calls in LoadFromZip
        /// can test it.
        /// </summary>
        public DictionaryState Load(SpellDictionary dictionary, string password, Stream stream)
        {
            // open zip file
            var zip = new C1ZipFile(stream);
            zip.Password = password;

            // use the same code to load the zip
            return LoadFromZip(dictionary, zip);
        }
        /// <summary>
        /// Walks every zip entry. The first entry whose password check fails ends loading with
        /// InvalidPassword, and words already added from earlier entries stay in the map. Entries
        /// with any other name are skipped.
        /// </summary>
        private DictionaryState LoadFromZip(SpellDictionary dictionary, C1ZipFile zip)
        {
            // enumerate zip entries
            foreach (var ze in zip.Entries)
            {
                // handle encryption
                if (!ze.CheckPassword())
                {
                    return DictionaryState.InvalidPassword;
                }

                // handle *.words files
                if (ze.FileName.EndsWith(".words", StringComparison.OrdinalIgnoreCase))
                {
                    // open stream
                    var stream = ze.OpenReader();
                    var sr = new StreamReader(stream, Encoding.UTF8);

                    // read words, add to list
                    using (sr)
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            // Each line is a stem followed by endings, separated by tabs or
                            // spaces: "walk ed ing" adds walk, walked and walking. A blank line
                            // yields an empty stem, which Add rejects.
                            var words = line.Split(new char[] { '\t', ' ' });
                            Add(words[0]);

                            for (int i = 1; i < words.Length; i++)
                            {
                                Add(words[0] + words[i]);
                            }

                            // next word
                            line = sr.ReadLine();
                        }
                    }
                }

                // handle rules file (dictionary description containing ignore rules)
                if (String.Compare(ze.FileName, "rules", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // open stream
                    var stream = ze.OpenReader();
                    var sr = new StreamReader(stream, Encoding.UTF8);

                    // read words, add to dictionary
                    using (sr)
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            // parse parameters
                            var args = line.Split(new char[] { ' ' });
                            if (args.Length > 0)
                            {
                                // handle IgnorePrefix
                                if (args[0].StartsWith("IgnorePrefix", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Each IgnorePrefix line replaces the prefix list rather than
                                    // extending it. Because StartsWith is used, any first token
                                    // that begins with IgnorePrefix matches.
                                    dictionary._ignorePrefixes.Clear();
                                    for (int i = 1; i < args.Length; i++)
                                    {
                                        dictionary._ignorePrefixes.Add(args[i]);
                                    }
                                }

                                // handle IgnoreSuffix
                                if (args[0].StartsWith("IgnoreSuffix", StringComparison.OrdinalIgnoreCase))
                                {
                                    // This replaces the suffix list in the same way, including the
                                    // 's entry that the SpellDictionary constructor adds.
                                    dictionary._ignoreSuffixes.Clear();
                                    for (int i = 1; i < args.Length; i++)
                                    {
                                        dictionary._ignoreSuffixes.Add(args[i]);
                                    }
                                }
                            }

                            // next line
                            line = sr.ReadLine();
                        }
                    }
                }
            }
            return DictionaryState.Loaded;
        }
        /// <summary>
        /// Builds the 64-bit key. The low 32 bits are a CRC-32 over each character, fed as four
        /// bytes from the low byte up. The high 32 bits are the string's own hash code, so two keys
        /// are equal only when both parts match.
        /// </summary>
        private static long GetCrc(string word)
        {
            UInt32 crc32 = UInt32.MaxValue;
            uint[] table = GetCrc32Table();

            for (int i = 0; i < word.Length; i++)
            {
                var c = word[i];
                byte ch0 = (byte)(c & 0xFF);
                byte ch1 = (byte)((c >> 8) & 0xFF);
                byte ch2 = (byte)((c >> 16) & 0xFF);
                byte ch3 = (byte)((c >> 24) & 0xFF);

                crc32 = table[(crc32 ^ ch0) & 0xFF] ^ (crc32 >> 8);
                crc32 = table[(crc32 ^ ch1) & 0xFF] ^ (crc32 >> 8);
                crc32 = table[(crc32 ^ ch2) & 0xFF] ^ (crc32 >> 8);
                crc32 = table[(crc32 ^ ch3) & 0xFF] ^ (crc32 >> 8);
            }
            // The final inversion completes the CRC-32 before the hash code is shifted into the
            // upper half.
            crc32 ^= UInt32.MaxValue;
            return (long)crc32 | ((long)word.GetHashCode() << 32);
        }
        /// <summary>
        /// Computes the 256-entry lookup table for the reflected CRC-32 polynomial on first use.
        /// Each entry is its index shifted right eight times, with the polynomial XORed in whenever
        /// a 1 bit drops out.
        /// </summary>
        private static uint[] GetCrc32Table()
        {
            // static CRC table
            if (_crcTbl == null)
            {
                lock (typeof(C1.Xaml.SpellChecker.SpellDictionary))
                {
                    _crcTbl = new uint[256];
                    for (int i = 0; i < 256; i++)
                    {
                        uint reg = (uint)i;
                        for (int j = 0; j < 8; j++)
                        {
                            reg = ((reg & 1) > 0) ? 0xEDB88320 ^ (reg >> 1) : reg >> 1;
                        }
                        _crcTbl[i] = reg;
                    }
                }
            }
            return _crcTbl;
        }
    }
}
