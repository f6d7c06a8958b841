using System;
using System.Windows.Forms;

namespace C1.Win.LandeRoChecker
{
	#region IgnoreOptions

	/// <summary>
	/// Defines what portions of text to ignore when spell checking.
	/// </summary>
	[Flags]
	public enum IgnoreOptions
	{
		/// <summary>
		/// No ignore options. All words will be spell checked, including
		/// those that are usually ignored, such as HTML tags and URL's.
		/// </summary>
		None = 0,

		/// <summary>
		/// Ignore numbers.
		/// </summary>
		Numbers = 1,

		/// <summary>
		/// Ignore uppercase words.
		/// </summary>
		UpperCase = 2,

		/// <summary>
		/// Ignore mixed case words.
		/// </summary>
		MixedCase = 4,

		/// <summary>
		/// Ignore Urls.
		/// </summary>
		Urls = 8,

		/// <summary>
		/// Ignore HTML tags.
		/// </summary>
		HtmlTags = 16,

		/// <summary>
		/// Ignore numbers, mixed case, Urls, and HTML tags (same as IgnoreOptions = Numbers | MixedCase | Urls | HtmlTags).
		/// </summary>
		Default = (Numbers | MixedCase | Urls | HtmlTags),

		/// <summary>
		/// Ignore numbers, upper case, mixed case, urls, and HTMl tags (same as IgnoreOptions = Numbers | UpperCase | MixedCase | Urls | HtmlTags).
		/// </summary>
		All = (Numbers | UpperCase | MixedCase | Urls | HtmlTags)
	}

	#endregion

	#region SpellEvents delegates

    /// <summary>
    /// Internal, unlike the other handlers here, so word-check events stay inside the assembly.
    /// </summary>
    internal delegate void CheckWordEventHandler(object sender, CheckWordEventArgs e);
	public delegate void SuggestionsEventHandler (object sender, SuggestionsEventArgs e);

	public delegate void AutoReplaceEventHandler(object sender, AutoReplaceEventArgs e);
	public delegate void ContextMenuEventHandler (object sender, ContextMenuEventArgs e);

	public delegate void BadWordEventHandler(object sender, BadWordEventArgs e);
	public delegate void BadWordAddedHandler(object sender, BadWordAddedEventArgs e);

	#endregion

	#region DialogLanguage

	/// <summary>
	///  Specifies the language of the spell checking dialog box.
	/// </summary>
	public enum DialogLanguage
	{
		/// <summary>
		/// Automatically select dialog resources based on current culture.
		/// </summary>
		Automatic,

		/// <summary>
		/// Values follow declaration order from Automatic at 0, so Dutch is 1 and Korean is 14;
		/// stored numbers change if members are inserted or reordered.
		/// </summary>
		Dutch,
		English,
		French,
		German,
		Italian,
		Portuguese,
		Spanish,
		Russian,
		Swedish,
        Norwegian,
        Danish,
		Japanese,
		Chinese,
		Korean
	}

	#endregion

	/// <summary>
	/// Empty is 0, so an unset field of this type reads as Empty; the last three members tell apart
	/// the ways a load can fail.
	/// </summary>
	public enum DictionaryState
	{
		Empty,
		Loaded,
		FileNotFound,
		InvalidFileFormat,
		InvalidPassword
	}
}
