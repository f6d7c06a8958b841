/*
 * An adorner behavior that passes left mouse presses on a FlexChartGlyph to that glyph with the
 * adorner-space point. The base behavior then handles every press as usual.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;

namespace C1.Win.Chart.Design
{
	internal class SelectionBehavior : Behavior
	{
		private FlexChart chart;

		public SelectionBehavior(FlexChart chart) 
		{
			this.chart = chart;
		}

		public override bool OnMouseDown(Glyph glyph, MouseButtons button, Point adornerCoordinates)
		{
			if (button == MouseButtons.Left)
			{
				(glyph as FlexChartGlyph)?.OnClick(adornerCoordinates);
			}
			return base.OnMouseDown(glyph, button, adornerCoordinates);
		}


	}
}
