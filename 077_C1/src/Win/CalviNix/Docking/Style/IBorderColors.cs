/*
 * Holds one border Color per CaptionState, read and written through the indexer and shown
 * expandable in a property grid.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface IBorderColors
	{
		Color this[CaptionState state]
		{
			get;
			set;
		}
	}
}
