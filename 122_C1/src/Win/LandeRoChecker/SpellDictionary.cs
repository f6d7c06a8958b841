using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using C1.Zip;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// The main spelling dictionary: a zipped word list (".words" entries, each line a stem and the
	/// endings that follow it) read from the file FileName names, or, with no file name, the built-in
	/// en-US dictionary.
	/// </summary>
	/// <remarks>Written for 122_C1 from its callers (LandeRoChecker.MainDictionary, Enabled, CheckWord) and its
	/// base class SpellDictionaryBase; the zipped format is the one UserDictionary reads.</remarks>
	public class SpellDictionary : SpellDictionaryBase
	{
		/// <summary>The manifest resource of the built-in dictionary.</summary>
		private const string BuiltInDictionary = "C1Spell_en-US.dct";

		private HashSet<string> _words;

		internal SpellDictionary(LandeRoChecker spell)
			: base(spell)
		{
		}

		/// <summary>Gets the number of words in the dictionary.</summary>
		[Browsable(false)]
		public int WordCount
		{
			get { return _words == null ? 0 : _words.Count; }
		}

		protected override bool Load()
		{
			m_state = DictionaryState.Empty;
			_words = new HashSet<string>();
			try
			{
				Stream stream;
				if (string.IsNullOrEmpty(FileName))
				{
					stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(BuiltInDictionary);
				}
				else
				{
					string file = GetFileName(true);
					stream = file.Length == 0 ? null : File.OpenRead(file);
				}
				if (stream == null)
				{
					m_state = DictionaryState.FileNotFound;
				}
				else
				{
					using (stream)
					{
						m_state = Read(new C1ZipFile(stream));
					}
				}
			}
			catch
			{
				m_state = DictionaryState.InvalidFileFormat;
			}
			m_spell.RefreshMonitors(true);
			return m_state == DictionaryState.Loaded;
		}

		private DictionaryState Read(C1ZipFile zip)
		{
			foreach (C1ZipEntry entry in zip.Entries)
			{
				if (!entry.CheckPassword())
					return DictionaryState.InvalidPassword;
				if (!entry.FileName.EndsWith(".words", StringComparison.InvariantCultureIgnoreCase))
					continue;
				using (StreamReader reader = new StreamReader(entry.OpenReader(), Encoding.UTF8))
				{
					for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
					{
						string[] parts = line.Split('\t', ' ');
						string stem = parts[0].Trim();
						if (stem.Length == 0)
							continue;
						_words.Add(stem);
						for (int i = 1; i < parts.Length; i++)
							_words.Add(stem + parts[i]);
					}
				}
			}
			return DictionaryState.Loaded;
		}

		/// <summary>
		/// Returns true when the word is in the dictionary, as it is written or in lower case (so a
		/// capital at the start of a sentence is no error); false when it is not or the dictionary
		/// is not loaded.
		/// </summary>
		public override bool Contains(string word)
		{
			if (!EnsureLoaded())
				return false;
			if (string.IsNullOrEmpty(word))
				return true;
			return _words.Contains(word) || _words.Contains(word.ToLower());
		}
	}
}
