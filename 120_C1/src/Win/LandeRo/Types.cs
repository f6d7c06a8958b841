/*
 * Declares public enumerations for dialogs, dialog actions, errors, languages, typing reactions,
 * underline styles and UI string slots. It also declares event delegates, each taking a sender and
 * a matching event-args type, and two interfaces for reading and changing a text box's selection
 * and character positions, plus internal option flags and levels.
 */
using System;
using System.Drawing;

namespace C1.Win.LandeRo
{
	public enum BadWordDialogEnum
	{
		NoDialog = 0,
		EnglishDialog = 1,
		SpanishDialog = 2,
		GermanDialog = 3,
		FrenchDialog = 4,
		DutchDialog = 5,
	}

	public delegate void BadWordEventHandler(object sender, BadWordEventArgs e);

	public enum BadWordProblemEnum
	{
		/// <summary>
		/// Has a single member, NotInDict, with the value 0.
		/// </summary>
		NotInDict = 0,
	}

	public delegate void CheckStartEventHandler(object sender, CheckStartEventArgs e);

	public delegate void CheckingEventHandler(object sender, CheckingEventArgs e);

	public enum CommonWordCacheEnum
	{
		NoCommonCache = 0,
		EnglishCommonCache = 1,
		SpanishCommonCache = 2,
	}

	public delegate void CompleteEventHandler(object sender, CompleteEventArgs e);

	public enum DialogActionEnum
	{
		NoAction = 0,
		ChangeAll = 1,
		Change = 2,
		Ignore = 3,
		IgnoreAll = 4,
		Add = 5,
		Cancel = 6,
	}

	public delegate void DialogActionEventHandler(object sender, DialogActionEventArgs e);

	public enum ErrorTypeEnum
	{
		NoErrors = 0,
		CanNotFindMainDict = 1,
		CanNotOpenMainDict = 2,
		CanNotCreateCustDict = 3,
		AlreadyChecking = 4,
		WrongDictVersion = 5,
		InvalidWnd = 6,
		WhichCustDictOutOfRange = 7,
	}

	/// <summary>
	/// Gives access to character positions of a text box.
	/// </summary>
	public interface IC1TextBoxBaseAdvancedWrapper
	{
		/// <summary>
		/// GetLineLength takes a character index, not a line number.
		/// </summary>
		Point GetCharCoord(int idx);
		int GetCharIndexFromPosition(Point pnt);
		int GetLineLength(int charIdx);
	}

	/// <summary>
	/// Gives access to the selection of a text box.
	/// </summary>
	public interface IC1TextBoxBaseWrapper
	{
		/// <summary>
		/// The members match TextBoxBase's selection members by name and type, so an implementation
		/// can forward them directly.
		/// </summary>
		void Select(int start, int length);

		bool HideSelection
		{
			get;
			set;
		}

		int SelectionLength
		{
			get;
			set;
		}

		string SelectedText
		{
			get;
			set;
		}

		int SelectionStart
		{
			get;
			set;
		}
	}

	public enum LanguageEnum
	{
		LangEnglish = 0,
		LangSpanish = 1,
		LangGerman = 2,
		LangFrench = 3,
		LangItalian = 4,
		LangDutch = 5,
		LangSwedish = 6,
		LangNorway = 7,
		LangIceland = 8,
		LangUnknown = 9,
	}

	public delegate void SpellErrorEventHandler(object sender, SpellErrorEventArgs e);

	public delegate void SuggestionEventHandler(object sender, SuggestionEventArgs e);

	/// <summary>
	/// BeepAndUnderline equals Beep | Underline numerically, although the enum is not marked
	/// [Flags].
	/// </summary>
	public enum TypingErrorActionEnum
	{
		NoAction = 0,
		Beep = 1,
		Underline = 2,
		BeepAndUnderline = 3,
	}

	public delegate void TypingErrorEventHandler(object sender, TypingErrorEventArgs e);

	public delegate void TypingOKEventHandler(object sender, TypingOKEventArgs e);

	/// <summary>
	/// Values run from 0 to 23 without gaps; members prefixed S come first, then those prefixed O.
	/// </summary>
	public enum UIStringsEnum
	{
		SSpellingCheck = 0,
		SNotInDictionary = 1,
		SIgnore = 2,
		SIgnoreAll = 3,
		SAdd = 4,
		SSuggestions = 5,
		SChange = 6,
		SChangeAll = 7,
		SCancel = 8,
		SAddWordsTo = 9,
		SOptions = 10,
		SHelp = 11,
		OOptions = 12,
		OSpellSetting = 13,
		OCustomDictionaries = 14,
		OSuggestCorrections = 15,
		OIgnoreWordsInUpperCase = 16,
		OIgnoreWordsWithNumbers = 17,
		OIgnoreWordsInMixedCase = 18,
		OOk = 19,
		OCancel = 20,
		OAdd = 21,
		ORemove = 22,
		OFullPath = 23,
	}

	public delegate void UIStringsItemEventHandler(object sender, UIStringsItemEventArgs e);

	public enum UnderlineStyleEnum
	{
		ULNone = 0,
		ULInvert = 1,
		ULSingle = 2,
		ULDouble = 3,
		ULWiggly = 4,
	}

	/// <summary>
	/// Each option is a distinct power of two, so options combine with |, and None is 0.
	/// </summary>
	[Flags]
	internal enum SpellOptions
	{
		None = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 4,
		Option4 = 8,
		Option5 = 16,
	}

	/// <summary>
	/// Numbering starts at 1, so default(SpellCheckLevel) is 0, which names no member.
	/// </summary>
	internal enum SpellCheckLevel
	{
		Level1 = 1,
		Level2 = 2,
		Level3 = 3,
		Level4 = 4,
	}
}
