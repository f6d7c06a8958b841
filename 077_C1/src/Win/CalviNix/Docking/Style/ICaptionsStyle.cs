/*
 * Groups one ICaptionStyle per CaptionState behind a read-only indexer, plus a single Padding and
 * Margin that are not indexed by state.
 */
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ICaptionsStyle
	{
		ICaptionStyle this[CaptionState state]
		{
			get;
		}

		Padding Padding
		{
			get;
			set;
		}

		Padding Margin
		{
			get;
			set;
		}
	}
}
