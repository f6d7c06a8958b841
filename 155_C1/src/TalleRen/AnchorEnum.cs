/*
 * Top is zero and so the default; Bottom is 1 and TopAndBottom 2.
 */
namespace C1.TalleRen
{
	public enum AnchorEnum
	{
		Top,
		Bottom,
		TopAndBottom
	}
}
