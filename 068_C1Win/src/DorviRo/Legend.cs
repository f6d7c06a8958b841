using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRo.Designer;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// The <see cref="Legend"/> object.
    /// </summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class Legend
    {
        /// <summary>
        /// Legend mirrors Title: it wraps a ChartSeriesLegend owned by the chart, or a detached one
        /// built with null arguments.
        /// </summary>
        internal ChartSeriesLegend baseLegend = null;
        Style m_ss = null;

        internal Legend()
        {
            baseLegend = new ChartSeriesLegend(null, null);
        }
        internal Legend(ChartSeriesLegend legend)
        {
            baseLegend = legend;
        }
        internal static Legend Wrap(ChartSeriesLegend legend)
        {
            if (legend == null) return null;
            return new Legend(legend);
        }
								   
        /// <include file='Docs/Legend.uex' path='docs/Legend.SeriesFromCoord(System.Int32,System.Int32,System.Int32@,System.Int32@)/*' />
        public bool SeriesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex)
        {
           // Returns whether the point hits a legend entry; the group and series indexes are
           // written through the ref parameters by the hit test.
           return baseLegend.HitTest(XCoord,YCoord,ref GroupIndex, ref SeriesIndex);
        }



        /// <include file='Docs/Legend.uex' path='docs/Legend.RectFromSeries(System.Int32,System.Int32)/*' />
        public Rectangle RectFromSeries(int GroupIndex, int SeriesIndex)
        {
            return baseLegend.GetSeriesRect(GroupIndex,SeriesIndex);
        }


      

        /// <summary>
        /// Gets or sets the general positioning of the legend
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
        XmlAttribute(),
        Localized("Gets or sets the general positioning of the legend")]
        public CompassEnum Compass
        {
            get { return (CompassEnum) (baseLegend.Compass); }
            set { baseLegend.Compass = (C1.Win.DorviRoBase.CompassEnum) value; }
        }


        /// <summary>
        /// Gets or sets the location of the legend in chart control client coordinates.  Modifying this value will change LocationDefault
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Localized("Gets or sets the location of the legend in chart control client coordinates.  Modifying this value will change LocationDefault")]
        public System.Drawing.Point Location
        {
            get 
            {
                // Same rule as Title.Location: (-1,-1) uses the computed location, and a single -1
                // coordinate is filled from it.
                int x = baseLegend.LocationDefault.X;
                int y = baseLegend.LocationDefault.Y;
                if (! (x == -1 && y == -1) ){
                    if(x == -1)
                        x = baseLegend.Location.X;
                    if(y == -1)
                        y = baseLegend.Location.Y;
                    return new Point(x,y);
                }
                return baseLegend.Location;
            }
            set { baseLegend.Location = value; }
        }


        /// <summary>
        /// Gets or sets the size of the legend in chart control client coordinates.  Modifying this value will change SizeDefault.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Localized("Gets or sets the size of the legend in chart control client coordinates.  Modifying this value will change SizeDefault.")]
        public System.Drawing.Size Size
        {
            get { return baseLegend.Size;}
            set { baseLegend.Size = value;}
        }


        /// <summary>
        /// Gets or sets the default location of the legend.  Negative values will allow autopositioning.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        XmlAttribute(),
        Localized("Gets or sets the default location of the legend.  Negative values will allow autopositioning.")]
        public System.Drawing.Point LocationDefault
        {
            get { return baseLegend.LocationDefault;}
            set { baseLegend.LocationDefault = value;}
        }

        /// <summary>
        /// Used by the form designer to determine whether to persist the LocationDefault property.
        /// </summary>
        public bool ShouldSerializeLocationDefault() {
            // Only (-1,-1) counts as unset, so a partial default is still persisted by the
            // designer.
            return (! (baseLegend.LocationDefault.X == -1 && baseLegend.LocationDefault.Y == -1));
        }

        /// <summary>
        /// Used by the form designer to reset the LocationDefault property.
        /// </summary>
        public void ResetLocationDefault() {
            baseLegend.LocationDefault = new Point(-1,-1);
        }


        /// <summary>
        /// Gets or sets the default size of the legend.  Negative values will allow autopositioning.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        XmlAttribute(),
        Localized("Gets or sets the default size of the legend.  Negative values will allow autopositioning.")]
        public System.Drawing.Size SizeDefault
        {
            get { return baseLegend.SizeDefault;}
            set { baseLegend.SizeDefault = value;
            }
        }

        /// <summary>
        /// Used by the form designer to determine whether to persist the SizeDefault property.
        /// </summary>
        public bool ShouldSerializeSizeDefault() {
            return (! (baseLegend.SizeDefault.Width == -1 && baseLegend.SizeDefault.Height == -1));
        }

        /// <summary>
        /// Used by the form designer to reset the SizeDefault property.
        /// </summary>
        public void ResetSizeDefault() {
            baseLegend.SizeDefault = new Size(-1,-1);
        }


        /// <summary>
        /// Gets or sets the primary text of the legend
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
            DefaultValue(""),
            Localized("Gets or sets the primary text of the legend")]
        public string Text
        {
            get { return baseLegend.Text; }
            set { baseLegend.Text = value; }
        }

        /// <summary>
        /// Gets the legend style. The legend style inherits from the DorviRo style
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Localized("Gets the legend style. The legend style inherits from the DorviRo style")]
        public Style Style { 
            // The wrapper is made lazily once and reused, so it keeps pointing at the legend style
            // present on first access.
            get { if(m_ss == null) m_ss = Style.Wrap(baseLegend.Style);
                return m_ss; 
            }
        }

        /// <summary>
        /// Return whether Style are different from the base style.  For use in form designer.
        /// </summary>
        public bool ShouldSerializeStyle(){
            return baseLegend.Style._hasStyle();
        }

        /// <summary>
        /// Resets the value of the Style property back to its default value.
        /// </summary>
        public void ResetStyle(){
            baseLegend.Style._resetStyle();
        }


        /// <summary>
        /// Gets or sets the legend visibility
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        XmlAttribute(),
            Localized("Gets or sets the legend visibility")]
        public bool Visible {
            get {return baseLegend.Visible;}
            set {baseLegend.Visible = value;}
        }

        /// <summary>
        /// Gets or sets the legend orientation
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
        XmlAttribute(),
            Localized("Gets or sets the legend orientation")]
        public LegendOrientationEnum Orientation
        {
            // The public orientation enum is cast to and from LabelAlignment, so their numeric
            // values must stay in step.
            get {return (LegendOrientationEnum) baseLegend.Orientation;}
            set {baseLegend.Orientation =(C1.Win.DorviRoBase.LabelAlignment) value;}
        }

        /// <summary>
        /// Return whether Legend.Orientation are different from the base style.  For use in form designer.
        /// </summary>
        [Browsable(false), 
            EditorBrowsable(EditorBrowsableState.Never)]    
            public bool ShouldSerializeOrientation(){
            // Auto is the unset state: it is not saved, and reset writes Auto back.
            return ! (baseLegend.Orientation == C1.Win.DorviRoBase.LabelAlignment.Auto);
        }

        /// <summary>
        /// Resets the value of the Orientation property back to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), 
            Browsable(false)]
            public void ResetOrientation(){
            baseLegend.Orientation = C1.Win.DorviRoBase.LabelAlignment.Auto;
        }



        /// <summary>
        /// Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), 
            DefaultValue(false),
            Localized("Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order.")]
        public bool Reversed
        {
            // Reversed is stored through SetShowEntries and read through GetShowEntries on the
            // wrapped legend.
            set {baseLegend.SetShowEntries(value);}
            get {return baseLegend.GetShowEntries();}
        }


        /// <summary>
        ///  Gets or sets the tooltip text.
        /// </summary>
        [DefaultValue(""),
        Localized("Gets or sets the tooltip text.")]
        public string TooltipText
        {
            get { return baseLegend.TooltipText; }
            set { baseLegend.TooltipText = value; }
        }
    }
}
