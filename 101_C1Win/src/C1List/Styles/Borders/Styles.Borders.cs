/*
 * Border objects that paint a frame inside a cell rectangle, using a Margins value as the width of
 * each side. BorderBase fills four edge strips with a solid brush. CompositeBorder nests borders
 * by painting an outer one, then painting an inner one inside the outer's inset rectangle; its
 * margins are the sums of both. BevelSideBorder draws trapezoid sides, and the bevel borders pair
 * a dark-shaded and a light-shaded BevelSideBorder derived from one base color. GetMargins and
 * SetMargins copy the Margins object, so callers never share a border's own instance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Win.C1List.Styles.Borders
{

	/// <summary>
	/// Base class used for border types.
	/// For internal consumption only.
	/// </summary>
	internal class BorderBase
	{
		/// <summary>
		/// A null brush makes Paint draw nothing, so such a border only takes up space.
		/// </summary>
		protected Brush Brush = null;
		/// <summary>
		/// Widths in pixels, built in the Margins constructor order left, right, top, bottom.
		/// </summary>
		protected Margins Margins = new Margins(0, 0, 0, 0);
		protected BorderTypeEnum BorderKind = BorderTypeEnum.None;
		
		public BorderBase()
		{
		}
		public BorderBase(Brush brush, int thickness)
		{
			Brush = brush;
			Margins = new Margins(thickness, thickness, thickness, thickness);
		}
		public BorderBase(Brush brush, int left, int right, int top, int bottom)
		{
			Brush = brush;
			Margins = new Margins(left, right, top, bottom);
		}
		public BorderBase(Color color, int thickness) {
			Brush = new SolidBrush(color);
			Margins = new Margins(thickness, thickness, thickness, thickness);
		}
		public BorderBase(Color color, int left, int right, int top, int bottom) {
			Brush = new SolidBrush(color);
			Margins = new Margins(left, right, top, bottom);
		}
		/// <summary>
		/// Passes the rectangle and a copy of this border's margins to StyleContext.InnerRect.
		/// </summary>
		public Rectangle InsetRectangle(Rectangle a) {
			// return normalized rectangle
			Margins r = GetMargins();
			return C1.Win.C1List.Styles.StyleContext.InnerRect(a, r);
		}
		
		public virtual bool HasBrush() {
			return (Brush != null);
		}

		public virtual Margins GetMargins() {
			return (Margins)(Margins.Clone());
		}
		internal virtual void SetMargins(Margins a) {
			Margins = (Margins)a.Clone();
		}
		public BorderTypeEnum Kind {
			get { return this.BorderKind; }
		}
		
		/// <summary>
		/// Assumes any brush is a SolidBrush, since every brush assigned in this file is one.
		/// </summary>
		internal Color GetColor() {
			if (Brush == null) {
				return Color.Empty;
			} 
			return ((SolidBrush)Brush).Color;
		}
		internal virtual void SetColor(Color a) {
			Brush = new SolidBrush(a);
		}
		/// <summary>
		/// Sides wider than the rectangle are clamped to its width or height. Example: in a 10x4
		/// rectangle, margins 2,2,6,6 become 2,2,4,4. Corner pixels are filled by both adjoining
		/// strips.
		/// </summary>
		public virtual void Paint(Graphics a, Rectangle b) {
			int c = b.Width;
			int e = b.Height;
			if (Brush == null || c <= 0 || e <= 0) {
				return;
			}
			Margins f = GetMargins();
			if (f.Left > c) {
				f.Left = c;
			}
			if (f.Right > c) {
				f.Right = c;
			}
			if (f.Top > e) {
				f.Top = e;
			}
			if (f.Bottom > e) {
				f.Bottom = e;
			}
			
			// Example: rectangle (0,0,20,10) with margins 1,2,3,4 fills left x0 w1 h10, top y0 w20
			// h3, right x18 w2 h10, and bottom y6 w20 h4.
			if (f.Left > 0) {
				a.FillRectangle(Brush, b.X, b.Y, f.Left, b.Height);
			}
			if (f.Top > 0) {
				a.FillRectangle(Brush, b.X, b.Y, b.Width, f.Top);
			}
			if (f.Right > 0) {
				a.FillRectangle(Brush, b.X + b.Width - f.Right, b.Y,
					f.Right, b.Height);
			}
			if (f.Bottom > 0) {
				a.FillRectangle(Brush,
					b.X,
					b.Y + b.Height - f.Bottom,
					b.Width, f.Bottom);
			}
		}
	}

	/// <summary>
	/// Empty spacing border with variable weight.
	/// </summary>
	internal class SpacerBorder : BorderBase
	{
		/// <summary>
		/// Has no brush, so its Paint returns at once and it only adds its thickness to the
		/// margins.
		/// </summary>
		public SpacerBorder(int thickness)
		{
			this.Margins = new Margins(thickness, thickness, thickness, thickness);
			this.BorderKind = BorderTypeEnum.Flat;
		}
		public SpacerBorder(int left, int right, int top, int bottom)
		{
			this.Margins = new Margins(left, right, top, bottom);
		}
	}
	
	/// <summary>
	/// Flat border with variable weight.
	/// </summary>
	internal class FlatBorder : BorderBase
	{
		public FlatBorder(Color color, int left, int right, int top, int bottom) : base(color, left, right, top, bottom)
		{
			this.BorderKind = BorderTypeEnum.Flat;
			// The base constructor has already made a brush of Color.Empty; it is replaced with
			// the system dark control color.
			if (color == Color.Empty) {
				Brush = new SolidBrush(SystemColors.ControlDark);
			}
		}
	}
	
	// Composing border
	/// <summary>
	/// General purpose composite border type made of an outer and an inner border.
	/// </summary>
	internal class CompositeBorder : BorderBase
	{
		
		protected BorderBase Outer = null; // outer border
		protected BorderBase Inner = null; // inner border

		protected CompositeBorder() {
		}
		public CompositeBorder(BorderBase outer, BorderBase inner) {
			Outer = outer;
			Inner = inner;
		}
		/// <summary>
		/// The new border goes outside, and any existing outer border becomes its inner part.
		/// </summary>
		public void AddOuter(BorderBase a) {
			Outer = (Outer == null) ? a : new CompositeBorder(a, Outer);
		}
		/// <summary>
		/// Each call nests deeper. Example: with Inner=A, AddInner(B) gives (A,B), and AddInner(C)
		/// gives ((A,B),C), so A, B, C paint from the outside in.
		/// </summary>
		public void AddInner(BorderBase a) {
			Inner = (Inner == null) ? a : new CompositeBorder(Inner, a);
		}
		public override bool HasBrush() {
			return Outer.HasBrush() && Inner.HasBrush();
		}
		/// <summary>
		/// Example for RaisedBorder: outer 0,1,0,1 plus inner 1,0,1,0 gives 1,1,1,1.
		/// </summary>
		public override Margins GetMargins() {	
			Margins r = Outer.GetMargins();
			Margins e = Inner.GetMargins();
			return new Margins(r.Left + e.Left, 
				r.Right + e.Right, 
				r.Top + e.Top, 
				r.Bottom + e.Bottom);
		}
		/// <summary>
		/// Right and bottom go to the outer border, left and top to the inner. The outer's left/top
		/// and the inner's right/bottom keep their old values and still add to GetMargins.
		/// </summary>
		internal override void SetMargins(Margins a) {
			Margins r = Outer.GetMargins();
			Margins e = Inner.GetMargins();
			r.Right = a.Right;
			r.Bottom = a.Bottom;
			e.Left = a.Left;
			e.Top = a.Top;
			Outer.SetMargins(r);
			Inner.SetMargins(e);
		}
		public override void Paint(Graphics a, Rectangle b) {
			Outer.Paint(a, b);
			// The inner border paints inside the outer's margins, so the two layers never overlap.
			b = Outer.InsetRectangle(b);
			Inner.Paint(a, b);
		}
	}
	
	internal class RaisedBorder : CompositeBorder
	{
		public RaisedBorder() 
		{
			// A dark right/bottom outside a light left/top gives a raised look; InsetBorder swaps
			// the two colors.
			Outer = new BorderBase(SystemColors.ControlDark, 0, 1, 0, 1);
			Inner = new BorderBase(SystemColors.ControlLightLight, 1, 0, 1, 0);
			BorderKind = BorderTypeEnum.Raised;
		}
	}
	internal class InsetBorder : CompositeBorder
	{
		public InsetBorder() 
		{
			Outer = new BorderBase(SystemColors.ControlLightLight, 0, 1, 0, 1);
			Inner = new BorderBase(SystemColors.ControlDark, 1, 0, 1, 0);
			BorderKind = BorderTypeEnum.Inset;
		}
	}
	internal class GrooveBorder : CompositeBorder
	{
		public GrooveBorder() 
		{
			// Inset outside Raised, one pixel per side each, so the total width is 2 per side.
			// FilletBorder reverses the order.
			Outer = new InsetBorder();
			Inner = new RaisedBorder();
			BorderKind = BorderTypeEnum.Groove;
		}
	}
	internal class FilletBorder : CompositeBorder
	{
		public FilletBorder() 
		{
			Outer = new RaisedBorder();
			Inner = new InsetBorder();
			BorderKind = BorderTypeEnum.Fillet;
		}
	}
	
	internal class MultiBorder : CompositeBorder
	{
		protected MultiBorder() {
		}
		public MultiBorder(Color color, int levels, int thickness) {
			InitLevels(color, levels, thickness, thickness);
		}
		public MultiBorder(Color color, int levels, int thickness, int spacing) {
			InitLevels(color, levels, thickness, spacing);
		}
		public MultiBorder(Color color, int[] thickness) {
			if (thickness.Length < 3) {
				throw new ArgumentException("BorderMulti needs an array with at least three values.");
			}
			// The first value is the outer line. After it, values are taken in pairs: a spacer
			// width, then a line width. Example: {1,2,1} gives a 1-pixel line, a 2-pixel gap and a
			// 1-pixel line.
			Outer = new BorderBase(color, thickness[0]);
			for (int i=1; i<thickness.Length-1; i=i+2) {
				AddInner(new SpacerBorder(thickness[i]));
				AddInner(new BorderBase(color, thickness[i + 1]));
			}
		}
		/// <summary>
		/// b counts lines. Example: b=3, c=1, e=2 gives an outer line plus two spacer-and-line
		/// pairs, 3 lines and 2 gaps, for 3·1+2·2=7 pixels per side.
		/// </summary>
		protected void InitLevels(Color a, int b, int c, int e) {
			if (b < 2) {
				throw new ArgumentException("BorderMulti needs at least two levels");
			}
			Outer = new BorderBase(a, c);
			while (b > 1) {
				AddInner(new SpacerBorder(e));
				AddInner(new BorderBase(a, c));
				b--;
			}
		}
	}
	internal class DoubleBorder : MultiBorder {
		public DoubleBorder(Color color, int thickness) {
			InitLevels(color, 2, thickness, thickness);
		}
		public DoubleBorder(Color color, int thickness, int spacing) {
			InitLevels(color, 2, thickness, spacing);
		}
	}
	
	// Line with variable weight and visual style
	/// <summary>
	/// Pen Border
	/// </summary>
	internal class PenBorder : BorderBase
	{
		protected Pen Pen = null;
		protected PenBorder() {
		}
		public PenBorder(Pen pen) {
			InitPen(pen);
		}
		protected void InitPen(Pen a) {
			Pen = a;
			// The pen width is truncated to whole pixels and used for all four sides.
			int b = (int)Pen.Width;
			Margins = new Margins(b, b, b, b);
		}
		
		public override bool HasBrush() {
			return false;
		}
		public override void Paint(Graphics a, Rectangle b) {
			// GDI+ strokes are centered on the path, so the rectangle is pulled in by half the
			// width. An odd width loses one more pixel on width and height. Example: width 3
			// insets by 1, then shrinks by 1.
			bool c = ((Margins.Left % 2)!=0);
			int e = Margins.Left / 2;
			b.Inflate(-e, -e);
			if (c) {
				b.Height -= 1;
				b.Width -= 1;
			}
			if ((b.Width <= 0) || (b.Height <= 0)) {
				return;
			}
			a.DrawRectangle(Pen, b);
		}
	}

	internal class DashedBorder : PenBorder {
		public DashedBorder(Color color, int thickness) {
			Pen r = new Pen(color, (float)thickness);
			// This constructor always uses dotted lines.
			r.DashStyle = DashStyle.Dot;
			InitPen(r);
		}
		public DashedBorder(Color color, int thickness, DashStyle style) {
			Pen r = new Pen(color, (float)thickness);
			r.DashStyle = style;
			InitPen(r);
		}

	}
	// Border painted as bevelled sides
	internal class BevelSideBorder : BorderBase
	{
		public BevelSideBorder(Color color, int thickness) : base(color, thickness)
		{
		}
		public BevelSideBorder(Color color, int left, int right, int top, int bottom) : base(color, left, right, top, bottom)
		{
		}
		/// <summary>
		/// Each side is a trapezoid running from the outer corners to the inner corners. Where the
		/// adjoining side has zero width, this side's own width sets the diagonal. Points use
		/// b.Right and b.Bottom, which are X+Width and Y+Height.
		/// </summary>
		public override void Paint(Graphics a, Rectangle b) {
			int c = b.Width;
			int e = b.Height;
			if (Brush == null || c <= 0 || e <= 0) {
				return;
			}
			Margins f = GetMargins();
			if (f.Left > c) {
				f.Left = c;
			}
			if (f.Right > c) {
				f.Right = c;
			}
			if (f.Top > e) {
				f.Top = e;
			}
			if (f.Bottom > e) {
				f.Bottom = e;
			}
			Point[] g = new Point[4];
			int m = 0;
			if (f.Left > 0) {
				m = f.Left;
				g[0].X = b.Left;
				g[0].Y = b.Top;
				g[1].X = g[0].X + m;
				// Example: rectangle (0,0,10,10) with margins 2,0,3,0 gives left side
				// (0,0),(2,3),(2,8),(0,10). The zero bottom falls back to m=2.
				g[1].Y = g[0].Y + (f.Top > 0 ? f.Top : m);
				g[2].X = g[1].X;
				g[2].Y = b.Bottom - ((f.Bottom > 0 ? f.Bottom : m));
				g[3].X = g[0].X;
				g[3].Y = b.Bottom;
				a.FillPolygon(Brush, g);
			}
			if (f.Top > 0) {
				m = f.Top;
				g[0].X = b.Left;
				g[0].Y = b.Top;
				g[1].X = g[0].X + (f.Left > 0 ? f.Left : m);
				g[1].Y = g[0].Y + m;
				g[2].X = b.Right - ((f.Right > 0 ? f.Right : m));
				g[2].Y = g[1].Y;
				g[3].X = b.Right;
				g[3].Y = g[0].Y;
				a.FillPolygon(Brush, g);
			}
			if (f.Right > 0) {
				m = f.Right;
				g[0].X = b.Right;
				g[0].Y = b.Top;
				g[1].X = g[0].X - m;
				g[1].Y = g[0].Y + (f.Top > 0 ? f.Top : m);
				g[2].X = g[1].X;
				g[2].Y = b.Bottom - ((f.Bottom > 0 ? f.Bottom : m));
				g[3].X = g[0].X;
				g[3].Y = b.Bottom;
				a.FillPolygon(Brush, g);
			}
			if (f.Bottom > 0) {
				m = f.Bottom;
				g[0].X = b.Left;
				g[0].Y = b.Bottom;
				g[1].X = g[0].X + (f.Left > 0 ? f.Left : m);
				g[1].Y = g[0].Y - m;
				g[2].X = b.Right - ((f.Right > 0 ? f.Right : m));
				g[2].Y = g[1].Y;
				g[3].X = b.Right;
				g[3].Y = g[0].Y;
				a.FillPolygon(Brush, g);
			}
		}
	}
	

	// Beveled edge border type
	/// <summary>
	/// A composite border that displays a shade on different sides of the outer border and a secondary
	/// shade on the opposite sides of an inner border.
	/// </summary>
	internal class RaisedBevelBorder : CompositeBorder {
		public RaisedBevelBorder() {
			BorderKind = BorderTypeEnum.RaisedBevel;
		}
		
		public RaisedBevelBorder(Color color, int left, int right, int top, int bottom) {
			// The brush keeps the unshaded base color, so GetColor returns it while painting uses
			// the shaded sub-borders.
			Brush = new SolidBrush(color);
			Color r = Color.Empty;
			Color e = Color.Empty;
			GetBevelColors(color, out r, out e);
			// The dark shade goes on right/bottom and the light shade on left/top.
			Outer = new BevelSideBorder(e, 0, right, 0, bottom);
			Inner = new BevelSideBorder(r, left, 0, top, 0);
			BorderKind = BorderTypeEnum.RaisedBevel;
		}
		public RaisedBevelBorder(Color color, int thickness) {
			Brush = new SolidBrush(color);
			Color r = Color.Empty;
			Color e = Color.Empty;
			GetBevelColors(color, out r, out e);
			Outer = new BevelSideBorder(e, 0, thickness, 0, thickness);
			Inner = new BevelSideBorder(r, thickness, 0, thickness, 0);
			BorderKind = BorderTypeEnum.RaisedBevel;
		}

		/// <summary>
		/// Rebuilding both shades keeps the sub-borders matched to the new base color.
		/// </summary>
		internal override void SetColor(Color a) {
			base.SetColor(a);
			Color r = Color.Empty;
			Color e = Color.Empty;
			GetBevelColors(a, out r, out e);
			Outer.SetColor(e); 
			Inner.SetColor(r); 
		}

		private int ClampComponent(int a) {
			if (a < 0) return 0;
			if (a > 255) return 255;
			return a;
		}

		private Color ShiftColor(Color a, int b) {
			Color r = Color.FromArgb(a.A,
				ClampComponent(a.R + b), 
				ClampComponent(a.G + b),
				ClampComponent(a.B + b));
			return r;
		}

		/// <summary>
		/// The shift keeps alpha and clamps each channel to 0–255. Example: (200,100,50) gives
		/// light (255,196,146) and dark (104,4,0). Color.Empty uses system colors instead.
		/// </summary>
		protected void GetBevelColors(Color a, out Color b, out Color c) {
			b = (a == Color.Empty) ? SystemColors.ControlLightLight : ShiftColor(a, 96);
			c = (a == Color.Empty) ? SystemColors.ControlDark : ShiftColor(a, -96);
		}

		/// <summary>
		/// Both halves paint on the full rectangle without insetting, because one covers only
		/// right/bottom and the other only left/top.
		/// </summary>
		public override void Paint(Graphics a, Rectangle b) {
			Outer.Paint(a, b);
			Inner.Paint(a, b);
		}
	}
	
	internal class InsetBevelBorder : RaisedBevelBorder {
		/// <summary>
		/// The implicit base constructor first sets kind RaisedBevel, which is overwritten below.
		/// The shades are swapped, so the light one goes on right/bottom and the dark one on
		/// left/top.
		/// </summary>
		public InsetBevelBorder(Color color, int left, int right, int top, int bottom) {
			Brush = new SolidBrush(color);
			Color r = Color.Empty;
			Color e = Color.Empty;
			GetBevelColors(color, out r, out e);
			Outer = new BevelSideBorder(r, 0, right, 0, bottom);
			Inner = new BevelSideBorder(e, left, 0, top, 0);
			BorderKind = BorderTypeEnum.InsetBevel;
		}
		public InsetBevelBorder(Color color, int thickness) {
			Brush = new SolidBrush(color);
			Color r = Color.Empty;
			Color e = Color.Empty;
			GetBevelColors(color, out r, out e);
			Outer = new BevelSideBorder(r, 0, thickness, 0, thickness);
			Inner = new BevelSideBorder(e, thickness, 0, thickness, 0);
			BorderKind = BorderTypeEnum.InsetBevel;
		}

		/// <summary>
		/// The swapped shade assignment matches this class's constructors.
		/// </summary>
		internal override void SetColor(Color a) {
			base.SetColor(a);
			Color r = Color.Empty;
			Color e = Color.Empty;
			GetBevelColors(a, out r, out e);
			Outer.SetColor(r); 
			Inner.SetColor(e); 
		}
	}

}
