using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Windows.Foundation;

namespace C1.Xaml.SpellChecker
{
	/// <summary>
	/// Manages the main dictionary.
	/// </summary>
	public class SpellDictionary : SpellDictionaryBase
	{
		internal string _password;
		internal DictionaryEntries _entries;
		internal List<string> _ignoreSuffixes;
		internal List<string> _ignorePrefixes;

		/// <summary>
		/// Unused within this class.
		/// </summary>
		private const string MAIN_DICTIONARY = "";    // default = main language dictionary
		#region construction

		/// <summary>
		/// Initializes a new instance of the SpellDictionary class.
		/// </summary>
		/// <param name="spell">The spell checker.</param>
		internal SpellDictionary(LandeRoChecker spell)
					: base(spell)
		{
			// init lists
			_ignoreSuffixes = new List<string>();
			// By default a trailing "'s" is stripped, so "dog's" is accepted when "dog" is known;
			// a rules file can replace this list.
			_ignoreSuffixes.Add("'s");
			_ignorePrefixes = new List<string>();
			// property inits
			Enabled = true;
			Password = string.Empty;
		}
		#endregion construction
		#region public properties
		/// <summary>
		/// Gets or sets the password used to protect custom dictionaries.
		/// </summary>
		public virtual string Password
		{
			get { return _password; }
			set
			{
				if (_password != value)
				{
					_password = value;
					// Changing the password discards the loaded words, and the dictionary stays
					// empty until Load is called again.
					m_state = DictionaryState.Empty;
					_entries = null;
				}
			}
		}

		/// <summary>
		/// Gets the number of entries in the main dictionary.
		/// </summary>
		public int WordCount
		{
			get { return _entries == null ? 0 : _entries.Count; }
		}
		#endregion public properties

		/// <summary>
		/// Determines whether a word is in the dictionary.
		/// </summary>
		/// <param name="word">Word to look for.</param>
		/// <returns>Returns true if the word is in the dictionary.</returns>
		public override bool Contains(string word)
		{
			if (!EnsureLoaded())
				return false;
			DictionaryEntries entries = _entries;
			if (entries == null)
				return false;
			// An empty word counts as found, which matches CheckWord treating it as correct.
			if (string.IsNullOrEmpty(word))
				return true;
			//case-sentitive match first
			if (entries.Contains(word)) return true;

			// then if word has anomalies
			bool changed = false;
			// Backquote and right single quotation mark are both treated as an apostrophe, so
			// "don’t" matches "don't".
			if (word.IndexOf('`') > -1) { word = word.Replace('`', '\''); changed = true; }
			if (word.IndexOf('’') > -1) { word = word.Replace('’', '\''); changed = true; }

			// At most one prefix and one suffix are removed, the first that matches in list order.
			foreach (string prefix in _ignorePrefixes)
			{
				if (word.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				{
					word = word.Substring(prefix.Length);
					changed = true;
					break;
				}
			}

			foreach (string suffix in _ignoreSuffixes)
			{
				if (word.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
				{
					word = word.Substring(0, word.Length - suffix.Length);
					changed = true;
					break;
				}
			}

			// The second lookup runs only if normalising actually changed the word, which avoids
			// repeating the first lookup.
			return changed && entries.Contains(word);

		}
		/// <summary>
		/// Loads the dictionary words from a file.
		/// </summary>
		/// <param name="stream">Stream to read from.</param>
		public override bool Load(Stream stream)
		{
			State = DictionaryState.Empty;
			_entries = null;
			// The capacity only presizes the hash table, which avoids rehashing for a dictionary
			// of this size.
			_entries = new DictionaryEntries(150000);
			try
			{
				// Any failure while reading leaves State Empty, so Contains returns false and
				// Enabled stays false instead of throwing.
				State = _entries.Load(this, Password, stream);
			}
			catch
			{
				// ignore errors
			}
			m_spell.RefreshAllMonitors(true);
			return State == DictionaryState.Loaded;
		}
		/// <summary>
		/// Loads the dictionary words from a file.
		/// </summary>
		/// <param name="stream">Stream to read from.</param>
		public override IAsyncAction LoadAsync(Stream stream)
		{
			// Unlike Load, exceptions here are not caught; they surface through the returned async
			// action, and State stays Empty.
			return Task.Run<bool>(() =>
			{
				State = DictionaryState.Empty;
				_entries = null;
				DictionaryEntries entries = new DictionaryEntries(150000);
				DictionaryState state = entries.Load(this, Password, stream);
				_entries = entries;
				State = state;
				// This event is raised on a worker thread, so UI handlers must dispatch to the UI
				// thread themselves.
				m_spell.RefreshAllMonitors(true);
				return State == DictionaryState.Loaded;
			}).AsAsyncAction();
		}

		#region private
		// the dictionary itself
		static Dictionary<string, DictionaryEntries> _wordLists = new Dictionary<string, DictionaryEntries>();
		#endregion private
	}
}
