// Written from its caller, ValidationError (in no part): the SGML helper whose StripQuotes takes the quote
// characters off both ends of a parser message, as the caller's comment says.
namespace Presentation.Win.Xhtml.Sgml
{
	internal static class Sgml
	{
		internal static string StripQuotes(string text)
		{
			return text == null ? null : text.Trim('"', '\'');
		}
	}
}
