/*
 * Design-time glyph whose hit and paint area is the tool strip of one preview toolbar. Its area is
 * mapped from the strip's own coordinates through screen and control-client coordinates into the
 * adorner window.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Util.Design;
using System.ComponentModel.Design;
using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;

namespace C1.Win.FenleVel.Design
{
	internal class ToolBarGlyph : GlyphBase
	{
		private C1PrintPreviewControl.PreviewToolBar _toolBar;

		public ToolBarGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar toolBar)
			: base(designer, manager)

		{
			_toolBar = toolBar;
		}

		public C1PrintPreviewControl.PreviewToolBar ToolBar
		{
			get { return this._toolBar; }
		}

		protected override Rectangle[] GetAreas()
		{
			// No area is reported when there is no control or the strip is hidden, so a hidden
			// toolbar gets no glyph.
			if (this.Control == null)
				return null;
			if (!_toolBar.ToolStrip.Visible)
				return null;
			Rectangle a =
				ControlToAdornerWindow(
				this.Control.RectangleToClient(
					_toolBar.ToolStrip.RectangleToScreen(
						new Rectangle(Point.Empty, _toolBar.ToolStrip.Size))));
			return new Rectangle[] { a };
		}
	}
}
