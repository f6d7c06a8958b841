/*
 * Wraps a native UWP bullet graph for a Xamarin.Forms bullet graph. The native control is created
 * after a license key is set, then its direction, good, bad and target values and three range
 * colors are bound to the Forms element. Every other property change is forwarded to a shared
 * helper, and finalization and disposal both mark the native control disposed.
 */
using System.Linq.Expressions;
using System.ComponentModel;
using C1.UWP.Gauge;
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1.UWP.Core;

namespace C1.Xamarin.Forms.Gauge.Platform.UWP
{
	/// <summary>
	/// Renders a <see cref="C1BulletGraph"/>.
	/// </summary>
	public class C1BulletGraphRenderer : C1ViewRenderer<C1BulletGraph, C1.UWP.Gauge.C1BulletGraph>
	{
		/// <summary>
		/// Helper owned by this renderer: it gets the element at initialization and every property
		/// change, and is disposed in FinalizeNativeElement.
		/// </summary>
		GaugeRendererUtil util = new GaugeRendererUtil();

		/// <summary>
		/// Creates an instance of UWP's C1BulletGraph.
		/// </summary>
		protected override C1.UWP.Gauge.C1BulletGraph CreateNativeElement()
		{
			GaugeRendererUtil.SetLicenseKey();
			return new C1.UWP.Gauge.C1BulletGraph();
		}

		/// <summary>
		/// Initializes the new instance of native element.
		/// </summary>
		protected override void InitializeNativeElement()
		{
			util.OnElementChanged(NElement, XElement);
			// The binding uses DirectionProperty declared on C1LinearGauge, and the converter maps
			// the Forms enum through this namespace's direction ToNative.
			NElement.SetBinding(C1.UWP.Gauge.C1LinearGauge.DirectionProperty, XElement, x => x.Direction
				, new DelegateConverter(value => ((LinearGaugeDirection)value).ToNative()));
			NElement.SetBinding(C1.UWP.Gauge.C1BulletGraph.GoodProperty, XElement, x => x.Good);
			NElement.SetBinding(C1.UWP.Gauge.C1BulletGraph.BadProperty, XElement, x => x.Bad);
			NElement.SetBinding(C1.UWP.Gauge.C1BulletGraph.TargetProperty, XElement, x => x.Target);
			// Color.Default is not converted; it is swapped for the native DefaultGoodColor, and
			// any other color goes through ToNative. The bad and target color bindings below
			// follow the same rule with their own defaults.
			NElement.SetBinding(C1.UWP.Gauge.C1BulletGraph.GoodRangeColorProperty, XElement, x => x.GoodRangeColor
				, new DelegateConverter(value => (global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default
					? C1.UWP.Gauge.C1BulletGraph.DefaultGoodColor : ((global::Xamarin.Forms.Color)value).ToNative()));
			NElement.SetBinding(C1.UWP.Gauge.C1BulletGraph.BadRangeColorProperty, XElement, x => x.BadRangeColor,
				new DelegateConverter(value => (global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default
					? C1.UWP.Gauge.C1BulletGraph.DefaultBadColor : ((global::Xamarin.Forms.Color)value).ToNative()));
			NElement.SetBinding(C1.UWP.Gauge.C1BulletGraph.TargetColorProperty, XElement, x => x.TargetColor,
				new DelegateConverter(value => (global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default
					? C1.UWP.Gauge.C1BulletGraph.DefaultTargetColor : ((global::Xamarin.Forms.Color)value).ToNative()));
		}

		protected override void FinalizeNativeElement()
		{
			// Dispose sets this flag as well, so either teardown path marks the native control.
			NElement.isDisposed = true;
			util.Dispose();
			base.FinalizeNativeElement();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			// The sender is cast to C1BulletGraph, so it must be the bullet graph element.
			util.OnElementPropertyChanged(NElement, (C1BulletGraph)sender, e.PropertyName);
		}

		protected override void Dispose(bool disposing)
		{
			NElement.isDisposed = true;
			base.Dispose(disposing);
		}
		
	}
}
