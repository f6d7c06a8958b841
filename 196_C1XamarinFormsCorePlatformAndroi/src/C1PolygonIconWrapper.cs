/*
 * Mirrors a Forms polygon icon onto a native polygon icon. Construction copies color, padding,
 * stroke color and thickness, view box and points, and a PropertyChanged handler recopies each of
 * these when the Forms icon reports it by name. Dispose removes the handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1PolygonIconWrapper : global::C1.Android.Core.C1PolygonIcon, IDisposable
    {

        internal C1PolygonIcon Icon { get; private set; }

        internal C1PolygonIconWrapper(C1PolygonIcon icon) : base(global::Android.App.Application.Context)
        {
            Initialize(icon);
		}

        private void Initialize(C1PolygonIcon icon)
        {
            Icon = icon;

            //Initialize properties in constructor
            this.SetForeground(((C1Icon)Icon).Color.ToNative());
            Padding = ((C1Icon)Icon).Padding.ToNative();
            this.SetStrokeColor(((C1VectorIcon)Icon).StrokeColor.ToNative());
            StrokeThickness = ((C1VectorIcon)icon).StrokeThickness;
            ViewBox = ((C1VectorIcon)Icon).ViewBox.ToNative();

            // Each point is converted one by one with XPoint.ToNative into a new array. That array
            // is rebuilt only when a Points property change is reported.
            Points = Icon.Points.Select(p => p.ToNative()).ToArray();

            ((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged += OnXIconPropertyChanged;
        }

        /// <summary>
        /// The handler is removed after the base dispose; while it stays attached, the Forms icon
        /// keeps this wrapper reachable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            ((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged -= OnXIconPropertyChanged;
        }

        /// <summary>
        /// Each branch reads the current value from Icon rather than from the event, so the native
        /// value matches the Forms icon as it stands when the event is handled.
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
            else if (e.PropertyName == "Points")
            {
                Points = Icon.Points.Select(p => p.ToNative()).ToArray();
            }
        }
    }
}
