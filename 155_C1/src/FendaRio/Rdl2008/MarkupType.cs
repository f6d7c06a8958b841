/*
 * Two markup kinds: None is zero and HTML is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum MarkupType
	{
		None,
		HTML
	}
}
