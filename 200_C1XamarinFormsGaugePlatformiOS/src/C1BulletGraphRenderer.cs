/*
 * Connects the Xamarin.Forms bullet graph to a native iOS bullet graph. The assembly attribute
 * registers the renderer so Forms uses it for that element. The native control is built only after
 * the license key is set. Initialization gives both elements to a shared helper and binds the
 * direction, the good, bad and target values, and their three colors. Teardown marks the native
 * control disposed, disposes the helper and removes the same bindings. Between these two steps,
 * property changes go to the helper after the base renderer handles them.
 */
using C1.Xamarin.Forms.Core.Platform.iOS;
using UIKit;
using Foundation;
using CoreGraphics;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Gauge.C1BulletGraph), typeof(C1.Xamarin.Forms.Gauge.Platform.iOS.C1BulletGraphRenderer))]
namespace C1.Xamarin.Forms.Gauge.Platform.iOS
{
  /// <summary>
  /// Renders a <see cref="C1BulletGraph"/>.
  /// </summary>
  public class C1BulletGraphRenderer : C1ViewRenderer<C1BulletGraph, C1.iOS.Gauge.C1BulletGraph>
  {
    /// <summary>
    /// One helper per renderer, used across three steps: it gets the element pair at
    /// initialization, every property change in between, and is disposed at finalization.
    /// </summary>
    GaugeRendererUtil util = new GaugeRendererUtil();

    protected override C1.iOS.Gauge.C1BulletGraph CreateNativeElement()
    {
      // The license key is set before the native control is created, so the key is in place when
      // the constructor runs.
      GaugeRendererUtil.SetLicenseKey();

      return new C1.iOS.Gauge.C1BulletGraph();
    }

    protected override void InitializeNativeElement()
    {
      util.OnElementChanged(NElement, XElement);

      // Direction is read through a hard cast to C1LinearGauge and converted with the direction
      // ToNative extension. Any value that extension does not list becomes Up.
      NElement.SetBinding(C1.iOS.Gauge.C1LinearGauge.DirectionProperty, XElement, x => ((C1LinearGauge)x).Direction, delegate (object value)
      { return ((LinearGaugeDirection)value).ToNative(); }, true);
      NElement.SetBinding(C1.iOS.Gauge.C1BulletGraph.GoodProperty, XElement, x => (x as C1BulletGraph).Good, true);
      NElement.SetBinding(C1.iOS.Gauge.C1BulletGraph.BadProperty, XElement, x => (x as C1BulletGraph).Bad, true);
      NElement.SetBinding(C1.iOS.Gauge.C1BulletGraph.TargetProperty, XElement, x => (x as C1BulletGraph).Target, true);
      // Color.Default is treated as "not set" and maps to the native DefaultGoodColor. Any other
      // color is converted, so an explicit green gives native green. The bad and target colors
      // follow the same rule with their own native defaults.
      NElement.SetBinding(C1.iOS.Gauge.C1BulletGraph.GoodRangeColorProperty, XElement, x => (x as C1BulletGraph).GoodRangeColor, delegate (object value)
      { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? C1.iOS.Gauge.C1BulletGraph.DefaultGoodColor : XColor.ToNative((global::Xamarin.Forms.Color)value); }, true);
      NElement.SetBinding(C1.iOS.Gauge.C1BulletGraph.BadRangeColorProperty, XElement, x => (x as C1BulletGraph).BadRangeColor, delegate (object value)
      { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? C1.iOS.Gauge.C1BulletGraph.DefaultBadColor : XColor.ToNative((global::Xamarin.Forms.Color)value); }, true);
      NElement.SetBinding(C1.iOS.Gauge.C1BulletGraph.TargetColorProperty, XElement, x => (x as C1BulletGraph).TargetColor, delegate (object value)
      { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? C1.iOS.Gauge.C1BulletGraph.DefaultTargetColor : XColor.ToNative((global::Xamarin.Forms.Color)value); }, true);
    }

    protected override void FinalizeNativeElement()
    {
      // The native control is flagged as disposed before its bindings are removed.
      NElement.isDisposed = true;
      util.Dispose();

      // Each RemoveBinding repeats the property, selector and converter passed to SetBinding in
      // InitializeNativeElement. A binding added there needs a matching removal here.
      NElement.RemoveBinding(C1.iOS.Gauge.C1LinearGauge.DirectionProperty, XElement, x => ((C1LinearGauge)x).Direction, delegate (object value)
      { return ((LinearGaugeDirection)value).ToNative(); }, true);
      NElement.RemoveBinding(C1.iOS.Gauge.C1BulletGraph.GoodProperty, XElement, x => (x as C1BulletGraph).Good, true);
      NElement.RemoveBinding(C1.iOS.Gauge.C1BulletGraph.BadProperty, XElement, x => (x as C1BulletGraph).Bad, true);
      NElement.RemoveBinding(C1.iOS.Gauge.C1BulletGraph.TargetProperty, XElement, x => (x as C1BulletGraph).Target, true);
      NElement.RemoveBinding(C1.iOS.Gauge.C1BulletGraph.GoodRangeColorProperty, XElement, x => (x as C1BulletGraph).GoodRangeColor, delegate (object value)
      { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? C1.iOS.Gauge.C1BulletGraph.DefaultGoodColor : XColor.ToNative((global::Xamarin.Forms.Color)value); }, true);
      NElement.RemoveBinding(C1.iOS.Gauge.C1BulletGraph.BadRangeColorProperty, XElement, x => (x as C1BulletGraph).BadRangeColor, delegate (object value)
      { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? C1.iOS.Gauge.C1BulletGraph.DefaultBadColor : XColor.ToNative((global::Xamarin.Forms.Color)value); }, true);
      NElement.RemoveBinding(C1.iOS.Gauge.C1BulletGraph.TargetColorProperty, XElement, x => (x as C1BulletGraph).TargetColor, delegate (object value)
      { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? C1.iOS.Gauge.C1BulletGraph.DefaultTargetColor : XColor.ToNative((global::Xamarin.Forms.Color)value); }, true);
      // The base teardown runs last, after this renderer's own cleanup.
      base.FinalizeNativeElement();
    }

    protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.OnElementPropertyChanged(sender, e);

      // The sender is cast with as, so a sender that is not a C1BulletGraph reaches the helper as
      // null.
      util.OnElementPropertyChanged(NElement, sender as C1BulletGraph, e.PropertyName);
    }

    protected override void Dispose(bool disposing)
    {
      // Dispose sets the same flag as FinalizeNativeElement, so the native control is marked on
      // either path.
      NElement.isDisposed = true;
      base.Dispose(disposing);
    }

    public override CGSize SizeThatFits(CGSize size)
    {
      // The proposed size is ignored, so the measured size is always 100 by 100 points.
      return new CGSize(100, 100);
    }
  }

  /// <summary>
  /// Initializes the platform-specific renderers of the gauge controls.
  /// </summary>
  public static class C1GaugeRenderer
  {
    public static void Init()
    {
      // Gauge renderer setup is just the core renderer setup.
      C1CoreRenderer.Init();
    }
  }
}
