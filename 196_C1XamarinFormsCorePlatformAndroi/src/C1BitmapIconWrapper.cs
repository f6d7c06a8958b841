/*
 * Mirrors a Forms bitmap icon onto a native bitmap icon view. Construction copies the foreground
 * color, padding, monochrome flag and image source, then listens to the Forms icon's
 * PropertyChanged to copy each later change by property name. Dispose removes that handler, so the
 * Forms icon stops holding a reference to this wrapper.
 */
using System;
using System.ComponentModel;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1BitmapIconWrapper : global::C1.Android.Core.C1BitmapIcon, IDisposable
    {

        internal C1BitmapIcon Icon { get; private set; }

        internal C1BitmapIconWrapper(C1BitmapIcon icon) : base(global::Android.App.Application.Context)
        {
            Initialize(icon);
		}

        private void Initialize(C1BitmapIcon icon)
        {
            Icon = icon;

			this.SetForeground(((C1Icon)Icon).Color.ToNative());
			Padding = ((C1Icon)Icon).Padding.ToNative();

			ShowAsMonochrome = Icon.ShowAsMonochrome;
            SetSource();

			((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged += OnXIconPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            ((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged -= OnXIconPropertyChanged;
        }

        /// <summary>
        /// Callers do not await this async void method, so the native Source is assigned only when
        /// the conversion task completes, after Initialize or the handler has already returned.
        /// </summary>
        private async void SetSource()
        {
            Source = await Icon.Source.ToNative();
        }

        private void OnXIconPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, and any name not listed here is
            // ignored.
            if (e.PropertyName == "Color")
            {
                this.SetForeground(((C1Icon)Icon).Color.ToNative());
            }
            else if (e.PropertyName == "Padding")
            {
                Padding = ((C1Icon)Icon).Padding.ToNative();
            }
            else if (e.PropertyName == "Source")
            {
				SetSource();
            }
            else if (e.PropertyName == "ShowAsMonochrome")
            {
                ShowAsMonochrome = Icon.ShowAsMonochrome;
            }
        }
    }
}
