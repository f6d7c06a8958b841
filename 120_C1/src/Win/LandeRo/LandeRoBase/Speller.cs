/*
 * Checks words against ignore rules, an optional built-in common word list, up to five user word
 * lists and the main dictionary, and builds spelling suggestions from single-edit variants of a
 * missed word. OpenMainDictionary must run first: it opens the main file (a fixed default name
 * when MainDictionaryPath is blank), rejects any version other than 2, and then loads the user
 * lists from DictionaryPaths. CheckSpelling filters by the word's pattern flags, calls
 * IsKnownWord, and on a miss runs four suggestion passes. Each pass builds candidates, keeps those
 * IsKnownWord accepts, and adds them through AddSuggestion, which raises Suggestion. The cancelled
 * flag is checked between and inside the passes so suggestion generation can be stopped.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace C1.Win.LandeRo.LandeRoBase
{
	internal class Speller
	{
		private string[] dictionaryPaths;

		private C1.Win.LandeRo.LandeRoBase.MainDictionary mainDictionary;

		private CommonWordCacheEnum commonWordCache;

		/// <summary>
		/// Five slots matching the first five DictionaryPaths entries; a slot stays null when its
		/// path is blank or its file fails to load.
		/// </summary>
		private System.Collections.Specialized.StringCollection[] userDictionaries = new System.Collections.Specialized.StringCollection[5];

		private string mainDictionaryPath = string.Empty;

		/// <summary>
		/// Read only in CheckSpelling, where a false value turns off suggestion generation.
		/// </summary>
		private bool autoAdd = true;

		private bool ignoreAllCaps;

		private bool ignoreMixedCase;

		private bool ignoreNumeric;

		/// <summary>
		/// Checked between and inside all suggestion loops; nothing in this class resets it.
		/// </summary>
		private bool cancelled = false;

		/// <summary>
		/// The 27 character codes tried at each position by the replacement and insertion passes.
		/// </summary>
		private int[] letters = new int[]
		{
			65,
			66,
			67,
			68,
			69,
			70,
			71,
			72,
			73,
			74,
			75,
			76,
			77,
			78,
			79,
			80,
			81,
			82,
			83,
			84,
			85,
			86,
			87,
			88,
			89,
			90,
			39
		};

		private SuggestionEventHandler suggestionHandler;

		/// <summary>
		/// Filled once by the constructor and tried in addition to letters when the dictionary
		/// language is not English.
		/// </summary>
		private List<char> accentedUppercase;

		private int accentedCount;

		/// <summary>
		/// Decodes each byte from 123 to 254 with the system default code page and keeps the ones
		/// that become uppercase letters, so the list depends on the machine's code page.
		/// </summary>
		internal Speller()
		{
			accentedUppercase = new List<char>();
			for (byte value = 123; value < 255; value += 1)
			{
				char[] chars = System.Text.Encoding.Default.GetChars(new byte[1] { value });
				if (System.Char.GetUnicodeCategory(chars[0]) == System.Globalization.UnicodeCategory.UppercaseLetter)
				{
					accentedUppercase.Add(chars[0]);
				}
			}
			accentedCount = accentedUppercase.Count;
		}

		internal CommonWordCacheEnum CommonWordCache
		{
			get
			{
				return commonWordCache;
			}
			set
			{
				commonWordCache = value;
			}
		}

		internal string[] DictionaryPaths
		{
			get
			{
				return dictionaryPaths;
			}
			set
			{
				dictionaryPaths = value;
			}
		}

		/// <summary>
		/// False until a main dictionary is open.
		/// </summary>
		internal bool HasAccentFlag
		{
			get
			{
				if (mainDictionary != null)
				{
					return mainDictionary.hasExtendedChars;
				}
				return false;
			}
		}

		/// <summary>
		/// Reports English until a main dictionary is open.
		/// </summary>
		internal LanguageEnum Language
		{
			get
			{
				if (mainDictionary != null)
				{
					return mainDictionary.language;
				}
				return LanguageEnum.LangEnglish;
			}
		}

		/// <summary>
		/// Reports 2, the only version OpenMainDictionary accepts, until a dictionary is open.
		/// </summary>
		internal int DictionaryVersion
		{
			get
			{
				if (mainDictionary != null)
				{
					return (int)mainDictionary.version;
				}
				return 2;
			}
		}

		internal bool AutoAdd
		{
			get
			{
				return autoAdd;
			}
			set
			{
				autoAdd = value;
			}
		}

		internal bool IgnoreMixedCase
		{
			get
			{
				return ignoreMixedCase;
			}
			set
			{
				ignoreMixedCase = value;
			}
		}

		internal bool IgnoreNumeric
		{
			get
			{
				return ignoreNumeric;
			}
			set
			{
				ignoreNumeric = value;
			}
		}

		internal bool IgnoreAllCaps
		{
			get
			{
				return ignoreAllCaps;
			}
			set
			{
				ignoreAllCaps = value;
			}
		}

		internal string MainDictionaryPath
		{
			get
			{
				return mainDictionaryPath;
			}
			set
			{
				mainDictionaryPath = value;
			}
		}

		internal bool Cancelled
		{
			get
			{
				return cancelled;
			}
			set
			{
				cancelled = value;
			}
		}

		internal void CloseDictionaries()
		{
			if (mainDictionary != null)
			{
				mainDictionary.CloseAll();
			}
		}

		/// <summary>
		/// Open result Second maps to CanNotFindMainDict and Third to CanNotOpenMainDict; any other
		/// kind besides First leaves NoErrors. On an open error the dictionary is closed and
		/// cleared, and on a version mismatch the user lists are not loaded.
		/// </summary>
		internal ErrorTypeEnum OpenMainDictionary()
		{
			ErrorTypeEnum result = ErrorTypeEnum.NoErrors;
			if (mainDictionaryPath.Trim().Length > 0)
			{
				mainDictionary = new C1.Win.LandeRo.LandeRoBase.MainDictionary(mainDictionaryPath);
			}
			else
			{
				mainDictionary = new C1.Win.LandeRo.LandeRoBase.MainDictionary("C1SP_AE.dct");
			}
			C1.Win.LandeRo.LandeRoBase.SpellBaseKind kind = mainDictionary.ReadFirstEntry();
			if (kind != C1.Win.LandeRo.LandeRoBase.SpellBaseKind.First)
			{
				switch (kind)
				{
				case C1.Win.LandeRo.LandeRoBase.SpellBaseKind.Second:
					result = ErrorTypeEnum.CanNotFindMainDict;
					break;
				case C1.Win.LandeRo.LandeRoBase.SpellBaseKind.Third:
					result = ErrorTypeEnum.CanNotOpenMainDict;
					break;
				}
			}
			if (result == ErrorTypeEnum.NoErrors)
			{
				if (mainDictionary.version != 2)
				{
					result = ErrorTypeEnum.WrongDictVersion;
				}
				else
				{
					this.LoadUserDictionaries();
				}
			}
			else
			{
				mainDictionary.CloseAll();
				mainDictionary = null;
			}
			return result;
		}

		/// <summary>
		/// An index outside 0 to 4, or a blank or missing path, does nothing and returns true. The
		/// list is loaded on first use, and a file that fails CheckSpelling returns false. A word
		/// already in the list is not written again. A new word is inserted at the sorted position
		/// FindSorted reports and then written to the file through a second CustomDictionary.
		/// </summary>
		internal bool AddToUserDictionary(int dictionaryIndex, string word)
		{
			if (dictionaryIndex >= 0 && dictionaryIndex < 5 && dictionaryPaths != null && dictionaryIndex < dictionaryPaths.Length && dictionaryPaths[dictionaryIndex] != null && dictionaryPaths[dictionaryIndex].Trim().Length > 0)
			{
				if (userDictionaries[dictionaryIndex] == null)
				{
					C1.Win.LandeRo.LandeRoBase.CustomDictionary dictionary = new C1.Win.LandeRo.LandeRoBase.CustomDictionary(dictionaryPaths[dictionaryIndex].Trim());
					if (!dictionary.CheckSpelling())
					{
						return false;
					}
					userDictionaries[dictionaryIndex] = dictionary.GetWords();
					dictionary.CloseAll();
				}
				int position;
				if (!C1.Win.LandeRo.LandeRoBase.FileNameFormatter.FindSorted(userDictionaries[dictionaryIndex], word, true, out position))
				{
					userDictionaries[dictionaryIndex].Insert(position, word);
					C1.Win.LandeRo.LandeRoBase.CustomDictionary writer = new C1.Win.LandeRo.LandeRoBase.CustomDictionary(dictionaryPaths[dictionaryIndex].Trim());
					if (!writer.CheckSuggestions())
					{
						return false;
					}
					writer.AddWord(word);
					writer.CloseAll();
				}
			}
			return true;
		}

		/// <summary>
		/// Replaces all five slots, so lists added earlier are reloaded from their files.
		/// </summary>
		internal void LoadUserDictionaries()
		{
			this.userDictionaries = new System.Collections.Specialized.StringCollection[5];
			if (dictionaryPaths != null)
			{
				for (int i = 0; i < dictionaryPaths.GetLength(0) && i < 5; i++)
				{
					if (dictionaryPaths[i] != null && dictionaryPaths[i].Trim().Length > 0)
					{
						C1.Win.LandeRo.LandeRoBase.CustomDictionary dictionary = new C1.Win.LandeRo.LandeRoBase.CustomDictionary(dictionaryPaths[i].Trim());
						if (dictionary.CheckSpelling())
						{
							userDictionaries[i] = dictionary.GetWords();
						}
						dictionary.CloseAll();
					}
				}
			}
		}

		/// <summary>
		/// When suggestions is null, a new collection is used internally, so suggestions are only
		/// seen through the Suggestion event.
		/// </summary>
		internal bool CheckSpelling(string word, System.Collections.Specialized.StringCollection suggestions, bool suggest)
		{
			word = word.Trim();
			if (suggestions == null)
			{
				suggestions = new System.Collections.Specialized.StringCollection();
			}
			else
			{
				suggestions.Clear();
			}
			C1.Win.LandeRo.SpellOptions pattern = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.GetPattern(word);
			bool result;
			// Option2 always accepts the word; Option1 and Option4 accept it when their ignore
			// switch is on, and IgnoreAllCaps accepts it when Option3 is absent.
			if ((pattern & C1.Win.LandeRo.SpellOptions.Option2) != 0 || (ignoreNumeric && (pattern & C1.Win.LandeRo.SpellOptions.Option1) != 0) || (ignoreAllCaps && (pattern & C1.Win.LandeRo.SpellOptions.Option3) == 0) || (ignoreMixedCase && (pattern & C1.Win.LandeRo.SpellOptions.Option4) != 0))
			{
				result = true;
			}
			else if (IsKnownWord(word))
			{
				result = true;
			}
			else
			{
				// Suggestions are built only when the caller asks, autoAdd is on and no cancel is
				// pending.
				if (suggest && autoAdd && !cancelled)
				{
					this.GenerateSuggestions(word, suggestions);
				}
				result = false;
			}
			return result;
		}

		/// <summary>
		/// An empty word counts as known. The common list for the chosen cache is checked first,
		/// then each user list, then the main dictionary, which must already be open.
		/// </summary>
		internal bool IsKnownWord(string word)
		{
			bool result;
			if (word.Length == 0)
			{
				result = true;
			}
			else
			{
				switch (commonWordCache)
				{
				case CommonWordCacheEnum.EnglishCommonCache:
					if (C1.Win.LandeRo.LandeRoBase.FileNameFormatter.ContainsCommonWord(C1.Win.LandeRo.LandeRoBase.SpellDictionaryData.EnglishWords, 1284, word))
					{
						result = true;
						return result;
					}
					break;
				case CommonWordCacheEnum.SpanishCommonCache:
					if (C1.Win.LandeRo.LandeRoBase.FileNameFormatter.ContainsCommonWord(C1.Win.LandeRo.LandeRoBase.SpellDictionaryData.SpanishWords, 26, word))
					{
						result = true;
						return result;
					}
					break;
				}
				int position;
				System.Collections.Specialized.StringCollection[] array = userDictionaries;
				foreach (System.Collections.Specialized.StringCollection userWords in array)
				{
					if (C1.Win.LandeRo.LandeRoBase.FileNameFormatter.FindSorted(userWords, word, true, out position))
					{
						result = true;
						return result;
					}
				}
				if (mainDictionary.ContainsWord(word))
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Passes run in a fixed order, and each one starts only if no cancel arrived during the
		/// previous one.
		/// </summary>
		private void GenerateSuggestions(string word, System.Collections.Specialized.StringCollection suggestions)
		{
			if (!cancelled)
			{
				this.SuggestTranspositionsAndSplits(word, suggestions);
			}
			if (!cancelled)
			{
				this.SuggestReplacements(word, suggestions);
			}
			if (!cancelled)
			{
				this.SuggestInsertions(word, suggestions);
			}
			if (!cancelled)
			{
				this.SuggestDeletions(word, suggestions);
			}
		}

		public event SuggestionEventHandler Suggestion
		{
			add
			{
				suggestionHandler = (SuggestionEventHandler)System.Delegate.Combine(suggestionHandler, value);
			}
			remove
			{
				suggestionHandler = (SuggestionEventHandler)System.Delegate.Remove(suggestionHandler, value);
			}
		}

		private void OnSuggestion(SuggestionEventArgs e)
		{
			if (suggestionHandler != null)
			{
				suggestionHandler(this, e);
			}
		}

		/// <summary>
		/// Blank suggestions are dropped, and the event is raised only when AddSorted reports an
		/// insert; the event carries the index Count - 1.
		/// </summary>
		private void AddSuggestion(System.Collections.Specialized.StringCollection suggestions, string suggestion)
		{
			if (suggestion.Trim().Length > 0 && C1.Win.LandeRo.LandeRoBase.FileNameFormatter.AddSorted(suggestions, suggestion, true))
			{
				bool mayTriggerChange = false;
				SuggestionEventArgs e = new SuggestionEventArgs(suggestions.Count - 1, mayTriggerChange);
				this.OnSuggestion(e);
			}
		}

		/// <summary>
		/// Swaps each adjacent pair of characters: "hte" at position 0 gives "the". From position 2
		/// on, it also tries splitting into two known words with at least two characters on each
		/// side, so "inthe" at position 2 tries "in" and "the".
		/// </summary>
		private void SuggestTranspositionsAndSplits(string word, System.Collections.Specialized.StringCollection suggestions)
		{
			int length = word.Length;
			char[] array = new char[length];
			int position = 0;
			while (position < length - 1 && !cancelled)
			{
				// The copy is rebuilt each time so only one pair differs from the input.
				word.CopyTo(0, array, 0, length);
				char value = array[position];
				array[position] = array[position + 1];
				array[position + 1] = value;
				string text = new string(array);
				if (IsKnownWord(text))
				{
					text = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(text, word);
					this.AddSuggestion(suggestions, text);
				}
				if (position > 1)
				{
					string head = word.Substring(0, position);
					string tail = word.Substring(position, length - position);
					if (IsKnownWord(head) && IsKnownWord(tail))
					{
						this.AddSuggestion(suggestions, C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(head, word) + " " + C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(tail, word));
					}
				}
				position++;
			}
		}

		/// <summary>
		/// Works from the last position back to the first and tries every replacement character at
		/// each one. A 4-character English word gives 4 * 27 = 108 lookups.
		/// </summary>
		private void SuggestReplacements(string word, System.Collections.Specialized.StringCollection suggestions)
		{
			int lastIndex = word.Length - 1;
			int length = word.Length;
			char[] array = new char[lastIndex + 1];
			string text = "";
			int letterCount = letters.Length;
			int position = lastIndex;
			while (position >= 0 && !cancelled)
			{
				// Restoring the word before each position keeps candidates to a single changed
				// character.
				word.CopyTo(0, array, 0, length);
				for (int i = 0; i < letterCount && !cancelled; i++)
				{
					array[position] = (char)letters[i];
					text = new string(array);
					if (IsKnownWord(text))
					{
						text = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(text, word);
						this.AddSuggestion(suggestions, text);
					}
				}
				if (mainDictionary.language != LanguageEnum.LangEnglish)
				{
					for (int j = 0; j < accentedCount && !cancelled; j++)
					{
						array[position] = accentedUppercase[j];
						text = new string(array);
						if (IsKnownWord(text))
						{
							text = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(text, word);
							this.AddSuggestion(suggestions, text);
						}
					}
				}
				position--;
			}
		}

		/// <summary>
		/// Tries every character at each of the length + 1 gaps, so "cat" gives 4 gaps * 27 = 108
		/// English candidates.
		/// </summary>
		private void SuggestInsertions(string word, System.Collections.Specialized.StringCollection suggestions)
		{
			int length = word.Length;
			string text;
			int letterCount = letters.Length;
			char[] array = new char[length + 1];
			int position = 0;
			while (position <= length && !cancelled)
			{
				// These two copies lay the word around an empty slot at position for the inserted
				// character.
				word.CopyTo(0, array, 0, position);
				word.CopyTo(position, array, position + 1, length - position);
				for (int i = 0; i < letterCount && !cancelled; i++)
				{
					int letter = letters[i];
					array[position] = (char)letter;
					text = new string(array);
					if (IsKnownWord(text))
					{
						text = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(text, word);
						this.AddSuggestion(suggestions, text);
					}
				}
				if (mainDictionary.language != LanguageEnum.LangEnglish)
				{
					for (int j = 0; j < accentedCount && !cancelled; j++)
					{
						array[position] = accentedUppercase[j];
						text = new string(array);
						if (IsKnownWord(text))
						{
							text = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(text, word);
							this.AddSuggestion(suggestions, text);
						}
					}
				}
				position++;
			}
		}

		/// <summary>
		/// Words shorter than 3 characters get no deletion suggestions. For each position, the word
		/// is rebuilt without the character there: a suffix of the word can equal the one starting
		/// at position only when it starts at the same index, so "catt" at position 3 gives "cat".
		/// </summary>
		private void SuggestDeletions(string word, System.Collections.Specialized.StringCollection suggestions)
		{
			int length = word.Length;
			if (length < 3)
			{
				return;
			}
			for (int position = length - 1; position >= 0 && !cancelled; position--)
			{
				string text = word.Substring(position);
				char[] array = new char[length - 1];
				int count = 0;
				for (int i = 0; i < length && !cancelled; i++)
				{
					string rest = word.Substring(i);
					if (rest != text)
					{
						array[count] = word[i];
						count++;
					}
				}
				text = new string(array, 0, array.Length);
				if (IsKnownWord(text))
				{
					text = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.MatchCase(text, word);
					this.AddSuggestion(suggestions, text);
				}
			}
		}
	}
}
