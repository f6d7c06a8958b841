/*
 * Three internal filter outcomes: Match 0, NoMatch 1 and Error 2.
 */
using C1.FendaRio;

namespace C1.FendaRio.Rdl2008
{
	internal enum FilterResult
	{
		Match, NoMatch, Error
	}
}
