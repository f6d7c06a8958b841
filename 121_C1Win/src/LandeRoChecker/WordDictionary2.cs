/*
 * Holds a word list as dictionary keys, loaded from a plain UTF-8 text file or from a
 * password-protected C1Zip archive of .words entries, and saves it back in the same form. For
 * archives, each entry's words are also kept under the entry name in _All. Save writes each entry
 * again in the prefix-compressed form that ReadC1ZipFile expands. A lookup matches the exact word
 * or its lower-case form.
 */
using C1.C1Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#pragma warning disable 1591


namespace C1.Win.LandeRoChecker
{
	internal class WordDictionary2 : Dictionary<string, bool>
	{
		#region Fields

		/// <summary>
		/// Maps each entry name to its words; filled only when Load reads an archive, and updated
		/// by Save.
		/// </summary>
		Dictionary<string, List<string>> _All;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Returns true only when the trimmed word is new; " cat " is stored as cat.
		/// </summary>
		public bool AddWord(string str)
		{
			if (string.IsNullOrEmpty(str))
				return false;
			str = str.Trim();
			if (str.Length == 0)
				return false;
			if (ContainsKey(str))
				return false;
			this.Add(str, true);
			return true;
		}

		public bool ContainsWord(string str)
		{
			// Keys are compared as given, so Hello finds Hello or hello, but hello does not find
			// Hello.
			return ContainsKey(str) || ContainsKey(str.ToLower());
		}

		public DictionaryState Load(UserDictionary userDict, string fileName, string password)
		{
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
			{
				return DictionaryState.FileNotFound;
			}

			try
			{
				if (ZipArchive.IsZipFile(fileName))
				{
					// store all words in memory
					_All = new Dictionary<string, List<string>>();

					// open c1zip file
					ZipArchive zip = new ZipArchive(fileName, false);
					// The password applies to every entry; ReadC1ZipFile reports any entry that
					// did not decrypt.
					zip.Password = password;
					return this.ReadC1ZipFile(_All, zip);
				}
				else
				{
					using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8))
					{
						while (!sr.EndOfStream)
						{
							// One word per line; AddWord drops blank lines.
							this.AddWord(sr.ReadLine());
						}
					}
				}
			}
			catch
			{
				// Any exception while reading, including one from the archive, gives
				// InvalidFileFormat.
				return DictionaryState.InvalidFileFormat;
			}

			return DictionaryState.Loaded;
		}

		DictionaryState ReadC1ZipFile(Dictionary<string, List<string>> allWords, ZipArchive zip)
		{
			foreach (ZipEntry zi in zip.Entries)
			{
				// Returns at the first entry that did not decrypt; words from entries read before
				// it stay loaded.
				if (!zi.Decrypted)
				{
					return DictionaryState.InvalidPassword;
				}

				if (zi.FileName.EndsWith(".words", StringComparison.InvariantCultureIgnoreCase))
				{
					Stream stm = zi.OpenReader();
					using (StreamReader sr = new StreamReader(stm, Encoding.UTF8))
					{
						string s = sr.ReadLine();
						while (s != null)
						{
							// The first token is a full word and each further token is a suffix of
							// it, so the line "walk ed ing" adds walk, walked and walking.
							string[] concatenatedWords = s.Split('\t', ' ');
							this.AddWord(concatenatedWords[0]);
							if (!allWords.ContainsKey(zi.FileName))
							{
								allWords.Add(zi.FileName, new List<string>(1));
							}
							allWords[zi.FileName].Add(concatenatedWords[0]);
							for (int i = 1; i < concatenatedWords.Length; i++)
							{
								this.AddWord(concatenatedWords[0] + concatenatedWords[i]);
								allWords[zi.FileName].Add(concatenatedWords[0] + concatenatedWords[i]);
							}
							s = sr.ReadLine();
						}
					}
				}
			}
			return DictionaryState.Loaded;
		}

		/// <summary>
		/// Saves the user (editable) dictionary.
		/// </summary>
		/// <param name="fileName">The output file name.</param>
		public void Save(string fileName)
		{
			// Sort all user dictionary words
			List<string> sortedWords = new List<string>();
			foreach (string key in this.Keys)
			{
				if (!string.IsNullOrEmpty(key) && !sortedWords.Contains(key))
					sortedWords.Add(key);
			}
			// Sorted without regard to case, so words sharing a prefix sit next to each other for
			// WriteWords.
			sortedWords.Sort(StringComparer.InvariantCultureIgnoreCase);

			// Save the sorted user dictionary
			if (File.Exists(fileName) && ZipArchive.IsZipFile(fileName))
			{
				// Open c1zip file and replace the user-dictionary content
				ZipArchive zip = new ZipArchive(fileName, false);

				// Words found in no entry's list are new; they are appended to the first entry
				// visited below and then cleared, so they are written once.
				List<string> addWords = new List<string>(0);
				foreach (string s in sortedWords)
				{
					bool found = false;
					foreach (List<string> list in _All.Values)
					{
						if (list.Contains(s))
							found = true;
					}
					if (found == false)
						addWords.Add(s);
				}

				foreach (string fn in _All.Keys)
				{
					List<string> remList = new List<string>(0);
					foreach (string s in _All[fn])
					{
						// Words no longer in the dictionary are removed from each entry's list.
						if (!sortedWords.Contains(s))
							remList.Add(s);
					}

					foreach (string s in remList)
					{
						_All[fn].Remove(s);
					}

					if (addWords.Count > 0)
					{
						_All[fn].AddRange(addWords);
						addWords.Clear();
					}

					// Each entry is written again under its own name with its updated list.
					using (Stream stm = zip.Entries.Add(fn, true))
					{
						StreamWriter sw = new StreamWriter(stm);
						this.WriteWords(sw, _All[fn]);
						sw.Flush();
					}
				}
			}
			else
			{
				// Plain files are overwritten with one word per line in UTF-8.
				using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8))
				{
					foreach (string s in sortedWords)
					{
						sw.WriteLine(s);
					}
				}
			}
		}

		void WriteWords(StreamWriter sw, List<string> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				string s0 = list[i];
				sw.Write(s0);
				if (s0.Length > 1)
				{
					// A word longer than one character takes in the following words that extend it
					// by 1 to 5 characters, written as space-separated suffixes; i moves forward
					// with k, so those words are not written again. Example: walk, walked, walking
					// becomes the single line walk ed ing.
					for (int k = i + 1; k < list.Count && k < i + 10; i++, k++)
					{
						string s1 = list[k];
						int diff = s1.Length - s0.Length;
						if (diff <= 0 || diff >= 6 || !s1.StartsWith(s0, StringComparison.Ordinal))
							break;
						sw.Write(' ');
						sw.Write(s1.Substring(s0.Length));
					}
				}
				sw.WriteLine();
			}
		}
		#endregion Methods
	}
}
