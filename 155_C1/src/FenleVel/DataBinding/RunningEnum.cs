/*
 * Two running scopes: Document is zero and so the default; Group is 1.
 */
namespace C1.FenleVel.DataBinding
{
	public enum RunningEnum
	{
		Document,
		Group
	}
}
