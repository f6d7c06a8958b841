// Written from its callers: no part holds the Xamarin.Forms text box (the Android C1TextBox is the native control its
// renderer in 206 binds it to). Its border, padding and completion delay, its text and placeholder, and the
// AutoComplete event the renderer raises, whose handlers give the text to show for completion.
using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// A text box that offers a completion of the typed text.
    /// </summary>
    public class C1TextBox : View
    {
        public static readonly BindableProperty TextProperty = BindablePropertyEx.Register<C1TextBox, string>(nameof(Text), string.Empty);
        public static readonly BindableProperty PlaceholderProperty = BindablePropertyEx.Register<C1TextBox, string>(nameof(Placeholder), string.Empty);
        public static readonly BindableProperty BorderColorProperty = BindablePropertyEx.Register<C1TextBox, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderThicknessProperty = BindablePropertyEx.Register<C1TextBox, Thickness>(nameof(BorderThickness), new Thickness(1));
        public static readonly BindableProperty BorderRadiusProperty = BindablePropertyEx.Register<C1TextBox, CornerRadius>(nameof(BorderRadius), new CornerRadius(0));
        public static readonly BindableProperty PaddingProperty = BindablePropertyEx.Register<C1TextBox, Thickness>(nameof(Padding), new Thickness(0));
        /// <summary>The pause after typing before completion is asked for (not negative).</summary>
        public static readonly BindableProperty DelayProperty = BindablePropertyEx.Register<C1TextBox, TimeSpan>(nameof(Delay), TimeSpan.Zero,
            coerceValue: (c, d) => d < TimeSpan.Zero ? TimeSpan.Zero : d);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Thickness BorderThickness { get => (Thickness)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public CornerRadius BorderRadius { get => (CornerRadius)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public TimeSpan Delay { get => (TimeSpan)GetValue(DelayProperty); set => SetValue(DelayProperty, value); }

        /// <summary>Occurs when the typed text asks for a completion; a handler sets its AutoComplete text.</summary>
        public event EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete;

        protected internal virtual void OnAutoComplete(TextBoxAutoCompleteEventArgs e) => AutoComplete?.Invoke(this, e);
    }
}
