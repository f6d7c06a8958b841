/*
 * Glyph for one item inside a ToolStripItemGroupGlyph. It behaves like ToolStripItemGlyph but
 * paints a focus rectangle around its area.
 */
using System.Drawing;
using C1.FenleVel;
using System.Windows.Forms;
using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;
using System.Drawing.Drawing2D;

namespace C1.Win.FenleVel.Design
{
	internal class ToolStripItemInGroupGlyph : ToolStripItemGlyph
	{
		public ToolStripItemInGroupGlyph(FenleVelDesignerBase designer,
			GlyphManager manager, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(designer, manager, itemInfo)
		{
		}
		protected override void InternalPaint(PaintEventArgs pe)
		{
			// Nothing is painted unless the item is visible, the glyph is active and it has areas.
			if (!this.ItemVisible || !this.Active || !this.HasAreas)
				return;

			Region oldClip = null;
			// Painting is clipped to ClipRect when one is set, and the previous clip is restored
			// and disposed afterwards.
			if (HasClip)
			{
				oldClip = pe.Graphics.Clip;
				pe.Graphics.SetClip(ClipRect, CombineMode.Intersect);
			}
			for (int i = 0; i < Areas.Length; i++)
			{
				ControlPaint.DrawFocusRectangle(pe.Graphics, Areas[i]);
			}
			if (HasClip)
			{
				pe.Graphics.Clip = oldClip;
				oldClip.Dispose();
				oldClip = null;
			}
		}
	}
}
