/*
 * Wraps a C1.Util.Styles.Style so chart elements can be drawn, measured and configured through
 * typed properties, each of which reads or writes one attribute of that wrapped style. Change
 * events from the wrapped style are re-raised as this class's StyleChanged event, and setting
 * Image raises the same event. The wrapped style can be swapped or looked up again by name, and
 * the event subscription moves with it. setAsDefaultStyle pushes the current attributes into a
 * parent style named "<name>.default", and SetBaseStyle later recognises that parent and caches
 * it.
 */
using System;
using System.Drawing;
using C1.Util.Styles;
using System.ComponentModel;

#pragma warning disable 1591
namespace C1.Win.DorviRoBase
{
  /// <exclude/>
  [TypeConverter(typeof(dorviRoTypeConverter))]
	public class baseChartStyle
	{
    /// <summary>
    /// Kept on this object rather than in the wrapped style; only the Image property reads or
    /// writes it.
    /// </summary>
    private Image image;
    private baseChartBorder border;
		private C1.Util.Styles.Style style;
		/// <summary>
		/// Cached parent named "&lt;style name&gt;.default". SetBaseStyle sets it when the wrapped
		/// style already has such a parent, and setAsDefaultStyle creates it when missing.
		/// </summary>
		private C1.Util.Styles.Style staticStyle;
    #region Constructors

		/// <summary>
		/// The border is built against this wrapper before the handler is attached, and the handler
		/// stays attached until DetachStyle or SetBaseStyle removes it.
		/// </summary>
		public baseChartStyle(C1.Util.Styles.Style s)
    {
			style = s;
      border = new baseChartBorder(this);
			style.StyleChanged += new StyleEventHandler(OnC1StyleChanged);
    }

    /// <summary>
    /// borderInherits decides whether HasBorder and ResetBorder work on the style's Border
    /// attribute or on Border.BorderStyle.
    /// </summary>
    public baseChartStyle(C1.Util.Styles.Style s, bool borderInherits)
    {
			style = s;
      border = new baseChartBorder(this, borderInherits);
			style.StyleChanged += new StyleEventHandler(OnC1StyleChanged);
    }

    
    #endregion

    #region Events

    /// <summary>
    /// Raised both for changes from the wrapped style and for Image changes; subscribers receive
    /// this wrapper as the sender.
    /// </summary>
    public event baseChartStyleEventHandler StyleChanged;

    protected void OnStyleChanged(baseChartStyleEventArgs e) 
    {
      if (StyleChanged != null)
        StyleChanged(this, e);
    }

    /// <summary>
    /// Wraps the underlying StyleEventArgs, so subscribers see this wrapper as the source instead
    /// of the inner style.
    /// </summary>
    public void OnC1StyleChanged(object sender, StyleEventArgs e) 
    {
      baseChartStyleEventArgs ce =  new baseChartStyleEventArgs(this, e);
		
      OnStyleChanged(ce);
    }

    #endregion
    #region Draw Methods

    /// <summary>
    /// The drawing and measuring methods delegate straight to the wrapped style; the image argument
    /// is passed through and is separate from the Image property.
    /// </summary>
    public virtual void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle r, string s, System.Drawing.Image img)
    {
      style.Render(g, r, s, img);
    }

		/// <summary>
		/// Renders only the textual content into the rectangle. The textual
		/// content area of a style is also known as the canvas area.
		/// </summary>
		/// <param name="g">The graphics object.</param>
		/// <param name="r">The bounding rectangle.</param>
		/// <param name="s">The string to draw</param>
		public virtual void DrawContent(System.Drawing.Graphics g, System.Drawing.Rectangle r, string s, System.Drawing.Image img)
    {
      style.RenderContent(g, r, s, img);
    }

    public virtual void DrawNoBorder(System.Drawing.Graphics g, System.Drawing.Rectangle r, string s, System.Drawing.Image img)
    {
      style.RenderNoBorder(g, r, s, img);
    }

    public virtual void DrawBorder(System.Drawing.Graphics g, System.Drawing.Rectangle r)
    {
      style.RenderBorder(g, r);
    }
    #endregion

