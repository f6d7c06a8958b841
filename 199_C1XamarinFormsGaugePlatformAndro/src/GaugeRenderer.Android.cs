using C1.Android.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using System;
using System.ComponentModel;
using NLinearGauge = C1.Android.Gauge.C1LinearGauge;
using NRadialGauge = C1.Android.Gauge.C1RadialGauge;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Gauge.C1LinearGauge), typeof(C1.Xamarin.Forms.Gauge.Platform.Android.C1LinearGaugeRenderer))]
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Gauge.C1RadialGauge), typeof(C1.Xamarin.Forms.Gauge.Platform.Android.C1RadialGaugeRenderer))]
namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    /// <summary>
    /// Renderer used to draw a C1LinearGauge.
    /// </summary>
    /// <remarks>
    /// Do not declare an instance of this class. See the C1LinearGauge
    /// class on how to use a C1LinearGauge.
    /// </remarks>
    public class C1LinearGaugeRenderer : C1ViewRenderer<C1LinearGauge, NLinearGauge>, IDisposable
    {
        /// <summary>
        /// Each renderer owns its own helper, so the shared gauge settings of one renderer never
        /// touch another.
        /// </summary>
        private GaugeRendererUtil util = new GaugeRendererUtil();

        /// <summary>
        /// Instantiates a new instance of C1LinearGaugeRenderer class.
        /// </summary>
        /// <param name="context">The Context the view is running in, through which it can access the current theme, resources, etc.</param>
        public C1LinearGaugeRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates and returns the C1.Android.Gauge.C1LinearGauge.
        /// </summary>
        /// <returns>The native C1.Android.Gauge.C1LinearGauge</returns>
        protected override NLinearGauge CreateNativeElement()
        {
            // Set license key before creating native element.
            GaugeRendererUtil.SetLicenseKey();
            // Tag points back to this renderer so native code can find the renderer that owns the
            // view.
            return new NLinearGauge(Context) { Tag = this };
        }

        protected override void InitializeNativeElement()
        {
            // Shared gauge settings are pushed first, then the linear-only Direction binding is
            // added on top.
            util.OnElementChanged(NElement, XElement);
            // The converter maps the cross-platform direction enum to its native value; a value of
            // another type fails the cast.
            NElement.SetBinding(NLinearGauge.DirectionProperty, XElement, x => x.Direction, new DelegateConverter(value => ((LinearGaugeDirection)value).ToNative()));
        }

        protected override void FinalizeNativeElement()
        {
            // The native view is flagged as disposed before the helper and the bindings are torn
            // down.
            NElement.isDisposed = true;
            util.Dispose();

            // This removes the same property and expression that were bound in
            // InitializeNativeElement, so the two lists must be kept in step.
            NElement.RemoveBinding(NLinearGauge.DirectionProperty, XElement, x => x.Direction);
            base.FinalizeNativeElement();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The base handler runs first, and then changed values are copied to the native view
            // by property name.
            util.OnElementPropertyChanged(NElement, (C1LinearGauge)sender, e.PropertyName);
        }

        protected override void Dispose(bool disposing)
        {
            // Dispose sets the same flag as FinalizeNativeElement, so either path leaves the
            // native view marked as disposed.
            NElement.isDisposed = true;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Renderer used to draw a C1RadialGauge.
    /// </summary>
    /// <remarks>
    /// Do not declare an instance of this class. See the C1RadialGauge
    /// class on how to use a C1RadialGauge.
    /// </remarks>
    public class C1RadialGaugeRenderer : C1ViewRenderer<C1RadialGauge, NRadialGauge>, IDisposable
    {
        private GaugeRendererUtil util = new GaugeRendererUtil();

        /// <summary>
        /// Instantiates a new instance of C1RadialGaugeRenderer class.
        /// </summary>
        /// <param name="context">The Context the view is running in, through which it can access the current theme, resources, etc.</param>
        public C1RadialGaugeRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates and returns the C1.Android.Gauge.C1RadialGauge.
        /// </summary>
        /// <returns>The native C1.Android.Gauge.C1RadialGauge</returns>
        protected override NRadialGauge CreateNativeElement()
        {
            // Set license key before creating native element.
            GaugeRendererUtil.SetLicenseKey();
            return new NRadialGauge(Context) { Tag = this };
        }


        protected override void InitializeNativeElement()
        {
            // Shared gauge settings come first, then the radial-only angle and scaling bindings.
            util.OnElementChanged(NElement, XElement);
            // StartAngle
            NElement.SetBinding(NRadialGauge.StartAngleProperty, XElement, x => x.StartAngle);
            // SweepAngle
            NElement.SetBinding(NRadialGauge.SweepAngleProperty, XElement, x => x.SweepAngle);
            // AutoScale
            NElement.SetBinding(NRadialGauge.AutoScaleProperty, XElement, x => x.AutoScale);
        }

        protected override void FinalizeNativeElement()
        {
            NElement.isDisposed = true;
            util.Dispose();

            // Each binding added in InitializeNativeElement is removed here with the same property
            // and expression.
            NElement.RemoveBinding(NRadialGauge.StartAngleProperty, XElement, x => x.StartAngle);
            NElement.RemoveBinding(NRadialGauge.SweepAngleProperty, XElement, x => x.SweepAngle);
            NElement.RemoveBinding(NRadialGauge.AutoScaleProperty, XElement, x => x.AutoScale);

            base.FinalizeNativeElement();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            base.OnElementPropertyChanged(sender, e);
            // The sender is cast to the radial gauge, so this handler only expects events from
            // that element.
            util.OnElementPropertyChanged(NElement, (C1RadialGauge)sender, e.PropertyName);
        }

        protected override void Dispose(bool disposing)
        {
            NElement.isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
