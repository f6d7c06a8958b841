/*
 * Spell-checks text that comes from a plain string, an HTML string, or a Windows Forms control,
 * and can also watch a control while the user types. Each public check method calls _OnChecking to
 * reset the per-run state, then hands the text to _OnSpellChecking. That loop walks the words with
 * m_currentPos as a shared cursor and tests each word with IsWordCorrect: the IgnoreAll list
 * first, then the ChangeAll pairs, then the Speller dictionaries. For each bad word it raises
 * BadWord and can show SpellCheckDialog. The dialog acts back through properties such as
 * IgnoreWord, IgnoreAllWord, ChangeAllWords and CheckWord, which edit the text or move the cursor.
 * Options can be saved to and reloaded from an XML file or a line-based stream.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.Win.LandeRo.LandeRoBase;
using C1.Util.Localization;

namespace C1.Win.LandeRo
{
	#region ** LandeRo
	/// <summary>
	/// Component that owns one Speller and a set of per-run fields. Callers and the bad-word dialog
	/// read and write those fields through the properties below while a check is running.
	/// </summary>
	[
	ToolboxItem(true),
	ComVisible(true),
	Designer(typeof(LandeRoDesigner)),
	ToolboxBitmap(typeof(LandeRo)),
	LicenseProviderAttribute(typeof(ProviderInfo))
	]
	public class LandeRo : Component, ICallingAssemblySource
	{
		#region UTILITY

		/// <summary>
		/// Word under examination. _OnSpellChecking sets it, and SetDocText and CheckWord replace
		/// it. Its length decides how far IgnoreWord moves the cursor.
		/// </summary>
		internal string currentWord = string.Empty;

		/// <summary>
		/// Dictionary engine for every lookup. Dispose unhooks its Suggestion handler and then sets
		/// it to null.
		/// </summary>
		Speller m_dict = new Speller();

		/// <summary>
		/// Stays non-null while a control is being watched. CheckWord, IgnoreAllWord and the caret
		/// properties behave differently when it is set.
		/// </summary>
		internal SpellCheckHook typingMonitor = null;	// if valid CheckTypingCtrl, etc.

		/// <summary>
		/// Characters that bound words, passed to every word-finding and replacing helper. Adding
		/// or removing a character builds a new array, so an array obtained earlier from
		/// SeparateChars does not show the change.
		/// </summary>
		private char[] m_separateChars = new char[] { ' ', ',', '.', ':', ';', '?', '!', '-', '_', '\"', '\n', '#', '*', '>', '<', '®', '[', ']', '{', '}', '(', ')', '%', '^', '&', '@', '\t', '\r' };
		/// <summary>
		/// ChangeAll pairs. IsWordCorrect consults them before the dictionary. Only Clear empties
		/// them; PartialClear keeps them.
		/// </summary>
		StringPairCollection m_stringPairCollection = new StringPairCollection();
		CharPairCollection m_charPairCollection = new CharPairCollection();
		/// <summary>
		/// Set from CheckStart, Checking or the dialog; the word loop stops at its next condition
		/// test. _OnChecking and PartialClear reset it.
		/// </summary>
		bool m_cancelSpelling = false;
		/// <summary>
		/// Re-entry guard: _OnSpellChecking sets it false for the duration of a run and refuses to
		/// start while it is false.
		/// </summary>
		bool m_firstCheck = true;
		/// <summary>
		/// When true, _OnChecking reloads the settings file before every check.
		/// </summary>
		bool m_isOptionSettingFixed = true;
		bool m_displayDefaultOption = true;
		/// <summary>
		/// Filled by m_dict.CheckSpelling inside IsWordCorrect and cleared at the start of each
		/// word, so it only holds suggestions for the current word.
		/// </summary>
		StringCollection m_suggestionWords = new StringCollection();
		/// <summary>
		/// Kept sorted by AddSorted so that IsInIgnoreAll can search it with SearchWord.
		/// </summary>
		StringCollection m_ignoreAllWordList = new StringCollection();
		/// <summary>
		/// One-based index: AddToCustomFile subtracts one before passing it to the engine.
		/// </summary>
		int m_whichCustomDict = 1;
		bool m_forceWordToCustomDict = false;
		string m_tag = string.Empty;
		bool m_addBtnVisible = true;
		/// <summary>
		/// Reset to false for every word. If nothing has set it by the end of the word, the loop
		/// sets IgnoreWord itself, so the cursor moves past each word exactly once.
		/// </summary>
		bool m_bIgnoreCheckWord = false;
		int m_badWordCount;

		// Flag: Has Dispose already been called? 
		bool disposed = false;
		/// <summary>
		/// Disposed in Dispose when not null.
		/// </summary>
		System.ComponentModel.Container components;

		/// <summary>
		/// Cursor into m_contentText. -1 means scanning has ended. Check methods reset it to 0
		/// afterwards, but _OnChecking does not, so a StartPosition set before a call applies to
		/// that call.
		/// </summary>
		int m_currentPos = 0;
		/// <summary>
		/// Text being checked. Replacements are written back into it, and the string overloads
		/// return it.
		/// </summary>
		string m_contentText = string.Empty;
		/// <summary>
		/// Cleared by _OnChecking, so HTML overloads must set it after that call.
		/// </summary>
		bool m_htmlMode = false;
		bool m_ignoreAllCurrentWord = true;
		bool m_optionBtnVisisble = false;
		bool m_helpBtnVisible = false;
		string m_optionBtnCaption = string.Empty;
		BadWordDialogEnum m_badWordDialog = BadWordDialogEnum.EnglishDialog;
		string m_dialogChangedWord = string.Empty;
		DialogProperty m_dlgProp = new DialogProperty();
		bool m_useFileNameInComb = false;
		UnderlineStyleEnum m_underlineStyle = UnderlineStyleEnum.ULWiggly;
		Color m_underlineColor = Color.Red;
		TypingErrorActionEnum m_typingErrorAction = TypingErrorActionEnum.BeepAndUnderline;
		int m_maxMenuSuggests = 5;
		bool m_defCtxMenu = true;

		/// <summary>
		/// Offset and length of the current word, exposed as SelStart and SelLength and refreshed
		/// for every word.
		/// </summary>
		int m_intSelStart = 0;
		int m_intSelLength = 0;

		int m_checkWordCount;
		/// <summary>
		/// Computed after the loop ends; both stay 0 until then.
		/// </summary>
		long m_wordsPerMinute;
		int m_averageWordLength;
		int m_iTag;
		ErrorTypeEnum m_errType;
		/// <summary>
		/// License returned by LicenseManager.Validate in the constructor; disposed in Dispose.
		/// </summary>
		System.ComponentModel.License m_licenseContext;

		/// <summary>
		/// Adapter over the checked control. It is null for string checks, so every use is guarded;
		/// _DocObj_Disposed clears it when the control goes away.
		/// </summary>
		EditorAdapter m_docObj;
		/// <summary>
		/// A new dialog is created for each bad word. Dispose closes the last one.
		/// </summary>
		SpellCheckDialog m_dlg;
		/// <summary>
		/// Range that the CheckWord setter replaces when a typing monitor is active.
		/// </summary>
		internal int hintStart = 0;
		internal int hintLength = 0;
		internal long caretX = 0;
		internal long caretY = 0;

		internal UIStrings uiStrings;
		internal bool uiStringsEnabled = false;

		/// <summary>
		/// Evaluated as part of constructing the instance and returned unchanged through
		/// ICallingAssemblySource.
		/// </summary>
		Assembly m_callingAssembly = Assembly.GetCallingAssembly();

		#endregion

		#region EVENT
		/// <summary>
		/// Backing delegates for the events below. Each event uses explicit add/remove accessors
		/// that combine into these fields.
		/// </summary>
		EventHandler ChangedEvent;
		SuggestionEventHandler SuggestionEvent;
		BadWordEventHandler BadWordEvent;
		CompleteEventHandler CompleteEvent;
		DialogActionEventHandler DialogActionEvent;
		EventHandler HelpBtnClickEvent;
		EventHandler OptionBtnClickEvent;
		TypingErrorEventHandler TypingErrorEvent;
		TypingOKEventHandler TypingOKEvent;
		SpellErrorEventHandler SpellErrorEvent;
		CheckingEventHandler CheckingEvent;
		CheckStartEventHandler CheckStartEvent;
		EventHandler PopupDialogEvent;
		#endregion

		#region AddBtnVisible
		[
		LocalizedDescription("Sets or returns whether the Add button is displayed on the bad-word dialog box."),
		DefaultValue(true),
		LocalizedCategory("Dialog"),
		Browsable(true)
		]
		public bool AddBtnVisible
		{
			get { return m_addBtnVisible; }
			set { m_addBtnVisible = value; }
		}
		#endregion

		#region AverageWordLength
		[
		LocalizedDescription("Returns the average length of the words that were checked."),
		Browsable(false),
		]
		public long AverageWordLength
		{
			// Returns the int field widened to long. It is set only when a run has checked at
			// least one word.
			get { return m_averageWordLength; }
		}
		#endregion

		#region BadWordCount
		[
		LocalizedDescription("Returns the number of bad words that were found during the last spell check."),
		Browsable(false),
		]
		public int BadWordCount
		{
			// Reset to 0 by _OnChecking and PartialClear. It increments once per word that
			// IsWordCorrect rejects.
			get { return m_badWordCount; }
		}
		#endregion

		#region BadWordDialog
		[
		LocalizedDescription("Sets or returns whether the bad-word dialog will be used and the language that should be used to display it."),
		DefaultValue(BadWordDialogEnum.EnglishDialog),
		LocalizedCategory("Dialog"),
		Browsable(true)]
		public BadWordDialogEnum BadWordDialog
		{
			get { return m_badWordDialog; }
			set { m_badWordDialog = value; }
		}
		#endregion

		#region CancelSpelling
		/// <summary>
		/// Setting it to true from a handler or the dialog during a run ends the loop. Complete
		/// then reports the run as cancelled.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool CancelSpelling
		{
			get { return m_cancelSpelling; }
			set { m_cancelSpelling = value; }
		}
		#endregion

		#region CaretPosX
		[
		LocalizedDescription("Returns the horizontal position of the caret on the edit window linked to the LandeRo control."),
		Browsable(false)
		]
		public long CaretPosX
		{
			get
			{
				// A monitor whose handle no longer maps to a live control causes SpellError with
				// InvalidWnd, which also records LastSpellError, and a result of 0.
				if (typingMonitor != null && System.Windows.Forms.Control.FromChildHandle(typingMonitor.GetHandle()) == null)
				{
					SpellErrorEventArgs e = new SpellErrorEventArgs(ErrorTypeEnum.InvalidWnd, FormLocalizer.Translate("Invalid window handle."));
					OnSpellError(e);
					return 0;
				}
				else
					return caretX;
			}
		}
		#endregion

		#region CaretPosY
		[
		LocalizedDescription("Returns the vertical position of the caret on the edit window linked to the LandeRo control."),
		Browsable(false)
		]
		public long CaretPosY
		{
			get
			{
				// Same handle test as CaretPosX, applied to the vertical value.
				if (typingMonitor != null && System.Windows.Forms.Control.FromChildHandle(typingMonitor.GetHandle()) == null)
				{
					SpellErrorEventArgs e = new SpellErrorEventArgs(ErrorTypeEnum.InvalidWnd, FormLocalizer.Translate("Invalid window handle."));
					OnSpellError(e);
					return 0;
				}
				else
					return caretY;
			}
		}
		#endregion

		#region ChangeAllPair
		[
		LocalizedDescription("Returns the ChangeAll word collection."),
		Browsable(false)
		]
		public StringPairCollection ChangeAllPair
		{
			get { return m_stringPairCollection; }
		} 
		#endregion

		#region ChangeAllWords
		[
		Browsable(false)
		,DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string ChangeAllWords
		{
			set
			{
				// Needs text, a non-blank replacement and a current word. Otherwise the assignment
				// does nothing.
				if ((m_contentText.Length > 0) && (value.Trim().Length > 0) && (currentWord.Length > 0))
				{
					// The pair is recorded first, so later occurrences are replaced inside
					// IsWordCorrect without showing the dialog.
					m_stringPairCollection.Add(currentWord, value);
					// SetDocText also sets currentWord to the replacement, so the IgnoreWord step
					// below advances by the replacement's length. For example, with text "teh
					// cat", cursor 0 and value "the", the cursor moves to 3; with value "there" it
					// moves to 5.
					SetDocText(value);
					IgnoreWord = true; // IgnoreWord is kept to go to next word
				}
			}
		} 
		#endregion

		#region CheckWord
		[
		LocalizedDescription("Gets or sets the word being checked."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string CheckWord
		{
			get { return currentWord; }
			set
			{
				// Empty values are ignored.
				if (value.Length > 0)
				{
					// While typing is being watched, the hinted range in the control is replaced
					// directly; currentWord and m_contentText stay unchanged.
					if (typingMonitor != null && typingMonitor.GetAdapter() != null)
					{
						typingMonitor.GetAdapter().SelectRange(hintStart, hintLength);
						typingMonitor.GetAdapter().SetSelectedText(value);
						return;
					}

					// ReplaceCurrentWord uses the old currentWord length to cut the text, so
					// currentWord may only change after it returns.
					ReplaceCurrentWord(value);
					currentWord = value;
				}
			}
		} 
		#endregion

		#region CommonWordCache
		[
		LocalizedDescription("Sets or returns which cache of common words (if any) the control will use."),
		DefaultValue(CommonWordCacheEnum.EnglishCommonCache),
		LocalizedCategory("Dictionary")
		]
		public  CommonWordCacheEnum CommonWordCache
		{
			// The constructor sets the engine's cache to EnglishCommonCache before any designer
			// value is applied.
			get { return m_dict.CommonWordCache; }
			set { m_dict.CommonWordCache = value; }
		}
		#endregion

		#region CustomDictFiles

		[
		LocalizedDescription("Sets or returns the pathes and filenames of the custom dictionary files."),
		Browsable(true),
		LocalizedCategory("Dictionary")
		]
		public string[] CustomDictFiles
		{
			get { return m_dict.DictionaryPaths; }
			set { m_dict.DictionaryPaths = value; }
		}
		
		[
		LocalizedDescription("Sets or returns the number of custom dictionaries"),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int CustomDictFilesCount
		{
			get
			{
				// Derived from the array length, and 0 when no array is set.
				if (CustomDictFiles != null)
					return CustomDictFiles.Length;
				else
					return 0;
			}
			set
			{
				// Replaces the paths with a new array of that size whose entries are null;
				// negative values are ignored. The loaders set the count first and then fill each
				// slot.
				if (value >= 0)
					CustomDictFiles = new string[value];
			}
		}
		#endregion

		#region DialogChangedWord
		[
		LocalizedDescription("Returns the last word typed by the user into the bad-word dialog box."),
		Browsable(false)
		]
		public string DialogChangedWord
		{
			get { return m_dialogChangedWord; }
			set { m_dialogChangedWord = value; }
		} 
		#endregion

		#region DialogProp
		[
		LocalizedDescription("Sets or returns the title, font and location of the bad-word dialog box."),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedCategory("Dialog")
		]
		public DialogProperty DialogProp
		{
			get { return m_dlgProp; }
		} 
		#endregion

		#region DictionaryLanguage
		[
		LocalizedDescription("Returns the language of the current main dictionary file."),
		Browsable(false)
		]
		public LanguageEnum DictionaryLanguage
		{
			get { return m_dict.Language; }
		} 
		#endregion

		#region DictionaryVersion
		[
		LocalizedDescription("Returns the version number of the main dictionary file."),
		Browsable(false)
		]
		public int DictionaryVersion
		{
			get { return m_dict.DictionaryVersion; }
		} 
		#endregion

		#region DictionaryIsProtected
		[
		LocalizedDescription("Returns whether the main dictionary file was protected when it was created."),
		Browsable(false)
		]
		public bool DictionaryIsProtected
		{
			get { return m_dict.HasAccentFlag; }
		} 
		#endregion

		#region DisplayDefaultOption
		[
		LocalizedDescription("Sets or returns if the default option dialogbox will be used."),
		Browsable(true),
		DefaultValue(true),
		LocalizedCategory("Option")
		]
		public bool DisplayDefaultOption
		{
			get { return m_displayDefaultOption; }
			set { m_displayDefaultOption = value; }
		} 
		#endregion

		#region ForceWordToCustomDict
		[
		LocalizedDescription("Sets or returns if the changed word will be added to the custom dictionary."),
		DefaultValue(false)]
		public bool ForceWordToCustomDict
		{
			get { return m_forceWordToCustomDict; }
			set { m_forceWordToCustomDict = value; }
		} 
		#endregion

		#region HasSuggestions
		[
		LocalizedDescription("Sets or returns whether suggestions are generated for bad words."),
		Browsable(true),
		DefaultValue(true),
		LocalizedCategory("Dialog")
		]
		public bool HasSuggestions
		{
			// Maps onto the engine's AutoAdd flag.
			get { return m_dict.AutoAdd; }
			set { m_dict.AutoAdd = value; }
		}
		#endregion

		#region HelpBtnVisible
		[
		LocalizedDescription("Sets or returns if the Help button is visible on the bad-word dialog box."),
		Browsable(true),
		DefaultValue(false),
		LocalizedCategory("Dialog")
		]
		public bool HelpBtnVisible
		{
			get { return m_helpBtnVisible; }
			set { m_helpBtnVisible = value; }
		}
		#endregion

		#region IgnoreAll
		[
		LocalizedDescription("Returns the IgnoreAll collection."),
		Browsable(false)
		]
		public StringCollection IgnoreAll
		{
			get { return m_ignoreAllWordList; }
		} 
		#endregion

		#region IgnoreAllWord
		[
		LocalizedDescription("Setting this property to true adds the word in the CheckWord property to the IgnoreAll property collection."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool IgnoreAllWord
		{
			get { return m_ignoreAllCurrentWord; }
			set 
			{ 
				// The flag is stored whether the value is true or false, but only true has an
				// effect.
				m_ignoreAllCurrentWord = value;
				if (value)
				{
					// Outside typing mode the cursor also moves past the word; in typing mode the
					// word is only added to the list.
					if (typingMonitor == null)
						IgnoreWord = true;
					AddIgnoreAll(currentWord);
				}
			}
		} 
		#endregion

		#region IgnoreWord
		[
		LocalizedDescription("Setting this property to true causes the current word being checked to be ignored (this time only)."),
		Browsable(false),
		]
		public bool IgnoreWord
		{
			set
			{
				// Setting false only clears the flag and does not move the cursor.
				m_bIgnoreCheckWord = value;
				if (m_bIgnoreCheckWord)
				{
					m_currentPos += currentWord.Length; // IgnoreWord keeps to go to next word
				}
			}
		} 
		#endregion

		#region IgnoreInMixedCase
		[
		LocalizedDescription("Sets or returns if words with uppercase characters after lowercase characters are ignored."),
		Browsable(true),
		DefaultValue(false),
		LocalizedCategory("Behavior")
		]
		public bool IgnoreInMixedCase
		{
			get { return m_dict.IgnoreMixedCase; }
			set { m_dict.IgnoreMixedCase = value;  }
		} 
		#endregion

		#region IgnoreInUpperCase
		[
		LocalizedDescription("Sets or returns if words in all uppercase are ignored."),
		Browsable(true),
		DefaultValue(false),
		LocalizedCategory("Behavior")
		]
		public bool IgnoreInUpperCase
		{
			get { return m_dict.IgnoreAllCaps; }
			set { m_dict.IgnoreAllCaps = value; }
		} 
		#endregion

		#region IgnoreWithNumbers
		[
		LocalizedDescription("Sets or returns if words containing numbers are ignored."),
		Browsable(true),
		DefaultValue(false),
		LocalizedCategory("Behavior")
		]
		public bool IgnoreWithNumbers
		{
			get { return m_dict.IgnoreNumeric; }
			set { m_dict.IgnoreNumeric = value; }
		} 
		#endregion

		#region IntegerTag
		[
		LocalizedDescription("This property is similar to the Tag standard property."),
		Browsable(false)
		]
		public int IntegerTag
		{
			get { return m_iTag; }
			set { m_iTag = value; }
		} 
		#endregion

		#region IsOptionSettingFixed
		[
		LocalizedDescription("Sets or returns if the option setting by users will persist when the application runs the next time."),
		Browsable(true),
		DefaultValue(true),
		LocalizedCategory("Option")
		]
		public bool IsOptionSettingFixed
		{
			get { return m_isOptionSettingFixed; }
			set { m_isOptionSettingFixed = value; }
		} 
		#endregion

		#region LastSpellError
		[
		LocalizedDescription("Returns the last error code that occurred on the LandeRo control."),
		Browsable(false)
		]
		public ErrorTypeEnum LastSpellError
		{
			get { return m_errType; }
		} 
		#endregion

		#region MainDictFile
		[
		LocalizedDescription("Sets or returns the fully qualified filename of the main dictionary file."),
		Browsable(true),
		LocalizedCategory("Dictionary")
		]
		public string MainDictFile
		{
			get { return m_dict.MainDictionaryPath; }
			set { m_dict.MainDictionaryPath = value; }
		} 
		#endregion

		#region MaxMenuSuggests
		[
		LocalizedDescription("Sets or returns the maximum number of suggestions in the context menu."),
		Browsable(true),
		DefaultValue(5),
		LocalizedCategory("WatchWindow")
		]
		public int MaxMenuSuggests
		{
			get { return m_maxMenuSuggests; }
			set 
			{ 
				// Negative counts throw ArgumentException; zero is accepted.
				if (value < 0)
					throw new ArgumentException("value should be greater or equal to 0");
				m_maxMenuSuggests = value;
			}
		} 
		#endregion

		#region OptionBtnCaption
		[
		LocalizedDescription("Sets or returns the caption of the Options button on the bad-word dialog box."),
		Browsable(true),
		DefaultValue(""),
		LocalizedCategory("Option")
		]
		public string OptionBtnCaption
		{
			get { return m_optionBtnCaption; }
			set { m_optionBtnCaption = value; }
		} 
		#endregion

		#region OptionBtnVisible
		[
		LocalizedDescription("Sets or returns if the Options button is visible on the bad-word dialog box."),
		Browsable(true),
		DefaultValue(false),
		LocalizedCategory("Option")
		]
		public bool OptionBtnVisible
		{
			get { return m_optionBtnVisisble; }
			set { m_optionBtnVisisble = value; }
		} 
		#endregion

		#region SelStart
		[
		LocalizedDescription("Returns the zero-based offset to the beginning of the word currently being checked in the text."),
		Browsable(false),
		DefaultValue(0),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public long SelStart
		{
			get { return m_intSelStart; }
			// Negative values clamp to 0, and the value is cast to int for storage.
			set { m_intSelStart = (value >= 0) ? (int)(value) : 0; }
		} 
		#endregion

		#region SelLength
		[
		LocalizedDescription("Returns the length of the word currently being checked in the Text property."),
		Browsable(false),
		DefaultValue(0),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public long SelLength
		{
			get { return m_intSelLength; }
			// Same clamping and cast as SelStart.
			set { m_intSelLength = (value >= 0) ? (int)(value) : 0; }
		} 
		#endregion

		#region SeparateChars
		[
		LocalizedDescription("Return the current separation characters for the spelling."),
		Browsable(true),
		LocalizedCategory("Setting")
		]
		public char[] SeparateChars
		{
			get { return m_separateChars; }
		}
		
		/// <summary>
		/// Appends c only when it is not already present, so duplicates are never stored.
		/// </summary>
		public void AddCharToSeparateArr(char c)
		{
			if (!FileNameFormatter.IsContain(m_separateChars, c))
			{
				// The copy is taken before the field is replaced with the larger array, which is
				// then filled from it.
				char[] tmp = (char[])m_separateChars.Clone();
						
				this.m_separateChars = new char[tmp.Length + 1];

				for (int i = 0; i < tmp.Length; i++)
				{
					this.m_separateChars[i] = tmp[i];
				}
						
				this.m_separateChars[tmp.Length] = c;
			}
		}

		/// <summary>
		/// Removes only the first match and shifts the rest left; for example, removing 'b' from a,
		/// b, c gives a, c. A character that is absent leaves the array untouched.
		/// </summary>
		public void RemoveCharFromSeparateArr(char c)
		{
			for (int i = 0; i < m_separateChars.Length; i++)
			{
				if (m_separateChars[i] == c)
				{
					char[] tmp = (char[])m_separateChars.Clone();
						
					this.m_separateChars = new char[tmp.Length - 1];

					for (int j = 0; j < i; j++)
					{
						this.m_separateChars[j] = tmp[j];
					}
					for (int j = i; j < tmp.Length - 1; j++)
					{
						this.m_separateChars[j] = tmp[j + 1];
					}
					// Return right after rebuilding, because the loop index refers to the old
					// array.
					return;
				}
			}
		}
		#endregion

		#region ShowDefaultContextMenu

		[
		LocalizedDescription("Sets or returns whether or not the default context menu will show."),
		Browsable(true),
		DefaultValue(true),
		LocalizedCategory("WatchWindow")
		]
		public bool ShowDefaultContextMenu
		{
			get { return m_defCtxMenu; }
			set { m_defCtxMenu = value;  }
		}
		#endregion

		#region SkipCharsCollection
		[
		Browsable(false)
		]
		public CharPairCollection SkipCharsCollection
		{
			get { return m_charPairCollection; }
		} 
		#endregion

		#region StartPosition
		[
		LocalizedDescription("Sets or returns the start checking position in the Text."),
		Browsable(false),
		DefaultValue(0)
		]
		public int StartPosition
		{
			get { return m_currentPos; }
			// Negative values clamp to 0. The value is read as the starting offset by the next
			// check.
			set { m_currentPos = (value >= 0 ) ? value : 0; }
		} 
		#endregion

		#region Suggestions
		[
		LocalizedDescription("Returns the suggested word specified by element during a BadWord event."),
		Browsable(false)
		]
		public StringCollection Suggestions
		{
			get { return m_suggestionWords; }
		} 
		#endregion

		#region Tag
		[
		LocalizedDescription("Sets or return a string to store any string information for the component."),
		Browsable(false)
		]
		public string Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		} 
		#endregion

		#region TypingErrorAction
		[
		LocalizedDescription("Sets or returns the action to be taken when a typing error is detected."),
		Browsable(true),
		DefaultValue(TypingErrorActionEnum.BeepAndUnderline),
		LocalizedCategory("WatchWindow")
		]
		public TypingErrorActionEnum TypingErrorAction
		{
			get { return m_typingErrorAction; }
			set { m_typingErrorAction = value; }
		} 
		#endregion

		#region UIStrings
		[
		LocalizedDescription("Get the array of user interface strings."),
		Browsable(true),
		Localizable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedCategory("Appearance")
		]
		public UIStrings UIStrings 
		{
			get { return uiStrings; }
		}

		#endregion

		#region UnderlineColor
		[
		LocalizedDescription("Sets or returns the color of the underline effect used to highlight typing errors."),
		Browsable(true),
		LocalizedCategory("WatchWindow")
		]
		public Color UnderlineColor
		{
			get { return m_underlineColor; }
			set { m_underlineColor = value; }
		} 
		#endregion

		#region UnderlineStyle
		[
		LocalizedDescription("Sets or returns the style of the underline effect used to highlight typing errors."),
		Browsable(true),
		DefaultValue(UnderlineStyleEnum.ULWiggly),
		LocalizedCategory("WatchWindow")
		]
		public UnderlineStyleEnum UnderlineStyle
		{
			get { return m_underlineStyle; }
			set { m_underlineStyle = value; }
		} 
		#endregion

		#region UseFileNameInComb
		[
		LocalizedDescription("Gets or sets if the file name will be used in the combobox in the spelling dialog."),
		Browsable(true),
		DefaultValue(false),
		LocalizedCategory("Dialog")
		]
		public bool UseFileNameInComb
		{
			get { return m_useFileNameInComb; }
			set { m_useFileNameInComb = value; }
		} 
		#endregion

		#region UseUIStrings
		[
		LocalizedDescription("Determine whether or not we use UIStrings."),
		Browsable(true),
		DefaultValue(false),
		LocalizedCategory("Appearance")
		]
		public bool UseUIStrings
		{
			get { return uiStringsEnabled; }
			set { uiStringsEnabled = value; }
		}
		#endregion

		#region WhichCustomDict
		[
		LocalizedDescription("Sets or returns which custom dictionary to use when adding words to the custom dictionary."),
		Browsable(true),
		DefaultValue(1),
		LocalizedCategory("Dictionary")
		]
		public int WhichCustomDict
		{
			get { return m_whichCustomDict; }
			// Values of 0 or below become 1, keeping the one-based index valid for
			// AddToCustomFile.
			set { m_whichCustomDict = (value > 0) ? value : 1; }
		} 
		#endregion

		#region WordCount
		[
		LocalizedDescription("Returns the number of words that were checked during the last spell check."),
		Browsable(false)
		]
		public long WordCount
		{
			get { return m_checkWordCount; }
		} 
		#endregion

		#region WordsPerMinute
		[
		LocalizedDescription("Returns the number of words processed per minute during a spell check."),
		Browsable(false)
		]
		public long WordsPerMinute
		{
			get { return m_wordsPerMinute; }
		}
		#endregion

		#region LandeRo()
		/// <summary>
		/// LicenseManager.Validate throws when no valid license is available, so construction stops
		/// before the UI strings are built.
		/// </summary>
		public LandeRo()
		{
			// C1License stuff
			this.m_licenseContext = System.ComponentModel.LicenseManager.Validate(typeof(LandeRo), this);

			// Also hooks the engine's Suggestion event and sets the common-word cache.
			InitializeUIStrings();
		}
		#endregion

		#region ** methods 
		#region AddChangeAll
		[
		LocalizedDescription("Adds a word to the ChangeAllPair collection."),
		System.Obsolete
		]
		public void AddChangeAll(string word, string changeTo)
		{
			this.m_stringPairCollection.Add(word, changeTo);
		} 
		#endregion

		#region AddIgnoreAll
		[
		LocalizedDescription("Adds a word to the IgnoreAll collection.")
		]
		public void AddIgnoreAll(string word)
		{
			// Sorted insertion keeps the list searchable by IsInIgnoreAll.
			FileNameFormatter.AddSorted(m_ignoreAllWordList, word, true);
		} 
		#endregion

		#region AddToCustomFile
		[
		LocalizedDescription("Adds the specified word to the custom dictionary specified by the WhichCustomDict property.")
		]
		public bool AddToCustomFile(string word)
		{
			// Converts the one-based setting to the engine's index: WhichCustomDict 1 becomes 0.
			return m_dict.AddToUserDictionary(m_whichCustomDict - 1, word);
		} 
		#endregion

		#region CheckControl
		[
		LocalizedDescription("Start spell checking the text in a given control.")
		]
		public void CheckControl(Control ctrl)
		{
			// Resets the run, detaches any typing monitor and may reload settings; this must
			// happen before SetDocument, because _OnChecking sets m_docObj to null.
			_OnChecking(true);

			// Text that is empty or whitespace-only is not checked, but the cursor is still reset.
			if (SetDocument(ctrl.Handle))
				if (m_docObj.GetControl().Text.Trim().Length > 0)
					_OnSpellChecking(m_docObj.GetControl().Text);
            
			m_currentPos = 0;
		} 
		#endregion

		#region CheckControl2 
		[
		LocalizedDescription("Start spell checking the text in a given control.")
		]
		public void CheckControl(Control ctrl, BadWordDialogEnum dialog)
		{
			_OnChecking(true);

			if (SetDocument(ctrl.Handle))
				if (m_docObj.GetControl().Text.Trim().Length > 0)
				{
					// The dialog mode is swapped in for this run only and restored afterwards.
					BadWordDialogEnum preDialog = m_badWordDialog;
					m_badWordDialog = dialog;

					_OnSpellChecking(m_docObj.GetControl().Text);

					m_badWordDialog = preDialog;
				}
            
			m_currentPos = 0;
		} 
		#endregion

		#region CheckControl3
		[
		LocalizedDescription("Start spell checking the text in a given control.")
		]
		public void CheckControl(Control ctrl, BadWordDialogEnum dialog, bool ignoreWithNumbers, bool ignoreInUpperCase, bool ignoreInMixedCase)
		{
			_OnChecking(true);

			if (SetDocument(ctrl.Handle))
				if (m_docObj.GetControl().Text.Trim().Length > 0)
				{
					// The three ignore flags live in the engine. They are applied after
					// _OnChecking, so they take precedence over any settings reloaded there, and
					// the previous values are restored afterwards.
					BadWordDialogEnum preDialog = m_badWordDialog;
					bool preIgnoreWithNumbers = IgnoreWithNumbers;
					bool preIgnoreInUpperCase = IgnoreInUpperCase;
					bool preIgnoreInMixedCase = IgnoreInMixedCase;

					m_badWordDialog = dialog;
					IgnoreWithNumbers = ignoreWithNumbers;
					IgnoreInUpperCase = ignoreInUpperCase;
					IgnoreInMixedCase = ignoreInMixedCase;

					_OnSpellChecking(m_docObj.GetControl().Text);

					m_badWordDialog = preDialog;
					IgnoreWithNumbers = preIgnoreWithNumbers;
					IgnoreInUpperCase = preIgnoreInUpperCase;
					IgnoreInMixedCase = preIgnoreInMixedCase;
				}
            
			m_currentPos = 0;
		} 
		#endregion

		#region CheckHTMLInControl
		[
		LocalizedDescription("Start spell checking the HTML text in a given control.")
		]
		public void CheckHTMLInControl(Control ctrl)
		{
			_OnChecking(true);

			// This overload does not test for blank text before checking.
			if (SetDocument(ctrl.Handle))
			{
				// Set after _OnChecking, which clears it.
				m_htmlMode = true;
				_OnSpellChecking(m_docObj.GetControl().Text);
			}
            
			m_currentPos = 0;
		} 
		#endregion

		#region CheckHTMLInControl2
		[
		LocalizedDescription("Start spell checking the HTML text in a given control.")
		]
		public void CheckHTMLInControl(Control ctrl, BadWordDialogEnum dialog)
		{
			_OnChecking(true);

			if (SetDocument(ctrl.Handle))
				if (m_docObj.GetControl().Text.Trim().Length > 0)
				{
					BadWordDialogEnum preDialog = m_badWordDialog;
					m_badWordDialog = dialog;
					m_htmlMode = true;
					_OnSpellChecking(m_docObj.GetControl().Text);
					m_badWordDialog = preDialog;
				}
            
			m_currentPos = 0;
		} 
		#endregion

		#region CheckHTMLInControl3
		[
		LocalizedDescription("Start spell checking the HTML text in a given control.")
		]
		public void CheckHTMLInControl(Control ctrl, BadWordDialogEnum dialog, bool ignoreWithNumbers, bool ignoreInUpperCase, bool ignoreInMixedCase)
		{
			_OnChecking(true);

			if (SetDocument(ctrl.Handle))
				if (m_docObj.GetControl().Text.Trim().Length > 0)
				{
					BadWordDialogEnum preDialog = m_badWordDialog;
					bool preIgnoreWithNumbers = IgnoreWithNumbers;
					bool preIgnoreInUpperCase = IgnoreInUpperCase;
					bool preIgnoreInMixedCase = IgnoreInMixedCase;

					m_badWordDialog = dialog;
					IgnoreInMixedCase = ignoreInMixedCase;
					IgnoreInUpperCase = ignoreInUpperCase;
					IgnoreWithNumbers = ignoreWithNumbers;
					m_htmlMode = true;
					_OnSpellChecking(m_docObj.GetControl().Text);

					m_badWordDialog = preDialog;
					IgnoreWithNumbers = preIgnoreWithNumbers;
					IgnoreInUpperCase = preIgnoreInUpperCase;
					IgnoreInMixedCase = preIgnoreInMixedCase;
				}
            
			m_currentPos = 0;
		} 
		#endregion

		#region CheckHTMLString
		[
		LocalizedDescription("Start spell checking the given HTML string.")
		]
		public string CheckHTMLString(string htmlStr)
		{
			_OnChecking(true);

			if (htmlStr.Trim().Length > 0)
			{
				m_htmlMode = true;
				_OnSpellChecking(htmlStr);
			}
			m_currentPos = 0;

			// _OnChecking emptied m_contentText, so blank input returns an empty string rather
			// than the input.
			return m_contentText;
		}
		
		#endregion

		#region CheckHTMLString2
		[
		LocalizedDescription("Start spell checking the given HTML string.")
		]
		public string CheckHTMLString(string htmlStr, BadWordDialogEnum dialog)
		{
			_OnChecking(true);

			if (htmlStr.Trim().Length > 0)
			{
				BadWordDialogEnum preDialog = m_badWordDialog;
				m_badWordDialog = dialog;
				m_htmlMode = true;
				_OnSpellChecking(htmlStr);
				m_badWordDialog = preDialog;
			}
			m_currentPos = 0;

			return m_contentText;
		}
		#endregion

		#region CheckHTMLString3
		[
		LocalizedDescription("Start spell checking the given HTML string.")
		]
		public string CheckHTMLString(string htmlStr, BadWordDialogEnum dialog, bool ignoreWithNumbers, bool ignoreInUpperCase, bool ignoreInMixedCase)
		{
			_OnChecking(true);

			// This overload calls _OnChecking, so counters, state and option loading from the
			// previous run are reset before checking.
			if (htmlStr.Trim().Length > 0)
			{
				BadWordDialogEnum preDialog = m_badWordDialog;
				bool preIgnoreWithNumbers = IgnoreWithNumbers;
				bool preIgnoreInUpperCase = IgnoreInUpperCase;
				bool preIgnoreInMixedCase = IgnoreInMixedCase;

				this.BadWordDialog = dialog;
				this.IgnoreInMixedCase = ignoreInMixedCase;
				this.IgnoreInUpperCase = ignoreInUpperCase;
				this.IgnoreWithNumbers = ignoreWithNumbers;
				m_htmlMode = true;
				_OnSpellChecking(htmlStr);

				m_badWordDialog = preDialog;
				IgnoreWithNumbers = preIgnoreWithNumbers;
				IgnoreInUpperCase = preIgnoreInUpperCase;
				IgnoreInMixedCase = preIgnoreInMixedCase;
			}
			m_currentPos = 0;

			return m_contentText;
		}
		#endregion

		#region CheckString
		[
		LocalizedDescription("Start spell checking the given string.")
		]
		public bool CheckString(string str)
		{
			_OnChecking(true);

			// Forces NoDialog, so no dialog is shown. The result is true when no bad word was
			// found, and also for blank input.
			if (str.Trim().Length > 0)
			{
				BadWordDialogEnum preDialog = m_badWordDialog;
				m_badWordDialog = BadWordDialogEnum.NoDialog;

				_OnSpellChecking(str);

				m_badWordDialog = preDialog;
			}
			m_currentPos = 0;

			return (m_badWordCount == 0);	
		}
		#endregion

		#region CheckString2
		[
		LocalizedDescription("Start spell checking the given string.")
		]
		public string CheckString(string str, BadWordDialogEnum dialog)
		{
			// Returns the text with any replacements made through the dialog or the ChangeAll
			// pairs.
			_OnChecking(true);

			if (str.Trim().Length > 0)
			{
				BadWordDialogEnum preDialog = m_badWordDialog;
				m_badWordDialog = dialog;

				_OnSpellChecking(str);

				m_badWordDialog = preDialog;
			}
			m_currentPos = 0;

			return m_contentText;
		}
		#endregion

		#region CheckString3
		[
		LocalizedDescription("Start spell checking the given string.")
		]
		public string CheckString(string str, BadWordDialogEnum dialog, bool ignoreWithNumbers, bool ignoreInUpperCase, bool ignoreInMixedCase)
		{
			_OnChecking(true);

			// Tests only the length, so whitespace-only input is still passed to the loop.
			if (str.Length > 0)
			{
				BadWordDialogEnum preDialog = m_badWordDialog;
				bool preIgnoreWithNumbers = IgnoreWithNumbers;
				bool preIgnoreInUpperCase = IgnoreInUpperCase;
				bool preIgnoreInMixedCase = IgnoreInMixedCase;

				this.BadWordDialog = dialog;
				this.IgnoreWithNumbers = ignoreWithNumbers;
				this.IgnoreInUpperCase = ignoreInUpperCase;
				this.IgnoreInMixedCase = ignoreInMixedCase;

				_OnSpellChecking(str);

				m_badWordDialog = preDialog;
				IgnoreWithNumbers = preIgnoreWithNumbers;
				IgnoreInUpperCase = preIgnoreInUpperCase;
				IgnoreInMixedCase = preIgnoreInMixedCase;
			}
			m_currentPos = 0;

			return m_contentText;
		}
		#endregion

		#region CheckTyping
		[
		LocalizedDescription("Start spell checking a control as the user types.")
		]
		void CheckTyping(IntPtr hwnd)
		{
			// Does nothing when this handle is already being watched. Otherwise _OnChecking(true)
			// first detaches any previous monitor.
			if (!IsCheckTyping(hwnd))
			{
				_OnChecking(true);

				Control ctrl = Control.FromChildHandle(hwnd);
				EditorAdapter docobj = new EditorAdapter(ctrl);
				// A monitor is attached only to controls whose adapter supports character
				// coordinates; other controls cause InvalidWnd.
				if (docobj.SupportsCharCoords())
					typingMonitor = new SpellCheckHook(this, hwnd);
				else 
				{	// not valid type, we need to fire some error
					SpellErrorEventArgs e = new SpellErrorEventArgs(ErrorTypeEnum.InvalidWnd, FormLocalizer.Translate("Invalid window handle."));
					OnSpellError(e);
				}
			}
		}
		
		[
		LocalizedDescription("Start spell checking a control as the user types.")
		]
		public void CheckTyping(System.Windows.Forms.Control ctrl)
		{
			// A null control is reported through SpellError instead of throwing.
			if (ctrl != null)
				CheckTyping(ctrl.Handle);	
			else
			{
				SpellErrorEventArgs e = new SpellErrorEventArgs(ErrorTypeEnum.InvalidWnd, FormLocalizer.Translate("Invalid window handle."));
				OnSpellError(e);
			}
		}
		#endregion

		#region CheckTyping2
		[
		LocalizedDescription("Start spell checking a control as the user types.")
		]
		public void CheckTyping(System.Windows.Forms.Control ctrl, TypingErrorActionEnum errAction)
		{
			if (ctrl != null)
			{
				// The action is stored before attaching and stays in effect after this call.
				this.m_typingErrorAction = errAction;

				CheckTyping(ctrl.Handle);	
			}
			else
			{
				SpellErrorEventArgs e = new SpellErrorEventArgs(ErrorTypeEnum.InvalidWnd, FormLocalizer.Translate("Invalid window handle."));
				OnSpellError(e);
			}
		}
		#endregion

		#region Clear
		[
		LocalizedDescription("Clears the contents of all spell-checking related control properties.")
		]
		public void Clear()
		{
			// Unlike PartialClear, this also empties the ChangeAll pairs and the IgnoreAll list.
			PartialClear();

			// reset those reserved collection
			m_stringPairCollection.Clear();
			m_ignoreAllWordList.Clear();
		}

		#endregion

		#region ClearCheckTyping 
		public void ClearCheckTyping()
		{
			if (typingMonitor != null)
			{
				// Detach runs before the reference is dropped, so the hook is released before the
				// field becomes null.
				typingMonitor.Detach();
				typingMonitor = null;
			}
		} 
		#endregion

		#region DeleteOptionSetting
		[
		LocalizedDescription("Deletes the default spell-checking settings file.")
		]
		public void DeleteOptionSetting()
		{
			// Same path that SaveSettings and LoadSettings use when given no argument.
			if (System.IO.File.Exists(FileNameFormatter.GetLibDir(this) + "\\landero.xml"))
				System.IO.File.Delete(FileNameFormatter.GetLibDir(this) + "\\landero.xml");
		}
		#endregion

		#region GetCallingAssembly
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual Assembly GetCallingAssembly()
		{
			return m_callingAssembly;
		}
		Assembly ICallingAssemblySource.GetCallingAssembly()
		{
			return GetCallingAssembly();
		}
		#endregion

		#region IsCheckTyping 
		public bool IsCheckTyping(System.Windows.Forms.Control ctrl)
		{
			// A null control counts as not being watched.
			if (ctrl == null)
				return false;
			else 
				return IsCheckTyping(ctrl.Handle);
		}
		#endregion

		#region LoadSettings
		public void LoadSettings()
		{
			// ReadXMLFile does nothing when the file is missing, so current settings are kept.
			string strXML = FileNameFormatter.GetLibDir(this) + "\\landero.xml";
			ReadXMLFile(strXML);		
		}

		public void LoadSettings(string path)
		{
			ReadXMLFile(path);
		}

		/// <summary>
		/// Expects the layout written by SaveSettings(Stream): four boolean lines (suggestions,
		/// mixed case, numbers, upper case), a count line, then one path per line.
		/// </summary>
		public void LoadSettings(System.IO.Stream stream)
		{
			if (stream != null)
			{
				try
				{
					System.IO.StreamReader reader = new System.IO.StreamReader(stream);

					this.HasSuggestions = System.Boolean.Parse(reader.ReadLine());

					this.IgnoreInMixedCase = System.Boolean.Parse(reader.ReadLine());

					this.IgnoreWithNumbers = System.Boolean.Parse(reader.ReadLine());

					this.IgnoreInUpperCase = System.Boolean.Parse(reader.ReadLine()); 		
			
					// Setting the count allocates a new empty array, which the loop then fills.
					this.CustomDictFilesCount = System.Int32.Parse(reader.ReadLine()); 
						
					for (int i = 0; i < this.CustomDictFilesCount; i++)	
						this.CustomDictFiles[i] = reader.ReadLine();
				}
				catch (Exception e)
				{
					// A parse failure is shown in a message box. Values set before the failing
					// line keep their new values.
					MessageBox.Show(e.Message);
				}

				// Runs even after a failure, whenever the count is above 0.
				if (this.CustomDictFilesCount > 0)
					m_dict.LoadUserDictionaries();
			}
		} 
		#endregion

		#region PartialClear 
		[
		LocalizedDescription("Clears the contents of control properties that related to spell checking process, but reserve the IgnoreAll and ChangeAllPair collections.")
		]
		public void PartialClear()
		{
			// reset error stuff
			m_badWordCount = 0;

			// reset behavior stuff
			m_firstCheck = true;
			m_cancelSpelling = false;

			// reset some seldom used things
			m_suggestionWords.Clear();
			// Dropping the adapter means later replacements only affect m_contentText until
			// SetDocument runs again.
			m_docObj = null;

			// reset CheckTyping stuff
			ClearCheckTyping();
		}
		#endregion

		#region RemoveSkipChars
		[
		LocalizedDescription("Clears SkipCharsCollection property."),
		System.Obsolete]
		public void RemoveSkipChars()
		{
			m_charPairCollection.Clear();
		} 
		#endregion

		#region SaveSettings
		public void SaveSettings()
		{
			SaveXMLFile(FileNameFormatter.GetLibDir(this) + "\\landero.xml");
		}

		public void SaveSettings(string path)
		{
			SaveXMLFile(path);
		}

		/// <summary>
		/// Writes booleans with ToString, which Boolean.Parse in LoadSettings(Stream) accepts.
		/// </summary>
		public void SaveSettings(Stream stream)
		{
			if (stream != null)
			{
				try
				{
					System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);

					writer.WriteLine(this.HasSuggestions);

					writer.WriteLine(this.IgnoreInMixedCase);

					writer.WriteLine(this.IgnoreWithNumbers);

					writer.WriteLine(this.IgnoreInUpperCase); 		
			
					writer.WriteLine(this.CustomDictFilesCount); 
						
					for (int i = 0; i < this.CustomDictFilesCount; i++)	
						writer.WriteLine(this.CustomDictFiles[i]);
			
					// Flushing and rewinding let the same stream be passed straight to
					// LoadSettings(Stream). The writer is not closed, so the stream stays open. A
					// stream that cannot seek throws here, and the exception is shown in a message
					// box.
					writer.Flush();
					stream.Position = 0;	
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		} 
		#endregion

		#region SkipInsideChars 
		[
		LocalizedDescription("Adds values to the SkipCharsCollection."),
		System.Obsolete
		]
		public void SkipInsideChars(char p, char q)
		{
			SkipCharsCollection.Add(p, q);
		} 
		#endregion
		#endregion

		#region EVENT
		#region BadWord
		[
		LocalizedDescription("Fired when a bad word is encountered during a spell check.")
		]
		public event BadWordEventHandler BadWord
		{
			add { BadWordEvent += value; }
			remove { BadWordEvent -= value; }
		}

		protected internal virtual void OnBadWord(BadWordEventArgs e)
		{
			// Raised before any dialog, so handlers can read CheckWord and Suggestions for the bad
			// word.
			if (BadWordEvent != null)
				BadWordEvent(this, e);
		}
		#endregion

		#region Changed
		[
		LocalizedDescription("Fired after the checking string is changed.")
		]
		public event EventHandler Changed
		{
			add { ChangedEvent += value; }
            remove { ChangedEvent -= value; }
        }

		/// <summary>
		/// Raised by ReplaceCurrentWord and SetDocText after the text changes.
		/// </summary>
		protected virtual void OnChanged(EventArgs e)
		{
			if (ChangedEvent != null)
				ChangedEvent(this, e);
		}
		#endregion

		#region Checking
		[
		LocalizedDescription("Fired every second while spell checking to provide user feedback while checking long documents.")
		]
		public event CheckingEventHandler Checking
		{
			add { CheckingEvent += value; }
            remove { CheckingEvent -= value; }
        }

		/// <summary>
		/// Raised by the loop when at least a second has passed since the last raise; a handler
		/// that sets Cancel ends the run.
		/// </summary>
		protected internal virtual void OnChecking(CheckingEventArgs e)
		{
			if (CheckingEvent != null)
				CheckingEvent(this, e);
		}
		#endregion

		#region CheckStart
		[
		LocalizedDescription("Fired right before spell checking is started.")
		]
		public event CheckStartEventHandler CheckStart
		{
			add { CheckStartEvent += value; }
			remove { CheckStartEvent -= value; }
		}

		/// <summary>
		/// The handler's Cancel value is copied into CancelSpelling before the loop starts.
		/// </summary>
		protected internal virtual void OnCheckStart(CheckStartEventArgs e)
		{
			if (CheckStartEvent != null)
				CheckStartEvent(this, e);
		}
		#endregion

		#region Complete
		[
		LocalizedDescription("Fired after the spell check has been completed.")
		]
		public event CompleteEventHandler Complete
		{
			add { CompleteEvent += value; }
			remove { CompleteEvent -= value; }
		}

		/// <summary>
		/// Receives whether the run was cancelled. It is raised even when CheckStart cancelled
		/// before any word was checked.
		/// </summary>
		protected internal virtual void OnComplete(CompleteEventArgs e)
		{
			if (CompleteEvent != null)
				CompleteEvent(this, e);
		}

		#endregion
		
		#region DialogAction
		[
		LocalizedDescription("Fired when a button is clicked on the bad-word dialog box.")
		]
		public event DialogActionEventHandler DialogAction
		{
			add { DialogActionEvent += value; }
			remove { DialogActionEvent -= value; }
		}

		protected internal virtual void OnDialogAction(DialogActionEventArgs e)
		{
			if (DialogActionEvent != null)
				DialogActionEvent(this, e);
		} 
		#endregion

		#region HelpBtnClick
		[
		LocalizedDescription("Fired when the Help button on the bad-word dialog box is clicked.")
		]
		public event EventHandler HelpBtnClick
		{
			add { HelpBtnClickEvent += value; }
			remove { HelpBtnClickEvent -= value; }
		}
 
		protected internal virtual void OnHelpBtnClick(EventArgs e)
		{
			if (HelpBtnClickEvent != null)
				HelpBtnClickEvent(this, e);
		} 
		#endregion

		#region OptionBtnClick
		[
		LocalizedDescription("Fired when the Options button on the bad-word dialog box is clicked.")
		]
		public event EventHandler OptionBtnClick
		{
			add { OptionBtnClickEvent += value; }
			remove { OptionBtnClickEvent -= value; }
		}

		protected internal virtual void OnOptionBtnClick(EventArgs e)
		{
			if (OptionBtnClickEvent != null)
				OptionBtnClickEvent(this, e);
		}

		#endregion
		
		#region PopupDialog
		[
		LocalizedDescription("Fired when Spelling... item is clicked in the LandeRo context menu.")
		]
		public event EventHandler PopupDialog
		{
			add { PopupDialogEvent += value; }
			remove { PopupDialogEvent -= value; }
		}

		protected internal virtual void OnPopupDialog(EventArgs e)
		{
			if (PopupDialogEvent != null)
				PopupDialogEvent(this, e);
		}
		#endregion		
		  
		#region SpellError
		[
		LocalizedDescription("Fired when a spell-checking error occurs.")
		]
		public event SpellErrorEventHandler SpellError
		{
			add { SpellErrorEvent += value; }
			remove { SpellErrorEvent -= value; }
		}

		protected internal virtual void OnSpellError(SpellErrorEventArgs e)
		{
			// The error type is recorded first, so LastSpellError is set even when no handler is
			// attached.
			this.m_errType = e.ErrorType;
			if (SpellErrorEvent != null)
				SpellErrorEvent(this, e);
		} 
		#endregion

		#region Suggestion
		[
		LocalizedDescription("Fired after a word has been added to the Suggestions collection.")
		]
		public event SuggestionEventHandler Suggestion
		{
			add { SuggestionEvent += value; }
			remove { SuggestionEvent -= value; }
		}
 
		protected internal virtual void OnSuggestion(SuggestionEventArgs e)
		{
			if (SuggestionEvent != null)
				SuggestionEvent(this, e);
		}
		#endregion		
   
		#region TypingError
		[
		LocalizedDescription("Fired when a typing error is detected after the CheckTyping method is invoked.")
		]
		public event TypingErrorEventHandler TypingError
		{
			add { TypingErrorEvent += value; }
			remove { TypingErrorEvent -= value; }
		}
 
		protected internal virtual void OnTypingError(TypingErrorEventArgs e)
		{
			if (TypingErrorEvent != null)
				TypingErrorEvent(this, e);
		} 
		#endregion

		#region TypingOK
		[
		LocalizedDescription("Fired when a correct word is typed after the CheckTyping method is invoked.")
		]
		public event TypingOKEventHandler TypingOK
		{
			add { TypingOKEvent += value; }
			remove { TypingOKEvent -= value; }
		}
		
		protected internal virtual void OnTypingOK(TypingOKEventArgs e)
		{
			if (TypingOKEvent != null)
				TypingOKEvent(this, e);
		} 
		#endregion

		#endregion

		#region ** implementing logic

		#region Dispose
		/// <summary>
		/// The disposed flag makes managed cleanup run once; base.Dispose is called on every call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					if (components != null) 
						components.Dispose();
					if (m_dlg != null)
					{
						m_dlg.Close();
						m_dlg = null;
					}
					if (m_dict != null)
					{
						// The handler is removed before the engine closes and the field is set to
						// null, so the engine no longer refers back to this component.
						m_dict.Suggestion -= new SuggestionEventHandler(this._OnSpellSuggesting);
						m_dict.CloseDictionaries();
						m_dict = null;
					}
					ClearCheckTyping();
					
					if (this.m_licenseContext != null)
					{
						this.m_licenseContext.Dispose();
						this.m_licenseContext = null;
					}

					this.disposed = true;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Helper functions

		#region ReplaceCurrentWord()
		internal void ReplaceCurrentWord(string word)
		{
			// Splices the new word into m_contentText over currentWord.Length characters at the
			// cursor. For example, "teh cat" at 0 with currentWord "teh" and word "the" becomes
			// "the cat".
			m_contentText = m_contentText.Remove(m_currentPos, currentWord.Length);
			m_contentText = m_contentText.Insert(m_currentPos, word);
			if (m_docObj != null)
			{
				// Selects the same range in the control. When the selection is exactly the old
				// word, removing its length leaves an empty string, so the control receives just
				// the new word.
				m_docObj.SetSelectionStart(m_currentPos);
				m_docObj.SetSelectionLength(currentWord.Length);
				string selected = m_docObj.GetSelectedText().Remove(0, currentWord.Length);
				selected = selected.Insert(0, word);
				m_docObj.SetSelectedText(selected);
			}
			OnChanged(EventArgs.Empty);
		}
		#endregion

		#region SetDocument()
		/// <summary>
		/// Wraps the control behind the handle. Only adapters with edit support are kept; otherwise
		/// SpellError is raised and false is returned.
		/// </summary>
		bool SetDocument(IntPtr HWND)
		{
			bool bRes = true;
			Control ctrl = Control.FromChildHandle(HWND);
			m_docObj = new EditorAdapter(ctrl);

			if (m_docObj.HasEditSupport())
			{
				// Keeps the highlighted bad word visible while the modal dialog has focus.
				m_docObj.SetHideSelection(false);
				// Lets _DocObj_Disposed drop the adapter if the control is disposed during or
				// after a check.
				m_docObj.GetControl().Disposed += new EventHandler(this._DocObj_Disposed);
			}
			else
			{
				m_docObj = null;
				bRes = false;
				SpellErrorEventArgs e = new SpellErrorEventArgs(ErrorTypeEnum.InvalidWnd, FormLocalizer.Translate("Invalid window handle."));
				OnSpellError(e);
			}

			return bRes;
		}
		#endregion

		#region InitializeUIStrings()
		/// <summary>
		/// Sets the engine defaults, hooks Suggestion and fills the default English interface
		/// strings in enum order. UseUIStrings starts as false.
		/// </summary>
		void InitializeUIStrings()
		{
			m_dict.CommonWordCache = CommonWordCacheEnum.EnglishCommonCache;
			m_dict.Suggestion += new SuggestionEventHandler(this._OnSpellSuggesting);
			uiStrings = new UIStrings();
			this.uiStringsEnabled = false;
			uiStrings.AddInOrder(UIStringsEnum.SSpellingCheck, "Spelling Check", "The title of the spell dialog");
			uiStrings.AddInOrder(UIStringsEnum.SNotInDictionary, "Not In Dictionary:", "");
			uiStrings.AddInOrder(UIStringsEnum.SIgnore, "&Ignore", "");
			uiStrings.AddInOrder(UIStringsEnum.SIgnoreAll, "I&gnore All", "");
			uiStrings.AddInOrder(UIStringsEnum.SAdd, "&Add", "");
			uiStrings.AddInOrder(UIStringsEnum.SSuggestions, "Suggestions:", "");
			uiStrings.AddInOrder(UIStringsEnum.SChange, "&Change", "");
			uiStrings.AddInOrder(UIStringsEnum.SChangeAll, "Chang&e All", "");
			uiStrings.AddInOrder(UIStringsEnum.SCancel, "Ca&ncel", "");
			uiStrings.AddInOrder(UIStringsEnum.SAddWordsTo, "Add Words To:", "");
			uiStrings.AddInOrder(UIStringsEnum.SOptions, "&Options...", "");
			uiStrings.AddInOrder(UIStringsEnum.SHelp, "Hel&p", "");
			uiStrings.AddInOrder(UIStringsEnum.OOptions, "Options", "");
			uiStrings.AddInOrder(UIStringsEnum.OSpellSetting, "Spell Setting", "");
			uiStrings.AddInOrder(UIStringsEnum.OCustomDictionaries, "Custom Dictionaries", "");
			uiStrings.AddInOrder(UIStringsEnum.OSuggestCorrections, "&Suggest Corrections", "");
			uiStrings.AddInOrder(UIStringsEnum.OIgnoreWordsInMixedCase, "Ignore Words in &Mixed Case", "");
			uiStrings.AddInOrder(UIStringsEnum.OIgnoreWordsInUpperCase, "Ignore Words in &Upper Case", "");
			uiStrings.AddInOrder(UIStringsEnum.OIgnoreWordsWithNumbers, "Ignore Words with &Numbers", "");
			uiStrings.AddInOrder(UIStringsEnum.OOk, "&OK", "");
			uiStrings.AddInOrder(UIStringsEnum.OCancel, "&Cancel", "");
			uiStrings.AddInOrder(UIStringsEnum.OAdd, "&Add...", "");
			uiStrings.AddInOrder(UIStringsEnum.ORemove, "&Remove...", "");
			uiStrings.AddInOrder(UIStringsEnum.OFullPath, "Full Path:", "");
		}
		#endregion

		#region ReadXMLFile()
		void ReadXMLFile(string str)
		{
			if (System.IO.File.Exists(str))
			{
				System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
				// A null resolver stops XmlDocument from resolving external resources while
				// loading.
				xdoc.XmlResolver = null;
				try
				{
					xdoc.Load(str);
				}
				catch (Exception ex)
				{
					// A load error is shown in a message box and no setting is changed.
					MessageBox.Show(ex.Message);
					return;
				}

				System.Xml.XmlNode node;

				//HasSuggestions
				node = xdoc.SelectSingleNode("Settings/Options/HasSuggestions");
				// A missing element sets the option to false instead of keeping its current value;
				// the same applies to the three options below.
				this.HasSuggestions = (node != null) ? System.Boolean.Parse(node.InnerText) : false;

				//IgnoreInMixedCase
				node = xdoc.SelectSingleNode("Settings/Options/IgnoreInMixedCase");
				this.IgnoreInMixedCase = (node != null) ? System.Boolean.Parse(node.InnerText) : false;

				//IgnoreWithNumbers
				node = xdoc.SelectSingleNode("Settings/Options/IgnoreWithNumbers");
				this.IgnoreWithNumbers = (node != null) ? System.Boolean.Parse(node.InnerText) : false;

				//IgnoreInUpperCase
				node = xdoc.SelectSingleNode("Settings/Options/IgnoreInUpperCase");
				this.IgnoreInUpperCase = (node != null) ? System.Boolean.Parse(node.InnerText) : false;

				//CustomDict
				int i = 0;
				// First pass counts the children of CustomDictionaries so the path array can be
				// sized before it is filled.
				node = xdoc.SelectSingleNode("Settings/CustomDictionaries").FirstChild;

				while (node != null)
				{ 
					i++;
					node = node.NextSibling;
				}

				this.CustomDictFilesCount = i;

				if (i != 0)
				{
					i = 0;
					// Second pass reads each child's first child, the Path element written by
					// SaveXMLFile. Element names are not checked; only their order matters.
					node = xdoc.SelectSingleNode("Settings/CustomDictionaries").FirstChild;
						
					while (node != null)
					{
						System.Xml.XmlNode node1 = node.FirstChild;
						this.CustomDictFiles[i] = node1.InnerText;
						node = node.NextSibling;
						i++;
					}

					// User dictionaries are loaded only when at least one path was read.
					m_dict.LoadUserDictionaries();
				}
			}
		} 
		#endregion

		#region SaveXMLFile()
		void SaveXMLFile(string str)
		{
			// An empty path writes nothing.
			if (str.Length > 0)
			{
				System.Xml.XmlTextWriter xtw = new System.Xml.XmlTextWriter(str, Encoding.UTF8);
				xtw.Formatting = System.Xml.Formatting.Indented;
				// The argument true writes standalone="yes" in the declaration.
				xtw.WriteStartDocument(true);
				xtw.WriteStartElement("Settings");
						
				xtw.WriteStartElement("Options");

				// XmlConvert writes "true" or "false", which Boolean.Parse in ReadXMLFile accepts.
				xtw.WriteElementString("HasSuggestions", System.Xml.XmlConvert.ToString(this.HasSuggestions));

				xtw.WriteElementString("IgnoreInMixedCase", System.Xml.XmlConvert.ToString(this.IgnoreInMixedCase));
					
				xtw.WriteElementString("IgnoreWithNumbers", System.Xml.XmlConvert.ToString(this.IgnoreWithNumbers));
						
				xtw.WriteElementString("IgnoreInUpperCase", System.Xml.XmlConvert.ToString(this.IgnoreInUpperCase));
						
				xtw.WriteEndElement();

				xtw.WriteStartElement("CustomDictionaries");

				for (int i = 0; i < this.CustomDictFilesCount; i++)
				{
					// Children are named CustomDictionary0, CustomDictionary1 and so on, each
					// holding one Path element.
					xtw.WriteStartElement("CustomDictionary" + i);
					xtw.WriteElementString("Path", this.CustomDictFiles[i]);
					xtw.WriteEndElement();	
				}
 
				xtw.WriteEndElement();

				xtw.WriteEndElement(); 

				xtw.WriteEndDocument();

				xtw.Close();
			}
		} 
		#endregion

		#region IsCheckTyping()
		// IsCheckTyping: check if the hwnd is valid and is the currently CheckTyped one.
		bool IsCheckTyping(System.IntPtr hwnd)
		{
			return (typingMonitor != null &&				// has been called CheckTyping
				typingMonitor.GetHandle() != System.IntPtr.Zero && // NOT CheckTyping(NULL)
				hwnd == typingMonitor.GetHandle());					// hwnd matches the last time CheckTyping(hwnd) was called
		}
		#endregion

		#region IsInIgnoreAll()
		bool IsInIgnoreAll(string word)
		{
			// Searches the sorted IgnoreAll list that AddIgnoreAll maintains.
			return FileNameFormatter.SearchWord(m_ignoreAllWordList, word, true);
		}
		#endregion

		#region _DocObj_Disposed()
		void _DocObj_Disposed(System.Object sender, System.EventArgs e)
		{
			// Later steps then take the string-only paths instead of touching a disposed control.
			m_docObj = null;
		} 
		#endregion

		#region _OnChecking()
		/// <summary>
		/// Resets counters and run state but not m_currentPos, so StartPosition is honored. Passing
		/// false, as CheckTextSilently does, leaves the typing monitor attached.
		/// </summary>
		void _OnChecking(bool clearCheckTyping)
		{
			m_intSelLength = 0;
			m_intSelStart = 0;
			m_firstCheck = true;
			currentWord = string.Empty;
			m_docObj = null;
			m_cancelSpelling = false;
			m_contentText = string.Empty;
			m_badWordCount = 0;
			m_checkWordCount = 0;
			m_wordsPerMinute = 0;
			m_averageWordLength = 0;
			m_htmlMode = false;
        
			if (clearCheckTyping)
				ClearCheckTyping();

			// Load the xml file if needed here
			if (m_isOptionSettingFixed)
				LoadSettings();
		}
		#endregion

		#region _OnSpellChecking()
		void _OnSpellChecking(string text)
		{
			// A second run cannot start while this method is still running with m_firstCheck
			// false; it reports AlreadyChecking instead.
			if (!m_firstCheck)
			{	// check whether the spell is under checking.
				SpellErrorEventArgs e = new SpellErrorEventArgs(ErrorTypeEnum.AlreadyChecking, FormLocalizer.Translate("Already checking."));
				OnSpellError(e);
				return;
			}
			else
			{
				// The text is stored before the engine is validated, so a string overload still
				// returns the input unchanged when the main dictionary cannot be opened.
				m_contentText = text;

				// 0. check if we can do spelling check
				if (!ValidateEngine())
					return ;

				// 1. callback CheckStart()
				CheckStartEventArgs e = new CheckStartEventArgs(false);
				OnCheckStart(e);

				// If CheckStart cancels, the loop never runs, but Complete is still raised.
				CancelSpelling = e.Cancel;

				// 2. 
				long wordsTotalLength = 0;

				m_firstCheck = false;
				DateTime now = DateTime.Now;
				DateTime checkingNow = now;
				// A Suggestion handler can set this through _OnSpellSuggesting, so it is cleared
				// at the start of each run.
				m_dict.Cancelled = false;
				// The loop ends at the end of the text, when the cursor is -1, or when the run is
				// cancelled.
				while (m_currentPos < m_contentText.Length && m_currentPos != -1 &&	!CancelSpelling)
				{
					m_bIgnoreCheckWord = false;

					TimeSpan ts = DateTime.Now - checkingNow;
					if (ts.Seconds >= 1)
					{	// raise checking every second (checkingNow records the last time this was raised)
						CheckingEventArgs e1 = new CheckingEventArgs(false);
						OnChecking(e1);
						// continue goes back to the loop condition, which now sees CancelSpelling
						// and exits.
						if (e1.Cancel) {
							CancelSpelling = true;
							continue;
						}
						checkingNow = DateTime.Now;
					}

					int wordPos;

					// find the start position of the checking word
					m_currentPos = FileNameFormatter.FindWordStart(m_contentText, m_currentPos, m_separateChars, m_charPairCollection, out wordPos);

					if (m_currentPos != -1)
					{
						// find the end position of the checking word
						int wordEnd;

						
						wordEnd = FileNameFormatter.FindWordEnd(m_contentText, m_currentPos, m_separateChars, m_charPairCollection, wordPos);

						// A failed end search ends the scan.
						if (wordEnd == -1) // error!!!
							m_currentPos = -1;
						else if (wordPos != -1)
							m_currentPos = wordEnd + 1;
						else
						{
							// get the checking word
							currentWord = m_contentText.Substring(m_currentPos, wordEnd - m_currentPos);	
							
							// In HTML mode, a word that follows '<' directly is a tag name. It is
							// not checked, and the cursor jumps to the next '>', or to -1 when
							// there is none.
							if (m_htmlMode && m_currentPos != 0 && m_contentText[m_currentPos - 1] == '<')
							{	// in html mode and is in a tag: the tag name is not checked,
								// and if it is "script", we need to skip to the end of it.
								bool checkTagWord = false;
								if (currentWord.ToUpper() == "SCRIPT")
								{
									// The uppercased copy makes the search case-insensitive. For
									// "<script>x</script>hello", the closing tag is found at 9,
									// its '>' at 17, and scanning resumes at 18.
									int nextScript = m_contentText.ToUpper().IndexOf("</SCRIPT", m_currentPos + 5);
									if (nextScript != -1)
									{
										nextScript = m_contentText.IndexOf('>', nextScript + 7);
										// If the closing tag has no '>', the word is checked like
										// normal text instead of being skipped.
										if (nextScript == -1)
											checkTagWord = true; // go over the checking part
										else
											m_currentPos = nextScript + 1;
									}
									else
									{
										// A script without a closing tag ends the scan.
										m_currentPos = -1;
									}
								}
								else
									m_currentPos = m_contentText.IndexOf('>', m_currentPos);
								if (!checkTagWord)
									continue;
							}
	
							// Counted only for words that are actually checked; skipped tag names
							// do not count.
							m_checkWordCount += 1;
							wordsTotalLength += currentWord.Length;
							m_intSelLength = currentWord.Length;
							m_intSelStart = m_currentPos;
							
							// IsWordCorrect may replace the word through a ChangeAll pair and
							// return true, so that word is not counted as bad.
							if (!this.IsWordCorrect(currentWord))
							{	// Word not found in the dictionaries
								m_badWordCount += 1;
								if (m_docObj != null)
								{
									// Highlights the bad word in the control before events and the
									// dialog run.
									m_docObj.SetSelectionStart(m_currentPos);
									m_docObj.SetSelectionLength(currentWord.Length);
								}

								{
									BadWordEventArgs badWordArgs = new BadWordEventArgs(BadWordProblemEnum.NotInDict);
									OnBadWord(badWordArgs);
								}

								if (m_badWordDialog != BadWordDialogEnum.NoDialog) // need to check
								{
									// The modal dialog works on this component through
									// SetSpellChecker; its buttons set the properties that advance
									// or edit the text.
									m_dlg = new SpellCheckDialog();
									m_dlg.SetSpellChecker(this);

									m_dlg.ShowDialog();

									if (CancelSpelling) continue;
								}
							}

							// Advances past the word unless the dialog or a property setter
							// already did.
							if (!m_bIgnoreCheckWord)
								IgnoreWord = true;
						}
					}
				}
	
				// cal wordsperminute and averagewordlength
				TimeSpan tss = DateTime.Now - now;
				// The elapsed time has a floor of 0.1 s, so it is never zero. For example, 30
				// words in 0.05 s gives 18000 words per minute, and 30 words in 2 s gives 900.
				double timeToCheck = tss.TotalSeconds < 0.1 ? 0.1 : tss.TotalSeconds;
				m_wordsPerMinute = (long)(m_checkWordCount * 60 / timeToCheck);

				// Integer division: 10 words totalling 47 characters give an average of 4.
				if (m_checkWordCount != 0)
				m_averageWordLength = (int)(wordsTotalLength / m_checkWordCount);

				// 3. callback Complete()
				OnComplete(new CompleteEventArgs(CancelSpelling));

				// Clears the re-entry guard so the next check may start.
				m_firstCheck = true;
			}
		}
		#endregion

		#region _OnSpellSuggesting()
		void _OnSpellSuggesting(object sender, SuggestionEventArgs e)
		{
			// Forwards the engine's suggestion to the component's Suggestion event and copies the
			// handler's Cancel back into the engine.
			OnSuggestion(e);
			m_dict.Cancelled = e.Cancel;
		}
		#endregion

		#region Properties' Implementations
		#region UIStrings

		/// <summary>
		/// The designer finds these two methods by name and uses them to decide whether to
		/// serialize UIStrings and how to reset it.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			return uiStrings.ShouldSerialize();
		}
		protected void ResetUIStrings()
		{
			uiStrings.Reset();
		}

		#endregion
		#endregion

		#region StringCollection public method

		internal int FindChangeAllIndex(string s1)
		{
			return ChangeAllPair.IndexOfStr1(s1);
		}
		#endregion

		#region SetDocText
		/// <summary>
		/// Picks a replace helper according to HTML mode and whether a control is attached. The
		/// control paths then re-read the control's text so that m_contentText matches it.
		/// </summary>
		void SetDocText(string str)
		{
			if (m_htmlMode)
			{
				if (m_docObj != null)
				{
					WordReplacer.ReplaceWordsSkipHtml(m_separateChars, m_docObj, m_currentPos, currentWord, str, SkipCharsCollection, IgnoreInMixedCase, IgnoreInUpperCase, IgnoreWithNumbers);
					m_docObj.SetSelectionLength(0);
					m_contentText = m_docObj.GetControl().Text;
				}
				else
					m_contentText = FileNameFormatter.ReplaceWordsSkipHtml(m_separateChars, m_contentText, m_currentPos, currentWord, str, SkipCharsCollection, IgnoreInMixedCase, IgnoreInUpperCase, IgnoreWithNumbers);
			}
			else if (m_docObj != null)
			{
				WordReplacer.ReplaceWords(m_separateChars, m_docObj, m_currentPos, currentWord, str, SkipCharsCollection, IgnoreInMixedCase, IgnoreInUpperCase, IgnoreWithNumbers);
				m_docObj.SetSelectionLength(0);
				m_contentText = m_docObj.GetControl().Text;
			}
			else
				m_contentText = FileNameFormatter.ReplaceWords(m_separateChars, m_contentText, m_currentPos, currentWord, str, SkipCharsCollection, IgnoreInMixedCase, IgnoreInUpperCase, IgnoreWithNumbers);
			// Changed is raised before currentWord becomes the new word, so a caller that needs
			// the old word must read it before calling.
			OnChanged(EventArgs.Empty);
			currentWord = str;
		}		
		#endregion

		#region IsWordCorrect
		internal bool IsWordCorrect(string wordIn)
		{
			// wordIn -> word
			this.m_suggestionWords.Clear();

			// Suggestions are cleared and the word is normalized before any lookup. The IgnoreAll
			// test uses the normalized form.
			string word = FileNameFormatter.NormalizeWord(wordIn);
			if (!IsInIgnoreAll(word))
			{
				// check if it is in the changeallpair collection first
				int index = FindChangeAllIndex(word);
				if (index >= 0)
				{
					// A ChangeAll match replaces the word in the text and counts it as correct,
					// without a dialog.
					this.SetDocText(this.ChangeAllPair[index].String2);
					return true;
				}

				// find in main dict and then custom dict

				if (!m_dict.CheckSpelling(word, this.m_suggestionWords, true))
				{
					// Fallback for words with an apostrophe that is not the first character: both
					// halves are checked without collecting suggestions. For example, "don't" is
					// checked as "don" and "t". For "dogs'" the empty second half counts as
					// correct, so only "dogs" decides.
					int index1 = word.IndexOf('\'');

					int wordLength = word.Length;
					if (index1 > 0)
					{
						string s1;
						string s2;
						s1 = word.Substring(0, index1);
						s2 = (index1 < wordLength) ? word.Substring(index1 + 1, wordLength - index1 - 1) : string.Empty;

						bool s1InDict = (s1.Length > 0) ? m_dict.CheckSpelling(s1, null, false) : true;

						bool s2InDict = (s2.Length > 0) ? m_dict.CheckSpelling(s2, null, false) : true;

						return (s1InDict && s2InDict);
					}
					else
						return false;
				}
				else
					return true;
			}
			else
				return true;
		}
		#endregion

		#region HasWord
		internal bool HasWord(string word)
		{
			// Asks the engine directly, without the IgnoreAll or ChangeAll lookups.
			return m_dict.IsKnownWord(word);
		}
		#endregion

		#region CheckTextSilently()
		internal bool CheckTextSilently(string word)
		{
			// Passes false so an attached typing monitor stays active during this silent check.
			_OnChecking(false);
			if (word.Trim().Length > 0)
			{
				BadWordDialogEnum preDialog = m_badWordDialog;
				m_badWordDialog = BadWordDialogEnum.NoDialog;

				_OnSpellChecking(word);

				m_badWordDialog = preDialog;
			}
			m_currentPos = 0;

			// True when no bad word was found, including for blank input.
			return (this.m_badWordCount == 0);	
		}
		#endregion

		#region ValidateEngine()
		internal bool ValidateEngine()
		{
			// Opens the main dictionary before each run. The two known failures get translated
			// messages, and any other error gets an empty message.
			ErrorTypeEnum et = m_dict.OpenMainDictionary();
			if (et != ErrorTypeEnum.NoErrors)
			{
				string strTemp = string.Empty;

				switch(et)
				{
					case ErrorTypeEnum.CanNotFindMainDict:
						strTemp = FormLocalizer.Translate("Cannot find main dictionary.");
						break;
					case ErrorTypeEnum.CanNotOpenMainDict:
						strTemp = FormLocalizer.Translate("Cannot open main dictionary.");
						break;
					default:
						break;
				}

				SpellErrorEventArgs e = new SpellErrorEventArgs(et, strTemp);

				// Records LastSpellError and stops the run before CheckStart is raised.
				OnSpellError(e);
		
				return false;
			}
			else
				return true;
		}
		#endregion

		#endregion
		#endregion
	}
	#endregion
}
