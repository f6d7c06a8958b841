using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Web.UI;
using C1.Util.Licensing;
using C1.Web.Wijmo.Extenders.Localization;
using C1.Web.Wijmo.Extenders.Licensing;
namespace C1.Web.Wijmo.Extenders.C1Gauge
{
    /// <summary>
    /// The C1LinearGaugeExtender is an extender control
    /// which can be attached to a existing control to create a linear gauge.
    /// </summary>
    [TargetControlType(typeof(Control))]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1LinearGaugeExtender), "C1LinearGauge.png")]
    [LicenseProvider]
    [WidgetDependencies(
		typeof(WijLinearGauge)
    )]
    public class C1LinearGaugeExtender : C1GaugeExtender
    {
        /// <summary>
        /// Stays false until VerifyLicense runs in the constructor. OnPreRender reads it later.
        /// </summary>
        private bool _productLicensed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public C1LinearGaugeExtender() : base()
        {
            // The licence is checked at construction, so the flag is already set before any page
            // stage can render.
            this.VerifyLicense();
        }

        /// <summary>
        /// Verify whether the license
        /// is exists.
        /// </summary>
        private void VerifyLicense()
        {
            // A request from localhost counts as licensed, so local runs work without a valid
            // licence.
            var isValid = ProviderInfo.Validate(typeof(C1LinearGaugeExtender), this, false);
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
        /// This property is declared only for handling the default value.
        /// </summary>
        [DefaultValue(0)]
        public override int Width
        {
            get
            {
                // This fallback of 0 matches DefaultValue(0). Writes go through the base Width
                // setter.
                return this.GetPropertyValue("Width", 0);
            }
            set
            {
                base.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the gauge.
        /// This property is declared only for handling it's default value.
        /// </summary>
        [DefaultValue(0)]
        public override int Height
        {
            get
            {
                return this.GetPropertyValue("Height", 0);
            }
            set
            {
                base.Height = value;
            }
        }

        /// <summary>
        /// Sets the orientation of the gauge.
        /// </summary>
        [C1Description("C1LinearGauge.Orientation")]
        [WidgetOption]
        [DefaultValue(Orientation.Horizontal)]
        [C1Category("Category.Behavior")]
        public Orientation Orientation
        {
            get
            {
                return this.GetPropertyValue("Orientation", Orientation.Horizontal);
            }
            set
            {
                SetPropertyValue("Orientation", value);
            }
        }

        /// <summary>
        /// Sets the
        /// relative distance of the x-axis center (the middle of the axis)
        /// from the edge of the gauge.
        /// E.g. 0.1 means 10% from the edge of the gauge.
        /// </summary>
        [C1Description("C1LinearGauge.XAxisLocation")]
        [DefaultValue(0.1)]
        [C1Category("Category.Behavior")]
        [WidgetOption]
        public double XAxisLocation
        {
            get
            {
                // For example, 0.1 on a gauge 500 px wide places the x-axis centre 50 px from the
                // edge.
                return this.GetPropertyValue("XAxisLocation", 0.1);
            }
            set
            {
                this.SetPropertyValue("XAxisLocation", value);
            }
        }

        /// <summary>
        /// Sets the
        /// relative length (width for horizontal oriented gauge,
        /// height for vertical oriented gauge) of the x-axis.
        /// E.g. 0.1 means 10% length of the gauge.
        /// </summary>
        [C1Description("C1LinearGauge.XAxisLength")]
        [DefaultValue(0.8d)]
        [C1Category("Category.Behavior")]
        [WidgetOption]
        public double XAxisLength
        {
            get
            {
                // For example, 0.8 on a horizontal gauge 500 px wide gives an x-axis 400 px long.
                return this.GetPropertyValue("XAxisLength", 0.8d);
            }
            set
            {
                this.SetPropertyValue("XAxisLength", value);
            }
        }

        /// <summary>
        /// Sets the
        /// relative distance of the y-axis from the edge of the gauge.
        /// E.g. 0.1 means 10% length of the gauge.
        /// </summary>
        [C1Description("C1LinearGauge.YAxisLocation")]
        [DefaultValue(0.5d)]
        [C1Category("Category.Behavior")]
        [WidgetOption]
        public double YAxisLocation
        {
            get
            {
                return this.GetPropertyValue("YAxisLocation", 0.5d);
            }
            set
            {
                this.SetPropertyValue("YAxisLocation", value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitProperties()
        {
            // The base runs first. The pointer is then replaced with linear defaults: Length 0.5
            // rather than GaugePointer's own 1.
            base.InitProperties();
            this.Pointer = new GaugePointer();
            this.Pointer.Length = 0.5d;
            this.Pointer.Width = 4d;
            this.Pointer.PointerStyle = new DorviRo.ChartStyle();
            this.Pointer.Visible = true;
            this.Pointer.Shape = Shape.Tri;
        }

        /// <summary>
        /// Compares against the linear defaults set in InitProperties, not GaugePointer's own
        /// defaults. The two sets of values must be kept in step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointer()
        {
            return this.Pointer.Length != 0.5d ||
                this.Pointer.Offset != 0d ||
                this.Pointer.PointerStyle.ShouldSerialize() ||
                this.Pointer.Visible != true ||
                this.Pointer.Shape != Shape.Tri ||
                this.Pointer.Width != 4d;
        }
    }
}
