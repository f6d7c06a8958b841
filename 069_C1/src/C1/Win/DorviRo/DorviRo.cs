namespace C1.Win.DorviRo
{
	using System;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Security.Permissions;
	using C1.Win.DorviRoBase;

	/// <summary>
	/// Conatins information about border representation
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Border
	{
		/// <summary>
		/// Wraps a base style without copying; every property reads and writes the base object's
		/// border directly.
		/// </summary>
		internal Border(baseChartStyle BaseStyle)
		{
			m_BaseObject = BaseStyle;
			// The Rounding wrapper shares the same base style object, so rounding edits reach the
			// same border as this wrapper.
			m_Rounding = new Rounding(m_BaseObject);
		}

		private baseChartStyle m_BaseObject;
		private Rounding m_Rounding;

		/// <summary>
		/// The border style.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the border style")]
		public BorderStyleEnum BorderStyle
		{
			get { return (BorderStyleEnum)m_BaseObject.Border.BorderStyle; }
			set { m_BaseObject.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeBorderStyle()
		{
			// Whether the style is saved depends on the base object having a border at all, not on
			// the style value itself.
			return m_BaseObject.HasBorder();
		}
		/// <summary>
		/// Resets the BorderStyle property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetBorderStyle()
		{
			m_BaseObject.ResetBorder();
		}
		/// <summary>
		/// The border color.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the border color")]
		public Color Color
		{
			get { return m_BaseObject.Border.Color; }
			set { m_BaseObject.Border.Color = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeColor()
		{
			// Transparent counts as the unset color, so only other colors are written by the
			// designer.
			return !(m_BaseObject.Border.Color.Equals( System.Drawing.Color.Transparent ));
		}
		/// <summary>
		/// The border thickness.
		/// </summary>
		[DefaultValue(1)]
		[Summary("Gets or sets the border thickness")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Thickness
		{
			get { return m_BaseObject.Border.Thickness; }
			set { m_BaseObject.Border.Thickness = value; }
		}

		// the largest thickness and corner rounding the border picker offers for this border; -1: its own limits
		internal int _thicknessMax = -1;
		internal int _roundingMax = -1;

		/// <summary>
		/// Gets the border rounding.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets the border rounding.")]
		public C1.Win.DorviRo.Rounding Rounding
		{
			get { return m_Rounding; }
		}
	}

	/// <summary>
	/// Contains information about the border rounding of the DorviRo.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Rounding
	{
		private baseChartStyle m_BaseObject;

		/// <summary>
		/// Holds the base style only; the radii live on its border, so several wrappers over one
		/// base style see the same values.
		/// </summary>
		internal Rounding(baseChartStyle BaseStyle)
		{
			m_BaseObject = BaseStyle;
		}

		/// <summary>
		/// The radius of rounding for all corners of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Summary("Gets or sets the radius of rounding for all corners of rectangle.")]
		public int All
		{
			get { return m_BaseObject.Border.RadAll; }
			set { m_BaseObject.Border.RadAll = value; }
		}

		/// <summary>
		/// The radius of rounding for left top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the radius of rounding for left top corner of rectangle.")]
		public int LeftTop
		{
			get { return m_BaseObject.Border.RadLeftTop; }
			set { m_BaseObject.Border.RadLeftTop = value; }
		}
		/// <summary>
		/// The radius of rounding for left bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the radius of rounding for left bottom corner of rectangle.")]
		public int LeftBottom
		{
			get { return m_BaseObject.Border.RadLeftBottom; }
			set { m_BaseObject.Border.RadLeftBottom = value; }
		}
		/// <summary>
		/// The radius of rounding for right top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the radius of rounding for right top corner of rectangle.")]
		public int RightTop
		{
			get { return m_BaseObject.Border.RadRightTop; }
			set { m_BaseObject.Border.RadRightTop = value; }
		}
		/// <summary>
		/// The radius of rounding for right bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the radius of rounding for right bottom corner of rectangle.")]
		public int RightBottom
		{
			get { return m_BaseObject.Border.RadRightBottom; }
			set { m_BaseObject.Border.RadRightBottom = value; }
		}

		/// <summary>
		/// Returns the corner radii as a comma-separated string.
		/// </summary>
		public override string ToString()
		{
			// Corner order is clockwise from left top: LeftTop, RightTop, RightBottom, LeftBottom.
			// Example: 4,4,0,0 rounds only the two top corners.
			return string.Format("{0},{1},{2},{3}", LeftTop, RightTop, RightBottom, LeftBottom);
		}
	}

	/// <summary>
	/// Contains information about the style of the DorviRo.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Style
	{
		/// <summary>
		/// The Border wrapper is built once here and shares this base style, so Style.Border always
		/// returns the same instance.
		/// </summary>
		internal Style(baseChartStyle BaseStyle)
		{
			m_BaseObject = BaseStyle;
			m_Border = new Border(m_BaseObject);
		}

		internal baseChartStyle _style
		{
			get { return m_BaseObject; }
		}

		/// <summary>
		/// Returns null for a null base style so callers can wrap an optional style without a
		/// check.
		/// </summary>
		internal static Style Wrap(baseChartStyle BaseStyle)
		{
			if (BaseStyle == null) return null;
			return new Style(BaseStyle);
		}

		/// <summary>
		/// Gets or sets the background color of the Style.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the backcolor")]
		public System.Drawing.Color BackColor
		{
			get { return m_BaseObject.BackColor; }
			set { m_BaseObject.BackColor = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeBackColor()
		{
			return m_BaseObject.HasBackColor();
		}
		/// <summary>
		/// Resets the BackColor property.
		/// </summary>
		public void ResetBackColor()
		{
			m_BaseObject.ResetBackColor();
		}
		/// <summary>
		/// Gets or sets the foreground color of the Style.
		/// </summary>
		[Summary("Gets or sets the forecolor")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color ForeColor
		{
			get { return m_BaseObject.ForeColor; }
			set { m_BaseObject.ForeColor = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeForeColor()
		{
			return m_BaseObject.HasForeColor();
		}
		/// <summary>
		/// Resets the ForeColor property.
		/// </summary>
		public void ResetForeColor()
		{
			m_BaseObject.ResetForeColor();
		}
		/// <summary>
		/// Gets or sets the font of the text.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the font object")]
		public System.Drawing.Font Font
		{
			get { return m_BaseObject.Font; }
			set { m_BaseObject.Font = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeFont()
		{
			return m_BaseObject.HasFont();
		}
		/// <summary>
		/// Resets the Font property.
		/// </summary>
		public void ResetFont()
		{
			m_BaseObject.ResetFont();
		}
		/// <summary>
		/// Gets or sets whether the background is opaque.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the whether the background is opaque")]
		public bool Opaque
		{
			get { return m_BaseObject.Opaque; }
			set	{ m_BaseObject.Opaque = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeOpaque()
		{
			return m_BaseObject.HasOpaque();
		}
		/// <summary>
		/// Resets the Opaque property.
		/// </summary>
		public void ResetOpaque()
		{
			m_BaseObject.ResetOpaque();
		}
		/// <summary>
		/// Gets or sets the horizontal alignment of the object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the text horizontal alignment")]
		public C1.Win.DorviRo.AlignHorzEnum HorizontalAlignment
		{
			get { return (C1.Win.DorviRo.AlignHorzEnum) m_BaseObject.HorizontalAlignment; }
			set { m_BaseObject.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum) value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeHorizontalAlignment()
		{
			// Serialization of the horizontal alignment depends on FontUtility, not on a
			// HasHorizontalAlignment check like the other alignments.
			return m_BaseObject.FontUtility();
		}
		/// <summary>
		/// Resets the HorizontalAlignment property.
		/// </summary>
		public void ResetHorizontalAlignment()
		{
			m_BaseObject.ResetHorizontalAlignment();
		}
		/// <summary>
		/// Gets or sets the vertical alignment of the object.
		/// </summary>
		[Summary("Gets or sets the text vertical alignment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.DorviRo.AlignVertEnum VerticalAlignment
		{
			get { return (C1.Win.DorviRo.AlignVertEnum) m_BaseObject.VerticalAlignment; }
			set { m_BaseObject.VerticalAlignment = (C1.Util.Styles.AlignVertEnum) value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeVerticalAlignment()
		{
			return m_BaseObject.HasVerticalAlignment();
		}
		/// <summary>
		/// Resets the VerticalAlignment property.
		/// </summary>
		public void ResetVerticalAlignment()
		{
			m_BaseObject.ResetVerticalAlignment();
		}
		/// <summary>
		/// Gets or sets the alignment of the object's image relative to its text.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the image alignment")]
		public C1.Win.DorviRo.AlignImageEnum ImageAlignment
		{
			get { return (C1.Win.DorviRo.AlignImageEnum) m_BaseObject.ImageAlignment; }
			set { m_BaseObject.ImageAlignment = (C1.Util.Styles.AlignImageEnum) value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeImageAlignment()
		{
			return m_BaseObject.HasImageAlignment();
		}
		/// <summary>
		/// Resets the ImageAlignment property.
		/// </summary>
		public void ResetImageAlignment()
		{
			m_BaseObject.ResetImageAlignment();
		}
		/// <summary>
		/// Gets or sets the textual rotation relative to the baseline.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the text rotational orientation")]
		public C1.Win.DorviRo.RotationEnum Rotation
		{
			get { return (C1.Win.DorviRo.RotationEnum) m_BaseObject.Rotation; }
			set { m_BaseObject.Rotation = (C1.Util.Styles.RotationEnum) value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeRotation()
		{
			return m_BaseObject.HasRotation();
		}
		/// <summary>
		/// Resets the Rotation property.
		/// </summary>
		public void ResetRotation()
		{
			m_BaseObject.ResetRotation();
		}

		/// <summary>
		/// Gets the border of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets the border object")]
		public C1.Win.DorviRo.Border Border
		{
			get { return m_Border; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeBorder()
		{
			// The whole Border is saved as content only when the base style reports a border.
			return m_BaseObject.HasBorder();
		}
		/// <summary>
		/// Resets the Border property.
		/// </summary>
		public void ResetBorder()
		{
			// Resetting sets style None, color Transparent and thickness 1, the values the Border
			// wrapper treats as not worth saving: Transparent makes ShouldSerializeColor false and
			// 1 matches the Thickness DefaultValue.
			this.Border.BorderStyle = BorderStyleEnum.None;
			this.Border.Color = Color.Transparent;
			this.Border.Thickness = 1;
		}

		/// <summary>
		/// Gets or sets the second background color of the Style.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the second backcolor.")]
		public System.Drawing.Color BackColor2
		{
			get { return m_BaseObject.BackColor2; }
			set { m_BaseObject.BackColor2 = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeBackColor2()
		{
			// An empty color is the unset value for BackColor2; any set color, even black, is
			// saved.
			return !(this.BackColor2.IsEmpty);
		}
		
		/// <summary>
		/// Gets or sets the type of gradient background filling.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the type of gradient background filling.")]
		[Editor(typeof(GradientStyleEditor), typeof(UITypeEditor))]
		public GradientStyleEnum GradientStyle
		{
			get	{ return (C1.Win.DorviRo.GradientStyleEnum) m_BaseObject.GradientStyle; }
			set	{ m_BaseObject.GradientStyle = (C1.Util.Styles.GradientStyleEnum) value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeGradientStyle()
		{
			// None is the unset gradient; ResetGradientStyle writes None back so the two agree.
			return (m_BaseObject.GradientStyle != C1.Util.Styles.GradientStyleEnum.None);
		}

		/// <summary>
		/// Resets the GradientStyle property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetGradientStyle()
		{
			m_BaseObject.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
		}

		/// <summary>
		/// Gets or sets the type of hatch background filling.
		/// </summary>
		[Summary("Gets or sets the type of hatch background filling.")]
		[Editor(typeof(HatchStyleEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public HatchStyleEnum HatchStyle
		{
			get	{ return (C1.Win.DorviRo.HatchStyleEnum) m_BaseObject.HatchStyle; }
			set	{ m_BaseObject.HatchStyle = (C1.Util.Styles.HatchStyleEnum) value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHatchStyle() 
		{
			// None is the unset hatch; ResetHatchStyle writes None back so the two agree.
			return (m_BaseObject.HatchStyle != C1.Util.Styles.HatchStyleEnum.None);
		}

		/// <summary>
		/// Resets the HatchStyle property.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHatchStyle()
		{
			m_BaseObject.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
		}
		
		/// <summary>
		/// Gets or sets whether the text automatically wraps to the next line.
		/// </summary>
		[Summary("Gets or sets whether text automatically wraps")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Autowrap
		{
			get { return m_BaseObject.Autowrap; }
			set	{ m_BaseObject.Autowrap = value; }
		}

		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeAutowrap()
		{
			return m_BaseObject.HasAutowrap();
		}
		/// <summary>
		/// Resets the Autowrap property.
		/// </summary>
		public void ResetAutowrap()
		{
			m_BaseObject.ResetAutowrap();
		}
		#region Private/Internal
		private baseChartStyle m_BaseObject;
		private Border m_Border;
		#endregion
	}

	/// <summary>
	/// Contains information about title of the DorviRo.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Title
	{
		/// <summary>
		/// Builds a fresh base title with both constructor arguments null.
		/// </summary>
		internal Title()
		{
			baseTitle = new baseChartTitle(null, null);
		}
		internal Title(baseChartTitle BaseChartTitle)
		{
			baseTitle = BaseChartTitle;
		}

		/// <summary>
		/// Returns null for a null base title instead of wrapping nothing.
		/// </summary>
		internal static Title Wrap(baseChartTitle BaseChartTitle)
		{
			if (BaseChartTitle == null) return null;
			return new Title(BaseChartTitle);
		}

		/// <summary>
		/// Gets or sets where the title will be aligned within DorviRo control borders.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the general positioning of the object")]
		[XmlAttribute]
		public C1.Win.DorviRo.CompassEnum Compass
		{
			get	{ return (C1.Win.DorviRo.CompassEnum) baseTitle.Compass; }
			set	{ baseTitle.Compass = (C1.Win.DorviRoBase.CompassEnum) value; }
		}
		/// <summary>
		/// Gets or sets the location of the title within the DorviRo control's client area.
		/// </summary>
		[Summary("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Location
		{
			// The stored LocationDefault wins per axis; an axis left at -1 falls back to the
			// computed Location. Example: LocationDefault (-1, 40) with computed Location (12, 30)
			// returns (12, 40).
			get
			{
				// Only when both axes are -1 is the computed location returned unchanged.
				if (baseTitle.LocationDefault.X != -1 || baseTitle.LocationDefault.Y != -1)
				{
					int x = baseTitle.LocationDefault.X;
					int y = baseTitle.LocationDefault.Y;
					if (x == -1) x = baseTitle.Location.X;
					if (y == -1) y = baseTitle.Location.Y;
					return new Point(x, y);
				}
				else
					return baseTitle.Location;
			}
			set	{ baseTitle.Location = value; }
		}
		/// <summary>
		/// Gets or sets the size of the title.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public System.Drawing.Size Size
		{
			get { return baseTitle.Size; }
			set { baseTitle.Size = value; }
		}
		/// <summary>
		/// Gets or sets the location of the title within its parent container. Negative values indicate unset positions.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the default location of the object.  Negative values will allow autopositioning.")]
		[XmlAttribute]
		public Point LocationDefault
		{
			get { return baseTitle.LocationDefault; }
			set	{ baseTitle.LocationDefault = value; }
		}
		/// <summary>
		/// Returns whether this property should be persisted.
		/// </summary>
		public bool ShouldSerializeLocationDefault()
		{
			// (-1, -1) is the unset value, so any axis other than -1 makes the designer save it;
			// ResetLocationDefault restores exactly this value, keeping the two in step.
			return (baseTitle.LocationDefault.X != -1 || baseTitle.LocationDefault.Y != -1);
		}

		/// <summary>
		/// Resets the location of the title within its parent container to its default.
		/// </summary>
		public void ResetLocationDefault()
		{
			baseTitle.LocationDefault = new Point(-1, -1);
		}

		/// <summary>
		/// Gets or sets the default size of the title. Negative values indicate unset sizes.
		/// </summary>
		[Summary("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public System.Drawing.Size SizeDefault
		{
			get { return baseTitle.SizeDefault; }
			set { baseTitle.SizeDefault = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeSizeDefault()
		{
			// (-1, -1) is the unset size; a change on either dimension makes the designer save it,
			// and ResetSizeDefault writes the same pair.
			return (baseTitle.SizeDefault.Width != -1 || baseTitle.SizeDefault.Height != -1);
		}
		/// <summary>
		/// Resets the SizeDefault property.
		/// </summary>
		public void ResetSizeDefault()
		{
			baseTitle.SizeDefault = new Size(-1, -1);
		}
		/// <summary>
		/// Gets or sets the title text that will be displayed within the Title object's borders.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[Summary("Gets or sets the primary text of the object")]
		public string Text
		{
			get	{ return baseTitle.Text; }
			set { baseTitle.Text = value; }
		}
		
		/// <summary>
		/// Gets the title's <see cref="C1.Win.DorviRo.Style"/> object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Summary("Gets the object style.  A object's style usually inherits from its parent object ")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.DorviRo.Style Style
		{
			get	
			{ 	
				// The wrapper is created on first use and cached; if baseTitle.Style is null the
				// result stays null and the next access tries again.
				if(m_Style == null)
					m_Style = C1.Win.DorviRo.Style.Wrap(baseTitle.Style);
				return m_Style; 
			}
		}
		/// <summary>
		/// Returns whether this property should be persisted.
		/// </summary>
		public bool ShouldSerializeStyle()
		{
			// The style is saved only when its own attributes are set; attributes inherited from
			// the parent do not count.
			return this.baseTitle.Style.HasAttributes();
		}
		/// <summary>
		/// Resets the Style property.
		/// </summary>
		public void ResetStyle()
		{
			// Clearing the attributes lets the title style fall back to what it inherits.
			this.baseTitle.Style.ClearAttributes();
		}
		/// <summary>
		/// Gets or sets whether the title is visible in the DorviRo.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		[Summary("Gets or sets the object visibility")]
		[XmlAttribute]
		public bool Visible
		{
			get { return baseTitle.Visible; }
			set	{ baseTitle.Visible = value; }
		}
		/// <summary>
		/// Gets or sets the tooltip text displayed by this <see cref="C1.Win.DorviRo.Title"/> object.  Set the
		/// <see cref="C1.Win.DorviRo.ChartLabels.ShowTooltips"/> to <b>true</b> to have the tooltip always on.
		/// </summary>
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			get { return baseTitle.TooltipText; }
			set	{ baseTitle.TooltipText = value; }
		}
		/// <summary>
		/// The RTF text used in this <see cref="C1.Win.DorviRo.Title"/> object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[Browsable(false)]
		[Summary("Gets or sets the formatted text.")]
		public string Rtf
		{
			get	{ return baseTitle.Rtf; }
			set
			{ 
				baseTitle.Rtf = value; 
			}
		}
		/// <summary>
		/// Appends the formatted text to the title.
		/// </summary>
		/// <param name="Text">Text to append.</param>
		/// <param name="Color">Color of the text.</param>
		public void AppendRtfText(string Text, System.Drawing.Color Color)
		{
			// Uses the title style's current font, so the appended text matches the font at call
			// time, not later changes.
			this.baseTitle.AppendText(Text, Color, this.Style.Font);
		}
		/// <summary>
		/// Appends the formatted text to the title.
		/// </summary>
		/// <param name="Text">Text to append.</param>
		/// <param name="Font">Font of the text.</param>
		public void AppendRtfText(string Text, System.Drawing.Font Font)
		{
			// Uses the title style's current fore color at call time.
			this.baseTitle.AppendText(Text, this.Style.ForeColor, Font);
		}
		/// <summary>
		/// Appends the formatted text to the title.
		/// </summary>
		/// <param name="Text">Text to append.</param>
		/// <param name="Color">Color of the text.</param>
		/// <param name="Font">Font of the text.</param>
		public void AppendRtfText(string Text, System.Drawing.Color Color, System.Drawing.Font Font)
		{
			this.baseTitle.AppendText(Text, Color, Font);
		}

		/// <summary>
		/// Gets or sets the image of the title.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Summary("Gets or sets the image.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(null)]
		public System.Drawing.Image Image
		{
			get
			{
				// The image is kept on the title's chart style; with no chart style the getter
				// returns null.
				baseChartStyle bs = this.baseTitle.m_ChartStyle;
				if(bs != null) return bs.Image;
				return null;
			}
			set
			{
				baseChartStyle bs = this.baseTitle.m_ChartStyle;
				// With no chart style the assigned image is dropped and later reads return null.
				if(bs != null) bs.Image = value;
			}
		}
		#region Private/Internal
		internal baseChartTitle baseTitle;
		private C1.Win.DorviRo.Style m_Style;
		#endregion
	}

	/// <summary>
	/// Contains information about the legend.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Legend
	{
		/// <summary>
		/// Builds a fresh base legend with both constructor arguments null.
		/// </summary>
		internal Legend()
		{
			baseLegend = new LegendBase(null, null);
		}
		internal Legend(LegendBase BaseObject)
		{
			baseLegend = BaseObject;
		}
		/// <summary>
		/// Returns null for a null base legend instead of wrapping nothing.
		/// </summary>
		internal static Legend Wrap(LegendBase BaseLegend)
		{
			if (BaseLegend == null) return null;
			return new Legend(BaseLegend);
		}

		/// <summary>
		/// Gets the index of the series group and series when the coordinates are on the series swatch.
		/// </summary>
		/// <returns>True if the coordinates are on a series within the legend.</returns>
		public bool SeriesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex)
		{
			return baseLegend.HitTestSeries(XCoord, YCoord, ref GroupIndex, ref SeriesIndex);
		}

		/// <summary>
		/// Gets the bounding rectangle in client coordinates for the series swatch.
		/// </summary>
		/// <returns>The bounding rectangle of the swatch.</returns>
		public Rectangle RectFromSeries(int GroupIndex, int SeriesIndex)
		{
			return baseLegend.GetSeriesRect(GroupIndex, SeriesIndex);
		}

		/// <summary>
		/// Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order.
		/// </summary>
		/// <value>If true, then the series are drawn in reverse order in a legend.</value>
		[Summary("Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool Reversed
		{
			// Reverses group order only; series order within a group is set per group.
			get	{ return baseLegend.GetShowSeriesEntries(); }
			set	{ baseLegend.SetShowSeriesEntries(value); }
		}
		/// <summary>
		/// Gets or sets where the legend will be aligned within DorviRo control borders.
		/// </summary>
		[XmlAttribute]
		[Summary("Gets or sets the general positioning of the legend")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.DorviRo.CompassEnum Compass
		{
			get { return (C1.Win.DorviRo.CompassEnum) baseLegend.Compass; }
			set	{ baseLegend.Compass = (C1.Win.DorviRoBase.CompassEnum) value; }
		}
		/// <summary>
		/// Gets or sets the location of the legend within the DorviRo control's client area.
		/// </summary>
		[Summary("Gets or sets the location of the legend in chart control client coordinates.  Modifying this value will change LocationDefault")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Location
		{
			// Same per-axis merge as the title: a set LocationDefault axis overrides, a -1 axis
			// takes the computed Location. Example: LocationDefault (25, -1) with computed
			// Location (5, 60) returns (25, 60).
			get
			{
				if (baseLegend.LocationDefault.X != -1 || baseLegend.LocationDefault.Y != -1)
				{
					int x = baseLegend.LocationDefault.X;
					int y = baseLegend.LocationDefault.Y;
					if (x == -1) x = baseLegend.Location.X;
					if (y == -1) y = baseLegend.Location.Y;
					return new Point(x, y);
				}
				else
					return baseLegend.Location;
			}
			set	{ baseLegend.Location = value; }
		}

		/// <summary>
		/// Gets or sets the size of the legend.
		/// </summary>
		[Summary("Gets or sets the size of the legend in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Size Size
		{
			get { return baseLegend.Size; }
			set { baseLegend.Size = value; }
		}
		/// <summary>
		/// Gets or sets the location of the legend within its parent container. Negative values indicate unset positions.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the default location of the legend.  Negative values will allow autopositioning.")]
		[XmlAttribute]
		public Point LocationDefault
		{
			get { return baseLegend.LocationDefault; }
			set	{ baseLegend.LocationDefault = value; }
		}

		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeLocationDefault()
		{
			// (-1, -1) means unset; any other value on either axis is saved. ResetLocationDefault
			// writes the same pair back.
			return (baseLegend.LocationDefault.X != -1 || baseLegend.LocationDefault.Y != -1);
		}

		/// <summary>
		/// Resets the Location to its default values.
		/// </summary>
		public void ResetLocationDefault()
		{
			baseLegend.LocationDefault = new Point(-1, -1);
		}

		/// <summary>
		/// Gets or sets the default size of the legend. Negative values indicate unset sizes.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[Summary("Gets or sets the default size of the legend.  Negative values will allow autopositioning.")]
		public System.Drawing.Size SizeDefault
		{
			get { return baseLegend.SizeDefault; }
			set { baseLegend.SizeDefault = value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeSizeDefault()
		{
			// (-1, -1) is the unset size, matching what ResetSizeDefault writes.
			return (baseLegend.SizeDefault.Width != -1 || baseLegend.SizeDefault.Height != -1);
		}
		/// <summary>
		/// Resets the SizeDefault to its default value.
		/// </summary>
		public void ResetSizeDefault()
		{
			baseLegend.SizeDefault = new Size(-1, -1);
		}

		/// <summary>
		/// Gets or sets the primary text of the legend.
		/// </summary>
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the primary text of the legend")]
		public string Text
		{
			get	{ return baseLegend.Text; }
			set { baseLegend.Text = value; }
		}
		/// <summary>
		/// Gets the legend's <see cref="Style"/> object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Summary("Gets the legend style. The legend style inherits from the DorviRo style")]
		public C1.Win.DorviRo.Style Style
		{
			get	
			{ 	
				// Created on first use and cached; a null base style leaves it null and it is
				// retried on the next access.
				if(m_Style == null)
					m_Style = C1.Win.DorviRo.Style.Wrap(baseLegend.Style);
				return m_Style; 
			}
		}

		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		public bool ShouldSerializeStyle()
		{
			return this.baseLegend.Style.HasAttributes();
		}
		/// <summary>
		/// Resets the Style to its default value.
		/// </summary>
		public void ResetStyle()
		{
			// Clearing the attributes lets the legend style fall back to what it inherits.
			this.baseLegend.Style.ClearAttributes();
		}

		/// <summary>
		/// Gets or sets whether the legend is visible in the DorviRo.
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Summary("Gets or sets the legend visibility")]
		public bool Visible
		{
			get { return baseLegend.Visible; }
			set	{ baseLegend.Visible = value; }
		}
		/// <summary>
		/// Gets or sets the orientation of the legend within its space.
		/// </summary>
		[XmlAttribute]
		[Summary("Gets or sets the legend orientation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public LegendOrientationEnum Orientation
		{
			get { return (LegendOrientationEnum) baseLegend.Layout; }
			// The setter goes through the baseChartLegend type, so baseLegend must be a
			// baseChartLegend or the cast throws InvalidCastException.
			set	{ ((baseChartLegend)baseLegend).Layout = (ChartMode) value; }
		}
		/// <summary>
		/// Returns whether this object should be serialized.
		/// </summary>
		/// <returns>True if the Orientation has been set.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeOrientation()
		{
			// Dock.None is the unset orientation; ResetOrientation writes the same value.
			return (baseLegend.Layout != ChartMode.ModeA);
		}
		/// <summary>
		/// Resets the Orientation property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetOrientation()
		{
			((baseChartLegend)baseLegend).Layout = ChartMode.ModeA;
		}
		/// <summary>
		/// Gets or sets the tooltip text displayed by this <see cref="C1.Win.DorviRo.Legend"/> object.  Set the
		/// <see cref="C1.Win.DorviRo.ChartLabels.ShowTooltips"/> to <b>true</b> to have the tooltip always on.
		/// </summary>
		[DefaultValue("")]
		[Summary("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			get { return baseLegend.TooltipText; }
			set	{ baseLegend.TooltipText = value; }
		}
		#region Private/Internal
		internal LegendBase baseLegend;
		private C1.Win.DorviRo.Style m_Style;
		#endregion
	}
}
