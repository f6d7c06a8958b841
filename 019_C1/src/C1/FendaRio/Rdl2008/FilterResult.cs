/*
 * Three-way filter outcome that keeps an evaluation error apart from a plain non-match.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008
{
	internal enum FilterResult
	{
		Match,
		NoMatch,
		Error
	}
}
