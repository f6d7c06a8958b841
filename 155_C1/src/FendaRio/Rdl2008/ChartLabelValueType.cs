/*
 * Four price values, implicitly numbered High 0, Low 1, Open 2 and Close 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartLabelValueType
	{
		High,
		Low,
		Open,
		Close
	}
}
