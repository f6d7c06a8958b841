using C1.Xaml.SpellChecker;
using C1.Silverlight.SpellChecker.Resources;

using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Popups;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace C1.Xaml.SpellChecker
{
	/// <summary>
	/// Provides spelling and grammar checking for any input text.
	/// </summary>
	public class LandeRoChecker : ISpellChecker
	{
		private SpellDictionary _mainDict;
		private UserDictionary _userDict;
		private ISpellDictionary _customDict;
		private ISpellParser _customParser;
		private SpellOptions _spellOptions;
		private SuggestionBuilder _suggestionBuilder;
		private WordList _ignoreList;
		/// <summary>
		/// Shared by every instance and filled once on first construction; IgnoreWord uses it to
		/// spot URL and file path separators.
		/// </summary>
		static char[] _urlFileChars;

		/// <summary>
		/// Creates a SpellChecker object.
		/// </summary>
		public LandeRoChecker()
		{
			// A race between two constructors only assigns an identical array twice, so no lock is
			// needed here.
			if (_urlFileChars == null)
			{
				_urlFileChars = ":\\/.?=@".ToCharArray();
			}

			C1.Util.Licensing.LicenseHelper.License(typeof(LandeRoChecker), this);

			_ignoreList = new WordList(this);
			_spellOptions = new SpellOptions(this);
			_suggestionBuilder = new SuggestionBuilder(this);

			//create and load dictionaries
			_mainDict = new SpellDictionary(this);
			// The embedded resource name is the namespace plus ".Resources.LandeRo_en-US.dct";
			// renaming the namespace or the file breaks loading without an exception, because Load
			// swallows errors and Enabled stays false.
			var strResourceFile = typeof(LandeRoChecker).GetTypeInfo().Assembly.GetManifestResourceStream(typeof(LandeRoChecker).Namespace + ".Resources." + "LandeRo_en-US.dct");
			// Loading raises DictionaryChanged during construction, before any handler can be
			// attached, so nothing observes this first load.
			_mainDict.Load(strResourceFile);
			_userDict = new UserDictionary(this);
		}

		#region dictionaries & options

		/// <summary>
		/// Convenience method that determines whether a spell checker can perform a spell check.
		/// </summary>
		/// <returns>True if there is a valid main dictionary.</returns>
		public bool Enabled
		{
			// False until the main dictionary has loaded and is enabled; CheckText then reports no
			// bad words at all instead of flagging everything.
			get { return _mainDict.EnsureLoaded(); }
		}

		/// <summary>
		/// <see cref="SpellOptions"/> for configuring spell checker options.
		/// </summary>
		public SpellOptions Options
		{
			get { return _spellOptions; }
		}

		/// <summary>
		/// Manages an instance of the main dictionary.
		/// </summary>
		public SpellDictionary MainDictionary
		{
			get { return _mainDict; }
		}

		/// <summary>
		/// Manages an instance of the user-defined dictionary.
		/// </summary>
		public UserDictionary UserDictionary
		{
			get { return _userDict; }
		}

		/// <summary>
		/// Specifies a custom user-defined ISpellDictionary object.
		/// </summary>
		public ISpellDictionary CustomDictionary
		{
			get { return _customDict; }
			set
			{
				// Assigning the same instance again raises no DictionaryChanged event.
				if (_customDict != value)
				{
					_customDict = value;
					RefreshAllMonitors(true);
				}
			}
		}

		/// <summary>
		/// Specifies a custom IMarkupParser customized to parse <see cref="Control"/> instances.
		/// </summary>
		public ISpellParser CustomParser
		{
			get { return _customParser; }
			set
			{
				if (_customParser != value)
				{
					_customParser = value;
					RefreshAllMonitors(true);
				}
			}
		}
		#endregion

		#region checking

		/// <summary>
		/// List of words that any SpellChecker should ignore as if they are correctly spelled.
		/// </summary>
		public WordList IgnoreList
		{
			get { return _ignoreList; }
		}
		/// <summary>
		/// Check a range of characters in the specified string.
		/// </summary>
		/// <returns>A CharRangeList containing bad words.</returns>
		/// <param name="text">The text to spell check.</param>
		/// <param name="start">The position to start spell checking.</param>
		/// <param name="length">The number of chars to check.</param>
		public CharRangeList CheckText(string text, int start, int length)
		{
			CharRangeList badWords = new CharRangeList();
			// The caller's start is kept only as a filter, while parsing restarts at zero so that
			// word positions stay absolute and "prev" is the real preceding word.
			int oldstart = start;
			start = 0;//start from the beginning to keep index
			if (Enabled)
			{
				string prev = null;
				// The bound is inclusive and is measured from the caller's start, so with start 10
				// and length 5 words beginning at or before position 15 are examined.
				for (int end = oldstart + length; start <= end; )
				{
					CharRange cr = (this._customParser != null)
						? this._customParser.GetNextWord(text, start, this.Options.Ignore, prev)
						: CharRange.GetNextWord(text, start, this.Options.Ignore, prev);
					// A word that begins past the bound ends the scan, even if it would overlap
					// the requested range.
					if (cr == null || cr.Start > end)
						break;

					//avoid decrementing text range
					if (cr.End >= oldstart)
					{
						// A repeated word is reported as bad even when it is spelled correctly.
						if (cr.Duplicate)
						{
							badWords.Add(cr);
						}
						else
						{
							if (!CheckWord(cr.Text))
							{
								// Hack : check successful if word ends with ".", but previous word not.
								// This will resolve "I"-related problem ("i." converted to "I.").
								bool skip = false;
								// The end is computed from the text length, which assumes the
								// parser returns the word exactly as it appears in the text.
								int wordEnd = cr.Start + cr.Text.Length;

								// A word like an abbreviation is accepted when the dictionary
								// holds it with its trailing period, e.g. "etc" followed by "."
								// passes if "etc." is known.
								if (wordEnd < text.Length && text[wordEnd] == '.' && CheckWord(cr.Text + "."))
								{
									skip = true;
								}

								// Hack : check successful if "I" with next char "." or ")" .
								// Add because "i" with next char"." not checked success.
								if (skip == false && cr.Text == "i" && wordEnd < text.Length)
								{
									// A lowercase "i" directly before "." or ")" is accepted, e.g.
									// in "(i)" or a list marker "i.".
									if (text[wordEnd] == '.' || text[wordEnd] == ')')
									{
										skip = true;
									}
								}

								if (skip == false)
								{
									badWords.Add(cr);
								}
							}
						}
					}

					// The scan always moves to just past the current word, so an empty word text
					// with the same start would loop forever.
					start = cr.Start + cr.Text.Length;
					prev = cr.Text;
				}
			}
			return badWords;
		}
		/// <summary>
		/// Check the text from start to the end of the string.
		/// </summary>
		/// <returns>A CharRangeList containing bad words.</returns>
		/// <param name="text">The text to spell check.</param>
		/// <param name="start">The position in the string to start spell checking.</param>
		public CharRangeList CheckText(string text, int start)
		{
			// The length passed is the whole text, so the whole text past start is covered.
			return CheckText(text, start, text.Length);
		}
		/// <summary>
		/// Check the text.
		/// </summary>
		/// <returns>A CharRangeList containing bad words.</returns>
		/// <param name="text">The text to spell check.</param>
		public CharRangeList CheckText(string text)
		{
			return CheckText(text, 0, text.Length);
		}
		/// <summary>
		/// Checks the spelling of an individual word.
		/// </summary>
		/// <returns>True if the word is spelled correctly.</returns>
		/// <param name="word">The word to check.</param>
		public virtual bool CheckWord(string word)
		{
			// apply word filter
			if (CustomParser != null)
			{
				// The filter runs before the empty check, so a filter returning null or empty
				// makes the word count as correct.
				word = CustomParser.FilterWord(word);
			}

			// The lookup order below does not change the result, since any single source accepting
			// the word makes it correct; it only decides which lookup is skipped.
			if (string.IsNullOrEmpty(word))
				return true;

			// check main dictionary
			if (_mainDict.Contains(word))
				return true;

			// check user dictionary
			if (_userDict.Contains(word))
				return true;

			// check custom dictionary
			if (_customDict != null && _customDict.Contains(word))
				return true;

			// check ignore list
			if (_ignoreList.Contains(word))
				return true;

			// check ignore options
			if (IgnoreWord(word))
				return true;

			// no match, bad word
			return false;
		}

		/// <summary>
		/// Returns an array of corrections for a word, ordered by descending likelihood
		/// </summary>
		/// <param name="word">Word to analyze</param>
		/// <param name="maxCount">Maximum number of suggestions to return</param>
		/// <returns>A string array containing suggested corrections for the specified word</returns>
		public string[] GetSuggestions(string word, int maxCount)
		{
			return _suggestionBuilder.GetSuggestions(word, maxCount);
		}

		/// <summary>
		/// Returns an array of corrections for a word, ordered by descending likelihood.
		/// </summary>
		/// <param name="word">Word to analyze</param>
		/// <returns>A string array of suggested corrections.</returns>
		public string[] GetSuggestions(string word)
		{
			// Fifteen is the default cap when the caller gives none.
			return GetSuggestions(word, 15);
		}

		/// <summary>
		/// Perform a spell check on the given editor, starting either from cursor position or the beginning of the text.
		/// </summary>
		/// <param name="editor">Control with the <see cref="ISpellCheckableEditor"/> interface.</param>
		/// <param name="fromCursor">Whether to start the spell check from the cursor position or from the beginning of the text.</param>
		/// <param name="dlg">The spell dialog to use.</param>
		public void CheckControlAsync(object editor, bool fromCursor, ISpellDialog dlg)
		{
			ISpellCheckableEditor target = GetSpellCheckableEditor(editor);
			if (target == null)
			{
				throw new ArgumentException("This control does not implement the ISpellCheckableEditor interface.");
			}

			// BeginSpell is always paired with EndSpell only when nothing is found; if bad words
			// are found the method returns with the editor still in spelling mode.
			target.BeginSpell();
			int start = fromCursor ? target.SelectionStart : 0;
			CharRangeList badWords = CheckText(target.Text, start);
			// Each further chunk the editor supplies is checked from its beginning until one
			// contains a bad word or the text runs out.
			while (badWords.Count == 0 && target.HasMoreText())
			{
				badWords = CheckText(target.Text);
			}

			if (badWords.Count == 0)
			{
				target.EndSpell();
				// The cancelled flag is false and no dialog is passed, so handlers see a normal
				// completion with no errors.
				OnCheckControlCompleted(new CheckControlCompletedEventArgs(null, target, false));
				return;
			}
		}

		void Dialog_Loaded(object sender, RoutedEventArgs e)
		{
			(sender as Control).Focus(FocusState.Programmatic);
		}

		/// <summary>
		/// Get the spell-checkable editor from specified editor.
		/// </summary>
		/// <param name="editor"></param>
		/// <returns></returns>
		ISpellCheckableEditor GetSpellCheckableEditor(object editor)
		{
			// Editors that implement the interface are used directly; other controls get a
			// wrapper, and anything else yields null.
			ISpellCheckableEditor target = editor as ISpellCheckableEditor;
			if (target == null)
			{
				Control control = editor as Control;
				if (control != null)
				{
					target = SpellCheckableWrapper.CreateWrapper(control);
				}
			}
			return target;
		}

		/// <summary>
		/// Perform a spell check with no UI.
		/// </summary>
		/// <remarks>
		/// This method is an alternative to the other CheckControlAsync methods. Instead of automatically showing a dialog,
		/// it checks the text in the given control and interacts with the <see cref="IgnoreList"/>,
		/// the <see cref="UserDictionary"/>, and the <see cref="ISpellChecker.CheckControlCompleted"/> event,
		/// but does not display a dialog to the user.
		/// </remarks>
		/// <param name="editor">Control with the <see cref="ISpellCheckableEditor"/> interface.</param>
		public void CheckControlAsync(object editor)
		{
			CheckControlAsync(editor, false, null);
		}

		/// <summary>
		/// Perform a spell check with no UI, starting either from cursor position or the beginning of the text.
		/// </summary>
		/// <remarks>
		/// This method is an alternative to the other CheckControlAsync methods. Instead of automatically showing a dialog,
		/// it checks the text in the given control and interacts with the <see cref="IgnoreList"/>,
		/// the <see cref="UserDictionary"/>, and the <see cref="ISpellChecker.CheckControlCompleted"/> event,
		/// but does not display a dialog to the user.
		/// </remarks>
		/// <param name="editor">Control with the <see cref="ISpellCheckableEditor"/> interface.</param>
		/// <param name="fromCursor">Whether to start the spell check from the cursor position or from the beginning of the text.</param>
		public void CheckControlAsync(object editor, bool fromCursor)
		{
			CheckControlAsync(editor, fromCursor, null);
		}

		/// <summary>
		/// The order of the edits sets the order of suggestions, since each one appends until
		/// maxCount is reached; capitalization comes first and splits last.
		/// </summary>
		void GetSuggestions(string word, List<string> list, int maxCount)
		{
			// Get suggestions for a misspelled word, using various (more expensive) edits to the word distance including character swapping, deleting, adding and replacement.
			CapitalizeChar(word, list, maxCount);
			DropChar(word, list, maxCount);
			AddChar(word, list, maxCount);
			ChangeChar(word, list, maxCount);
			SwapChar(word, list, maxCount);
			SplitWord(word, list, maxCount);
		}

		void CapitalizeChar(string word, List<string> list, int maxCount)
		{
			// An empty word throws here, because index zero does not exist.
			if (Char.IsLower(word, 0))
			{
				var correction = Char.ToUpper(word[0]).ToString() + word.Substring(1);
				TryWord(correction, list, maxCount);
			}
		}

		void SwapChar(string word, List<string> list, int maxCount)
		{
			var len = word.Length;
			var chars = new char[len];
			word.CopyTo(0, chars, 0, len);

			for (int i = 0; i < len - 1; i++)
			{
				// Pairs that differ in case are not swapped, which keeps a leading capital in
				// place, e.g. "Hlelo" tries "Hello"-style swaps only among lowercase letters.
				if (Char.IsLower(chars[i]) != Char.IsLower(chars[i + 1]))
					continue;

				var temp = chars[i];
				chars[i] = chars[i + 1];
				chars[i + 1] = temp;
				TryWord(new string(chars), list, maxCount);

				// The swap is undone so that the next position starts from the original word; only
				// single adjacent swaps are tried.
				temp = chars[i];
				chars[i] = chars[i + 1];
				chars[i + 1] = temp;
			}
		}

		void DropChar(string word, List<string> list, int maxCount)
		{
			var len = word.Length;
			// Words of two letters or fewer get no deletions, so a deletion never proposes a
			// single letter.
			if (len <= 2)
				return;

			for (int i = 0; i < len; i++)
			{
				var chars = new StringBuilder(len);
				chars.Append(word.Substring(0, i));
				chars.Append(word.Substring(i + 1));
				TryWord(chars.ToString(), list, maxCount);
			}
		}

		void AddChar(string word, List<string> list, int maxCount)
		{
			var len = word.Length;
			for (int i = 0; i <= len; i++)
			{
				//try a single quote first
				var chars = new StringBuilder(len + 1);
				chars.Append(word.Substring(0, i));
				// An apostrophe is tried at each gap before the letters, so contractions such as
				// "dont" to "don't" rank ahead of letter insertions.
				chars.Append('\'');
				chars.Append(word.Substring(i));
				TryWord(chars.ToString(), list, maxCount);

				// then try each alpha char
				for (char c = 'a'; c <= 'z'; c++)
				{
					chars = new StringBuilder(len + 1);
					chars.Append(word.Substring(0, i));
					chars.Append(c);
					chars.Append(word.Substring(i));
					TryWord(chars.ToString(), list, maxCount);
				}
			}
		}

		void ChangeChar(string word, List<string> list, int maxCount)
		{
			var len = word.Length;
			var chars = new char[len];
			word.CopyTo(0, chars, 0, len);

			for (int i = 0; i < len; i++)
			{
				var orig = chars[i];
				// For an uppercase letter the offset shifts each replacement into uppercase, so
				// "Hxllo" can become "Hello" while the capital stays.
				int adj = (Char.IsLetter(orig) && Char.IsUpper(orig)) ? ('A' - 'a') : 0;
				for (char c = 'a'; c <= 'z'; c++)
				{
					// This compares against the original, which for an uppercase letter never
					// matches a lowercase candidate, so the unchanged word can be tried once;
					// CheckWord already rejected it.
					if (c == orig)
						continue;

					chars[i] = (char)(c + adj);
					TryWord(new string(chars), list, maxCount);
				}

				// Restoring the letter keeps every candidate to exactly one changed position.
				chars[i] = orig;
			}
		}

		void SplitWord(string word, List<string> list, int maxCount)  // Add a space between split word
		{
			var len = word.Length;
			// Only words of five or more letters are split.
			if (len <= 4) return;

			// Split points run from 1 to length minus 2, so the second part always has at least
			// two characters, e.g. "alot" is too short and "inthe" tries "i nthe", "in the" and
			// "int he".
			for (int index = 1; index < (len - 1); index++)
			{

				var w1 = word.Substring(0, index);
				if (CheckWord(w1))
				{
					var w2 = word.Substring(index);
					if (CheckWord(w2))
					{
						// The space-joined pair is added directly rather than through TryWord,
						// because CheckWord on the pair would treat it as one word.
						var sugg = string.Format("{0} {1}", w1, w2);
						if (list.Count < maxCount && !list.Contains(sugg))
							list.Add(sugg);
					}
				}
			}

		}

		void TryWord(string word, List<string> list, int maxCount)
		{
			// Duplicates are kept out and the cap is checked before the dictionary lookup, so once
			// the list is full no further lookups happen.
			if (list.Count < maxCount && !list.Contains(word) && CheckWord(word))
				list.Add(word);
		}

		/// <summary>
		/// The flag is not used; every call raises DictionaryChanged.
		/// </summary>
		internal void RefreshAllMonitors(bool checkSpelling)
		{
			OnDictionaryChanged(EventArgs.Empty);
		}
		#endregion

		#region accessible members
		/// <summary>
		/// Raised when the spell checker needs to know whether a word is misspelled or not.
		/// </summary>
		public event BadWordEventHandler BadWordFound;
		/// <summary>
		/// Raises the <see cref="BadWordFound"/> event.
		/// </summary>
		public virtual void OnBadWordFound(BadWordEventArgs e)
		{
			if (BadWordFound != null)
			{
				BadWordFound(this, e);
			}
		}

		/// <summary>
		/// Raised when some command is about to add a context menu.
		/// </summary>
		/// <remarks>
		/// Handlers of this event can modify the context menu to show it to the user.
		/// For example, the handler can do the equivalent of setting the TextBox.ContextMenu property
		/// to modify the context menu.
		/// </remarks>
		public event ContextMenuEventHandler ContextMenuCreated;
		/// <summary>
		/// Raises the <see cref="ContextMenuCreated"/> event.
		/// </summary>
		public virtual void OnContextMenuCreated(ContextMenuEventArgs e)
		{
			if (ContextMenuCreated != null)
			{
				ContextMenuCreated(this, e);
			}
		}

		/// <summary>
		/// This is cleared only when the menu's show operation completes, so a second request
		/// meanwhile builds a menu that is never shown.
		/// </summary>
		bool _hasShownContextMenu; // To prevent loaded the duplicated context menu.

		void ISpellChecker.ShowSuggestionsMenu(object editor, Point position, string word, Action<string> correctCallback)
		{
			// create the context menu
			var editorTarget = GetSpellCheckableEditor(editor);
			var menu = new PopupMenu();
			var controlEditor = editor as Control;
			// Each command, once run, moves focus back to the editor so the user can keep typing.
			Func<string, Action, UICommand> tryAddItem = delegate (string header, Action action)
				{
					var item = new UICommand
					{
						Label = header
					};
					item.Invoked += delegate
					{
						action();
						if (controlEditor != null)
						{
							controlEditor.Focus(Windows.UI.Xaml.FocusState.Programmatic);
						}
					};
					menu.Commands.Add(item);
					return item;
				};

			// The menu shows at most three suggestions; Options.MaxSuggestionsInContextMenu is not
			// consulted here.
			int MaxSuggestions = 3;

			// A correctly spelled word, such as a repeated one, is offered only for deletion
			// through an empty replacement.
			if (this.CheckWord(word))
			{
				tryAddItem(C1_Silverlight_SpellChecker.delete, delegate { correctCallback(""); });
			}
			else
			{
				string[] suggestions = GetSuggestions(word, MaxSuggestions);
				if (suggestions.Count() > 0)
				{
					foreach (var suggestion in suggestions)
					{
						tryAddItem(suggestion, delegate { correctCallback(suggestion); });
					}
					// The separator is added only when suggestions exist, so there is no leading
					// separator above the ignore and add commands.
					menu.Commands.Add(new UICommandSeparator());
				}
			}
			tryAddItem(C1_Silverlight_SpellChecker.ignoreAll, delegate { IgnoreList.Add(word); });
			tryAddItem(C1_Silverlight_SpellChecker.addHead, delegate { UserDictionary.AddWord(word); });

			if (controlEditor != null)
			{
				// PopupMenu positions are in window coordinates, so a point relative to the editor
				// is converted before showing.
				position = controlEditor.TransformToVisual(null).TransformPoint(position);
			}

			// show the context menu
			if (!_hasShownContextMenu)
			{
				_hasShownContextMenu = true;
				var operation = menu.ShowAsync(position);

				operation.Completed += delegate
				{
					_hasShownContextMenu = false;
				};
			}

			// The event fires even when the menu was not shown because another was open.
			OnContextMenuCreated(new ContextMenuEventArgs(menu));
		}
		#endregion
		#region ISpellChecker
		IEnumerable<ICharRange> ISpellChecker.CheckText(string text)
		{
			// The CharRangeList items are cast to the interface, which fails when enumerated if an
			// item does not implement ICharRange.
			return CheckText(text).Cast<ICharRange>();
		}

		IEnumerable<string> ISpellChecker.GetSuggestions(string word, int maxSuggestions)
		{
			return GetSuggestions(word, maxSuggestions);
		}

		ICollection<string> ISpellChecker.IgnoreList { get { return IgnoreList; } }

		ICollection<string> ISpellChecker.UserDictionary { get { return UserDictionary; } }
		#endregion

		/// <summary>
		/// Occurs when a spell check completes.
		/// </summary>
		public event CheckControlCompletedEventHandler CheckControlCompleted;

		/// <summary>
		/// Raises the <see cref="CheckControlCompleted"/> event.
		/// </summary>
		public virtual void OnCheckControlCompleted(CheckControlCompletedEventArgs e)
		{
			if (this.CheckControlCompleted != null)
			{
				this.CheckControlCompleted(this, e);
			}
		}

		/// <summary>
		/// Occurs when the dictionary is changed.
		/// This is an internal event that is not intended for use in UI types (such as dialogs) that interact with a LandeRo instance.
		/// </summary>
		public event EventHandler DictionaryChanged;

		/// <summary>
		/// Raises the <see cref="DictionaryChanged"/> event.
		/// </summary>
		protected virtual void OnDictionaryChanged(EventArgs e)
		{
			if (DictionaryChanged != null)
			{
				DictionaryChanged(this, e);
			}
		}


		internal bool IgnoreWord(string word)
		{
			IgnoreOptions ignoreOpts = Options.Ignore;

			// html-like things
			if ((ignoreOpts & IgnoreOptions.HtmlTags) != 0)
			{
				// skip anything that starts with '<'
				if (word[0] == '<')
					return true;
			}

			// scan for anything with '.', ':', '\' or '/
			if ((ignoreOpts & IgnoreOptions.Urls) != 0)
			{
				int pos = word.IndexOfAny(_urlFileChars);
				// A separator in the last position does not count, so a word ending in "." or "?"
				// is still checked, while "a.b" or "c:\x" is ignored.
				if (pos > -1 && pos < word.Length - 1)
				{
					return true;
				}
			}

			// various checks
			int res = 0;
			int hasUpper = 0;
			int hasLower = 0;
			int hasOther = 0;
			int len = word.Length;
			for (int i = 0; i < len; i++)
			{
				// Characters are counted into disjoint groups; a letter that is neither upper nor
				// lower, such as one from a script without case, lands in none of them.
				if (Char.IsDigit(word, i))
					res++;
				else if (Char.IsUpper(word, i))
					hasUpper++;
				else if (Char.IsLower(word, i))
					hasLower++;
				else if (!Char.IsLetter(word, i))
					hasOther++;
			}

			// pure garbage
			if (res + hasOther == len)
				return true;

			// has numbers
			if ((ignoreOpts & IgnoreOptions.Numbers) != 0 && res > 0)
				return true;

			// all uppercase
			if ((ignoreOpts & IgnoreOptions.UpperCase) != 0 && hasUpper + hasOther == len)
				return true;

			// mixed case
			if ((ignoreOpts & IgnoreOptions.MixedCase) != 0 && hasUpper > 0 && hasLower > 0)
			{
				// A single leading capital such as "Paris" is still checked, while "iPhone" or
				// "McDonald" is ignored.
				if (Char.IsLower(word, 0) || hasUpper > 1)
					return true;
			}

			// word is supposed to be checked
			return false;
		}
	}
}
