using System.Text.RegularExpressions;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// The rules that take a "word" out of spell checking whatever the options say: an e-mail
	/// address (name@domain.tld) is no word to check.
	/// </summary>
	/// <remarks>Written for 121_C1Win from its callers (LandeRoChecker.CheckText, HtmlSpellEditor).</remarks>
	internal static class WordExclusionRules
	{
		private static readonly Regex EmailAddress = new Regex(@"^[\w.+-]+@[\w-]+(\.[\w-]+)+$", RegexOptions.CultureInvariant);

		/// <summary>Whether the text falls under a rule.</summary>
		public static bool IsMatch(string text)
		{
			return !string.IsNullOrEmpty(text) && EmailAddress.IsMatch(text);
		}

		/// <summary>Whether the word is excluded from checking.</summary>
		public static bool IsExcluded(string word)
		{
			return IsMatch(word);
		}
	}
}
