/*
 * A rectangle shape and an ellipse shape derived from it, each pairing Render, which builds a
 * FenleVel object at the origin with the field's size, with DrawDesign, which paints the design
 * view with GDI+. DrawDesign fills the background only when it is not transparent and strokes the
 * outline only when a pen is given. EllipseShape reuses RectangleShape's constructors and
 * overrides both drawing paths and ShapeType.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents rectangle shape in a TalleRen document.
    /// </summary>
    public class RectangleShape : ShapeBase
    {
        internal RectangleShape(Field owner)
            : base(owner)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShape"/> class.
        /// </summary>
        public RectangleShape()
        {
        }

        #region Rendering
        internal override C1.FenleVel.RenderShapeBase Render(Layout layout, C1.FenleVel.RectangleD bounds, double lineWidthTw)
        {
            // Bounds are moved to (0,0) keeping only width and height, so the rectangle is placed
            // relative to its own render object.
            return new C1.FenleVel.RenderRectangle(layout._doc) { Rectangle = { ResolvedBounds = new C1.FenleVel.RectangleD(0, 0, bounds.Width, bounds.Height) } };
        }
        #endregion

        internal override void DrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor)
        {
            // The rectangle matches the bounds exactly, so a direct fill needs no clipping.
            if (!C1.FenleVel.Utils.IsColorTransparent(backColor))
            {
                using (SolidBrush brush = new SolidBrush(backColor))
                    g.FillRectangle(brush, bounds);
            }
            if (pen != null)
            {
                // Stroked after the fill so the outline is not painted over.
                g.DrawRectangle(pen, bounds);
            }
        }

        /// <summary>
        /// Gets shape type.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.Rectangle; }
        }
    }

    /// <summary>
    /// Represents ellipse shape in a TalleRen document.
    /// </summary>
    public class EllipseShape : RectangleShape
    {
        internal EllipseShape(Field owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EllipseShape"/> class.
        /// </summary>
        public EllipseShape()
        {
        }

        #region Rendering
        internal override C1.FenleVel.RenderShapeBase Render(Layout layout, C1.FenleVel.RectangleD bounds, double lineWidthTw)
        {
            // RenderEllipse is configured through the same Rectangle property with origin-relative
            // bounds; only the render class differs from the base.
            return new C1.FenleVel.RenderEllipse(layout._doc) { Rectangle = { ResolvedBounds = new C1.FenleVel.RectangleD(0, 0, bounds.Width, bounds.Height) } };
        }
        #endregion

        internal override void DrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor)
        {
            if (!C1.FenleVel.Utils.IsColorTransparent(backColor))
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    // The bounds rectangle is filled through an ellipse clip so that only the
                    // inscribed ellipse gets the background colour.
                    path.AddEllipse(bounds);
                    // Copy of the current clip, kept so it can be restored.
                    Region saveClip = g.Clip;
                    try
                    {
                        // Intersect keeps the fill inside both the caller's clip and the ellipse.
                        g.SetClip(path, CombineMode.Intersect);
                        using (SolidBrush brush = new SolidBrush(backColor))
                            g.FillRectangle(brush, bounds);
                    }
                    finally
                    {
                        // Restored in finally even if the fill throws; the saved copy is then
                        // disposed.
                        g.SetClip(saveClip, CombineMode.Replace);
                        saveClip.Dispose();
                    }
                }
            }
            // The outline is drawn after the fill and after the clip has been restored.
            if (pen != null)
                g.DrawEllipse(pen, bounds);
        }

        /// <summary>
        /// Gets shape type.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.Ellipse; }
        }
    }
}
