/*
 * Tab style set: a TabStyleEnum, one ITabStyle per State through a read-only indexer, plus spacing
 * and text alignment.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ITabsStyle
	{
		TabStyleEnum TabStyle { get; set; }

		ITabStyle this[State state]
		{
			get;
		}

		int Spacing
		{
			get;
			set;
		}

		StringAlignment TextAlignment
		{
			get;
			set;
		}
	}
}
