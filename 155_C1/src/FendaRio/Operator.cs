/*
 * Thirteen filter operators numbered 0 to 12 in declared order; Equal is zero and Between is 12.
 */
namespace C1.FendaRio
{
	public enum Operator
	{
		Equal,
		Like,
		NotEqual,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual,
		TopN,
		BottomN,
		TopPercent,
		BottomPercent,
		In,
		Between
	}
}
