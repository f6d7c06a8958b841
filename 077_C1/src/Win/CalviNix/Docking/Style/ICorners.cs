/*
 * Integer corner settings for the outer frame, tabs, unpinned tabs, buttons and captions, each
 * readable and writable separately.
 */
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ICorners
	{
		int Outer { get; set; }

		int Tab
		{
			get;
			set;
		}

		int Unpinned
		{
			get;
			set;
		}

		int Button
		{
			get;
			set;
		}
		
		int Caption
		{
			get;
			set;
		}
	}
}
