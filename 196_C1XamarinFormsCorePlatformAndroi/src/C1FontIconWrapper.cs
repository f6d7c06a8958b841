/*
 * Mirrors a Forms font icon onto a native font icon. Construction copies color, padding, text,
 * font family and font size, and a PropertyChanged handler copies each of these again when the
 * Forms icon reports it by name. Dispose detaches the handler.
 */
using System;
using System.ComponentModel;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1FontIconWrapper : global::C1.Android.Core.C1FontIcon, IDisposable
    {

        internal C1FontIcon Icon { get; private set; }

        internal C1FontIconWrapper(C1FontIcon icon) : base(global::Android.App.Application.Context)
        {
            Initialize(icon);
		}

        private void Initialize(C1FontIcon icon)
        {
            Icon = icon;

            //Initialize properties in constructor

            this.SetForeground(((C1Icon)Icon).Color.ToNative());
            Padding = ((C1Icon)Icon).Padding.ToNative();

            Text = icon.Text;
            // The family name passes through XIconTemplate.ToNativeFontFamily, which returns it
            // unchanged. Both this line and the handler call the same helper, so any mapping added
            // there applies to both.
            FontFamily = XIconTemplate.ToNativeFontFamily(icon.FontFamily);
            FontSize = icon.FontSize;

            ((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged += OnXIconPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            ((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged -= OnXIconPropertyChanged;
        }

        private void OnXIconPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A name that is not in this chain, such as WidthRequest, is ignored here, because
            // sizing is handled by the renderer.
            if(e.PropertyName == "Color")
            {
                this.SetForeground(((C1Icon)Icon).Color.ToNative());
            }
            else if (e.PropertyName == "Padding")
            {
                Padding = ((C1Icon)Icon).Padding.ToNative();
            }
            else if (e.PropertyName == "Text")
            {
                Text = Icon.Text;
            }
            else if (e.PropertyName == "FontFamily")
            {
                FontFamily = XIconTemplate.ToNativeFontFamily(Icon.FontFamily);
            }
            else if (e.PropertyName == "FontSize")
            {
                FontSize = Icon.FontSize;
            }
        }
    }
}
