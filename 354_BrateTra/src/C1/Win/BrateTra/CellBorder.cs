/*
 * Exposes a style's "Border" attribute as separate style, direction, color and width properties
 * that a designer can edit. The constructor reads the current border object from the owning Style
 * into cached fields through LoadFromStyle. Each property setter that gets a changed value updates
 * its field and calls SaveToStyle, which builds a new border object from all the fields and stores
 * it back under "Border". The fields are therefore a cache that matches the style only right after
 * a load or a save. The nested DottedBorder and DoubleBorder are border kinds that this mapping
 * both creates and recognises when reading back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Util.Localization;
using C1.Win.BrateTra.Util.Queries;
using C1.Win.BrateTra.Util.Styles;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Describes the border of the <see cref="SellaRex"/> instance.
	/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public class CellBorder
	{
		/// <summary>
		/// The Style whose "Border" attribute this object reads from and rewrites; every accepted
		/// property change is written back to it.
		/// </summary>
		internal C1.Win.BrateTra.Util.Styles.Style ownerStyle;
		internal BorderStyleEnum borderStyle;
		internal BorderDirEnum direction;
		internal Color color;
		/// <summary>
		/// SaveToStyle uses the horizontal and vertical widths in place of width only when
		/// direction is BothDifferent; the per-edge colors are always passed to the new border,
		/// which is flagged to use them only in that case.
		/// </summary>
		internal Color horizontalColor;
		internal Color verticalColor;
		internal int width;
		internal int horizontalWidth;
		internal int verticalWidth;

		internal CellBorder(C1.Win.BrateTra.Util.Styles.Style style)
		{
			// ownerStyle must be assigned before LoadFromStyle runs, because LoadFromStyle reads
			// the border from it.
			ownerStyle = style;
			LoadFromStyle();
		}

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		/// <value>
		/// Any of the <see cref="BorderStyleEnum"/> values. The default is BorderStyleEnum.Flat.
		/// </value>
		[
		C1Description("Bdr.Style", "Gets or sets the border style."),
		DefaultValue(BorderStyleEnum.Flat), 
		RefreshProperties(RefreshProperties.Repaint)
		]
		public BorderStyleEnum Style
		{
			get
			{
				return borderStyle;
			}
			set
			{
				// Skipping unchanged values avoids rebuilding and replacing the style's border
				// object on redundant assignments; every setter below follows the same rule.
				if (borderStyle == value)
				{
					return;
				}
				borderStyle = value;
				SaveToStyle();
			}
		}

        /// <summary>
        /// Gets or sets the border direction.
        /// </summary>
        /// <value>
        /// Any of the <see cref="BorderDirEnum"/> values. The default is BorderDirEnum.Both.
        /// </value>
        [
        C1Description("Bdr.Direction", "Gets or sets the border direction."),
        DefaultValue(BorderDirEnum.Both),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public BorderDirEnum Direction
        {
            get
            {
                return direction;
            }
            set
            {
                if (direction == value)
                {
                    return;
                }
                // Direction also decides which widths SaveToStyle uses, which edges get the 0/1
                // flags, and whether the new border is flagged for alternate brushes.
                direction = value;
                SaveToStyle();
            }
        }

        /// <summary>Gets or sets the border color (except for 3D borders).
        /// </summary>        
        [
        C1Description("Bdr.Color", "Gets or sets the border color (except for 3D borders)."),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                if (color == value) return;
                // For Raised, Inset, Groove and Fillet the saved border is built without any
                // color, so the value is kept in the field but has no effect on those kinds.
                color = value;
                SaveToStyle();
            }
        }

        /// <summary>Border edges color (except for 3D borders) in case when <see cref="Direction"/> property is set to BorderDirEnum.BothDifferent.
        /// </summary>
        [
        C1Description("Bdr.HorizontalColor", "The horizontal border edges color (except for 3D borders) when Direction property is set to BorderDirEnum.BothDifferent."),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public Color HorizontalColor
        {
            get
            {
                return horizontalColor;
            }
            set
            {
                if (horizontalColor == value) return;
                horizontalColor = value;
                SaveToStyle();
            }
        }

        /// <summary>Border edges color (except for 3D borders) in case when <see cref="Direction"/> property is set to BorderDirEnum.BothDifferent.
        /// </summary>
        [
        C1Description("Bdr.VerticalColor", "The vertical border edges color (except for 3D borders) when Direction property is set to BorderDirEnum.BothDifferent."),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public Color VerticalColor
        {
            get
            {
                return verticalColor;
            }
            set
            {
                if (verticalColor == value) return;
                verticalColor = value;
                SaveToStyle();
            }
        }

		/// <summary>Gets or sets the border width (except for 3D borders).
		/// </summary>
		/// <value>
		/// The default value is 1.
		/// </value>
		[
		C1Description("Bdr.Width", "Gets or sets the border width (except for 3D borders)."),
		DefaultValue(1),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				if (width == value) return;
				// Width is passed as the overall maximum margin to the Flat, Double and Dotted
				// borders; the other 3D kinds ignore it.
				width = value;
				SaveToStyle();
			}
		}

        /// <summary>Border edges width (except for 3D borders) in case when <see cref="Direction"/> property is set to BorderDirEnum.BothDifferent.
        /// </summary>
        /// <value>
        /// The default value is 1.
        /// </value>
        [
        C1Description("Bdr.HorizontalWidth", "The horizontal border edges width (except for 3D borders)in case when Direction property is set to BorderDirEnum.BothDifferent."),
        DefaultValue(1),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public int HorizontalWidth
        {
            get
            {
                return horizontalWidth;
            }
            set
            {
                if (horizontalWidth == value) return;
                // Read by SaveToStyle only when Direction is BothDifferent, where it becomes the
                // bottom edge width bh.
                horizontalWidth = value;
                SaveToStyle();
            }
        }

        /// <summary>Border edges width (except for 3D borders) in case when <see cref="Direction"/> property is set to BorderDirEnum.BothDifferent.
        /// </summary>
        /// <value>
        /// The default value is 1.
        /// </value>
        [
        C1Description("Bdr.VerticalWidth", "The vertical border edges width (except for 3D borders) in case when Direction property is set to BorderDirEnum.BothDifferent."),
        DefaultValue(1),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public int VerticalWidth
        {
            get
            {
                return verticalWidth;
            }
            set
            {
                if (verticalWidth == value) return;
                // Read by SaveToStyle only when Direction is BothDifferent, where it becomes the
                // right edge width bv.
                verticalWidth = value;
                SaveToStyle();
            }
        }

        /// <summary>
        /// Rebuilds every cached field from the style's current border by mapping its runtime type
        /// back to a BorderStyleEnum value. The fields are first reset to black and width 1, so
        /// kinds that carry no color or width (None and the 3D kinds) read back with those
        /// defaults.
        /// </summary>
        internal void LoadFromStyle()
        {
            // The attribute is cast directly to FlatBorder, so the style's border must be a
            // FlatBorder or a subclass of it.
            FlatBorder b = (FlatBorder)ownerStyle.GetAttribute("Border");

            color = Color.Black;
            width = 1;
            horizontalWidth = verticalWidth = width;
			horizontalColor = verticalColor = Color.Black;

			if (b is NoneBorder)
			{
				borderStyle = BorderStyleEnum.None;
			}
			else if (b is RaisedBorder)
			{
                borderStyle = BorderStyleEnum.Raised;
			}
			else if (b is InsetBorder)
			{
                borderStyle = BorderStyleEnum.Inset;
			}
			else if (b is GrooveBorder)
			{
                borderStyle = BorderStyleEnum.Groove;
			}
			else if (b is FilletBorder)
			{
                borderStyle = BorderStyleEnum.Fillet;
			}
            else if (b is DottedBorder)
            {
                borderStyle = BorderStyleEnum.Dotted;
                // A dotted border keeps its colors in its own fields; the width stays at the
                // default 1 because its margins are not read back here.
                color = ((DottedBorder)b).primaryColor;
                horizontalColor = ((DottedBorder)b).horizontalColor;
                verticalColor = ((DottedBorder)b).verticalColor;
            }
            else if (b is DoubleBorder)
            {
                borderStyle = BorderStyleEnum.Double;
                // A double border keeps its color and widths on its outer flat border, so b is
                // replaced by that border; the direction checks below also read this outer border.
                b = ((DoubleBorder)b).Outer;

                // A null brush reads back as black.
                SolidBrush brush = (SolidBrush)b.FillBrush;
				color = brush != null ? brush.Color : Color.Black;
                // MaxMargin is the overall width, and the bottom and right margins are the
                // horizontal and vertical widths, mirroring how SaveToStyle passes bh and bv.
                width = b.MaxMargin;
				horizontalWidth = b.Margins.Bottom;
                verticalWidth = b.Margins.Right;
                brush = (SolidBrush)b.HighlightBrush;
                horizontalColor = brush != null ? brush.Color : Color.Black;
                brush = (SolidBrush)b.ShadowBrush;
                verticalColor = brush != null ? brush.Color : Color.Black;
            }
            else
            {
                borderStyle = BorderStyleEnum.Flat;
                // Any other kind is treated as flat; the fill brush is cast and read without a
                // null check, so it must be a non-null SolidBrush.
                color = ((SolidBrush)b.FillBrush).Color;
                width = b.MaxMargin;
				horizontalWidth = b.Margins.Bottom;
                verticalWidth = b.Margins.Right;
                SolidBrush brush = (SolidBrush)b.HighlightBrush;
                horizontalColor = brush != null ? brush.Color : Color.Black;
                brush = (SolidBrush)b.ShadowBrush;
                verticalColor = brush != null ? brush.Color : Color.Black;
            }

			// Direction starts from the alternate-brush flag and is then narrowed by which margins
			// exist: right 2 with bottom 0 gives Vertical, right 0 with bottom 3 gives Horizontal,
			// and both non-zero keep Both or BothDifferent.
			direction = b.UseAlternateBrushes ? BorderDirEnum.BothDifferent : BorderDirEnum.Both;
            Margins _borderMargins = b.CloneMargins();
            if ((_borderMargins.Right > 0) && (_borderMargins.Bottom == 0))
            {
                direction = BorderDirEnum.Vertical;
            }
            if ((_borderMargins.Right == 0) && (_borderMargins.Bottom > 0))
            {
                direction = BorderDirEnum.Horizontal;
            }
            // If the margins turned a BothDifferent direction into a single edge, the flag on the
            // border object itself is cleared so it agrees with the loaded direction.
            if (b.UseAlternateBrushes && (direction != BorderDirEnum.BothDifferent))
            {
                b.UseAlternateBrushes = false;
            }
        }

        /// <summary>
        /// Builds a new border object from the cached fields and makes it the owner style's
        /// "Border" attribute.
        /// </summary>
        internal void SaveToStyle()
        {
            bool differentBorders = (direction == BorderDirEnum.BothDifferent);
            // bh and bv are the bottom and right edge widths: zero for the edge the direction
            // excludes, the per-edge width for BothDifferent, and width otherwise. For example,
            // Horizontal with width 2 gives bh 2 and bv 0, and BothDifferent with widths 3 and 1
            // gives bh 3 and bv 1.
            int bh = (direction == BorderDirEnum.Vertical) ? 0 : (differentBorders ? horizontalWidth : width);
            int bv = (direction == BorderDirEnum.Horizontal) ? 0 : (differentBorders ? verticalWidth : width);
            // _2D and _2DV are 0/1 flags for the bottom and right edges, used by the fixed-size
            // kinds; Vertical drops the bottom edge and Horizontal drops the right edge.
            int _2D = ((direction == BorderDirEnum.Vertical) ? 0 : 1);
            int _2DV = ((direction == BorderDirEnum.Horizontal) ? 0 : 1);
            FlatBorder bs = null;
            switch (borderStyle)
            {
                case BorderStyleEnum.None:
                    bs = new NoneBorder();
                    break;
                case BorderStyleEnum.Flat:
                    // The flat border gets all three colors, the edge widths bv and bh, and width
                    // as its maximum.
                    bs = new FlatBorder(color, horizontalColor, verticalColor, 0, bv, 0, bh, width);
                    break;
                case BorderStyleEnum.Raised:
                    bs = new RaisedBorder(_2D, _2DV);
                    break;
                case BorderStyleEnum.Inset:
                    bs = new InsetBorder(_2D, _2DV);
                    break;
                case BorderStyleEnum.Groove:
                    bs = new GrooveBorder(_2D, _2DV);
                    break;
                case BorderStyleEnum.Fillet:
                    bs = new FilletBorder(_2D, _2DV);
                    break;
                case BorderStyleEnum.Double:
                    // bh goes to the constructor's bottom parameter and bv to its right parameter,
                    // and differentBorders becomes the inner flat border's flag.
                    bs = new DoubleBorder(color, horizontalColor, verticalColor, bh, bv, width, differentBorders);
                    break;
                case BorderStyleEnum.Dotted:
                    // The dotted border gets the 0/1 edge flags rather than the widths, so each
                    // present edge has size 1, while width becomes its MaxMargin.
                    bs = new DottedBorder(color, horizontalColor, verticalColor, _2D, _2DV, width);
                    break;
            }
            // The flag is set only for BothDifferent, which is how LoadFromStyle later recognises
            // BothDifferent.
            bs.UseAlternateBrushes = differentBorders;
            // Replacing the attribute is the one step through which edits made here reach the
            // style.
            ownerStyle.SetAttribute("Border", bs, true);
        }

        /// <summary>
        /// Pen-drawn border for the Dotted style, whose lines use DashStyle.Dot along the bottom
        /// and right edges of a cell. It also keeps its three colors in fields so LoadFromStyle can
        /// read them back.
        /// </summary>
        internal class DottedBorder : PenBorder
        {
            private bool disposed;
            internal Color primaryColor;
            internal Color horizontalColor;
            internal Color verticalColor;

            public DottedBorder(Color color, int bottom, int right)
            {
                // Single-color form: all three colors are the same, and MaxMargin is the larger of
                // the two edge sizes.
                primaryColor = horizontalColor = verticalColor = color;
                BorderPen = new Pen(color);
                BorderPen.DashStyle = DashStyle.Dot;
                this.Margins = new Margins(0, right, 0, bottom);
                this.MaxMargin = Math.Max(this.Margins.Right, this.Margins.Bottom);
            }

            public DottedBorder(Color color, Color horizontalColor, Color verticalColor, int bottom, int right, int maxMargin)
            {
                primaryColor = color;
                BorderPen = new Pen(color);
                BorderPen.DashStyle = DashStyle.Dot;
                this.horizontalColor = horizontalColor;
                // The PenBorder member UseAlternateBrushes holds the horizontal pen here, while
                // the flag of the same name is reached through a cast to FlatBorder in Draw; both
                // extra pens copy the main pen's width.
                base.UseAlternateBrushes = new Pen(horizontalColor, BorderPen.Width);
                base.UseAlternateBrushes.DashStyle = DashStyle.Dot;
                this.verticalColor = verticalColor;
                ShadowPen = new Pen(verticalColor, BorderPen.Width);
                ShadowPen.DashStyle = DashStyle.Dot;
                this.Margins = new Margins(0, right, 0, bottom);
                this.MaxMargin = maxMargin;
            }

            /// <summary>
            /// Builds one polyline along the bottom edge and then up the right edge, shifted by one
            /// pixel onto the last row and column. For example, bounds X 10, Y 20, width 30, height
            /// 40 give the points (9,59), (39,59) and (39,19).
            /// </summary>
            public override void Draw(Graphics g, Rectangle bounds, bool firstFlag, bool swapPens, bool lastFlag = false, DrawColorMode mode = DrawColorMode.Color)
            {
                List<Point> points = null;
                bool hasBottom = false;
                bool hasRight = false;
                if (this.Margins.Bottom > 0)
                {
                    points = new List<Point>()
                    {
                        new Point(bounds.X - 1, bounds.Bottom - 1),
                        new Point(bounds.Right - 1, bounds.Bottom - 1)
                    };
                    hasBottom = true;
                }
                if (this.Margins.Right > 0)
                {
                    if (points != null)
                    {
                        points.Add(new Point(bounds.Right - 1, bounds.Y - 1));
                    }
                    else
                    {
                        points = new List<Point>()
                        {
                            new Point(bounds.Right - 1, bounds.Bottom - 1),
                            new Point(bounds.Right - 1, bounds.Y - 1)
                        };
                    }
                    hasRight = true;
                }
                // Without a bottom or a right margin there is nothing to draw.
                if (points == null)
                {
                    return;
                }
                // Without the alternate-brush flag the whole polyline is drawn in a single call
                // with the main pen.
                if (!((FlatBorder)this).UseAlternateBrushes)
                {
                    if (mode == DrawColorMode.Grayscale)
                    {
                        // Grayscale mode draws with converted pens that are disposed right after
                        // drawing.
                        using (Pen pen = GrayscaleHelper.ToGrayscalePen(BorderPen))
                        {
                            g.DrawLines(pen, points.ToArray());
                        }
                    }
                    else
                    {
                        g.DrawLines(BorderPen, points.ToArray());
                    }
                    return;
                }
                if (mode == DrawColorMode.Grayscale)
                {
                    using (Pen horizontalPen = GrayscaleHelper.ToGrayscalePen(base.UseAlternateBrushes))
                    {
                        using (Pen verticalPen = GrayscaleHelper.ToGrayscalePen(ShadowPen))
                        {
                            // With both edges, points[1] to points[2] is the right edge, drawn
                            // with the vertical pen, and points[0] to points[1] is the bottom
                            // edge, drawn with the horizontal pen; swapPens exchanges the two
                            // pens.
                            if (hasRight && hasBottom)
                            {
                                g.DrawLine(swapPens ? horizontalPen : verticalPen, points[1], points[2]);
                                g.DrawLine(swapPens ? verticalPen : horizontalPen, points[0], points[1]);
                            }
                            else if (hasRight)
                            {
                                // With only one edge, the list holds just that edge's two points.
                                g.DrawLine(swapPens ? horizontalPen : verticalPen, points[0], points[1]);
                            }
                            else if (hasBottom)
                            {
                                g.DrawLine(swapPens ? verticalPen : horizontalPen, points[0], points[1]);
                            }
                        }
                    }
                    return;
                }
                if (hasRight && hasBottom)
                {
                    g.DrawLine(swapPens ? base.UseAlternateBrushes : ShadowPen, points[1], points[2]);
                    g.DrawLine(swapPens ? ShadowPen : base.UseAlternateBrushes, points[0], points[1]);
                }
                else if (hasRight)
                {
                    g.DrawLine(swapPens ? base.UseAlternateBrushes : ShadowPen, points[0], points[1]);
                }
                else if (hasBottom)
                {
                    g.DrawLine(swapPens ? ShadowPen : base.UseAlternateBrushes, points[0], points[1]);
                }
            }

            protected override void Dispose(bool disposing)
            {
                // The flag makes repeated Dispose calls return early; the main pen is disposed
                // here before the call chains to the base.
                if (disposed)
                {
                    return;
                }
                if (disposing && BorderPen != null)
                {
                    BorderPen.Dispose();
                }
                disposed = true;
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Composite border for the Double style: an inner NoneBorder plus an appended flat border
        /// that carries the colors and widths, which LoadFromStyle reads back through Outer.
        /// </summary>
        internal class DoubleBorder : CompositeBorder
        {
            public DoubleBorder(Color color, int bottom, int right, bool useAlternateBrushes = false)
            {
                // The inner border gets size 1 on each edge whose width is positive; for example,
                // bottom 3 and right 0 give an inner bottom of 1 and an inner right of 0.
                int hasBottom = bottom > 0 ? 1 : 0;
                int hasRight = right > 0 ? 1 : 0;
                Inner = new NoneBorder(0, hasRight, 0, hasBottom);
                AppendBorder(new FlatBorder(color, right, right, bottom, bottom) { UseAlternateBrushes = useAlternateBrushes });
            }

            public DoubleBorder(Color color, Color horizontalColor, Color verticalColor, int bottom, int right, int width, bool useAlternateBrushes = false)
            {
                int hasBottom = bottom > 0 ? 1 : 0;
                int hasRight = right > 0 ? 1 : 0;
                Inner = new NoneBorder(0, hasRight, 0, hasBottom);
                AppendBorder(new FlatBorder(color, horizontalColor, verticalColor, right, right, bottom, bottom, width) { UseAlternateBrushes = useAlternateBrushes });
            }
        }
	}
}