    #region Util
    /// <summary>
    /// Returns the wrapped style itself, so changes made directly on it still raise StyleChanged
    /// through the subscription.
    /// </summary>
    public C1.Util.Styles.Style utilStyle()
    {
      return style;
    }
    #endregion

    #region Metrics Methods

    public int GetWidth(System.Drawing.Graphics g, int height, string str, System.Drawing.Image img)
    {
			return style.GetWidth(g, height, str, img);
    }

    public int GetHeight(System.Drawing.Graphics g, int width, string str, System.Drawing.Image img)
    {
      return style.GetHeight(g, width, str, img);
    }

    public System.Drawing.SizeF GetSize(System.Drawing.Graphics g, System.Drawing.SizeF sz, string str, System.Drawing.Image img)
    {
      return style.GetSize(g, sz, str, img);
    }

    /// <summary>
    /// Truncates rather than rounds: a measured 12.8 by 30.4 comes back as 12 by 30.
    /// </summary>
    public System.Drawing.Size GetSize(System.Drawing.Graphics g, System.Drawing.Size sz, string str, System.Drawing.Image img)
    {
      System.Drawing.SizeF szF = new System.Drawing.SizeF(sz.Width, sz.Height);
      szF = GetSize(g, szF, str, img);
      return new System.Drawing.Size((int)szF.Width, (int)szF.Height);
    }

    public int GetContentWidth(System.Drawing.Graphics g, int height, string str, System.Drawing.Image img)
    {
      return style.GetContentWidth(g, height, str, img);
    }

    public int GetContentHeight(System.Drawing.Graphics g, int width, string str, System.Drawing.Image img)
    {
      return style.GetContentHeight(g, width, str, img);
    }

    public System.Drawing.SizeF GetContentSize(System.Drawing.Graphics g, System.Drawing.SizeF sz, string str, System.Drawing.Image img)
    {
      return style.GetContentSize(g, sz, str, img);
    }

    /// <summary>
    /// Uses the same truncation as GetSize, applied to the content-only measurement.
    /// </summary>
    public System.Drawing.Size GetContentSize(System.Drawing.Graphics g, System.Drawing.Size sz, string str, System.Drawing.Image img)
    {
      System.Drawing.SizeF szF = new System.Drawing.SizeF(sz.Width, sz.Height);
      szF = GetContentSize(g, szF, str, img);
      return new System.Drawing.Size((int)szF.Width, (int)szF.Height);
    }

    public System.Drawing.Rectangle GetInnermostRect(System.Drawing.Rectangle r)
    {
      return style.GetInnermostRect(r);
    }
    
    /// <summary>
    /// True only for Rotate90 or Rotate270; any other rotation value returns false.
    /// </summary>
    public bool IsVertical() 
    {
      RotationEnum rot = (RotationEnum)style.GetAttribute(StyleAttributesEnum.Rotation);
      return rot == RotationEnum.Rotate90 || rot == RotationEnum.Rotate270;
    }
    
    /// <summary>
    /// Unsubscribing with a new delegate works because delegates compare equal by target and
    /// method. The style is then removed from its context while the field keeps referring to it.
    /// </summary>
    internal void DetachStyle()
    {
			style.StyleChanged -= new StyleEventHandler (OnC1StyleChanged);
      style.GetContext().RemoveStyle(style);
    }

    public AlignHorzEnum GetGeneralAlignment(string s)
    {
      return style.GetGeneralAlignment(s);
    }

    #endregion

