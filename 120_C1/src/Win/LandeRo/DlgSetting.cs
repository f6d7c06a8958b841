using System;
using System.Windows.Forms;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// Working copy of the option settings that the options dialog edits. It is written back to the
	/// LandeRo only through AssignTo, so closing the dialog without that call leaves the component
	/// unchanged.
	/// </summary>
	public class DlgSetting
	{
		private bool hasSuggest;
		private bool ignoreUpper;
		private bool ignoreNumber;
		private bool ignoreMixed;
		private CustomDictionaryCollection customDictionaries;

		public DlgSetting()
		{
			// A new instance starts with suggestions on, every ignore flag off and no custom
			// dictionaries.
			customDictionaries = new CustomDictionaryCollection();
			hasSuggest = true;
			ignoreUpper = false;
			ignoreNumber = false;
			ignoreMixed = false;
		}

		public DlgSetting(LandeRo spell)
		{
			Assign(spell);
		}

		/// <summary>
		/// Replaces every field with the component's current values. Each dictionary file becomes a
		/// checked item, and a null file array gives an empty collection.
		/// </summary>
		public void Assign(LandeRo spell)
		{
			hasSuggest = spell.HasSuggestions;
			ignoreUpper = spell.IgnoreInUpperCase;
			ignoreNumber = spell.IgnoreWithNumbers;
			ignoreMixed = spell.IgnoreInMixedCase;

			customDictionaries = new CustomDictionaryCollection();
			if (spell.CustomDictFiles != null)
			{
				for (int i = 0; i < spell.CustomDictFiles.GetLength(0); i++)
				{
					DictionaryItem item = new DictionaryItem();
					item.Checked = true;
					item.Item = spell.CustomDictFiles[i];
					customDictionaries.Add(item);
				}
			}
		}

		public void AssignTo(LandeRo spell)
		{
			spell.HasSuggestions = hasSuggest;
			spell.IgnoreInUpperCase = ignoreUpper;
			spell.IgnoreWithNumbers = ignoreNumber;
			spell.IgnoreInMixedCase = ignoreMixed;

			// An empty list is written back as a null array with a count of zero, not as an empty
			// array.
			if (customDictionaries.Count <= 0)
			{
				spell.CustomDictFiles = null;
				spell.CustomDictFilesCount = 0;
			}
			else
			{
				// The count is set before the array, and the array keeps the order of the
				// collection.
				spell.CustomDictFilesCount = customDictionaries.Count;
				spell.CustomDictFiles = new String[customDictionaries.Count];
				for (int i = 0; i < customDictionaries.Count; i++)
				{
					spell.CustomDictFiles[i] = customDictionaries[i].Item;
				}
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Compares against a LandeRo, not against another DlgSetting. It is true only when all
		/// four flags match and the file paths match one by one in the same order. Any other object
		/// falls back to reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			LandeRo x = obj as LandeRo;
			bool r = false;
			if (x!= null)
			{
				r = (x.HasSuggestions == HasSuggest && x.IgnoreInUpperCase == IgnoreUpper &&
					x.IgnoreInMixedCase == IgnoreMixed && x.IgnoreWithNumbers == IgnoreNumber);
				if (r)
				{
					// A null file array counts as zero files, so it equals an empty collection.
					int len = x.CustomDictFiles == null ? 0 : x.CustomDictFiles.GetLength(0);
					if (len == CustomDictionaries.Count)
					{
						for (int i = 0; i < len && r != false; i++)
						{
							if (CustomDictionaries[i].Item != x.CustomDictFiles[i])
								r = false;
						}
					}
					else
						r = false;
				}
			}
			else
				r = base.Equals (obj);
			return r;
		}

		/// <summary>
		/// The new collection holds the same DictionaryItem instances, so changing an item through
		/// the clone also changes it in the source.
		/// </summary>
		public DlgSetting Clone()
		{
			DlgSetting r = new DlgSetting();
			r.HasSuggest = this.HasSuggest;
			r.IgnoreMixed = this.IgnoreMixed;
			r.IgnoreNumber = this.IgnoreNumber;
			r.IgnoreUpper = this.IgnoreUpper;
			foreach (DictionaryItem item in this.CustomDictionaries) {
				r.CustomDictionaries.Add(item);
			}
			return r;
		}

		/// <summary>
		/// Gets or sets the set of custom dictionaries to be used by the spell component.
		/// </summary>
		public CustomDictionaryCollection CustomDictionaries
		{
			get
			{
				return customDictionaries;
			}

			set
			{
				customDictionaries = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the spell checker offers suggestion when a 
		/// misspelled word is found.
		/// </summary>
		public bool HasSuggest
		{
			get
			{
				return hasSuggest;
			}

			set
			{
				hasSuggest = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the spell checker ignores words with mixed case characters.
		/// </summary>
		public bool IgnoreMixed
		{
			get
			{
				return ignoreMixed;
			}

			set
			{
				ignoreMixed = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to ignore a word if a number is present anywhere in the word.
		/// </summary>
		public bool IgnoreNumber
		{
			get
			{
				return ignoreNumber;
			}

			set
			{
				ignoreNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to ignore a word if all the character in the word are in upper case.
		/// </summary>
		public bool IgnoreUpper
		{
			get
			{
				return ignoreUpper;
			}

			set
			{
				ignoreUpper = value;
			}
		}

	}
}
