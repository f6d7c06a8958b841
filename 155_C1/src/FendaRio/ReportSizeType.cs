/*
 * Four length units: Cm 0, Mm 1, Inch 2 and Point 3.
 */
namespace C1.FendaRio
{
	public enum ReportSizeType
	{
		Cm,
		Mm,
		Inch,
		Point
	}
}
