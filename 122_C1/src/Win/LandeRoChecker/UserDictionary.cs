using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.Localization;
using C1.Zip;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Represents user dictionary.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class UserDictionary : SpellDictionaryBase, IComponent
	{
		/// <summary>
		/// Keys are the trimmed words and the values are unused; lookups are case-sensitive apart
		/// from the lower-case fallback in Contains.
		/// </summary>
		UserDictionaryEntries _words;
		/// <summary>
		/// Resolved path of the file actually read and written, which may differ from FileName; it
		/// is emptied at the start of each Load.
		/// </summary>
		string _realName;
		/// <summary>
		/// Holds the exception from the last attempt that actually wrote, so Save can report
		/// failure after refreshing monitors.
		/// </summary>
		private Exception _saveError;
		private const string USERFILENAME = "Custom.dct";

		private EventHandler _disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="UserDictionary"/> class..
		/// </summary>
		/// <param name="spell">The owner <see cref="LandeRoChecker"/> of this user dictionary.</param>
		internal UserDictionary(LandeRoChecker spell)
			: base(spell)
		{
			_words = new UserDictionaryEntries();
			FileName = USERFILENAME;
		}

		private void _watcher_Changed(object sender, FileSystemEventArgs e)
		{
			Load();
		}

		/// <summary>
		/// Gets or sets the name of the file that contains the dictionary.
		/// </summary>
		[DefaultValue(USERFILENAME)]
		[Editor("C1.Win.LandeRoChecker.Design.DictionaryFileNameEditor, C1.Win.LandeRoChecker.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description(typeof(Strings), "UserDictionary.Password", "Gets or sets the name of the file that contains the dictionary.")]
		public override string FileName
		{
			get
			{
				return base.FileName;
			}
			set
			{
				// Setting the same name again skips the reload, so words already in memory are
				// kept.
				if (value != FileName)
				{
					base.FileName = value;
					// Resolved before Load so that a Save raised during loading has a path to
					// write to.
					_realName = GetFileName(false);
					Load();
				}
			}
		}

        /// <summary>
        /// Occurs when bad word was added to the user dictionary.
        /// </summary>
        [C1Description(typeof(Strings), "UserDictionary.BadWordAdded", "Occurs when bad word was added to the user dictionary.")]
        public event BadWordAddedHandler BadWordAdded;

		/// <summary>
		/// Adds the specified word to the user dictionary.
		/// </summary>
		/// <param name="word">Word to add.</param>
		/// <returns>True if the word was added; otherwise false.</returns>
		public bool AddWord(string word)
		{
			// Empty, whitespace-only and duplicate words are rejected here, so nothing is saved
			// and no event is raised for them.
			if (_words.Add(word))
			{
                if (BadWordAdded != null)
                    BadWordAdded(this, new BadWordAddedEventArgs { BadWord = word });
				// Every successful add rewrites the whole file at once.
				Save();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the specified word from the user dictionary.
		/// </summary>
		/// <remarks>This method save all changes, made in the dictionary, to the disk.</remarks>
		/// <param name="word">Word to remove.</param>
		/// <returns>True if the word was removed; otherwise false.</returns>
		public bool RemoveWord(string word)
		{
			// The lookup is exact, so a word stored in a different case than given is not removed.
			if (_words.ContainsKey(word))
			{
				_words.Remove(word);
				Save();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes all entries from the user dictionary.
		/// </summary>
		/// <remarks>This method save all changes, made in the dictionary, to the disk.</remarks>
		public void Clear()
		{
			_words.Clear();
			Save();
		}

		/// <summary>
		/// Saves all changes, made to dictionary, to the file and refresh all controls, that belongs to owner <see cref="LandeRoChecker"/>.
		/// </summary>
		/// <returns>True if the changes were saved without error; otherwise false.</returns>
		public bool Save()
		{
			try
			{
				bool fileExists = File.Exists(_realName);
				// With no existing file and no words, nothing is written, so an empty dictionary
				// never creates a file.
				if (fileExists || _words.Count > 0)
				{
					// The error is only reset when a write is attempted; when it is skipped, the
					// result reflects the previous attempt.
					_saveError = null;
					_words.Save(_realName);
				}
			}
			catch (Exception e)
			{
				_saveError = e;
			}
			// Monitors are refreshed even if writing failed, because the in-memory list has
			// already changed.
			m_spell.RefreshMonitors(true);
			return (_saveError == null);
		}

		/// <summary>
		/// Returns or sets all words, that currently added in dictionary.
		/// </summary>
		/// <remarks>
		/// <para>This property is used by designer and serialized as XML file.</para>
		/// <para>Setting property is equivalent to calling <see cref="Clear"/> method and <see cref="AddWord"/> method for each entry.</para>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string[] Words
		{
			get
			{
				List<string> words = new List<string>();
				foreach (string word in _words.Keys)
					words.Add(word);

				return words.ToArray();
			}
			set
			{
				// Entries are added without triggering a save each, and a single Save follows,
				// unlike calling AddWord for every word.
				_words.Clear();
				foreach (string word in value)
					_words.Add(word);

				Save();
			}
		}

		#region Inherited methods
		protected override bool Load()
		{
			// The state and list are reset first so that a failed or skipped load leaves an empty
			// dictionary and not the old words.
			m_state = DictionaryState.Empty;
			_words.Clear();
			_realName = string.Empty;

			if (string.IsNullOrEmpty(FileName))
				return false;

			string file = GetFileName(false);
			// The state returned by the entries is not checked; a missing or unreadable file still
			// ends as Loaded with no words.
			_words.Load(this, file, null);
			_realName = file;

			m_state = DictionaryState.Loaded;
			m_spell.RefreshMonitors(true);
			return true;
		}

		/// <summary>
		/// Returns true, if the given word is in the dictionary; otherwise false.
		/// </summary>
		/// <param name="word">Word to check for presence in the dictionary.</param>
		/// <returns>True, if the given word is in the dictionary; otherwise false.</returns>
		/// <permission cref="System.Security.PermissionSet">for accessing a dictionary file.</permission>
		public override bool Contains(string word)
		{
			if (!EnsureLoaded())
				return false;

			// An empty word counts as present, so it is never reported as misspelled.
			if (string.IsNullOrEmpty(word))
				return true;

			if (_words.Contains(word))
				return true;

			return false;
		}

		protected override string GetFileName(bool mustExist)
		{
			string file = FileName;

			// No name ?
			if (string.IsNullOrEmpty(file))
				return string.Empty;

			// Is fund name valid one ?
			if (Path.IsPathRooted(file))
				return file;

			file = base.GetFileName(mustExist);

			try
			{
				// Existence is recorded before the probe so that a file the probe itself creates
				// can be deleted again.
				bool fileExists = File.Exists(file);
				// Check whether we could actually Create this file on the system and have read-write permissions on it.
				File.Open(file, FileMode.OpenOrCreate, FileAccess.ReadWrite).Close();
				// Remove the test file, if with our rituals we just created it and it did not exist before test.
				if (!fileExists)
					File.Delete(file);

				return file;
			}
			catch
			{
			}

			// Fallback to LocalUserAppDataPath (most certainly should be ok)
			file = Path.Combine(Application.LocalUserAppDataPath, FileName);
			return file;
		}
		#endregion

		#region IComponent Members

		ISite IComponent.Site
		{
			get;
			set;
		}
		event EventHandler IComponent.Disposed
		{
			add { _disposed += value; }
			remove { _disposed -= value; }
		}

		void IDisposable.Dispose()
		{
			if (_disposed != null)
				_disposed(this, EventArgs.Empty);
		}

		#endregion
	}

	/// <summary>
	/// Represents the collection of the user defined bad words.
	/// </summary>
	internal class UserDictionaryEntries : Dictionary<string, bool>
	{
		Dictionary<string, List<string>> _folder2words;

		/// <summary>
		/// Adds a word specified by word parameter to dictionary.
		/// </summary>
		/// <param name="word">Word to add.</param>
		/// <returns>True if the word was added; otherwise false.</returns>
		public bool Add(string word)
		{
			if (!string.IsNullOrEmpty(word))
			{
				word = word.Trim();
				if (word.Length > 0 && !ContainsKey(word))
				{
					Add(word, true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Verifiy presence of given word in dicitonary.
		/// </summary>
		/// <param name="word">A word to check for presence.</param>
		/// <returns>True if the word is present; otherwise false.</returns>
		public bool Contains(string word)
		{
			// This matches a stored lower-case word against any casing, such as "Hello" against
			// "hello", but not the reverse.
			return ContainsKey(word) || ContainsKey(word.ToLower());
		}

		/// <summary>
		/// Loads the dictionary from the file specified by fileName parameter.
		/// </summary>
		/// <param name="dictionary">Owner dictionary.</param>
		/// <param name="fileName">The file name to load dictionary from.</param>
		/// <param name="password">The password for encrypted zip containing dictionary and its extra data.</param>
		/// <returns>The state of the dictionary after loading.</returns>
		public DictionaryState Load(UserDictionary dictionary, string fileName, string password)
		{
			// A missing file is not an error; the list simply stays as it was.
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) return DictionaryState.FileNotFound;

			try
			{
				// A zipped file keeps its folder-to-words map so that Save can write the words
				// back into the same entries.
				if (IsZipFile(fileName))
				{
					_folder2words = new Dictionary<string, List<string>>();
					C1ZipFile zip = new C1ZipFile(fileName, false);
					zip.Password = password;
					return ReadZippedDictionary(_folder2words, zip);
				}
				else
				{
					using (StreamReader file = new StreamReader(fileName, UTF8Encoding.UTF8))
					{
						while (!file.EndOfStream)
							Add(file.ReadLine());
					}
				}
			}
			catch
			{
				// Any read error, including a wrong zip password, ends up here, and words already
				// added stay in the list.
				return DictionaryState.InvalidFileFormat;
			}

			return DictionaryState.Loaded;
		}

		/// <summary>Whether the file opens as a zip archive.</summary>
		private static bool IsZipFile(string fileName)
		{
			try
			{
				new C1ZipFile(fileName, false);
				return true;
			}
			catch
			{
				return false;
			}
		}

		private DictionaryState ReadZippedDictionary(Dictionary<string, List<string>> folder2words, C1ZipFile zip)
		{
			foreach (C1ZipEntry entry in zip.Entries)
			{
				// The first entry whose password fails stops the whole read, so later entries are
				// not loaded.
				if(!entry.CheckPassword())
					return DictionaryState.InvalidPassword;
				
				if (entry.FileName.EndsWith(".words", StringComparison.InvariantCultureIgnoreCase))
				{
					// Every .words entry gets a key, so Save also rewrites entries that had no
					// lines.
					if (!folder2words.ContainsKey(entry.FileName))
						folder2words.Add(entry.FileName, new List<string>(1));
					using (StreamReader reader = new StreamReader(entry.OpenReader(), UTF8Encoding.UTF8))
					{
						string line = reader.ReadLine();
						while (line != null)
						{
							// A line is a stem followed by suffixes, so "walk ed ing" yields walk,
							// walked and walking.
							string[] words = line.Split(new char[] { '\t', ' ' });

							//stem
							Add(words[0]);

							folder2words[entry.FileName].Add(words[0]);

							//suffixes
							for (int i = 1; i < words.Length; i++)
							{
								Add(words[0] + words[i]);
								folder2words[entry.FileName].Add(words[0] + words[i]);
							}

							line = reader.ReadLine();
						}
					}
				}
			}
			return DictionaryState.Loaded;
		}


		/// <summary>
		/// Saves a dictionary to the specified file.
		/// </summary>
		/// <param name="fileName">The name of the file to save the dictionary into.</param>
		/// <permission cref="System.Security.PermissionSet">for writing to a dictionary file or for deleting it in case of empty dictionary.</permission>
		public void Save(string fileName)
		{
			List<string> words = new List<string>();
			foreach (string key in Keys)
			{
				// Keys are already unique, so the duplicate check only guards the copy.
				if (!string.IsNullOrEmpty(key) && !words.Contains(key))
					words.Add(key);
			}
			// Sorting without regard to case keeps words that share a stem next to each other,
			// which the suffix packing depends on.
			words.Sort(StringComparer.InvariantCultureIgnoreCase);

			// _folder2words is only set by a zipped Load, so this branch expects that the same
			// instance loaded this zip.
			if (File.Exists(fileName) && IsZipFile(fileName))
			{
				C1ZipFile zip = new C1ZipFile(fileName, false);

				List<string> notassigned = new List<string>(0);
				foreach (string word in words)
				{
					bool found = false;
					// A linear scan over every folder for each word makes this quadratic in the
					// number of words.
					foreach (List<string> foldedWords in _folder2words.Values)
						if (foldedWords.Contains(word))
							found = true;
					if (!found) notassigned.Add(word);
				}

				foreach (string folder in _folder2words.Keys)
				{
					List<string> removeList = new List<string>(0);
					foreach (string word in _folder2words[folder])
						if (!words.Contains(word))
							removeList.Add(word);
					foreach (string word in removeList)
						_folder2words[folder].Remove(word);

					// Words that have no folder all go into whichever folder is enumerated first,
					// and then the list is emptied.
					if (notassigned.Count > 0)
					{
						_folder2words[folder].AddRange(notassigned);
						notassigned.Clear();
					}

					// Each folder entry is overwritten in place, and entries that are not .words
					// files are left unchanged.
					using (Stream stream = zip.Entries.OpenWriter(folder, true))
					{
						// The writer is not disposed, because disposing it would close the zip
						// stream early; it is flushed instead.
						StreamWriter sw = new StreamWriter(stream);
						WriteWordsOptimized(sw, _folder2words[folder]);
						sw.Flush();
					}
				}
			}
			else
			{
				using (StreamWriter file = new StreamWriter(fileName, false, UTF8Encoding.UTF8))
				{
					foreach (string t in words)
					{
						file.WriteLine(t);
					}
				}
			}
		}

		/// <summary>
		/// Writes the stem/suffix line format read by ReadZippedDictionary, with up to nine
		/// following words per line.
		/// </summary>
		private void WriteWordsOptimized(StreamWriter writer, List<string> words)
		{
			for (int i = 0; i < words.Count;  i++)
			{
				string stem = words[i];
				writer.Write(stem);
				if (stem.Length > 1)
				{
					// Advancing i along with e consumes each word that is packed as a suffix, so
					// it is not written again on its own line.
					for (int e = i + 1; e < words.Count && e < i + 10; i++, e++)
					{
						string cand = words[e];
						int difflen = cand.Length - stem.Length;
						// A candidate joins only if it extends the stem by 1 to 5 characters;
						// "cat" packs "cats" but not "catastrophe".
						if (difflen <= 0 || difflen >= 6 || !cand.StartsWith(stem, StringComparison.Ordinal))
							break;
						writer.Write(' ');
						writer.Write(cand.Substring(stem.Length));
					}
				}
				writer.WriteLine();
			}
		}
	}

    /// <summary>
    /// Represents bad word added event argument.
    /// </summary>
    public class BadWordAddedEventArgs : EventArgs
    {
        private string _badWord;

        /// <summary>
        /// Gets the added word.
        /// </summary>
        public string BadWord
        {
            get { return _badWord; }
            internal set { _badWord = value; }
        }
    }
}
