using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using UIKit;
using Foundation;
using System.ComponentModel;
using C1.iOS.Core;
using CoreGraphics;

[assembly: ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1ToggleButton), typeof(C1.Xamarin.Forms.Core.Platform.iOS.C1ToggleButtonRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// A renderer for the C1ToggleButton class.
	/// </summary>
	public class C1ToggleButtonRenderer : C1ViewRenderer<Xamarin.Forms.Core.C1ToggleButton, C1.iOS.Core.C1ToggleButton>
	{
		/// <summary>
		/// Creates a <see cref="C1.iOS.Core.C1ToggleButton"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="C1.iOS.Core.C1ToggleButton"/>.
		/// </returns>
		protected override C1.iOS.Core.C1ToggleButton CreateNativeElement()
		{
			return new C1.iOS.Core.C1ToggleButton();
		}

		/// <summary>
		/// Initializes the <see cref="C1.iOS.Core.C1ToggleButton"/>.
		/// </summary>
		protected override void InitializeNativeElement()
		{
			// Only IsChecked is two-way; the texts flow one way from the shared element.
			NElement.SetBinding(C1.iOS.Core.C1ToggleButton.IsCheckedProperty, XElement, x => x.IsChecked, null, true, C1.iOS.Core.BindingMode.TwoWay);
			NElement.SetBinding(C1.iOS.Core.C1ToggleButton.CheckedTextProperty, XElement, x => x.CheckedText, null, true, C1.iOS.Core.BindingMode.OneWay);
			NElement.SetBinding(C1.iOS.Core.C1ToggleButton.UncheckedTextProperty, XElement, x => x.UncheckedText, null, true, C1.iOS.Core.BindingMode.OneWay);

			// Images are not bound but pushed on change, because conversion is asynchronous;
			// initial image values are pushed once here, then on each change notification.
			XElement.PropertyChanged += OnXElementPropertyChanged;
			OnXElementPropertyChanged(XElement, new PropertyChangedEventArgs("CheckedImageSource"));
			OnXElementPropertyChanged(XElement, new PropertyChangedEventArgs("UncheckedImageSource"));
		}

		/// <summary>
		/// Unsubscribes the property handler; it is not an override of FinalizeNativeElement.
		/// </summary>
		void FinalizeButton()
		{
			XElement.PropertyChanged -= OnXElementPropertyChanged;
		}

		/// <summary>
		/// async void is needed to match the event signature; a load that finishes after a newer
		/// source was set, or after teardown, is dropped, so the last set image wins.
		/// </summary>
		async void OnXElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CheckedImageSource")
			{
				var source = XElement.CheckedImageSource;
				var image = await XImage.ToNative(source);
				if (NElement != null && XElement != null && XElement.CheckedImageSource == source)
					NElement.CheckedImageSource = image;
			}
			if (e.PropertyName == "UncheckedImageSource")
			{
				var source = XElement.UncheckedImageSource;
				var image = await XImage.ToNative(source);
				if (NElement != null && XElement != null && XElement.UncheckedImageSource == source)
					NElement.UncheckedImageSource = image;
			}
		}
	}
}
