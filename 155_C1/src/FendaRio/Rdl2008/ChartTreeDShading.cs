/*
 * Real is zero and so the default; Simple is 1 and None 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartTreeDShading
	{
		Real = 0,
		Simple = 1,
		None = 2
	}
}
