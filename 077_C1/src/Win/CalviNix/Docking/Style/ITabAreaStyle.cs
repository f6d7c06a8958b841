/*
 * Tab area style: background color, tab spacing and per-State button styles from IButtonStyles.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ITabAreaStyle
	{
		Color BackColor
		{
			get;
			set;
		}

		int TabsSpacing
		{
			get;
			set;
		}

		IButtonStyles Button
		{
			get;
		}
	}
}
