/*
 * Mirrors a Forms path icon onto a native path icon. Construction copies color, padding, stroke
 * color, stroke thickness, view box and path data, and a PropertyChanged handler recopies
 * whichever of these the Forms icon names. Dispose detaches the handler so the Forms icon no
 * longer references the wrapper.
 */
using System;
using System.ComponentModel;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1PathIconWrapper : global::C1.Android.Core.C1PathIcon, IDisposable
    {

        internal C1PathIcon Icon { get; private set; }

        internal C1PathIconWrapper(C1PathIcon icon) : base(global::Android.App.Application.Context)
        {
            Initialize(icon);
		}

        private void Initialize(C1PathIcon icon)
        {
            Icon = icon;

            //Initialize properties in constructor
            this.SetForeground(((C1Icon)Icon).Color.ToNative());
            Padding = ((C1Icon)Icon).Padding.ToNative();
            this.SetStrokeColor(((C1VectorIcon)Icon).StrokeColor.ToNative());
            StrokeThickness = ((C1VectorIcon)icon).StrokeThickness;
            // The view box is converted with XRect.ToNative, so an empty Forms rectangle becomes
            // C1Rect.Empty rather than a zero-sized rectangle at its X and Y.
            ViewBox = ((C1VectorIcon) Icon).ViewBox.ToNative();

            // Path data is assigned directly, with no conversion step.
            Data = Icon.Data;

            ((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged += OnXIconPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            ((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged -= OnXIconPropertyChanged;
        }

        /// <summary>
        /// Names are compared as literal strings, so a renamed Forms property would no longer reach
        /// the native icon.
        /// </summary>
        private void OnXIconPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Color")
            {
                this.SetForeground(((C1Icon)Icon).Color.ToNative());
            }
            else if (e.PropertyName == "Padding")
            {
                Padding = ((C1Icon)Icon).Padding.ToNative();
            }
            else if (e.PropertyName == "StrokeColor")
            {
                this.SetStrokeColor(((C1VectorIcon)Icon).StrokeColor.ToNative());
            }
            else if (e.PropertyName == "StrokeThickness")
            {
                StrokeThickness = ((C1VectorIcon)Icon).StrokeThickness;
            }
            else if (e.PropertyName == "ViewBox")
            {
                ViewBox = ((C1VectorIcon)Icon).ViewBox.ToNative();
            }
            else if (e.PropertyName == "Data")
            {
                Data = Icon.Data;
            }
        }
    }
}
