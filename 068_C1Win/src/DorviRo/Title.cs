using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Styles;
using C1.Win.DorviRo.Designer;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// The <see cref="Title"/> object.
    /// </summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class Title
    {
        /// <summary>
        /// The parameterless constructor builds a detached title with null arguments; the other
        /// constructors wrap a title owned by the chart.
        /// </summary>
        internal baseChartTitle baseTitle = null;
        Style m_ss = null;

        internal Title()
        {
            baseTitle = new baseChartTitle(null, null);
        }
        internal Title(baseChartTitle title)
        {
            baseTitle = title;
        }
        internal static Title Wrap(baseChartTitle title)
        {
            if(title == null)
                return null;
            return new Title(title);
        }

        /// <summary>
        /// Gets or sets the general positioning of the object
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
        XmlAttribute(),
            Localized("Gets or sets the general positioning of the object")]
        public CompassEnum Compass
        {
            get { return (CompassEnum) (baseTitle.Compass); }
            set { baseTitle.Compass = (C1.Win.DorviRoBase.CompassEnum) value; }
        }


        /// <summary>
        /// Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Localized("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault")]
        public System.Drawing.Point Location
        {
            get 
            {
                // LocationDefault of (-1,-1) means fully autopositioned, so the computed Location
                // is returned. If only one coordinate is -1, that coordinate comes from the
                // computed Location and the other from the default, for example default (-1,30)
                // with computed (12,8) gives (12,30).
                int x = baseTitle.LocationDefault.X;
                int y = baseTitle.LocationDefault.Y;
                if (! (x == -1 && y == -1) ){
                    if(x == -1)
                        x = baseTitle.Location.X;
                    if(y == -1)
                        y = baseTitle.Location.Y;
                    return new Point(x,y);
                }
                return baseTitle.Location;
            }
            set { baseTitle.Location = value; }
        }


        /// <summary>
        /// Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Localized("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.")]
        public System.Drawing.Size Size
        {
            get { return baseTitle.Size;}
            set { baseTitle.Size = value;}
        }


        /// <summary>
        /// Gets or sets the default location of the object.  Negative values will allow autopositioning.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        XmlAttribute(),
            Localized("Gets or sets the default location of the object.  Negative values will allow autopositioning."),
        ChartProperty(false)]
        public System.Drawing.Point LocationDefault
        {
            get { return baseTitle.LocationDefault;}
            set { baseTitle.LocationDefault = value;}
        }

        /// <summary>
        /// Used by the form designer to determine whether to persist the LocationDefault property.
        /// </summary>
        public bool ShouldSerializeLocationDefault() {
            // Only (-1,-1) counts as unset; a partial default such as (-1,30) is still saved.
            return (! (baseTitle.LocationDefault.X == -1 && baseTitle.LocationDefault.Y == -1));
        }

        /// <summary>
        /// Used by the form designer to reset the LocationDefault property.
        /// </summary>
        public void ResetLocationDefault() {
            baseTitle.LocationDefault = new Point(-1,-1);
        }


        /// <summary>
        /// Gets or sets the default size of the object.  Negative values will allow autopositioning.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        XmlAttribute(),
            Localized("Gets or sets the default size of the object.  Negative values will allow autopositioning."),
        ChartProperty(false)]
        public System.Drawing.Size SizeDefault
        {
            get { return baseTitle.SizeDefault;}
            set { baseTitle.SizeDefault = value;
            }
        }

        /// <summary>
        /// Used by the form designer to determine whether to persist the SizeDefault property.
        /// </summary>
        public bool ShouldSerializeSizeDefault() {
            return (! (baseTitle.SizeDefault.Width == -1 && baseTitle.SizeDefault.Height == -1));
        }

        /// <summary>
        /// Used by the form designer to reset the SizeDefault property.
        /// </summary>
        public void ResetSizeDefault() {
            baseTitle.SizeDefault = new Size(-1,-1);
        }


        /// <summary>
        /// Gets or sets the primary text of the object
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
            DefaultValue(""),
            Localized("Gets or sets the primary text of the object")]
        public string Text
        {
            get { return baseTitle.Text; }
            set { baseTitle.Text = value; }
        }


        /// <summary>
        /// Gets the object style.  A object's style usually inherits from its parent object 
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Localized("Gets the object style.  A object's style usually inherits from its parent object ")]
        public Style Style { 
            // The Style wrapper is created on first use and cached, so later calls return the same
            // object; it stays bound to the style present at that first call.
            get { if(m_ss == null) m_ss = Style.Wrap(baseTitle.Style);
                return m_ss; 
            }
        }

        /// <summary>
        /// Return whether Style are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeStyle(){
            return baseTitle.Style._hasStyle();
        }

        /// <summary>
        /// Resets the value of the Style property back to its default value.
        /// </summary>
        public void ResetStyle(){
            baseTitle.Style._resetStyle();
        }


        /// <summary>
        /// Gets or sets the object visibility
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        XmlAttribute(),
        DefaultValue(true),
            Localized("Gets or sets the object visibility")]
        public bool Visible {
            get {return baseTitle.Visible;}
            set {baseTitle.Visible = value;}
        }

        /// <summary>
        ///  Gets or sets the tooltip text.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        	DefaultValue(""),
            Localized("Gets or sets the tooltip text.")]
        public string TooltipText
        {
            get { return baseTitle.TooltipText; }
            set { baseTitle.TooltipText = value; }
        }


        /// <summary>
        /// Gets or sets the formatted text.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
            Browsable(false),
        	DefaultValue(""),
            Localized("Gets or sets the formatted text.")]
        public string Rtf
        {
            get { return baseTitle.Rtf; }
            set { baseTitle.Rtf = value; }
        }

        /// <include file='Docs/Title.uex' path='docs/Title.AppendRtfText(System.String,System.Drawing.Color)/*' />
        public void AppendRtfText(string Text,Color Color)
        {
            // The overloads that omit a color or font fill it in from the title style, so appended
            // text matches the title's current font or fore color.
            baseTitle.AppendRtfText(Text,Color,this.Style.Font);
        }

        /// <include file='Docs/Title.uex' path='docs/Title.AppendRtfText(System.String,System.Drawing.Font)/*' />
        public void AppendRtfText(string Text, Font Font)
        {
            baseTitle.AppendRtfText(Text,this.Style.ForeColor,Font);
        }

        /// <include file='Docs/Title.uex' path='docs/Title.AppendRtfText(System.String,System.Drawing.Color,System.Drawing.Font)/*' />
        public void AppendRtfText(string Text,Color Color,Font Font)
        {
            baseTitle.AppendRtfText(Text,Color,Font);
        }

        /// <include file='Docs/Title.uex' path='docs/Title.AppendRtfText(System.String,System.Drawing.Color,System.Drawing.Font,System.Windows.Forms.HorizontalAlignment)/*' />
        public void AppendRtfText(string Text,Color Color,Font Font,HorizontalAlignment Align)
        {
            baseTitle.AppendRtfText(Text,Color,Font,Align);
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            DefaultValue(null),
            RefreshProperties(RefreshProperties.Repaint),
            Localized("Gets or sets the image.")]
        public System.Drawing.Image Image { 
            get{
                // With no chart style attached the image reads as null and writes are silently
                // ignored.
                baseChartStyle o = baseTitle.m_ChartStyle;
                if (o != null)
                    return  o.Image;
                return null;
            }
            set{
                baseChartStyle o = baseTitle.m_ChartStyle;
                if (o != null)
                    o.Image = value;
            }
        }

    }
}
