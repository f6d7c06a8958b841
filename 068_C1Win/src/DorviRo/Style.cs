using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRo.Designer;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// The <see cref="Style"/> object.
    /// </summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class Style
    {
        /// <summary>
        /// Style is a thin view over a baseChartStyle; values live in the wrapped style, so two
        /// wrappers over the same style see each other's changes.
        /// </summary>
        C1.Win.DorviRoBase.baseChartStyle m_style;
        Border m_border;
        internal Style( C1.Win.DorviRoBase.baseChartStyle style)
        {
            m_style = style;
            // The Border wrapper is created once here over the same style, so the Border property
            // always returns this same instance and the designer can serialize its content in
            // place.
            m_border = new Border(m_style);
        }

        internal C1.Win.DorviRoBase.baseChartStyle _style
        {
            get { return m_style;}
        }
        /// <summary>
        /// A null style gives a null wrapper rather than a wrapper that would fail on first access.
        /// </summary>
        internal static Style Wrap(C1.Win.DorviRoBase.baseChartStyle style)
        {
            if(style == null)
                return null;
            return new Style(style);
        }


        /// <summary>
        /// Gets or sets the backcolor
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the backcolor")]
        public System.Drawing.Color BackColor
        {
            get {return m_style.BackColor;}
            set {m_style.BackColor = value;}
        }

        /// <summary>
        /// Return whether Style.BackColor are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return m_style._hasBackColor();
        }

        /// <summary>
        /// Resets the value of the BackColor property back to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            m_style._resetBackColor();
        }


        /// <summary>
        /// Gets or sets the forecolor
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the forecolor")]
        public System.Drawing.Color ForeColor
        {
            get {return m_style.ForeColor;}
            set {m_style.ForeColor = value;}
        }

        /// <summary>
        /// Return whether Style.ForeColor are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return m_style._hasForeColor();
        }

        /// <summary>
        /// Resets the value of the ForeColor property back to its default value.
        /// </summary>
        public void ResetForeColor()
        {
            m_style._resetForeColor();
        }



        /// <summary>
        /// Gets or sets the font object
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the font object")]
        public System.Drawing.Font Font
        {
            get {return m_style.Font;}
            set {m_style.Font = value;}
        }

        /// <summary>
        /// Return whether Style.Font are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeFont()
        {
            return m_style._hasFont();
        }

        /// <summary>
        /// Resets the value of the Font property back to its default value.
        /// </summary>
        public void ResetFont()
        {
            m_style._resetFont();
        }



        /// <summary>
        /// Gets or sets the whether the background is opaque
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the whether the background is opaque")]
        public bool Opaque
        {
            get {return m_style.Opaque;}
            set {m_style.Opaque = value;}
        }

        /// <summary>
        /// Return whether Style.Opaque are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeOpaque()
        {
            return m_style._hasOpaque();
        }

        /// <summary>
        /// Resets the value of the Opaque property back to its default value.
        /// </summary>
        public void ResetOpaque()
        {
            m_style._resetOpaque();
        }

        /// <summary>
        /// Gets or sets the text horizontal alignment
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the text horizontal alignment")]
        public AlignHorzEnum HorizontalAlignment
        {
            get {return (AlignHorzEnum) (m_style.HorizontalAlignment);}
            set {m_style.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum) value;}
        }

        /// <summary>
        /// Return whether Style.HorizontalAlignment are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeHorizontalAlignment()
        {
            return m_style._hasHorizontalAlignment();
        }

        /// <summary>
        /// Resets the value of the HorizontalAlignment property back to its default value.
        /// </summary>
        public void ResetHorizontalAlignment()
        {
            m_style._resetHorizontalAlignment();
        }



        /// <summary>
        /// Gets or sets the text vertical alignment
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the text vertical alignment")]
        public AlignVertEnum VerticalAlignment
        {
            get {return (AlignVertEnum) (m_style.VerticalAlignment);}
            set {m_style.VerticalAlignment = (C1.Util.Styles.AlignVertEnum) value;}
        }

        /// <summary>
        /// Return whether Style.VerticalAlignment are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeVerticalAlignment()
        {
            return m_style._hasVerticalAlignment();
        }

        /// <summary>
        /// Resets the value of the VerticalAlignment property back to its default value.
        /// </summary>
        public void ResetVerticalAlignment()
        {
            m_style._resetVerticalAlignment();
        }




        /// <summary>
        /// Gets or sets the image alignment
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the image alignment")]
        public AlignImageEnum ImageAlignment
        {
            get {return (AlignImageEnum) (m_style.ImageAlignment);}
            set {m_style.ImageAlignment = (C1.Util.Styles.AlignImageEnum) value;}
        }

        /// <summary>
        /// Return whether Style.ImageAlignment are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeImageAlignment()
        {
            return m_style._hasImageAlignment();
        }

        /// <summary>
        /// Resets the value of the ImageAlignment property back to its default value.
        /// </summary>
        public void ResetImageAlignment()
        {
            m_style._resetImageAlignment();
        }


        /// <summary>
        /// Gets or sets the text rotational orientation
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the text rotational orientation")]
        public RotationEnum Rotation
        {
            get {return (RotationEnum) (m_style.Rotation);}
            set {m_style.Rotation = (C1.Util.Styles.RotationEnum) value;}
        }

        /// <summary>
        /// Return whether Style.Rotation are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeRotation()
        {
            return m_style._hasRotation();
        }

        /// <summary>
        /// Resets the value of the Rotation property back to its default value.
        /// </summary>
        public void ResetRotation()
        {
            m_style._resetRotation();
        }


        /// <summary>
        /// Gets the border object
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            Localized("Gets the border object")]
        public Border Border{ get { return m_border; } }

        /// <summary>
        /// Return whether Style.Border are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeBorder()
        {
            return m_style._hasBorder();
        }

        /// <summary>
        /// Resets the value of the Border property back to its default value.
        /// </summary>
        public void ResetBorder()
        {
            // Border has no _reset call on the wrapped style, so reset writes explicit values: no
            // border style, transparent color and thickness 1.
            Border.BorderStyle = BorderStyleEnum.None;
            Border.Color = Color.Transparent;
            Border.Thickness = 1;
        }

        /// <summary>
        /// Gets or sets the second backcolor.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the second backcolor.")]
        public System.Drawing.Color BackColor2
        {
            get {return m_style.BackColor2;}
            set {m_style.BackColor2 = value;}
        }

        /// <summary>
        /// Return whether Style.BackColor2 are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeBackColor2()
        {
            // BackColor2 has no Reset method and counts as set whenever the color is not empty,
            // without looking at the base style.
            return ! (BackColor2.IsEmpty);
        }


        /// <summary>
        /// Gets or sets the type of gradient background filling.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Editor(typeof(GradientStyleEditor), typeof(UITypeEditor)),
            Localized("Gets or sets the type of gradient background filling.")]
        public GradientStyleEnum GradientStyle
        {
            get {return (GradientStyleEnum) (m_style.GradientStyle);}
            set {m_style.GradientStyle = (C1.Util.Styles.GradientStyleEnum) value;}
        }

        /// <summary>
        /// Return whether Style.GradientStyle are different from the base style.  For use in form designer.
        /// </summary>
        [Browsable(false), 
            EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGradientStyle()
        {
            // Gradient and hatch are treated as set whenever they are not None, and reset writes
            // None directly rather than restoring an inherited value.
            return m_style.GradientStyle != C1.Util.Styles.GradientStyleEnum.None;
        }

        /// <summary>
        /// Resets the value of the GradientStyle property back to its default value.
        /// </summary>
        [Browsable(false), 
            EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGradientStyle()
        {
            m_style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
        }


        /// <summary>
        /// Gets or sets the type of hatch background filling.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Editor(typeof(HatchStyleEditor), typeof(UITypeEditor)),
            Localized("Gets or sets the type of hatch background filling.")]
        public HatchStyleEnum HatchStyle
        {
            get {return (HatchStyleEnum) (m_style.HatchStyle);}
            set {m_style.HatchStyle = (C1.Util.Styles.HatchStyleEnum) value;}
        }

        /// <summary>
        /// Return whether Style.HatchStyle are different from the base style.  For use in form designer.
        /// </summary>
        [Browsable(false), 
            EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHatchStyle()
        {
            return m_style.HatchStyle != C1.Util.Styles.HatchStyleEnum.None;
        }

        /// <summary>
        /// Resets the value of the HatchStyle property back to its default value.
        /// </summary>
        [Browsable(false), 
            EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHatchStyle()
        {
            m_style.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
        }


        /// <summary>
        /// Gets or sets whether text automatically wraps
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets whether text automatically wraps")]
        public bool Autowrap
        {
            get {return m_style.Autowrap;}
            set {m_style.Autowrap = value;}
        }

        /// <summary>
        /// Return whether Style.Autowrap are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeAutowrap()
        {
            return m_style._hasAutowrap();
        }

        /// <summary>
        /// Resets the value of the Autowrap property back to its default value.
        /// </summary>
        public void ResetAutowrap()
        {
            m_style._resetAutowrap();
        }
    }


}
