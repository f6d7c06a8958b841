/*
 * Static drawing and measuring helpers for designer glyphs: pixel-level drawing of small handles,
 * drop-down arrows, crosses and rounded rectangles, plus colour lightening, rectangle inflation
 * and loading of PNG images embedded in the assembly that defines GlyphBase. The methods share no
 * state except a lazily built cache of border sizes per BorderStyle. That cache is filled on the
 * first GetBorderWidth call that finds a usable property, so the methods can be called in any
 * order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace C1.Win.FenleVel.Design
{
    /// <summary>
    /// Contains static methods related to glyph drawing.
    /// </summary>
    internal static class GlyphUtil
    {
        public const int c_ButtonImageSpacing = 2;
        public const int c_NoImageButtonWidth = 2;
        public const int c_NoImageButtonHeight = 23;
        public const int c_DropDownWidth = 12;
        /// <summary>
        /// The arrow is this many one-pixel rows tall; the first row is c_DropDownArrowWidth wide
        /// and each later row is 2 pixels narrower.
        /// </summary>
        public const int c_DropDownArrowHeight = 4;
        public const int c_DropDownArrowWidth = 7;
        /// <summary>
        /// Bounding width and row count of the X drawn by DrawCross.
        /// </summary>
        public const int c_CrossWidth = 8;
        public const int c_CrossHeight = 7;
        /// <summary>
        /// Half sizes are the offsets from the centre point passed to DrawSmallRect; the full sizes
        /// are twice these.
        /// </summary>
        public const int c_SmallRectHalfWidth = 2;
        public const int c_SmallRectHalfHeight = 2;
        public const int c_SmallRectWidth = 4;
        public const int c_SmallRectHeight = 4;

		/// <summary>
		/// Cache from every BorderStyle value to its measured border thickness per side; null until
		/// the first measurement.
		/// </summary>
		static private Dictionary<BorderStyle, Size> s_borderWidths;

		/// <summary>
		/// Returns Size.Empty for controls without a public instance BorderStyle property of type
		/// BorderStyle, otherwise the per-side border thickness measured for that control's current
		/// style.
		/// </summary>
		public static Size GetBorderWidth(Control c)
		{
			Size result = Size.Empty;
			PropertyInfo prop = c.GetType().GetProperty("BorderStyle", BindingFlags.Public | BindingFlags.Instance);
			if (prop == null || prop.PropertyType != typeof(BorderStyle))
				return result;
			if (s_borderWidths == null)
			{
				s_borderWidths = new Dictionary<BorderStyle, Size>(Enum.GetValues(typeof(BorderStyle)).Length);
				Form form = new Form();
				Panel panel = new Panel();
				panel.Size = new Size(10, 10);
				form.Controls.Add(panel);
				Array enumValues = Enum.GetValues(typeof(BorderStyle));
				foreach (BorderStyle bs in enumValues)
				{
					panel.BorderStyle = bs;
					// Reading Handle forces the native window to be created, so ClientSize
					// reflects the border the system actually draws for this style.
					IntPtr h = panel.Handle;
					// Half the difference between outer and client size is one side's thickness;
					// e.g. a 10-pixel panel with an 8-pixel client area gives 1.
					s_borderWidths[bs] = new Size(
						(panel.Width -  panel.ClientSize.Width) / 2,
						(panel.Height -  panel.ClientSize.Height) / 2
						);
				}
			}
			BorderStyle borderStyle = (BorderStyle)prop.GetValue(c, null);
			return s_borderWidths[borderStyle];
		}

        /// <summary>
        /// E.g. name "Cross" reads "C1.Win.FenleVel.Resources.Images.Cross.png". Returns null when
        /// no such resource exists.
        /// </summary>
        public static Image GetImage(string name)
        {
            Assembly assembly = Assembly.GetAssembly(typeof(GlyphBase));
            if (assembly == null)
                throw new InvalidOperationException();

            string path = string.Format("C1.Win.FenleVel.Resources.Images.{0}.png", name);
            // Image.FromStream requires the stream to remain open for the lifetime of the returned
            // image.
            Stream stream = assembly.GetManifestResourceStream(path);
            if (stream != null)
                return Image.FromStream(stream);
            return null;
        }

        public static void DrawSmallRect(Graphics graphics, int x, int y, Brush brush, Pen pen)
        {
            // The 4 by 4 rectangle starts 2 pixels left of and above (x, y); DrawRectangle
            // outlines it over 5 by 5 pixels, one more than the fill, and is drawn second so the
            // outline sits on top.
            Rectangle rect = new Rectangle(
                x - c_SmallRectHalfWidth, y - c_SmallRectHalfHeight,
                c_SmallRectWidth, c_SmallRectHeight);
            graphics.FillRectangle(brush, rect);
            graphics.DrawRectangle(pen, rect);
        }

        public static void DrawDropDownArrow(Graphics graphics, int x, int y, int width, int height)
        {
            // Despite their names, y0 is the left edge and x0 the top edge, as the FillRectangle
            // call shows. With x = 0 and width = 12 the rows start at 3, 4, 5, 6 with lengths 7,
            // 5, 3, 1, all centred on column 6.
            int y0 = x + width / 2 - c_DropDownArrowHeight / 2 - 1;
            int x0 = y + height / 2 - c_DropDownArrowHeight / 2;
            int len = c_DropDownArrowWidth;
            for (int i = 0; i < c_DropDownArrowHeight; ++i)
            {
                graphics.FillRectangle(SystemBrushes.ControlText, y0, x0, len, 1);
                ++y0;
                ++x0;
                len -= 2;
            }
        }

        public static void DrawCross(Graphics graphics, int x, int y, Brush brush)
        {
            for (int i = 0; i < c_CrossHeight; ++i)
            {
                // Each row paints two 2-pixel segments moving toward each other: row 0 covers
                // x..x+1 and x+6..x+7, row 3 puts both on x+3..x+4, and row 6 ends on the opposite
                // sides, forming an X 8 pixels wide.
                graphics.FillRectangle(brush, new Rectangle(x + i, y + i, 2, 1));
                graphics.FillRectangle(brush, new Rectangle(x + c_CrossWidth - 2 - i, y + i, 2, 1));
            }
        }

        public static Color HiliteColor(Color color, float percent)
        {
            // Despite its name, dark is added to each channel, so a positive percent lightens and
            // a negative one darkens. E.g. percent 20 adds 51, so R 230 becomes 255 after the
            // clamp; alpha is kept.
            int dark = (int)(255 * percent / 100);
            int r = Math.Min(255, Math.Max(0, color.R + dark));
            int g = Math.Min(255, Math.Max(0, color.G + dark));
            int b = Math.Min(255, Math.Max(0, color.B + dark));
            return Color.FromArgb(color.A, r, g, b);
        }

        public static Rectangle InflateForBorder(Rectangle rect)
        {
            // Rectangle is a value type, so only the local copy grows, by 3 pixels on every side;
            // e.g. (5, 5, 10, 10) becomes (2, 2, 16, 16).
            rect.Inflate(3, 3);
            return rect;
        }
        public static void DrawRoundRectangle(
            Graphics g, Brush brush, Pen pen, RectangleF rect, int r)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                // d is the diameter of each corner arc; the path runs clockwise from the top-left
                // corner, alternating arcs and straight edges.
                int d = r * 2;
                path.AddArc(rect.Left, rect.Top, d, d, 180, 90);
                path.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
                path.AddArc(rect.Right - d, rect.Top, d, d, 270, 90);
                path.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
                path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
                path.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
                path.AddArc(rect.Left, rect.Bottom - d, d, d, 90, 90);
                path.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);

                // The previous smoothing mode is restored afterwards so the caller's Graphics
                // keeps its setting; a null brush or pen skips the fill or the outline.
                SmoothingMode oldSm = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (brush != null)
                    g.FillPath(brush, path);
                if (pen != null)
                    g.DrawPath(pen, path);

                g.SmoothingMode = oldSm;
            }
        }
    }
}
