/*
 * Four break locations, Start 0 to Between 3, with no Default member.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum BreakLocation
	{
		Start,
		End,
		StartAndEnd,
		Between
	}
}
