using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime;
using C1.Win;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Define the border of a Style.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Border
	{
		// the actual style (internal)
		internal C1.Win.DorviRoBase.baseChartStyle BaseStyle;
		/// <summary>
		/// Created per base style and shares it, so every Rounding read or write goes
		/// through to the same underlying border.
		/// </summary>
		Rounding ruond;

		/// <summary>
		/// The wrapper holds no values of its own; every property below reads and writes the base
		/// style's border directly.
		/// </summary>
		internal Border(C1.Win.DorviRoBase.baseChartStyle style)
		{
			BaseStyle = style;
			ruond = new Rounding(BaseStyle);
		}

		/// <summary>Gets or sets the border style</summary>
		[C1Description("Gets or sets the border style"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(BorderStyleEnum.None)]
		public BorderStyleEnum BorderStyle { 
			// The public and base BorderStyleEnum declare the same members with the same numbers,
			// so this cast relies on both lists staying in step.
			get { return (BorderStyleEnum)BaseStyle.Border.BorderStyle; } 
			set	{ BaseStyle.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)value; }
		}
        
		/// <summary>Gets or sets the border color</summary>
		[C1Description("Gets or sets the border color"), RefreshProperties(RefreshProperties.Repaint)]
		public Color Color { 
			get { return BaseStyle.Border.Color; } 
			set	{ BaseStyle.Border.Color = value; }
		}

		/// <exclude/>
		public bool ShouldSerializeColor()
		{ return !Color.Equals(Color.Transparent);	}
		
        /// <summary>Gets or sets the border thickness</summary>
		[C1Description("Gets or sets the border thickness"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(1)]
		public int Thickness { 
			get { return BaseStyle.Border.Thickness; } 
			set	{ BaseStyle.Border.Thickness = value; }
		}
		/// <summary>Gets the border rounding.</summary>
		[C1Description("Gets the border rounding."), RefreshProperties(RefreshProperties.Repaint)]
		public Rounding Rounding { 
            get{ if (ruond._owner != BaseStyle) ruond = new Rounding(BaseStyle); return ruond; }		
		}
	}
    /// <summary>
    /// Represents a style rounding properties.
    /// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Rounding
	{             
        /// <summary>
        /// Rounding keeps the base style rather than the border, so it always reaches whatever
        /// border that style holds at the time of each call.
        /// </summary>
        internal C1.Win.DorviRoBase.baseChartStyle _owner;

		internal Rounding(C1.Win.DorviRoBase.baseChartStyle style)
		{			
			_owner = style;
		}

		/// <summary>Gets or sets the radius of rounding for all corners of rectangle.</summary>
		[C1Description("Gets or sets the radius of rounding for all corners of rectangle."), RefreshProperties(RefreshProperties.All)]
		public int All { 
			// RefreshProperties.All on these corner properties makes the property grid re-read
			// every corner after one changes, since setting All can alter the others.
			get { return _owner.Border.RadAll; } 
			set	{ _owner.Border.RadAll = value; }
		}

		/// <summary>Gets or sets the radius of rounding for left top corner of rectangle.</summary>
		[C1Description("Gets or sets the radius of rounding for left top corner of rectangle."), RefreshProperties(RefreshProperties.All)]
		public int LeftTop { 
			get { return _owner.Border.RadLeftTop; } 
			set	{ _owner.Border.RadLeftTop = value; }
		}

		/// <summary>Gets or sets the radius of rounding for left bottom corner of rectangle.</summary>
		[C1Description("Gets or sets the radius of rounding for left bottom corner of rectangle."), RefreshProperties(RefreshProperties.All)]
		public int LeftBottom { 
			get { return _owner.Border.RadLeftBottom; } 
			set	{ _owner.Border.RadLeftBottom = value; }
		}

		/// <summary>Gets or sets the radius of rounding for right top corner of rectangle.</summary>
		[C1Description("Gets or sets the radius of rounding for right top corner of rectangle."), RefreshProperties(RefreshProperties.All)]
		public int RightTop { 
			get { return _owner.Border.RadRightTop; } 
			set	{ _owner.Border.RadRightTop = value; }
		}

		/// <summary>Gets or sets the radius of rounding for right bottom corner of rectangle.</summary>
		[C1Description("Gets or sets the radius of rounding for right bottom corner of rectangle."), RefreshProperties(RefreshProperties.All)]
		public int RightBottom { 
			get { return _owner.Border.RadRightBottom; } 
			set	{ _owner.Border.RadRightBottom = value; }
		}
		
		/// <exclude/>
		public override string ToString()
		{
            // Order is clockwise from the top left corner, which differs from the order the
            // properties are declared in.
            return string.Format("{0},{1},{2},{3}", LeftTop, RightTop, RightBottom, LeftBottom);            
        }        
	}

#if REPEATED_TYPE // built from 073_C1's copy (Style.cs)
	/// <summary>
	/// Describes the attributes of an area, label, legend, or plot area in the form of a chart object.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class Style 
	{
        /// <summary>
        /// The base style this wrapper forwards to; the Border created in the constructor shares
        /// it.
        /// </summary>
        C1.Win.DorviRoBase.baseChartStyle owner;
		Border _border;

		internal Style(C1.Win.DorviRoBase.baseChartStyle style)
		{
			owner = style;
			// Built from the same base style, so Border and Style always edit one underlying
			// object.
			_border = new Border(owner);
		}


		internal C1.Win.DorviRoBase.baseChartStyle BaseStyle
		{
			get{return owner;}
			// The Border must be moved to the new base style as well, or it would keep editing the
			// old one while Style edits the new one.
			set{ owner = value; _border.BaseStyle = owner; }
		}

		internal static Style FromBase(C1.Win.DorviRoBase.baseChartStyle b)
		{
			// Passing null through lets callers wrap an optional base style without a separate
			// check.
			if (b == null) return null;
			return new Style(b);
		}

		/// <summary>Gets or sets the backcolor</summary>
		[C1Description("Gets or sets the backcolor"), RefreshProperties(RefreshProperties.Repaint)]
		public Color BackColor { 
			get { return owner.BackColor; } 
			set	{ owner.BackColor = value; }
		}

		/// <exclude/>
		public bool ShouldSerializeBackColor()
		{
			return owner.ShouldSerializeBackColor();
		}
		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColor()
		{
			owner.ResetBackColor();
		}
		/// <summary>Gets or sets the forecolor</summary>
		[C1Description("Gets or sets the forecolor"), RefreshProperties(RefreshProperties.Repaint)]
		public Color ForeColor { 
			get { return owner.ForeColor; } 
			set	{ owner.ForeColor = value; }
		}
		/// <exclude/>
		public bool ShouldSerializeForeColor()
		{
			return owner.ShouldSerializeForeColor();
		}
		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetForeColor()
		{
			owner.ResetForeColor();
		}

		/// <summary>
		/// Gets or sets the <see cref="Font"/> of the text displayed by the control.
		/// </summary>
		[C1Description("Gets or sets the font object"), RefreshProperties(RefreshProperties.Repaint)]
		public Font Font
		{
			get { return owner.Font; }
			set	{ owner.Font = value; }
		}
		/// <exclude/>
		public bool ShouldSerializeFont()
		{
			return owner.ShouldSerializeFont();
		}
		/// <summary>Undo all the changes made to the font.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFont()
		{
			owner.ResetFont();
		}

		/// <summary>Gets or sets the whether the background is opaque</summary>
		[C1Description("Gets or sets the whether the background is opaque"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(true)]
		public bool Opaque { 
			get { return owner.Opaque; } 
			set	{ owner.Opaque = value; }
		}

		/// <summary>Gets or sets the text horizontal alignment</summary>
		[C1Description("Gets or sets the text horizontal alignment"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(AlignHorzEnum.Center)]
		public AlignHorzEnum HorizontalAlignment { 
			// The public alignment, rotation, gradient and hatch enums are cast by number to the
			// C1.Util.Styles enums, so their members and values must match one for one.
			get { return (AlignHorzEnum)owner.HorizontalAlignment; } 
			set	{ owner.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum)value; }
		}

		/// <summary>Gets or sets the text vertical alignment</summary>
		[C1Description("Gets or sets the text vertical alignment"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(AlignVertEnum.Center)]
		public AlignVertEnum VerticalAlignment { 
			get { return (AlignVertEnum)owner.VerticalAlignment; } 
			set	{ owner.VerticalAlignment = (C1.Util.Styles.AlignVertEnum)value; }
		}

		/// <summary>Gets or sets the image alignment</summary>
		[C1Description("Gets or sets the image alignment"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(AlignImageEnum.Center)]
		public AlignImageEnum ImageAlignment { 
			get { return (AlignImageEnum)owner.ImageAlignment; } 
			set	{ owner.ImageAlignment = (C1.Util.Styles.AlignImageEnum)value; }
		}

		/// <summary>Gets or sets the text rotational orientation</summary>
		[C1Description("Gets or sets the text rotational orientation"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(RotationEnum.Rotate0)]
		public RotationEnum Rotation { 
			get { return (RotationEnum)owner.Rotation; } 
			set	{ owner.Rotation = (C1.Util.Styles.RotationEnum)value; }
		}

		/// <summary>Gets the border object</summary>
		[C1Description("Gets the border object"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Border Border {
			get{ return _border; }
		}
        /// <summary>
        /// Reset Border properties 
        /// </summary>
        public void ResetBorder()
        {
            // Writes the same values that Border declares as its defaults (None, Thickness 1) and
            // that ShouldSerializeColor treats as unset (Transparent).
            this.Border.BorderStyle = BorderStyleEnum.None;
            // Rounding radii are left unchanged by this reset.
            this.Border.Color = Color.Transparent;
            this.Border.Thickness = 1;
        }

		/// <summary>Gets or sets the second backcolor.</summary>
		[C1Description("Gets or sets the second backcolor."), RefreshProperties(RefreshProperties.Repaint)]
		public Color BackColor2 { 
			get { return owner.BackColor2; } 
			set	{ owner.BackColor2 = value; }
		}
		/// <exclude/>
		public bool ShouldSerializeBackColor2()
		{
			// Color.Empty means no second colour was set, so only a set colour is written out.
			return owner.BackColor2 != System.Drawing.Color.Empty;
		}
		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColor2()
		{
			// Back to Color.Empty, the value ShouldSerializeBackColor2 treats as not set.
			owner.BackColor2 =  Color.Empty;
		}

		/// <summary>Gets or sets the type of gradient background filling.</summary>
		[C1Description("Gets or sets the type of gradient background filling."), RefreshProperties(RefreshProperties.Repaint), DefaultValue(GradientStyleEnum.None), Editor(typeof(GradientStyleEditor), typeof(UITypeEditor))]
		public GradientStyleEnum GradientStyle { 
			get { return (GradientStyleEnum)owner.GradientStyle; } 
			set	{ owner.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value; }
		}

		/// <summary>Gets or sets the type of hatch background filling.</summary>
		[C1Description("Gets or sets the type of hatch background filling."), Editor(typeof(HatchStyleEditor), typeof(UITypeEditor)), DefaultValue(HatchStyleEnum.None), RefreshProperties(RefreshProperties.Repaint)]
		public HatchStyleEnum HatchStyle
		{ 
			get { return (HatchStyleEnum)owner.HatchStyle; } 
			set	{ owner.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value; }
		}

        /// <summary>Gets or sets whether text automatically wraps</summary>
        [C1Description("Gets or sets whether text automatically wraps"), RefreshProperties(RefreshProperties.Repaint)]
        public bool Autowrap
        {
            get { return owner.Autowrap; }
            set { owner.Autowrap = value; }
        }
        /// <exclude/>
        public bool ShouldSerializeAutowrap()
        {
            return owner.ShouldSerializeAutowrap();
        }
        /// <exclude/>
        public void ResetAutowrap()
        {
            owner.ResetAutowrap();
        }

	}
#endif
}
