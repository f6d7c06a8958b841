/*
 * Connects a cross-platform masked entry element to a native iOS masked text field.
 * InitializeNativeElement binds the element's value, mask, prompt character, keyboard, alignment,
 * font, colour, placeholder and text onto the native field, using the static helpers to convert
 * keyboard, alignment and font attributes into UIKit types. FinalizeNativeElement removes those
 * same bindings in the same form. Text edits flow back to the element through the two-way Text
 * binding and the TextChanged handler. Ending an edit signals completion on the element. Two flags
 * record which colour bindings were made, so that teardown matches setup.
 */
using System;
using UIKit;
using C1.Xamarin.Forms.Core.Platform.iOS;
using C1.iOS.Core;
using C1.iOS.Input;
using XView = Xamarin.Forms.View;
using XFColor = Xamarin.Forms.Color;
using XKeyboardType = Xamarin.Forms.Keyboard;
using XTextAlignment = Xamarin.Forms.TextAlignment;
using XFontAttributes = Xamarin.Forms.FontAttributes;
using XPoint = Xamarin.Forms.Point;
using XEntryController = Xamarin.Forms.IEntryController;
using NColor = UIKit.UIColor;
using NRectangle = CoreGraphics.CGRect;
using NPoint = CoreGraphics.CGPoint;
using NVoid = System.IntPtr;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1MaskedEntry), typeof(C1.Xamarin.Forms.Input.Platform.iOS.C1MaskedTextFieldRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.iOS
{
	/// <summary>
	/// Renderer for <see cref="C1MaskedEntry"/>.
	/// </summary>
	/// <remarks>
	/// Simply this renderer wraps the C1MaskedTextField widget.
	/// 
	/// To specify a mask a format string should be in the Mask property.
	/// Also alternative characters can be assigned to the PromptChar property.
	/// </remarks>
	public class C1MaskedTextFieldRenderer : C1ViewRenderer<C1MaskedEntry, C1MaskedTextField>
	{
		#region NativeElement
		/// <summary>
		/// Creates a native element.
		/// </summary>
		/// <returns>Native element to render the C1MaskedEntry to.</returns>
		protected override C1MaskedTextField CreateNativeElement()
		{
			// A new native field is made on every call; the bindings are attached to it later in
			// InitializeNativeElement.
			return new C1MaskedTextField();
		}

		/// <summary>
		/// Intialize the native element.
		/// </summary>
		protected override void InitializeNativeElement()
		{
			// Each binding ties a native property to an element property. A DelegateConverter is
			// passed where the element's type differs from the UIKit type the native property
			// expects.
			NElement.SetBinding(C1MaskedTextField.ValueProperty, XElement, x => x.Value);
			NElement.SetBinding(C1MaskedTextField.MaskProperty, XElement, x => x.Mask);
			NElement.SetBinding(C1MaskedTextField.PromptCharProperty, XElement, x => (object)x.PromptChar);
			NElement.SetBinding(C1MaskedTextField.KeyboardTypeProperty, XElement, x => x.Keyboard, new DelegateConverter((object value) => { return GetNativeKeyboardType((XKeyboardType)value); }));
			NElement.SetBinding(C1MaskedTextField.TextAlignmentProperty, XElement, x => (object)x.HorizontalTextAlignment, new DelegateConverter((object value) => { return C1MaskedTextFieldRenderer.GetTextAlignment((XTextAlignment)value); }));

			NElement.SetBinding(C1MaskedTextField.FontAttributesProperty, XElement, x => (object)x.FontAttributes, new DelegateConverter((object value) => { return C1MaskedTextFieldRenderer.GetFontAttributes((XFontAttributes)value); }));

			// A transparent text colour counts as unset, so no binding is made and the native
			// field keeps its own colour. The flag is read only here, so a colour assigned after
			// initialization is not bound.
			_textColorBound = XElement.TextColor != XFColor.Transparent;
			if (_textColorBound)
			{
				NElement.SetBinding(C1MaskedTextField.TextColorProperty, XElement, x => (object)x.TextColor, new DelegateConverter((object value) => { return XColor.ToNative((XFColor)value, null); }));
			}

			// Placeholder, Text, font size and font family are always bound, so a value set later
			// is passed to the native field.
			NElement.SetBinding(C1MaskedTextField.PlaceholderProperty, XElement, x => x.Placeholder);

			// Two-way binding also carries text typed into the native field back to the element's
			// Text.
			NElement.SetBinding(C1MaskedTextField.TextProperty, XElement, x => x.Text, mode: BindingMode.TwoWay);

			// This follows the same rule as the text colour: a transparent placeholder colour is
			// skipped, and the flag tells FinalizeNativeElement whether there is a binding to
			// remove.
			_placeholderColorBound = XElement.PlaceholderColor != XFColor.Transparent;
			if (_placeholderColorBound)
			{
				NElement.SetBinding(C1MaskedTextField.PlaceholderColorProperty, XElement, x => x.PlaceholderColor, new DelegateConverter((object value) => { return XColor.ToNative((XFColor)value, null); }));
			}

			NElement.SetBinding(C1MaskedTextField.FontSizeProperty, XElement, x => x.FontSize);
			NElement.SetBinding(C1MaskedTextField.FontFamilyProperty, XElement, x => x.FontFamily);

			// These subscriptions are matched by unsubscriptions in FinalizeNativeElement, so a
			// finalized field no longer pushes changes into the element.
			NElement.TextChanged += OnTextChanged;
			NElement.EditingDidEnd += TextEditingDidEnd;
		}

		/// <summary>
		/// Finalize the native element callback.
		/// </summary>
		protected override void FinalizeNativeElement()
		{
			// Each removal repeats the selector, converter and mode of its SetBinding call in
			// InitializeNativeElement, so the two methods must be edited together.
			NElement.RemoveBinding(C1MaskedTextField.ValueProperty, XElement, x => x.Value);
			NElement.RemoveBinding(C1MaskedTextField.MaskProperty, XElement, x => x.Mask);
			NElement.RemoveBinding(C1MaskedTextField.PromptCharProperty, XElement, x => (object)x.PromptChar);
			NElement.RemoveBinding(C1MaskedTextField.KeyboardTypeProperty, XElement, x => x.Keyboard, new DelegateConverter((object value) => { return GetNativeKeyboardType((XKeyboardType)value); }));
			NElement.RemoveBinding(C1MaskedTextField.TextAlignmentProperty, XElement, x => (object)x.HorizontalTextAlignment, new DelegateConverter((object value) => { return C1MaskedTextFieldRenderer.GetTextAlignment((XTextAlignment)value); }));

			NElement.RemoveBinding(C1MaskedTextField.FontAttributesProperty, XElement, x => (object)x.FontAttributes, new DelegateConverter((object value) => { return C1MaskedTextFieldRenderer.GetFontAttributes((XFontAttributes)value); }));

			// Colour bindings are removed only when they were made at initialization.
			if (_textColorBound)
			{
				NElement.RemoveBinding(C1MaskedTextField.TextColorProperty, XElement, x => (object)x.TextColor, new DelegateConverter((object value) => { return XColor.ToNative((XFColor)value, null); }));
				// Clearing the flag makes a second finalize skip this removal.
				_textColorBound = false;
			}

			NElement.RemoveBinding(C1MaskedTextField.PlaceholderProperty, XElement, x => x.Placeholder);

			NElement.RemoveBinding(C1MaskedTextField.TextProperty, XElement, x => x.Text, mode: BindingMode.TwoWay);

			if (_placeholderColorBound)
			{
				NElement.RemoveBinding(C1MaskedTextField.PlaceholderColorProperty, XElement, x => x.PlaceholderColor, new DelegateConverter((object value) => { return XColor.ToNative((XFColor)value, null); }));
				_placeholderColorBound = false;
			}

			NElement.RemoveBinding(C1MaskedTextField.FontSizeProperty, XElement, x => x.FontSize);
			NElement.RemoveBinding(C1MaskedTextField.FontFamilyProperty, XElement, x => x.FontFamily);

			// Both handlers subscribed in InitializeNativeElement are unsubscribed here.
			NElement.TextChanged -= OnTextChanged;
			NElement.EditingDidEnd -= TextEditingDidEnd;
		}

		/// <summary>
		/// These flags are set in InitializeNativeElement and cleared in FinalizeNativeElement.
		/// They are true only while the matching colour binding exists.
		/// </summary>
		private bool _textColorBound;
		private bool _placeholderColorBound;
		#endregion

		/// <summary>
		/// Default, Text and Chat all map to the default keyboard. Any keyboard not listed, such as
		/// a custom one, also falls back to Default.
		/// </summary>
		protected static UIKeyboardType GetNativeKeyboardType(XKeyboardType type)
		{
			UIKeyboardType result = UIKeyboardType.Default;

			if (type == XKeyboardType.Default || type == XKeyboardType.Text || type == XKeyboardType.Chat)
				result = UIKeyboardType.Default;
			else if (type == XKeyboardType.Email)
				result = UIKeyboardType.EmailAddress;
			else if (type == XKeyboardType.Numeric)
				result = UIKeyboardType.NumberPad;
			else if (type == XKeyboardType.Telephone)
				result = UIKeyboardType.PhonePad;
			else if (type == XKeyboardType.Url)
				result = UIKeyboardType.Url;

			return result;
		}
		/// <summary>
		/// Only an exact Bold or Italic value produces a trait. None gives null, and so does any
		/// other value; for example, Bold combined with Italic matches no case and returns null.
		/// </summary>
		protected static UIFontDescriptorSymbolicTraits? GetFontAttributes(XFontAttributes fontAttributes)
		{
			switch (fontAttributes)
			{
				case XFontAttributes.None:
					break;
				case XFontAttributes.Bold:
					return UIFontDescriptorSymbolicTraits.Bold;
				case XFontAttributes.Italic:
					return UIFontDescriptorSymbolicTraits.Italic;
			}

			return null;
		}
		/// <summary>
		/// Start maps to Left and End maps to Right, regardless of layout direction. Any unlisted
		/// value falls back to Left.
		/// </summary>
		protected static UITextAlignment GetTextAlignment(XTextAlignment textAlignment)
		{
			switch (textAlignment)
			{
				case XTextAlignment.Start:
					return UITextAlignment.Left;
				case XTextAlignment.Center:
					return UITextAlignment.Center;
				case XTextAlignment.End:
					return UITextAlignment.Right;
			}

			return UITextAlignment.Left;
		}

		public override bool CanBecomeFirstResponder
		{
			get
			{
				// The renderer always reports that it can take focus.
				return true;
			}
		}

		public override bool IsFirstResponder
		{
			get
			{
				// Focus state is read from the native field rather than from the renderer view.
				return NElement.IsFirstResponder;
			}
		}

		private void OnTextChanged(object sender, C1.iOS.Input.TextChangedEventArgs e)
		{
			// The event can arrive when no element is attached; in that case nothing is copied.
			if (XElement != null)
			{
				// Value is copied before Text, and only then is the element's own text-changed
				// event raised with the native old and new text.
				XElement.Value = NElement.Value;
				XElement.Text = e.NewText;
				XElement.OnTextChanged(new TextChangedEventArgs(e.OldText, e.NewText));
			}
		}

		/// <summary>
		/// The cast to the entry controller interface exposes SendCompleted, which raises the
		/// element's Completed event when editing ends.
		/// </summary>
		private void TextEditingDidEnd(object sender, EventArgs e)
		{
			((XEntryController)XElement).SendCompleted();
		}
	}
}
