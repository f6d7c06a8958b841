/*
 * Builds the panel for an hr tag: a centred container holding one line Element, 2 pixels high by
 * default, whose background is a static bevelled bitmap. The constructor reads the parser's
 * noshade, color, size, width and align attributes to restyle the line or panel. Layout then sets
 * the panel to its parent's content width and the line to the stored percentage of that. The panel
 * height comes from the style or from the line and the font. ForceLineBreak keeps the rule on a
 * line of its own.
 */
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;

#region HR element
internal class HorizontalRulePanel : ColumnPanel
{
	// Static HR image - 5x5
	static Bitmap _img;
	// Static constructor
	static HorizontalRulePanel()
	{
		// Calculate HR image
		int n = 5;
		// Size is n + 1 = 6 so that coordinates 0 to 5 are drawable.
		_img = new Bitmap(n + 1, n + 1);
		using (Graphics g = Graphics.FromImage(_img))
		{
			g.FillRectangle(Brushes.Transparent, 0, 0, n + 1, n + 1);
			// Bottom and right edges use the Control colour; top and left edges use ControlDark.
			g.DrawLine(SystemPens.Control, 0, n, n, n);
			g.DrawLine(SystemPens.Control, n, n, n, 0);
			g.DrawLine(SystemPens.ControlDark, 0, n, 0, 0);
			g.DrawLine(SystemPens.ControlDark, 0, 0, n, 0);
		}
	}
	/// <summary>
	/// Percentage from a width attribute such as "50%"; -1 means none, and Layout then uses 100.
	/// </summary>
	int basewidth = -1;
	public HorizontalRulePanel(HtmlParser parser) : base()
	{
		// Alignment
		Style = CssStyleParser.CreateDefaultStyle();
		Style.VerticalAlignment = Alignment.Center;
		Style.HorizontalAlignment = Alignment.Center;

		// Line style
		Style linestyle = CssStyleParser.CreateDefaultStyle();
		linestyle.BackImage = _img;
		linestyle.BackImageScaling = ImageScaling.TileStretch;
		// Horizontal Line
		Element hr = new Element(linestyle);
		hr.Height = 2;
		Children.Add(hr);

		// Apply attributes
		if (parser != null)
		{
			Style = parser.ParseTagStyle(Style, this, parser.Tag);
			if (Style.EnforceRtl)
				RightToLeft = Style.RightToLeft;

			// Check for attributes
			if (parser.Attributes.Contains("noshade"))
			{
				// noshade replaces the bevel image with a flat brush in the Control colour.
				linestyle.BackImage = null;
				linestyle.BackBrush = SystemBrushes.Control;
			}

			// -- COLOR
			string o = parser.Attributes["color"] as string;
			if (o != null && o.Length > 0)
			{
				linestyle.BackImage = null;
				linestyle.BackBrush = CssStyleParser.ParseBrush(o);
			}

			// -- SIZE
			o = parser.Attributes["size"] as string;
			if (o != null && o.Length > 0)
			{
				int size = CssStyleParser.ParseLength(o);
				// Height is kept at least 1, so a size of 0 or less gives a 1-pixel line.
				hr.Height = System.Math.Max(size, 1);
			}
			// -- WIDTH - NOTE: ONLY PERCENT IS SUPPORTED
			o = parser.Attributes["width"] as string;
			// A width without a trailing % is ignored.
			if (o != null && o.Length > 0)
				if (o.EndsWith("%"))
				{
					o = o.Substring(0, o.Length - 1);
					basewidth = CssStyleParser.ParseLength(o);
				}

			// Alignment
			o = parser.Attributes["align"] as string;
			if (o != null && o.Length > 0)
			{
				object alignment = CssStyleParser.GetHorizontalAlignment(o);
				// Store it
				if (alignment != null)
					Style.HorizontalAlignment = (Alignment)alignment;
			}
		}
	}
	public HorizontalRulePanel() : this(null)
	{
	}

	public override void Layout(Graphics g)
	{
		if (IsDirty)
		{
			// 1.Figure out a width - default to 10.
			int hrWidth = 10;
			// The default width of 10 stays if there is no parent, if the parent's width is
			// 1000000, or if its content width is not positive.
			if (Parent != null && Parent.Width != 1000000)
			{
				if (Parent.ContentBounds.Width > 0)
					hrWidth = Parent.ContentBounds.Width;
			}
			// 2. Assign it to this element
			Width = hrWidth;

			// 3. Width of the line
			int percentage = basewidth;
			if (percentage < 0 || percentage > 100)
				percentage = 100;
			// Example: a content width of 400 with basewidth 50 gives a 200-pixel line; basewidth
			// -1 or 150 gives 400.
			Children[0].Width = ContentBounds.Width * percentage / 100;

			// 4. Rest of height
			Style s = Style;
			// A style height of 0 or more wins. Otherwise, a 2-pixel line with a 16-pixel font and
			// no margins or padding gives 2 + 8 = 10.
			Height = (s.Height >= 0) ? s.Height : Children[0].Height + Element.GetFont(this).Height / 2 + s.Margins.Height + s.Padding.Height;

			// Layout children
			base.Layout(g);
		}
	}

	public override int LineDescent => Element.GetFontDescent(this);

    public override LineBreak ForceLineBreak => LineBreak.Before | LineBreak.After;
}
#endregion HR element
