using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
	/// <summary>
	/// Defines border edges that can be painted with different colors.
	/// </summary>
	[TypeConverter(typeof(BorderEdgesConverter))]
	internal class BorderEdges
	{
		#region Fields

		Style _style;

		// brushes that paint each edge
		Brush _left, _right, _top, _bottom;

		#endregion

		#region Interface

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderEdges"/> class.
		/// </summary>
		/// <param name="style">Parent style that is notified of any property changes.</param>
		public BorderEdges(Style style)
		{
			_style = style;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderEdges"/> class.
		/// </summary>
		public BorderEdges()
			: this(null)
		{ }

		/// <summary>
		/// Gets or sets the color used to paint the left edge of the border.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the color used to paint the left edge of the border.")]
		public Color Left
		{
			get
			{
				// A null brush reads back as Transparent through Style.ColorFromBrush, matching
				// the DefaultValue.
				return Style.ColorFromBrush(_left);
			}
			set
			{
				// Comparing against the current colour skips notifying the parent style when
				// nothing changes.
				if (value != Left)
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
			get
			{
				return Style.ColorFromBrush(_top);
			}
			set
			{
				if (value != Top)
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
			get
			{
				return Style.ColorFromBrush(_right);
			}
			set
			{
				if (value != Right)
				{
					_right = Style.BrushFromColor(value);
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the bottom edge of the border.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the color used to paint the bottom edge of the border.")]
		public Color Bottom
		{
			get
			{
				return Style.ColorFromBrush(_bottom);
			}
			set
			{
				if (value != Bottom)
				{
					_bottom = Style.BrushFromColor(value);
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether this object has default values.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			get
			{
				// True only when no edge colour has been set; the default needs no serialization.
				return
					_left == null
					&& _right == null
					&& _top == null
					&& _bottom == null;
			}
		}

		/// <summary>
		/// Gets a deep copy of this object.
		/// </summary>
		/// <returns>A deep copy.</returns>
		public BorderEdges Clone()
		{
			BorderEdges b = (BorderEdges)MemberwiseClone();
			// The copy is detached from the parent style so its changes notify nobody until a
			// style is attached.
			b.Style = null;
			return b;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The reference object to compare.</param>
		/// <returns>true if the specified object is an instance of <see cref="BorderEdges"/> and has the same values as the current object; otherwise, false .</returns>
		public override bool Equals(object obj)
		{
			BorderEdges r = obj as BorderEdges;
			if (r == null)
				return false;

			// Equality compares the four colours, not the brush references.
			return
				Left.Equals(r.Left) &&
				Top.Equals(r.Top) &&
				Right.Equals(r.Right) &&
				Bottom.Equals(r.Bottom);
		}

		/// <summary>
		/// Serves as a hash function for the type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="BorderEdges"/>.</returns>
		public override int GetHashCode()
		{
			// This hash comes from the object identity while Equals compares values, so equal
			// instances may hash differently.
			return base.GetHashCode();
		}

		#endregion
		
		#region Implementation

		/// <summary>
		/// Renders the border using <see cref="BorderEdges"/> object.
		/// </summary>
		/// <param name="g">The target <see cref="Graphics"/>.</param>
		/// <param name="r">The area of the border.</param>
		/// <param name="c">Defines corners.</param>
		/// <param name="t">Defines the thickness of each side of the border.</param>
		internal void Render(Graphics g, Rectangle r, Corners c, Thickness t)
		{
			// rc is the inner rectangle; each edge is the trapezoid between outer and inner
			// corners, so adjacent edges meet on a diagonal.
			Rectangle rc = t.Deflate(r);

			// An edge is drawn only if it has a colour, a positive thickness and square corners at
			// both ends; rounded corners are left to other code.
			if (_left != null
				&& t.Left > 0
				&& c.LeftTop == 0 && c.LeftBottom == 0)
			{
				g.FillPolygon(_left, new Point[] {
					r.Location,
					rc.Location,
					new Point(rc.X, rc.Bottom),
					new Point(r.X, r.Bottom) });
			}

			if (_top != null
				&& t.Top > 0
				&& c.LeftTop == 0 && c.RightTop == 0)
			{
				g.FillPolygon(_top, new Point[] {
					r.Location,
					new Point(r.Right, r.Y),
					new Point(rc.Right, rc.Y),
					rc.Location });
			}

			if (_right != null
				&& t.Right > 0
				&& c.RightTop == 0 && c.RightBottom == 0)
			{
				g.FillPolygon(_right, new Point[] {
					new Point(rc.Right, rc.Y),
					new Point(r.Right, r.Y),
					new Point(r.Right, r.Bottom),
					new Point(rc.Right, rc.Bottom) });
			}

			if (_bottom != null
				&& t.Bottom > 0
				&& c.LeftBottom == 0 && c.RightBottom == 0)
			{
				g.FillPolygon(_bottom, new Point[] {
					new Point(rc.X, rc.Bottom),
					new Point(rc.Right, rc.Bottom),
					new Point(r.Right, r.Bottom),
					new Point(r.X, r.Bottom) });
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Style"/> to receive change notifications.
		/// </summary>
		internal Style Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
			}
		}

		// notify style that a property has changed
		void OnPropertyChanged()
		{
			// Without a parent style, changes are stored but announced to no one.
			if (_style != null)
				_style.OnPropertyChanged();
		}

		#endregion
	}
}
