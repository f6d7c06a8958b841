/*
 * Paints tool strips and custom navigation controls with vertical two-color gradients whose colors
 * depend on whether an item is pressed, selected, both or neither. The abstract base holds a
 * theme's back, fore and two gradient colors, builds brushes and pens from them, and draws labels,
 * grips and capsule shapes; the tool strip overrides route through the same brush helpers.
 * Subclasses pass their palette to the constructor and override the two gradient color methods for
 * highlighted states. Brushes and pens returned by the public helpers are new objects that callers
 * dispose, except the shared transparent brush returned for empty rectangles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.NormeRel.Resources;


using SmartAssembly.Attributes;


namespace C1.Win.NormeRel.Internal
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal abstract class Office2007Renderer : ToolStripProfessionalRenderer
	{
		//--------------------------------------------------
		// fields and constructors

		private static Blend	_blend = null;
		/// <summary>
		/// Theme colors for an idle item's gradient; derived classes read them as the fallback in
		/// their color overrides.
		/// </summary>
		protected Color			_itemGradientBegin;
		protected Color			_itemGradientEnd;
		private Color			_foreColor;
		private Color			_backColor;

		/// <summary>
		/// Rounded edges are turned off so the professional renderer's corner handling does not
		/// alter the square backgrounds drawn here.
		/// </summary>
		internal Office2007Renderer(Color backColor, Color foreColor, Color itemGradientBegin, Color itemGradientEnd)
		{
			RoundedEdges = false;
			_backColor = backColor;
			_foreColor = foreColor;
			_itemGradientBegin = itemGradientBegin;
			_itemGradientEnd = itemGradientEnd;
		}

		//--------------------------------------------------
		// public

		public Brush GetSolidBrushItem(Rectangle r, bool pressed, bool selected)
		{
			// An idle item gets a flat fill in the gradient end color, while a pressed or selected
			// one gets the blended highlight gradient.
			return (pressed || selected)
				? GetBackgroundBrushItem(r, pressed, selected)
				: new SolidBrush(_itemGradientEnd);
		}
		public Brush GetBackgroundBrushItem(Rectangle r, bool pressed, bool selected)
		{
			return GetBackgroundBrush(r, pressed, selected, true);
		}
		public Brush GetBackgroundBrushGrip(Rectangle r)
		{
			return GetBackgroundBrush(r, false, false, false);
		}
		public Brush GetBackgroundBrushHeader(Rectangle r)
		{
			return GetBackgroundBrush(r, false, false, false);
		}
		/// <summary>
		/// Fades diagonally from the light item color to the fore color across the given rectangle.
		/// </summary>
		public Brush GetBackgroundWorkArea(Rectangle r)
		{
			Color color1 = _itemGradientEnd;
			Color color2 = _foreColor;
			return new LinearGradientBrush(r, color1, color2, LinearGradientMode.ForwardDiagonal);
		}
		public Brush GetBackgroundGradientBrush(Rectangle r)
		{
			Color color1 = _itemGradientBegin;
			Color color2 = _itemGradientEnd;
			return new LinearGradientBrush(r, color1, color2, LinearGradientMode.Vertical);
		}
		public Color GetForeColor()
		{
			return _foreColor;
		}
		public Color GetBackColor()
		{
			return _backColor;
		}
		public Pen GetBorderPen()
		{
			Pen p = new Pen(_foreColor);
			return p;
		}

		public void RenderNavigationLabel(Graphics g, Control label, bool pressed, bool selected)
		{
			RenderNavigationLabel(g, label, null, pressed, selected);
		}
		public void RenderNavigationLabel(Graphics g, Control label, Control label2, bool pressed, bool selected)
		{
			// background
			Rectangle rBack = label.ClientRectangle;
			// An empty client area would give a zero-height gradient rectangle, so nothing is
			// drawn.
			if (rBack.Width == 0 || rBack.Height == 0)
				return;

			using (Brush b = GetBackgroundBrushItem(rBack, pressed, selected))
			{
				g.FillRectangle(b, rBack);
				// Bottom is Y + Height, one past the last pixel row; shrinking by one puts the
				// border line on the last visible row, e.g. row 23 of a 24-pixel label.
				rBack.Height--;
				g.DrawLine(GetBorderPen(), rBack.X, rBack.Bottom, rBack.Right, rBack.Bottom);
			}

			// text(s)
			Point p = new Point(label.Padding.Left, (label.Height - label.Font.Height) / 2);
            Color c = (label.Enabled)
                ? (pressed || selected) ? Color.Black : _foreColor
                : SystemColors.GrayText;

			TextRenderer.DrawText(g, label.Text, label.Font, p, c);
			if (label2 != null && !string.IsNullOrEmpty(label2.Text))
			{
				Size s1 = TextRenderer.MeasureText(label.Text, label.Font);
				Size s2 = TextRenderer.MeasureText(label2.Text, label2.Font);
				// The second text is right-aligned inside the right padding and its bottom is
				// lined up one pixel above the first text's bottom.
				Point p2 = new Point(label.Width - s2.Width - label.Padding.Right, p.Y + s1.Height - s2.Height - 1);
				// If the first text reaches past the second's start it is pushed right with a
				// one-pixel gap, e.g. p.X 3 plus width 170 against p2.X 157 moves p2.X to 174.
				if (p.X + s1.Width > p2.X)
					p2.X = p.X + s1.Width + 1;
				TextRenderer.DrawText(g, label2.Text, label2.Font, p2, c);
			}
		}
		public void RenderNavigationGrip(Graphics g, Rectangle r, bool horizontal, bool gripImage)
		{
			using (Brush b = GetBackgroundBrushGrip(r))
			{
				g.FillRectangle(b, r);
			}
			if (gripImage)
			{
				Image img = (horizontal)
					? Resources.Resources.GripH
					: Resources.Resources.GripV;
				Point p = Point.Empty;
				// Centers the grip image with a one-pixel shift, e.g. a 10-pixel width and 4-pixel
				// image put it at r.X + 4.
				p.X = r.X + (r.Width - img.Width) / 2 + 1;
				p.Y = r.Y + (r.Height - img.Height) / 2 + 1;
				g.DrawImage(img, p);
			}
		}
		public void RenderLabel(Graphics g, Control label, bool capsule, bool pressed, bool selected)
		{
			Rectangle rBack = label.ClientRectangle;
			// Shrinks by one because DrawRectangle and DrawPath outline one pixel beyond the width
			// and height.
			rBack.Width--;
			rBack.Height--;
			using (Pen p = GetBorderPen())
			{
				Brush b = GetBackgroundBrushItem(rBack, pressed, selected);
				if (capsule)
				{
					RectangleF rF = GetRectangleF(rBack);
					GraphicsPath gp = GetCapsule(rF);
					// Anti-aliasing smooths the capsule's arcs; the setting stays on the Graphics
					// for whatever is drawn on it afterwards.
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.FillPath(b, gp);
					g.DrawPath(p, gp);
				}
				else
				{
					g.FillRectangle(b, rBack);
					g.DrawRectangle(p, rBack);
				}
			}

			// text
			{
				Point p = new Point(label.Padding.Left, (label.Height - label.Font.Height) / 2);
				TextRenderer.DrawText(g, label.Text, label.Font, p, label.ForeColor);
			}
		}
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			// no borders (too thin to see)
		}
		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			// Vertical strips get the blended idle gradient, while horizontal strips get a flat
			// fill in the gradient end color.
			if (e.ToolStrip.Orientation == Orientation.Vertical)
			{
				Rectangle r = e.AffectedBounds;
				using (Brush b = GetBackgroundBrush(r, false, false, true))
				{
					e.Graphics.FillRectangle(b, r);
				}
			}
			else
			{
				Rectangle r = e.AffectedBounds;
				using (Brush b = GetSolidBrushItem(r, false, false))
				{
					e.Graphics.FillRectangle(b, r);
				}
			}
		}
		protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
		{
			// Only the background is filled here, since the image flag is false.
			RenderNavigationGrip(e.Graphics, e.GripBounds, true, false);
		}
		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			// Buttons are routed to the item background so both get the same look.
			OnRenderItemBackground(e);
		}
		protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
		{
			ToolStripButton btn = e.Item as ToolStripButton;
			// A checked button is drawn as pressed, so toggled buttons stay highlighted.
			bool pressed = btn != null && (btn.Pressed || btn.Checked);
			bool selected = e.Item.Selected;
			Graphics g = e.Graphics;
			// Item drawing uses item-local coordinates, so the rectangle starts at the origin.
			Rectangle r = new Rectangle(Point.Empty, e.Item.Size);

			if (e.ToolStrip.Orientation == Orientation.Vertical)
			{
				using (Brush b = GetBackgroundBrushItem(r, pressed, selected))
				{
					g.FillRectangle(b, r);
				}
				// Each item in a vertical strip always gets its gradient and a line along its top
				// edge to separate it from the item above.
				g.DrawLine(GetBorderPen(), r.X, r.Y, r.Right, r.Y);
			}
			else
			{
				// Idle items in horizontal strips are left unpainted so the strip background shows
				// through.
				if (pressed || selected)
				{
					using (Brush b = GetSolidBrushItem(r, pressed, selected))
					{
						g.FillRectangle(b, r);
					}
					r.Width--;
					r.Height--;
					g.DrawRectangle(GetBorderPen(), r);
				}
			}
		}
		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
		{
			ToolStripButton btn = e.Item as ToolStripButton;
			// Highlighted items get black text over the light highlight gradient; all others use
			// the theme fore color.
			e.TextColor = (e.Item.Selected || e.Item.Pressed || (btn != null && btn.Checked))
				? Color.Black
				: GetForeColor();
			base.OnRenderItemText(e);
		}
		protected virtual Color GetItemGradientBegin(bool pressed, bool selected)
		{
			// Both states are tested first, so an item that is pressed and selected never falls
			// into the single-state branches.
			if (pressed && selected)
				return Color.FromArgb(254, 207, 98);
			if (selected)
				return Color.FromArgb(255, 215, 103);
			if (pressed)
				return Color.FromArgb(255, 214, 124);
			return _itemGradientBegin;
		}
		protected virtual Color GetItemGradientEnd(bool pressed, bool selected)
		{
			if (pressed && selected)
				return Color.FromArgb(251, 140, 61);
			if (selected)
				return Color.FromArgb(255, 229, 155);
			if (pressed)
				return Color.FromArgb(255, 171, 64);
			return _itemGradientEnd;
		}

		/// <summary>
		/// Returns the shared transparent brush for an empty rectangle, since a gradient brush
		/// needs a nonzero area.
		/// </summary>
		private Brush GetBackgroundBrush(Rectangle r, bool pressed, bool selected, bool blended)
		{
			if (r.Width < 1 || r.Height < 1)
				return Brushes.Transparent;
			Color color1 = GetItemGradientBegin(pressed, selected);
			Color color2 = GetItemGradientEnd(pressed, selected);
			LinearGradientBrush b = new LinearGradientBrush(r, color1, color2, LinearGradientMode.Vertical);
			if (blended)
			{
				// One blend is created lazily and shared by every renderer instance.
				if (_blend == null)
				{
					_blend = new Blend();
					// Factors give the share of the end color: e.g. on a 20-pixel item it rises
					// only to 0.11 by 8 pixels, jumps to full end color by 8.4 pixels, then eases
					// back to 0.2 at the bottom.
					_blend.Positions = new float[] { 0.0f, 0.4f, 0.42f, 1.0f };
					_blend.Factors = new float[] { 0.0f, 0.11f, 1.0f, 0.2f };
				}
				b.Blend = _blend;
			}
			return b;
		}
		private RectangleF GetRectangleF(Rectangle rectangle)
		{
			return new RectangleF(
				Convert.ToSingle(rectangle.X),
				Convert.ToSingle(rectangle.Y),
				Convert.ToSingle(rectangle.Width),
				Convert.ToSingle(rectangle.Height));
		}
		private GraphicsPath GetCapsule(RectangleF rectangle)
		{
			GraphicsPath capsule = new GraphicsPath();
			try
			{
				float DZ;
				RectangleF arc;
				// Wide shapes get half circles of diameter equal to the height at both ends, e.g.
				// 100 by 20 puts arcs at X 0 and X 80 joined by straight top and bottom edges.
				if (rectangle.Width > rectangle.Height)
				{
					DZ = rectangle.Height;
					SizeF sizeF = new SizeF(DZ, DZ);
					arc = new RectangleF(rectangle.Location, sizeF);
					capsule.AddArc(arc, 90, 180);
					arc.X = rectangle.Right - DZ;
					capsule.AddArc(arc, 270, 180);
				}
				else if (rectangle.Width < rectangle.Height)
				{
					DZ = rectangle.Width;
					SizeF sizeF = new SizeF(DZ, DZ);
					arc = new RectangleF(rectangle.Location, sizeF);
					capsule.AddArc(arc, 180, 180);
					arc.Y = rectangle.Bottom - DZ;
					capsule.AddArc(arc, 0, 180);
				}
				else
					capsule.AddEllipse(rectangle);
			}
			catch
			{
				capsule.AddEllipse(rectangle);
			}
			finally
			{
				// Closing the figure joins the last arc back to the first so the path can be
				// filled and outlined.
				capsule.CloseFigure();
			}
			return capsule;
		}

		//--------------------------------------------------
		// static

		private static Office2007Renderer _defaultRenderer = null;
		/// <summary>
		/// Created on first read as the blue theme and reused for all later reads.
		/// </summary>
		public static Office2007Renderer DefaultRenderer
		{
			get 
			{
				if (_defaultRenderer == null)
					_defaultRenderer = new Office2007BlueRenderer();
				return _defaultRenderer;
			}
		}
	}

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class Office2007BlueRenderer : Office2007Renderer
	{
		/// <summary>
		/// Arguments are, in order, back color, fore color, and the idle gradient's begin and end
		/// colors.
		/// </summary>
		public Office2007BlueRenderer()
			: base(Color.FromArgb(116, 152, 199), Color.FromArgb(21, 66, 139), Color.FromArgb(227, 239, 255), Color.FromArgb(192, 219, 255))
		{
		}
		protected override Color GetItemGradientBegin(bool pressed, bool selected)
		{
			if (pressed && selected)
				return Color.FromArgb(255, 189, 105);
			if (selected)
				return Color.FromArgb(255, 254, 228);
			if (pressed)
				return Color.FromArgb(255, 217, 170);
			return _itemGradientBegin;
		}
		protected override Color GetItemGradientEnd(bool pressed, bool selected)
		{
			if (pressed && selected)
				return Color.FromArgb(254, 211, 100);
			if (selected)
				return Color.FromArgb(255, 230, 158);
			if (pressed)
				return Color.FromArgb(254, 225, 122);
			return _itemGradientEnd;
		}
	}

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class Office2007SilverRenderer : Office2007Renderer
	{
		public Office2007SilverRenderer()
			: base(Color.FromArgb(189, 192, 201), Color.FromArgb(80, 80, 80), Color.FromArgb(235, 238, 250), Color.FromArgb(212, 216, 226))
		{
		}
		/// <summary>
		/// Returns the same highlight colors as the blue theme; only the idle colors from the
		/// constructor differ.
		/// </summary>
		protected override Color GetItemGradientBegin(bool pressed, bool selected)
		{
			if (pressed && selected)
				return Color.FromArgb(255, 189, 105);
			if (selected)
				return Color.FromArgb(255, 254, 228);
			if (pressed)
				return Color.FromArgb(255, 217, 170);
			return _itemGradientBegin;
		}
		protected override Color GetItemGradientEnd(bool pressed, bool selected)
		{
			if (pressed && selected)
				return Color.FromArgb(254, 211, 100);
			if (selected)
				return Color.FromArgb(255, 230, 158);
			if (pressed)
				return Color.FromArgb(254, 225, 122);
			return _itemGradientEnd;
		}
	}

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class Office2007BlackRenderer : Office2007Renderer
	{
		public Office2007BlackRenderer()
			: base(Color.Black, Color.FromArgb(80, 80, 80), Color.FromArgb(248, 248, 249), Color.FromArgb(219, 222, 226))
		{
		}
		protected override Color GetItemGradientBegin(bool pressed, bool selected)
		{
			if (pressed && selected)
				return Color.FromArgb(255, 189, 105);
			if (selected)
				return Color.FromArgb(255, 254, 228);
			if (pressed)
				return Color.FromArgb(255, 217, 170);
			return _itemGradientBegin;
		}
		protected override Color GetItemGradientEnd(bool pressed, bool selected)
		{
			if (pressed && selected)
				return Color.FromArgb(254, 211, 100);
			if (selected)
				return Color.FromArgb(255, 230, 158);
			// Matches the blue theme's values except the pressed-only end color, whose red
			// component is 255 here.
			if (pressed)
				return Color.FromArgb(255, 225, 122);
			return _itemGradientEnd;
		}
	}
}
