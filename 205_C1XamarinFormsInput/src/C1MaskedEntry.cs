// Written from its callers: no part holds the Xamarin.Forms masked entry (the Android C1MaskedTextView, the iOS
// C1MaskedTextField and the UWP one are the native controls its renderers 206/207/208 bind it to). An Entry with
// the Mask, prompt and Value the native editor lays its text into and reads back, and the events the renderers raise.
using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// An entry that lays its text into a mask.
    /// </summary>
    public class C1MaskedEntry : Entry
    {
        public static readonly BindableProperty MaskProperty = BindablePropertyEx.Register<C1MaskedEntry, string>(nameof(Mask), null);
        public static readonly BindableProperty ValueProperty = BindablePropertyEx.Register<C1MaskedEntry, string>(nameof(Value), string.Empty);
        public static readonly BindableProperty PromptCharProperty = BindablePropertyEx.Register<C1MaskedEntry, char>(nameof(PromptChar), '_');
        public static readonly BindableProperty ShowClearButtonProperty = BindablePropertyEx.Register<C1MaskedEntry, bool>(nameof(ShowClearButton), false);

        /// <summary>The mask; null or empty leaves the text as typed.</summary>
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }

        /// <summary>The characters in the mask's places, without its literals and prompts.</summary>
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public char PromptChar { get => (char)GetValue(PromptCharProperty); set => SetValue(PromptCharProperty, value); }
        public bool ShowClearButton { get => (bool)GetValue(ShowClearButtonProperty); set => SetValue(ShowClearButtonProperty, value); }

        /// <summary>Occurs when the masked text changes (raised by the renderers from the native editor).</summary>
        public event EventHandler<TextChangedEventArgs> MaskedTextChanged;

        /// <summary>Occurs when the input is completed, with the masked text.</summary>
        public new event EventHandler<CompletedEventArgs> Completed;

        protected internal virtual void OnTextChanged(TextChangedEventArgs e) => MaskedTextChanged?.Invoke(this, e);
        protected internal virtual void OnCompleted(CompletedEventArgs e) => Completed?.Invoke(this, e);
    }
}
