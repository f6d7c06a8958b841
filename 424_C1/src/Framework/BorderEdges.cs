using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Defines colors for the edges of an element's border.
    /// </summary>
    [TypeConverter(typeof(BorderEdgesConverter))]
    internal class BorderEdges
    {
        // fields
        Style _style;

        // the actual content of the edges
        Brush _left, _right, _top, _bottom;

        #region ** object model

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderEdges"/> class.
        /// </summary>
        /// <param name="style">The style.</param>
        public BorderEdges(Style style)
        {
            _style = style;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderEdges"/> class.
        /// </summary>
        public BorderEdges()
            : this(null)
        {
        }

        /// <summary>
        /// Gets or sets the color used to paint the left edge of the border.
        /// </summary>
        [Description("Gets or sets the color used to paint the left edge of the border.")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color Left
        {
            get { return Style.ColorFromBrush(_left); }
            set
            {
                // Setting an unchanged color is ignored, so the owning style is notified only on a
                // real change. The comparison goes through the getter, which converts the stored
                // brush back to a color.
                if (value != this.Left)
                {
                    _left = Style.BrushFromColor(value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to paint the top edge of the border.
        /// </summary>
        [Description("Gets or sets the color used to paint the top edge of the border.")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color Top
        {
            get { return Style.ColorFromBrush(_top); }
            set
            {
                if (value != this.Top)
                {
                    _top = Style.BrushFromColor(value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to paint the right edge of the border.
        /// </summary>
        [Description("Gets or sets the color used to paint the right edge of the border.")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color Right
        {
            get { return Style.ColorFromBrush(_right); }
            set
            {
                if (value != this.Right)
                {
                    _right = Style.BrushFromColor(value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to paint the bottom edge of the border.
        /// </summary>
        [Description("Gets or sets the color used to paint the bottom edge of the border.")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color Bottom
        {
            get { return Style.ColorFromBrush(_bottom); }
            set
            {
                if (value != this.Bottom)
                {
                    _bottom = Style.BrushFromColor(value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BorderEdges"/> is empty.
        /// </summary>
        /// <value><c>true</c> if empty; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEmpty
        {
            // True only while no edge has been given a brush. The color getters go through
            // Style.ColorFromBrush rather than returning a stored color.
            get { return _left == null && _right == null && _top == null && _bottom == null; }
        }

        /// <summary>
        /// Returns a copy of this object that is not attached to any style.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public BorderEdges Clone()
        {
            // MemberwiseClone shares the same brush references. The copy is detached from the
            // style so later edits to it never notify the original's owner.
            BorderEdges e = (BorderEdges)this.MemberwiseClone();
            e.Style = null;
            return e;
        }
        #endregion

        // ** object model

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as BorderEdges;
            if (other == null)
                return false;
            // Compares the colors read back from the brushes, not the brush objects, so two
            // instances with separate brushes of the same colors compare equal.
            return
                Left.Equals(other.Left) &&
                Top.Equals(other.Top) &&
                Right.Equals(other.Right) &&
                Bottom.Equals(other.Bottom);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // render the edges
        internal void Render(Graphics g, Rectangle r, Corners c, Thickness t)
        {
            // deflate border rect
            Rectangle rr = t.Deflate(r);

            // render on left
            if (_left != null && t.Left > 0 && c.LeftTop == 0 && c.LeftBottom == 0)
            {
                // Each edge is a quadrilateral between the outer rectangle r and the inner
                // rectangle rr, so the four pieces meet along diagonal joins at the corners. An
                // edge is drawn only when its brush is set, its thickness is positive and both of
                // its corners are square; any rounded corner leaves both edges that touch it
                // unpainted here.
                g.FillPolygon(_left, new Point[] 
                {
                    r.Location, rr.Location,
                    new Point(rr.X, rr.Bottom), new Point(r.X, r.Bottom)
                });
            }

            // render on top
            if (_top != null && t.Top > 0 && c.LeftTop == 0 && c.RightTop == 0)
            {
                // Drawn clockwise from the outer top-left corner to the inner top-left corner,
                // sharing its diagonals with the left and right polygons.
                g.FillPolygon(_top, new Point[]
                {
                    r.Location, new Point(r.Right, r.Y),
                    new Point(rr.Right, rr.Y), rr.Location
                });
            }

            // render on the right
            if (_right != null && t.Right > 0 && c.RightTop == 0 && c.RightBottom == 0)
            {
                g.FillPolygon(_right, new Point[]
                {
                    new Point(rr.Right, rr.Y), 
                    new Point(r.Right, r.Y),
                    new Point(r.Right, r.Bottom),
                    new Point(rr.Right, rr.Bottom)
                });
            }

            // render on the bottom
            if (_bottom != null && t.Bottom > 0 && c.LeftBottom == 0 && c.RightBottom == 0)
            {
                g.FillPolygon(_bottom, new Point[]
                {
                    new Point(rr.X, rr.Bottom),
                    new Point(rr.Right, rr.Bottom),
                    new Point(r.Right, r.Bottom),
                    new Point(r.X, r.Bottom)
                });
            }
        }

        // object model
        internal Style Style
        {
            get { return _style; }
            set { _style = value; }
        }
        private void OnPropertyChanged()
        {
            // Instances built with the parameterless constructor, or produced by Clone, have no
            // style, so their changes notify no one.
            if (_style != null)
            {
                _style.OnPropertyChanged();
            }
        }
    }
}
