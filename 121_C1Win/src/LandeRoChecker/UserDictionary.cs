/*
 * Keeps the user's own word list in memory, backed by the file named by FileName, and saves after
 * each edit. Setting FileName resolves the path and reloads the words. AddWord, RemoveWord, Clear
 * and the Words setter change the in-memory set and then call Save, which writes the file and
 * refreshes the checker's monitors. Contains returns false when EnsureLoaded fails.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using C1.Win.Localization;


namespace C1.Win.LandeRoChecker
{
    public class UserDictionary : SpellDictionaryBase
	{
		private WordDictionary2 m_userDict;
		private string m_dictFileName;
        /// <summary>
        /// Holds the last failure from Save; Save returns true only when this is null.
        /// </summary>
        private Exception m_lastLoadException;
		private const string kDefaultDictionary = "Custom.dct";

		internal UserDictionary(LandeRoChecker m_checker)
			: base(m_checker)
        {
			m_userDict = new WordDictionary2();
			// Goes through the FileName setter, which resolves and loads the file only if the name
			// differs from the current one.
			FileName = kDefaultDictionary;
		}

        private void OnFileNameChanged(object sender, FileSystemEventArgs e)
        {
			Load();
        }

		/// <summary>
		/// Gets or sets the name of the file that contains the dictionary.
		/// </summary>
		[DefaultValue(kDefaultDictionary)]
		[C1Description(typeof(Strings), "UserDictionary.Password", "Gets or sets the name of the file that contains the dictionary.")]
		[Editor(typeof(C1.Win.LandeRoChecker.Design.DictionaryFileNameEditor), typeof(UITypeEditor))]
		public override string FileName
		{
			get{return base.FileName;}
			set
			{ 
				if (value != FileName)
				{
					base.FileName = value;
					m_dictFileName = GetFileName(false);
					Load(); 
				}
			}
		}

		public bool AddWord(string word)
		{
			if (m_userDict.AddWord(word))
			{
				Save();
				return true;
			}
			return false;
		}

		public bool RemoveWord(string word)
		{
			if (m_userDict.ContainsKey(word))
			{
				m_userDict.Remove(word);
				Save();
				return true;
			}
			return false;
		}

		public void Clear()
		{
			m_userDict.Clear();
			Save();
		}

		public bool Save()
		{
			try
			{
				// The file is written only if it already exists or there are words, so an empty
				// dictionary never creates a new file but does empty an existing one.
				if (File.Exists(m_dictFileName) || m_userDict.Count > 0 )
				{
					m_lastLoadException = null;
					m_userDict.Save(m_dictFileName);
				}
			}
			catch (Exception ex) 
			{
				// Failures are stored rather than thrown, and the monitors are refreshed in either
				// case.
				m_lastLoadException = ex;
			}
			m_spell.RefreshMonitors(true);
			return m_lastLoadException == null;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] Words
		{
			get
			{
				System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
				foreach (string word in m_userDict.Keys)
				{
					words.Add(word);
				}
				return words.ToArray();
			}
			set
			{
				// Saves once after all the words are added, not once per word.
				m_userDict.Clear();
				foreach (string word in value)
					m_userDict.AddWord(word);
				Save();
			}
		}

		protected override bool Load()
		{
			// Resets to an empty, unloaded dictionary first, so a blank FileName leaves it empty
			// and makes Load return false.
			m_state = DictionaryState.Empty;
			m_userDict.Clear();
			m_dictFileName = string.Empty;
			if (string.IsNullOrEmpty(FileName))
				return false;
			string fileName = GetFileName(false);
			m_userDict.Load(this, fileName, null);
			m_dictFileName = fileName;
			m_state = DictionaryState.Loaded;
			m_spell.RefreshMonitors(true);
			return true;
		}

		public override bool Contains(string word)
		{
			if (!EnsureLoaded())
				return false;
			// A null or empty word counts as contained.
			if (string.IsNullOrEmpty(word))
				return true;
			return m_userDict.ContainsWord(word);
		}
		protected override string GetFileName(bool mustExist)
		{
			string fileName = FileName;
			if (string.IsNullOrEmpty(fileName))
				return string.Empty;
            // Rooted paths are used as given. Relative ones are resolved by the base class and
            // then probed by opening the file read-write, which creates it if needed; a file
            // created only by this probe is deleted again. If the probe throws, the name is placed
            // under the user's local application data folder instead.
            if (System.IO.Path.IsPathRooted(fileName))
				return fileName;

			fileName = base.GetFileName(mustExist);
            try
            {
                bool exists = File.Exists(fileName);
                FileStream fs =File.Open(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                fs.Close();
                if (!exists)
                    File.Delete(fileName);
                return fileName;
            }
            catch
            {
                fileName = Path.Combine(Application.LocalUserAppDataPath, FileName);
            }
			return fileName;
		}
	}
}
