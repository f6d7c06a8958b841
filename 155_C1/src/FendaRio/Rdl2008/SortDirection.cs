/*
 * Ascending is zero and so the default; Descending is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum SortDirection
	{
		Ascending,
		Descending
	}
}
