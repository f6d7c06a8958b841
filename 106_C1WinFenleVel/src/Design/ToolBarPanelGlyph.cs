/*
 * Design-time glyph covering the preview control's top tool strip panel, with a localized
 * status-bar text. It reports no area when the designer has no C1PrintPreviewControl or the top
 * panel is hidden.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Util.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;

namespace C1.Win.FenleVel.Design
{
	internal class ToolBarPanelGlyph : DesignerAreaGlyph
	{
		public ToolBarPanelGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{ }

		public C1PrintPreviewControl Control
		{
			get
			{
				// Returns null when the designed control is not a C1PrintPreviewControl, and
				// GetAreas then yields no area.
				if (Designer != null)
					return (Designer.Control as C1PrintPreviewControl);
				return null;
			}
		}

		public override string StatusText
		{
			get
			{
				return Strings.PrintPreviewControl.Design.ToolStripStatus;
			}
		}

		protected override Rectangle[] GetAreas()
		{
			if (this.Control == null)
				return null;
			if (!(Control.TopToolStripPanelVisible))
				return null;
			// The panel rectangle is taken in the panel's own coordinates and mapped panel →
			// screen → control client → adorner window.
			Rectangle a =
				ControlToAdornerWindow(
				this.Control.RectangleToClient(
				Control.TopToolStripPanel.RectangleToScreen(
				new Rectangle(Point.Empty, Control.TopToolStripPanel.Size))));
			return new Rectangle[] { a };
		}
	}
}
