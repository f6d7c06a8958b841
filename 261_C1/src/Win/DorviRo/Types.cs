using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Border class encapsulates border data.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Border
	{	
		private C1.Win.DorviRoBase.baseChartStyle m_baseStyle;
		Rounding m_rounding = null;
        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="aStyle"></param>
		internal Border(C1.Win.DorviRoBase.baseChartStyle aStyle)
		{
			// The Border wrapper holds no values of its own. Every property reads and writes
			// m_baseStyle.Border, so several wrappers over one base style share one set of data.
			m_baseStyle = aStyle;
			// The Rounding is created once and reused. It shares the same base style, so corner
			// radii set through it land in the same border data.
			m_rounding = new Rounding(m_baseStyle);
		}
		#region Border multi level

		/// <summary>
		/// Gets or sets the border style
		/// </summary>
        /// <remarks>
        /// <p>The <b>BorderStyle</b> property determines the appearance of the line that forms the
        /// border around an object.</p>
        /// <p>The default value is "None" so by default no border is drawn.</p>
        /// </remarks>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the border style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public BorderStyleEnum BorderStyle
		{
			// The public and base BorderStyleEnum are cast by numeric value, so the two enums must
			// keep matching member values.
			get {return (BorderStyleEnum)m_baseStyle.Border.BorderStyle;}
			set {m_baseStyle.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)value;}
		}
        /// <summary>
        /// Checks to see if BorderStyle should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBorderStyle() 
        {
            return m_baseStyle.ShouldSerializeBorderStyle();
        }
        /// <summary>
        /// Resets BorderStyle to its default value.  Typically used in designer.
        /// </summary>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBorderStyle() 
        {
            m_baseStyle.ResetBorderStyle();
        }
		/// <summary>
		/// Gets or sets the border color
		/// </summary>
        /// <remarks>
        /// <p>This property determines the color of the border line, see
        /// the <b>BorderStyle</b> property.  The default value of this property
        /// is the transparent color.  If the <b>BorderStyle</b> is set to anything
        /// but "None", the border with this color will be drawn around this
        /// object.</p>
        /// </remarks>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the border color")]
		public Color Color
		{
			get {return m_baseStyle.Border.Color;}
			set {
				m_baseStyle.Border.Color = value;}
		}
		/// <summary>
		/// This is passed straight through to the base border and is internal, so it is not shown
		/// to the designer.
		/// </summary>
		internal int _roundingMax
		{
			get {return m_baseStyle.Border._roundingMax;}
			set {m_baseStyle.Border._roundingMax = value;}
		}
		internal int _thicknessMax
		{
			get {return m_baseStyle.Border._thicknessMax;}
			set {m_baseStyle.Border._thicknessMax = value;}
		}		
		/// <summary>
		/// Gets or sets the border thickness
		/// </summary>
        /// <remarks>
        /// Thickness is set in pixels and has a default value of 1.
        /// Set the <b>BorderStyle</b> properties to set the border style.
        /// </remarks>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the border thickness")]
        [DefaultValue(1)]
		public int Thickness { get {return m_baseStyle.Border.Thickness;}
			set {
				m_baseStyle.Border.Thickness = value;}
		}
        /// <summary>
        /// Used by designer to determine if Color is the default value
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeColor() 
        {
            // Transparent is treated as the default colour, so any other colour, including an
            // empty Color, is serialized.
            return !m_baseStyle.Border.Color.Equals(Color.Transparent);
        }
		/// <summary>
		/// Gets the border rounding.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets the border rounding.")]
		public Rounding Rounding
		{
			// This always returns the instance made in the constructor and is never null.
			get {return m_rounding;}
		}
		#endregion
	}

	/// <summary>
	/// Rounding class encapsulates data for rounded rectangles.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Rounding
	{
	    /// <summary>
		/// Gets or sets the radius of rounding for all corners of rectangle.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the radius of rounding for all corners of rectangle.")]
		[RefreshProperties(RefreshProperties.All)]
		public int All { get {return m_baseStyle.Border.RadAll;}
			set {m_baseStyle.Border.RadAll = value;}
		}
    
		C1.Win.DorviRoBase.baseChartStyle m_baseStyle;

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="style"></param>
		internal Rounding(C1.Win.DorviRoBase.baseChartStyle style)
		{
			m_baseStyle = style;
		}
		#region Border multi level
		/// <summary>
		/// Gets or sets the radius of rounding for left top corner of rectangle.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the radius of rounding for left top corner of rectangle.")]
		[RefreshProperties(RefreshProperties.All)]
		public int LeftTop { get {return m_baseStyle.Border.RadLeftTop;}
			set {m_baseStyle.Border.RadLeftTop = value;}
		}		
		/// <summary>
		/// Gets or sets the radius of rounding for left bottom corner of rectangle.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the radius of rounding for left bottom corner of rectangle.")]
		[RefreshProperties(RefreshProperties.All)]
		public int LeftBottom { get {return m_baseStyle.Border.RadLeftBottom;}
			set {m_baseStyle.Border.RadLeftBottom = value;}
		}		
		/// <summary>
		/// Gets or sets the radius of rounding for right top corner of rectangle.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the radius of rounding for right top corner of rectangle.")]
		[RefreshProperties(RefreshProperties.All)]
		public int RightTop { get {return m_baseStyle.Border.RadRightTop;}
			set {m_baseStyle.Border.RadRightTop = value;}
		}		
		/// <summary>
		/// Gets or sets the radius of rounding for right bottom corner of rectangle.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the radius of rounding for right bottom corner of rectangle.")]
		[RefreshProperties(RefreshProperties.All)]
		public int RightBottom { get {return m_baseStyle.Border.RadRightBottom;}
			set {m_baseStyle.Border.RadRightBottom = value;}
		}		
		/// <summary>
		/// Overrides ToString method
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The order is clockwise from the top left: LeftTop, RightTop, RightBottom,
			// LeftBottom. For example, radii 2, 4, 6, 8 in that order give "2,4,6,8".
			return string.Format("{0},{1},{2},{3}",LeftTop, RightTop, RightBottom, LeftBottom);
		}
		#endregion
	}
	/// <summary>
	/// Style class encapsulates style data for widgets and charts.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Style
	{
		#region Style data
		private C1.Win.DorviRoBase.baseChartStyle m_baseStyle;
		Border m_border = null;
        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="style"></param>
		internal Style(C1.Win.DorviRoBase.baseChartStyle style)
		{
			m_baseStyle = style;
			// The Border wrapper is created once per Style and shares the same base style. The
			// Border property returns this instance every time.
			m_border = new Border(m_baseStyle);
		}
		internal C1.Win.DorviRoBase.baseChartStyle _style
		{
			get {return m_baseStyle;}
		}
        internal static Style FromBase(C1.Win.DorviRoBase.baseChartStyle style)
        {
            // A null base style maps to a null wrapper rather than to an empty Style. Callers such
            // as Title.Style depend on this.
            if (style == null ) return null;
            else return new Style(style);
        }
        #endregion

		#region Style multi level
        /// <summary>
        /// Gets or sets the backcolor
        /// </summary>
        /// <remarks>
        /// <p>The <b>BackColor</b> property determines the color of the background of
        /// this object.  Note that control's background may be covered by charts,
        /// legends, etc.  This color will show only in areas not covered by other
        /// objects.</p>
        /// <p>See <b>Opaque</b> property to determine whether the background is drawn or not.</p>
        /// </remarks>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the backcolor")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color BackColor
        {
            get { return m_baseStyle.BackColor; }
            set
            {
                m_baseStyle.BackColor = value;
            }
        }
        /// <summary>
        /// Determines if BackColor should be serialized
        /// </summary>
        /// <returns>Returns true if BackColor should be serialized</returns>
        public bool ShouldSerializeBackColor()
        {
            return m_baseStyle.ShouldSerializeBackColor();
        }
        /// <summary>
        /// Resets the BackColor to its default value
        /// </summary>
        public void ResetBackColor()
        {
            m_baseStyle.ResetBackColor();
        }
        /// <summary>
		/// Gets or sets the forecolor
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the forecolor")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ForeColor
		{
			get {return m_baseStyle.ForeColor;}
			set {
				m_baseStyle.ForeColor = value;}
		}
        /// <summary>
        /// Determines if ForeColor should be serialized
        /// </summary>
        /// <returns>True if ForeColor value should be serialized</returns>
        public bool ShouldSerializeForeColor()
        {
            return m_baseStyle.ShouldSerializeForeColor();
        }
        /// <summary>
        /// Resets ForeColor to its default value
        /// </summary>
        public void ResetForeColor()
        {
            m_baseStyle.ResetForeColor();
        }

		/// <summary>
		/// Gets or sets the font object
		/// </summary>
        /// <remarks>
        /// <p>The <b>Font</b> property determines the font of the text drawn in this object.</p>
        /// <p>To change individual properites of the font, you must change them via the code.
        /// For example, the following code sets the underline style in a ChartLabel</p>
        /// <para>[Visual Basic]</para>
        /// <code>
        /// Dim fnts as System.Drawing.Font = new System.Drawing.Font(C1XBar.ChartLabel.Style.Font,FontStyle.Underline)
        /// C1XBar.ChartLabel.Style.Font = fnts
        /// </code>
        /// <para>[C#]</para>
        /// <code>
        /// Font fnts = new Font(C1XBar.ChartLabel.Style.Font, FontStyle.Underline);
        /// C1XBar.ChartLabel.Style.Font = fnts;
        /// </code>
        /// </remarks>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the font object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Font Font
		{
			get {return m_baseStyle.Font;}
			set {
				m_baseStyle.Font = value;}
		}
        /// <summary>
        /// Determines if this object's Font should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeFont()
        {
            return m_baseStyle.ShouldSerializeFont();
        }
        /// <summary>
        /// Resets this obejct's font to its default value
        /// </summary>
        public void ResetFont()
        {
            m_baseStyle.ResetFont();
        }

		/// <summary>
		/// Gets or sets the whether the background is opaque
		/// </summary>
        /// <remarks>
        /// <p>The <b>Opaque</b> property determines whether the background is drawn.
        /// If Opaque is true, this object's background is drawn.  If false, this object's
        /// background is not drawn and the region behind this object will render across
        /// its area.</p>
        /// </remarks>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the whether the background is opaque")]
		[RefreshProperties(RefreshProperties.Repaint)]
        public bool Opaque
		{
			get {return m_baseStyle.Opaque;}
			set {m_baseStyle.Opaque = value;}
		}
        /// <summary>
        /// Determines if this object's Opaque should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeOpaque()
        {
            return m_baseStyle.ShouldSerializeOpaque();
        }
        /// <summary>
        /// Resets this obejct's Opaque to its default value
        /// </summary>
        public void ResetOpaque()
        {
            m_baseStyle.ResetOpaque();
        }

        /// <summary>
		/// Gets or sets the text horizontal alignment
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the text horizontal alignment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.DorviRo.AlignHorzEnum HorizontalAlignment
		{
			// The public and base alignment enums are converted by value cast. A member added to
			// one enum without a matching value in the other would surface as an unnamed number.
			get {return (AlignHorzEnum)m_baseStyle.HorizontalAlignment;}
			set {m_baseStyle.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum)value;}
		}
        /// <summary>
        /// Determines if this object's HorizontalAlign should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeHorizontalAlignment()
        {
            return m_baseStyle.ShouldSerializeHorizontalAlignment();
        }
        /// <summary>
        /// Resets this obejct's HorizontalAlign to its default value
        /// </summary>
        public void ResetHorizontalAlignment()
        {
            m_baseStyle.ResetHorizontalAlignment();
        }

		/// <summary>
		/// Gets or sets the text vertical alignment
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the text vertical alignment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.DorviRo.AlignVertEnum VerticalAlignment
		{
			get {return (AlignVertEnum)m_baseStyle.VerticalAlignment;}
			set {m_baseStyle.VerticalAlignment = (C1.Util.Styles.AlignVertEnum)value;}
		}
        /// <summary>
        /// Determines if this object's VerticleAlign should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeVerticalAlignment()
        {
            return m_baseStyle.ShouldSerializeVerticalAlignment();
        }
        /// <summary>
        /// Resets this obejct's VerticleAlign to its default value
        /// </summary>
        public void ResetVerticalAlignment()
        {
            m_baseStyle.ResetVerticalAlignment();
        }

		/// <summary>
		/// Gets or sets the image alignment
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the image alignment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AlignImageEnum ImageAlignment
		{
			get {return (AlignImageEnum)m_baseStyle.ImageAlignment;}
			set {m_baseStyle.ImageAlignment = (C1.Util.Styles.AlignImageEnum)value;}
		}
        /// <summary>
        /// Determines if this object's ImageAlignment should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeImageAlignment()
        {
            return m_baseStyle.ShouldSerializeImageAlignment();
        }
        /// <summary>
        /// Resets this obejct's ImageAlignment to its default value
        /// </summary>
        public void ResetImageAlignment()
        {
            m_baseStyle.ResetImageAlignment();
        }

		/// <summary>
		/// Gets or sets the text rotational orientation
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the text rotational orientation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.DorviRo.RotationEnum Rotation
		{
			get {return (RotationEnum)m_baseStyle.Rotation;}
			set {m_baseStyle.Rotation = (C1.Util.Styles.RotationEnum)value;}
		}
        /// <summary>
        /// Determines if this object's Rotation should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeRotation()
        {
            return m_baseStyle.ShouldSerializeRotation();
        }
        /// <summary>
        /// Resets this obejct's Rotation to its default value
        /// </summary>
        public void ResetRotation()
        {
            m_baseStyle.ResetRotation();
        }

		/// <summary>
		/// Gets the border object
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets the border object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1.Win.DorviRo.Border Border
		{
			get {return m_border;}
		}
        /// <summary>
        /// Determines if this object's Border should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeBorder()
	    {
            // Only BorderStyle decides whether the whole Border is serialized. A border whose
            // colour or thickness was changed while the style stayed at its default is not
            // serialized by this check.
            return m_baseStyle.ShouldSerializeBorderStyle();
	    }

        /// <summary>
        /// Resets this object's Border to its default value
        /// </summary>
        public void ResetBorder()
        {
            // The reset covers style, colour and thickness. The values None, Transparent and 1
            // match the defaults that ShouldSerializeColor and the Thickness DefaultValue
            // attribute assume. Rounding radii are not reset here.
            Border.BorderStyle = BorderStyleEnum.None;
            Border.Color = Color.Transparent;
            Border.Thickness = 1;
        }

        /// <summary>
        /// Gets or sets the second backcolor.
        /// </summary>
        /// <remarks>
        /// <p>The <b>BackColor2</b> property determines the secondary color value used to render gradients
        /// including <b>GradientStyle</b> and <b>BackGradientStyle</b> property.</p>
        /// <p>To use BackColor2 with GradientStyle or BackGradientStyle, set them to non-None values.  Also set
        /// BackColor to something distinct from BackColor2.</p>
        /// </remarks>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the second backcolor.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color BackColor2
		{
			get {return m_baseStyle.BackColor2;}
            set
            {
                m_baseStyle.BackColor2 = value;
            }
		}
        /// <summary>
        /// Determines if this object's BackColor2 should be serialized
        /// </summary>
        /// <returns>True if BackColor2 value should be serialized</returns>
        public bool ShouldSerializeBackColor2()
        {
            // Only an empty Color counts as the default here. A BackColor2 set explicitly to
            // Transparent is still serialized.
            return !BackColor2.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the type of gradient background filling.
        /// </summary>
        /// <remarks>
        /// <p>The <b>GradientStyle</b> determines the feathering applied in combining the
        /// <b>BackColor</b> and <b>BackColor2</b> used to render the background of
        /// rectangles in this control.</p>
        /// <p>The following table lists the possible values:</p>
        /// <blockquote>
        /// <table cellpadding="2" cellspacing="0" border="0">
        /// <tr>
        /// <td width="16%"><p align="left"><b>Option</b></p></td>
        /// <td width="14%"><p align="left"><b>Value</b></p></td>
        /// <td width="70%"><p align="left"><b>Description</b></p></td>
        /// </tr>
        /// <tr>
        /// <td width="16%"><p align="left">None</p></td>
        /// <td width="14%"><p align="left">0</p></td>
        /// <td width="70%">No gradient is applied and just plain flat fill occurs.</td>
        /// </tr>
        /// <tr>
        /// <td width="16%"><p align="left">Vertical</p></td>
        /// <td width="14%"><p align="left">1</p></td>
        /// <td width="70%">Vertical gradient: top to bottom.</td>
        /// </tr>
        /// <tr>
        /// <td width="16%"><p align="left">Horizontal</p></td>
        /// <td width="14%"><p align="left">2</p></td>
        /// <td width="70%">Horizontal gradient: left to right.</td>
        /// </tr>
        /// <tr>
        /// <td width="16%"><p align="left">Ellipse</p></td>
        /// <td width="14%"><p align="left">3</p></td>
        /// <td width="70%">Ellipse-shaped radial gradient from center of rectangle to edges.</td>
        /// </tr>
        /// <tr>
        /// <td width="16%"><p align="left">Rectangle</p></td>
        /// <td width="14%"><p align="left">4</p></td>
        /// <td width="70%">Rectangle-shaped radial gradient from center of rectangle to edges.</td>
        /// </tr>
        /// <tr>
        /// <td width="16%"><p align="left">Radial</p></td>
        /// <td width="14%"><p align="left">5</p></td>
        /// <td width="70%">Radial fill from centre to edge of rectangle.</td>
        /// </tr>
        /// <tr>
        /// <td width="16%"><p align="left">RadialGradient</p></td>
        /// <td width="14%"><p align="left">6</p></td>
        /// <td width="70%">RadialGradient from centre to edge of rectangle.</td>
        /// </tr>
        /// </table>
        /// </blockquote>
        /// </remarks>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the type of gradient background filling.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(GradientStyleEditor), typeof(UITypeEditor))]
		public C1.Win.DorviRo.GradientStyleEnum GradientStyle
		{
			// This is converted by value cast between the public and base GradientStyleEnum. The
			// numeric values listed in the remarks table must match the base enum.
			get {return (GradientStyleEnum)(m_baseStyle.GradientStyle);}
			set {m_baseStyle.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value;}
		}
        /// <summary>
        /// Checks to see if GradientStyle should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGradientStyle() 
        {
            // None is the only value treated as the default, so any gradient style is written out.
            if (m_baseStyle.GradientStyle == C1.Util.Styles.GradientStyleEnum.None) return false;
            return true;
        }
        /// <summary>
        /// Resets GradientStyle to its default value.  Typically used in designer.
        /// </summary>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGradientStyle() 
        {
            // This must stay in step with ShouldSerializeGradientStyle, which treats None as the
            // default.
            m_baseStyle.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
        }

		/// <summary>
		/// Gets or sets the type of hatch background filling.
		/// </summary>
        /// <remarks>
        /// <p>The <b>HatchStyle</b> is used to draw the background of a hatched pattern.
        /// <b>BackColor</b> will control the color of the non-pattern parts of the control.
        /// <b>BackColor2</b> controls the color of the pattern parts of the control.</p>
        /// </remarks>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the type of hatch background filling.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(HatchStyleEditor), typeof(UITypeEditor))]
		public C1.Win.DorviRo.HatchStyleEnum HatchStyle
		{
			get {return (HatchStyleEnum)m_baseStyle.HatchStyle;}
			set {m_baseStyle.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value;}
		}
        /// <summary>
        /// Checks to see if HatchStyle should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHatchStyle() 
        {
            // This uses the same None default rule as GradientStyle.
            if (m_baseStyle.HatchStyle == C1.Util.Styles.HatchStyleEnum.None) return false;
            return true;
        }
        /// <summary>
        /// Resets HatchStyle to its default value.  Typically used in designer.
        /// </summary>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHatchStyle() 
        {
            m_baseStyle.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
        }

		/// <summary>
		/// Gets or sets whether text automatically wraps
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets whether text automatically wraps")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Autowrap
		{
			get {return m_baseStyle.Autowrap;}
			set {m_baseStyle.Autowrap = value;}
		}
        /// <summary>
        /// Determines if this object's Autowrap should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeAutowrap()
        {
            return m_baseStyle.ShouldSerializeAutowrap();
        }
        /// <summary>
        /// Resets this obejct's Autowrap to its default value
        /// </summary>
        public void ResetAutowrap()
        {
            m_baseStyle.ResetAutowrap();
        }

		/// <summary>
		/// Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool VerticalText
		{
			get {return m_baseStyle.VerticalText;}
			set {m_baseStyle.VerticalText = value;}
		}
        /// <summary>
        /// Determines if this object's VerticleText should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeVerticalText()
        {
            return m_baseStyle.ShouldSerializeVerticalText();
        }
        /// <summary>
        /// Resets this obejct's VerticleText to its default value
        /// </summary>
        public void ResetVerticalText()
        {
            m_baseStyle.ResetVerticalText();
        }

		#endregion
	}

	/// <summary>
	/// Title class encapsulates title area data.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Title
	{
        internal C1.Win.DorviRoBase.baseChartTitle BaseTitle;
        private Style m_Style;

        internal Title()
        {
            // A parameterless Title is backed by a fresh base title with null arguments. Its style
            // and image may therefore be absent until it is attached to a chart.
            BaseTitle = new C1.Win.DorviRoBase.baseChartTitle(null, null);
        }
        internal Title(C1.Win.DorviRoBase.baseChartTitle ChartTitle)
        {
            BaseTitle = ChartTitle;
        }
		internal static Title FromBase(C1.Win.DorviRoBase.baseChartTitle aTitle)
		{
			// A null base title gives null rather than an empty wrapper. Each call creates a new
			// wrapper, so the Style cache is not shared between wrappers.
			if (aTitle == null) return null;
			return new Title(aTitle);
		}
		#region Title multilevel
        /// <summary>
        /// Gets or sets the general positioning of the object
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the general positioning of the object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public C1.Win.DorviRo.CompassEnum Compass
        {
            get { return (C1.Win.DorviRo.CompassEnum)BaseTitle.Compass; }
            set { BaseTitle.Compass = (C1.Win.DorviRoBase.CompassEnum)value; }
        }

        /// <summary>
        /// Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Point Location
        {
			get 
			{
				// Each axis of LocationDefault uses -1 as "not fixed", so the getter merges the
				// two points per axis. For example, LocationDefault (-1, 40) and a computed
				// Location (10, 25) give (10, 40).
				int nX = BaseTitle.LocationDefault.X;
				int nY = BaseTitle.LocationDefault.Y;
				// If either axis is pinned, the pinned value wins over the computed position on
				// that axis only. If both are -1, the computed Location is returned as it is.
				if (nX != -1 || nY != -1)
				{
					if (nX == -1) nX = BaseTitle.Location.X;
					if (nY == -1) nY = BaseTitle.Location.Y;
					return new System.Drawing.Point(nX,nY);
				}
				return BaseTitle.Location;
			}
            // The setter writes straight to the base title and does not touch LocationDefault
            // here. A pinned LocationDefault axis will still override this value in the getter.
            set { BaseTitle.Location = value; }
        }
        /// <summary>
        /// Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Size Size
        {
            get { return BaseTitle.Size; }
            set { BaseTitle.Size = value; }
        }

        /// <summary>
        /// Gets or sets the default location of the object.  Negative values will allow autopositioning.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the default location of the object.  Negative values will allow autopositioning.")]
        [C1.Win.DorviRo.Designer.TabProperty(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Point LocationDefault
        {
            get { return BaseTitle.LocationDefault; }
            set { BaseTitle.LocationDefault = value; }
        }
        /// <summary>
        /// Checks to see if LocationDefault should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeLocationDefault()
        {
            // (-1, -1) is the default that means auto-positioning. Serialization is needed as soon
            // as either coordinate is pinned, so the two axes are tested separately.
            if (BaseTitle.LocationDefault.X != -1) return true;
            if (BaseTitle.LocationDefault.Y != -1) return true;
            return false;
        }
        /// <summary>
        /// Resets LocationDefault to its default value.  Typically used in designer.
        /// </summary>
        public void ResetLocationDefault()
        {
            // This restores the "not fixed" value on both axes, which is the value
            // ShouldSerializeLocationDefault treats as default.
            BaseTitle.LocationDefault = new Point(-1, -1);
        }
        /// <summary>
        /// Gets or sets the default size of the object.  Negative values will allow autopositioning.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [C1.Win.DorviRo.Designer.TabProperty(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Size SizeDefault
        {
            get { return BaseTitle.SizeDefault; }
            set { BaseTitle.SizeDefault = value; }
        }
        /// <summary>
        /// Checks to see if SizeDefault should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeSizeDefault()
        {
            // This uses the same -1 default rule as LocationDefault. A size with only one axis
            // set, such as (120, -1), is still serialized.
            if (BaseTitle.SizeDefault.Width != -1) return true;
            if (BaseTitle.SizeDefault.Height != -1) return true;
            return false;
        }
        /// <summary>
        /// Resets SizeDefault to its default value.  Typically used in designer.
        /// </summary>
        public void ResetSizeDefault()
        {
            // Both axes go back to -1, which matches the check in ShouldSerializeSizeDefault.
            BaseTitle.SizeDefault = new Size(-1, -1);
        }

        /// <summary>
        /// Gets or sets the primary text of the object
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the primary text of the object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        public string Text
        {
            get { return BaseTitle.Text; }
            set { BaseTitle.Text = value; }
        }
        /// <summary>
        /// Gets the object style.  A object's style usually inherits from its parent object 
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets the object style.  A object's style usually inherits from its parent object ")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public C1.Win.DorviRo.Style Style
        {
            get
            {
                // The wrapper is created on first access and cached, so every call returns the
                // same Style instance for this title. If the base title has no style, FromBase
                // yields null, nothing is cached, and the lookup is repeated on the next call.
                if (m_Style == null) m_Style = C1.Win.DorviRo.Style.FromBase(BaseTitle.Style);
                return m_Style;
            }
        }
        /// <summary>
        /// Checks to see if Style should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeStyle()
        {
            // Whether the style needs serializing is decided by the base style as a whole, not by
            // the wrapper.
            return BaseTitle.Style.ShouldSerializeStyle();
        }
        /// <summary>
        /// Resets Style to its default value.  Typically used in designer.
        /// </summary>
        public void ResetStyle()
        {
            BaseTitle.Style.ResetStyle();
        }
        /// <summary>
        /// Gets or sets the object visibility
        /// </summary>
        [DefaultValue(true)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the object visibility")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Visible
        {
            get { return BaseTitle.Visible; }
            set { BaseTitle.Visible = value; }
        }
        /// <summary>
        /// Gets or sets the tooltip text.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the tooltip text.")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string TooltipText
        {
            get { return BaseTitle.TooltipText; }
            set { BaseTitle.TooltipText = value; }
        }
        /// <summary>
        /// Gets or sets the formatted text.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the formatted text.")]
        public string Rtf
        {
            get { return BaseTitle.Rtf; }
            set { BaseTitle.Rtf = value; }
	    }
        public void AppendRtfText(string Text, Color Color)
        {
            // This overload takes the font from the title's Style. It therefore relies on Style
            // being non-null; see the Style getter.
            BaseTitle.AppendRtfText(Text, Color, this.Style.Font);
        }
        public void AppendRtfText(string Text, Font Font)
        {
            // The colour comes from Style.ForeColor, so the same non-null Style requirement
            // applies as in the Color overload.
            BaseTitle.AppendRtfText(Text, this.Style.ForeColor, Font);
        }
        public void AppendRtfText(string Text, Color Color, Font Font)
        {
            BaseTitle.AppendRtfText(Text, Color, Font);
        }
        public void AppendRtfText(string Text, Color Color, Font Font, System.Windows.Forms.HorizontalAlignment Align)
        {
            BaseTitle.AppendRtfText(Text, Color, Font, Align);
        }

        /// <summary>
		/// Gets or sets the image.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the image.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Image Image
		{
			get 
			{
                // The image lives on the title's base style field rather than on the Style
                // wrapper. When that field is null, the getter returns null and the setter
                // discards the value silently.
                C1.Win.DorviRoBase.baseChartStyle style = BaseTitle.m_ChartStyle;
                if ( style != null ) return style.Image;
	            return null;
			}
			set 
			{
                C1.Win.DorviRoBase.baseChartStyle style = BaseTitle.m_ChartStyle;
                if ( style != null ) style.Image = value;
            }
		}
		#endregion
    }
    /// <summary>
	/// Legend class encapsulates legend area data.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Legend
	{
        internal CustomChartLegend BaseLegend;
        private Style m_Style;

        internal Legend()
        {
            // This creates a detached legend base object with null arguments, in the same way as
            // Title's parameterless constructor.
            BaseLegend = new CustomChartLegend(null, null);
        }
        internal Legend(CustomChartLegend ChartLegend)
        {
            BaseLegend = ChartLegend;
        }
        internal static Legend FromBase(CustomChartLegend aLegend)
        {
            // This returns null for a null base legend. Otherwise it returns a new wrapper on
            // every call, each with its own style cache.
            if (aLegend == null) return null;
            return new Legend(aLegend);
        }
		#region Legend multilevel
        /// <summary>
        /// Gets or sets the general positioning of the legend
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the general positioning of the legend")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public C1.Win.DorviRo.CompassEnum Compass
        {
            get { return (C1.Win.DorviRo.CompassEnum)BaseLegend.Compass; }
            set { BaseLegend.Compass = (C1.Win.DorviRoBase.CompassEnum)value; }
        }
        /// <summary>
        /// Gets or sets the location of the legend in chart control client coordinates.  Modifying this value will change LocationDefault
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the location of the legend in chart control client coordinates.  Modifying this value will change LocationDefault")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Point Location
        {
			get 
			{
				// This uses the same per-axis merge as Title.Location. A -1 in LocationDefault
				// means that axis falls back to the computed legend Location. For example, (-1,
				// 40) merged with (10, 25) gives (10, 40).
				int nX = BaseLegend.LocationDefault.X;
				int nY = BaseLegend.LocationDefault.Y;
				if (nX != -1 || nY != -1)
				{
					if (nX == -1) nX = BaseLegend.Location.X;
					if (nY == -1) nY = BaseLegend.Location.Y;
					return new System.Drawing.Point(nX,nY);
				}
				return BaseLegend.Location;
			}
			// The setter writes the computed Location only. Any axis pinned in LocationDefault
			// still takes precedence when the value is read back.
			set { BaseLegend.Location = value; }
        }
        /// <summary>
        /// Gets or sets the size of the legend in chart control client coordinates.  Modifying this value will change SizeDefault.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the size of the legend in chart control client coordinates.  Modifying this value will change SizeDefault.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Size Size
        {
            get { return BaseLegend.Size; }
            set { BaseLegend.Size = value; }
        }

        /// <summary>
        /// Gets or sets the default location of the legend.  Negative values will allow autopositioning.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the default location of the legend.  Negative values will allow autopositioning.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Point LocationDefault
        {
            get { return BaseLegend.LocationDefault; }
            set { BaseLegend.LocationDefault = value; }
        }
        /// <summary>
        /// Checks to see if LocationDefault should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeLocationDefault()
        {
            // This uses the same -1 default rule as Title. Either pinned coordinate makes the
            // value worth serializing.
            if (BaseLegend.LocationDefault.X != -1) return true;
            if (BaseLegend.LocationDefault.Y != -1) return true;
            return false;
        }
        /// <summary>
        /// Resets LocationDefault to its default value.  Typically used in designer.
        /// </summary>
        public void ResetLocationDefault()
        {
            // Resetting to (-1, -1) makes ShouldSerializeLocationDefault return false again.
            BaseLegend.LocationDefault = new Point(-1, -1);
        }

        /// <summary>
        /// Gets or sets the default size of the legend.  Negative values will allow autopositioning.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the default size of the legend.  Negative values will allow autopositioning.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Size SizeDefault
        {
            get { return BaseLegend.SizeDefault; }
            set { BaseLegend.SizeDefault = value; }
        }
        /// <summary>
        /// Checks to see if SizeDefault should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeSizeDefault()
        {
            // A legend size counts as default only when both axes are -1.
            if (BaseLegend.SizeDefault.Width != -1) return true;
            if (BaseLegend.SizeDefault.Height != -1) return true;
            return false;
        }
        /// <summary>
        /// Resets SizeDefault to its default value.  Typically used in designer.
        /// </summary>
        public void ResetSizeDefault()
        {
            // This keeps the designer reset consistent with the -1 default tested in
            // ShouldSerializeSizeDefault.
            BaseLegend.SizeDefault = new Size(-1, -1);
        }
        /// <summary>
        /// Gets or sets the primary text of the legend
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the primary text of the legend")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        public string Text
        {
            get { return BaseLegend.Text; }
            set { BaseLegend.Text = value; }
        }
        /// <summary>
        /// Gets the legend style. The legend style inherits from the DorviRo style
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets the legend style. The legend style inherits from the DorviRo style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public C1.Win.DorviRo.Style Style
        {
            get
            {
                // The wrapper is cached in the same way as Title.Style. A null base style leaves
                // m_Style null, so callers can receive null here.
                if (m_Style == null) m_Style = C1.Win.DorviRo.Style.FromBase(BaseLegend.Style);
                return m_Style;
            }
        }
        /// <summary>
        /// Checks to see if Style should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeStyle()
        {
            // The decision is delegated to the base legend style, in the same way as
            // Title.ShouldSerializeStyle.
            return BaseLegend.Style.ShouldSerializeStyle();
        }
        /// <summary>
        /// Resets Style to its default value.  Typically used in designer.
        /// </summary>
        public void ResetStyle()
        {
            BaseLegend.Style.ResetStyle();
        }

        /// <summary>
        /// Gets or sets the legend visibility
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("Gets or sets the legend visibility")]   
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Visible
        {
            get { return BaseLegend.Visible; }
            set { BaseLegend.Visible = value; }
        }
        #endregion

        /// <summary>
		/// Gets or sets the legend orientation
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the legend orientation")]
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
        public C1.Win.DorviRo.LegendOrientationEnum Orientation
        {
            get { return (C1.Win.DorviRo.LegendOrientationEnum)BaseLegend.Orientation; }
            // The setter goes through the baseChartLegend type rather than through
            // CustomChartLegend directly, while the getter reads through CustomChartLegend.
            set { ((C1.Win.DorviRoBase.baseChartLegend)BaseLegend).Orientation = (C1.Win.DorviRoBase.LegendOrientation)value; }
        }
        /// <summary>
        /// Checks to see if Orientation should be serialized.  Typically used in designer.
        /// </summary>
        /// <returns></returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOrientation()
        {
            // Auto is the only value treated as the default for Orientation.
            if (BaseLegend.Orientation != C1.Win.DorviRoBase.LegendOrientation.Auto) return true;
            return false;
        }
        /// <summary>
        /// Resets Orientation to its default value.  Typically used in designer.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOrientation()
        {
            ((C1.Win.DorviRoBase.baseChartLegend)BaseLegend).Orientation = C1.Win.DorviRoBase.LegendOrientation.Auto;
        }

		/// <summary>
		/// Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
        public bool Reversed
        {
            // The reversed state is held by the base legend and reached through methods, not
            // through a field on this wrapper.
            get { return BaseLegend.ReverseOrder(); }
            set { BaseLegend.SetReverseOrder(value); }
        }

		/// <summary>
		/// Gets or sets the tooltip text.
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the tooltip text.")]
		[DefaultValue("")]
		public string TooltipText
		{
            get { return BaseLegend.TooltipText; }
            set { BaseLegend.TooltipText = value; }
		}

		/// <summary>
		/// Determines if there is a chart series at a set of screen coordinates.  Typically used with mouse events.
		/// </summary>
		/// <param name="XCoord">The X screen coordinate.</param>
		/// <param name="YCoord">The Y screen coordinate.</param>
		/// <param name="GroupIndex">The index of the group of the series at the screen coordinate.</param>
		/// <param name="SeriesIndex">The index of the series at the screen coordinate.</param>
		/// <returns>True if a series is found at the screen coordinate.</returns>
        public bool SeriesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex)
        {
            // GroupIndex and SeriesIndex are filled by the base legend's hit test. Callers should
            // read them only when this method returns true.
            return BaseLegend.HitTestSeries(XCoord, YCoord, ref GroupIndex, ref SeriesIndex);
        }
		/// <summary>
		/// Determines the screen coordinates of a chart series at a group and series.
		/// </summary>
		/// <param name="GroupIndex">The index of the group of a chart series.</param>
		/// <param name="SeriesIndex">The index of a chart series in the specified group.</param>
		/// <returns>The screen coordinates of the corresponding legend box, a Rectangle structure. Invalid rectangle otherwise.</returns>
        public Rectangle RectFromSeries(int GroupIndex, int SeriesIndex)
        {
            // The result comes straight from the base legend's entry bounds. When no entry
            // matches, the documented result is an invalid rectangle, not an exception.
            return BaseLegend.GetEntryBounds(GroupIndex, SeriesIndex);
        }
	}

}
