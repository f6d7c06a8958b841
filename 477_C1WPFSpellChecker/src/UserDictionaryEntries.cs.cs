/*
 * Word table for UserDictionary: the keys are the words, and the bool values carry no meaning.
 * Words are trimmed on add, matched exactly or by lowercase form, and read or written as one UTF-8
 * line each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.WPF.SpellChecker
{
    internal class UserDictionaryEntries : Dictionary<string,bool>
    {
        /// <summary>
        /// Returns false for null, empty or whitespace-only text and for a trimmed word already
        /// stored, so " cat " adds "cat" only once.
        /// </summary>
        public bool Add(string word)
        {
            if (!String.IsNullOrEmpty(word))
            {
                word = word.Trim();
                if (word.Length > 0)
                {
                    if (!ContainsKey(word))
                    {
                        base.Add(word, true);
                        return true;
                    }
                }
            }
            return false;
        }

        public bool Contains(string word)
        {
            return ContainsKey(word) || ContainsKey(word.ToLower());
        }

        /// <summary>
        /// Every line goes through Add, so blank lines and repeats are skipped, and the result is
        /// always Loaded.
        /// </summary>
        public DictionaryState Load(UserDictionary dictionary, Stream stream)
        {
            StreamReader sr = new StreamReader(stream, Encoding.UTF8);
            while (!sr.EndOfStream)
            {
                this.Add(sr.ReadLine());
            }
            return DictionaryState.Loaded;
        }

        /// <summary>
        /// Writes the keys sorted, one per line. Flushing without closing leaves the stream open,
        /// so SaveToIsolatedStorage can close its zip stream afterwards.
        /// </summary>
        public void Save(Stream stream)
        {
            List<string> lw = new List<string>();
            foreach (string s in this.Keys)
            {
                lw.Add(s);
            }
            lw.Sort();
            StreamWriter sw = new StreamWriter(stream, Encoding.UTF8);
            foreach (string w in lw)
            {
                sw.WriteLine(w);
            }
            sw.Flush();
        }
    }
}
