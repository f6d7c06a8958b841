/*
 * Renders a Xamarin.Forms C1LinearGauge on UWP by creating a native UWP linear gauge and keeping
 * it in step with the forms element. Shared gauge handling goes through a GaugeRendererUtil owned
 * by this renderer. It is attached once the native control exists, gets each forms property
 * change, and is disposed when the native element is finalized.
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
    public class C1LinearGaugeRenderer : C1ViewRenderer<C1LinearGauge, NGauge.C1LinearGauge>, IDisposable
    {
        
        private GaugeRendererUtil util = new GaugeRendererUtil();

        #region Overrides
        /// <exclude/>
        protected override NGauge.C1LinearGauge CreateNativeElement()
        {
            // The license key is set before the native gauge is constructed.
            GaugeRendererUtil.SetLicenseKey();
            return new NGauge.C1LinearGauge();
        }

        /// <exclude/>
        protected override void InitializeNativeElement()
        {
            util.OnElementChanged(NElement, XElement);
            // The forms direction enum is a separate type from the native one, so the converter
            // maps each value with ToNative.
            NElement.SetBinding(NGauge.C1LinearGauge.DirectionProperty, XElement, x => x.Direction, new DelegateConverter(value => ((LinearGaugeDirection)value).ToNative()));
        }

        /// <exclude/>
        protected override void FinalizeNativeElement()
        {
            ((NGauge.C1Gauge)NElement).isDisposed = true;
            // The native gauge has just been flagged as disposed, and the helper is released
            // before the base class finalizes.
            util.Dispose();
            base.FinalizeNativeElement();
        }

        /// <exclude/>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            util.OnElementPropertyChanged(NElement, (C1LinearGauge)sender, e.PropertyName);
        }

        /// <exclude/>
        protected override void Dispose(bool disposing)
        {
            ((NGauge.C1Gauge)NElement).isDisposed = true;
            // Sets the same disposed flag on this path as well.
            base.Dispose(disposing);
        }
        #endregion
    }
}
