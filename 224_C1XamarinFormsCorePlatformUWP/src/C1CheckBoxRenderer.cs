/*
 * Registers a renderer that shows a Forms C1CheckBox as a native UWP CheckBox. After the control
 * is created, each native property is bound to a property of the Forms element, some through
 * converters. IsChecked is bound in both directions; the other bindings are one way, from the
 * Forms element to the native control.
 */
using Xamarin.Forms.Platform.UWP;
using XD = Xamarin.Forms;
using C1.UWP.Core;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using C1.Xamarin.Forms.Core.Platform.UWP;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1CheckBox), typeof(C1.Xamarin.Forms.Core.Platform.UWP.C1CheckBoxRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  using DelegateConverter = C1.Xaml.DelegateConverter;
  /// <summary>
  /// The base class passes the native control as NElement and the Forms element as XElement.
  /// </summary>
  public class C1CheckBoxRenderer : C1ViewRenderer<C1CheckBox, CheckBox>
  {
    protected override CheckBox CreateNativeElement()
    {
      return new  CheckBox();
    }

    protected override void InitializeNativeElement()
    {
      // This limits the native box to checked and unchecked, so a tap never moves it into the
      // indeterminate state.
      NElement.IsThreeState = false;
      // TwoWay lets a tap on the native box write the new state back to the Forms element.
      NElement.SetBinding<C1CheckBox>(CheckBox.IsCheckedProperty, XElement, x => x.IsChecked, null, true, BindingMode.TwoWay);
      NElement.SetBinding<C1CheckBox>(CheckBox.IsEnabledProperty, XElement, x => x.IsEnabled, null, true, BindingMode.OneWay);
      // Color drives both the foreground here and the border below. Color.Default falls back to
      // the theme foreground, and any other color is converted with ToNative.
      NElement.SetBinding<C1CheckBox>(CheckBox.ForegroundProperty, XElement, x=>x.Color, new DelegateConverter(value => (XD.Color)value == XD.Color.Default ? C1.UWP.Core.ColorEx.ThemeForegroundColor : ((XD.Color)value).ToNative()), true, BindingMode.OneWay);
      NElement.SetBinding<C1CheckBox>(CheckBox.BorderBrushProperty, XElement, x => x.Color, new DelegateConverter(value => (XD.Color)value == XD.Color.Default ? C1.UWP.Core.ColorEx.ThemeForegroundColor : ((XD.Color)value).ToNative()), true, BindingMode.OneWay);
      NElement.SetBinding<C1CheckBox>(CheckBox.HorizontalAlignmentProperty, XElement, x => x.HorizontalOptions, new DelegateConverter(value => ((XD.LayoutOptions)value).ToNativeHorizontal()), true, BindingMode.OneWay);
      NElement.SetBinding<C1CheckBox>(CheckBox.VerticalAlignmentProperty, XElement, x => x.VerticalOptions, new DelegateConverter(value => ((XD.LayoutOptions)value).ToNativeVertical()), true, BindingMode.OneWay);
      // Read-only is done by switching off hit testing, so IsReadOnly true gives IsHitTestVisible
      // false. IsEnabled is left alone, so the box keeps its enabled look.
      NElement.SetBinding<C1CheckBox>(CheckBox.IsHitTestVisibleProperty, XElement, x => x.IsReadOnly, new DelegateConverter(value => !(bool)value), true, BindingMode.OneWay);
    }

    protected override void FinalizeNativeElement()
    {
    }
  }
}
