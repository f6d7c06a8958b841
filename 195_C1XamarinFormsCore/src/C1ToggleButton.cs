// The Xamarin.Forms toggle button, written from its callers (196's and 197's toggle button renderers): it stands in
// no part. It stands here in the Forms core beside the other Forms controls. Each state shows its content, else its
// image, else its text (the native button).
using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    public class C1ToggleButton : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindablePropertyEx.Register<C1ToggleButton, bool>(nameof(IsChecked), true, (s, o, n) => s.Checked?.Invoke(s, EventArgs.Empty));
        public static readonly BindableProperty ColorProperty = BindablePropertyEx.Register<C1ToggleButton, Color>(nameof(Color), Color.Default);
        public static readonly BindableProperty CheckedTextProperty = BindablePropertyEx.Register<C1ToggleButton, string>(nameof(CheckedText), "");
        public static readonly BindableProperty UncheckedTextProperty = BindablePropertyEx.Register<C1ToggleButton, string>(nameof(UncheckedText), "");
        public static readonly BindableProperty CheckedContentProperty = BindablePropertyEx.Register<C1ToggleButton, View>(nameof(CheckedContent));
        public static readonly BindableProperty UncheckedContentProperty = BindablePropertyEx.Register<C1ToggleButton, View>(nameof(UncheckedContent));
        public static readonly BindableProperty CheckedImageSourceProperty = BindablePropertyEx.Register<C1ToggleButton, ImageSource>(nameof(CheckedImageSource));
        public static readonly BindableProperty UncheckedImageSourceProperty = BindablePropertyEx.Register<C1ToggleButton, ImageSource>(nameof(UncheckedImageSource));

        public bool IsChecked { get { return (bool)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        public event EventHandler Checked;

        public Color Color { get { return (Color)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }

        public string CheckedText { get { return (string)GetValue(CheckedTextProperty); } set { SetValue(CheckedTextProperty, value); } }

        public string UncheckedText { get { return (string)GetValue(UncheckedTextProperty); } set { SetValue(UncheckedTextProperty, value); } }

        public View CheckedContent { get { return (View)GetValue(CheckedContentProperty); } set { SetValue(CheckedContentProperty, value); } }

        public View UncheckedContent { get { return (View)GetValue(UncheckedContentProperty); } set { SetValue(UncheckedContentProperty, value); } }

        public ImageSource CheckedImageSource { get { return (ImageSource)GetValue(CheckedImageSourceProperty); } set { SetValue(CheckedImageSourceProperty, value); } }

        public ImageSource UncheckedImageSource { get { return (ImageSource)GetValue(UncheckedImageSourceProperty); } set { SetValue(UncheckedImageSourceProperty, value); } }
    }
}
