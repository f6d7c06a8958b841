using System;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Licensing;
using C1.Web.Wijmo.Extenders.Localization;
using System.Web.UI;
using C1.Web.Wijmo.Extenders.Licensing;
namespace C1.Web.Wijmo.Extenders.C1Gauge
{
    /// <summary>
    /// The C1RadialGaugeExtender is an extender control
    /// which can be attached to a existing control to create a radial gauge.
    /// </summary>
    [TargetControlType(typeof(Control))]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1RadialGaugeExtender), "C1RadialGauge.png")]
    [LicenseProvider]
    [WidgetDependencies(
		typeof(WijRadialGauge)
    )]
    public class C1RadialGaugeExtender : C1GaugeExtender
    {
        private bool _productLicensed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public C1RadialGaugeExtender() : base()
        {
            // The licence is checked at construction, so the flag is already set before
            // OnPreRender reads it.
            this.VerifyLicense();
        }

        /// <summary>
        /// Verify whether the license
        /// is exists.
        /// </summary>
        private void VerifyLicense()
        {
            // A request from localhost counts as licensed, the same as a valid licence.
            var isValid = ProviderInfo.Validate(typeof(C1RadialGaugeExtender), this, false);
            this._productLicensed = isValid.IsValid ||
                                    isValid.IsLocalHost;
        }

        /// <summary>
        /// Displays the licensing information of design mode.
        /// </summary>
        /// <param name="e">the EventArgs</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Uses the flag worked out at construction and runs before the base pre-render work.
            LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);
            base.OnPreRender(e);
        }


        /// <summary>
        /// Gets or sets the width of the gauge.
        /// This property is declared only for it's different default value.
        /// </summary>
        [DefaultValue(800)]
        public override int Width
        {
            get
            {
                // When not set, the radial gauge falls back to 800 by 600, where the linear gauge
                // uses 0 by 0.
                return this.GetPropertyValue("Width", 800);
            }
            set
            {
                base.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the gauge.
        /// This property is declared only for it's default value.
        /// </summary>
        [DefaultValue(600)]
        public override int Height
        {
            get
            {
                return this.GetPropertyValue("Height", 600);
            }
            set
            {
                base.Height = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the gauge.
        /// </summary>
        [C1Description("C1RadialGauge.Radius")]
        [C1Category("Category.Behavior")]
        [WidgetOption]
        [DefaultValue(15)]
        public int Radius
        {
            get
            {
                // Falls back to 15, the same value as the pointer cap's Radius.
                return this.GetPropertyValue("Radius", 15);
            }
            set
            {
                this.SetPropertyValue("Radius", value);
            }
        }

        /// <summary>
        /// Sets the
        /// angle where the gauge start to draw.
        /// E.g. 0 - rightside horizontal line of the gauge
        /// 90 - top vertical line of the gauge
        /// </summary>
        [C1Description("C1RadialGauge.StartAngle")]
        [DefaultValue(0)]
        [C1Category("Category.Behavior")]
        [WidgetOption]
        public double StartAngle
        {
            get
            {
                return this.GetPropertyValue("StartAngle", 0d);
            }
            set
            {
                this.SetPropertyValue("StartAngle", value);
            }
        }

        /// <summary>
        /// Sets the
        /// size of the area of the gauge relative to
        /// the starting angle.
        /// E.g. 180 - half circle
        /// 360 - full circle.
        /// </summary>
        [WidgetOption]
        [DefaultValue(180)]
        [C1Description("C1RadialGauge.SweepAngle")]
        [C1Category("Category.Behavior")]
        public double SweepAngle
        {
            get
            {
                // With StartAngle 0 and SweepAngle 180, the gauge draws a half circle that starts
                // on the right side.
                return this.GetPropertyValue("SweepAngle", 180d);
            }
            set
            {
                this.SetPropertyValue("SweepAngle", value);
            }
        }

        /// <summary>
        /// Sets the
        /// point used as the origin of the system
        /// to position the gauge inside it's element.
        /// {0.0, 0.0} - is the top-left corner of the element.
        /// {0.5, 0.5} - center of the element.
        /// </summary>
        [C1Description("C1RadialGauge.Origin")]
        [C1Category("Category.Behavior")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [WidgetOption]
        public Origin Origin
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the
        /// settings of the pointer cap of the gauge.
        /// </summary>
        [WidgetOption]
        [C1Category("Category.Behavior")]
        [C1Description("C1RadialGauge.Cap")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public C1RadialGaugePointerCap Cap
        {
            get;
            set;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitProperties()
        {
            // The base runs first so that Labels, TickMajor and TickMinor exist before their
            // offsets and positions are overridden.
            base.InitProperties();
            this.Pointer = new GaugePointer();
            // Radial pointer defaults are Length 0.8 and Offset 0.15. ShouldSerializePointer
            // compares against these same values.
            this.Pointer.Length = 0.8d;
            this.Pointer.Width = 4d;
            this.Pointer.PointerStyle = new DorviRo.ChartStyle();
            this.Pointer.Offset = 0.15;
            this.Pointer.Visible = true;
            this.Labels.Offset = 30d;
            this.TickMajor.Position = Position.Inside;
            this.TickMajor.Offset = 27d;
            this.TickMinor.Offset = 30d;
            this.TickMinor.Position = Position.Inside;
            // Origin and Cap are created here, so after initialisation neither is null.
            this.Origin = new Origin();
            this.Cap = new C1RadialGaugePointerCap();
        }

        /// <summary>
        /// Compares against the radial defaults set in InitProperties. Any change to those values
        /// must be made here as well.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointer()
        {
            return this.Pointer.Length != 0.8 ||
                this.Pointer.Offset != 0.15 ||
                this.Pointer.PointerStyle.ShouldSerialize() ||
                this.Pointer.Visible != true ||
                this.Pointer.Shape != Shape.Tri ||
                this.Pointer.Width != 4d;
        }

        /// <summary>
        /// Tick major is written out when any setting differs from the fixed values listed here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShouldSerializeTickMajor()
        {
            return this.TickMajor.Factor != 2 ||
                this.TickMajor.Interval != 10 ||
                this.TickMajor.Position != Position.Inside ||
                this.TickMajor.Offset != 30 ||
                this.TickMajor.Marker != Marker.Rect ||
                this.TickMajor.Visible != true;
        }

        /// <summary>
        /// Tick minor is written out when any setting differs from the listed values. A Visible
        /// value of true also counts as a difference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShouldSerializeTickMinor()
        {
            return this.TickMinor.Factor != 1 ||
                this.TickMinor.Interval != 5 ||
                this.TickMinor.Position != Position.Inside ||
                this.TickMinor.Offset != 27 ||
                this.TickMinor.Marker != Marker.Rect ||
                this.TickMinor.Visible;
        }
    }
}