    #region Basic Methods
    [ChartCategory("Appearance"), ChartDescription("Gets the border object")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public baseChartBorder Border
    {
      get { return border; }
    }
    /// <summary>
    /// With an inheriting border, a border counts as present only if this style sets the Border
    /// attribute itself. Otherwise it is present whenever BorderStyle is not None.
    /// </summary>
    internal bool HasBorder()
    {
      if (border.inherits)
        return style.HasAttribute(StyleAttributesEnum.Border);
      else
        return Border.BorderStyle != BorderStyleEnum.None;
    }
    /// <summary>
    /// Mirrors HasBorder: an inheriting border drops the attribute so the parent's value applies
    /// again, and a non-inheriting one is set to None.
    /// </summary>
    internal void ResetBorder()
    {
      if (border.inherits)
        style.RemoveAttribute(StyleAttributesEnum.Border);
      else
        Border.BorderStyle = BorderStyleEnum.None;
    }
    
    [ChartCategory("Appearance"), ChartDescription("Gets or sets the backcolor")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public System.Drawing.Color BackColor
    {
			// The attribute stores a SolidBrush, so the getter unwraps its Color; the cast throws
			// if the attribute holds another brush type.
			get { return ((System.Drawing.SolidBrush)style.GetAttribute(StyleAttributesEnum.BackColor)).Color; }
      set { 
        // An empty color on a style whose name begins with "Control" is replaced by
        // SystemColors.Control before it is wrapped in a brush.
        if (value.IsEmpty && style.Name.StartsWith("Control"))
          value = System.Drawing.SystemColors.Control;
				style.SetAttribute(StyleAttributesEnum.BackColor, new System.Drawing.SolidBrush(value)); 
      }
    }
		public System.Drawing.Color BackColor2
		{
			get { return (System.Drawing.Color)style.GetAttribute(StyleAttributesEnum.BackColor2); }
			set { 
				style.SetAttribute(StyleAttributesEnum.BackColor2, value); 
			}
		}
		/// <summary>
		/// Gradient and hatch fills exclude each other: setting a non-None gradient resets a
		/// non-None hatch to None.
		/// </summary>
		public GradientStyleEnum GradientStyle {
			get{return (GradientStyleEnum) style.GetAttribute(StyleAttributesEnum.GradientStyle);}
			set {
				style.SetAttribute(StyleAttributesEnum.GradientStyle, value);
				if(value != GradientStyleEnum.None && this.HatchStyle != HatchStyleEnum.None)
					style.SetAttribute(StyleAttributesEnum.HatchStyle, HatchStyleEnum.None);
			}

		}
		/// <summary>
		/// This is the reverse of GradientStyle: setting a non-None hatch resets a non-None
		/// gradient to None.
		/// </summary>
		public HatchStyleEnum HatchStyle {
			get{return (HatchStyleEnum) style.GetAttribute(StyleAttributesEnum.HatchStyle);}
			set {
				style.SetAttribute(StyleAttributesEnum.HatchStyle, value);
				if(value != HatchStyleEnum.None && this.GradientStyle != GradientStyleEnum.None)
					style.SetAttribute(StyleAttributesEnum.GradientStyle, GradientStyleEnum.None);
			}
		}
    internal bool HasBackColor()
    {
			return style.HasAttribute(StyleAttributesEnum.BackColor);
    }
   
    internal void ResetBackColor()
    {
			style.RemoveAttribute(StyleAttributesEnum.BackColor);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets or sets the forecolor")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public System.Drawing.Color ForeColor
    {
			get { return ((System.Drawing.SolidBrush)style.GetAttribute(StyleAttributesEnum.ForeColor)).Color; }
      set { 
			// As with BackColor, an empty color on a style whose name begins with "Control"
			// becomes SystemColors.ControlText.
			if (value.IsEmpty && style.Name.StartsWith("Control"))
	value = System.Drawing.SystemColors.ControlText;
				 style.SetAttribute(StyleAttributesEnum.ForeColor, new System.Drawing.SolidBrush(value));
			}
    }

    internal bool HasForeColor()
    {
			return style.HasAttribute(StyleAttributesEnum.ForeColor);
    }

    internal void ResetForeColor()
    {
			style.RemoveAttribute(StyleAttributesEnum.ForeColor);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets the font object")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public System.Drawing.Font Font
    {
      get { return (System.Drawing.Font)style.GetAttribute(StyleAttributesEnum.Font); }
      set {
				// The value stored is whatever ProviderInfo.Validate returns, not necessarily the
				// font passed in.
				value = global::ProviderInfo.Validate(value);
        style.SetAttribute(StyleAttributesEnum.Font, value); 
      }
    }

    internal bool HasFont()
    {
      return style.HasAttribute(StyleAttributesEnum.Font);
    }

    internal void ResetFont()
    {
      style.RemoveAttribute(StyleAttributesEnum.Font);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets or sets the opaqueness of the background")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public bool Opaque
    {
      get { return (bool)style.GetAttribute(StyleAttributesEnum.Opaque); }
      set { style.SetAttribute(StyleAttributesEnum.Opaque, value); }
    }

    internal bool HasOpaque()
    {
      return style.HasAttribute(StyleAttributesEnum.Opaque);
    }

    internal void ResetOpaque()
    {
      style.RemoveAttribute(StyleAttributesEnum.Opaque);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets or sets the text horizontal alignment")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public AlignHorzEnum HorizontalAlignment
    {
      get { return (AlignHorzEnum)style.GetAttribute(StyleAttributesEnum.AlignHorz); }
      set { style.SetAttribute(StyleAttributesEnum.AlignHorz, value); }
    }

    /// <summary>
    /// Reports whether the AlignHorz attribute is set on this style; it pairs with
    /// ResetHorizontalAlignment.
    /// </summary>
    internal bool FontUtility()
    {
      return style.HasAttribute(StyleAttributesEnum.AlignHorz);
    }

    internal void ResetHorizontalAlignment()
    {
      style.RemoveAttribute(StyleAttributesEnum.AlignHorz);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets or sets the text vertical alignment")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public AlignVertEnum VerticalAlignment
    {
      get { return (AlignVertEnum)style.GetAttribute(StyleAttributesEnum.AlignVert); }
      set { style.SetAttribute(StyleAttributesEnum.AlignVert, value); }		
    }

    internal bool HasVerticalAlignment()
    {
      return style.HasAttribute(StyleAttributesEnum.AlignVert);
    }

    internal void ResetVerticalAlignment()
    {
      style.RemoveAttribute(StyleAttributesEnum.AlignVert);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets or sets the image alignment")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public AlignImageEnum ImageAlignment
    {
      get { return (AlignImageEnum)style.GetAttribute(StyleAttributesEnum.AlignImage); }
      set { style.SetAttribute(StyleAttributesEnum.AlignImage, value); }
    }

    internal bool HasImageAlignment()
    {
      return style.HasAttribute(StyleAttributesEnum.AlignImage);
    }

    internal void ResetImageAlignment()
    {
      style.RemoveAttribute(StyleAttributesEnum.AlignImage);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets or sets the text orientation")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public RotationEnum Rotation
    {
      get { return (RotationEnum)style.GetAttribute(StyleAttributesEnum.Rotation); }
      set { style.SetAttribute(StyleAttributesEnum.Rotation, value); }
    }

    internal bool HasRotation()
    {
      return style.HasAttribute(StyleAttributesEnum.Rotation);
    }

    internal void ResetRotation()
    {
      style.RemoveAttribute(StyleAttributesEnum.Rotation);
    }

    [ChartCategory("Appearance"), ChartDescription("Gets or sets whether text automatically wraps")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public bool Autowrap
    {
      get { return (bool)style.GetAttribute(StyleAttributesEnum.Wrap); }
      set { style.SetAttribute(StyleAttributesEnum.Wrap, value); }
    }

    internal bool HasAutowrap()
    {
      return style.HasAttribute(StyleAttributesEnum.Wrap);
    }

    internal void ResetAutowrap()
    {
      style.RemoveAttribute(StyleAttributesEnum.Wrap);
    }

    /// <summary>
    /// The wrapped style returns an int here, and any nonzero value is treated as having
    /// attributes.
    /// </summary>
    internal bool HasAttributes()
    {
      return style.HasAttributes() != 0;
    }

    internal void ClearAttributes()
    {
      style.Clear();
    }

    /// <summary>
    /// The old handler is removed before the field changes, so events from the previous style stop
    /// reaching this wrapper. After rebinding, a parent named "&lt;name&gt;.default" is cached as
    /// staticStyle only if none is cached yet. For example, a style "Axis" whose parent is
    /// "Axis.default" sets staticStyle to the context's "Axis.default".
    /// </summary>
    internal void SetBaseStyle(C1.Util.Styles.Style newStyle)
    {
      if (style != null)
        style.StyleChanged -= new StyleEventHandler(OnC1StyleChanged);
      style = newStyle;
			// Runs with the new style already in place and before the handler is attached.
			border.SnapshotColor();
      style.StyleChanged += new StyleEventHandler(OnC1StyleChanged);
      C1.Util.Styles.Style parent = style.GetParent();
      if (parent != null && !parent.Equals(style)) {
        String parentName = style.GetName()+".default";
        if (parent.GetName() == parentName && staticStyle == null) {
          C1.Util.Styles.StyleContext scontext = style.GetContext();
          staticStyle = scontext.GetStyle(parentName); 
        }
      }
    }

    /// <summary>
    /// Does nothing while no style is wrapped. The name is looked up in the context of the given
    /// style, not the current one, which lets RebindStyle move a wrapper into another style
    /// context.
    /// </summary>
    internal void SetBaseStyleByName(string strName, C1.Util.Styles.Style context)
    {
      if (style != null)
      {
        C1.Util.Styles.StyleContext scontext = context.GetContext();
        C1.Util.Styles.Style s = scontext.GetStyle(strName);
        SetBaseStyle(s);
      }
    }

    /// <summary>
    /// Looks up the current style name again in the given context. For example, a wrapper on
    /// "Title" ends up wrapping the "Title" style of that context.
    /// </summary>
    internal void RebindStyle(C1.Util.Styles.Style context)
    {
			string name = style.Name;
      SetBaseStyleByName(name, context);
    }
   
    internal string GetStyleName()
    {
			return style.Name;
    }

		/// <summary>
		/// Reuses an existing style of that name; otherwise it adds one whose parent is the wrapped
		/// style. A null name always takes the AddStyle branch. A new wrapper is returned either
		/// way, even if another wrapper already wraps the same style.
		/// </summary>
		internal baseChartStyle CreateChildStyle(string strName, bool borderInherits)
		{
			C1.Util.Styles.StyleContext scontext = style.GetContext();
			C1.Util.Styles.Style s = null;
			if (strName != null && scontext.HasStyle(strName))
				s = scontext.GetStyle(strName);
			else
				s = scontext.AddStyle(strName, style);
        
      
			baseChartStyle bcs = new baseChartStyle(s, borderInherits);
			return bcs;

		}

		internal baseChartStyle CreateChildStyle(string strName)
		{
			return CreateChildStyle(strName, true);
		}    

    
		/// <summary>
		/// Moves this style's own attributes into its "&lt;name&gt;.default" parent and clears them
		/// here. A cached staticStyle is reused only if it still has that name and is the current
		/// parent; otherwise a new one is inserted between this style and its old parent. With
		/// accumulate false, the existing defaults are wiped first, so only the attributes just
		/// moved remain.
		/// </summary>
		public void setAsDefaultStyle(bool accumulate)
		{
			string staticStyleName = style.GetName()+".default";
			if (staticStyle != null)
			{
				if (staticStyle.GetName() == staticStyleName && staticStyle.Equals(style.GetParent()))
				{
					if (!accumulate)
						staticStyle.Clear();
					style.ApplySpecializedAttributes(staticStyle);
					style.ClearQuietly();
				}
				else
					staticStyle = null;
			}
			if (staticStyle == null)
			{
				StyleContext scontext = style.GetContext();
				staticStyle = scontext.AddStyle(staticStyleName, style.GetParent());
				style.ApplySpecializedAttributes(staticStyle);
				// The style is re-parented before ClearQuietly, so the moved values stay reachable
				// through inheritance. The chain becomes this style, then "<name>.default", then
				// the old parent.
				style.SetParent(staticStyle, false);
				style.ClearQuietly();
			}
		}

		public void setAsDefaultStyle()
		{
			setAsDefaultStyle(false);
		}
    #endregion

    #region image

		public Image Image 
		{
			
			get {return image;}
			set 
			{
				// Compares references, so assigning the same image does not raise StyleChanged.
				if (value != image)
				{
					image = value;
					OnStyleChanged(new baseChartStyleEventArgs(this));
				}
			}
		}

    #endregion
	}
}
#pragma warning restore 1591
