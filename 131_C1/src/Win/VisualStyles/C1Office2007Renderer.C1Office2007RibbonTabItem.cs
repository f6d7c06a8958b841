/*
 * Holds the colors of one ribbon tab item state, kept four times by
 * Office2007RibbonTabItemColorTable; the four gradients are built with the object and the text
 * color starts as Color.Empty.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.VisualStyles
{
	internal class Office2007RibbonTabItemStateColorTable
	{
        public LinearGradientColorTable BackColor = new LinearGradientColorTable();
        public LinearGradientColorTable BackgroundHighlight = new LinearGradientColorTable();
        public LinearGradientColorTable InnerBorder = new LinearGradientColorTable();
        public LinearGradientColorTable OuterBorder = new LinearGradientColorTable();
        public Color ForeColor = Color.Empty;
	}
}
