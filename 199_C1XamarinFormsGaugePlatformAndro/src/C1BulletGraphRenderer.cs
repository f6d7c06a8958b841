/*
 * Creates the native Android bullet graph for a Forms bullet graph element and keeps the two
 * synchronized. Setup binds direction, good, bad, target and the three range colors through
 * converters. Shared gauge properties and later property changes go through a GaugeRendererUtil
 * instance. Finalization flags the native graph as disposed, releases the helper and removes each
 * binding made during setup, then runs the base finalization.
 */
using System;
using System.ComponentModel;
using C1.Android.Core;
using C1.Android.Gauge;
using C1.Xamarin.Forms.Core.Platform.Android;
using AX = C1.Android.Gauge;
using AXF = C1.Android.Core;
using XColor = Xamarin.Forms.Color;
using XBoolean = System.Boolean;
using XDouble = System.Double;
using XInt32 = System.Int32;
using XNative = Xamarin.Forms.Platform.Android;
using XPlatform = Xamarin.Forms.Platform;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Gauge.C1BulletGraph), typeof(C1.Xamarin.Forms.Gauge.Platform.Android.C1BulletGraphRenderer))]
namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    /// <summary>
    /// Renders bullet graph.
    /// </summary>
    public class C1BulletGraphRenderer : C1ViewRenderer<C1.Xamarin.Forms.Gauge.C1BulletGraph, AX.C1BulletGraph>
    {
        /// <summary>
        /// Per-renderer helper that handles the gauge properties not bound here. It receives the
        /// element pair at setup and every property change, and is disposed at finalization.
        /// </summary>
        private GaugeRendererUtil util = new GaugeRendererUtil();

        /// <summary>
        /// Creates a new instance of <see cref="C1BulletGraphRenderer"/>.
        /// </summary>
        /// <param name="context">Context for new instance.</param>
        public C1BulletGraphRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override AX.C1BulletGraph CreateNativeElement()
        {
            // The license key is set before the native control is constructed.
            GaugeRendererUtil.SetLicenseKey();
            // Tagging the native view with this renderer lets code that holds the view get back to
            // its renderer.
            return new AX.C1BulletGraph(Context) { Tag = this };
        }

        protected override void InitializeNativeElement()
        {
            util.OnElementChanged(NElement, XElement);
            // The direction converter uses the ToNative extension for linear gauge directions, so
            // unmatched values become Left.
            NElement.SetBinding(AX.C1LinearGauge.DirectionProperty, XElement, x => x.Direction,
                new DelegateConverter(v => ((LinearGaugeDirection)v).ToNative()));
            NElement.SetBinding(AX.C1BulletGraph.GoodProperty, XElement, x => x.Good);
            NElement.SetBinding(AX.C1BulletGraph.BadProperty, XElement, x => x.Bad);
            NElement.SetBinding(AX.C1BulletGraph.TargetProperty, XElement, x => x.Target);
            // A color left at Color.Default is not converted but replaced by the native control's
            // own default, so an unset GoodRangeColor shows DefaultGoodColor. Bad and target
            // colors follow the same rule.
            NElement.SetBinding(AX.C1BulletGraph.GoodRangeColorProperty, XElement, x => x.GoodRangeColor,
                new DelegateConverter(v => (XColor)v == XColor.Default ? AX.C1BulletGraph.DefaultGoodColor : ((XColor)v).ToNative()));
            NElement.SetBinding(AX.C1BulletGraph.BadRangeColorProperty, XElement, x => x.BadRangeColor,
                new DelegateConverter(v => (XColor)v == XColor.Default ? AX.C1BulletGraph.DefaultBadColor : ((XColor)v).ToNative()));
            NElement.SetBinding(AX.C1BulletGraph.TargetColorProperty, XElement, x => x.TargetColor,
                new DelegateConverter(v => (XColor)v == XColor.Default ? AX.C1BulletGraph.DefaultTargetColor : ((XColor)v).ToNative()));


        }

        protected override void FinalizeNativeElement()
        {
            NElement.isDisposed = true;
            util.Dispose();
            // Each removal mirrors a binding created in InitializeNativeElement, so a binding
            // added there needs a matching removal here.
            NElement.RemoveBinding(AX.C1LinearGauge.DirectionProperty, XElement, x => x.Direction);
            NElement.RemoveBinding(AX.C1BulletGraph.GoodProperty, XElement, x => x.Good);
            NElement.RemoveBinding(AX.C1BulletGraph.BadProperty, XElement, x => x.Bad);
            NElement.RemoveBinding(AX.C1BulletGraph.TargetProperty, XElement, x => x.Target);
            NElement.RemoveBinding(AX.C1BulletGraph.GoodRangeColorProperty, XElement, x => x.GoodRangeColor);
            NElement.RemoveBinding(AX.C1BulletGraph.BadRangeColorProperty, XElement, x => x.BadRangeColor);
            NElement.RemoveBinding(AX.C1BulletGraph.TargetColorProperty, XElement, x => x.TargetColor);

            base.FinalizeNativeElement();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            util.OnElementPropertyChanged(NElement, (C1BulletGraph)sender, e.PropertyName);
        }

        protected override void Dispose(bool disposing)
        {
            // The native element may not exist yet when the renderer is disposed, so the flag is
            // set only when it does.
            if (NElement != null)
            {
                NElement.isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
