/*
 * Single tab style extending IBoxStyle with a Point margin, a font, button styles and two more
 * border colors beside the inherited BorderColor.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ITabStyle : IBoxStyle
	{
		Point TabMargin { get; set; }

		Font Font
		{
			get;
			set;
		}

		IButtonStyles Button
		{
			get;
		}

		Color BorderColor2
		{
			get;
			set;
		}

		Color BorderColor3
		{
			get;
			set;
		}
	}
}
