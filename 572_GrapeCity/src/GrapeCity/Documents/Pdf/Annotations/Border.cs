/*
 * Describes an annotation border as width, style name, radii, dash pattern and colour. It draws
 * that border as rectangles, lines or circles on a C1Graphics. Widths are stored in points and
 * converted to device pixels with the graphics resolution on each draw call. The style is held as
 * a PDF name and mapped to BorderStyle through AnnotationBase.BorderStyleMap. The public setters
 * raise property change only when the value differs, while AssignFrom and SetWidth write the
 * fields silently.
 */
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Text;
using System;
using System.Drawing;
using System.Linq;
using Document = C1.Xaml.Document;

namespace GrapeCity.Documents.Pdf.Annotations
{
	internal class Border: NotifyObject
	{
		/// <summary>
		/// Width in points; a value of zero or less makes IsVisible return false.
		/// </summary>
		internal float mi_Width = 1;
		/// <summary>
		/// PDF style name read by Style through BorderStyleMap.
		/// </summary>
		internal string mi_StyleName = "S";
		/// <summary>
		/// Corner radii in points; a value of 10 or more on either axis makes IsVisible return
		/// false.
		/// </summary>
		internal float mi_HorzRadii;
		internal float mi_VertRadii;
		/// <summary>
		/// When null or empty, Draw and DrawCircle fall back to DefaultDashPattern.
		/// </summary>
		internal float[] mi_DashPattern;
		internal Color mi_Color = Color.Black;

		/// <summary>
		/// At 144 dpi a width of 1 gives lw = 2, so an underline border shortens the height by 2
		/// and the other styles shrink each side by 2. An invisible border leaves bounds unchanged.
		/// </summary>
		internal System.Drawing.RectangleF GetInnerRect(Document.Util.C1Graphics g, System.Drawing.RectangleF bounds)
		{
			if (!IsVisible())
				return bounds;
			float lw = mi_Width * g.Resolution / 72; // line width in pixels
			if (Style == BorderStyle.Underline)
				return new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height - lw);
			return System.Drawing.RectangleF.Inflate(bounds, -lw, -lw);
		}

		/// <summary>
		/// Draws only the vertical edge at x, from y to y + height; underline borders have no right
		/// side.
		/// </summary>
		internal void DrawRightSide(
			Document.Util.C1Graphics g, float x, float y, float height, Color? customColor = null
			)
		{
			if (!IsVisible(customColor))
				return;
			Color c = customColor ?? mi_Color;
			float lw = mi_Width * g.Resolution / 72; // line width in pixels
			switch (Style)
			{
				case BorderStyle.Solid:
				case BorderStyle.Beveled:
				case BorderStyle.Inset:
				case BorderStyle.Unknown:
					g.DrawLine(x, y, x, y + height,
						c, lw, Document.DashStyle.Solid);
					break;
				case BorderStyle.Dashed:
					g.DrawLine(x, y, x, y + height, c, lw, mi_DashPattern.FromPdfDashPattern(lw));
					break;
				case BorderStyle.Underline:
					break;
			}
		}

		internal static readonly float[] DefaultDashPattern = new float[] { 1 };

		internal void Draw(
			Document.Util.C1Graphics g, System.Drawing.RectangleF bounds, Color? customColor = null
			)
		{
			if (!IsVisible(customColor))
				return;
			Color c = customColor ?? mi_Color;
			float lw = mi_Width * g.Resolution / 72; // line width in pixels
			switch (Style)
			{
				case BorderStyle.Solid:
				case BorderStyle.Beveled:
				case BorderStyle.Inset:
				case BorderStyle.Unknown:
					// The stroke is centred on the path, so insetting by half the line width keeps
					// it inside bounds: a 100-wide box with lw 2 becomes 98 wide.
					bounds.Inflate(-lw / 2, -lw / 2);
					g.DrawRectangle(bounds, c, lw);
					break;
				case BorderStyle.Dashed:
					bounds.Inflate(-lw / 2, -lw / 2);
					if (mi_DashPattern == null || mi_DashPattern.Length == 0)
						g.DrawRectangle(bounds, c, lw, DefaultDashPattern);
					else
						g.DrawRectangle(bounds, c, lw, mi_DashPattern.FromPdfDashPattern(lw));
					break;
				case BorderStyle.Underline:
					// An underline is drawn along the bottom edge of the uninset bounds.
					g.DrawLine(bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom,
						c, lw, Document.DashStyle.Solid);
					break;
			}
		}

