/*
 * Draws an HTML horizontal rule as a panel holding one child element, whose background is either a
 * tiled bevel bitmap or a solid brush. The constructor builds both styles and then lets the
 * parser's CSS and the noshade, color, size, width and align attributes adjust them. Layout, run
 * only while dirty, sizes the panel from its parent and the child line from a stored percentage.
 * The rule always breaks the line before and after itself.
 */
using System;
using System.Drawing;

namespace C1.Framework.Html
{
	/// <summary>
	/// Implements a rendering object for HR elements.
	/// </summary>
    internal class HtmlHr : ColumnPanel
    {
		private int _width = -1;
		private static Bitmap _bmpShade;

		/// <summary>
		/// Builds a shared 6x6 bitmap with light bottom and right edges and dark top and left
		/// edges, which the line stretches as its background.
		/// </summary>
		static HtmlHr()
		{
			// create shade image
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

		/// <summary>
		/// Initializes a new instance of an <see cref="HtmlHr"/> using the given <see cref="HtmlParser"/>.
		/// </summary>
		/// <param name="parser">Corresponding <see cref="HtmlParser"/> for the HTML source.</param>
		public HtmlHr(HtmlParser parser)
        {
            // create styles
			this.Style = Css.CreateNewStyle();
            this.Style.VerticalAlignment = Alignment.Center;
            this.Style.HorizontalAlignment = Alignment.Center;

            Style ss = Css.CreateNewStyle();
            ss.BackImage = _bmpShade;
            ss.BackImageScaling = ImageScaling.TileStretch;

            // create line render element
			Element e = new Element(ss);
			// Default line thickness is 2 pixels; a size attribute replaces it, never below 1.
			e.Height = 2;
			Children.Add(e);

            // parse CSS style block
			if (parser != null)
            {
				this.Style = parser.ParseTagStyle(this.Style, this, parser.Tag);
				if (this.Style.EnforceRtl)
					RightToLeft = this.Style.RightToLeft;

                // apply attributes
				if (parser.Attributes.Contains("noshade"))
				{
					ss.BackImage = null;
					ss.BackBrush = SystemBrushes.Control;
				}
				// Color is checked after noshade, so its brush wins when both are given.
				string s = parser.Attributes["color"] as string;
                if (s != null && s.Length > 0)
                {
                    ss.BackImage = null;
                    ss.BackBrush = Css.ParseBrush(s);
                }
				s = parser.Attributes["size"] as string;
				if (s != null && s.Length > 0)
				{
					e.Height = Math.Max(Css.ParseUnitPixels(s), 1);
				}
				s = parser.Attributes["width"] as string;
				// Only percentage widths are kept; any other width value is ignored.
				if (s != null && s.Length > 0 && s.EndsWith("%"))
				{
					s = s.Substring(0, s.Length - 1);
					_width = Css.ParseUnitPixels(s);
				}
				s = parser.Attributes["align"] as string;
				if (s != null && s.Length > 0)
				{
					object o = Css.ParseAlignment(s);
					if (o != null)
					{
						this.Style.HorizontalAlignment = (Alignment)o;
					}
				}
            }
        }
        public HtmlHr()
            : this(null)
        {
        }
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				// width to layout
				int w = 10;
				// With no usable parent width the panel falls back to 10 pixels.
				if (Parent != null && Parent.Width != 1000000)
				{
					if(Parent.ContentBounds.Width > 0)
						w = Parent.ContentBounds.Width;
				}
				Width = w;
				// Values outside 0..100, including the unset -1, mean full width; content width
				// 400 with width="50%" gives a 200-pixel line.
				int  _annex_bugfix_width = _width;
				if (_annex_bugfix_width < 0 || _annex_bugfix_width > 100)
							_annex_bugfix_width = 100;
						Children[0].Width = ContentBounds.Width * _annex_bugfix_width / 100;

				// line and margins should occupy 50% of the font height
				Style s = this.Style;
				Height = s.Height >= 0 
					? s.Height
					: Children[0].Height + GetFont(this).Height / 2 + s.Margins.Height + s.Padding.Height;

				base.Layout(g);
			}
		}

		public override int LineDescent
		{
			get { return GetFontDescent(this); }
		}
		public override LineBreak ForceLineBreak
		{
			get { return LineBreak.Before | LineBreak.After; }
		}
	}
}
