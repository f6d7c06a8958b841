/*
 * Builds a horizontal rule as a centered panel holding one thin child element whose background
 * draws the line. The constructor reads hr attributes from the parser to style that child. Layout
 * sizes the panel to the parent's content width and the child to a percentage of that width.
 */
using System;
using System.Drawing;

namespace C1.Framework.Html
{
	internal class HtmlHr : ColumnPanel
	{
		/// <summary>
		/// Draws a 6x6 frame, darker on the top and left and lighter on the bottom and right, which
		/// is tiled and stretched over the line as its 3D shading.
		/// </summary>
		static HtmlHr()
		{
			int n = 5;
			_bmpShade = new Bitmap(n + 1, n + 1);
			using (Graphics g = Graphics.FromImage(_bmpShade))
			{
				g.FillRectangle(Brushes.Transparent, 0, 0, n + 1, n + 1);
				g.DrawLine(SystemPens.Control, 0, n, n, n);
				g.DrawLine(SystemPens.Control, n, n, n, 0);
				g.DrawLine(SystemPens.ControlDark, 0, n, 0, 0);
				g.DrawLine(SystemPens.ControlDark, 0, 0, n, 0);
			}
		}

		private static Bitmap _bmpShade; // 3D shading bitmap
		private int _width = -1; // width percentage

		public HtmlHr(HtmlParser parser) : base()
		{
			Style = Css.CreateNewStyle();
			Style.VerticalAlignment = Alignment.Center;
			Style.HorizontalAlignment = Alignment.Center;
			Style s = Css.CreateNewStyle();
			s.BackImage = _bmpShade;
			s.BackImageScaling = ImageScaling.TileStretch;
			Element e = new Element(s);
			e.Height = 2;
			Children.Add(e);

			if (parser != null)
			{
				Style = parser.ParseTagStyle(Style, this, parser.Tag);
				if (Style.EnforceRtl)
				{
					// Style specified rtl, so tag must be decorated only to that builder
					this.RightToLeft = Style.RightToLeft;
				}
				// noshade and color both replace the shading bitmap with a solid brush; color is
				// read second, so it wins when both are given.
				if (parser.Attributes.Contains("noshade"))
				{
					// shaded by default
					s.BackImage = null;
					s.BackBrush = SystemBrushes.Control;
				}
				string color = parser.Attributes["color"] as string;
				if (color != null && color.Length > 0)
				{
					s.BackImage = null;
					s.BackBrush = Css.ParseBrush(color);
				}
				var size = parser.Attributes["size"] as string;
				if (size != null && size.Length > 0)
				{
					// size gives the line height in pixels, at least 1.
					e.Height = Math.Max(Css.ParseUnitPixels(size), 1);
				}
				var width = parser.Attributes["width"] as string;
				// Only percentage widths are kept: "50%" stores 50. A plain pixel width is
				// ignored, and the stored value stays -1.
				if (width != null && width.Length > 0 && width.EndsWith("%"))
				{
					width = width.Substring(0, width.Length - 1);
					this._width = Css.ParseUnitPixels(width);
				}
				var align = parser.Attributes["align"] as string;
				if (align != null && align.Length > 0)
				{
					object obj = Css.ParseAlignment(align);
					if (obj != null)
					{
						Style.HorizontalAlignment = (Alignment)obj;
					}
				}
			}
		}

		public HtmlHr() : this(null) { }

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				int width = 10; // minimum preview on design surface if parental width is too small
				// A parent width of 1000000, or a content width that is not positive, keeps the 10
				// px minimum.
				if (Parent != null && Parent.Width != 1000000)
				{
					if (Parent.ContentBounds.Width > 0)
					{
						width = Parent.ContentBounds.Width;
					}
				}
				Width = width;
				int percent = this._width;
				// A percent outside 0-100, including the unset -1, means 100. A 400 px content
				// width at 50 gives a 200 px line.
				if (percent < 0 || percent > 100)
				{
					percent = 100;
				}
				Children[0].Width = (ContentBounds.Width * percent) / 100;
				Style style = this.Style;
				// Without an explicit style height, the panel is the line height plus half the
				// font height plus margins and padding: 2 + 8 + 0 + 0 = 10 for a 16 px font.
				Height = style.Height >= 0 ? style.Height : Children[0].Height + Element.GetFont(this).Height / 2 + style.Margins.Height + style.Padding.Height;
				base.Layout(g);
			}
		}

		public override int LineDescent
		{
			get
			{
				return Element.GetFontDescent(this);
			}
		}

		/// <summary>
		/// The rule always sits on a line of its own.
		/// </summary>
		public override LineBreak ForceLineBreak
		{
			get
			{
				return LineBreak.Before | LineBreak.After;
			}
		}
	}
}
