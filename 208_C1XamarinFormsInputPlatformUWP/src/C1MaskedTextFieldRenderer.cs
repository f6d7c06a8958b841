/*
 * Renders a cross-platform masked entry as a native masked text box. InitializeNativeElement binds
 * the shared element's text, alignment, colours, font, placeholder, keyboard, value, mask and
 * prompt character onto the native control, with converters that turn Xamarin.Forms types into UWP
 * ones. Native edits flow back through OnTextChanged, which copies value and text to the shared
 * element and raises its text-changed event. The shared element's ValueChanged pushes values the
 * other way, and the Enter key sends completion.
 */
using C1.UWP.Core;
using C1.UWP.Input;
using C1.Xamarin.Forms.Core.Platform.UWP;
using Windows.System;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using NAlignment = Windows.UI.Xaml.TextAlignment;

namespace C1.Xamarin.Forms.Input.Platform.UWP
{
  /// <summary>
  /// Renderers C1MaskedEntry instances to native control C1MaskedTextBox.
  /// </summary>
  public class C1MaskedTextFieldRenderer : C1ViewRenderer<C1MaskedEntry, C1MaskedTextBox>
  {
    protected override C1MaskedTextBox CreateNativeElement()
    {
      return new C1MaskedTextBox();
    }

    protected override void InitializeNativeElement()
    {
      var control = NElement;

      // Two-way, so typing in the native box updates the shared Text and a new shared Text updates
      // the box.
      control.SetBinding(TextBox.TextProperty, XElement, x => x.Text, null, true, Windows.UI.Xaml.Data.BindingMode.TwoWay);
      control.SetBinding(TextBox.TextAlignmentProperty, XElement, x => x.HorizontalTextAlignment, converter: new DelegateConverter(value => XTextAlignment.ToNative((global::Xamarin.Forms.TextAlignment)value)));

      control.SetBinding(Control.BackgroundProperty, XElement, x => x.BackgroundColor, converter: new DelegateConverter(value => GetBackgroundColor((global::Xamarin.Forms.Color)value)));
      control.SetBinding(Control.ForegroundProperty, XElement, x => x.TextColor, converter: new DelegateConverter(value => GetForegroundColor((global::Xamarin.Forms.Color)value)));
      // An unset size arrives as NaN and falls back to the device's named size for the enum's zero
      // value.
      control.SetBinding(Control.FontSizeProperty, XElement, x => x.FontSize, converter: new DelegateConverter(value => GetActualFontSize((double)value, default(global::Xamarin.Forms.NamedSize))));
      control.SetBinding(Control.FontFamilyProperty, XElement, x => x.FontFamily, converter: new DelegateConverter(value => GetFontFamily((string)value)));

      control.SetBinding(C1TextBoxBase.WatermarkProperty, XElement, x => x.Placeholder);

      // Checked once at setup, so the watermark colour is bound only if the placeholder colour was
      // not transparent at that moment.
      if (XElement.PlaceholderColor != global::Xamarin.Forms.Color.Transparent)
      {
        control.SetBinding(C1TextBoxBase.WatermarkColorProperty, XElement, x => x.PlaceholderColor, converter: new DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value)));
      }

      control.SetBinding(TextBox.InputScopeProperty, XElement, x => x.Keyboard, converter: new DelegateConverter(value => global::Xamarin.Forms.Platform.UWP.KeyboardExtensions.ToInputScope((global::Xamarin.Forms.Keyboard)value)));
      control.SetBinding(C1MaskedTextBox.ValueProperty, XElement, x => x.Value);	
      control.SetBinding(C1MaskedTextBox.MaskProperty, XElement, x => x.Mask);
      control.SetBinding(C1MaskedTextBox.PromptCharProperty, XElement, x => x.PromptChar);

      // Text changes on the native control and value changes on the shared element are wired in
      // both directions here.
      control.Loaded += OnLoaded;
      control.MaskedTextChanged += OnTextChanged;
      XElement.ValueChanged += OnValueChanged;

      // Weight and style are set here directly rather than through a binding.
      UpdateFontAttributes();

      control.KeyDown += OnKeyDown;
    }

    protected override void FinalizeNativeElement()
    {
      // Detaching the native text handler stops native edits from reaching the shared element.
      NElement.MaskedTextChanged -= OnTextChanged;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
    }

    // Update methods

    private void UpdateValue()
    {
      NElement.Value = XElement.Value;
    }

    private void UpdatePromptChar()
    {
      NElement.PromptChar = XElement.PromptChar;
    }

    // Font

    private void UpdateFontAttributes()
    {
      // The converted tuple holds the weight in Item1 and the style in Item2.
      var style = XFontAttributes.ToNative(XElement.FontAttributes);
      NElement.FontWeight = style.Item1;
      NElement.FontStyle = style.Item2;
    }

    // Colors

    private Brush GetBackgroundColor(global::Xamarin.Forms.Color color)
    {
      // The bound colour wins; if it is Default, the element's current background is tried, and if
      // that is also Default the theme brush is used.
      if (color != global::Xamarin.Forms.Color.Default)
      {
        return XColor.ToNative(color);
      }

      if (XElement.BackgroundColor != global::Xamarin.Forms.Color.Default)
      {
        return XColor.ToNative(XElement.BackgroundColor);
      }

      return ColorEx.ThemeBackgroundColor;
    }

    private Brush GetForegroundColor(global::Xamarin.Forms.Color color)
    {
      // Same three-step fallback as the background, ending in the theme foreground brush.
      if (color != global::Xamarin.Forms.Color.Default)
      {
        return XColor.ToNative(color);
      }

      if (XElement.TextColor != global::Xamarin.Forms.Color.Default)
      {
        return XColor.ToNative(XElement.TextColor);
      }

      return ColorEx.ThemeForegroundColor;
    }

    // Font

    private double GetActualFontSize(double fontSize, global::Xamarin.Forms.NamedSize defaultNamedSize)
    {
      // NaN marks an unset size, for example NaN returns the device's named size for a TextBlock,
      // while 14 returns 14.
      if (double.IsNaN(fontSize))
      {
        return global::Xamarin.Forms.Device.GetNamedSize(defaultNamedSize, typeof(TextBlock));
      }

      return fontSize;
    }

    private FontFamily GetFontFamily(string fontFamily)
    {
      if (fontFamily == null)
      {
        // A null family uses the default value from TextBlock's font-family property metadata.
        return TextBlock.FontFamilyProperty.GetMetadata(typeof(FontFamily)).DefaultValue as FontFamily;
      }

      return new FontFamily(fontFamily);
    }

    // Handlers

    private void OnTextChanged(object sender, C1.UWP.Input.TextChangedEventArgs e)
    {
      // Nothing is copied when no shared element is attached.
      if (XElement != null)
      {
        // Value is copied before Text, and the event then carries both the old and the new text.
        XElement.Value = NElement.Value;
        XElement.Text = e.NewText;
        XElement.OnTextChanged(new TextChangedEventArgs(e.OldText, e.NewText));
      }
    }

    private void OnValueChanged(object sender, TextChangedEventArgs e)
    {
      // The shared event carries the new value in NewText, which is written to the native Value.
      NElement.Value = e.NewText;
    }

    private void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
      // Enter makes the shared entry raise its Completed notification through the entry controller
      // interface.
      if (e.Key == VirtualKey.Enter)
      {
        ((global::Xamarin.Forms.IEntryController)XElement).SendCompleted();
      }
    }
  }
}
