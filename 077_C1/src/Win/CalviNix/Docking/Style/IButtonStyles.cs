/*
 * Button box styles looked up per State through a read-only indexer.
 */
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface IButtonStyles
	{
		IBoxStyle this[State state]
		{
			get;
		}
	}
}
