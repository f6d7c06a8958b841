using System.ComponentModel;
using C1.iOS.Core;
using C1.iOS.Gauge;
using C1.Xamarin.Forms.Core.Platform.iOS;
using Foundation;
using UIKit;
using CGSize = CoreGraphics.CGSize;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Gauge.C1LinearGauge), typeof(C1.Xamarin.Forms.Gauge.Platform.iOS.C1LinearGaugeRenderer))]
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Gauge.C1RadialGauge), typeof(C1.Xamarin.Forms.Gauge.Platform.iOS.C1RadialGaugeRenderer))]
namespace C1.Xamarin.Forms.Gauge.Platform.iOS
{
	/// <summary>
	/// Provides custom native UI for the C1LinearGauge Xamarin Forms View.
	/// </summary>
	public class C1LinearGaugeRenderer : C1ViewRenderer<C1LinearGauge, C1.iOS.Gauge.C1LinearGauge>
	{
		private GaugeRendererUtil util = new GaugeRendererUtil();

		/// <summary>
		/// Creates a native platform control
		/// </summary>
		/// <returns>The control.</returns>
		protected override C1.iOS.Gauge.C1LinearGauge CreateNativeElement()
		{
			GaugeRendererUtil.SetLicenseKey();
			// The license key is set before the native gauge is constructed, so every new native
			// instance is created after registration.
			return new C1.iOS.Gauge.C1LinearGauge();
		}

		/// <summary>
		/// Initializes the control.
		/// </summary>
		protected override void InitializeNativeElement()
		{
			util.OnElementChanged(NElement, XElement);
			// Direction is mapped from the shared enum to the native one through ToNative on every
			// change, because the two enum types differ.
			NElement.SetBinding(C1.iOS.Gauge.C1LinearGauge.DirectionProperty, XElement, x => x.Direction, new DelegateConverter(value => ((LinearGaugeDirection)value).ToNative()));
		}

		protected override void FinalizeNativeElement()
		{
			// Marks the native gauge as disposed before the helper and the binding are torn down,
			// so the native side can tell it is being finalized.
			NElement.isDisposed = true;
			util.Dispose();
			// RemoveBinding gets the same property, source, selector and converter shape that
			// SetBinding received in InitializeNativeElement; keep both calls in step when either
			// changes.
			NElement.RemoveBinding(C1.iOS.Gauge.C1LinearGauge.DirectionProperty, XElement, x => x.Direction, new DelegateConverter(value => ((LinearGaugeDirection)value).ToNative()));
			base.FinalizeNativeElement();
		}

		/// <summary>
		/// Called when the element property changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event</param>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			// The sender is cast to the shared gauge type, so this handler expects only events
			// raised by that control.
			util.OnElementPropertyChanged(NElement, (C1LinearGauge)sender, e.PropertyName);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the
		/// <see cref="T:C1.Xamarin.Forms.Gauge.Platform.iOS.C1LinearGaugeRenderer"/> and optionally releases the
		/// managed resources. The renderer is used to render the visual element.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
		/// <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Sets the disposed flag before base disposal as well, since Dispose can run without
			// FinalizeNativeElement.
			NElement.isDisposed = true;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Determines the size that fits.
		/// </summary>
		/// <returns>The size that fits.</returns>
		/// <param name="size">size to fit</param>
		public override CGSize SizeThatFits(CGSize size)
		{
			// The requested size is ignored; the linear gauge always reports a fixed 100 by 100
			// default.
			return new CGSize(100f, 100f);
		}
	}


	/// <summary>
	/// Provides custom native UI for the C1RadialGauge Xamarin Forms View.
	/// </summary>
	public class C1RadialGaugeRenderer : C1ViewRenderer<C1RadialGauge, C1.iOS.Gauge.C1RadialGauge>
	{
		private GaugeRendererUtil util = new GaugeRendererUtil();

		/// <summary>
		/// Creates a native platform control
		/// </summary>
		/// <returns>The control.</returns>
		protected override C1.iOS.Gauge.C1RadialGauge CreateNativeElement()
		{
			GaugeRendererUtil.SetLicenseKey();
			return new C1.iOS.Gauge.C1RadialGauge();
		}

		/// <summary>
		/// Initializes the control.
		/// </summary>
		protected override void InitializeNativeElement()
		{
			util.OnElementChanged(NElement, XElement);
			// Start angle, sweep angle and auto scale are bound directly without a converter; each
			// binding here is removed in FinalizeNativeElement.
			NElement.SetBinding(C1.iOS.Gauge.C1RadialGauge.StartAngleProperty, XElement, x => x.StartAngle);
			NElement.SetBinding(C1.iOS.Gauge.C1RadialGauge.SweepAngleProperty, XElement, x => x.SweepAngle);
			NElement.SetBinding(C1.iOS.Gauge.C1RadialGauge.AutoScaleProperty, XElement, x => x.AutoScale);
		}

		protected override void FinalizeNativeElement()
		{
			NElement.isDisposed = true;
			util.Dispose();
			NElement.RemoveBinding(C1.iOS.Gauge.C1RadialGauge.StartAngleProperty, XElement, x => x.StartAngle);
			NElement.RemoveBinding(C1.iOS.Gauge.C1RadialGauge.SweepAngleProperty, XElement, x => x.SweepAngle);
			NElement.RemoveBinding(C1.iOS.Gauge.C1RadialGauge.AutoScaleProperty, XElement, x => x.AutoScale);
			base.FinalizeNativeElement();
		}

		/// <summary>
		/// Called when the element property changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event</param>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			util.OnElementPropertyChanged(NElement, (C1RadialGauge)sender, e.PropertyName);
		}

		protected override void Dispose(bool disposing)
		{
			NElement.isDisposed = true;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Determines the size that fits.
		/// </summary>
		/// <returns>The size that fits.</returns>
		/// <param name="size">size to fit</param>
		public override CGSize SizeThatFits(CGSize size)
		{
			// The requested size is ignored; the radial gauge always reports a fixed 150 by 150
			// default, larger than the linear gauge's 100 by 100.
			return new CGSize(150f, 150f);
		}
	}
}
