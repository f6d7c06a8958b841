/*
 * Makes the whole designed control the glyph's single area, in adorner-window coordinates, and
 * limits when the inherited selection frame is drawn.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FenleVel.Design
{
	internal abstract class CustomizableControlGlyph : CustomizableAreaGlyph
	{
		public CustomizableControlGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
			_insidePreviewControl = Util.GetParentPreviewControl(Control) != null;
		}

		protected override Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;

			Rectangle r = new Rectangle(Point.Empty, Control.Size);
			r = ControlToAdornerWindow(r);
			return new Rectangle[] { r };
		}

		protected override void InternalPaint(PaintEventArgs pe)
		{
			// The frame is skipped while the control is the primary selection, unless a parent
			// preview control was found at construction.
			if (_insidePreviewControl || Designer.SelectionService == null || Designer.SelectionService.PrimarySelection != (object)Control)
				base.InternalPaint(pe);
		}

		private bool _insidePreviewControl;
	}
}
