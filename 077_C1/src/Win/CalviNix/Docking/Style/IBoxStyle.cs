/*
 * Common box style: a read-only Name, fore and border colors, and a background Brush built for a
 * given rectangle; a property grid shows it expandable.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface IBoxStyle
	{
		string Name { get; }

		Color ForeColor
		{
			get;
			set;
		}

		Color BorderColor
		{
			get;
			set;
		}

		Brush GetBackgroundBrush(Rectangle rect);
	}
}
