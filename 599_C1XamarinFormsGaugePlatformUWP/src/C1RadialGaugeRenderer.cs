/*
 * Renders a Xamarin.Forms C1RadialGauge on UWP in the same way as the linear renderer. The license
 * key is set, a native UWP radial gauge is created, and a GaugeRendererUtil owned by this renderer
 * is attached to it. The radial-only angle and scaling properties are then bound directly.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using C1.Xamarin.Forms.Core.Platform.UWP;
using NGauge = C1.UWP.Gauge;
using C1.UWP.Core;

namespace C1.Xamarin.Forms.Gauge.Platform.UWP
{
    /// <exclude/>
    public class C1RadialGaugeRenderer : C1ViewRenderer<C1RadialGauge, NGauge.C1RadialGauge>, IDisposable
    {

        private GaugeRendererUtil util = new GaugeRendererUtil();

        #region Overrides
        /// <exclude/>
        protected override NGauge.C1RadialGauge CreateNativeElement()
        {
            GaugeRendererUtil.SetLicenseKey();
            return new NGauge.C1RadialGauge();
        }

        /// <exclude/>
        protected override void InitializeNativeElement()
        {
            util.OnElementChanged(NElement, XElement);
            // StartAngle, SweepAngle and AutoScale are bound without a converter, unlike the
            // linear gauge's Direction.
            NElement.SetBinding(NGauge.C1RadialGauge.StartAngleProperty, XElement, x => x.StartAngle);
            NElement.SetBinding(NGauge.C1RadialGauge.SweepAngleProperty, XElement, x => x.SweepAngle);
            NElement.SetBinding(NGauge.C1RadialGauge.AutoScaleProperty, XElement, x => x.AutoScale);
        }

        /// <exclude/>
        protected override void FinalizeNativeElement()
        {
            ((NGauge.C1Gauge)NElement).isDisposed = true;
            // The helper is released after the gauge is flagged as disposed and before the base
            // class finalizes.
            util.Dispose();
            base.FinalizeNativeElement();
        }

        /// <exclude/>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // After the base class handles the change, the helper gets the sender, cast to the
            // radial gauge type, and the property name.
            util.OnElementPropertyChanged(NElement, (C1RadialGauge)sender, e.PropertyName);
        }

        /// <exclude/>
        protected override void Dispose(bool disposing)
        {
            ((NGauge.C1Gauge)NElement).isDisposed = true;
            // The gauge is flagged as disposed on this path too.
            base.Dispose(disposing);
        }
        #endregion
    }
}
