using System.ComponentModel;
using C1.Web.Wijmo.Extenders.DorviRo;
using C1.Web.Wijmo.Extenders.Localization;
using System.Web.UI;

namespace C1.Web.Wijmo.Extenders.C1Gauge
{
    /// <summary>
    /// Defines a
    /// range of values to highlight on the gauge.
    /// </summary>
    public class GaugelRange : Settings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GaugelRange()
            : base()
        {
            // The style is created here so ShouldSerializeStyle can read RangeStyle without a null
            // check.
            this.RangeStyle = new ChartStyle();
        }

        /// <summary>
        /// Sets the starting width of the range.
        /// The defaults value is 0.
        /// </summary>
        [C1Description("RadialRange.StartWidth")]
        [C1Category("Category.Behavior")]
        [DefaultValue(0)]
        [WidgetOption]
        public double StartWidth
        {
            get
            {
                // StartWidth and EndWidth both fall back to 0 when never set.
                return this.GetPropertyValue("StartWidth", 0d);
            }
            set
            {
                SetPropertyValue("StartWidth", value);
            }
        }

        /// <summary>
        /// Sets the ending width of the range.
        /// The default value is 0.
        /// </summary>
        [C1Description("RadialRange.EndWidth")]
        [C1Category("Category.Behavior")]
        [DefaultValue(0)]
        [WidgetOption]
        public double EndWidth
        {
            get
            {
                return this.GetPropertyValue("EndWidth", 0d);
            }
            set
            {
                SetPropertyValue("EndWidth", value);
            }
        }

        /// <summary>
        /// Sets the width of the range.
        /// </summary>
        [C1Description("RadialRange.Width")]
        [C1Category("Category.Behavior")]
        [DefaultValue(0d)]
        [WidgetOption]
        public double Width
        {
            get
            {
                return this.GetPropertyValue("Width", 0.1);
            }
            set
            {
                SetPropertyValue("Width", value);
            }
        }

        /// <summary>
        /// Sets the starting value of the range.
        /// </summary>
        [C1Description("RadialRange.StartValue")]
        [C1Category("Category.Behavior")]
        [DefaultValue(0)]
        [WidgetOption]
        public double StartValue
        {
            get
            {
                return this.GetPropertyValue("StartValue", 0d);
            }
            set
            {
                SetPropertyValue("StartValue", value);
            }
        }

        /// <summary>
        /// Sets the ending value of the range.
        /// </summary>
        [C1Description("RadialRange.EndValue")]
        [C1Category("Category.Behavior")]
        [DefaultValue(0)]
        [WidgetOption]
        public double EndValue
        {
            get
            {
                return this.GetPropertyValue("EndValue", 0d);
            }
            set
            {
                SetPropertyValue("EndValue", value);
            }
        }

        /// <summary>
        /// Sets the distance of the starting value of the range from
        /// the center. The starting value is located at the center when
        /// this property is set to 0.0 and at the edge when this property
        /// is set to 1.0.
        /// </summary>
        [C1Description("RadialRange.StartLocation")]
        [C1Category("Category.Behavior")]
        [DefaultValue(1d)]
        [WidgetOption]
        public double StartDistance
        {
            get
            {
                // StartDistance and EndDistance both fall back to 1, so a range sits at the edge
                // of the gauge unless they are changed.
                return this.GetPropertyValue("StartDistance", 1d);
            }
            set
            {
                SetPropertyValue("StartDistance", value);
            }
        }

        /// <summary>
        /// Sets the distance of the ending value of the range from
        /// the center. The ending value is located at the center when
        /// this property is set to 0.0 and at the edge when this property
        /// is set to 1.0.
        /// </summary>
        [C1Description("RadialRange.EndLocation")]
        [C1Category("Category.Behavior")]
        [DefaultValue(1d)]
        [WidgetOption]
        public double EndDistance
        {
            get
            {
                return this.GetPropertyValue("EndDistance", 1d);
            }
            set
            {
                SetPropertyValue("EndDistance", value);
            }
        }

        /// <summary>
        /// Sets the settings of a SVG style object that will be
        /// applied to the range.
        /// You can either set the property to a string defining
        /// the CSS styling, or to an object of the JSON format.<br />
        /// E.g. { "fill": "red", "style.dur": "500ms" } or
        /// fill:red;dur:500ms
        /// </summary>
        [C1Description("RadialRange.Style")]
        [C1Category("Category.Style")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [WidgetOption]
        [WidgetOptionName("style")]
        public ChartStyle RangeStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Reports whether the range style holds any setting. It is hidden from the editor but
        /// stays public so designers and serializers can call it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStyle()
        {
            return this.RangeStyle.ShouldSerialize();
        }
    }
}
