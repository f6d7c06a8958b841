/*
 * Exposes a style's "Border" attribute as four editable properties (style, direction, color,
 * width) and converts between them and the border objects the style holds. The constructor decodes
 * the current border once through GetCellBorder. Each property setter that changes a value
 * rebuilds a border in SetBorder and writes it back to the style, so the style is the real stored
 * state and the fields are a decoded view of it. Two nested border types supply the dotted and
 * double looks and keep enough data (a color, an inner border) for GetCellBorder to read the
 * properties back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Drawing.Printing;
namespace C1.Win.BrateTra
{
	/// <summary>
	/// The <see cref="CellBorder"/> class defines borders of cell.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CellBorder
	{
		/// <summary>
		/// The style that owns the border; the four fields below mirror its "Border" attribute and
		/// are rewritten into it by SetBorder.
		/// </summary>
		internal Util.Styles.Style _style;
		internal BorderStyleEnum _borderStyle;
		internal BorderDirEnum _dir;
		internal Color _color;
		internal int _width;

		internal CellBorder(C1.Win.BrateTra.Util.Styles.Style style)
		{
			_style = style;
			// Decodes the existing border so the properties start out matching what the style
			// already draws.
			GetCellBorder();
		}

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		[C1Description("Bdr.Style", "Gets or sets the border style.")]
		[DefaultValue(BorderStyleEnum.Flat)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public BorderStyleEnum Style
		{
			get { return _borderStyle; }
			set
			{
				// Returning on an equal value avoids rebuilding the border and resetting the style
				// attribute when nothing changed; the other setters follow the same pattern.
				if (_borderStyle == value)
					return;
				_borderStyle = value;
				SetBorder();
			}
		}

		/// <summary>
		/// Gets or sets the border direction.
		/// </summary>
		[C1Description("Bdr.Direction", "Gets or sets the border direction.")]
		[DefaultValue(BorderDirEnum.Both)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public BorderDirEnum Direction
		{
			get { return _dir; }
			set
			{
				if (_dir == value)
					return;
				_dir = value;
				SetBorder();
			}
		}

		/// <summary>
		/// Gets or sets the border color (except for 3D borders).
		/// </summary>
		[C1Description("Bdr.Color", "Gets or sets the border color (except for 3D borders).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color == value)
					return;
				_color = value;
				SetBorder();
			}
		}

		/// <summary>
		/// Gets or sets the border width (except for 3D borders).
		/// </summary>
		[C1Description("Bdr.Width", "Gets or sets the border width (except for 3D borders).")]
		[DefaultValue(1)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Width
		{
			get { return _width; }
			set
			{
				if (_width == value)
					return;
				_width = value;
				SetBorder();
			}
		}

		internal void GetCellBorder()
		{
			C1.Win.BrateTra.Util.Styles.Border border
				= (C1.Win.BrateTra.Util.Styles.Border)_style.GetAttribute("Border");
			// Black and 1 stay as the values for None and the 3D looks, which carry no color or
			// width of their own.
			_color = Color.Black;
			_width = 1;
			if (border is C1.Win.BrateTra.Util.Styles.BorderEmpty)
				_borderStyle = BorderStyleEnum.None;
			else if (border is C1.Win.BrateTra.Util.Styles.BorderRaised)
				_borderStyle = BorderStyleEnum.Raised;
			else if (border is C1.Win.BrateTra.Util.Styles.BorderInset)
				_borderStyle = BorderStyleEnum.Inset;
			else if (border is C1.Win.BrateTra.Util.Styles.BorderGroove)
				_borderStyle = BorderStyleEnum.Groove;
			else if (border is C1.Win.BrateTra.Util.Styles.BorderFillet)
				_borderStyle = BorderStyleEnum.Fillet;
			else if (border is GridBorderDotted)
			{
				_borderStyle = BorderStyleEnum.Dotted;
				_color = ((GridBorderDotted)border)._color;
			}
			else if (border is GridBorderDouble)
			{
				_borderStyle = BorderStyleEnum.Double;
				// Color and width come from the inner border of the compound, since the outer part
				// is an empty spacer.
				border = ((GridBorderDouble)border)._inner;
				SolidBrush b = (SolidBrush)border._brush;
				_color = b != null ? b.Color : Color.Black;
				_width = Math.Max(border._insets.Right, border._insets.Bottom);
			}
			else
			{
				// Any border not matched above is read as Flat, and its brush is cast to
				// SolidBrush.
				_borderStyle = BorderStyleEnum.Flat;
				_color = ((SolidBrush)border._brush).Color;
				_width = Math.Max(border._insets.Right, border._insets.Bottom);
			}
			_dir = BorderDirEnum.Both;
			// Direction follows which edges have thickness: right only gives Vertical, bottom only
			// gives Horizontal, and both or neither leave Both.
			Margins m = border.GetInsets();
			if (m.Right > 0 && m.Bottom == 0)
				_dir = BorderDirEnum.Vertical;
			if (m.Right == 0 && m.Bottom > 0)
				_dir = BorderDirEnum.Horizontal;
		}

		internal void SetBorder()
		{
			// v and h drop the edge a direction excludes and keep the width on the other; vw and
			// hw make the same choice as 0 or 1 for styles with one-pixel lines. Example:
			// Direction Vertical, Width 2 gives v=0, h=2, vw=0, hw=1.
			int v = (_dir == BorderDirEnum.Vertical) ? 0 : _width;
			int h = (_dir == BorderDirEnum.Horizontal) ? 0 : _width;
			int vw = (_dir == BorderDirEnum.Vertical) ? 0 : 1;
			int hw = (_dir == BorderDirEnum.Horizontal) ? 0 : 1;
			C1.Win.BrateTra.Util.Styles.Border border = null;
			switch (_borderStyle)
			{
				case BorderStyleEnum.None:
					border = new C1.Win.BrateTra.Util.Styles.BorderEmpty();
					break;
				case BorderStyleEnum.Flat:
					border = new C1.Win.BrateTra.Util.Styles.Border(_color, 0, h, 0, v);
					break;
				case BorderStyleEnum.Raised:
					border = new C1.Win.BrateTra.Util.Styles.BorderRaised(vw, hw);
					break;
				case BorderStyleEnum.Inset:
					border = new C1.Win.BrateTra.Util.Styles.BorderInset(vw, hw);
					break;
				case BorderStyleEnum.Groove:
					border = new C1.Win.BrateTra.Util.Styles.BorderGroove(vw, hw);
					break;
				case BorderStyleEnum.Fillet:
					border = new C1.Win.BrateTra.Util.Styles.BorderFillet(vw, hw);
					break;
				case BorderStyleEnum.Double:
					border = new GridBorderDouble(_color, v, h);
					break;
				case BorderStyleEnum.Dotted:
					// Passing (vw, hw) makes the right inset hw and the bottom inset vw, so
					// Vertical yields right 1 and bottom 0, which GetCellBorder reads back as
					// Vertical.
					border = new GridBorderDotted(_color, vw, hw);
					break;
			}
			_style.SetAttribute("Border", border, true);
		}

		#region Grid's borders

		internal class GridBorderDotted : C1.Win.BrateTra.Util.Styles.BorderPen
		{
			internal Color _color;

			public GridBorderDotted(Color color, int horz, int vert)
			{
				_color = color;
				Pen = new Pen(color);
				Pen.DashStyle = DashStyle.Dot;
				// Margins takes left, right, top, bottom, so only the right and bottom edges get
				// thickness, and Render draws just those edges.
				_insets = new Margins(0, vert, 0, horz);
			}

			public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false, DrawColorMode colorMode = DrawColorMode.Color)
			{
				// draw the line
				List<Point> pts = null;
				// Points run along the bottom edge from left to right, then up the right edge, so
				// with both edges set one polyline draws an L through the bottom-right corner.
				if (_insets.Bottom > 0)
					pts = new List<Point> 
					{ 
						new Point(r.X - 1, r.Bottom - 1),
						new Point(r.Right - 1, r.Bottom - 1),
					};
				if (_insets.Right > 0)
				{
					if (pts != null)
						pts.Add(new Point(r.Right - 1, r.Y - 1));
					else
						pts = new List<Point>
							{ 
								new Point(r.Right - 1, r.Bottom - 1),
								new Point(r.Right - 1, r.Y - 1),
							};
				}
				if (colorMode == DrawColorMode.Grayscale)
				{
					// The grayscale pen is disposed right after drawing, while the stored Pen is
					// kept for later renders.
					using (Pen p = Util.RenderUtils.ConvertToGrayscale(Pen))
					{
						g.DrawLines(p, pts.ToArray());
					}
				}
				else
					g.DrawLines(Pen, pts.ToArray());
			}

			private bool _disposed;
			protected override void Dispose(bool disposing)
			{
				// The flag makes repeated Dispose calls release the pen only once.
				if (_disposed)
					return;
				if (disposing && Pen != null)
					Pen.Dispose();
				_disposed = true;
				base.Dispose(disposing);
			}
		}

		internal class GridBorderDouble : C1.Win.BrateTra.Util.Styles.BorderCompound
		{
			public GridBorderDouble(Color color, int horz, int vert)
			{
				// Any nonzero thickness on a side becomes a one-pixel gap in the empty outer
				// border, while the inner border carries the given widths.
				int h = (horz > 0) ? 1 : 0;
				int v = (vert > 0) ? 1 : 0;
				_outer = new C1.Win.BrateTra.Util.Styles.BorderEmpty(0, v, 0, h);
				AddInner(new C1.Win.BrateTra.Util.Styles.Border(color, vert, vert, horz, horz));
			}
		}
		#endregion
	}
}
