/*
 * Renders the Forms toggle button on UWP by creating the native toggle button and binding its
 * properties to the Forms element. The base renderer calls CreateNativeElement and then
 * InitializeNativeElement when a new Forms element arrives. Most properties then flow through
 * bindings with converters. The two image sources are converted asynchronously in a
 * PropertyChanged handler instead.
 */
using System;
using System.ComponentModel;
using C1.UWP.Core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  public class C1ToggleButtonRenderer : C1ViewRenderer<C1ToggleButton, C1.UWP.Core.C1ToggleButton>
  {
    #region ** object model

    /// <summary>
    /// Called by the base renderer each time a new Forms element is attached, so each element gets
    /// its own native control.
    /// </summary>
    protected override C1.UWP.Core.C1ToggleButton CreateNativeElement()
    {
      return new C1.UWP.Core.C1ToggleButton();
    }

    protected override void InitializeNativeElement()
    {
      // Only IsChecked is bound two-way, so a tap on the native control writes the new state back
      // to the Forms IsChecked property.
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.IsCheckedProperty, XElement, x => x.IsChecked, Windows.UI.Xaml.Data.BindingMode.TwoWay);
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.CheckedTextProperty, XElement, x => x.CheckedText);
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.UncheckedTextProperty, XElement, x => x.UncheckedText);

      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.IsEnabledProperty, XElement, x => x.IsEnabled);
      // Color.Default holds no concrete color, so it maps to the theme foreground color; any other
      // color is converted directly.
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.BorderBrushProperty, XElement, x => x.Color, converter: new DelegateConverter(value => (Color)value == Color.Default
        ? ColorEx.ThemeForegroundColor
        : XColor.ToNative((Color)value)
      ));
      // A NaN border width yields a zero Thickness; a width of 2 yields a uniform thickness of 2
      // on all four sides.
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.BorderThicknessProperty, XElement, x => x.BorderWidth, converter: new DelegateConverter(value => double.IsNaN((double)value)
        ? new Windows.UI.Xaml.Thickness()
        : new Windows.UI.Xaml.Thickness((double)value)
      ));
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.PaddingProperty, XElement, x => x.Padding, converter: new DelegateConverter(value => XThickness.ToNative((Thickness)value)));

      // Content that is a Forms View is turned into a native element; anything else, such as a
      // string, is passed through unchanged.
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.CheckedContentProperty, XElement, x => x.CheckedContent, converter: new DelegateConverter(value => value is View
                ? XView.ToNative(value as View, null)
                : value));
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.UncheckedContentProperty, XElement, x => x.UncheckedContent, converter: new DelegateConverter(value => value is View
                ? XView.ToNative(value as View, null)
                : value));

      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.HorizontalAlignmentProperty, XElement, x => x.HorizontalOptions, converter: new DelegateConverter(value => XAlignment.ToNativeHorizontal((LayoutOptions)value)));
      NElement.SetBinding(C1.UWP.Core.C1ToggleButton.VerticalAlignmentProperty, XElement, x => x.VerticalOptions, converter: new DelegateConverter(value => XAlignment.ToNativeVertical((LayoutOptions)value)));

      // Image sources are not bound because their conversion is awaited; they are handled through
      // PropertyChanged instead.
      XElement.PropertyChanged += OnXElementPropertyChanged;
    }

    private void FinalizeButton()
    {
      XElement.PropertyChanged -= OnXElementPropertyChanged;
    }

    private async void OnXElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(XElement.CheckedImageSource))
      {
        // Captured before the await so the image lands on the native control that existed when the
        // change was raised.
        var element = NElement;
        var source = XElement.CheckedImageSource;
        var image = await XImage.ToNative(source);
        // If another source was assigned while this one loaded, the comparison fails and the stale
        // image is dropped; for example, set A then B, and A finishing last no longer overwrites
        // B.
        if (XElement != null && XElement.CheckedImageSource == source)
          element.CheckedImageSource = image;
      }

      // Same steps as above, applied to the unchecked image.
      if (e.PropertyName == nameof(XElement.UncheckedImageSource))
      {
        var element = NElement;
        var source = XElement.UncheckedImageSource;
        var image = await XImage.ToNative(source);
        if (XElement != null && XElement.UncheckedImageSource == source)
          element.UncheckedImageSource = image;
      }
    }

    #endregion
  }
}
