/*
 * Extends the pie chart contract with a lookup of a sunburst item by index.
 */
using System.ComponentModel;

namespace C1.iOS.Chart
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface ISunburst : IPieChart
	{
		SunburstItem GetSunburstItem(int i);
	}
}
