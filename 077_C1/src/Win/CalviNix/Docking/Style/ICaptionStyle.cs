/*
 * Caption style extending IBoxStyle with a font, a trail image and per-State button styles from
 * IButtonStyles.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ICaptionStyle : IBoxStyle
	{
		Font Font
		{
			get;
			set;
		}

		Image TrailImage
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
