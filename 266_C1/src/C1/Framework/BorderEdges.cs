using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Represents the edges of a rectangle that can be painted in different
	/// colors.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class is the base element for drawing 
	/// <see cref="Style.BorderColor"/> borders. Other documents may use this
	/// class to draw borders as well.
	/// </para>
	/// <para>
	/// Note: For styles that are part of a style sheet, you should assign
	/// a complete object to the BorderEdges property (instead of assigning
	/// individual colors), or use the constructor that passes a style parameter.
	/// This way XmlEditing will be able to detect style changes and update the
	/// document accordingly.
	/// </para>
	/// </remarks>
	[TypeConverter(typeof(BorderEdgesConverter))]
	public class BorderEdges
	{
		#region ** fields
    /// <summary>
    /// Owner notified on every change. It is null for a detached object, whose setters then notify
    /// nobody.
    /// </summary>
    private Style _style;
    /// <summary>
    /// A null brush means the edge is not painted; IsEmpty and Render both test for null.
    /// </summary>
    private Brush _left; // Brush instead of color
    private Brush _right;
    private Brush _top;
    private Brush _bottom;
		#endregion
		// ---------------------------------------------------------------
		#region ** ctors/dtors

    /// <summary>
    /// Initializes a new instance of the <see cref="BorderEdges"/> class.
    /// </summary>
    /// <param name="style">The <see cref="Style"/> object that owns the BorderEdges object.</param>
		public BorderEdges(Style style)
		{
      // w/pointer
      this._style = style;
    }

    /// <overloads>Initializes a new instance of the <see cref="BorderEdges"/> class.</overloads>
    public BorderEdges() : this(null)
		{
      // nop; defaults are transparent
    }

    ~BorderEdges()
    {
      this._style = null;
      this._left = null;
      this._right = null;
      this._top = null;
      this._bottom = null;
    }

		#endregion
		// ---------------------------------------------------------------
		#region ** object model

    /// <summary>
    /// Gets or sets the color used to paint the left edge of the border.
    /// </summary>
    [DefaultValue(typeof(Color), "Transparent")]
    [Description("Gets or sets the color used to paint the left edge of the border.")]
		public Color Left
		{
			get { return Style.ColorFromBrush(this._left); }
			set 
			{
        // Colors are compared, so assigning the current color neither replaces the brush nor
        // notifies the owner.
        if (value != this.Left) 
        {
          this._left = Style.BrushFromColor(value);
          OnChanged();
        }
			}
		}

    /// <summary>
    /// Gets or sets the color used to paint the top edge of the border.
    /// </summary>
    [DefaultValue(typeof(Color), "Transparent")]
    [Description("Gets or sets the color used to paint the top edge of the border.")]
    public Color Top
    {
      get { return Style.ColorFromBrush(this._top); }
      set
      {
        if (value != this.Top) 
        {
          this._top = Style.BrushFromColor(value);
          OnChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the color used to paint the right edge of the border.
    /// </summary>
    [DefaultValue(typeof(Color), "Transparent")]
    [Description("Gets or sets the color used to paint the right edge of the border.")]
    public Color Right
    {
      get { return Style.ColorFromBrush(this._right); }
      set
      {
        if (value != this.Right) 
        {
          this._right = Style.BrushFromColor(value);
          OnChanged();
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
      get { return Style.ColorFromBrush(this._bottom); }
      set
      {
        if (value != this.Bottom) 
        {
          this._bottom = Style.BrushFromColor(value);
          OnChanged();
        }
			}
		}

		/// <summary>
		/// Gets whether all edges have empty brushes.
		/// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsEmpty
		{
			get	{ return this._left == null && 
					this._right == null && 
					this._top == null && 
					this._bottom == null; }
		}
		#endregion

    #region ** object model - internal

    /// <summary>
    /// Gets or sets the style that owns this object.
    /// </summary>
    internal Style OwnerStyle
    {
      get { return this._style; }
      set { this._style = value; }
    }

    /// <summary>
    /// Notifies the owner style that a property changed.
    /// </summary>
    private void OnChanged()
    {
      if (this._style != null)
        this._style.OnPropertyChanged();
    }
    #endregion

    #region ** object model - public methods

		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		/// <returns>The object clone (detached).</returns>
    public BorderEdges Clone()
		{
			// The clone shares the brush instances but is detached, so its changes do not reach
			// the original's style.
			BorderEdges b = (BorderEdges)this.MemberwiseClone();
			b.OwnerStyle = null;
			return b;
		}

    /// <summary>
    /// Determines whether the specified Object is equal to the current BorderEdges object.
    /// </summary>
    /// <param name="obj">An object to compare with this object.</param>
    /// <returns>True if compared objects are equal</returns>
    public override bool Equals(object obj)
    {
      BorderEdges be = obj as BorderEdges;
      // Equality is by the four colors, not by brush instances or owner.
      return (be == null) ? false : 
        (this.Left.Equals(be.Left) && this.Top.Equals(be.Top) &&
        this.Right.Equals(be.Right) && this.Bottom.Equals(be.Bottom));
    }
    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>The hash code for this instance.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
		#endregion

		#region ** rendering
		/// <summary>
		/// Renders this BorderEdges object with the specified dimensions, rounded corners and border width.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> object used to draw the border.</param>
		/// <param name="r">The rectangle used to draw the border.</param>
		/// <param name="c">The corners used to draw this border.</param>
		/// <param name="t">The thickness of this border.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
		public void Render(Graphics g, Rectangle r, Corners c, Thickness t)
		{
			Render(g, r, c, t, this._left, this._right, this._top, this._bottom, false);
		}
    /// <summary>
    /// Renders this BorderEdges object with the specified dimensions, rounded corners and border width.
    /// </summary>
    /// <param name="g">The <see cref="Graphics"/> object used to draw the border.</param>
    /// <param name="r">The rectangle used to draw the border.</param>
    /// <param name="c">The corners used to draw this border.</param>
    /// <param name="t">The thickness of this border.</param>
    /// <param name="rtl">True means right-to-left rendering.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render(Graphics g, Rectangle r, Corners c, Thickness t, bool rtl)
    {
      Render(g, r, c, t, this._left, this._right, this._top, this._bottom, rtl);
    }
    /// <summary>
    /// Renders a border using the specified edge brushes and dimensions using right-to-left options.
    /// </summary>
    /// <param name="g">The Graphics instance to render on.</param>
    /// <param name="r">The outer dimensions of the border.</param>
    /// <param name="c">The amount of rounding for the corners of the border.</param>
    /// <param name="t">The width of the four border edges.</param>
    /// <param name="left">The brush used to draw the left edge of the border.</param>
    /// <param name="right">The brush used to draw the right edge of the border.</param>
    /// <param name="top">The brush used to draw the top edge of the border.</param>
    /// <param name="bottom">The brush used to draw the bottom edge of the border.</param>
    /// <param name="rtl">True means right-to-left rendering.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
		public static void Render(Graphics g, Rectangle r, Corners c, Thickness t,
				Brush left, Brush right, Brush top, Brush bottom, bool rtl)
		{
			// do RightToLeft first:
			if (rtl) // mirror corners and brushes
			{
				// Mirroring comes first so the rest of the method works in physical left/right
				// terms. Top and bottom brushes stay unchanged.
				c = c.SwapLeftRight(); 
				Brush temp = left; left = right; right = temp;
			}

			// cr is the inner rectangle. Each edge is filled as the trapezoid between r and cr, so
			// neighbouring edges meet on the diagonal at each corner.
			Rectangle cr = t.Deflate(r);

			// now, only left edge rounded corners are supported....
			if (left != null && t.Left > 0 && c.LeftTop == 0 && c.LeftBottom == 0)
			{
				// An edge is filled only when its brush is set, its thickness is positive and both
				// corners it touches have radius exactly 0. Any non-zero radius, negative
				// included, leaves both adjacent edges unpainted here. With r = (0,0,100,50) and
				// cr = (2,2,96,46) the left edge is (0,0), (2,2), (2,48), (0,50).
				Point[] pts = new Point[4]
				{
					r.Location,
					cr.Location,
					new Point(cr.X, cr.Bottom),
					new Point(r.X, r.Bottom)
				};
				g.FillPolygon(left, pts);
			}
			// Edges are filled left, top, right, bottom, so a later edge paints over the diagonal
			// it shares with an earlier one.
			if (top != null && t.Top > 0 && c.LeftTop == 0 && c.RightTop == 0)
			{
				Point[] pts = new Point[4]
				{
					r.Location,
					new Point(r.Right, r.Y),
					new Point(cr.Right, cr.Y),
					cr.Location
				};
				g.FillPolygon(top, pts);
			}
			if (right != null && t.Right > 0 && c.RightTop == 0 && c.RightBottom == 0)
			{
				Point[] pts = new Point[4]
				{
					new Point(cr.Right, cr.Y),
					new Point(r.Right, r.Y),
					new Point(r.Right, r.Bottom),
					new Point(cr.Right, cr.Bottom)
				};
				g.FillPolygon(right, pts);
			}
			if (bottom != null && t.Bottom > 0 && c.LeftBottom == 0 && c.RightBottom == 0)
			{
				Point[] pts = new Point[4]
				{
					new Point(cr.X, cr.Bottom),
					new Point(cr.Right, cr.Bottom),
					new Point(r.Right, r.Bottom),
					new Point(r.X, r.Bottom)
				};
				g.FillPolygon(bottom, pts);
			}
		}
		#endregion
  }

	
  /// <summary>
  /// Provides type conversion for the <see cref="BorderEdges"/> class.
  /// </summary>
	public class BorderEdgesConverter : ExpandableObjectConverter 
	{
    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/CanConvertFrom/*"/>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
      return sourceType == typeof(string);
		}

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/CanConvertTo/*"/>
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
      return destinationType == typeof(string);
		}

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/ConvertTo/*"/>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
		{
      var edges = value as BorderEdges;
      if (edges != null && destinationType == typeof(string)) 
      {
        // "(Empty)" has no ';', so ConvertFrom reads it back as a default BorderEdges.
        var str = "(Empty)";
        if (!edges.IsEmpty)
        {
          var cc = new System.Drawing.ColorConverter();
          // The Left;Top;Right;Bottom order matches ConvertFrom. ';' does not clash with invariant
          // color text, which uses ',' between components.
          str = string.Format("{0};{1};{2};{3}",
            cc.ConvertToInvariantString(edges.Left),
            cc.ConvertToInvariantString(edges.Top),
            cc.ConvertToInvariantString(edges.Right),
            cc.ConvertToInvariantString(edges.Bottom));
        }
        return str;
      }
      return base.ConvertTo(context, culture, value, destinationType);
		}

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/ConvertFrom/*"/>
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) 
		{
      // Always returns a new, detached object. Null, blank or any text without exactly four parts
      // yields all edges unset rather than an exception.
      var b = new BorderEdges();
      var s = value as string;
      if (s != null) s = s.Trim();
      if (!string.IsNullOrEmpty(s))
      {
        var ss = s.Split(';');
        if (ss.Length == 4)
        {
          var cc = new System.Drawing.ColorConverter();
          b.Left = (Color)cc.ConvertFromInvariantString(ss[0]);
          b.Top = (Color)cc.ConvertFromInvariantString(ss[1]);
          b.Right = (Color)cc.ConvertFromInvariantString(ss[2]);
          b.Bottom = (Color)cc.ConvertFromInvariantString(ss[3]);
        }
      }

      return b;
		}
	}
}
