/*
 * Connects a Xamarin.Forms masked entry to a native Android masked text view.
 * InitializeNativeElement binds the forms properties to native ones and attaches the event
 * handlers. FinalizeNativeElement unsubscribes handlers and removes bindings, re-checking the same
 * property conditions at that moment. Native text edits are copied back to the forms element
 * through OnTextChanged. The forms completion event is raised on an Enter key release and on the
 * native Completed event.
 */
using System;
using C1.Android.Core;
using C1.Android.Input;
using C1.Xamarin.Forms.Core.Platform.Android;
using Android.Content;
using Android.Text;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using XFlow = Xamarin.Forms.FlowDirection;
using XAttr = Xamarin.Forms.FontAttributes;
using XColorCore = C1.Xamarin.Forms.Core.ColorEx;
using XColorInput = Xamarin.Forms.Color;
using XKeyboard = Xamarin.Forms.Keyboard;
using XEntryController = Xamarin.Forms.IEntryController;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1MaskedEntry), typeof(C1.Xamarin.Forms.Input.Platform.Android.C1MaskedTextFieldRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.Android
{
    /// <summary>
    /// Provides the platform customization for <see cref="C1MaskedEntry"/>.
    /// </summary>
    public class C1MaskedTextFieldRenderer : C1.Xamarin.Forms.Core.Platform.Android.C1ViewRenderer<C1.Xamarin.Forms.Input.C1MaskedEntry, C1.Android.Input.C1MaskedTextView>
    {
        /// <summary>
        /// Holds the lambda attached to the native KeyPress event in InitializeNativeElement, which
        /// raises completion on the forms element when Enter is released.
        /// </summary>
        private event EventHandler<AView.KeyEventArgs> keyPressListener;

        /// <summary>
        /// The Android context is handed to the base renderer, and CreateNativeElement later uses
        /// it to build the native view.
        /// </summary>
        public C1MaskedTextFieldRenderer(Context context) : base(context)
        {
        }

        protected override C1MaskedTextView CreateNativeElement()
        {
            // Builds the native view with the renderer's Context; the base class then exposes it
            // as NElement for the binding code.
            return new C1MaskedTextView(Context);
        }

        protected override void InitializeNativeElement()
        {
            // Bindings
            // (key properties)
            NElement.SetBinding(C1MaskedTextView.TextProperty, XElement, x => x.Text);
            // Value, Mask, PromptChar and ShowClearButton are bound whatever their values, unlike
            // the styling properties below.
            NElement.SetBinding(C1MaskedTextView.ValueProperty, XElement, x => x.Value);
            NElement.SetBinding(C1MaskedTextView.MaskProperty, XElement, x => x.Mask);
            NElement.SetBinding(C1MaskedTextView.PromptCharProperty, XElement, x => (object)x.PromptChar);
            NElement.SetBinding(C1MaskedTextView.ShowClearButtonProperty, XElement, x => (object)x.ShowClearButton);
            // (bindings)
            NElement.SetBinding(C1MaskedTextView.KeyboardTypeProperty, XElement, x => x.Keyboard, converter: new DelegateConverter(value => KeyboardExtensions.ToInputType((XKeyboard)value)));
            // The converter ignores the bound value and returns whatever alignment the native view
            // already has.
            NElement.SetBinding(C1MaskedTextView.TextAlignmentProperty, XElement, x => x.HorizontalTextAlignment, converter: new DelegateConverter(value => NElement.TextAlignment));
            // Font attributes are bound only when they are not None at initialization, so a plain
            // entry keeps the native default style.
            if (XElement.FontAttributes != XAttr.None)
                NElement.SetBinding(C1MaskedTextView.FontAttributesProperty, XElement, x => x.FontAttributes, converter: new DelegateConverter(value => XFontAttributes.ToNative((XAttr)value)));

            // Text color is bound only when it is neither Transparent nor Default; otherwise the
            // native view keeps its own color.
            if (XElement.TextColor != XColorInput.Transparent && XElement.TextColor != XColorInput.Default)
                NElement.SetBinding(C1MaskedTextView.TextColorProperty, XElement, x => x.TextColor, converter: new DelegateConverter(value => GetTextColor((XColorInput)value)));
            // Placeholder text is bound only when it is non-empty at initialization.
            if (!string.IsNullOrEmpty(XElement.Placeholder))
                NElement.SetBinding(C1MaskedTextView.PlaceholderProperty, XElement, x => x.Placeholder);
            // Placeholder color is skipped when it is the forms default or Transparent, leaving
            // the native placeholder color in place.
            if (!XColorCore.IsDefaultColor(XElement.PlaceholderColor) && XElement.PlaceholderColor != XColorInput.Transparent)
                NElement.SetBinding(C1MaskedTextView.PlaceholderColorProperty, XElement, x => x.PlaceholderColor, converter: new DelegateConverter(value => XColor.ToNative((XColorInput)value)));
            // Font size is bound only when it is positive, so a zero or negative size never
            // reaches the native view.
            if (XElement.FontSize > 0)
                NElement.SetBinding(C1MaskedTextView.FontSizeProperty, XElement, x => (object)x.FontSize);
            // Font family is bound only when it is non-empty.
            if (!string.IsNullOrEmpty(XElement.FontFamily))
                NElement.SetBinding(C1MaskedTextView.FontFamilyProperty, XElement, x => x.FontFamily);
            // Flow direction conversion needs the native view's Context alongside the forms value.
            NElement.SetBinding(C1MaskedTextView.FlowDirectionProperty, XElement, x => x.FlowDirection, converter: new DelegateConverter(value => XFlowDirection.ToNative((XFlow)value, NElement.Context)));
            // Event listeners
            NElement.TextChanged += OnTextChanged;
            // Reacting only to the Up action means a single press and release of Enter sends
            // completion once, not once for down and again for up.
            keyPressListener = (s, e) =>
            {
                if (e.KeyCode == Keycode.Enter && e.Event.Action == KeyEventActions.Up)
                    ((XEntryController)XElement).SendCompleted();
                // The key is left unhandled, so the native view still processes Enter normally.
                e.Handled = false;
            };
            NElement.KeyPress += keyPressListener;
            // Forms focus changes drive the native soft keyboard through OnFocused.
            XElement.Focused += OnFocused;
            // Misc
            if (XElement.IsPassword && string.IsNullOrEmpty(XElement.Mask))
            {
                // The password variation is applied only when no mask is set. The matching
                // variation bit is OR'd onto the existing input class, so the other input flags
                // are kept.
                if ((NElement.InputType & InputTypes.ClassText) == InputTypes.ClassText)
                    NElement.InputType = NElement.InputType | InputTypes.TextVariationPassword;
                if ((NElement.InputType & InputTypes.ClassNumber) == InputTypes.ClassNumber)
                    NElement.InputType = NElement.InputType | InputTypes.NumberVariationPassword;
            }
            // Native listeners
            NElement.Completed += OnCompleted;
        }

        /// <summary>
        /// Conditional bindings are removed only if their condition holds when this method runs,
        /// mirroring the checks in InitializeNativeElement.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            NElement.TextChanged -= OnTextChanged;
            NElement.Completed -= OnCompleted;
            XElement.Focused -= OnFocused;

            // (bindings)
            NElement.RemoveBinding(C1MaskedTextView.ValueProperty, XElement, x => x.Value);
            NElement.RemoveBinding(C1MaskedTextView.MaskProperty, XElement, x => x.Mask);
            NElement.RemoveBinding(C1MaskedTextView.PromptCharProperty, XElement, x => (object)x.PromptChar);
            NElement.RemoveBinding(C1MaskedTextView.ShowClearButtonProperty, XElement, x => (object)x.ShowClearButton);
            NElement.RemoveBinding(C1MaskedTextView.KeyboardTypeProperty, XElement, x => (object)x.Keyboard);
            NElement.RemoveBinding(C1MaskedTextView.TextAlignmentProperty, XElement, x => (object)x.HorizontalTextAlignment);

            if (XElement.FontAttributes != XAttr.None)
                NElement.RemoveBinding(C1MaskedTextView.FontAttributesProperty, XElement, x => (object)x.FontAttributes);

            if (XElement.TextColor != XColorInput.Transparent && XElement.TextColor != XColorInput.Default)
                NElement.RemoveBinding(C1MaskedTextView.TextColorProperty, XElement, x => (object)x.TextColor);
            if (!string.IsNullOrEmpty(XElement.Placeholder))
                NElement.RemoveBinding(C1MaskedTextView.PlaceholderProperty, XElement, x => x.Placeholder);
            if (!XColorCore.IsDefaultColor(XElement.PlaceholderColor) && XElement.PlaceholderColor != XColorInput.Transparent)
                NElement.RemoveBinding(C1MaskedTextView.PlaceholderColorProperty, XElement, x => (object)x.PlaceholderColor);
            if (XElement.FontSize > 0)
                NElement.RemoveBinding(C1MaskedTextView.FontSizeProperty, XElement, x => (object)x.FontSize);
            if (!string.IsNullOrEmpty(XElement.FontFamily))
                NElement.RemoveBinding(C1MaskedTextView.FontFamilyProperty, XElement, x => x.FontFamily);
            NElement.RemoveBinding(C1MaskedTextView.FlowDirectionProperty, XElement, x => (object)x.FlowDirection);
            // The Text binding, the first one created, is removed last.
            NElement.RemoveBinding(C1MaskedTextView.TextProperty, XElement, x => x.Text);
        }

        // Switch platform color on demand
        protected static global::Android.Graphics.Color GetTextColor(XColorInput textColor) => textColor.ToAndroid();

        /// <summary>
        /// Passes the new focus state to the native view, so the soft keyboard follows focus on the
        /// forms element.
        /// </summary>
        private void OnFocused(object sender, global::Xamarin.Forms.FocusEventArgs e)
        {
            NElement.SoftKeyboardControl(e.IsFocused);
        }

        // Update XF properties
        private void OnTextChanged(object sender, C1.Android.Input.TextChangedEventArgs e)
        {
            // With no forms element attached, the native change is dropped.
            if (XElement == null)
                return;
            // Value is copied first, then Text, and only then is the forms TextChanged raised, so
            // handlers see both properties already updated.
            XElement.Value = NElement.Value;
            XElement.Text = e.NewText;
            XElement.OnTextChanged(new Xamarin.Forms.Input.TextChangedEventArgs(e.OldText, e.NewText));
        }

        public void OnCompleted(object sender, C1.Android.Input.CompletedEventArgs e)
        {
            // Forwards the native completion value. When no forms element is attached, the
            // null-conditional call raises nothing.
            XElement?.OnCompleted(new Xamarin.Forms.Input.CompletedEventArgs(e.value));
        }
    }
}
