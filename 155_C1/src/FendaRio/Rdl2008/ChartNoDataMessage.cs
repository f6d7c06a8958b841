/*
 * Chart title with no members of its own beyond ChartTitle.
 */
using C1.FenleVel.Serialization;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class ChartNoDataMessage : ChartTitle
	{
		public ChartNoDataMessage()
		{
		}
	}
}
