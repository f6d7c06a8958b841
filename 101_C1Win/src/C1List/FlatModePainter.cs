/*
 * Paints flat-mode button frames and combo drop-down arrows for list cells with GDI+ and
 * ControlPaint. Four static renderers share the FlatPaintHandler signature and sit in the Painters
 * table, which PaintByMode indexes by the numeric FlatModeEnum value. Each renderer takes a
 * ListStateFlags mask, drops all flags when Transparent is set, and returns the rectangle it
 * painted into. PaintComboButton either draws a system combo button, or paints the mode's frame
 * and then a filled triangle placed by GetSquareBounds, GetArrowOffset and FillArrow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    internal class FlatModePainter
    {
        #region Construction
        public FlatModePainter(){}
        #endregion

        #region Default Renderer
        internal delegate System.Drawing.Rectangle FlatPaintHandler(System.Drawing.Graphics graphics, Rectangle rectangle, ListStateFlags state, ColorScheme colors);

        private static Rectangle PaintDefault(System.Drawing.Graphics graphics, Rectangle rectangle, ListStateFlags state, ColorScheme colors)
        {
            if((state & ListStateFlags.Transparent) != 0) state = ListStateFlags.None;

            // Editing means both Clicked and CellEditor are set: that case uses LightShade, either
            // flag alone uses BackShade, and neither uses BackColor.
            bool inEdit = (state&(ListStateFlags.Clicked|ListStateFlags.CellEditor)) == (ListStateFlags.Clicked|ListStateFlags.CellEditor);
            Color backColor = inEdit ? colors.LightShade :
                (state&(ListStateFlags.Clicked|ListStateFlags.CellEditor)) != 0 ? colors.BackShade : colors.BackColor;
            
            // GDI+ DrawRectangle covers Width+1 by Height+1 pixels, so the rectangle shrinks by
            // one to keep the border inside the cell; the shrunk rectangle is returned.
            rectangle.Width -= 1;
            rectangle.Height -= 1;
            
            SolidBrush brush = new SolidBrush(backColor);
            graphics.FillRectangle(brush, rectangle);
            brush.Dispose();
            
            Pen pen =  new Pen(colors.ForeColor);
            graphics.DrawRectangle(pen, rectangle);
            pen.Dispose();
            return rectangle;
        }
        #endregion
        #region Default Flat Renderer
        private static Rectangle PaintDefaultFlat(System.Drawing.Graphics graphics, Rectangle rectangle, ListStateFlags state, ColorScheme colors)
        {
            if((state & ListStateFlags.Transparent) != 0) state = ListStateFlags.None;

            bool inEdit = (state&(ListStateFlags.Clicked|ListStateFlags.CellEditor)) == (ListStateFlags.Clicked|ListStateFlags.CellEditor);
            SolidBrush brush = new SolidBrush(Color.Empty);
            
            rectangle.Width -= 1;
            rectangle.Height -= 1;

            // The idle or editing state gets a full dark outline; any other state gets light top
            // and left edges with dark right and bottom edges.
            if(inEdit || (int)state == 0)
            {
                brush.Color = colors.BackColor;
                graphics.FillRectangle(brush, rectangle);
                brush.Dispose();
            
                Pen pen = new Pen(colors.DarkBorder);
                graphics.DrawRectangle(pen, rectangle);
                pen.Dispose();
            }
            else
            {
                brush.Color = colors.BackColor;
                graphics.FillRectangle(brush, rectangle);
                brush.Dispose();

                Pen pen = new Pen(colors.LightBorder);
                graphics.DrawLine( pen, rectangle.X , rectangle.Y, rectangle.X , rectangle.Y + rectangle.Height);
                graphics.DrawLine( pen, rectangle.X , rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y);

                pen.Color = colors.DarkBorder;

                graphics.DrawLine(pen, rectangle.X + rectangle.Width, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height );
                graphics.DrawLine(pen, rectangle.X , rectangle.Y + rectangle.Height, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height );
                pen.Dispose();
            }

            return rectangle;
        }
        #endregion

        #region System Child Renderer
        private static Rectangle PaintSystem(System.Drawing.Graphics graphics, Rectangle rectangle, ListStateFlags state, ColorScheme colors)
        {
            if((state & ListStateFlags.Transparent) != 0) state = ListStateFlags.None;

            // The state bits are passed through unchanged as a ButtonState mask.
            ButtonState cellType = (ButtonState)state;
            ControlPaint.DrawButton(graphics, rectangle, cellType);
            return rectangle;
        }
        #endregion
        #region System Child Flat Renderer
        private static Rectangle PaintSystemFlat(System.Drawing.Graphics graphics, Rectangle rectangle, ListStateFlags state, ColorScheme colors)
        {
            // Draws the same as PaintSystem; the colors argument is not used by either.
            return PaintSystem(graphics, rectangle, state, new ColorScheme());
        }
        #endregion

        #region DropDownButton
        private static Rectangle GetSquareBounds(System.Drawing.Rectangle bounds)
        {
            // Centers a square on the shorter side. Example: 20x14 gives min 14, so X moves by
            // (20-14)>>1 = 3 and Width becomes 14; equal sides fall to the else branch with no
            // shift.
            int min = Math.Min(bounds.Width, bounds.Height);
            if(bounds.Height > min)
            {
                bounds.Y += ((bounds.Height - min) >> 1);
                bounds.Height = min;
            }
            else
            {
                bounds.X += ((bounds.Width - min) >> 1);
                bounds.Width = min;
            }
            return bounds;
        }

        private static Point GetArrowOffset(Size size)
        {
            Point p = Point.Empty;
            // Width*0.577 is truncated, rounded down to even and then made odd. Example: width 16
            // gives 9.232, then 9, then 8, then 9; the arrow is 9 wide and (9>>1)+1 = 5 tall, so
            // the offset is (3, 5).
            int width = (int)(size.Width*0.577f)>>1<<1 | 1;
            Size s = new Size(width, (width>>1)+1);
            p.X = (size.Width - s.Width)>>1;
            p.Y = (size.Height - s.Height)>>1;
            return p;
        }

        private static void FillArrow(System.Drawing.Graphics graphics, int x, int y, int length, System.Drawing.Color color)
        {
            // A half-length of 0, meaning length below 2, draws nothing.
            int l = length >> 1;
            if(l <= 0) return;

            SolidBrush brush = new SolidBrush(color);
            // A downward triangle whose apex sits l+1 pixels below the top edge. Example: length 9
            // gives l = 4 and points (x,y), (x+4,y+5), (x+9,y).
            Point[] points = new Point[]{
                new Point(x, y),
                new Point(x+l, y + l+1),
                new Point(x+length, y),
                new Point(x, y),
            };

            System.Drawing.Drawing2D.GraphicsPath path = 
                new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
            path.AddPolygon(points);
            graphics.FillPath(brush, path);

            brush.Dispose();
            path.Dispose();
        }
        
        private static void DrawDropDownArrow(System.Drawing.Graphics graphics, System.Drawing.Rectangle rectangle, System.Drawing.Color color)
        {
            Rectangle rect = GetSquareBounds(rectangle);
            
            rect.Offset(GetArrowOffset(rect.Size));
            // The same odd-width rule as GetArrowOffset, so the triangle matches the offset
            // computed for it.
            int length = (int)(rect.Width*0.577f)>>1<<1|1;

            FillArrow(graphics, rect.X , rect.Y, length, color);
        }
        #endregion
        internal static Rectangle PaintByMode(System.Drawing.Graphics graphics, FlatModeEnum flatMode, Rectangle rectangle, ListStateFlags state, ColorScheme colors)
        {
            // Throws if flatMode's numeric value is outside 0..3, the bounds of Painters.
            return InvokePainter(graphics, rectangle, state, colors, Painters[(int)flatMode]);
        }

        internal static System.Drawing.Rectangle InvokePainter(System.Drawing.Graphics graphics, Rectangle rectangle, ListStateFlags state, ColorScheme colors, FlatModePainter.FlatPaintHandler drawButton)
        {
            // A null handler paints nothing and yields Rectangle.Empty.
            if(drawButton == null) return Rectangle.Empty;
            return drawButton(graphics, rectangle, state, colors);
        }

        internal static void PaintComboButton(System.Drawing.Graphics graphics, FlatModeEnum flatMode, Rectangle rectangle, ListStateFlags state, ColorScheme colors)
        {
            // Mode 0 and System use the native combo button; while dropped, Pushed is cleared and
            // Flat is added.
            if((int)flatMode == 0 || flatMode == FlatModeEnum.System)
            {
                ButtonState state2 = (ButtonState)state;
                if((state & ListStateFlags.Dropped) != 0)
                {
                    state2 &= ~ButtonState.Pushed;
                    state2 |= ButtonState.Flat;
                }
                ControlPaint.DrawComboButton(graphics, rectangle, state2);
            }
            else
            {
                rectangle = PaintByMode(graphics, flatMode, rectangle, state, colors);
                // The arrow area ends up 3 pixels in from the frame's top-left corner and 4 pixels
                // smaller in each dimension.
                rectangle.Inflate(-2, -2);
                rectangle.Offset(1, 1);
                if((state&ListStateFlags.Dropped|ListStateFlags.CurrentCell) == (ListStateFlags.Dropped|ListStateFlags.CurrentCell))
                {
                    rectangle.Offset(1, 1);
                }
                Color color = colors.ForeColor;
                // A transparent cell gets a ControlDark arrow instead of ForeColor.
                if((state & ListStateFlags.Transparent) == ListStateFlags.Transparent)
                {
                    color = SystemColors.ControlDark;
                }
                DrawDropDownArrow(graphics, rectangle, color);
            }
        }
        #region internal members

        /// <summary>
        /// Order matters: index 0 is PaintSystem, 1 PaintDefault, 2 PaintDefaultFlat and 3
        /// PaintSystemFlat, selected by the FlatModeEnum value.
        /// </summary>
        internal static FlatPaintHandler[] Painters = new FlatPaintHandler[]{new FlatPaintHandler(PaintSystem), new FlatPaintHandler(PaintDefault), new FlatPaintHandler(PaintDefaultFlat), new FlatPaintHandler(PaintSystemFlat)};
        #endregion
    }
}
