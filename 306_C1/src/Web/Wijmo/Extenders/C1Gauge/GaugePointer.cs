using System.ComponentModel;
using C1.Web.Wijmo.Extenders.DorviRo;
using C1.Web.Wijmo.Extenders.Localization;
using System.Web.UI;
namespace C1.Web.Wijmo.Extenders.C1Gauge
{
    /// <summary>
    /// Sets the settings
    /// about the GaugePointer.
    /// </summary>
    public class GaugePointer : Settings, IJsonEmptiable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GaugePointer()
            : base()
        {
            // The style is created here so ShouldSerialize can call PointerStyle.ShouldSerialize
            // without a null check. Setting PointerStyle to null later would make that call throw.
            this.PointerStyle = new ChartStyle();
        }

        /// <summary>
        /// Sets the
        /// length of the pointer.
        /// </summary>
        [C1Description("GaugePointer.Length")]
        [NotifyParentProperty(true)]
        [DefaultValue(1)]
        [C1Category("Category.Misc")]
        [WidgetOption]
        public virtual double Length
        {
            get
            {
                // This fallback of 1 must match DefaultValue(1) and the 1d compared in
                // ShouldSerialize. Otherwise an unchanged length would still be written to the
                // client.
                return this.GetPropertyValue("Length", 1d);
            }
            set
            {
                SetPropertyValue("Length", value);
            }
        }

        /// <summary>
        /// Sets the
        /// shape of the pointer.
        /// </summary>
        [C1Description("GaugePointer.Shape")]
        [C1Category("Category.Appearance")]
        [NotifyParentProperty(true)]
        [DefaultValue(Shape.Tri)]
        [WidgetOption]
        public Shape Shape
        {
            get
            {
                return this.GetPropertyValue("Shape", Shape.Tri);
            }
            set
            {
                SetPropertyValue("Shape", value);
            }
        }

        /// <summary>
        /// Sets the settings of a
        /// SVG style object that will be
        /// applied to the pointer.
        /// You can either set the property to a string defining
        /// the CSS styling, or to an object of the JSON format.<br/>
        /// E.g. { "fill": "red", "style.dur": "500ms" } or
        /// fill:red;dur:500ms
        /// </summary>
        [C1Description("GaugePointer.Style")]
        [C1Category("Category.Style")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [WidgetOption]
        [WidgetOptionName("style")]
        public ChartStyle PointerStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the
        /// width of the pointer.
        /// </summary>
        [C1Description("GaugePointer.Width")]
        [C1Category("Category.Misc")]
        [NotifyParentProperty(true)]
        [DefaultValue(4)]
        [WidgetOption]
        public double Width
        {
            get
            {
                // The fallback of 4 is the same value ShouldSerialize compares Width against.
                return this.GetPropertyValue("Width", 4d);
            }
            set
            {
                SetPropertyValue("Width", value);
            }
        }

        /// <summary>
        /// Sets the
        /// offset of the pointer.
        /// </summary>
        [C1Description("GaugePointer.Offset")]
        [C1Category("Category.Behavior")]
        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        [WidgetOption]
        public double Offset
        {
            get
            {
                return this.GetPropertyValue("Offset", 0d);
            }
            set
            {
                SetPropertyValue("Offset", value);
            }
        }

        /// <summary>
        /// Sets the
        /// visibility of the pointer.
        /// Sets to true to show the pointer and false to hide it.
        /// </summary>
        [C1Description("GaugePointer.Visible")]
        [C1Category("Category.Appearance")]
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
        /// template of the pointer.
        /// E.g. <img src="/path/to/pointer.png" />
        /// </summary>
        [C1Description("GaugePointer.Template")]
        [C1Category("Category.Behavior")]
        [NotifyParentProperty(true)]
        [WidgetEvent]
        [DefaultValue("")]
        public string Template
        {
            get
            {
                // ShouldSerialize treats a null Template and an empty Template alike, as unset.
                return this.GetPropertyValue("Template", "");
            }
            set
            {
                SetPropertyValue("Template", value);
            }
        }

        /// <summary>
        /// The JSON writer treats the pointer as empty, and leaves it out, whenever ShouldSerialize
        /// finds no changed setting.
        /// </summary>
        bool IJsonEmptiable.IsEmpty
        {
            get { return !this.ShouldSerialize(); }
        }

        /// <summary>
        /// Returns true as soon as one setting differs from its default: Length 1, Shape Tri,
        /// Width 4, Offset 0, Visible true, an empty Template, or a style with content.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return Length != 1d ||
                Shape != Shape.Tri ||
                this.PointerStyle.ShouldSerialize() ||
                Width != 4d ||
                this.Offset != 0d ||
                Visible != true ||
                !string.IsNullOrEmpty(Template);
        }
    }
}
