/*
 * Ascending is zero and so the default; Descending is 1.
 */
namespace C1.FenleVel.DataBinding
{
	public enum SortDirectionEnum
	{
		Ascending,
		Descending
	}
}
