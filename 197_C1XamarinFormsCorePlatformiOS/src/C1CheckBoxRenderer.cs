using Foundation;
using UIKit;
using CoreGraphics;
using C1.iOS.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1CheckBox), typeof(C1.Xamarin.Forms.Core.Platform.iOS.C1CheckBoxRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// A renderer for the C1CheckBox class.
	/// </summary>
	public class C1CheckBoxRenderer : C1ViewRenderer<Xamarin.Forms.Core.C1CheckBox, C1.iOS.Core.C1CheckBox>
	{
		/// <summary>
		/// Creates a <see cref="C1.iOS.Core.C1CheckBox"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="C1.iOS.Core.C1CheckBox"/>.
		/// </returns>
		protected override C1.iOS.Core.C1CheckBox CreateNativeElement()
		{
			return new C1.iOS.Core.C1CheckBox();
		}

		/// <summary>
		/// Initializes the <see cref="C1.iOS.Core.C1CheckBox"/>.
		/// </summary>
		protected override void InitializeNativeElement()
		{
			// IsChecked is two-way so a tap on the native box writes back to the shared element;
			// the other bindings only flow from the shared element to the native view.
			NElement.SetBinding(C1.iOS.Core.C1CheckBox.IsCheckedProperty, XElement, x => x.IsChecked, null, true, C1.iOS.Core.BindingMode.TwoWay);
			NElement.SetBinding(C1.iOS.Core.C1CheckBox.IsReadOnlyProperty, XElement, x => x.IsReadOnly, null, true, C1.iOS.Core.BindingMode.OneWay);
			NElement.SetBinding(C1.iOS.Core.C1CheckBox.IsEnabledProperty, XElement, x => x.IsEnabled, null, true, C1.iOS.Core.BindingMode.OneWay);
			// Colour is converted on every update; Color.Default becomes null because no default
			// colour is passed to ToNative.
			NElement.SetBinding(C1.iOS.Core.C1CheckBox.ColorProperty, XElement, x => x.Color, new C1.iOS.Core.DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value)), true, C1.iOS.Core.BindingMode.OneWay);
		}

		/// <summary>
		/// Finalizes the <see cref="C1.iOS.Core.C1CheckBox"/>.
		/// </summary>
		protected override void FinalizeNativeElement()
		{
		}

		/// <summary>
		/// Gets the intrinsic content size of the renderer.
		/// </summary>
		public override CGSize IntrinsicContentSize
		{
			// Reports the native check box's own size so the renderer sizes to it rather than to
			// the base class's safe-size logic.
			get
			{
				return NElement.IntrinsicContentSize;
			}
		}

		/// <summary>
		/// Lays out the subviews immediately.
		/// </summary>
		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
			// Assigns the renderer's Bounds, which are origin-based, matching the frame that
			// the base class sets.
			NElement.Frame = this.Bounds;
		}
	}
}
