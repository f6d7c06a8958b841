/*
 * Public wrapper that exposes a base chart style's appearance settings to code and to a property
 * grid. Every property reads and writes straight through to the wrapped baseChartStyle, converting
 * between this namespace's enums and the utility enums by cast, so each pair of enums must keep
 * the same numeric values. The ShouldSerialize and Reset methods follow the designer convention:
 * they decide whether a value is written out and restore it, mostly by asking the base style
 * whether the attribute is set on it. The Border object shares the same base style and is kept in
 * step when that style is replaced.
 */
namespace C1.Win.VeldeRix 
{
	using System.Drawing;
	using System.ComponentModel;
	using C1.Win.DorviRoBase;
	using System.Xml.Serialization;
    using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using C1.Util;
	using C1.Util.Localization;

	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Style
    {
        /// <summary>
        /// The wrapped style is never checked for null here; FromBase is the path that refuses a
        /// null one.
        /// </summary>
        private baseChartStyle	_bsty;
        /// <summary>
        /// Created once over the same base style; the _style setter points it at the new style
        /// instead of replacing it.
        /// </summary>
        private Border	_border;
    
        internal Style(baseChartStyle sty)
        {
            _bsty	= sty;
            _border	= new Border(_bsty);
        }
        /// <summary>
        /// Replacing the base style also points the border at it, so both keep editing the same
        /// style.
        /// </summary>
        internal baseChartStyle _style 
        {
            get 
            { 
                return _bsty; 
            }
            set 
            { 
                _bsty		= value;
                _border.BaseStyle	= _bsty;
            }
        }
    
        /// <summary>
        /// Returns null for a null base style instead of a wrapper around nothing.
        /// </summary>
        internal static Style FromBase(baseChartStyle bsty) 
        {
            if( bsty == null) 
            {
                return null;
            }
            return new Style(bsty); 
        }
		
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the backcolor")]
        public Color BackColor 
        {
            get 
            {
                return _bsty.BackColor;
            }
            set 
            {
                _bsty.BackColor = value;
            } 
        }
		
        /// <summary>
        /// Serialized only when HasBackColor reports a back color set on the base style.
        /// </summary>
        public bool ShouldSerializeBackColor() 
        {
            return _bsty.HasBackColor();
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor () 
        {
            _bsty.ResetBackColor();
        }
		
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the forecolor")]
        public Color ForeColor 
        {
            get 
            {
                return _bsty.ForeColor;
            }
            set 
            {
                _bsty.ForeColor = value;
            } 
        }
		
        /// <summary>
        /// Serialized only when HasForeColor reports a fore color set on the base style.
        /// </summary>
        public bool ShouldSerializeForeColor() 
        {
            return _bsty.HasForeColor();
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForeColor () 
        {
            _bsty.ResetForeColor();
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the font object")]
        public Font Font 
        {
            get 
            {
                return _bsty.Font;
            }
            set 
            {
                _bsty.Font = value;
            }
        }
    
        /// <summary>
        /// Serialized only when HasFont reports a font set on the base style.
        /// </summary>
        public bool ShouldSerializeFont() 
        {
            return _bsty.HasFont();
        }
    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void ResetFont() 
        {
            _bsty.ResetFont();
        }

        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the whether the background is opaque")]
        public bool Opaque 
        {
            get
            {
                return _bsty.Opaque;
            }
            set
            {
                _bsty.Opaque = value;
            }
        }
    
        /// <summary>
        /// The cast maps these enum values onto the utility enum by number; DefaultValue Center
        /// keeps the designer from writing the default out.
        /// </summary>
        [DefaultValueAttribute(AlignHorzEnum.Center)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the text horizontal alignment")]
        public AlignHorzEnum HorizontalAlignment 
        {
            get 
            {
                return (AlignHorzEnum) _bsty.HorizontalAlignment;
            }
            set 
            {
                _bsty.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum)value;
            } 
        }
		
        [DefaultValueAttribute(AlignVertEnum.Center)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the text vertical alignment")]
        public AlignVertEnum VerticalAlignment 
        {
            get 
            {
                return (AlignVertEnum)_bsty.VerticalAlignment;
            }
            set 
            {
                _bsty.VerticalAlignment = (C1.Util.Styles.AlignVertEnum)value;
            } 
        }

        [DefaultValueAttribute(AlignImageEnum.Center)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the image alignment")]
        public AlignImageEnum ImageAlignment 
        {
            get 
            {
                return (AlignImageEnum) _bsty.ImageAlignment;
            }
            set 
            {
                _bsty.ImageAlignment = (C1.Util.Styles.AlignImageEnum)value;
            } 
        }
		
        [DefaultValueAttribute(RotationEnum.Rotate0)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the text rotational orientation")]
        public RotationEnum Rotation 
        {
            get 
            {
                return (RotationEnum)_bsty.Rotation; 
            }
            set
            {
                _bsty.Rotation = (C1.Util.Styles.RotationEnum) value;
            }
        }

        /// <summary>
        /// Hidden from designer code serialization; the border edits the wrapped style itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the border object")]
        public Border Border
        {
            get
            {
                return _border;
            }
        }
        /// <summary>
        /// Restores the shared border to no style, a transparent color and thickness 1.
        /// </summary>
        public void ResetBorder()
        {
            Border.BorderStyle = BorderStyleEnum.None;
            Border.Color		 = Color.Transparent;
            Border.Thickness	 = 1;
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the second backcolor.")]
		public Color BackColor2
		{
			get
			{
				return _bsty.BackColor2;
			}
			set
			{
                _bsty.BackColor2 = value;
			}
		}
		
		/// <summary>
		/// Unlike the other colors, this checks only whether the value is empty; ResetBackColor2
		/// returns it to Color.Empty.
		/// </summary>
		public bool ShouldSerializeBackColor2()
		{
			return !BackColor2.IsEmpty;
		}

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor2()
        {
            _bsty.BackColor2 = Color.Empty;
        }

        /// <summary>
        /// The Editor attribute paints a gradient preview in the property grid from BackColor and
        /// BackColor2.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(GradientStyleEnum.None)]
        [Editor(typeof(GradientStyleEditor), typeof(UITypeEditor))]
        [LocalizedDescription("Gets or sets the type of gradient background filling.")]
		public GradientStyleEnum GradientStyle
		{
			get
			{
				return (GradientStyleEnum)_bsty.GradientStyle;
			}
			set
			{
                _bsty.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value;
			}
		}

        /// <summary>
        /// The Editor attribute paints a hatch preview in the property grid using BackColor and
        /// BackColor2.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(HatchStyleEnum.None)]
        [Editor(typeof(HatchStyleEditor), typeof(UITypeEditor))]
        [LocalizedDescription("Gets or sets the type of hatch background filling.")]
		public HatchStyleEnum HatchStyle
		{
			get
			{
                return (HatchStyleEnum)_bsty.HatchStyle;
			}
			set
			{
				_bsty.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value;
			}
		}
        
		[RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets whether text automatically wraps")]
		public bool Autowrap 
		{
			get
			{
				return _bsty.Autowrap;
			}
			set
			{
				_bsty.Autowrap = value;
			}
		}
		
		/// <summary>
		/// Serialized only when HasAutowrap reports a value set on the base style; ResetAutowrap
		/// clears it there.
		/// </summary>
		public bool ShouldSerializeAutowrap() 
		{
			return _bsty.HasAutowrap();
		}
		
		public void ResetAutowrap()	
		{
			_bsty.ResetAutowrap();
		}
		
    }
}
