using System.ComponentModel;
using C1.Web.Wijmo.Extenders.DorviRo;
using C1.Web.Wijmo.Extenders.Localization;
using System.Web.UI;
namespace C1.Web.Wijmo.Extenders.C1Gauge
{
    /// <summary>
    /// Sets the settings
    /// of the pointer cap of radial gauge.
    /// </summary>
    public class C1RadialGaugePointerCap : Settings, IJsonEmptiable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public C1RadialGaugePointerCap() : base()
        {
            // The style is created here so ShouldSeralize can call PointerCapStyle.ShouldSerialize
            // without a null check.
            this.PointerCapStyle = new ChartStyle();
        }

        /// <summary>
        /// Sets the
        /// pointer cap radius.
        /// </summary>
        [C1Description("C1RadialGaugePointerCap.Radius")]
        [NotifyParentProperty(true)]
        [DefaultValue(15)]
        [WidgetOption]
        public int Radius
        {
            get
            {
                // Falls back to 15, the same value ShouldSeralize compares Radius against.
                return this.GetPropertyValue("Radius", 15);
            }
            set
            {
                SetPropertyValue("Radius", value);
            }
        }

        /// <summary>
        /// Sets the settings of a SVG style object that will be
        /// used to render the shape of the pointer cap.
        /// You can either set the property to a string defining
        /// the CSS styling, or to an object of the JSON format.<br />
        /// E.g. { "fill": "red", "style.dur": "500ms" } or
        /// fill:red;dur:500ms
        /// </summary>
        [C1Description("C1RadialGaugePointerCap.Style")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [WidgetOptionName("style")]
        public ChartStyle PointerCapStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Sets whether to render the
        /// pointer cap behind the poiner.
        /// </summary>
        [C1Description("C1RadialGaugePointerCap.BehindPointer")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [WidgetOption]
        public  bool BehindPointer
        {
            get
            {
                return this.GetPropertyValue("BehindPointer", false);
            }
            set
            {
                SetPropertyValue("BehindPointer", value);
            }
        }

        /// <summary>
        /// Sets whether to render the
        /// pointer cap of radial gauge.
        /// </summary>
        [C1Description("C1RadialGaugePointerCap.Visible")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [WidgetOption]
        public bool Visible
        {
            get
            {
                return this.GetPropertyValue("Visible", true);
            }
            set
            {
                SetPropertyValue("Visible", value);
            }
        }

        /// <summary>
        /// Sets the 
        /// template of the pointer cap.
        /// E.g. <img src="/path/to/pointer_cap.png" />
        /// </summary>
        [C1Description("C1RadialGaugePointerCap.Template")]
        [NotifyParentProperty(true)]
        [WidgetEvent]
        [DefaultValue("")]
        public string Template
        {
            get
            {
                // Falls back to an empty string, which ShouldSeralize treats as unset.
                return this.GetPropertyValue("Template", string.Empty);
            }
            set
            {
                SetPropertyValue("Template", value);
            }
        }

        /// <summary>
        /// Returns true when the style has content, BehindPointer is true, Radius is not 15,
        /// Visible is false, or Template is not empty. A null Template also differs from
        /// string.Empty and counts as set.
        /// </summary>
        internal bool ShouldSeralize()
        {
            return this.PointerCapStyle.ShouldSerialize() ||
                BehindPointer ||
                Radius != 15 ||
                Visible != true ||
                this.Template != string.Empty;
        }

        /// <summary>
        /// The JSON writer leaves out the cap when nothing differs from its defaults.
        /// </summary>
        bool IJsonEmptiable.IsEmpty
        {
            get { return !this.ShouldSeralize(); }
        }
    }
}
