/*
 * Draws a selection look over each area of an Active glyph: a one-pixel black frame, then small
 * white handles at the corners and edge midpoints. Painting runs in two passes. Frames are clipped
 * to ClipRect, and handles to ClipRect grown by GlyphUtil.InflateForBorder. Invalidate grows areas
 * the same way, and only Active or Visible changes trigger it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
    // Encapsulates the selection behavior:
    // 
    // Draws the control selected (little rect corners etc.).
    internal abstract class DesignerAreaGlyph : GlyphBase
    {
        /// <summary>
        /// Shared stock pen and brush used by every glyph instance; the shown code never disposes
        /// them.
        /// </summary>
        internal static Pen s_SelectionPen = Pens.Black;
        internal static Brush s_SelectionBrush = Brushes.White;

        public DesignerAreaGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
        }

        // inflate:
        private Rectangle InflateForSelectionAdornments(Rectangle rect)
        {
            // Grows the rectangle by the same border amount Invalidate adds to each area, so the
            // handle clip matches the invalidated region.
            rect = GlyphUtil.InflateForBorder(rect);
            return rect;
        }

        // Use the existing constant drawed with the pens - no need to allocate:
        private void DrawSelection(Graphics graphics, Rectangle bounds)
        {
            // DrawRectangle with a one-pixel pen covers Width + 1 pixels, so an area at x 0 with
            // width 100 is framed from 0 to 99, inside the area.
            bounds.Width -= 1;
            bounds.Height -= 1;

            graphics.DrawRectangle(s_SelectionPen, bounds);
        }

        private void DrawSelectionAdornments(Graphics graphics, Rectangle bounds)
        {
            Pen pen = s_SelectionPen;
            Brush brush = s_SelectionBrush;

            bounds.Width -= 1;
            bounds.Height -= 1;

            // Areas 5 pixels or less wide or high (4 or less after the shrink) get no handles at
            // all.
            if (bounds.Width <= 4 || bounds.Height <= 4)
                return;

            // Each handle is drawn only when its anchor point lies in the clip rectangle, or when
            // there is no clip.
            if (!HasClip || ClipRect.Contains(bounds.Left, bounds.Top))
                GlyphUtil.DrawSmallRect(graphics, bounds.Left, bounds.Top, brush, pen);
            if (!HasClip || ClipRect.Contains(bounds.Right, bounds.Top))
                GlyphUtil.DrawSmallRect(graphics, bounds.Right, bounds.Top, brush, pen);
            if (!HasClip || ClipRect.Contains(bounds.Right, bounds.Bottom))
                GlyphUtil.DrawSmallRect(graphics, bounds.Right, bounds.Bottom, brush, pen);
            if (!HasClip || ClipRect.Contains(bounds.Left, bounds.Bottom))
                GlyphUtil.DrawSmallRect(graphics, bounds.Left, bounds.Bottom, brush, pen);

            // Mid-edge handles appear only past 12 pixels; for X 10 and Width 30 the top and
            // bottom handles sit at x 25.
            if (bounds.Width > 12)
            {
                int x = bounds.X + bounds.Width / 2;
                if (!HasClip || ClipRect.Contains(x, bounds.Top))
                    GlyphUtil.DrawSmallRect(graphics, x, bounds.Top, brush, pen);
                if (!HasClip || ClipRect.Contains(x, bounds.Bottom))
                    GlyphUtil.DrawSmallRect(graphics, x, bounds.Bottom, brush, pen);
            }

            if (bounds.Height > 12)
            {
                int y = bounds.Y + bounds.Height / 2;
                if (!HasClip || ClipRect.Contains(bounds.Right, y))
                    GlyphUtil.DrawSmallRect(graphics, bounds.Right, y, brush, pen);
                if (!HasClip || ClipRect.Contains(bounds.Left, y))
                    GlyphUtil.DrawSmallRect(graphics, bounds.Left, y, brush, pen);
            }
        }

        /// <summary>
        /// Only changes to the Active or Visible bits make OnStateChanged invalidate; an UnderMouse
        /// change alone does not repaint.
        /// </summary>
        protected override GlyphStateEnum GetRepaintMask()
        {
            return GlyphStateEnum.Active | GlyphStateEnum.Visible;
        }

        protected override void InternalPaint(PaintEventArgs pe)
        {
            if (!Active || !this.HasAreas)
            {
                return;
            }

            Region oldClip = null;
            // The caller's clip is saved before intersecting with ClipRect so it can be put back
            // once the frames are drawn.
            if (HasClip)
            {
                oldClip = pe.Graphics.Clip;
                pe.Graphics.SetClip(ClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
            }
            for (int i = 0; i < Areas.Length; i++)
            {
                this.DrawSelection(pe.Graphics, Areas[i]);
            }
            if (HasClip)
            {
                pe.Graphics.Clip = oldClip;
                if (oldClip != null)
                {
                    oldClip.Dispose();
                    oldClip = null;
                }
            }

            // The handle pass uses the wider clip, so handles reaching past ClipRect by up to the
            // border width still draw.
            if (HasClip)
            {
                oldClip = pe.Graphics.Clip;
                pe.Graphics.SetClip(InflateForSelectionAdornments(ClipRect), System.Drawing.Drawing2D.CombineMode.Intersect);
            }
            for (int i = 0; i < Areas.Length; i++)
            {
                this.DrawSelectionAdornments(pe.Graphics, Areas[i]);
            }
            if (HasClip)
            {
                pe.Graphics.Clip = oldClip;
                if (oldClip != null)
                {
                    oldClip.Dispose();
                    oldClip = null;
                }
            }
        }

        // Invalidates the appropriate screen area of the control.
        // Note: We need to invalidate a little more area than default for
        // paint the adorners surrounding the control.
        public override void Invalidate()
        {
            if (!HasAreas)
                return;

            // The region starts from the first area and is unioned with the rest; HasAreas
            // guarantees at least one.
            using (Region reg = new Region(GlyphUtil.InflateForBorder(Areas[0])))
            {
                for (int i = 1; i < Areas.Length; i++)
                    reg.Union(GlyphUtil.InflateForBorder(Areas[i]));

                if (this.HasClip)
                    reg.Intersect(InflateForSelectionAdornments(this.ClipRect));

                Designer.BehaviorService.Invalidate(reg);
            }
        }

   }
}