		internal void DrawCircle(
			Document.Util.C1Graphics g, System.Drawing.RectangleF bounds, Color? customColor = null
			)
		{
			if (!IsVisible(customColor))
				return;
			Color c = customColor ?? mi_Color;
			float lw = mi_Width * g.Resolution / 72; // line width in pixels
			System.Drawing.RectangleF r;
			// Fits the largest centred square: bounds of 100x60 give a 60x60 square offset 20 to
			// the right.
			if (bounds.Width > bounds.Height)
			{
				r = new System.Drawing.RectangleF(
					bounds.X + (bounds.Width - bounds.Height) / 2, bounds.Y,
					bounds.Height, bounds.Height);
			}
			else
			{
				r = new System.Drawing.RectangleF(
					bounds.X, bounds.Y + (bounds.Height - bounds.Width) / 2,
					bounds.Width, bounds.Width);
			}
			switch (Style)
			{
				default:
					break;
				case BorderStyle.Solid:
				case BorderStyle.Beveled:
				case BorderStyle.Inset:
				// In this method an underline style still draws the full circle.
				case BorderStyle.Underline:
				case BorderStyle.Unknown:
					r.Inflate(-lw / 2, -lw / 2);
					g.DrawEllipse(r, c, lw);
					break;
				case BorderStyle.Dashed:
					r.Inflate(-lw / 2, -lw / 2);
					if (mi_DashPattern == null || mi_DashPattern.Length == 0)
						g.DrawEllipse(r, c, lw, DefaultDashPattern);
					else
						g.DrawEllipse(r, c, lw, mi_DashPattern.FromPdfDashPattern(lw));
					break;
			}
		}

		internal void SetWidth(float value)
		{
			mi_Width = value;
		}

		/// <summary>
		/// customColor, when given, overrides the stored colour in the visibility test, as it does
		/// in the draw methods.
		/// </summary>
		internal bool IsVisible(Color? customColor = null)
		{
			Color c = customColor ?? mi_Color;
			var s = Style;
			if (s == BorderStyle.Unknown || !c.IsVisible() || mi_Width <= 0)
				return false;
			// Radii are defined in points. For border sizes > 1, they should be scaled,
			// according to PDF Reference (last two paragraphs on page 226 in 1.7 version).
			// But we don't do that. So, non-zero radii don't play with thicker borders.
			const float krKoef = 10f;
			// Radii of 10 points or more suppress the border entirely instead of being drawn.
			if (mi_HorzRadii >= krKoef || mi_VertRadii >= krKoef)
				return false;

			return true;
		}

		internal string StyleName
		{
			get { return mi_StyleName; }
            set
			{
				if (mi_StyleName == value)
					return;
				mi_StyleName = value;
				OnPropertyChanged(nameof(StyleName));
			}
		}

		/// <summary>
		/// Copies fields without raising notifications; the dash array is cloned, so the two
		/// borders do not share it.
		/// </summary>
		public void AssignFrom(Border source)
		{
			mi_HorzRadii = source.mi_HorzRadii;
			mi_VertRadii = source.mi_VertRadii;
			mi_Width = source.mi_Width;
			mi_StyleName = source.mi_StyleName;
			mi_DashPattern = source.mi_DashPattern?.ToArray();
			mi_Color = source.mi_Color;
		}

		public float Width
		{
			get { return mi_Width; }
			set
			{
				if (mi_Width == value)
					return;
				mi_Width = value;
				OnPropertyChanged(nameof(Width));
			}
		}

		/// <summary>
		/// The getter maps the stored name on each call. The setter rejects Unknown with
		/// ArgumentException and routes through StyleName so the change notification fires.
		/// </summary>
		public BorderStyle Style
        {
            get
            {
				return AnnotationBase.BorderStyleMap.FromObj(mi_StyleName);
			}
            set
            {
                if (value == BorderStyle.Unknown)
                    throw new ArgumentException();
                var s = (string)AnnotationBase.BorderStyleMap.ToObj(value);
                StyleName = s;
            }
        }

        /// <summary>
        /// Equality here is by reference, so changing elements of the current array in place raises
        /// no notification.
        /// </summary>
        public float[] DashPattern
        {
            get { return mi_DashPattern; }
            set
            {
                if (mi_DashPattern == value)
                    return;
                mi_DashPattern = value;
                OnPropertyChanged(nameof(DashPattern));
            }
        }

        public Color Color
		{
			get { return mi_Color; }
			set
			{
				if (mi_Color == value)
					return;
				mi_Color = value;
				OnPropertyChanged(nameof(Color));
			}
		}
	}
}
